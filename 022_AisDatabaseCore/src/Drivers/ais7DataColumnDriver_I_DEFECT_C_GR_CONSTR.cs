/*
 * Column driver whose view reference is built from the c_gr_constr and s_gr_constr names with
 * Cascade for both reference kinds; every read creates a new aisDbReference.
 */
namespace AisDatabaseCore.Drivers
{
    using AisDatabaseCore.dbObjects;

    public class ais7DataColumnDriver_I_DEFECT_C_GR_CONSTR : ais7DataColumnDriver
    {
        public override aisDbReference ViewReference
        {
            get
            {
                return new aisDbReference(null,
                    "",
                    "c_gr_constr", "s_gr_constr", "c_gr_constr",
                    ais7DbReferenceCType.Cascade, ais7DbReferenceCType.Cascade);
            }
        }
    };
}
