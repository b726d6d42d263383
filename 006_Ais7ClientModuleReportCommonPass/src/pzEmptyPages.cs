/*
 * A book item standing for a given number of blank pages, created with -1 as its second base
 * argument.
 */
namespace Ais7ClientModuleReportCommon.Passport
{
    internal class pzEmptyPages : AisKniga.aisKnigaItem
    {
        public int Count { get; protected set; }

        public pzEmptyPages(int cIsso,int cnt)
            : base(cIsso, -1)
        {
            Count = cnt;
        }

        public override string ToString()
        {
            // For example, a Count of 3 gives "Пустые страницы (3)".
            return string.Format("Пустые страницы ({0})", Count);
        }

        public override bool SupportedFormat => true;
    }
}
