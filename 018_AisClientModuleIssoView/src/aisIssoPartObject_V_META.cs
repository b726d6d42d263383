/*
 * Shows the metadata tree section exactly as the I_META part does.
 */
namespace AisClientModuleIssoView
{
    public class aisIssoPartObject_V_META : aisIssoPartObject_I_META
    {
        public aisIssoPartObject_V_META(aisIssoViewForm form)
            : base(form) {
        
        }
    }
}
