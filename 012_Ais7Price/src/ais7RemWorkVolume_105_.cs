/*
 * Counts the V1 and V2 scheme items whose fType is s_typog_prozd, and multiplies that count by a
 * length plus 12 from I_ADP or I_PE_M, chosen by the code GetCGrConstr returns. The work applies
 * only where I_MP_PROEZD has a left or right code of 10.
 */
namespace Ais7Price
{
    using AisIssoCore;
    using AisIssoEnum;
    using System;
    using System.Linq;

    internal class ais7RemWorkVolume_105_ : ais7RemWorkVolume
    {
        public override double Calculate(int cIsso)
        {
            AisIssoCore.IssoShema.ais7PsShema shema = new AisIssoCore.IssoShema.ais7PsShema(cIsso, 1);

            int num = shema.SxemaItems.Count(item => ((item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.V1) 
                && ((AisIssoEnum.ais7EnumS_TYPOG)item[AisIssoCore.IssoShema.ais7PsShemaItemValue.fType] == AisIssoEnum.ais7EnumS_TYPOG.s_typog_prozd)
                || (item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.V2)
                && ((AisIssoEnum.ais7EnumS_TYPOG)item[AisIssoCore.IssoShema.ais7PsShemaItemValue.fType] == AisIssoEnum.ais7EnumS_TYPOG.s_typog_prozd)));

            // One is subtracted when an RP item exists. The num > 0 guard keeps the count from
            // going below zero when no items match.
            if (shema.SxemaItems.Exists(item => item.ItemType == AisIssoCore.IssoShema.ais7PsShemaItemType.RP) && num > 0)
                num--;
            
            // For example, three matching items with an RP give 2, and a length of 30 gives 2 × 42
            // = 84.
            switch (new AisIssoCore.aisIssoManagement().GetCGrConstr(cIsso))
            {
                case 70:
                    return num * Convert.ToDouble(database.ExecSQLScalar(string.Format("select coalesce(L_MOST, 0) + 12 from I_ADP where C_ISSO = {0} ", cIsso)));

                case 100:
                    return num * Convert.ToDouble(database.ExecSQLScalar(string.Format("select coalesce(L_PM, 0) + 12 from I_PE_M where C_ISSO = {0} ", cIsso)));
            }
            return base.Calculate(cIsso);
        }

        public override bool IsNesessary(int cIsso)
        {
            return (Convert.ToInt32(database.ExecSQLScalar("select count(*) from I_MP_PROEZD where (C_TYPOG_L = 10 or C_TYPOG_R = 10) and C_ISSO = " + cIsso.ToString())) > 0);
        }
    }
}
