/*
 * Computes an area from the summed width of the V1 and V2 items in the object's scheme, multiplied
 * by a length plus 12. The length comes from I_ADP or I_PE_M, chosen by the code GetCGrConstr
 * returns. The scheme is loaded for the object, and its items are walked by type. An item flagged
 * by fType_end adds only half its width. The work applies only where I_MP_PROEZD has a left or
 * right code of 10 or 15.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;
    using System.Linq;

    internal class ais7RemWorkVolume_1035_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            AisIssoCore.IssoShema.ais7PsShema shema = new AisIssoCore.IssoShema.ais7PsShema(cIsso, 1);

            int num = shema.SxemaItems.Count(item => (item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.V1) || (item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.V2));
            if (shema.SxemaItems.Exists(item => item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.RP))
                num--;

            // Both loops add to this width, so V1 and V2 items count the same. For example, widths
            // 4 and 6 with the first flagged give 2 + 6 = 8.
            double wWidth = 0;
            foreach (AisIssoCore.IssoShema.ais7PsShemaItem item in shema.GetItems(AisIssoCore.IssoShema.ais7PsShemaItemType.V1))
            {
                if (Convert.ToBoolean(item[AisIssoCore.IssoShema.ais7PsShemaItemValue.fType_end]))
                    wWidth += item.ItemWidth / 2;
                else
                    wWidth += item.ItemWidth;
            }
            foreach (AisIssoCore.IssoShema.ais7PsShemaItem item in shema.GetItems(AisIssoCore.IssoShema.ais7PsShemaItemType.V2))
            {
                if (Convert.ToBoolean(item[AisIssoCore.IssoShema.ais7PsShemaItemValue.fType_end]))
                    wWidth += item.ItemWidth / 2;
                else
                    wWidth += item.ItemWidth;
            }
            // Code 70 reads the length from I_ADP and code 100 from I_PE_M. Coalesce turns a null
            // length into 0. For example, width 8 and length 30 give 8 × 42 = 336.
            switch (new AisIssoCore.aisIssoManagement().GetCGrConstr(cIsso))
            {
                case 70:
                    return wWidth * Convert.ToDouble(database.ExecSQLScalar(string.Format("select coalesce(L_MOST, 0) + 12 from I_ADP where C_ISSO = {0} ", cIsso)));

                case 100:
                    return wWidth * Convert.ToDouble(database.ExecSQLScalar(string.Format("select coalesce(L_PM, 0) + 12 from I_PE_M where C_ISSO = {0} ", cIsso)));
            }
            // Any other code uses the inherited calculation.
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_PROEZD where (C_TYPOG_L in (10,15)or C_TYPOG_R in (10,15)) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
