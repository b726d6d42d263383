/*
 * Holds a twelve-slot repair cycle read from a row's n1..n12 columns, and works out which cycle
 * categories apply to a structure. Detection combines the structure's road type and distance into
 * one flag value. It then keeps the categories loaded from S_REM_CYCLE_CATS that either equal that
 * value or are marked stand-alone and share a bit with it. Both the category list and the
 * structure data are loaded once into static fields and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AisDatabaseCore;
using System.Data;
using AisModuleCore;

namespace Ais7Price
{
    public class aisIssoCycle
    {
        public static aisIssoCycle Parse(DataRow row)
        {
            aisIssoCycle ans = new aisIssoCycle();
            // Null columns become 0, so Sum counts only the filled slots.
            for (int i = 1; i <= 12; i++)
                ans.cycle[i - 1] = row[$"n{i}"] == DBNull.Value ? 0 : Convert.ToInt32(row[$"n{i}"]);
            return ans;
        }
        int[] cycle = new int[12];
        public static aisIssoCycle Empty
        {
            get
            {
                return new aisIssoCycle();
            }
        }
        public int this[int i]
        {
            get
            {
                return cycle[i];
            }
        }
        public int Sum()
        {
            return cycle.Sum(i => i);
        }

        /// <summary>
        /// Writes the slots in order as n1..n12 assignments on the plan row for this structure and
        /// repair.
        /// </summary>
        public string UpdateSql(int cIsso, int cRem, bool cityInside)
        {
            string cyc = string.Join(", ", cycle.Select((i, j) => $"n{j + 1}={i}"));
            return $"update i_rem_plan set {cyc} where c_isso = {cIsso} and c_rem = {cRem}";
        }
    }

    public static class aisCycleCategoryDetect
    {
        static DataTable issoData;
        static List<aisCycleCategory> databaseCategoryes;
        public static void initDbCats()
        {
            if (databaseCategoryes != null)
                return;
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            var res = db.ExecSQLScalar(@"select object_id('S_REM_CYCLE_CATS')");
            if (res != null && res != DBNull.Value)
                databaseCategoryes = db.ExecSQLReader("select * from S_REM_CYCLE_CATS").Select().ToList()
                    .ConvertAll<aisCycleCategory>(i => (aisCycleCategory)Convert.ToInt32(i["id"]))
                    .ToList();
        }
        static DataRow getIssoRow(int cIsso)
        {
            // Loaded on the first call and then reused for every later lookup.
            if (issoData == null)
                issoData = aisAppCoordinator.Instance.GetModule<IaisDatabase>().
                    ExecSQLReader(@"select c_isso, c_typ, rast from i_isso left outer join s_dor on s_dor.c_dor = i_isso.c_dor");
            return issoData.Select($"c_isso = {cIsso}").FirstOrDefault();
        }
        public static aisCycleCategory[] Detect(int cIsso)
        {
            aisCycleCategory res = new aisCycleCategory();
            DataRow issoRow = getIssoRow(cIsso);
            if (issoRow != null)
            {
                switch (Convert.ToInt32(issoRow["c_typ"]))
                {
                    case 2:
                    case 3:
                        res |= aisCycleCategory.RegionalRoad;
                        break;
                    case 4:
                    case 5:
                        res |= aisCycleCategory.LocalRoad;
                        break;

                }
                // A distance above 0.01 in absolute value counts as outside the city; a null or
                // near-zero distance counts as inside. For example, road type 2 with rast 5 gets
                // RegionalRoad and CityOutside together.
                if (issoRow["rast"] != DBNull.Value && Math.Abs(Convert.ToDouble(issoRow["rast"])) > 0.01)
                    res |= aisCycleCategory.CityOutside;
                else
                    res |= aisCycleCategory.CityInside;
            }
            // None is always first, so the result is never empty even when no database category
            // matches.
            List<aisCycleCategory> Ans = new List<aisCycleCategory>(new aisCycleCategory[] { aisCycleCategory.None });
            foreach(var i in databaseCategoryes ?? new List<aisCycleCategory>())
                if ((AisSysUtils.aisEnum.GetEnumAttibute<UseAsStandAlone>(i) != null && (res & i) > 0) ||
                    i == res)
                    Ans.Add(i);
            return Ans.ToArray();
        }
    }
    class UseAsStandAlone : Attribute
    {
        public UseAsStandAlone()
        {
        }
    }
}
