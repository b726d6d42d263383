/*
 * Shared keys c_isso and n for book entries; HasData is false unless a subclass overrides it.
 */
using AisSysUtils;

namespace AisKniga
{
    public class aisKnigaBase
    {
        public int c_isso { get; set; }
        public int n { get; set; }
        public virtual bool HasData => false;
    }
}
