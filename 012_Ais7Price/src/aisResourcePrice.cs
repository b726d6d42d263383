/*
 * Client module that keeps price data per database and management unit in PD objects, each loaded
 * once and then reused. A PD loads S_RES_PRICE, S_RES_K, S_NAKRUTKA_DATA, S_REM_CYCLE_ex and
 * reference tables into one DataSet and builds the node tree over the structures; tree nodes then
 * read and edit those tables in memory. DoSave writes the edited tables back and DoCancel discards
 * the edits. GetItem4Isso finds a structure's node after resolving its database through a cached
 * query.
 */
using AisDatabaseCore;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7Price
{
    public class aisResourcePrice : aisClientModule
    {
        public override aisModuleInitResult Init()
        {
            // проверка и инициализация БДТ
            if (aisAppCoordinator.Instance.GetModule<IaisDatabase>() != null)
            {
                // The module is refused when S_REM_CYCLE_CATS is missing, because object_id yields
                // null for an unknown name. The whole SQL text is lowercased before it runs.
                var hasCOMChildRows = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar("select object_id('S_REM_CYCLE_CATS')".ToLower());
                if (hasCOMChildRows == DBNull.Value || hasCOMChildRows == null)
                    return aisModuleInitResult.Error;
                // Failures in initDbCats are swallowed, so Init still succeeds when the categories
                // cannot be loaded. Without a database module, both checks are skipped.
                try
                {
                    aisCycleCategoryDetect.initDbCats();
                }
                catch { }
            }
            return base.Init();
        }

        public static aisResourceType GetResourceType(int cRes)
        {
            // Ranges are 1000–1999 Worker, 2000–3999 Machinery, 4000–5999 Material and 6000–6999
            // Transport. Any other code, for example 500 or 7000, also falls back to Worker; 2500
            // gives Machinery.
            if (cRes >= 1000 && cRes < 2000)
                return aisResourceType.Worker;
            else if (cRes >= 2000 && cRes < 4000)
                return aisResourceType.Machinery;
            else if (cRes >= 4000 && cRes < 6000)
                return aisResourceType.Material;
            else if (cRes >= 6000 && cRes < 7000)
                return aisResourceType.Transport;
            else
                return aisResourceType.Worker;
        }

        public static string GetResourceFilter(aisResourceType resType)
        {
            // Returns a row filter on C_RES for the same ranges that GetResourceType uses, in
            // DataTable/SQL condition syntax.
            switch (resType)
            {
                case aisResourceType.Worker:
                    return "C_RES >= 1000 and C_RES < 2000";
                case aisResourceType.Machinery:
                    return "C_RES >= 2000 and C_RES < 4000";
                case aisResourceType.Material:
                    return "C_RES >= 4000 and C_RES < 6000";
                case aisResourceType.Transport:
                    return "C_RES >= 6000 and C_RES < 7000";
                default:
                    return "";
            }
        }


        /// <summary>
        /// Cache of loaded PDs, in load order; entries are only ever added.
        /// </summary>
        List<PD> data = new List<PD>();

        private PD locatePD(int db, int upr)
        {
            // Database 0 means the database of the first cached PD, so a PD must already exist
            // when 0 is passed.
            int dbid = db != 0 ? db : data.First().Db;
            // An upr of -1 matches any cached PD of that database, so a PD loaded for one
            // management unit can be returned. Only when nothing matches is a new PD built, and it
            // loads all its data in its constructor.
            var pd = data.FirstOrDefault(i => i.Db == dbid && (i.Upr == upr || upr == -1));
            if (pd == null)
            {
                pd = new PD(dbid, upr);
                data.Add(pd);
            }
            return pd;
        }

        public PD GetPDData(int dbId, int upr)
        {
            return locatePD(dbId, upr);
        }

        public virtual double IndValue(int dbId, int cRem)
        {
            // Reads from whichever PD of the database comes first; S_REM is loaded unfiltered in
            // every PD.
            return GetPDData(dbId, -1).IndValue(cRem);
        }

        public override bool Start(aisModuleParams mParams)
        {
            return true;
        }

        public bool DoSave(int dbId)
        {
            return locatePD(dbId, -1).DoSave();
        }

        public void DoCancel(int dbId)
        {
            locatePD(dbId, -1).DoCancel();
        }

        #region DFile interface
        /// <summary>
        /// Cache from structure code to database code, so each structure costs one i_isso query.
        /// The lock guards the check-and-add pair against concurrent callers.
        /// </summary>
        Dictionary<int, int> issoDb = new Dictionary<int, int>();
        object issoDbLock = new object();
        public aisPriceTreeIssoItem GetItem4Isso(int cIsso)
        {
            int db = -1;
            lock (issoDbLock)
            {
                if (issoDb.ContainsKey(cIsso))
                {
                    db = issoDb[cIsso];
                }
                else
                {
                    db = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar<int>($"select c_database from i_isso where c_isso = {cIsso}");
                    issoDb.Add(cIsso, db);
                }
            }
            // Returns null when the structure is not in that PD's tree.
            return locatePD(db, -1).GetItem4Isso(cIsso);
        }
        #endregion

        public Type getWCFInterface()
        {
            return null;
        }

        #region Helpers
        public override aisStartOrder StartOrder()
        {
            return (aisStartOrder)100000;
        }

        public DataRow[] RemVolumeData(int dbId, string filter)
        {
            // filter is a DataTable Select expression over the joined columns c_rem, c_res, vol,
            // c_typrem, param, n_res and kod.
            return locatePD(dbId, -1).dataSet.Tables["S_REM_VOLUME"].Select(filter).ToArray();
        }
        #endregion

        /// <summary>
        /// One database and management-unit slice: the loaded tables, the hierarchy description and
        /// the node tree built from them. Everything is loaded in the constructor; after that,
        /// reads and edits go through dataSet until DoSave or DoCancel.
        /// </summary>
        public class PD
        {
            /// <summary>
            /// Tree level at which makeTree creates structure nodes.
            /// </summary>
            internal const short IssoLevel = 4;
            internal int Db { get; set; }
            internal int Upr { get; set; }
            internal DataSet dataSet { get; set; }
            public ais7Nakrutka defaultNakrutka { get; protected set; }
            /// <summary>
            /// One entry per S_HIERARCHY row with id above 1, in id order. makeTree uses
            /// HData[level] to find the children of a node at that level.
            /// </summary>
            internal List<ais7rpHierarchyItem> HData = new List<ais7rpHierarchyItem>();
            public aisPriceTreeItem Root = null;
            public PD(int dbId, int upr)
            {
                {
                    this.Db = dbId;
                    this.Upr = upr;
                    var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                    dataSet = new DataSet();
                    // Only current rows (date_kd is null) of this database are loaded for prices,
                    // coefficients and cycles. The setters close rows by filling DATE_KD instead
                    // of deleting them.
                    dataSet.Tables.Add(db.GetTable("S_RES_PRICE", "date_kd is null and c_database=" + dbId));
                    dataSet.Tables.Add(db.GetTable("S_REM"));
                    dataSet.Tables.Add(db.GetTable("S_REM_CYCLE_ex", "date_kd is null and c_database=" + dbId));
                    dataSet.Tables.Add(db.GetTable("S_RES_K", "date_kd is null and c_database=" + dbId));
                    var ndt = db.ExecSQLReader($@"select * from s_nakrutka_data left outer join s_nakrutka on (s_nakrutka.c_nakrutka=s_nakrutka_data.c_nakrutka) where s_nakrutka_data.c_database={dbId}");
                    ndt.TableName = "S_NAKRUTKA_DATA";
                    dataSet.Tables.Add(ndt);

                    // Volume rows are loaded for all databases and joined with repair and resource
                    // details, so RemVolumeData can filter on those columns directly.
                    var srvd = db.ExecSQLReader("select S_REM_VOLUME.c_rem, S_REM_VOLUME.c_res, S_REM_VOLUME.vol, S_rem.c_typrem, s_res.param, s_res.n_res, s_res.kod from S_REM_VOLUME " +
                        " left outer join s_rem on s_rem.c_rem=s_rem_volume.c_rem" +
                        " left outer join s_res on s_res.c_res = s_rem_volume.c_res");
                    srvd.TableName = "S_REM_VOLUME";
                    dataSet.Tables.Add(srvd);
                    // The default is the s_nakrutka row with the smallest c_nakrutka of this
                    // database, or ais7Nakrutka.Default when the database has none.
                    var r = db.ExecSQLReader($"select * from s_nakrutka where c_nakrutka = (select min(c_nakrutka) from s_nakrutka where c_database={dbId})").Select().FirstOrDefault();
                    this.defaultNakrutka = r == null ? ais7Nakrutka.Default : new ais7Nakrutka(r);
                    var rootT = db.ExecSQLReader("SELECT * FROM S_HIERARCHY where id>1 ORDER BY ID");
                    foreach (DataRow i in rootT.Rows)
                        HData.Add(new ais7rpHierarchyItem(i));
                    // The progress window is optional; when no progress module exists, thM is null
                    // and using skips disposal.
                    using (var thM = aisAppCoordinator.Instance.GetModule<IaisShowProgressModule>()?.Start("Формирование данных", "Выполняется формирование дерева сооружений. Ожидайте...", false))
                    {
                        // An Upr of -1 selects structures of every management unit. Region columns
                        // are selected so issoInfo.Parse can map hierarchy levels to them.
                        var issoExt = db.ExecSQLReader($@"select c_isso, issoDescr(c_isso) as descr, issoGrConstr(c_isso) as cGrConstr , s_region.c_subject, s_ra.c_obl, s_ra.kra
                            from i_isso  	
                                inner join s_ra on s_ra.kra = i_isso.kra 
	                            inner join s_region on s_region.c_obl = s_ra.c_obl
                            where c_database = {Db} and (upr = {Upr} or {Upr} = -1)");

                        // Columns 0, 1 and 2 must stay c_isso, descr and cGrConstr in that order,
                        // because Parse reads them by position.
                        var issoData = issoExt.Select().ToList().ConvertAll<issoInfo>(i => issoInfo.Parse(i, rootT)).ToArray();

                        this.Root = new aisPriceTreeItem(this, 0, "Россия", 0);
                        // makeTree builds the levels, then clearUnvisible prunes branches that
                        // contain no structure.
                        Root.makeTree(this, 0, issoData);
                        Root.clearUnvisible();
                    }
                }

            }
            internal bool DoSave()
            {
                var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                // A result of int.MinValue from UpdateData counts as failure. Tables are written
                // in the order prices, coefficients, S_NAKRUTKA_DATA, cycles, and each is accepted
                // right after its write. On a failure, DoCancel therefore discards edits only in
                // tables not yet written, and earlier tables stay saved.
                if (db.UpdateData(dataSet.Tables["S_RES_PRICE"]) == int.MinValue)
                {
                    DoCancel();
                    return false;
                }
                dataSet.Tables["S_RES_PRICE"].AcceptChanges();
                if (db.UpdateData(dataSet.Tables["S_RES_K"]) == int.MinValue)
                {
                    DoCancel();
                    return false;
                }
                dataSet.Tables["S_RES_K"].AcceptChanges();
                if (db.UpdateData(dataSet.Tables["S_NAKRUTKA_DATA"]) == int.MinValue)
                {
                    DoCancel();
                    return false;
                }
                dataSet.Tables["S_NAKRUTKA_DATA"].AcceptChanges();
                if (db.UpdateData(dataSet.Tables["S_REM_CYCLE_ex"]) == int.MinValue)
                {
                    DoCancel();
                    return false;
                }
                dataSet.Tables["S_REM_CYCLE_ex"].AcceptChanges();
                return true;
            }
            internal void DoCancel()
            {
                dataSet.Tables["S_RES_PRICE"].RejectChanges();
                dataSet.Tables["S_RES_K"].RejectChanges();
                dataSet.Tables["S_NAKRUTKA_DATA"].RejectChanges();
                dataSet.Tables["S_REM_CYCLE_ex"].RejectChanges();
            }
            internal double IndValue(int cRem)
            {
                var rows = dataSet.Tables["S_REM"].Select("c_rem=" + cRem);
                // A missing or duplicated S_REM row gives an index of 1.
                if (rows.Length == 1)
                    return Convert.ToDouble(rows[0]["ind_value"]);
                else
                    return 1;
            }
            public class issoInfo
            {
                public int cIsso { get; set; }
                public string name { get; set; }
                public int cGrConstr { get; set; }
                public Dictionary<int, int> hData { get; set; }

                /// <summary>
                /// For each hierarchy row that names a key_f column, maps id − 1 to that column's
                /// value in the structure row. For example, a row with id 3 and key_f c_obl gives
                /// hItems[2] = the structure's c_obl.
                /// </summary>
                internal static issoInfo Parse(DataRow i, DataTable rootT)
                {
                    Dictionary<int, int> hItems = new Dictionary<int, int>();
                    foreach (DataRow row in rootT.Select($"key_f is not null"))
                        hItems.Add(Convert.ToInt32(row["id"])-1, Convert.ToInt32(i[row["key_f"].ToString()]));
                    return new issoInfo()
                    {
                        cIsso = (int)i[0],
                        name = i[1].ToString(),
                        cGrConstr = (int)i[2],
                        hData = hItems
                    };
                }
            }

            internal aisPriceTreeIssoItem GetItem4Isso(int cIsso)
            {
                return Root.IssoList.FirstOrDefault(i => i.CIsso == cIsso);
            }

            public aisIssoCycle GetIssoCycle(int cRem, int cIsso)
            {
                // Expects the structure to be in this PD's tree, since GetItem4Isso returns null
                // otherwise.
                return GetItem4Isso(cIsso).GetCycle(cRem);
            }
            internal DataRow[] cycleRows(int idH, int id, int grConstr, int cRem)
            {
                // Candidate cycle rows for one tree node: idH is the node's level and id its Id,
                // narrowed by construction group and repair code.
                return dataSet.Tables["S_REM_CYCLE_ex"].Select($@"c_database = {Db} and 
                                                                    id_hierarchy = {idH} and id = {id} and
                                                                    c_gr_constr = {grConstr} and
                                                                    c_rem = {cRem}");
            }

            public void ClearCache()
            {
                // Drops all cached cycle and price rows, pending edits included. PrecachePrices
                // reloads prices for a node and its ancestors on demand.
                dataSet.Tables["S_REM_CYCLE_ex"].Clear();
                dataSet.Tables["S_RES_PRICE"].Clear();
            }
        }

    }
}
