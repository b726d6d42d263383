/*
 * Plain data holder pairing a repair code and a zone with a value and two flags; ThroughIndex can
 * be set only inside the assembly.
 */
using System;

namespace Ais7Price.IndexPrice
{
    public class aisIPValue
    {
        public aisIPValue()
        {
        }
        public aisIPValue(int cRem, Guid zona)
        {
            CRem = cRem;
            Zona = zona;
        }
        public double Value { get; set; }
        public bool ThroughIndex { get; internal set; }
        public bool Change { get; set; }
        public int CRem { get; set; }
        public Guid Zona { get; set; }
    }
}
