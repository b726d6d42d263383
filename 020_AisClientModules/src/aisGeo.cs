/*
 * Shows selected structures on a web map. ShowOnMap first refreshes the CAD preview for every id.
 * If the GAH module is loaded, the list goes to that module. Otherwise the code reads coordinates
 * and preview images from the database into mItem objects, confirms with the user, and hands them
 * to aisMaps. aisMaps posts the items to the server for a token and opens that token's page in a
 * browser. GetButton supplies the toolbar button only while GeoButtons is true.
 */
using AisModuleCore;
using DevExpress.XtraBars;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ais7Admin;
using AisDatabaseCore;
using AisClientModules.Properties;
using Ais7UI;
using Ais7UI.ClientInterface;
using AisSysUtils;
using AisModuleCoreUI;

namespace AisClientModules
{
    public class aisGeo : aisClientModule
    {
        private static void init()
        {
        }

        /// <summary>
        /// Callers must handle a null result, which is returned when GeoButtons is false.
        /// </summary>
        public static BarButtonItem GetButton()
        {
            if (!GeoButtons)
                return null;
                
            return ais7ClientInterfaceControls.CreateButton("Отобразить на карте", "Показать сооружения на карте",
                    null, Resources.Globe, null);
        }

        /// <summary>
        /// Имена полей, используемых для геокоординат сооружений
        /// </summary>
        public static string[] GeoFields { get => new string[] { "p1_latitude", "p1_longitude", "p2_latitude", "p2_longitude" }; }
        public static bool GeoButtons { get => true; }
        /// <summary>
        /// One map marker. Property names match the SQL column aliases, so fromRow can fill them by
        /// name.
        /// </summary>
        public class mItem
        {
            public int CIsso { get; set; }
            public short OtcExp { get; set; }
            public string Description { get; set; }
            public double p1Longitude { get; set; }
            public double p1Latitude { get; set; }
            public double p2Longitude { get; set; }
            public double p2Latitude { get; set; }
            public string foto { get; set; }
            public string sxema { get; set; }
            /// <summary>
            /// Copies every public property whose column exists and is not DBNull.
            /// DataColumnCollection name lookup falls back to case-insensitive matching, so an
            /// alias such as cIsso that comes back lower-cased still fills CIsso. Missing or null
            /// columns leave defaults, 0 or null. The photo and scheme previews are byte arrays
            /// turned into Base64 text. Every other value is assigned as is, so SetValue throws if
            /// a column's type differs from the property's, for example OtcExp must arrive as
            /// Int16.
            /// </summary>
            internal static mItem fromRow(System.Data.DataRow row)
            {
                var result = new mItem();
                foreach (var p in typeof(mItem).GetProperties())
                {
                    if (row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                    {
                        if (new string[] { "foto", "sxema" }.Contains(p.Name))
                            p.SetValue(result, Convert.ToBase64String((Byte[])row[p.Name]), null);
                        else
                            p.SetValue(result, row[p.Name], null);
                    }
                }
                return result;
            }
            /// <summary>
            /// All four coordinates must be strictly positive. A value of 0, such as p1Longitude =
            /// 0, counts as missing.
            /// </summary>
            public bool geoExists { get => p1Longitude > 0 && p2Longitude > 0 && p1Latitude > 0 && p2Latitude > 0; }
        }

