/*
 * Top-level tree node that builds its subtree on a separate thread, so sibling subtrees can be
 * built in parallel. The caller must call Join before relying on Children.
 */
using AisModuleCore;
using System;
using System.Linq;

namespace Ais7Price
{
    public class aisPriceTreeItem_level1 : aisPriceTreeItem
    {
        System.Threading.Thread makeT;
        System.Tuple<aisResourcePrice.PD, short, aisResourcePrice.PD.issoInfo[]> thData;
        public aisPriceTreeItem_level1(aisResourcePrice.PD owner, int Id, string Name, short NodeLevel) : base(owner, Id, Name, NodeLevel)
        {
        }

        internal override void makeTree(aisResourcePrice.PD owner, short level, aisResourcePrice.PD.issoInfo[] issoId)
        {
            // The arguments are kept in a field because the thread entry point takes none.
            thData = new System.Tuple<aisResourcePrice.PD, short, aisResourcePrice.PD.issoInfo[]>(owner, level, issoId);
            // When there are no structures, no thread is started and Join returns at once.
            makeT = thData.Item3.Length >0?new System.Threading.Thread(thMethod):null;
            makeT?.Start();
        }

        private void thMethod()
        {
            base.makeTree(thData.Item1, thData.Item2, thData.Item3);
        }

        protected override void Join()
        {
            makeT?.Join();
        }
    }
}
