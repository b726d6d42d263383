/*
 * Maps an assessment code to a display colour and a font style code, and looks up an object's
 * group code through a shared cache.
 */
using Ais7Sequrity;
using AisDatabaseCore;
using AisIssoCore.PS;
using AisIssoEnum;
using AisModuleCore;
using AisSysUtils;
using System;
using System.Collections.Generic;

namespace AisIssoCore
{
    public class aisIssoManagement
    {
        /// <summary>
        /// Each colour groups two codes, except NotRated; with useColor false or an unlisted code
        /// it returns Default.
        /// </summary>
        public static aisIssoColors GetIssoColor(ais7EnumS_OTC_EXP otcExp, bool useColor = true)
        {
            if (!useColor) return aisIssoColors.Default;
            switch (otcExp)
            {
                case ais7EnumS_OTC_EXP.Emergency:
                case ais7EnumS_OTC_EXP.A_ViibAnniya:
                    return aisIssoColors.Emergency;
                case ais7EnumS_OTC_EXP.BeforeEmergency:
                case ais7EnumS_OTC_EXP.A_PredavariiyniyStan:
                    return aisIssoColors.BeforeEmergency;
                case ais7EnumS_OTC_EXP.S_ViibAnniya:
                case ais7EnumS_OTC_EXP.A_Nezadovilnii:
                    return aisIssoColors.Unsatisfactory;
                case ais7EnumS_OTC_EXP.NotRated:
                    return aisIssoColors.NotRated;
                default:
                    return aisIssoColors.Default;
            }
        }

        /// <summary>
        /// Calls with one argument resolve to this overload rather than to the optional-parameter
        /// one.
        /// </summary>
        public static aisIssoColors GetIssoColor(ais7EnumS_OTC_EXP otcExp)
        {
            return GetIssoColor(otcExp, true);
        }

        /// <summary>
        /// Order matters: an unknown inUse gives italic (4) and false gives strikeout (8) before
        /// any code check. Only listed codes with useColor give bold (2).
        /// </summary>
        public static int GetIssoFontStyle(ais7EnumS_OTC_EXP otcExp, bool? inUse, bool useColor = true)
        {
            if (!inUse.HasValue) return 4; /*italic*/
            if (inUse == false) return 8; /*strikeout*/
            if (useColor)
            {
                switch (otcExp)
                {
                    case ais7EnumS_OTC_EXP.A_ViibAnniya:
                    case ais7EnumS_OTC_EXP.A_PredavariiyniyStan:
                    case ais7EnumS_OTC_EXP.A_Nezadovilnii:
                    case ais7EnumS_OTC_EXP.A_SkasovaniPoRi:
                    case ais7EnumS_OTC_EXP.A_PerevedeniVInshiyOb:
                    case ais7EnumS_OTC_EXP.A_Skasovanii:
                        return 2; /*bold*/
                }

                return 0 /*regular*/;
            }
            else return 0 /*regular*/;
        }

        class issoCGrConstr
        {
            public int cIsso { get; protected set; }
            public int cGrConstr { get; protected set; }

            public issoCGrConstr(int cIsso, int cGrConstr)
            {
                this.cIsso = cIsso;
                this.cGrConstr = cGrConstr;
            }
        }

        /// <summary>
        /// Static list shared by all instances and guarded by its own lock; it only grows and is
        /// searched linearly.
        /// </summary>
        private static List<issoCGrConstr> issoCGrConstrCache = new List<issoCGrConstr>();

        /// <summary>
        /// The database call runs inside the lock, so concurrent callers wait. A DBNull result, a
        /// non-int value or any exception returns -1 without caching, so the lookup is retried next
        /// time.
        /// </summary>
        public int GetCGrConstr(int cIsso)
        {
            lock (issoCGrConstrCache)
            {
                foreach (issoCGrConstr ig in issoCGrConstrCache)
                    if (ig.cIsso == cIsso) return ig.cGrConstr;

                try
                {
                    object value = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select IssoGrConstr({0})", cIsso));
                    if (value == DBNull.Value) return -1;
                    int cGrConstr = ((int)value);
                    issoCGrConstrCache.Add(new issoCGrConstr(cIsso, cGrConstr));
                    return cGrConstr;
                }
                catch
                {
                    return -1;
                }
            }
        }
    }
}
