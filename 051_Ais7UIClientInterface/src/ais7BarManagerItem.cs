/*
 * Declares two enums: bar placements, where many names alias three underlying values, and field
 * names that carry display descriptions.
 */
using System.ComponentModel;
using AisModuleCore;
using TorvoTra;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;

namespace Ais7UI.ClientInterface;

public enum ais7BarManagerItem
{
    StatusBar,
    MainMenu,
    Hidden,
    /// <summary>
    /// Aliases share values: Top, Toolbar and Python all equal MainMenu (1), so comparisons or
    /// switches cannot tell them apart.
    /// </summary>
    Top = MainMenu,
    Footer = StatusBar,
    Left = StatusBar,
    Toolbar = MainMenu,
    Python = MainMenu,
    Submenu = Hidden,
    end = StatusBar,
    DefaultStatusLeftItems = StatusBar,
    DefaultStatusCenterItems = StatusBar,
};

public enum aisFieldName
{
	[Description("Наименование препятствия")]
	Nameprep,
	[Description("Дополнительный идентификатор")]
	IssoName
}
