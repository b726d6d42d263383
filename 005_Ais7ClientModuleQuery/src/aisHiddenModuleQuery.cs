/*
 * Loads the saved query file named in the user settings, checks that it selects the structure key
 * (c_isso of i_isso or v_isso), and returns its SQL together with a list of the columns it
 * returns. importModuleInfo describes one source for importing structures: its module type and
 * parameters, its ribbon button and the structure ID list the module gives. Exec copies the
 * source's caption, hint and glyph onto the main import button and keeps the source in its Tag.
 * importModuleInfoNone is the disabled source: it is always ready and gives no list.
 */
using AisModuleCore;
using AisDatabaseCore;
using System;
using System.Collections.Generic;
using Ais7UserConfig;
using AisIssoCore.IssoTree;
using DevExpress.XtraBars;
using System.Drawing;
using AisModuleCoreUI;
using AisIssoManagementUI;
using Ais7ClientModuleIssoList;
using AisClientModuleIssoView;
using System.Linq;
using Ais7UI.ClientInterface;
using Ais7ClientModuleFoto;

namespace Ais7ClientModuleQuery
{
    public class aisHiddenModuleQuery : aisClientModule
    {
        /// <summary>
        /// Метод, формирующий SQL-запрос из файла запроса 
        /// </summary>
        /// <param name="columns">Список полей, возвращаемых запросом</param>
        /// <returns>Сформированный запрос</returns>
        public static string QueryFromFile(List<System.Tuple<string, string, string>> columns)
        {
            var settings = aisAppCoordinator.Instance.GetModule<Ais7UserConfig.ais7UserSettingsModule>().Settings;
            // The result is null when the setting is absent, when the file does not exist, or when
            // the check below fails.
            if (settings[ais7UserSettings.Param.IssoListQuery] != null && System.IO.File.Exists((string)settings[ais7UserSettings.Param.IssoListQuery])) // If query file specified and exists
            {
                var qmgr = new AisQueryCore.aisQueryManager();
                qmgr.FromFile((string)settings[ais7UserSettings.Param.IssoListQuery]);
                // On a null result the caller's columns list is left unchanged.
                if (!isQueryFromFileValid(qmgr)) return null;

                // SQL Columns List
                columns.Clear();
                // Each tuple holds (table.column, SQL alias, caption), in QueryItems order; the
                // list is cleared first so that it holds only this query's columns.
                columns.AddRange(qmgr.QueryItems.ConvertAll((i) => new System.Tuple<string, string, string>(i.ParentTable.NodeTable.Name + "." + i.ColumnName, i.SQLaliace, i.Column.Column.Caption)));

                // Generate SQL
                return qmgr.GenerateSQL();
            }
            else
                return null; // no file/file_not_exists = no SQL.
        }

        /// <summary>
        /// Метод, проверяющий возможность формирования SQL-запроса из файла запроса
        /// </summary>
        /// <returns>Возможность формирования SQL-запроса из файла запроса</returns>
        public static bool IsQueryFromFileValid(string sourceFilename)
        {
            var qmgr = new AisQueryCore.aisQueryManager();
            qmgr.FromFile(sourceFilename);

            return isQueryFromFileValid(qmgr);
        }

        private static bool isQueryFromFileValid(AisQueryCore.aisQueryManager manager)
        {
           
           // Example: table "V_ISSO" with column "C_Isso" passes, since the table name is
           // lowercased and the column is compared ignoring case.
           return manager.QueryItems.Any((i) =>
                    (new string[] { "i_isso", "v_isso" }.Contains(i.ParentTable.NodeTable.Name.ToLower())) &&
                    (i.Column.Column.Name.Equals("c_isso", StringComparison.InvariantCultureIgnoreCase))
                );
        }

        public override bool StoreItInCollection() { return true; }
    }


    class importModuleInfo 
    {   
        public virtual string Caption { get; set; }
        public virtual string Hint { get; set; }
        public aisModuleEnum ModuleClassName { get; set; }
        public aisModuleParams MParams { get; set; }
        public virtual Bitmap LargeGlyph { get; set; }
        public virtual Bitmap Glyph { get; set; }
        public BarButtonItem Button { get; set; }

        public void Refresh()
        {
            // The Button must be set before this is called; the button is enabled only when the
            // module type is loaded and started.
            Button.Enabled = ModuleLoaded && IsModuleStarted;
        }

        public void Exec(BarButtonItem main)
        {
            // The Tag keeps the chosen source on the main button, so later code can read which
            // source is active.
            main.Tag = this;
            main.Caption = "Импорт ИССО [" + Caption + "]";
            main.Hint = Hint;
            main.LargeGlyph = LargeGlyph;

            aisUICoordinator.Instance.ApplicationRibbon.Refresh();
        }

        public virtual int[] IssoList
        {
            get
            {
                // Module parameters default to an empty aisModuleParams; the module is cast to
                // aisClientInterfaceModule and asked for its list with aisGetIssoListType.Get.
                return (aisAppCoordinator.Instance.GetModule(ModuleClassName, MParams == null ? new aisModuleParams() : MParams, true, true) as aisClientInterfaceModule).IssoList(aisGetIssoListType.Get);
            }
        }

        public virtual Boolean ModuleLoaded
        {
            get 
            {
                return aisAppCoordinator.Instance.IsModuleTypeLoaded(ModuleClassName, true);
            }
        }

        public virtual Boolean IsModuleStarted
        {
            get
            {
                // With parameters, the started check uses the overload that matches on those
                // parameters.
                return ModuleLoaded && (MParams == null ? aisAppCoordinator.Instance.IsModuleStarted(ModuleClassName, true) : aisAppCoordinator.Instance.IsModuleStarted(ModuleClassName, MParams, true));
            }
        }
    }

        /// <summary>
        /// Both readiness flags are always true, so Refresh always enables its button; a null
        /// IssoList means nothing is imported.
        /// </summary>
        internal class importModuleInfoNone : importModuleInfo
        {
            public override string Caption { get { return "Отключен"; } }
            public override string Hint { get { return "Не выполнять импорт сооружений"; } }

            public override Bitmap LargeGlyph { get { return Ais7ClientModuleQuery.Properties.Resources.noneBig; } }
        public override Bitmap Glyph { get { return null; } }
            public override int[] IssoList { get { return null; } }
            public override bool ModuleLoaded { get { return true; } }
            public override bool IsModuleStarted { get { return true; } }
        }
}