        /// <summary>
        /// Отобразить сооружения на картах
        /// </summary>
        /// <param name="issoList"></param>
        public static void ShowOnMap(int[] issoList)
        {
            // This runs for each id before any branching, even when the map is not shown.
            foreach (var issoItem in issoList)
                aisAppCoordinator.Instance.GetModule<AisWinServer.IaisWinServerCAD>().UpdateMainPreview(issoItem);

            if (aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.mtClientIssoGAH, false))
                aisAppCoordinator.Instance.GetModule(aisModuleEnum.mtClientIssoGAH, new aisModuleParams(aisModuleParamKey.keyIssoGAH_IssoList, issoList));
            else if (issoList.Length > 0)
            {
                // Only structures with all four coordinates non-null are returned, ordered by
                // n_dor then w_isso. Each row carries the first photo and scheme preview ordered
                // by coalesce(n, ord).
                var p = new mItems() { Items = aisAppCoordinator.Instance.GetModule<IaisDatabase>()
                    .ExecSQLReader($@"select C_ISSO as cIsso, P1_LATITUDE as p1Latitude, P2_LATITUDE as p2Latitude, 
                                 P1_LONGITUDE as p1Longitude, P2_LONGITUDE as p2Longitude,
		                        issoOtc(c_isso) as OtcExp, issodescr(c_isso) as Description
                        	    , (select preview from i_foto where i_foto.c_isso = i_isso.c_isso order by coalesce(n,ord) limit 1) as foto
	                            , (select preview from i_sxema where i_sxema.c_isso = i_isso.c_isso order by coalesce(n,ord) limit 1) as sxema
                        from I_ISSO 
                             left join s_dor using(c_dor)
                        where P1_LATITUDE is not null and P1_LONGITUDE  is not null and 
                                P2_LATITUDE is not null and P2_LONGITUDE is not null and C_ISSO in ({issoList.ToListStr()}) order by n_dor, w_isso").Select().Select(i => mItem.fromRow(i)).ToArray() };
               
                DialogResult result = DialogResult.No;
                // This is true only when exactly one row comes back and it has coordinates, in
                // which case the confirmation dialog is skipped.
                bool notify = p.Items.Count(i => i.geoExists) == 1 && p.Items.Count() == 1; //одно выбранное ИССО, и его геокоординаты известны. Выдавать ли предупреждение?
                // notify short-circuits the dialog. Otherwise the map opens only if at least one
                // item has coordinates and the user answers Yes. For example, with 3 selected and
                // 2 positioned, the dialog reports 3 and 2. The "no coordinates" message appears
                // only when no item has coordinates, including when the query returns no rows.
                // Answering No shows nothing further.
                if (notify || p.Items.Any(i => i.geoExists) && (result = MessageBox.Show($@"Выбрано сооружений – {issoList.Length}. Количество сооружений с зафиксированными геокоординатами – {p.Items.Count(i => i.geoExists)}. Отобразить на карте?", 
                    "Отображение ИССО на картах", 
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information)) == DialogResult.Yes)
                    new aisMaps().run(p);
                else if (!p.Items.Any(i => i.geoExists))
                    MessageBox.Show($"Сведения о геокоординатах для выбранных сооружений отсутствуют", "Отображение ИССО на картах", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
                MessageBox.Show("Для отображения сооружений необходимо выбрать не менее одного сооружения в списке", "Отображение ИССО на картах", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowOnMap(int cIsso) => ShowOnMap(new int[] { cIsso });

        internal class aisMaps : aisBaseApiClient
        {
            protected override string controllerName => "Maps/Home";
            protected override bool silent => false;

            protected override string baseAddress
            {
                get
                {
                    // This drops the last four characters of the inherited address, for example
                    // "abcdefgh" becomes "abcd". An address shorter than four characters makes
                    // Substring throw.
                    var address = base.baseAddress;
                    return address.Substring(0, address.Length - 4);
                }
            }

            public void run(mItems items)
            {
                // Stage one posts the items and gets back a token; stage two opens the browser
                // with that token, so the item data stays out of the URL. Outside Windows the
                // address goes to the program the system gives it (xdg-open), as documents do.
                var token = Post<mItems, Guid>("ShowStage1", items);
                // No separator is inserted between the trimmed base address and controllerName, so
                // the base address has to supply the trailing slash.
                string url = $"{baseAddress}{controllerName}/ShowStage2/{token}";
                // On Unix the URL is wrapped in quotes so that xdg-open receives it as a single
                // argument.
                if (Environment.OSVersion.Platform == PlatformID.Unix) System.Diagnostics.Process.Start("xdg-open", "\"" + url + "\""); else System.Diagnostics.Process.Start(url);
            }
        }

        /// <summary>
        /// Request body for ShowStage1: the items to place on the map.
        /// </summary>
        public class mItems
        {
            public mItem[] Items { get; set; }
        }

    }
}
