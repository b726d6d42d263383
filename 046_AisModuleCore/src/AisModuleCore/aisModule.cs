using AisModuleCore;
using System;
using System.Collections.Generic;

namespace AisModuleCore
{
  /// <summary>
  /// Базовый класс для любого модуля АИСД
  /// </summary>
  public class aisModule : IaisModule
  {
    /// <summary>
    /// Параметры модуля
    /// </summary>
    protected aisModuleParams MParams = new aisModuleParams();

    /// <summary>
    /// Инициализация модуля
    /// </summary>
    /// <returns></returns>
    public virtual aisModuleInitResult Init() => aisModuleInitResult.Success;

    /// <summary>
    /// Обновление параметров модуля
    /// </summary>
    /// <param name="mParams"></param>
    public virtual void UpdateParams(aisModuleParams mParams) => MParams.Update(mParams);

    /// <summary>
    /// Запус модуля с параметрами
    /// </summary>
    /// <param name="mParams"></param>
    /// <returns></returns>
    public virtual bool Start(aisModuleParams mParams)
    {
      MParams.Clear();
      MParams.AddRange(mParams);
      return true;
    }
    /// <summary>
    /// Прекратить работу модуля
    /// </summary>
    public virtual void Terminate()
    {
    }
    /// <summary>
    /// Отправить сообщение
    /// </summary>
    /// <param name="MessageId"></param>
    /// <param name="MessageData"></param>
    public virtual void SendMessage(int MessageId, object MessageData)
    {
    }
    /// <summary>
    /// Проверка на равенство с вводимым объектом
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {
      return obj != null && (obj.GetType()==GetType()) && (obj as aisModule).MParams.Equals(MParams);
    }
    /// <summary>
    /// Проверка на равенство с вводимыми параметрами
    /// </summary>
    /// <param name="mParams"></param>
    /// <returns></returns>
    public virtual bool Equals(aisModuleParams mParams)
    {
      return MParams.Equals(mParams);
    }
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
    /// <summary>
    /// Хранить в коллекции
    /// </summary>
    /// <returns></returns>
    public virtual bool StoreItInCollection() => true;
    /// <summary>
    /// Указать порядок запуска
    /// </summary>
    /// <returns></returns>
    public virtual aisStartOrder StartOrder() => aisStartOrder.Normal;
  }
}
