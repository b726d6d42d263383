/*
 * Adds two ribbon buttons to the client. The "Нормативные работы" button on the main page opens
 * the works editor and is added only for users with Edit access to the Isso module. The
 * recalculation button on the administration page is added only when the price module is loaded.
 * It picks a set of structures, asks for confirmation and passes them to UpdatePrice. UpdatePrice
 * rewrites each planned work's cycle and cost from resource prices under a progress panel, and it
 * stops at the first failing row.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using AisClientModuleIssoView.Forms;
using AisClientModuleIssoView.Properties;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using Ais7UI.ClientInterface;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7Sequrity;
using Ais7IssoManagement;
using Ais7ReportCore;
using Ais7Price;

namespace AisClientModuleIssoView.SubModules
{
    public class ais7ClientModuleRemont : aisClientInterfaceModule
    {
        /// <summary>
        /// Имя формы
        /// </summary>
        private const string fName = "Список нормативных работ";

        /// <summary>
        /// Кнопка работ по уходу
        /// </summary>
        private BarButtonItem bRWorks = ais7ClientInterfaceControls.CreateButton(
               "Нормативные работы",
               "Редактирование работ нормативного содержания",
               null,
               Resources.remRab);

        /// <summary>
        /// инициализация модуля
        /// </summary>
        /// <returns></returns>
        public override aisModuleInitResult Init()
        {
            // Buttons cannot be placed without the application ribbon, so initialisation reports
            // Error and adds nothing.
            if (aisUICoordinator.Instance.ApplicationRibbon == null) return aisModuleInitResult.Error;

            if (aisAppCoordinator.Instance.GetModule<IaisSequrity>().GetModuleAccess(aisModuleEnum.Isso) == aisAccess.Edit)
            {
                RibbonPageGroup pg = ais7ClientInterfaceControls.GetPageGroup(
                    "Главная",
                    "Дополнительные функции");

                pg.ItemLinks.Add(bRWorks);
                // The editor dialog is shown only when InitIssoList returns true. Otherwise the
                // click does nothing more.
                bRWorks.ItemClick += (sender, e) =>
                    {
                        ais7FormRemontEdit ed = new ais7FormRemontEdit(this);
                        if (ed.InitIssoList())
                            ed.ShowDialog(aisUICoordinator.Instance.ApplicationForm);
                    };
            }

            if (aisAppCoordinator.Instance.IsModuleTypeLoaded(aisModuleEnum.ais7Price))
            {
                BarButtonItem bRecalc = ais7ClientInterfaceControls.CreateButton(
                  "Пересчитать стоимости работ",
                  "Пересчитать стоимости работ нормативного и сверхнормативного содержания согласно стоимости ресурсов",
                  null,
                  Resources.recalc);

                bRecalc.ItemClick += (sender, e) =>
                    {
                        // When a module is active, its active structure list is used. Otherwise
                        // every c_isso in i_isso for the current DatabaseId is read, so the
                        // recalculation covers the whole database.
                        var issoList = aisUICoordinator.Instance.ActiveModule != null
                            ? aisUICoordinator.Instance.ActiveIssoList
                            : aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader(string.Format("select c_isso from i_isso where c_database = {0}", aisAppCoordinator.Instance.DatabaseId)).Select().ToList().ConvertAll<int>(i => (int)i["c_isso"]).ToArray();
                        // The structure count appears in the prompt. Answering No leaves all
                        // prices unchanged.
                        if (MessageBox.Show(
                            string.Format(
                            "Перерасчет стоимость работ по уходу будет выполнен для {0} сооружений(я). Продолжить?",
                                issoList.Count()),
                            "Перерасчет стоимости работ",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation) == DialogResult.No) return;

                        UpdatePrice(issoList.ToArray());
                    };

                RibbonPageGroup pg = ais7ClientInterfaceControls.GetPageGroup(
                    "Администрирование",
                    "Основные функции");
                pg.ItemLinks.Add(bRecalc);
            }
            return aisModuleInitResult.OK;
        }

        /// <summary>
        /// For each structure, the price item is fetched and every planned work with vol &gt; 0 is
        /// processed in turn. The cycle SQL is run first, then the price is computed from the
        /// volume multiplied by the cycle sum, and its SQL is run.
        /// </summary>
        public static void UpdatePrice(int[] issoList)
        {
            var db = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>();
            string issoString = string.Join(",",
                                            issoList.ToList().
                                                ConvertAll<string>(i => i.ToString()).ToArray());

            var priceModule = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Price.aisResourcePrice>();

            // The panel's total is the number of structures, and the flag passed to it is true
            // only when there is more than one structure.
            using (var progress = aisProgressPanel.Start("Перерасчет стоимости работ", "Выполняется переасчет стоимости работ. Выполнено {0}%", issoList.Count() > 1, issoList.Length))
            {
                // Lets pending window messages run so the panel can draw before the long loop
                // starts.
                Application.DoEvents();
                Ais7Price.aisResourcePrice priceModel = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Price.aisResourcePrice>();
                foreach (var isso in issoList)
                {
                    // Cancellation is checked once per structure, so the rows of the current
                    // structure always finish before the loop stops.
                    if (progress.Terminated) break;

                    var priceItem = priceModel.GetItem4Isso(isso);

                    // The left join brings in the structure's rast, and "rast = 0" becomes the
                    // boolean cityInside flag.
                    string querySQL = string.Format(
                        @"select c_rem, vol, rast = 0 as cityInside
                                    from i_rem_plan left outer
                                    join i_isso on i_isso.c_isso = i_rem_plan.c_isso
                                    where vol > 0 and i_rem_plan.c_isso = {0}", isso);

                    foreach (DataRow row in db.ExecSQLReader(querySQL).Rows)
                    {
                        try
                        {
                            // DataRow column lookup ignores case, so "cityinside" finds the
                            // cityInside alias.
                            bool cityInside = (bool)row["cityinside"];
                            int c_rem = (int)row["c_rem"];
                            var cycle = priceItem.GetCycle(c_rem);
                            db.ExecSQL(cycle.UpdateSql(isso, c_rem, cityInside));
                            int suma = cycle.Sum();
                            // Example: vol 2.5 with a cycle sum of 4 passes 10.0 as the quantity
                            // to CalculateRabPrice.
                            var price = aisRemWorkPriceCalculate.CalculateRabPrice(isso, c_rem, Convert.ToDouble(row["vol"]) * (double)suma);
                            db.ExecSQL(price.UpdateSQL());
                        }
                        catch (Exception ex)
                        {
                            // Any error logs the structure and message, shows an error box and
                            // returns. Rows and structures already updated keep their new values,
                            // and the rest are skipped.
                            AisLog.aisLogger.Write(
                                  string.Format("Перерасчет стоимости работ для Isso = {0}: {1}", isso, ex.Message),
                                  AisLog.aisLogItemType.Error);
                            MessageBox.Show("В процессе расчета стоимости работ по уходу произошла ошибка. Обратитесь к разработчику.", "Перерасчет стоимости работ", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    // Progress advances by one per structure, after all of its rows have been
                    // processed.
                    progress.Inc(1);
                }
            }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public override string ModuleDescription
        {
            get { return "Управление работами на сооружениях"; }
        }

        /// <summary>
        /// Имя модуля
        /// </summary>
        public override string ModuleName
        {
            // The module name is the same text as the description.
            get { return ModuleDescription; }
        }


    }
}
