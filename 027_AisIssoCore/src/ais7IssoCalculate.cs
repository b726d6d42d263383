/*
 * Abstract base for calculation modules that compute values for the object identified by CIsso;
 * subclasses name their result properties in PropsToShow and their id in ClcID, and this base
 * reaches those properties by reflection to run, save, load, compare, report and render them.
 * Execute starts one thread per defect-value type, each running the virtual execute, then merges
 * their logs into the shared Logger. GetSQL and SaveToDB write rows to the I_ISSO_CLC table chosen
 * by Group, and LoadFromDB reads them back. UpdateViews rebuilds database views and their
 * registration rows. GetTypes and GetObjects choose which subclasses apply to a given CIsso.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using AisDatabaseCore;
using AisIssoCore.IssoOTC.DefectsList;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Sequrity;
#endregion

// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace AisIssoCore
{
    /// <summary>
    /// Shared state per instance is CIsso, Group, Executed and the logger; subclasses supply ClcID,
    /// PropsToShow and execute, and every reflective helper here depends on those three agreeing
    /// with each other.
    /// </summary>
    public abstract class ais7IssoCalculate
    {
        /// <summary>
        /// Each member carries a SourceTableInfo suffix that GroupTable appends to table names;
        /// Temp maps to the "_TMP" tables, for example I_ISSO_CLC_TMP. I_OTC is an alias with the
        /// same underlying value as Default.
        /// </summary>
        public enum ClcGroup
        {
            [Description("Оценка состояния по умолчанию")]
            [SourceTableInfo("")]
            Default,
            [Description("Оценка состояния по умолчанию")]
            [SourceTableInfo("")]
            I_OTC = Default,
            [Description("Временная оценка от ОУДХ")]
            [SourceTableInfo("_TMP")]
            Temp
        }


        public virtual bool IsInPasport
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Set to Default by the constructor; GetObjects(cIsso, group) overwrites it right after
        /// creating the instance, which changes every table name built from GroupTable.
        /// </summary>
        public ClcGroup Group { get; protected set; }


        /// <summary>
        /// Suffix taken from the SourceTableInfo attribute of the current Group, so the same code
        /// reads and writes the normal or the temporary tables; the Default member carries no
        /// suffix, so its table names stay unchanged.
        /// </summary>
        protected string GroupTable
        {
            get
            {
                return aisEnum.GetEnumAttibute(Group, typeof(SourceTableInfo), "Description").ToString();
            }
        }


        /// <summary>
        /// One rendered row: a caption plus three value strings, one per ais7ICValueType, stored by
        /// the enum value cast to int, so a value type of 3 or more would fall outside the array.
        /// Slots that are not visible stay null.
        /// </summary>
        public class htmlDataItem
        {
            public string Text { get; set; }
            public string[] Values { get; set; } = new string[3];
            public string this[ais7ICValueType index]
            {
                get { return Values[(int)index]; }
                set { Values[(int)index] = value; }
            }
            public bool Bold { get; set; } = false;
        }

        public static string SummaryControlCaption { get { return "Сводные результаты"; } }

        public static string[] DetailsControlCaptions { get { return new[] { "Значения для отдельных конструкций", "Cведения о расчете" }; } }

        /// <summary>
        /// Receives the per-thread logs of every Execute run in addition to what subclasses write
        /// to it directly.
        /// </summary>
        public aisClientLogger Logger
        {
            get
            {
                return logger;
            }
        }

        protected aisClientLogger logger = new aisClientLogger();


        /// <summary>
        /// Resolved from the application coordinator on each access rather than cached.
        /// </summary>
        protected IaisDatabase dbClient
        {
            get
            {
                return aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            }
        }

        /// <summary>
        /// Returns a SQL predicate on the defect group, taking the construction-specific group
        /// first, then the general defect group, then 0. Example: with both groups null the value
        /// is 0, which passes the Construct filter (0 &lt;&gt; 1) and the WoNormWorks filter (0
        /// &lt;&gt; 2) but fails NormWors. Any other type returns an empty predicate, so callers
        /// must handle that case. The query it is used in must expose the s_def4constr and s_defect
        /// aliases.
        /// </summary>
        protected static string defFilter(ais7ICDefValueType defListType)
        {
            switch (defListType)
            {
                case ais7ICDefValueType.Construct:
                    return " coalesce(s_def4constr.def_grp, s_defect.def_grp, 0) <> 1 ";
                case ais7ICDefValueType.NormWors:
                    return " coalesce(s_def4constr.def_grp, s_defect.def_grp, 0) = 2 ";
                case ais7ICDefValueType.WoNormWorks:
                    return " coalesce(s_def4constr.def_grp, s_defect.def_grp, 0) <> 2 ";
                default:
                    return "";
            }

        }


        /// <summary>
        /// Builds one display row per name in PropsToShow. Each name must resolve to a public
        /// property whose value implements Iais7ICValues. PropVisibility gives a flag per value
        /// type, indexed by the type's byte value, and only flagged slots are formatted, always for
        /// the All defect type.
        /// </summary>
        public IEnumerable<htmlDataItem> htmlDataItems()
        {
            Type t = GetType();
            var items = new List<htmlDataItem>();
            foreach (string s in PropsToShow)
            {
                PropertyInfo p = t.GetProperty(s);
                Iais7ICValues q = (Iais7ICValues)p.GetValue(this, null);
                htmlDataItem i = new htmlDataItem();
                i.Text = p.Description();
                i.Bold = q.IsBold();
                var used = p.PropVisibility();
                foreach (ais7ICValueType j in Enum.GetValues(typeof(ais7ICValueType)))
                    if (used[(byte)j] > 0)
                        i[j] = q.ToString(j, new[] { ais7ICDefValueType.All });
                items.Add(i);
            }
            return items;
        }


        /// <summary>
        /// Intersects DefTypesAvailable with the short[] DefTypesToShow property read by reflection
        /// from the Isso module, keeping the order of DefTypesAvailable. Without that module the
        /// filter is new short[1], which holds only 0, so only the defect type whose value is 0 can
        /// remain.
        /// </summary>
        public ais7ICDefValueType[] DefTypesToShow
        {
            get
            {
                var ret = new List<ais7ICDefValueType>(DefTypesAvailable);
                var mod = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Isso);
                var dts = mod == null ? new short[1] : (short[])mod.GetType().GetProperty("DefTypesToShow").GetValue(mod);
                ret.RemoveAll(ii => !dts.Contains((short)ii));
                return ret.ToArray();
            }
        }


        /// <summary>
        /// Every member of ais7ICDefValueType, with Distinct dropping duplicates that aliased
        /// members would produce; subclasses can narrow the set, and Execute, GetSQL and
        /// UpdateViews all iterate over it.
        /// </summary>
        internal virtual ais7ICDefValueType[] DefTypesAvailable
        {
            get
            {
                return Enum.GetValues(typeof(ais7ICDefValueType)).Cast<ais7ICDefValueType>().Distinct().ToArray();
            }
        }


        /// <summary>
        /// Names of the public properties that reports, HTML output, views, comparison and
        /// AllValuesAsString work over; an empty list makes all of them produce nothing.
        /// </summary>
        public virtual string[] PropsToShow
        {
            get { return new string[] { }; }
        }


        /// <summary>
        /// Links a parameter code (c_clcparam in the database) to the calculation id it belongs to
        /// and to the property that holds its value.
        /// </summary>
        private class sClcParam
        {
            public int ClcParam { get; set; }
            public int Clc { get; set; }
            public string PropName { get; set; }
        }

        /// <summary>
        /// Used only by GetSQL, which keeps the entries whose Clc equals ClcID. Several property
        /// names (Kg, Kb, Kd, D, B, R and others) appear under both Clc 30 and Clc 20 with
        /// different codes, so the code written for a property depends on which module writes it. A
        /// new array is built on every access.
        /// </summary>
        private sClcParam[] sClcParams
        {
            get
            {
                return new sClcParam[]
                {
                    new sClcParam { ClcParam = 10, Clc = 10, PropName = "SpeedClc" },
                    new sClcParam { ClcParam = 20, Clc = 10, PropName = "Speed" },
                    new sClcParam { ClcParam = 30, Clc = 10, PropName = "SpeedGab" },
                    new sClcParam { ClcParam = 35, Clc = 10, PropName = "SpeedOgrDef" },
                    new sClcParam { ClcParam = 40, Clc = 10, PropName = "SpeedOgr" },
                    new sClcParam { ClcParam = 50, Clc = 10, PropName = "SpeedProfile" },
                    new sClcParam { ClcParam = 60, Clc = 10, PropName = "SpeedWater"  },

                    new sClcParam { ClcParam = 100 , Clc = 30, PropName = "Kg"},
                    new sClcParam { ClcParam = 105 , Clc = 30, PropName = "Kb" },
                    new sClcParam { ClcParam = 110 , Clc = 30, PropName = "Kd" },
                    new sClcParam { ClcParam = 115 , Clc = 30, PropName = "Kr" },
                    new sClcParam { ClcParam = 120 , Clc = 30, PropName = "Kob" },
                    new sClcParam { ClcParam = 125 , Clc = 30, PropName = "B" },
                    new sClcParam { ClcParam = 130 , Clc = 30, PropName = "B1" },
                    new sClcParam { ClcParam = 135 , Clc = 30, PropName = "D" },
                    new sClcParam { ClcParam = 140 , Clc = 30, PropName = "D1" },
                    new sClcParam { ClcParam = 145 , Clc = 30, PropName = "R" },
                    new sClcParam { ClcParam = 150 , Clc = 30, PropName = "R1"  },

                    new sClcParam { ClcParam = 400 , Clc = 20, PropName = "Bob"},
                    new sClcParam { ClcParam = 405 , Clc = 20, PropName = "Bb" },
                    new sClcParam { ClcParam = 410 , Clc = 20, PropName = "Bd" },
                    new sClcParam { ClcParam = 415 , Clc = 20, PropName = "Br" },
                    new sClcParam { ClcParam = 420 , Clc = 20, PropName = "Kpch" },
                    new sClcParam { ClcParam = 425 , Clc = 20, PropName = "Kpg" },
                    new sClcParam { ClcParam = 430 , Clc = 20, PropName = "Ktr" },
                    new sClcParam { ClcParam = 435 , Clc = 20, PropName = "Kob" },
                    new sClcParam { ClcParam = 440 , Clc = 20, PropName = "Kr" },
                    new sClcParam { ClcParam = 445 , Clc = 20, PropName = "Kd" },
                    new sClcParam { ClcParam = 450 , Clc = 20, PropName = "KdMin" },
                    new sClcParam { ClcParam = 455 , Clc = 20, PropName = "KdAvg" },
                    new sClcParam { ClcParam = 460 , Clc = 20, PropName = "Kg" },
                    new sClcParam { ClcParam = 465 , Clc = 20, PropName = "Kb" },
                    new sClcParam { ClcParam = 470 , Clc = 20, PropName = "IssoKat" },
                    new sClcParam { ClcParam = 475 , Clc = 20, PropName = "D" },
                    new sClcParam { ClcParam = 480 , Clc = 20, PropName = "D1" },
                    new sClcParam { ClcParam = 485 , Clc = 20, PropName = "B" },
                    new sClcParam { ClcParam = 490 , Clc = 20, PropName = "B1" },
                    new sClcParam { ClcParam = 495 , Clc = 20, PropName = "R" },
                    new sClcParam { ClcParam = 500 , Clc = 20, PropName = "R1" },
                    new sClcParam { ClcParam = 505 , Clc = 20, PropName = "Kak" },
                    new sClcParam { ClcParam = 510 , Clc = 20, PropName = "Knk" },
                    new sClcParam { ClcParam = 515 , Clc = 20, PropName = "Kn30" },
                    new sClcParam { ClcParam = 520 , Clc = 20, PropName = "K"  },


                    new sClcParam { ClcParam = 610 , Clc = 12, PropName = "SignRequared" },
                    new sClcParam { ClcParam = 620 , Clc = 12, PropName = "SignInfo" },

                    new sClcParam { ClcParam = 720 , Clc = 14, PropName = "Sign311Info" },
                    new sClcParam { ClcParam = 740 , Clc = 14, PropName = "Sign312Info" },

                    new sClcParam { ClcParam = 710 , Clc = 14, PropName = "Sign311Requared" },
                    new sClcParam { ClcParam = 730 , Clc = 14, PropName = "Sign312Requared"  }
                };
            }
        }


        /// <summary>
        /// Returns insert statements joined by "; ". For each parameter of this ClcID and each
        /// available defect type, an Iais7ICValues property yields one row with group 10 and number
        /// -1, while a defect-list property yields one row per Divide() item with its own group,
        /// number and value_1. Example: two value properties and three defect types give six
        /// inserts. Defect-list rows do not depend on the defect type, so the same items are
        /// written once per type with a different def_type.
        /// </summary>
        public string GetSQL(DateTime date, Guid? inspectId = null)
        {
            var sqls = new List<string>();
            // With an inspection id the rows go to inspects.isso_clc and carry an inspectid
            // column; without one they go to the group's I_ISSO_CLC table.
            string tbl = inspectId == null ? "I_ISSO_CLC" + GroupTable : "inspects.isso_clc";
            string inspIdF1 = inspectId == null ? "" : "inspectid, ";
            // The quoted id and its trailing comma sit in front of CIsso in the values list,
            // matching the position of inspectid in the column list; both parts are empty when no
            // id is given, which keeps the two lists aligned.
            string inspIdF2 = inspectId == null ? "" : string.Format("'{0}', ", inspectId);
            string dateStr = date.DateToDbString();
            foreach (var i in sClcParams.Where(i => i.Clc == ClcID))
            {
                PropertyInfo pInfo = GetType().GetProperty(i.PropName);
                foreach (ais7ICDefValueType defType in DefTypesAvailable)
                {
                    if (pInfo != null)
                    {
                        // The interface is matched by its full name through GetInterface, so only
                        // properties whose declared type implements Iais7ICValues are written as
                        // scalar rows.
                        if (pInfo.PropertyType.GetInterface(typeof(Iais7ICValues).ToString()) != null)
                        {
                            var clc = ((Iais7ICValues)(pInfo.GetValue(this, null)));
                            // Item1 is the extra column list and Item2 the matching values; a
                            // comma is added only when a part is non-empty, so a property with
                            // nothing to write still produces a row with the key columns only.
                            Tuple<string, string> v = clc.WriteSql(defType);

                            // Group 10 and number -1 mark a value that belongs to the object as a
                            // whole; newDataRow uses the same defaults.
                            string sql = "insert into " + tbl + " (" + inspIdF1 + " c_isso, c_clcparam, data_otc, def_type, c_gr_constr, n_constr " +
                                (v.Item1.Length > 0 ? (", " + v.Item1) : "") + ") values " +
                                string.Format("({0} {1}, {2}, {3}, {4}, 10, -1 {5})", inspIdF2, CIsso, i.ClcParam, dateStr, (short)defType,
                                    (v.Item2.Length > 0 ? (", " + v.Item2) : ""));

                            sqls.Add(sql);
                        }

                        // значения для дефектов
                        if (pInfo.PropertyType == typeof(ais7OtcDefectsList))
                        {
                            // A null defect list writes no rows for that parameter.
                            if (pInfo.GetValue(this, null) != null)
                                foreach (var ii in ((ais7OtcDefectsList)pInfo.GetValue(this, null)).Divide())
                                {
                                    string sql = "insert into " + tbl + " (" + inspIdF1 + " c_isso, c_clcparam, data_otc, def_type, c_gr_constr, n_constr, value_1) values " +
                                        string.Format("({0} {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                                            inspIdF2, CIsso, i.ClcParam, dateStr, (short)defType, ii.cGrConstr, ii.nGrConstr, ii.Value.value.ToDbString());
                                    sqls.Add(sql);
                                }
                        }
                    }
                }
            }

            // No matching parameters, for example with the base ClcID of -1, produce an empty
            // string.
            return String.Join("; ", sqls.ToArray());
        }


        /// <summary>
        /// Uses DateTime.MinValue as the date; LoadFromDB treats that same date as "no date
        /// filter".
        /// </summary>
        public virtual void SaveToDB()
        {
            SaveToDB(DateTime.MinValue);
        }


        /// <summary>
        /// The whole batch goes to the database in a single ExecSQL call and always targets the
        /// group table, never the inspection table.
        /// </summary>
        public virtual void SaveToDB(DateTime date)
        {
            string sql = GetSQL(date);
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            db.ExecSQL(sql);
        }


        /// <summary>
        /// Looks up the latest data_otc in i_otc plus the group suffix, which is a different table
        /// from the one the values are read from. If the result is null or not a DateTime, MinValue
        /// is passed on, and the date overload then loads every row for CIsso without a date
        /// filter.
        /// </summary>
        public virtual bool LoadFromDB()
        {
            var lastDate = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format(
                "select max(data_otc) from i_otc{0} where c_isso = {1}", GroupTable, CIsso));
            return LoadFromDB(lastDate == DBNull.Value || !(lastDate is DateTime) ? DateTime.MinValue.Date : (DateTime)lastDate);
        }


        /// <summary>
        /// Clears all values first, so parameters missing from the database do not keep old data.
        /// Parameter codes are mapped to properties through the S_CLCPARAM table rather than
        /// sClcParams. With no matching rows it returns false and leaves Executed unchanged.
        /// </summary>
        public virtual bool LoadFromDB(DateTime date)
        {
            Clear();
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            string filter = "c_isso =" + CIsso.ToString();
            if (date != DateTime.MinValue)
                filter += " and data_otc =" + date.DateToDbString();

            DataTable dt = db.ExecSQLReader(string.Format("select * from I_ISSO_CLC{1} where {0}", filter, GroupTable));

            if (dt.Rows.Count == 0)
                return false;

            bool executed = false;
            // The whole S_CLCPARAM table is fetched and then filtered in memory by this module's
            // C_CLC.
            foreach (DataRow ii in db.GetTable("S_CLCPARAM").Select("C_CLC=" + ClcID.ToString()))
            {
                PropertyInfo pInfo = GetType().GetProperty(ii["PROP_NAME"].ToString());

                if (pInfo != null)
                {
                    if (pInfo.PropertyType.GetInterface(typeof(Iais7ICValues).ToString()) != null &&
                        dt.Select("c_clcparam=" + ii["c_clcparam"].ToString()).Length > 0)
                    {
                        Iais7ICValues clv = ((Iais7ICValues)(pInfo.GetValue(this, null)));
                        var cv = dt.Select("c_clcparam=" + ii["c_clcparam"].ToString());
                        // Tables with a DEF_TYPE column hold one row per defect type and each is
                        // read into its own slot; without that column only the first matching row
                        // is read, into the All slot.
                        if (dt.Columns.Contains("DEF_TYPE"))
                        {
                            foreach (DataRow it in cv)
                            {
                                var defType = (ais7ICDefValueType)Convert.ToInt16(it["DEF_TYPE"]);
                                clv.ReadValues(it, defType);
                            }
                        }
                        else
                            clv.ReadValues(cv.First(), ais7ICDefValueType.All);
                    }

                    // A defect list is rebuilt from its rows and replaces the property value, even
                    // when no rows match, in which case the list is empty.
                    if (pInfo.PropertyType == typeof(ais7OtcDefectsList))
                    {
                        // чтение списка дефектов
                        var defList = new ais7OtcDefectsListStatic();
                        foreach (DataRow it in dt.Select(string.Format("c_clcparam={0}", ii["c_clcparam"])))
                        {
                            // These are unboxing casts, so c_gr_constr must come back as int and
                            // n_constr as short; any other column type throws
                            // InvalidCastException.
                            ais7OtcDefectsListStatic i = new ais7OtcDefectsListStatic((int)it["c_gr_constr"], (short)it["n_constr"]);
                            i.SetValue(Convert.ToDouble(it["value_1"]));
                            defList.AddItem(i);
                        }
                        pInfo.SetValue(this, defList, null);
                    }
                }
                // Set for every mapping row, even when no property matches the name, so any
                // S_CLCPARAM row for this ClcID makes the load report success once data rows
                // exist.
                executed = true;
            }

            Executed = executed;
            return executed;
        }


        /// <summary>
        /// Execute skips all work while this is true unless it is forced; LoadFromDB sets it, and
        /// subclasses can set it through the protected setter.
        /// </summary>
        public bool Executed { get; protected set; }


        public bool Execute()
        {
            return Execute(false);
        }


        /// <summary>
        /// The short overloads pass null for both the defect-type groups and the exclusion list;
        /// null groups mean DefTypesAvailable.
        /// </summary>
        public virtual bool Execute(bool force)
        {
            return Execute(force, null, null);
        }


        public virtual bool Execute(bool force, ais7ICDefValueType[] defGroups)
        {
            return Execute(force, defGroups, null);
        }


        public virtual bool Execute(bool force, int[] excludeDefList)
        {
            return Execute(force, null, excludeDefList);
        }


        /// <summary>
        /// Returns true at once when results already exist and force is false. Otherwise each
        /// Executor starts its thread in its constructor, so all defect types run at the same time
        /// on this same instance, and the subclass execute must allow that. Joins happen in list
        /// order, so logs are merged by defect-type order, not by finish order. The result is true
        /// only when every thread succeeds; an empty defGroups array gives 0 == 0 and returns true.
        /// </summary>
        public virtual bool Execute(bool force, ais7ICDefValueType[] defGroups, int[] excludeDefList)
        {
            if (Executed && !force)
                return true;

            var dgs = defGroups == null ? DefTypesAvailable : defGroups;

            var execList = dgs.ToList().ConvertAll(ii => new Executor(this, ii, excludeDefList)).ToList();
            foreach (var ii in execList)
            {
                ii.Join();
                Logger.AddRange(ii.Logger);
            }
            return execList.Count(ii => ii.ExecResult) == execList.Count;
        }


        /// <summary>
        /// Runs one execute call for one defect type on its own thread, with its own logger so that
        /// threads never write to a shared log while running.
        /// </summary>
        protected class Executor
        {
            private int[] excludeDefList;
            private ais7ICDefValueType defType;
            private ais7IssoCalculate clcObj;
            private Thread myTh;

            /// <summary>
            /// Written by the worker thread; it is read only after Join, which makes the written
            /// value visible to the caller.
            /// </summary>
            public bool ExecResult { get; private set; }


            public void Join()
            {
                myTh.Join();
            }


            public aisClientLogger Logger { get; protected set; }


            /// <summary>
            /// All fields are assigned before Start, so the new thread sees them; the object is
            /// therefore already running when the constructor returns.
            /// </summary>
            public Executor(ais7IssoCalculate clcObj, ais7ICDefValueType defType, int[] excludeDefList)
            {
                Logger = new aisClientLogger();
                this.defType = defType;
                this.clcObj = clcObj;
                this.excludeDefList = excludeDefList;
                myTh = new Thread(exec);
                myTh.Start();
            }


            private void exec()
            {
                ExecResult = clcObj.execute(Logger, defType, excludeDefList);
            }
        }


        /// <summary>
        /// Base version does no work and reports success; subclasses override it and receive the
        /// executor's own logger instead of the shared one.
        /// </summary>
        protected virtual bool execute(aisClientLogger logger, ais7ICDefValueType defType, int[] excludeDefList)
        {
            return true;
        }


        public virtual void SetDefaultAssigned() { }


        /// <summary>
        /// Base version ignores the change and returns 0; the overload below forwards with the All
        /// defect type.
        /// </summary>
        public virtual byte UpdateAssigned(string propName, ais7ICDefValueType defType, object newValue) { return 0; }


        public byte UpdateAssigned(string propName, object newValue) { return UpdateAssigned(propName, ais7ICDefValueType.All, newValue); }


        /// <summary>
        /// Copies each property's Description into the N_CLCPARAM column of its S_CLCPARAM row when
        /// the stored text is missing or differs, cut to the column's MaxLength. Example: a
        /// description of 120 characters with a MaxLength of 100 keeps the first 100. All changes
        /// are saved in one UpdateData call, and only when something changed.
        /// </summary>
        public void UpdateNClcParam()
        {
            DataTable dt = dbClient.GetTable("S_CLCPARAM", "C_CLC=" + ClcID.ToString());
            bool upd = false;
            foreach (DataRow ii in dt.Rows)
            {
                PropertyInfo pInfo = GetType().GetProperty(ii["PROP_NAME"].ToString());
                if (pInfo != null && (ii["N_CLCPARAM"] == DBNull.Value || ii["N_CLCPARAM"].ToString() != pInfo.Description()))
                {
                    ii["N_CLCPARAM"] = pInfo.Description().Substring(0, Math.Min(pInfo.Description().Length, dt.Columns["N_CLCPARAM"].MaxLength));
                    upd = true;
                }
            }
            if (upd)
                dbClient.UpdateData(dt);
        }


        /// <summary>
        /// Rebuilds one view per defect type when the group table has a def_type column, or a
        /// single All view otherwise. Each view joins the table to itself once per shown property,
        /// exposing value_1 and value_2 as &lt;name&gt;_v1 and &lt;name&gt;_v2, and is then
        /// registered in sys_views, sys_viewinfo, s_gr_constr and SYS_ROLEACCESS.
        /// </summary>
        public virtual void UpdateViews()
        {
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            bool sep = db.GetTable("I_ISSO_CLC" + GroupTable, -1).Columns["def_type"] != null;

            DataTable dt = dbClient.GetTable("S_CLCPARAM", "C_CLC=" + ClcID.ToString());
            foreach (ais7ICDefValueType i in (sep ? DefTypesAvailable : new[] { ais7ICDefValueType.All }))
            {
                // The name is the class name with its first eight characters dropped: for a class
                // named ais7IssoSpeed and type All this gives V_Speed_All, and the view is created
                // under that name plus the group suffix.
                string s = GetType().ToString().Split('.').Last();
                s = "V_" + s.Substring(8, s.Length - 8) + "_" + i.ToString();
                if (db.ExecSQLScalar(string.Format("select object_id('{0}')", s)) != DBNull.Value)
                    db.ExecSQL(string.Format("drop view {0}", s));
                // b collects the select list and f the from clause with its joins; each property
                // gets an alias i_clc_<name> joined on object, date and parameter code, plus
                // def_type when the table has that column.
                List<string> b = new List<string>(new string[] { "select distinct I_ISSO_CLC.C_ISSO, I_ISSO_CLC.DATA_OTC" });
                List<string> f = new List<string>(new string[] { string.Format(" from I_ISSO_CLC{0} as I_ISSO_CLC ", GroupTable) });
                foreach (string ii in this.PropsToShow)
                {
                    // First throws if S_CLCPARAM has no row for a shown property, so every
                    // PropsToShow name must be registered there for this ClcID.
                    int j = Convert.ToInt32(dt.Select("PROP_NAME='" + ii + "'").First()["C_CLCPARAM"]);
                    b.Add(string.Format("i_clc_{0}.value_1 as {0}_v1", ii));
                    b.Add(string.Format("i_clc_{0}.value_2 as {0}_v2", ii));
                    f.Add(string.Format("left outer join i_isso_clc{2} i_clc_{0} on i_isso_clc.c_isso = i_clc_{0}.c_isso and i_isso_clc.data_otc = i_clc_{0}.data_otc and i_clc_{0}.c_clcparam = {1} " +
                        (sep ? string.Format(" and i_isso_clc.def_type = i_clc_{0}.def_type ", ii) : ""), ii, j, GroupTable));
                }
                // With separate defect types the view is limited to rows of the current type, so
                // each generated view holds one type.
                var view = "create view " + s + GroupTable + " as " + string.Join(", ", b.ToArray()) + string.Join(" ", f.ToArray()) + 
                    (sep ? string.Format(" where I_ISSO_CLC{0}.def_type = {1}", GroupTable, ((int)i).ToString()) : "");
                db.ExecSQL(view);

                // Registration id: 4000 + ClcID + the defect type value, for example ClcID 10 with
                // a type value of 2 gives 4012. Each pair of module and type must give a different
                // sum, because every registration row under that id is deleted and written again
                // below.
                int viewC = 4000 + ClcID + (int)i;

                // Deleting before inserting lets the method run again without leaving duplicate
                // registration rows.
                db.ExecSQL("delete from sys_viewinfo where viewId = " + viewC.ToString());
                db.ExecSQL("delete from sys_views where viewId = " + viewC.ToString());
                db.ExecSQL(string.Format("insert into sys_views values ({0}, '{1}', '{2}', 'I_ISSO_CLC')", viewC, s, 
                    Description + ". " + aisEnum.GetEnumDescription(i)));
                // Column metadata: the two key columns map to table fields, and each property's
                // two columns are labelled with its description as calculated and expert values.
                db.ExecSQL(string.Format("insert into sys_viewinfo values ({0}, 'C_ISSO', 'I_ISSO_CLC.C_ISSO', null)", viewC));
                db.ExecSQL(string.Format("insert into sys_viewinfo values ({0}, 'DATA_OTC', 'I_ISSO_CLC.DATA_OTC', null)", viewC));
                foreach (string ii in PropsToShow)
                {
                    db.ExecSQL(string.Format("insert into sys_viewinfo values ({0}, '{1}_v1', null, '{2}. Значение расчетное')", viewC, ii, this.GetType().GetProperty(ii).Description()));
                    db.ExecSQL(string.Format("insert into sys_viewinfo values ({0}, '{1}_v2', null, '{2}. Значение экспертное')", viewC, ii, this.GetType().GetProperty(ii).Description()));
                }

                // The view is also registered as an s_gr_constr entry under the same id, and every
                // SYS_ITEM of type 3 gets a SYS_ROLEACCESS row for the view and for each of its
                // value columns.
                db.ExecSQL(string.Format("delete from SYS_ROLEACCESS where c_gr_constr={0}", viewC));
                db.ExecSQL("delete from s_gr_constr where c_gr_constr = " + viewC.ToString());
                db.ExecSQL(string.Format(
                    "insert into s_gr_constr (c_gr_constr, n_gr_constr, text, parent_group) values ({0}, '{1}', '{2}', -1)",
                    viewC, s, Description + ". " + aisEnum.GetEnumDescription(i)));
                db.ExecSQL(string.Format("insert into SYS_ROLEACCESS select c_item, {0}, '', 3 from SYS_ITEM where C_ITEMTYPE = 3", viewC));
                foreach (string ii in PropsToShow)
                {
                    db.ExecSQL(string.Format("insert into SYS_ROLEACCESS select c_item, {0}, '{1}_v1', 3 from SYS_ITEM where C_ITEMTYPE = 3", viewC, ii));
                    db.ExecSQL(string.Format("insert into SYS_ROLEACCESS select c_item, {0}, '{1}_v2', 3 from SYS_ITEM where C_ITEMTYPE = 3", viewC, ii));
                }
            }

            aisLogger.Write("Представления расчетного модуля \"" + Description + "\" обновлены");
        }


        /// <summary>
        /// Reports only the defect types enabled in the Isso module settings.
        /// </summary>
        public virtual void MakeReport(DataTable dataTable, string prefix)
        {
            MakeReport(dataTable, prefix, DefTypesToShow);
        }


        /// <summary>
        /// Appends one row per shown property to dataTable, which must have the columns otcGroup,
        /// id, param and value1 to value3. Ids run prefix1, prefix2 and so on. Slots 0, 1 and 2 of
        /// PropVisibility control the calculated, expert and assigned columns; a visible slot with
        /// no value shows "-", and a hidden one stays empty.
        /// </summary>
        public virtual void MakeReport(DataTable dataTable, string prefix, ais7ICDefValueType[] defTypes)
        {
            short id = 0;
            foreach (string par in PropsToShow)
            {
                PropertyInfo pInfo = GetType().GetProperty(par);
                var dr = dataTable.NewRow();
                dr["otcGroup"] = prefix + " " + Description;
                dr["id"] = prefix + (++id).ToString();
                dr["param"] = pInfo.Description();
                var used = pInfo.PropVisibility();
                if (pInfo.PropertyType.GetInterface(typeof(Iais7ICValues).ToString()) != null)
                {
                    var cl = (Iais7ICValues)pInfo.GetValue(this, null);
                    if (used[0] > 0)
                        if (cl.IsValueExist(ais7ICValueType.Calculate))
                            dr["value1"] = cl.ToString(ais7ICValueType.Calculate, defTypes);
                        else
                            dr["value1"] = "-";

                    if (used[1] > 0)
                        if (cl.IsValueExist(ais7ICValueType.Expert))
                            dr["value2"] = cl.ToString(ais7ICValueType.Expert, defTypes);
                        else
                            dr["value2"] = "-";

                    if (used[2] > 0)
                        if (cl.IsValueExist(ais7ICValueType.Assigned))
                            dr["value3"] = cl.ToString(ais7ICValueType.Assigned, defTypes);
                        else
                            dr["value3"] = "-";

                }
                dataTable.Rows.Add(dr);
            }
        }


        public virtual void PrintMessages()
        {
            Logger.ShowInConsole();
        }


        /// <summary>
        /// Debug text such as "Kg: calc, expert; Kb: calc, expert", using only the calculated and
        /// expert values of the All defect type for each shown property.
        /// </summary>
        public string AllValuesAsString
        {
            get
            {
                List<string> a = new List<string>();

                foreach (string s in PropsToShow)
                {
                    PropertyInfo p = GetType().GetProperty(s);
                    Iais7ICValues q = (Iais7ICValues)p.GetValue(this, null);

                    string x = string.Join(", ", new ais7ICValueType[] { ais7ICValueType.Calculate, ais7ICValueType.Expert }.ToList().ConvertAll(i => q.AsObject(i, ais7ICDefValueType.All).ToString()).ToArray());
                    a.Add(string.Format("{0}: {1}", s, x));
                }
                return string.Join("; ", a.ToArray());
            }
        }

        /// <summary>
        /// The constructor always overwrites this; the value -1 also makes GetTypes use group 70.
        /// </summary>
        public int CIsso { get; protected set; } = -1;

        public virtual bool SkipWhenCheckIsso { get { return false; } }

        /// <summary>
        /// GetObjects creates instances through Activator with a single int argument, so each
        /// subclass needs a public constructor taking the object code.
        /// </summary>
        public ais7IssoCalculate(int CIsso)
        {
            Group = ClcGroup.Default;
            Executed = false;
            this.CIsso = CIsso;
        }


        public virtual string Description
        {
            get
            {
                return "";
            }
        }


        /// <summary>
        /// The base value -1 matches no sClcParams entry and, in practice, no S_CLCPARAM rows, so
        /// saving and loading do nothing until a subclass overrides it.
        /// </summary>
        public virtual short ClcID
        {
            get
            {
                return -1;
            }
        }


        public virtual bool UseInShortVersion
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Creates every module type that applies to the object and, in short mode, drops those
        /// whose UseInShortVersion is false; Group stays Default.
        /// </summary>
        public static List<ais7IssoCalculate> GetObjects(int cIsso, bool shortVersion = false)
        {
            List<ais7IssoCalculate> ret = new List<ais7IssoCalculate>();
            foreach (Type i in GetTypes(cIsso))
            {
                var o = (ais7IssoCalculate)Activator.CreateInstance(i, cIsso);
                if (shortVersion && !o.UseInShortVersion)
                    continue;
                ret.Add(o);
            }
            return ret;
        }


        /// <summary>
        /// Unlike the other overload, this one applies no short-version filter and sets Group on
        /// each instance, which switches its tables.
        /// </summary>
        public static List<ais7IssoCalculate> GetObjects(int cIsso, ClcGroup group)
        {
            List<ais7IssoCalculate> ret = new List<ais7IssoCalculate>();
            foreach (Type i in GetTypes(cIsso))
            {
                var o = (ais7IssoCalculate)Activator.CreateInstance(i, cIsso);
                o.Group = group;
                ret.Add(o);
            }
            return ret;
        }


        /// <summary>
        /// The object's construction group selects the modules: code -1 is treated as group 70,
        /// group 70 gets four modules, groups 75, 77, 80, 100 and 110 get only the MIIT assessment,
        /// and any other group gets an empty array.
        /// </summary>
        public static Type[] GetTypes(int cIsso)
        {
            var cGrConstr = cIsso == -1 ? 70 : new aisIssoManagement().GetCGrConstr(cIsso);
            switch (cGrConstr)
            {
                case 70:
                    return new[] { typeof(IssoSpeed.ais7IssoSpeed), typeof(IssoRecommendations.aisIssoRSpeed), typeof(IssoRecommendations.aisIssoRWeight), typeof(IssoOTC.ais7IssoOtcMIIT) };
                case 75:
                case 77:
                case 80:
                case 100:
                case 110:
                    return new[] { typeof(IssoOTC.ais7IssoOtcMIIT) };
            }
            return new Type[] { };
        }


        /// <summary>
        /// Compares two instances of the same concrete type, property by property over PropsToShow,
        /// using each property's visibility flags and the given defect types. obj must not be null.
        /// &amp;= keeps comparing after the first difference, so every property's Equals is called.
        /// </summary>
        public bool Equals(object obj, ais7ICDefValueType[] defTypes)
        {
            if (GetType() != obj.GetType())
                return false;
            bool ret = true;
            ais7IssoCalculate bObj = (ais7IssoCalculate)obj;
            foreach (string s in PropsToShow)
            {
                PropertyInfo p = GetType().GetProperty(s);
                Iais7ICValues iaObj = (Iais7ICValues)p.GetValue(this, null);
                Iais7ICValues iaObj2 = (Iais7ICValues)p.GetValue(bObj, null);
                ret &= iaObj.Equals(iaObj2, p.PropVisibility(), defTypes);
            }
            return ret;
        }


        public override bool Equals(object obj)
        {
            return Equals(obj, new ais7ICDefValueType[] { ais7ICDefValueType.All });
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        /// <summary>
        /// Returns the descriptions of the shown properties that differ, joined by ", ", comparing
        /// without a defect-type list. An empty result means either no difference or different
        /// concrete types.
        /// </summary>
        public string DifferentParams(ais7IssoCalculate obj)
        {
            if (GetType() != obj.GetType())
                return "";

            ais7IssoCalculate bObj = obj;
            var ret = new List<string>();
            foreach (string s in PropsToShow)
            {
                PropertyInfo p = GetType().GetProperty(s);
                Iais7ICValues iaObj = (Iais7ICValues)p.GetValue(this, null);
                Iais7ICValues iaObj2 = (Iais7ICValues)p.GetValue(bObj, null);
                if (!iaObj.Equals(iaObj2, p.PropVisibility()))
                    ret.Add(p.Description());
            }
            return string.Join(", ", ret.ToArray());
        }


        DataRow newDataRow(DataTable destTable, int cIsso, short cClcParam, DateTime date, ais7ICDefValueType defType)
        {
            return newDataRow(destTable, cIsso, cClcParam, date, defType, 10, -1);
        }


        /// <summary>
        /// Adds a row already keyed by object, parameter, date, group and number; the time part of
        /// the date is dropped. DEF_TYPE is set only when the table has that column, so the same
        /// code serves tables with and without per-type rows.
        /// </summary>
        DataRow newDataRow(DataTable destTable, int cIsso, short cClcParam, DateTime date, ais7ICDefValueType defType, int cGrConstr, short nConstr)
        {
            var row = destTable.NewRow();
            row["C_ISSO"] = cIsso;
            row["c_clcparam"] = cClcParam;
            row["data_otc"] = date == DateTime.MinValue ? DateTime.MinValue.Date : date.Date;
            row["c_gr_constr"] = cGrConstr;
            if (destTable.Columns.Contains("DEF_TYPE"))
                row["DEF_TYPE"] = (short)defType;
            row["n_constr"] = nConstr;
            destTable.Rows.Add(row);
            return row;
        }


        /// <summary>
        /// Clears every public property that implements Iais7ICValues, not only those in
        /// PropsToShow; defect lists are not touched here, and LoadFromDB replaces them instead.
        /// </summary>
        public void Clear()
        {
            foreach (PropertyInfo pInfo in GetType().GetProperties())
            {
                if (pInfo.PropertyType.GetInterface(typeof(Iais7ICValues).ToString()) != null)
                    ((Iais7ICValues)(pInfo.GetValue(this, null))).Clear();
            }
        }
    }
}
