/*
 * Declares an internal class that has only an empty parameterless constructor.
 */
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace Ais7ClientModuleIssoList
{
    class aisExtraQuery
    {
        public aisExtraQuery()
        {

        }


    }
}
