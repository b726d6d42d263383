/*
 * Scores a defect group as Base minus a penalty that saturates: a category with n counted defects
 * adds (1 - 1/(n/5 + 1)) times its weight, and the weights up to the highest category present are
 * rescaled to sum to one, so the penalty stays under one point. The D and R variants change only
 * Base or Count, and only for the ISSO-level list (cGrConstr 10), where defects whose tree node is
 * marked Life set the ceiling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore.IssoOTC.DefectsList
{
    class ais7OtcDefectsList_Miit:ais7OtcDefectsList
    {
        public ais7OtcDefectsList_Miit(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Miit(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        /// <summary>
        /// Divide and DivideByNConstr build sublists of the same runtime type through this list
        /// constructor, so every subclass needs it.
        /// </summary>
        public ais7OtcDefectsList_Miit(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        /// <summary>
        /// Массив весов. Содержит вес дефекта для его категории
        /// </summary>
        public override double[] Weights
        {
            get
            {
                var res = base.Weights;
                var whsum = 0.0;
                // Rescales by the sum over categories 0..MaxKat; for MaxKat 2 that sum is 0.04, so
                // weights 1 and 2 become 0.25 and 0.75. With no defects the sum is zero and all
                // weights become 0.
                for (int i = 0; i <= MaxKat; i++) whsum += res[i] ;
                res = res.ToList().ConvertAll(vl => Math.Abs(whsum) < double.Epsilon ? 0 : vl / whsum).ToArray();
                return res;
            }
        }
        protected override double calculate()
        {
            if (Items.Count == 0) return 5;
            double RemCo = 0.0;
            for (byte i = 1; i <= MaxKat; i++)
            {
                // Example: one category-1 and two category-2 defects give Base 4 and a count of 1
                // in each category, because one top-category defect is dropped. The result is 4 -
                // (1 - 1/1.2) × (0.25 + 0.75) ≈ 3.83.
                RemCo += (1.0 - 1.0 / (Count(i) / 5.0 + 1.0)) * Weights[i];
            }
            return Base - RemCo;
        }
    }
    class ais7OtcDefectsList_Miit_D : ais7OtcDefectsList_Miit
    {
        public ais7OtcDefectsList_Miit_D(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Miit_D(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Miit_D(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }

        public override int Base
        {
            get {
                if (!IsIssoLevel) return base.Base;
                var res = 6;
                // Only Life defects set this ceiling; other defects count as 0, so a list without
                // Life defects gets 5.
                var max = Items.Count == 0 ? 0 : Items.Max(item => item.life == false ? 0 : item.kategory);
                var retval = res - max;
                if (retval == 6) return 5;
                else return retval;
            }
        }
        public override int Count(int kat)
        {
            if (!IsIssoLevel) return base.Count(kat);
            var res = Items.Count(item => (item.kategory == kat) && !item.life);
            var hrcount = Items.Count(item => (item.kategory == kat) && item.life);

            var max = Items.Count == 0 ? 0 : Items.Max(item => item.life == false ? 0 : item.kategory);
            // One Life defect of the top Life category is excused unless that category is 1. For
            // example, two Life defects and one other defect of category 3 give 1 + 1 = 2.
            if ((max == kat) && (max != 1) && hrcount > 0) hrcount--;
            return res + hrcount;
        }
    }
    class ais7OtcDefectsList_Miit_R : ais7OtcDefectsList_Miit
    {
        public ais7OtcDefectsList_Miit_R(DataTable source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Miit_R(DataRow[] source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }
        public ais7OtcDefectsList_Miit_R(List<ais7OtcDefectItem> source, ais7OtcParamType paramType, byte[] psList) : base(source, paramType, psList) { }

        public override int Base {
            get {
                if (!IsIssoLevel) return base.Base;
                var bs = base.Base;
                // If no Life defect is above category 1, the ceiling is raised to at least 4; for
                // example, non-Life category-4 defects alone give 2, which becomes 4.
                if ((Items.Count == 0 ? 0 : Items.Max(item => item.CGrconst.Life == false ? 0 : item.kategory)) > 1) return bs;
                else return Math.Max(4, bs);
            }
        }
    }
}
