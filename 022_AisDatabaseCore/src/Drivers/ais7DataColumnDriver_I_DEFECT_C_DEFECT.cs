/*
 * Column driver whose view reference is built from the c_defect and s_defect names with Cascade
 * for both reference kinds; every read creates a new aisDbReference.
 */
namespace AisDatabaseCore.Drivers
{
    using AisDatabaseCore.dbObjects;

    public class ais7DataColumnDriver_I_DEFECT_C_DEFECT : ais7DataColumnDriver
    {
        public override aisDbReference ViewReference
        {
            get
            {
                return new aisDbReference(null,
                    "",
                    "c_defect", "s_defect", "c_defect",
                    ais7DbReferenceCType.Cascade, ais7DbReferenceCType.Cascade);
            }
        }
    };
}
