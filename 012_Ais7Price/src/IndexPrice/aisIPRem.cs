/*
 * Lists road repair work types of a database and prices one for a year and zone. Price rows and
 * yearly deflation indices are read into static fields once, when the class is first used.
 * GetPrice takes a stored price at or before the requested year and, if its year differs,
 * multiplies it by zonaIndex.calcIndex. A missing price yields zero, not marked as indexed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AisModuleCore;
using System.Data;
using AisSysUtils;
using AisDatabaseCore;

namespace Ais7Price.IndexPrice
{
    public class aisIPRem
    {
        /// <summary>
        /// getList fetches the rows once, but its deferred query re-parses them on each
        /// enumeration.
        /// </summary>
        private static IEnumerable<zonaIndex> zonaIndexies = zonaIndex.getList();
        public int CRem { get; set; }
        public string Name{ get; set; }
        public short TypeRem { get; set; }

        /// <summary>
        /// Read once at type initialization; nothing in this class reloads it.
        /// </summary>
        private static DataTable sRemIndexPrice = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader("select * from s_rem_index_price");
        
        public static List<aisIPRem> GetRem(int cDatabase)
        {
            var dbContext = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            // Keeps only work types 5 and 7, sorted by type then code; the casts below need an int
            // c_rem and a short c_typrem, else InvalidCastException is thrown.
            var tData = dbContext.ExecSQLReader(String.Format(
                "select c_rem, c_typrem, n_rem from fn_s_rem({0}) where c_typrem in (5,7) order by c_typrem, c_rem",
                cDatabase));

            var aList = tData.Select().ToList().ConvertAll(
                                    new Converter<DataRow, aisIPRem>(
                                    delegate(DataRow t)
                                    {
                                        return new aisIPRem()
                                        {
                                            CRem = (int)t["c_rem"],
                                            TypeRem = (short)t["c_typrem"],
                                            Name = t["n_rem"].ToString()
                                        };
                                    }));
            return aList;
        }

        public static aisIPValue GetPrice(int cRem, int year, Guid zonaId)
        {
            // Takes the latest row whose price_year is not after the requested year, sorting by
            // price_year descending.
            var sqlRow = sRemIndexPrice.Select(
                String.Format("c_rem = {0} and c_zona = '{1}' and price_year <= {2}",
                    cRem,zonaId, year), "price_year desc").FirstOrDefault();
            if (sqlRow != null)
            {
                var result = new aisIPValue(cRem, zonaId);
                if (sqlRow["price_value"] == DBNull.Value)
                {
                    result.Value = 0;
                    result.ThroughIndex = false;
                    return result;
                }
                result.Value = Convert.ToDouble(sqlRow["price_value"]);
                // Example: a price of 1000 stored for year Y, requested for Y+1 while the current
                // year is Y+2, with indices 1.05 and 1.10, becomes 1000 × 1.05 = 1050, because
                // indexing runs to the requested year, not the current one.
                result.ThroughIndex = !(Convert.ToInt32(sqlRow["price_year"]) == year);
                if (result.ThroughIndex)
                {
                    var i = Convert.ToInt32(sqlRow["price_year"]);
                    var indexValue = zonaIndex.calcIndex(i, zonaId) / zonaIndex.calcIndex(year, zonaId);
                    result.Value = result.Value * indexValue;
                }
                return result;

            }
            else
                return new aisIPValue(cRem, zonaId) { Value = 0, ThroughIndex = false };
        }

        /// <summary>
        /// Equal only when CRem matches and the other object's runtime type is exactly aisIPRem.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == typeof(aisIPRem))
                return (obj as aisIPRem).CRem == this.CRem;
            return false;
        }

        public override int GetHashCode()
        {
            return CRem.GetHashCode();
        }

        class zonaIndex
        {
            public int year { get; set; }
            public Guid zona { get; set; }
            public double value { get; set; }
            public static zonaIndex Parse(DataRow row)
            {
                return new zonaIndex 
                {  year = Convert.ToInt32(row["index_year"])
                 , zona = (row["c_zona"] == DBNull.Value? Guid.Empty:(Guid)row["c_zona"])
                 , value = Convert.ToDouble(row["value"])
                };
            }
            public static double calcIndex(int yearStart, Guid zona)
            {
                double result = 1;
                // Compounds one index per year after yearStart up to the current calendar year; a
                // start at or past it returns 1, and any year with no index rows throws.
                for (int year = yearStart +1; year <= DateTime.Now.Year; year++)
                {
                    var tempZonaIndexies =  (from i in zonaIndexies
                                            where i.year == year
                                            select i).ToList();
                    if ((tempZonaIndexies == null) || (tempZonaIndexies.Count == 0))
                        throw new Exception(String.Format("Коэффициенты дефляции для определения стоимости работ на {0} год не определены. ", year) +
                         "Свяжитесь с администратором системы для настройки системы");

                    // Prefers the row for the zone and falls back to the row with an empty zone
                    // id, which Parse gives general indices.
                    result *= tempZonaIndexies.Any(i => i.zona == zona)  ? tempZonaIndexies.FirstOrDefault(i => i.zona == zona).value:
                                                                            tempZonaIndexies.FirstOrDefault(i => i.zona == Guid.Empty).value;
 
                }
                return result;
            }
            public static IEnumerable<zonaIndex> getList()
            {
                var dbContext = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
                // The left join keeps every general year; where a zone row exists its value wins
                // via coalesce, otherwise c_zona is null and the general value is used. The union
                // adds a general row with a null c_zona for every year.
                string queryStr = @"select s_index_global.index_year, c_zona,  coalesce(s_index_zona.index_value, s_index_global.index_value) as value
                                    from s_index_global
                                    left outer
                                    join s_index_zona on s_index_global.index_year = s_index_zona.index_year
                                    union all
                                    select index_year, null, index_value from s_index_global";
                var dataRoows =  dbContext.ExecSQLReader(queryStr).Select();
                return from i in dataRoows
                     select zonaIndex.Parse(i);
            }

        }
    }
}
