/*
 * Swaps in specialised editors on three rows of a vertical grid after the base setup: duration
 * gets a timestamp editor, and latitude and longitude get a geographic coordinate editor.
 */
using AisIssoCore.IssoTree;
using Ais7UI.ClientInterface;
using DevExpress.XtraBars.Ribbon;
using System.Windows.Forms;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Области справа и снизу под плавающей областью. Имя области которой в схеме уточняется именем таблицы
    /// i_geo_dynamics - Область Архива наблюдений
    /// </summary>
    class aisIssoPartObject_I_GEO_DYNAMICS : aisIssoPartObject
    {
        public aisIssoPartObject_I_GEO_DYNAMICS(aisIssoViewForm form): base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            // Runs after base.Init so rootGrid is set up. The cast expects a vertical grid, and
            // each lookup expects its column name to be present.
            ais7GridControl.ais7VGridColumn vertCol = (rootGrid as ais7GridControl.ais7VGridControl).GridColumns["duration"];
            vertCol.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemTimeStampEdit();

            vertCol = (rootGrid as ais7GridControl.ais7VGridControl).GridColumns["latitude"];
            vertCol.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemGeo();
            vertCol = (rootGrid as ais7GridControl.ais7VGridControl).GridColumns["longitude"];
            vertCol.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemGeo();
        }
    }
}
