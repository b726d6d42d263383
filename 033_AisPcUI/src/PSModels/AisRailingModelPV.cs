using Ais7Object3dView;
using DevExpress.XtraTab;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using TorvoTra.SfData;
using AisSysUtils;
using Ais7UI.ClientInterface;

namespace AisPcUI.PSModels
{
  /// <summary>
  /// Типы точек рабочей линейчатой модели конструктива
  /// </summary>
  public enum aisGeoPointType { Unknown, BridgeDeck, Superstructure, Footway}
  /// <summary>
  /// Сторона тестера
  /// </summary>
  public enum aisLeftRight { Left, Right}
  /// <summary>
  /// Тип ограждения
  /// </summary>
  public enum aisRailingType {Steel, Composite}
}
