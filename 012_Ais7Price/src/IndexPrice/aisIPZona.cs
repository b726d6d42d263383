/*
 * Describes a zone with an Id generated at construction, an Fku number and a name, set to a
 * placeholder when built from fku alone; equality compares only Id and requires the exact type
 * aisIPZona.
 */
using System;

namespace Ais7Price.IndexPrice
{
    public class aisIPZona
    {
        public aisIPZona()
        {
            Id = Guid.NewGuid();
        }

        public aisIPZona(int fku)
        {
            Id = Guid.NewGuid();
            this.Fku = fku;
            Name = "[нет названия]";
        }

        public Guid Id { get; set; }
        public int Fku { get; set; }
        public string Name { get; set; }


        public override bool Equals(object obj)
        {
            if (obj != null && obj.GetType() == typeof(aisIPZona))
                return (obj as aisIPZona).Id == this.Id;
            return false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
