/*
 * Sets up the single-record vertical grid for an object's main record. Init swaps in location and
 * name editors, locks the state column unless it matches the state derived for the object, and
 * shows the globe button only when geo buttons are on and every geo field has a value. For the LOS
 * construction group it hides the type fields and the second point, and a BeforeSave handler
 * copies point 1 into point 2. After each save the title, object list and globe button are
 * refreshed. Clipboard commands are off, and Save/Undo reach the ribbon group only when editing is
 * allowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using AisModuleCore;
using AisModuleCoreUI;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraBars;
using DevExpress.XtraVerticalGrid;
using AisDatabaseCore;
using AisIssoCore;
using System.Data;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Реализация модуля интерфейса ИССО работ
    /// </summary>
    public class aisIssoPartObject_I_ISSO : aisIssoPartObject
    {
        public override string HelpAddress
        {
            get { return ".I_ISSO"; }
        }
        
        /// <summary>
        /// Construction group code of the object, read in Init through the issogrconstr database
        /// function. It stays -1 until Init runs, so the LOS checks in Init and in the BeforeSave
        /// handler match only after that query.
        /// </summary>
        private int grConstr = -1;

        /// <summary>
        /// Инициализация работы
        /// </summary>
        /// <param name="form">Форма, на котой выполняется работа</param>
        public aisIssoPartObject_I_ISSO(aisIssoViewForm form)
            : base(form)
        {
        }

        /// <summary>
        /// Despite its name, sets the row's visibility to the given flag, so passing true shows the
        /// row. A non-null text also replaces the caption. A column missing from the grid is
        /// skipped without error, so callers may name columns a configuration lacks.
        /// </summary>
        private void hideColumn(ais7GridControl.ais7VGridControl grid, string colName, bool visible, string text = null)
        {
            var c = grid.GridColumns[colName];
            if (c != null)
            {
                c.VGridRow.Visible = visible;
                if (text != null)
                    c.VGridRow.Properties.Caption = text;
            }
        }

        /// <summary>
        /// Осуществляет заполнение информации работы и инициализацию её внутренних переменных
        /// </summary>
        /// <param name="CIsso">ИДИ объекта</param>
        /// <param name="myObject">Экземпляр класса узла дерева</param>
        /// <param name="ribbon">Экземпляр контрола ленты</param>
        public override void Init(int CIsso, AisIssoCore.IssoTree.aisIssoTreeTable myObject, DevExpress.XtraBars.Ribbon.RibbonControl ribbon)
        {
            // Base initialisation runs before any grid or data set access below.
            base.Init(CIsso, myObject, ribbon);

            var SchemeGrid = rootGrid as ais7GridControl.ais7VGridControl;
            SchemeGrid.FlipEnabled = false;

            rootGrid.AfterSave += rootGrid_AfterSave;

            // Unlike hideColumn, these lookups are not null-checked, so the w_isso and name_isso
            // columns must exist in the grid.
            var tempColumn = ((ais7GridControl.ais7VGridControl)rootGrid).GridColumns["w_isso"];
			tempColumn.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemLocation();
            var tempColumn2 = ((ais7GridControl.ais7VGridControl)rootGrid).GridColumns["name_isso"];
			tempColumn2.VGridRow.Properties.RowEdit = new Ais7UI.ClientInterface.RepositoryItemNamePrepEdit();

            // The grid's bound table is looked up by DataMember in its DataSet, and row 0 is taken
            // as the object's only record.
            DataTable dt = (rootGrid.DataSource.DataSource as DataSet).Tables[rootGrid.DataSource.DataMember];
            if ((dt.Columns["c_issostate_from_isso"] != null) && (dt.Columns["c_issostate"] != null))
            {
				var state = dt.Rows[0]["c_issostate"];
				var stateFromIsso = dt.Rows[0]["c_issostate_from_isso"];
                // The state is editable only when both values agree: 2 and 2 leaves the column
                // writable, while 2 and 3 makes it read-only. Both values must be non-null,
                // because Convert.ToInt32 cannot convert DBNull.
                dt.Columns["c_issostate"].ReadOnly = !(Convert.ToInt32(state) == Convert.ToInt32(stateFromIsso));
            }

            // Starts from the global geo buttons setting and is ANDed with one check per geo
            // field. One empty field, or the setting being off, hides the button.
            var hasData = AisClientModules.aisGeo.GeoButtons;
            foreach (string item in AisClientModules.aisGeo.GeoFields)
            {
                if (((ais7GridControl.ais7VGridControl)rootGrid).GridColumns[item] != null)
                    ((ais7GridControl.ais7VGridControl)rootGrid).GridColumns[item].VGridRow.Properties.RowEdit =
                        new Ais7UI.ClientInterface.RepositoryItemGeo();
                // The data table is indexed without a column check, so every geo field must exist
                // as a column of the first table even when the grid lacks it.
                hasData &= (myDataSet.Tables[0].Rows[0][item] != DBNull.Value); 
           }

        	var geoButton = myModuleForm.IssoModule.bGlobe;
        if (geoButton != null)
			{
                geoButton.Visibility = hasData ?
					BarItemVisibility.Always :
                     BarItemVisibility.Never;
            }

            grConstr = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                .ExecSQLScalar<int>(string.Format("select issogrconstr({0})", CIsso));

            // LOS objects have a single point, so the type fields and the second point are hidden
            // and the first point's rows are relabelled.
            if (grConstr == (int)ais7IssoSuperType.LOS) 
            {
                var sgrid = rootGrid as ais7GridControl.ais7VGridControl;

                hideColumn(sgrid, "vrem", true, "Признак временности");

                hideColumn(sgrid, "c_typprep", false);
                hideColumn(sgrid, "n_typprep", false);
                hideColumn(sgrid, "nameprep", false);

                // прячем вторую точку
                hideColumn(sgrid, "p1_latitude", true, "Точка объекта, широта");
                hideColumn(sgrid, "p1_longitude", true, "Точка объекта, долгота");
                hideColumn(sgrid, "p2_latitude", false);
                hideColumn(sgrid, "p2_longitude", false);

                // The "Прочее" category row is hidden only if the grid has it.
                if (sgrid.VerticalGrid.Rows["categoryПрочее"] != null)
                    sgrid.VerticalGrid.Rows["categoryПрочее"].Visible = false;
            }

            // Because the second point is hidden for LOS, each save copies point 1 into point 2.
            // For example, P1 = 55.7, 37.6 gives P2 = 55.7, 37.6, so both stored points stay
            // equal.
            rootGrid.BeforeSave += (s, e) =>
                {
                    if (grConstr == (int)ais7IssoSuperType.LOS)
                    {
                        var row = myDataSet.Tables[0].Rows[0];
                        row["P2_LATITUDE"] = row["P1_LATITUDE"];
                        row["P2_LONGITUDE"] = row["P1_LONGITUDE"];
                    }
                };


        }

        /// <summary>
        /// Builds a static map address with marker A at point 1 and marker B at point 2, then opens
        /// it with Process.Start. It does this only when every geo field exists in the table and is
        /// non-null. The four P1/P2 columns are read by name, so they must be among those fields.
        /// </summary>
        private void bGlobeStatic_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string sUrl = "http://maps.googleapis.com/maps/api/staticmap?zoom=12&size=1400x800&maptype=roadmap&markers=color:blue%7Clabel:A%7C{0},{1}&markers=color:green%7Clabel:B%7C{2},{3}&sensor=true";
            var hasData = true;
            foreach (string item in AisClientModules.aisGeo.GeoFields)
                hasData &= ((myDataSet.Tables[0].Columns[item] != null) && (myDataSet.Tables[0].Rows[0][item] != DBNull.Value));
            
            if (hasData)
            {
                // The en-US culture forces a dot decimal separator, so 55.75 is written as "55.75"
                // even where the current culture would write "55,75".
                sUrl = string.Format(sUrl, Convert.ToDouble(myDataSet.Tables[0].Rows[0]["P1_LATITUDE"]).ToString(new System.Globalization.CultureInfo("En-us")),
                       Convert.ToDouble(myDataSet.Tables[0].Rows[0]["P1_LONGITUDE"]).ToString(new System.Globalization.CultureInfo("En-us")),
                       Convert.ToDouble(myDataSet.Tables[0].Rows[0]["P2_LATITUDE"]).ToString(new System.Globalization.CultureInfo("En-us")),
                       Convert.ToDouble(myDataSet.Tables[0].Rows[0]["P2_LONGITUDE"]).ToString(new System.Globalization.CultureInfo("En-us")));
                System.Diagnostics.Process.Start(sUrl);
            }
        }

        /// <summary>
        /// After a save the title and object list are refreshed. Globe button visibility is
        /// recomputed as in Init, except that here a geo field whose grid column is missing also
        /// hides the button.
        /// </summary>
        void rootGrid_AfterSave(object sender, EventArgs e)
        {
            myModuleForm.RefreshIssoTitle();
            myModuleForm.IssoModule.RefreshIssoList();
            var hasData = AisClientModules.aisGeo.GeoButtons;
            foreach (string item in AisClientModules.aisGeo.GeoFields)
                hasData &= ((rootGrid as ais7GridControl.ais7VGridControl).GridColumns[item] != null) && (myDataSet.Tables[0].Rows[0][item] != DBNull.Value);
            var geoButton = myModuleForm.IssoModule.bGlobe;
			if (geoButton != null)
				{
              geoButton.Visibility = hasData ? 
						BarItemVisibility.Always :
                        BarItemVisibility.Never;
				}
            // Redraws the ribbon so the visibility change shows at once.
            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        /// <summary>
        /// Возможность использования команд Копировать
        /// </summary>
        /// <returns></returns>
        public override bool IsCanCopyClipboard()
        {
            // Copy, paste and create-from-clipboard all report false, so none of these commands is
            // offered for this record.
            return false;
        }

        /// <summary>
        /// Возможность использования команд Вставить
        /// </summary>
        /// <returns></returns>
        public override bool IsCanPasteClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        /// <summary>
        /// Возможность использования команд Создать по буферу
        /// </summary>
        /// <returns></returns>
        public override bool IsCanPasteNewClipboard(Ais7ClientModuleClipboard.ais7ClientModuleClipboard clpb)
        {
            return false;
        }

        public override void AlignButtons()
        {
            // Base AlignButtons is not called here, so without edit rights this group gets no
            // buttons from this method.
            if (AllowEdit)
        myGroup.ItemLinks.AddRange(new BarItem[] { 
          rootGrid.bSave, 
          rootGrid.bUndo 
        });
        }
    }
}
