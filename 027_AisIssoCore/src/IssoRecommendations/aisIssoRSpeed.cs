/*
 * Decides, for one structure, whether sign 3.24 is recommended and what speed it shows, separately
 * for calculated and expert values. Execute reads the structure's distance, category and highway
 * flag from the database and runs ais7IssoSpeed. It rounds that speed to tens and takes the first
 * entry of rules whose check accepts these inputs. The matched rule sets SignRequared and, when
 * its result is true, SignInfo and DopInfo.
 */
using AisIssoEnum;
using AisIssoCore.IssoSpeed;
using AisDatabaseCore;
using System;
using System.ComponentModel;
using System.Linq;

namespace AisIssoCore.IssoRecommendations
{
    /// <summary>
    /// Рекомендуемые ограничения режима движения по скорости
    /// </summary>
    public partial class aisIssoRSpeed : ais7IssoCalculate
    {
        public override string Description { get { return "Рекомендуемые ограничения режима движения по скорости"; } }
        public override short ClcID { get { return 12; } }
        public override bool SkipWhenCheckIsso { get { return true; } }

        /// <summary>
        /// Both All and Construct are offered, though Execute writes only the All cells.
        /// </summary>
        internal override ais7ICDefValueType[] DefTypesAvailable { get { return new[] { ais7ICDefValueType.All, ais7ICDefValueType.Construct }; } }
        #region Properties

        /// <summary>
        /// Необходимость установки знака 3.24 "Ограничение максимальной скорости"
        /// </summary>
        [Description("Необходимость установки знака 3.24 \"Ограничение максимальной скорости\"")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<bool> SignRequared { get; protected set; }

        /// <summary>
        /// Информация на знаке 3.24
        /// </summary>
        [Description("Информация на знаке 3.24")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<short> SignInfo { get; protected set; }
        /// <summary>
        /// Дополнительные рекомендации к установке знака 3.24
        /// </summary>
        [Description("Дополнительные рекомендации к установке знака 3.24")]
        [AisSysUtils.PropVisibility(1, 1, 0)]
        public ais7ICValues<string> DopInfo { get; protected set; }

        #endregion
        public override string[] PropsToShow
        {
            get
            {
                // The names must match the property names above, since they are given as strings.
                return new string[] { "SignRequared", "SignInfo", "DopInfo" };
            }
        }

        public aisIssoRSpeed(int CIsso) : base(CIsso)
        {
            // Containers start empty and Execute fills only the cells it decides, so unmatched
            // cases stay unset.
            SignRequared = new ais7ICValues<bool>();
            SignInfo = new ais7ICValues<short>();
            DopInfo = new ais7ICValues<string>();
        }

        private delegate bool D1(double rast);
        private delegate bool D2(short Vb, short Vp);

        /// <summary>
        /// One entry of the rule list: rules are tested in order, and the first whose check passes
        /// supplies Resutl and Comment.
        /// </summary>
        class speedRule
        {
            public AisIssoEnum.ais7EnumKat[] CategoryList { get; set; }
            public bool Highway { get; set; }
            public bool Resutl { get; set; }
            public D1 c1 { get; set; }
            public D2 c2 { get; set; }
            public string Comment { get; set; }
            public bool check(AisIssoEnum.ais7EnumKat cat, double rast, short Vb, short Vp, Boolean highway)
            {
                // All four conditions must hold: the category is in the list, the highway flag
                // matches exactly, the distance test passes or is skipped when c1 is null, and c2
                // passes; c2 is always invoked, so every rule needs one.
                return CategoryList.Contains(cat)
                    && Highway == highway
                    && ((c1 == null) || c1.Invoke(rast))
                    && c2.Invoke(Vb, Vp);
            }
        }

        public override bool Execute(bool force)
        {
            // A second call without force returns at once and keeps the earlier results.
            if (Executed && !force)
                return true;
            // The left outer join keeps the row when the structure has no i_adp record; highway
            // then reads as DBNull and is treated as false below.
            var ir = AisModuleCore.aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(
                String.Format(@"select i_isso.rast, i_isso.c_kat, i_adp.highway from i_isso 
                                        left outer join i_adp on i_adp.c_isso = i_isso.c_isso
                                    where i_isso.c_isso = {0}", CIsso)).Select().FirstOrDefault();
            ais7IssoSpeed isspeed = new ais7IssoSpeed(CIsso);
            // If the row is missing or the speed calculation fails, no value is set, but the
            // object is still marked executed.
            if (ir != null && isspeed.Execute())
                foreach (var vt in new ais7ICValueType[] { ais7ICValueType.Calculate, ais7ICValueType.Expert })
                {
                    // The speed is rounded to tens with Math.Round's default half-to-even
                    // rounding: 67 gives 70, and 65 gives 60.
                    short Vb = Convert.ToInt16(Math.Round(isspeed.Speed[vt, ais7ICDefValueType.All] / 10.0) * 10);
                    ais7EnumKat cat = (ais7EnumKat)Convert.ToInt16(ir["c_kat"]);
                    double rast = (ir["rast"] != DBNull.Value) ? Convert.ToDouble(ir["rast"]) : 0;
                    bool highway = (ir["highway"] != DBNull.Value) ? Convert.ToBoolean(ir["highway"]) : false;
                    // Vp always comes from the calculated speed, even in the Expert pass.
                    short Vp = isspeed.SpeedClc[ais7ICValueType.Calculate, ais7ICDefValueType.All];
                    // The first matching rule wins, so the order of rules matters; with no match
                    // this value type is left untouched.
                    var result = rules.FirstOrDefault(i => i.check(cat, rast, Vb, Vp, highway));
                    if (result != null)
                    {
                        SignRequared[vt, ais7ICDefValueType.All] = result.Resutl;
                        if (result.Resutl)
                        {
                            SignInfo[vt, ais7ICDefValueType.All] = Vb;
                            DopInfo[vt, ais7ICDefValueType.All] = result.Comment;
                        }
                    }
                }
            Executed = true;
            return true;
        }

        public override void UpdateViews()
        {
        }
    }
    
}
