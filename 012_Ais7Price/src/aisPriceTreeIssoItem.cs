/*
 * Leaf tree node for one structure. Its IssoList holds only itself, makeTree adds no children and
 * it is always visible, so pruning by visibility keeps every branch that leads to it. GetCycle
 * finds the repair cycle for a repair code. It asks the base class for candidate rows using the
 * structure's construction group and detected categories, then picks one of them by category
 * priority.
 */
using AisIssoEnum;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7Price
{
    public class aisPriceTreeIssoItem : aisPriceTreeItem
    {
        private int cGrConstr;

        public int CIsso { get => Id; }

        public aisPriceTreeIssoItem(aisResourcePrice.PD owner, aisResourcePrice.PD.issoInfo isso, short NodeLevel) : base(owner, isso.cIsso, $"{isso.name} (Код ИССО: {isso.cIsso})", NodeLevel)
        {
            this.Owner = owner;
            this.Id = isso.cIsso;
            this.cGrConstr = isso.cGrConstr;
            this.Name = Name;
            this.NodeLevel = NodeLevel;
            this.Children = new List<aisPriceTreeItem>();
        }

        public override List<aisPriceTreeIssoItem> IssoList
        {
            get
            {
                return new aisPriceTreeIssoItem[] { this }.ToList();
            }
        }

        public override bool Visible => true;

        internal override void makeTree(aisResourcePrice.PD owner, short level, aisResourcePrice.PD.issoInfo[] issoId)
        {
        }

        public aisIssoCycle GetCycle(int cRem)
        {
            var issoCat = aisCycleCategoryDetect.Detect(CIsso);

            var rows = cycleRows(cGrConstr, cRem, issoCat);
            if (rows != null && rows.Length > 0 && rows.Any(i => issoCat.Contains((aisCycleCategory)Convert.ToInt32(i["isso_cat"]))))
            {
                DataRow foundRow = null;
                // Categories are scanned from last to first, so the last category in issoCat that
                // has a row wins. With issoCat [A, B] and rows for both, the B row is used. The
                // Any check above guarantees that a match exists.
                int k = issoCat.Length - 1;
                while (foundRow == null && k >= 0)
                {
                    foundRow = rows.FirstOrDefault(i => Convert.ToInt32(i["isso_cat"]) == (int)issoCat[k]);
                    k--;
                }
                if (foundRow != null) return aisIssoCycle.Parse(foundRow);
            }
            return aisIssoCycle.Empty;
        }

    }
}
