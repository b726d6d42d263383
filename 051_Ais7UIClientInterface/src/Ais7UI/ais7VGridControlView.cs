/*
 * Lists the two grid layouts, vertical and horizontal, each with a Description attribute that
 * supplies its display text.
 */
using System.ComponentModel;
using AisModuleCore;
using TorvoTra;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

namespace Ais7UI;
public enum ais7VGridControlView
{
	[Description("Вертикальное представление")]
	Vertical = 0,
	[Description("Горизонтальное представление")]
	Horizontal
}
