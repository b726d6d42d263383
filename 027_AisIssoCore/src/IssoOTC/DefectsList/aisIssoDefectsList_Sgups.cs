/*
 * Scores defect groups linearly: Base minus the sum over categories of weight times count, where
 * Base defaults to 5 minus the highest category present. DR lowers the category-4 weight, while B
 * and R change how defects are counted. D recomputes Base and Count for the ISSO-level list
 * (cGrConstr 10) from defects marked Life and adds a floor of 3. Divide rebuilds sublists as the
 * concrete runtime type through its list constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore.IssoOTC.DefectsList
{
    abstract class ais7OtcDefectsList_Sgups : ais7OtcDefectsList
    {
        public ais7OtcDefectsList_Sgups(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        protected override double calculate()
        {
            // An empty group scores its Base, which is 5 unless it was set explicitly.
            if (Items.Count == 0) return this.Base;
            double RemCo = 0;
            for (byte i = 1; i <= MaxKat; i++)
            {
                // Example: three category-1 and two category-2 defects give Base 3 and counts 3
                // and 1, since one top-category defect is excluded. The score is 3 - (0.03 + 0.03)
                // = 2.94.
                RemCo += Weights[i] * Count(i);
            }
            return Base - RemCo;
        }
        /// <summary>
        /// Максимальная оценка не должна быть больше 5. Макисмальная оценка характеристики
        /// </summary>
        /// <remarks>По умолчанию отсчитывается от MAX категории. Можно задать свои границы</remarks>
        public override int Base { get { return baseInternal != -1 ? baseInternal : (5 - MaxKat); } set { base.Base = value; } }
    }
    abstract class ais7OtcDefectsList_Sgups_DR : ais7OtcDefectsList_Sgups
    {
        public ais7OtcDefectsList_Sgups_DR(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_DR(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_DR(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }

        public override double[] Weights
        {
            // Same as the default table, except that category 4 weighs 0.2.
            get { return new double[] { 0, 0.01, 0.03, 0.1, 0.2 }; }

        }
    }
    class ais7OtcDefectsList_Sgups_B : ais7OtcDefectsList_Sgups
    {
        public ais7OtcDefectsList_Sgups_B(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_B(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_B(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public override int Count(int kat)
        {
            // Once a base is set explicitly, every defect of the category is counted. Otherwise
            // one top-category defect is excused, as in the default Count.
            if (baseInternal == -1) return base.Count(kat);
            return Items.Count(item => item.kategory==kat);
        }
    }
    class ais7OtcDefectsList_Sgups_D:ais7OtcDefectsList_Sgups_DR
    {
        public ais7OtcDefectsList_Sgups_D(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_D(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_D(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public override int Base
        {
            get {
                if (!IsIssoLevel) return base.Base;
                // At the ISSO level only Life defects lower the ceiling; non-Life defects still
                // add penalties through Count.
                return Items.Count > 0 ? (5 - Items.Max(item => item.life == false ? 0 : item.kategory)) : 5;
            }
        }
        public override int Count(int kat)
        {
            if (!IsIssoLevel) return base.Count(kat);
            var res = Items.Count(item => ((item.kategory == kat) && !item.life));
            var hrcount = Items.Count(item => ((item.kategory == kat) && item.life));
            var max = Items.Count > 0 ? Items.Max(item => item.life == false ? 0 : item.kategory) : 0;
            // One Life defect of the top Life category is excused, except at category 1, where
            // this happens only when there are at least two.
            if (kat == max && (kat > 1 || (kat == 1 && hrcount > 1))) hrcount--;
            return res + hrcount;
        }
        protected override double calculate()
        {
            if (!IsIssoLevel) return base.calculate();
            var clc = base.calculate();
            // The floor of 3 applies only when no Life defect exceeds category 1. An empty list
            // never reaches Items.Max, because base.calculate then returns 5 and the first test
            // fails.
            if ((clc < 3) && (Items.Max(item => item.life == false ? 0 : item.kategory)) <= 1)
                return 3;
            return clc;
        }
    }
    class ais7OtcDefectsList_Sgups_R:ais7OtcDefectsList_Sgups_DR
    {
        public bool useAllDefects = false;
        //hardoded для уменьшения количества дефектов [-1: не использовать; 0..1+: использовать, где количество дефектов -= 1*{...}]
        public short delDefKat = -1;
        public ais7OtcDefectsList_Sgups_R(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_R(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Sgups_R(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }

        public override int Base
        {
            get {
                // MaxKat 0 or 1 gives 5 and MaxKat 2 gives 4; an explicit base takes priority.
                return baseInternal != -1 ? baseInternal : Math.Min(6 - MaxKat, 5);
            }
            set { base.Base = value; }
        }

        public override int Count(int kat)
        {
            // delDefKat takes precedence over useAllDefects: it counts every defect of the
            // category and subtracts one only at that chosen category.
            if (delDefKat != -1) return Items.Count(item => item.kategory == kat) - Convert.ToInt32(kat == delDefKat);
            else if (useAllDefects) return Items.Count(item => item.kategory == kat);
            return base.Count(kat);
        }
    }
}
