using Ais7Object3dView;
using TallaRel;
using TorvoTra.CheckPoint;
using TorvoTra.SfData;
using AisPcUI.CheckPointControls;
using AisPcUI.PSModels;
using AisPcUI.Sf3DControls;
using Ais7UI.ClientInterface;
using AisSysUtils;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using System.Windows.Forms;

// Предоставляет функционал построения окон расширения UI для проверочных опор
namespace AisPcUI
{
  /// <summary>
  /// Делегат, возвращающий элемент редактора
  /// </summary>
  internal delegate RepositoryItem GetItem();

  //ENUMS
  /// <summary>
  /// Тип поверки пластин
  /// </summary>
  public enum PlateCheckType
  {
    /// <summary>
    /// Поверка пластин с разворотом (порядок M05)
    /// </summary>
    PlateM05,
    /// <summary>
    /// Поверка пластин без разворота (порядок 0)
    /// </summary>
    PlateM0,
    /// <summary>
    /// Сложная поверка пластин (порядок 0)
    /// </summary>
    PlateQ0,
  }
}
