/*
 * Leaf node for one structure in the resource-price tree. Its IssoList holds only itself, makeTree
 * adds nothing and it is always visible. The constructor runs two database queries per node: one
 * for the display text and one for the construction group that GetCycle uses later. GetCycle gets
 * rows from the inherited cycleRows, which climbs parent nodes until some level has rows in the
 * structure's categories, then picks one row by category priority.
 */
using AisIssoEnum;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7Price
{
    public class aisResourceIssoItem : aisResourcePriceItem
    {
        private int cGrConstr;

        public int CIsso { get => Id; }

        public aisResourceIssoItem(aisResourcePrice.PD owner, int Id, short NodeLevel) : base(owner, Id, $"{aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar<string>($"select issoDescr({Id})")} (Код ИССО: {Id})", NodeLevel)
        {
            this.Owner = owner;
            this.Id = Id;
            this.cGrConstr = aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar<int>($"select issoGrConstr({this.CIsso})");
            this.Name = Name;
            this.NodeLevel = NodeLevel;
            this.Children = new List<aisResourcePriceItem>();
        }

        public override List<aisResourceIssoItem> IssoList
        {
            get
            {
                return new aisResourceIssoItem[] { this }.ToList();
            }
        }

        public override bool Visible => true;

        internal override void makeTree(aisResourcePrice.PD owner, short level, int[] issoId)
        {
        }

        public aisIssoCycle GetCycle(int cRem)
        {
            var issoCat = aisCycleCategoryDetect.Detect(CIsso);

            var rows = cycleRows(cGrConstr, cRem, issoCat);
            if (rows != null && rows.Length > 0 && rows.Any(i => issoCat.Contains((aisCycleCategory)Convert.ToInt32(i["isso_cat"]))))
            {
                DataRow foundRow = null;
                // The last category in issoCat that has a matching row wins. The Any check above
                // guarantees that one is found; otherwise aisIssoCycle.Empty is returned.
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
