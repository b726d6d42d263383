using AisIssoCore.IssoTree;
using DevExpress.XtraBars.Ribbon;


namespace AisClientModuleIssoView
{
    /// <summary>
    /// Область для Службы Опроса. Идентична i_kniga
    /// </summary>
    public class aisIssoPartObject_V_KNIGA : aisIssoPartObject_I_KNIGA
    {

        public aisIssoPartObject_V_KNIGA(aisIssoViewForm form)
            : base(form)
        {
        }
    }
}
