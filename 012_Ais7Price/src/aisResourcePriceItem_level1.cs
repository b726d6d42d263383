/*
 * Top-level node of the resource-price tree that starts a new thread for its subtree on each
 * makeTree call, letting the parent build siblings in parallel. The parent's Join call waits for
 * that thread before Children is used.
 */
using System;
using System.Linq;

namespace Ais7Price
{
    public class aisResourcePriceItem_level1 : aisResourcePriceItem
    {
        System.Threading.Thread makeT;
        System.Tuple<aisResourcePrice.PD, short, int[]> thData;
        public aisResourcePriceItem_level1(aisResourcePrice.PD owner, int Id, string Name, short NodeLevel) : base(owner, Id, Name, NodeLevel)
        {
        }

        internal override void makeTree(aisResourcePrice.PD owner, short level, int[] issoId)
        {
            // The arguments are kept in a field because the thread entry point takes none.
            thData = new System.Tuple<aisResourcePrice.PD, short, int[]>(owner, level, issoId);
            makeT = new System.Threading.Thread(thMethod);
            makeT.Start();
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
