using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace AisModuleCore
{
  /// <summary>
  /// Базовый класс любого клиентского модуля AIS7
  /// </summary>
  public class aisClientModule : aisModule
  {
    /// <summary>
    /// Типы плагинов модуля
    /// </summary>
    public virtual Type[] PluginTypes => IAis7Connect.ais7Assembly.GetTypes<aisModulePlugin, aisModulePluginAttribute>(a => (a.FirstOrDefault()?.BaseModuleType ?? null) == GetType());
    /// <summary>
    /// Коллекция проинициализированных плагинов
    /// </summary>
    protected List<object> pluginsStore = new List<object>();

    /// <summary>
    /// Прекратить работу модуля
    /// </summary>
    public override void Terminate()
    {
      foreach (var item in pluginsStore)
        if (item is IDisposable)
          (item as IDisposable).Dispose();
      pluginsStore.Clear();
      base.Terminate();
    }

    /// <summary>
    /// Указать в какой группе будет запускаться модуль
    /// </summary>
    /// <returns></returns>
    public override aisStartOrder StartOrder() => aisStartOrder.ClientModule;

    /// <summary>
    /// Получить тип(не! экземпляр) плагина
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public Type GetPluginType<T>() => PluginTypes.ToList().FirstOrDefault(i => i.IsSubclassOf(typeof(T)) || i.GetInterfaces().Contains(typeof(T)));
    /// <summary>
    /// Получить типы(не экземпляры) всех плагинов для данного типа
    /// </summary>
    /// <typeparam name="T">Plugin interface</typeparam>
    /// <returns></returns>
    public IEnumerable<Type> GetPluginTypes<T>() => PluginTypes.ToList().Where(i => i.IsSubclassOf(typeof(T)) || i.GetInterfaces().Contains(typeof(T)));
    /// <summary>
    /// Получить экземпляр плагина
    /// </summary>
    /// <typeparam name="T">Plugin interface</typeparam>
    /// <returns></returns>
    public T GetPlugin<T>()
    {
      var plType = GetPluginType<T>();
      if (plType == null) return default(T);
      var pli = pluginsStore.FirstOrDefault(i => i.GetType() == plType);
      if (pli != null) return (T)pli;
      pli = (T)Activator.CreateInstance(plType);
      if ((pli as aisModulePlugin).StoreInCollection)
        pluginsStore.Add(pli);
      return (T)pli;
    }
    /// <summary>
    /// Получить экземпляры ВСЕХ плагинов определенного типа
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public IEnumerable<T> GetPlugins<T>()
    {
      var pls = GetPluginTypes<T>();
      if (pls == null || pls.Count() == 0) return new List<T>();

      var items = pluginsStore.OfType<T>().ToList();
      foreach (var plType in pls)
      {
        T pl = (T)Activator.CreateInstance(plType);
        if (!items.Any(i => i.GetType().Equals(pl.GetType())))
        {
          items.Add(pl);
          if (((object)pl as aisModulePlugin).StoreInCollection)
            pluginsStore.Add(pl);
        }
      }
      return items;
    }
    /// <summary>
    /// Проверить, загружен ли плагин
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public bool IsPluginLoaded<T>() => GetPluginType<T>() != null;

  }
}
