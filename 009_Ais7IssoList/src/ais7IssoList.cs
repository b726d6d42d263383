/*
 * Builds the SQL text that lists structures from i_isso, and describes the grid columns that show
 * the result. The abstract ais7IssoList reads the filter controls through abstract getters, and
 * makeSQL turns their values into whereItems. WhereClause joins those items, and getSql expands
 * them through baseSql into one fixed SELECT with its joins. For the UserDesigned list type,
 * getSql instead takes a saved query from another module by reflection and may change the shared
 * IIssoAliace and CIssoField state. ais7QgFieldDescription.Fields builds the column list that
 * matches each query shape, and two column drivers compute a row number and a per-row contract
 * value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Drivers;
using AisSysUtils;
using AisIssoCore;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Sql;
using AisConfig;
using System.Reflection;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using AisModuleCore;

namespace Ais7IssoList
{
    /// <summary>
    /// Subclasses supply the filter values and UI callbacks as abstract members. Init should be
    /// called before makeSQL if the list is meant to show a saved table rather than the interactive
    /// filter, because listId decides which path makeSQL takes.
    /// </summary>
    public abstract class ais7IssoList
    {
        public abstract bool getBBridgeValue { get; }
        public abstract bool getBTrubaValue { get; }
        public abstract bool getBHumanValue { get; }
        public abstract bool getBWallValue { get; }
        public abstract bool getBLosValue { get; }
        public abstract bool getBOtherValue { get; }
        public abstract bool getBSteelValue { get; }
        public abstract bool getBbBetonValue { get; }
        public abstract bool getBStoneValue { get; }
        public abstract bool getBOtherMatValue { get; }
        public abstract string getCbUprValue { get; }
        public abstract string getCbRegionValue { get; }
        public abstract string getCbStateValue { get; }
        public abstract string getCbRaValue { get; }
        public abstract string getCbDorValue { get; }
        public abstract string getCbOrgValue { get; }
        public abstract string getTbWIssoValue { get; }
        public abstract void SetEditValueTbWIsso(string value);
        public abstract void SetForeColorTbWIsso(string foreColor);
        public abstract void UpdateCheckedState(string nameItem, bool valueItem);

        /// <summary>
        /// makeSQL sets this to true only while it writes the normalised text back into the W_ISSO
        /// box, and clears it right after.
        /// </summary>
        public abstract bool SkipUpdate { get; set; }
        public abstract void UpdateFilter();
        public abstract int getDatabaseId();
        public abstract string getFilterUPR();
        public abstract string makeSQL(IssoListType listType);

        /// <summary>
        /// These public flags start as true, and no code in this class changes them. makeSQL reads
        /// the abstract get…Value getters instead.
        /// </summary>
        public bool bBridgeChecked { get; protected set; } = true;
        public bool bTrubaChecked  { get; protected set; } = true;
        public bool bHumanChecked  { get; protected set; } = true;
        public bool bOtherChecked  { get; protected set; } = true;
        public bool bSteelChecked  { get; protected set; } = true;
        public bool bbBetonChecked { get; protected set; } = true;
        public bool bStoneChecked  { get; protected set; } = true;
        public bool bOtherMatChecked { get; protected set; } = true;
        /// <summary>
        /// -1 means no table list was chosen. makeSQL then builds the filter from the controls
        /// instead of calling ForTableFilter.
        /// </summary>
        protected short listId = -1;

        public List<string> whereItems { get; protected set; } = new List<string>();
        /// <summary>
        /// The key is the material bit mask computed in makeSQL: steel 1, concrete 2, stone 4,
        /// other 8. For example, steel plus stone gives 5, which becomes "i_isso.C_TYPISSO in
        /// (20,40,90,100)". Key 15 (all four checked) maps to an empty string, so no material
        /// condition is added. Key 0 is absent, so the fallback in makeSQL is used.
        /// </summary>
        private Dictionary<int, string> buttonsFilter =
                       new Dictionary<int, string>(){{1, "in (20,90)"}, {2, "in (10,70)"}, 
                                                     {3, "in (10,20,70,90) "}, {4, "in (40,100) "},
                                                     {5, "in (20,40,90,100) "}, {6, "in (10,40,70,100) "},
                                                     {7, "NOT in (30,65,120,130,50) "}, {8, "in (30,50,65,110,120,130) "},
                                                     {9, "in (20,30,50,65,90,110,120,130) "}, {10, "in (10,30,50,65,70,110,120,130) "},
                                                     {11, "NOT in (40,80,100) "}, {12, "in (30,40,50,65,80,100,110,120,130) "},
                                                     {13, "NOT in (10,70) "}, {14, "NOT in (20,90) "}, {15, ""}
                                                    };        

        /// <summary>
        /// Empty entries act as placeholders and are dropped. For example, {"i_isso.c_database =
        /// 3", "", "(…)"} gives "i_isso.c_database = 3 and (…)".
        /// </summary>
        public string WhereClause { get { return string.Join(" and ", whereItems.Where(i => !string.IsNullOrEmpty(i))); } }
        /// <summary>
        /// This starts as "T1" but getSql may replace it with the alias found in a user-designed
        /// query. The change persists on this instance, so later baseSql calls use the new alias.
        /// </summary>
        public string IIssoAliace { get; protected set; } = "T1";
        /// <summary>
        /// When getSql finds an alias in a user-designed query, this becomes that alias plus
        /// "_c_isso", for example "t1_c_isso". Column drivers receive this name to read the row's
        /// structure key.
        /// </summary>
        public string CIssoField { get; protected set; } = "C_ISSO";
        public void Init(short listId)
        {
            this.listId = listId;
        }
        /// <summary>
        /// adSelect and adFrom are extra column and join text that baseSql appends. A null or empty
        /// value adds nothing.
        /// </summary>
        public virtual string adSelect { get; set; }
        public virtual string adFrom { get; set; }
        /// <summary>
        /// This passes an empty string rather than null, so baseSql removes the [whereClause]
        /// placeholder instead of leaving it for the caller.
        /// </summary>
        public string GetSQL(string where = "")
        {
            return baseSql(IssoListType.SIMPLELIST, where);
        }

        /// <summary>
        /// Базовый запрос с тощей фильтрацией.
        /// </summary>
        /// <param name="where"></param>
        /// <returns></returns>
        private string baseSql(IssoListType listType, string where = null)
        {
            // Working copies are used so the FORPLANSORG additions below never change the adSelect
            // and adFrom properties themselves.
            string c_planinfoSelection = string.IsNullOrEmpty(adSelect) ? "" : adSelect;
            string c_planinfoOn = string.IsNullOrEmpty(adFrom) ? "" : adFrom;
            // объединение для общего полного плана работ по сооружению
            if (listType == IssoListType.FORPLANSORG)
            {
                // This user config only decides whether the IssoPlanInfo2 column is added. Without
                // the module, the plan list still gets the I_ADP and length columns.
                AisConfig.IaisIssoListUserConfig userConfig = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisConfig.IaisIssoListUserConfig>()!=null ? AisModuleCore.aisAppCoordinator.Instance.GetModule<AisConfig.IaisIssoListUserConfig>() : null;

                // The config value is cast to int and passed as the second argument of
                // IssoPlanInfo2. The I_ADP columns here need the join added just below.
                c_planinfoSelection += ", I_ADP.K_AK, I_ADP.K_NK, I_ADP.K_N3, IssoLength(" + IIssoAliace + ".C_ISSO) as IssoLength"
                        + (userConfig != null ? string.Format(", IssoPlanInfo2({0}.C_ISSO, {1}) as IssoPlanInfo ", IIssoAliace, (int)userConfig.PlanKamWorksInList) : "");

                // A left outer join keeps structures that have no I_ADP row. Their K_AK, K_NK and
                // K_N3 values come back as null.
                c_planinfoOn += " left outer join I_ADP on " + IIssoAliace + ".C_ISSO = i_adp.C_ISSO ";

            }


            // The inner subquery filters i_isso through the [whereClause] placeholder and adds the
            // computed column otc, which is issootc() or 6 when that is null. The outer joins then
            // attach lookup names. The i_prep join takes only the active row with the smallest
            // n_prep, and the sorg_2 join takes only the type-2 organisation with the largest n,
            // and only if it is still current.
            string sql ="SELECT T3.N_TYPISSO as C_TYPISSO, t1.NAME_ISSO, T2.N_DOR as C_DOR, i_prep.NAMEPREP, " + IIssoAliace + ".W_ISSO, " + IIssoAliace + ".C_ISSO, " 
                        + @"s_ra.nra as KRA, N_OBL, coalesce(ss2.snam, '[нет сведений]') as C_ORG_2, issosupertype(" + IIssoAliace + @".c_isso) as SUPERTYPE, 
                        N_TYPPREP, s_sorg.snam as UPR, 
                        t1.GOD, S_otc_exp.n_otc_exp as OTC_EXP, S_otc_exp.c_otc_exp as C_OTC_EXP, N_TYPCROSS, t1.c_issostate, s_issostate.in_use
                        " + c_planinfoSelection + @"
                          FROM (select *, COALESCE(issootc(c_isso)::integer, 6)::smallint otc from i_ISSO [whereClause]) " + IIssoAliace + @" " + c_planinfoOn + @"
                          LEFT OUTER JOIN S_otc_exp ON S_otc_exp.C_otc_exp = " + IIssoAliace + @".otc 
                          left outer join s_typcross strc on strc.c_typcross = t1.c_typcross
                          left outer join s_issostate on s_issostate.c_issostate = t1.c_issostate
                          LEFT JOIN i_prep ON i_prep.c_isso = t1.c_isso AND i_prep.stat_prep = true AND i_prep.n_prep = (( SELECT min(ip2.n_prep) AS expr1
                          	FROM i_prep ip2
                          	WHERE ip2.c_isso = t1.c_isso AND ip2.stat_prep = true))
                          LEFT JOIN s_typprep ON s_typprep.c_typprep = i_prep.c_typprep
                          LEFT OUTER JOIN S_DOR T2 ON " + IIssoAliace + @".C_DOR=T2.C_DOR 
                          LEFT OUTER JOIN S_TYPISSO T3 ON T3.C_TYPISSO=" + IIssoAliace + @".C_TYPISSO 
                          left outer join s_ra on s_ra.kra = t1.kra 
                          left outer join s_sorg on s_sorg.kor = t1.upr
                          LEFT JOIN s_region ON s_ra.c_obl = s_region.c_obl
                          LEFT JOIN i_sorg sorg_2 ON sorg_2.c_isso = t1.c_isso AND sorg_2.c_typ_org = 2 AND (sorg_2.god_end IS NULL OR sorg_2.god_end >= now()::date) AND sorg_2.n = (( SELECT max(s2.n) AS expr1
                          	FROM i_sorg s2
                          	WHERE s2.c_typ_org = 2 AND s2.c_isso = t1.c_isso))
                          LEFT JOIN s_sorg ss2 ON ss2.kor = sorg_2.c_org ";

            // A null where leaves the placeholder in place, which is what getSql depends on
            // because it substitutes the filter itself. An empty string removes it, and any other
            // text becomes " where <text>".
            if (where != null)
                sql = sql.Replace("[whereClause]", where == "" ? "" : " where " + where);
            return sql;
        }

        /// <summary>
        /// Получение полного запроса. Вынесен в отдельный метод, т.к. используется в Modify
        /// </summary>
        protected string getSql(string filter, IssoListType listType)
        {
            // A user-designed list replaces the whole query. Only the filter is pushed into its
            // i_isso source.
            if (listType == IssoListType.UserDesigned)
            {
                // Потребуется динамическое выполнение метода через рефлексию. 
                // Напрямую не сделать, чтобы избежать циклических ссылок между проектами.
                // Метод получет полный сформированный запрос из сохранённой формы сложного запроса

                IaisModule userDefQueryModule = AisModuleCore.aisAppCoordinator.Instance.GetModule(aisModuleEnum.UserSelectQuery);
                // If the module is missing or has no QueryFromFile method, method stays null and
                // the code falls through to the simple list.
                MethodInfo method = userDefQueryModule?.GetType().GetMethod("QueryFromFile");
                List<Tuple<string, string, string>> fields = new List<Tuple<string, string, string>>();

                string sql;

                // QueryFromFile receives the fields list as its only argument. Here only the
                // returned SQL is used, while Fields uses the same call to read column metadata.
                if (method != null && !string.IsNullOrEmpty(sql = (string)method.Invoke(userDefQueryModule, new object[] { fields })))
                {
                    // This finds the first "<alias>.c_isso as " preceded by a newline or
                    // whitespace, so the key column of the saved query can be located under its
                    // own alias.
                    Regex regex = new Regex("[\\n\\s](\\w*).c_isso as ", RegexOptions.IgnoreCase);

                    Match m = regex.Match(sql);

                    if (m.Success)
                    {
                        // The match is one whitespace character, then the alias, then the 11
                        // characters ".c_isso as ". Removing 12 characters in all leaves the
                        // alias: " t1.c_isso as " gives "t1".
                        IIssoAliace = m.Value.Substring(1, m.Value.ToString().Length - 12);
                        CIssoField = IIssoAliace + "_c_isso";
                    }

                    if (!string.IsNullOrEmpty(sql))
                    {
                        if (!string.IsNullOrEmpty(filter))
                        {
                            // прописываеться фильтр доп УУ
                            string quotedFilter = filter.Replace("'", "''");
                            // Only the first "from i_isso" or "from v_isso" is replaced, with
                            // optional spaces around "from". Single quotes in the filter are
                            // doubled first, so the filter can sit inside a quoted SQL string
                            // literal.
                            regex = new Regex(@"\s*from\s*[i|v]_isso", RegexOptions.IgnoreCase);
                            // When DatabaseId is positive, the database id goes to fn_isso_ex as
                            // well. Otherwise only the quoted filter goes to fn_isso. In both
                            // cases the source becomes a subquery over the function.
                            sql = AisModuleCore.aisAppCoordinator.Instance.DatabaseId > 0 ? regex.Replace(sql, string.Format(" from (select * from fn_isso_ex({0}, '{1}')) ", AisModuleCore.aisAppCoordinator.Instance.DatabaseId, quotedFilter), 1) : regex.Replace(sql, " from (select * from fn_isso('" + quotedFilter + "')) ", 1);
                        }
                        return sql;
                    }
                }
                // Остаётся ветка else - сформировать исходный запрос, но по обычным правилам.
                listType = IssoListType.SIMPLELIST;
            }


            // baseSql is called without a where argument, so the placeholder survives and is
            // replaced here. An empty filter removes it, and any other filter becomes " where
            // <filter>".
            return string.IsNullOrEmpty(filter) ? baseSql(listType).Replace("[whereClause]", "") : baseSql(listType).Replace("[whereClause]", " where " + filter);
        }

        /// <summary>
        /// Each call rebuilds whereItems from scratch in a fixed order: database, state, structure
        /// type, material, road, RA, organisation, UPR, region, W_ISSO range, quick-search text,
        /// and the UPR filter from getFilterUPR. WhereClause then joins the non-empty items.
        /// </summary>
        public string makeSQL(string adFilter, IssoListType listType)
        {
            // A chosen table list ignores every control and adFilter. The filter then depends only
            // on listId and the database id.
            if (listId != -1)
                return getSql(ForTableFilter(listId, getDatabaseId()), listType);

            List<string> type_items = new List<string>();

            // Настраивается Where по тому, что выбрали в фильтрах
            if (getBBridgeValue) type_items.Add("i_isso.C_TYPISSO < 70");
            // Each checked type box adds one alternative, and the alternatives are ORed. If no box
            // is checked, the fallback condition "i_isso.C_TYPISSO < 0" is used instead of the
            // group.
            if (getBTrubaValue)  type_items.Add(" i_isso.C_TYPISSO between 70 and 130");
            if (getBHumanValue) type_items.Add(" i_isso.C_TYPISSO = 220");
            if (getBWallValue) type_items.Add(" i_isso.C_TYPISSO = 170");
            if (getBLosValue) type_items.Add(" i_isso.C_TYPISSO = 260");
            if (getBOtherValue) type_items.Add(" (i_isso.C_TYPISSO > 130 and i_isso.C_TYPISSO not in (220, 170, 260))");
            // A fresh list replaces the previous one, so items from an earlier call never carry
            // over.
            whereItems = new List<string>();            
            whereItems.Add(string.Format("i_isso.c_database = {0}", getDatabaseId()));
            //Состояние
            string cbStateValue = getCbStateValue != null ? getCbStateValue : null;
            // null adds nothing. "-1" adds an empty placeholder, so there is no state filter. Any
            // other value is used as a comma list inside IN.
            if (cbStateValue != null)
                whereItems.Add(cbStateValue != "-1" ? "i_isso.c_issostate in (" + cbStateValue + ")" : "");

            //Тип сооружения
            whereItems.Add(type_items.Count > 0 ? "(" + string.Join(" or ", type_items) + ")" : "i_isso.C_TYPISSO < 0");
            //Материал
            int typeCode = (Convert.ToInt32(getBSteelValue) 
                        + Convert.ToInt32(getBbBetonValue) * 2  
                        + Convert.ToInt32(getBStoneValue) * 4 
                        + Convert.ToInt32(getBOtherMatValue) * 8);
            // A mask missing from buttonsFilter (only 0 here) adds "i_isso.C_TYPISSO<10" instead
            // of a lookup entry.
            whereItems.Add(buttonsFilter.ContainsKey(typeCode) ? 
                            (string.IsNullOrEmpty(buttonsFilter[typeCode])? "": "i_isso.C_TYPISSO " + buttonsFilter[typeCode]) 
                            : "i_isso.C_TYPISSO<10");
            //ДОРОГА
            if (getCbDorValue != null && getCbDorValue != "-1")
                whereItems.Add("(i_isso.C_DOR in (" + getCbDorValue + ") OR -1 in (" + getCbDorValue + "))");
            //РА
            if (getCbRaValue != null && getCbRaValue != "-1")
                whereItems.Add("(i_isso.KRA in (" + getCbRaValue + ") OR -1 in (" + getCbRaValue + "))");
            //Содержащие организации
            if (getCbOrgValue != null && getCbOrgValue != "-1")
                whereItems.Add("(i_isso.c_isso in (select c_isso from i_sorg where c_typ_org=2 and c_org in (" + getCbOrgValue + ") or -1 in (" + getCbOrgValue + "))) ");
            //УПР
            if (getCbUprValue != null && getCbUprValue != "-1")
                whereItems.Add("(i_isso.UPR in (" + getCbUprValue + ") OR -1 in (" + getCbUprValue + ")) ");

            // For the road, RA, organisation, UPR and region filters, a lone "-1" adds nothing.
            // The extra "-1 in (…)" test also makes the condition always true when -1 appears
            // anywhere in a longer list.
            if (getCbRegionValue != null && getCbRegionValue != "-1")
                whereItems.Add("(i_isso.KRA in (select kra from s_ra where c_obl in (" + getCbRegionValue + ")) OR -1 in (" + getCbRegionValue + ")) ");

            // The range text is "start-finish", and either side may be left empty or given as dots
            // to leave it open.
            if (getTbWIssoValue != "")
            {
                //filter for w_isso
                string str = getTbWIssoValue;
                // All spaces are removed first, so "1 2 - 30" is read as "12-30".
                for (int i = 0; i < str.Length; )  if (str[i] == ' ') str = str.Remove(i, 1); else i++;

                string wStart = null;
                string wFinish = null;
                // Only the first '-' splits the text. Without a '-', the whole text is taken as
                // the lower bound only.
                short pos = (short)str.IndexOf('-');          
                
                // "5-" sets only wStart, "-7" sets only wFinish, and "-" leaves both null.
                if (pos != -1)
                {
                    if (str.Substring(0, pos) != "")
                        wStart = str.Substring(0, pos);
                    if (str.Substring(pos + 1, str.Length - pos - 1) != "")
                        wFinish = str.Substring(pos + 1, str.Length - pos - 1);
                }
                else
                    wStart = str;

                // Values made only of dots, including empty strings, count as an open end. For
                // example, "..-5" leaves wStart null.
                if (isNullValue(wStart)) wStart = null;
                if (isNullValue(wFinish)) wFinish = null;

                string editValue = "";
                string foreColor = "WindowText";
                // A parsable bound adds a ">=" condition and its normalised number to the display
                // text. A bound that cannot be parsed adds neither and turns the text red. An open
                // bound shows "..".
                if (wStart != null)
                {
                    // "abc" is stripped to an empty string, which fails to parse and gives NaN, so
                    // the box turns red and no lower-bound condition is added.
                    if (!double.IsNaN(parseKmValue(wStart)))
                    {
                        double i = parseKmValue(wStart);
                        editValue = i + " - ";
                        whereItems.Add(" i_isso.W_ISSO>= " + new ais7IssoLocation(i).Value);
                    }
                    else foreColor = "Red";
                }
                else
                    editValue = ".. - ";

                if (wFinish != null)
                {
                    if (!double.IsNaN(parseKmValue(wFinish)))
                    {
                        double i = parseKmValue(wFinish);
                        editValue += i;
                        whereItems.Add(" i_isso.W_ISSO<= " + new ais7IssoLocation(i).Value);
                    }
                    else foreColor = "Red";
                }
                else
                    editValue += "..";


                // The normalised text, for example "12 - .." for "12-", is written back with
                // SkipUpdate held true only during that write. The colour is set after the flag is
                // cleared.
                SkipUpdate = true;

                SetEditValueTbWIsso(editValue);
                SkipUpdate = false;
                SetForeColorTbWIsso(foreColor);
            }
            //фильтр для быстрого поиска
            whereItems.Add(string.IsNullOrEmpty(adFilter) ? "" : adFilter);
           
            // добавить фильтр, созданный в слое данных
            IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // UpdateFilter is called only when the database module exists and the road,
            // organisation and RA values are all non-null. It runs before getFilterUPR's item is
            // added.
            if (database != null)
                if ( getCbDorValue != null && getCbOrgValue != null && getCbRaValue != null)
                    UpdateFilter();
           
            // This item is always appended last. An empty result is dropped by WhereClause.
            whereItems.Add(getFilterUPR());

            
            // This passes the joined filter as the full i_isso filter. For a user-designed list,
            // getSql inserts that same text into the fn_isso call instead.
            return getSql(WhereClause, listType);
            
        }

        /// <summary>
        /// For example, listId 5 and database 2 give "i_isso.c_database=2 and i_isso.c_isso in
        /// (select c_isso from i_table where c_table=5)". A listId of 0 or below gives only the
        /// database condition.
        /// </summary>
        public static string ForTableFilter(Int16 listId, Int32 databaseId)
        {
            return listId<=0 ? string.Format("i_isso.c_database={0}", databaseId) : string.Format("i_isso.c_database={0} and i_isso.c_isso in (select c_isso from i_table where c_table={1})", databaseId, listId);
        }        

        /// <summary>
        /// Проверяет значение является пустыми или None значением.
        /// </summary>
        /// <param name="value">Значение для проверки</param>
        /// <returns>Результат значения</returns>
        private bool isNullValue(string value)
        {
            // null and "" both count as empty here, because the loop never runs and res stays
            // true.
            if (value == null) return true;
            bool res=true;
            // Every character must be '.', so "..." is empty but ".5" is not.
            for (int i = 0; i < value.Length; i++)
                res = res && value[i] == '.';
            return res;
        }

        /// <summary>
        /// Получает числовое значение, извлекая из переданного значения только цифры.
        /// </summary>
        /// <param name="value">Строковое значение</param>
        /// <returns>Числовое значение</returns>
        private double parseKmValue(string value)
        {
            // Callers check for null before calling, so the -1 result is not reached from makeSQL.
            if (value == null) return -1;
            List<char> chars = new List<char>();
            chars.AddRange(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
            // Only digits and the first character of the current culture's decimal separator
            // survive the filter. With a ',' separator, "12.5" becomes "125", while with '.' it
            // stays 12.5.
            chars.Add(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            for (short i = 0; i < value.Length; )
	            if (chars.IndexOf(value[i])==-1)
                    value = value.Remove(i,1);
                else
                    i++;
            // After filtering, only an empty string or several separators can make Parse fail.
            // Both give NaN, which makeSQL treats as invalid input.
            try
            {
                return double.Parse(value);
            }
            catch
            {
                return double.NaN;
            }
        }
        /// <summary>
        /// This is true only when the configured IssoListQuery path is non-empty and the file
        /// exists. It is checked again on each read.
        /// </summary>
        private static bool isVoluntaryOptionAvailable
        {
            get
            {
                string filePath = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisConfig.IaisIssoListUserConfig>().IssoListQuery;
                return (!string.IsNullOrEmpty(filePath) && File.Exists(filePath));
            }
        }

        /// <summary>
        /// Возвращает набор типов представления данных для пользовательского выбора
        /// </summary>
        public static IEnumerable<aisListItem<IssoListType>> StartOptions
        {
            // This lists every IssoListType except the current default, and also without
            // UserDesigned when its query file is unavailable.
            get
            {
                List<aisListItem<IssoListType>> res = aisEnum.GetList<IssoListType>();
                res.RemoveAll(i => i.Value == DefaultStartOption);
                if (!isVoluntaryOptionAvailable) res.RemoveAll(i => i.Value == IssoListType.UserDesigned);
                return res;
            }
        }

        /// <summary>
        /// Возвращает значение по умолчанию для представлениия данных
        /// </summary>
        public static IssoListType DefaultStartOption
        {
            // This returns the configured list type, but falls back to SIMPLELIST when
            // UserDesigned is configured and its file is unavailable. This matches the fallback in
            // getSql and Fields.
            get
            {
                IssoListType startOption = AisModuleCore.aisAppCoordinator.Instance.GetModule<AisConfig.IaisIssoListUserConfig>().IssoListType;
                if (startOption == IssoListType.UserDesigned && !isVoluntaryOptionAvailable)
                    return IssoListType.SIMPLELIST;
                return startOption;
            }
        }
    }

    public partial class ais7QgFieldDescription
    {
        #region
        /// <summary>
        /// This holds the source column name that Description uses for its caption lookup, even
        /// when fieldName overrides ColumnName.
        /// </summary>
        private string colName;

        /// <summary>
        /// For user-designed fields, fieldName is the query alias and wins over colName. For
        /// example, a field with column "name_isso" and alias "n1" reports "n1" as its ColumnName.
        /// </summary>
        public string ColumnName
        {
            get { return string.IsNullOrEmpty(fieldName) ? colName : fieldName; }
            protected set { colName = value; }
        }
        

        /// <summary>
        /// Имя поля в запросе (alias) для сложного запроса
        /// </summary>
        protected string fieldName { get; set; }

        /// <summary>
        /// When this is null, both conversion methods fall back to value.ToString(), and to null
        /// for a null value.
        /// </summary>
        private AisDatabaseCore.Drivers.ais7DataColumnDriver dbColumnDriver;

        public bool HasColumnDriver
        {
            get { return dbColumnDriver != null; }
        }
        #endregion


        #region Переделка atatus
        /// <summary>
        /// With a driver, the conversion gets the row position, the whole row and the key column
        /// name, so it can compute values that are not in the cell itself.
        /// </summary>
        public virtual string GetDisplayText(int rowHandle, DataRow row, string cIssoField, object value)
        {
            return HasColumnDriver ? dbColumnDriver.Convert(rowHandle, row, cIssoField, value)?.ToString() : (value != null ? value.ToString() : null);
        }

        /// <summary>
        /// Конвертирование напрямую в отображаемый текст
        /// </summary>
        /// <returns></returns>
        public string ConvertValue(object value)
        {
            return HasColumnDriver ? dbColumnDriver.Convert(value)?.ToString() : (value != null ? value.ToString() : null);
        }



        /// <summary>
        /// Принудительно задаёт текст заголовка колонки. Не используется при загрузке из БД 
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// An explicit Text wins. Otherwise the caption comes from the security module's table info
        /// for SourceTable and colName.
        /// </summary>
        public string Description
        {
            get
            {
                if (Text != null) return Text;
                // Попытка угадать описание. Нельзя назвать внятно.
                aisDbTable table = AisModuleCore.aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().DbTableInfo(SourceTable);
                
                // If the table or column is unknown, the placeholder "[нет сведений]" is returned.
                // The default SourceTable of "" is also passed to this lookup.
                return table != null && table[colName] != null ? ((aisDbObject)table[colName]).Caption : "[нет сведений]";
            }
        }
        private string SourceTable = "";

        #endregion

        /// <summary>
        /// This is set only by object initialisers inside this class. Fields assigns a width to
        /// every column it creates.
        /// </summary>
        public Int32 ColumnWidth { get; protected set; }

        /// <summary>
        /// A new array is created on every read, so callers may change it without affecting later
        /// reads.
        /// </summary>
        public static string[] SortColumns { get { return new string[] {
            "c_dor",
            "w_isso"
        }; } }


        /// <summary>
        /// The constructor is internal, so outside code gets these descriptions through Fields.
        /// </summary>
        internal ais7QgFieldDescription()
        {           
        }


        /// <summary>
        /// The column list must match the query that ais7IssoList builds for the same listType. The
        /// extra FORPLANSORG columns and the trailing c_isso mirror baseSql's select list.
        /// </summary>
        public static IEnumerable<ais7QgFieldDescription> Fields(GridType gType, IssoListType listType)
        {

           IaisDatabase database = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>();

            List<ais7QgFieldDescription> res = new List<ais7QgFieldDescription>();

            // Первый столбец всегда порядковый номер
            res.Add(new ais7QgFieldDescription(null, "order", new ais7DbCD_N()) { Text = "№", ColumnWidth = 40 });

            // The DGisso grid returns early with its own order and no meta column. c_isso comes
            // second here instead of last.
            if (gType == GridType.DGisso)
            {
                // выбираем столбцы конкретно для системы дг
                res.AddRange(new ais7QgFieldDescription[] {
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_isso", ColumnWidth = 80 },
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "upr", ColumnWidth = 150 },   
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "supertype", ColumnWidth = 60 },
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_typisso", ColumnWidth = 170 },      
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "name_isso", ColumnWidth = 150 },        
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_dor", ColumnWidth = 350 },
                new ais7QgFieldDescription("I_ISSO", "w_isso", null) { ColumnWidth = 80 },                
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "nameprep", ColumnWidth = 200 },
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "n_obl", ColumnWidth = 200  },                
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "god", ColumnWidth = 80 },   
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "otc_exp", ColumnWidth = 100 },             
                new ais7QgFieldDescription() { Text = "Тип расположения", ColumnName = "n_typcross", ColumnWidth = 200 },
                });
                return res;
            }

            // Every non-DGisso grid gets the meta column right after the row number. Its driver
            // needs the key column name on each row.
            res.Add(new ais7QgFieldDescription(null, "meta", new ais7DbCD_Meta()) { Text = "Мета", ColumnWidth = 60 });


            //Пользовательский выбор полей
            if (listType == IssoListType.UserDesigned)
            {
                // Потребуется динамическое выполнение метода через рефлексию. 
                // Напрямую не сделать, чтобы избежать циклических ссылок между проектами.
                // Метод получет полный сформированный запрос из сохранённой формы сложного запроса

                IaisModule userDefQueryModule = AisModuleCore.aisAppCoordinator.Instance.GetModule(aisModuleEnum.UserSelectQuery);
                // This is the same reflection call as in getSql. Here the fields list it fills,
                // not the SQL, is what gets used.
                MethodInfo method = userDefQueryModule?.GetType().GetMethod("QueryFromFile");
                List<Tuple<string, string, string>> fields = new List<Tuple<string, string, string>>();


                string sql;
                // A missing module or method, or an empty result, switches to the standard column
                // set below.
                if (method != null && !string.IsNullOrEmpty(sql = (string)method.Invoke(userDefQueryModule, new object[] { fields })))
                {
                    // Each tuple is read as ("table.column", alias, header). For example,
                    // ("i_isso.name_isso", "n1", "Name") gives SourceTable "i_isso", column
                    // "name_isso", ColumnName "n1" and Text "Name". Here the list returns without
                    // the standard trailing c_isso column.
                    res.AddRange(fields.ConvertAll(i => new ais7QgFieldDescription(i.Item1.Split('.').First(), i.Item1.Split('.').Last(), null) { fieldName = i.Item2, Text = i.Item3 }));
                    return res;
                }
                else
                    listType = IssoListType.SIMPLELIST;
            }

            // Список сооружений.
            res.AddRange(new ais7QgFieldDescription[] {
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "upr", ColumnWidth = 150 },                
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "supertype", ColumnWidth = 60 },
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_typisso", ColumnWidth = 170 },      
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "name_isso", ColumnWidth = 150 },        
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_dor", ColumnWidth = 350 },
                new ais7QgFieldDescription("I_ISSO", "w_isso", null) { ColumnWidth = 80 },
                new ais7QgFieldDescription() { Text = "Тип расположения", ColumnName = "n_typcross", ColumnWidth = 200 },
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "n_typprep", ColumnWidth = 200 },
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "nameprep", ColumnWidth = 200 },
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "n_obl", ColumnWidth = 200  },
                new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "kra", ColumnWidth = 200},
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "c_org_2", ColumnWidth = 200},
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "god", ColumnWidth = 80 },   
                new ais7QgFieldDescription() { SourceTable = "V_ISSO", ColumnName = "otc_exp", ColumnWidth = 100 },
            });

            //диагностика
            if (gType == GridType.NiiDiag) 
            res.Add(new ais7QgFieldDescription() { SourceTable = "i_geo_dynamics", ColumnName = "status_name", ColumnWidth = 100 });

            // план работ
            if (listType == IssoListType.FORPLANSORG)
            {                
                // These five columns match the extra select items that baseSql adds for
                // FORPLANSORG. issolength and issoplaninfo are computed columns, so they have
                // drivers and no source table.
                res.AddRange(new ais7QgFieldDescription[] {
                new ais7QgFieldDescription("I_ADP", "k_ak", null) { Text = "Класс АК", ColumnWidth = 40 },
                new ais7QgFieldDescription("I_ADP", "k_nk", null) { Text = "Класс НК", ColumnWidth = 40 },
                new ais7QgFieldDescription("I_ADP", "k_n3", null) { Text = "Класс ЭНз", ColumnWidth = 40 },
                new ais7QgFieldDescription(null, "issolength", new ais7DbCD_Double()) { Text = "Длина, м", ColumnWidth = 40 },
                new ais7QgFieldDescription(null, "issoplaninfo", new ais7DbCD_PlanInfo()) { Text = "Запланированные работы", ColumnWidth = 150 }                    
            });
            }

            // Рейтинг
            if (gType == GridType.Rating)
            {
                // The fn_Rating columns are only described here. Their values must come from a
                // query that includes them.
                res.AddRange(new ais7QgFieldDescription[] {
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="r_date", Text="Дата осмотра", ColumnWidth = 80},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="r_time", Text="Время осмотра", ColumnWidth = 80},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="n_rating", Text="Оценка ситуации", ColumnWidth = 120},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="sdelta", Text="Накопленная градация", ColumnWidth = 40},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="checkoutofplan", Text="Требование внеплановой оценки ТС", ColumnWidth = 20},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="prim", Text="Комментарий", ColumnWidth = 200},
                new ais7QgFieldDescription() {SourceTable="fn_Rating", ColumnName="performer_org_name", Text="Подрядчик", ColumnWidth = 120},
                new ais7QgFieldDescription("fn_Rating", "performer", null) { Text="Исполнитель", ColumnWidth = 120},
                new ais7QgFieldDescription("fn_Rating", "curator", null) { Text="Куратор", ColumnWidth = 120},
                });
            }


            // Последний cIssoField для таблиц из базы данных. Не срабатывает для запросов из текстового поля.
            res.Add(new ais7QgFieldDescription() { SourceTable = "I_ISSO", ColumnName = "c_isso", ColumnWidth = 80 });

            // For the standard lists, c_isso is always the last column, added after all optional
            // groups.
            return res;
        }

        /// <summary>
        /// The last two members are aliases with the same numeric values, so internalInformation
        /// equals IssoList and Table equals TableList in every comparison.
        /// </summary>
        public enum GridType
        {
            IssoList = 0,
            TableList = 1,
            NiiDiag = 2,
            Rating = 3,
            DGisso = 4,
            internalInformation = IssoList,
            Table = TableList,
        }
    }

    /// <summary>
    /// This is the row-number column: it ignores the cell value and shows the grid position plus
    /// one.
    /// </summary>
    class ais7DbCD_N : AisDatabaseCore.Drivers.ais7DataColumnDriver
    {
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        /// <summary>
        /// rowHandle 0 shows "1", so the numbering starts at one.
        /// </summary>
        public override object Convert(int rowHandle, DataRow row, string cIssoField, object displayText)
        {
            return (rowHandle + 1).ToString();
        }
    }
    /// <summary>
    /// This column driver gets its value from the Contracts module through reflection, so this
    /// assembly does not reference that module directly.
    /// </summary>
    class ais7DbCD_Meta : AisDatabaseCore.Drivers.ais7DataColumnDriver
    {
        // Рефлексия для модуля ACMeta
        IaisModule cModule;
        /// <summary>
        /// The method is looked up once, in the constructor. Both it and cModule stay null if the
        /// module or its HasContract method is absent.
        /// </summary>
        MethodInfo mi;
        public override Type ResultValueType
        {
            get { return typeof(string); }
        }

        internal ais7DbCD_Meta()
        {
            cModule = aisAppCoordinator.Instance.GetModule(aisModuleEnum.Contracts);
            mi = cModule?.GetType().GetMethod("HasContract");
        }

        /// <summary>
        /// The row's key is read from the column named by cIssoField, so the query must contain
        /// that column under that name.
        /// </summary>
        public override object Convert(int rowHandle, DataRow row, string cIssoField, object displayText)
        {
            // The cell is unboxed directly as int, so the key column must hold an int value.
            int c_isso = (int)row[cIssoField];
            return cModule != null && mi != null ? mi.Invoke(cModule, new object[] { c_isso })?.ToString() : null;
        }
    }
}
