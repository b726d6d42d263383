/*
 * Holds a few coded column values for a record and derives yes/no classifications from fixed
 * combinations of those codes. Create copies the four mainFields from a DataRow, or any keys from
 * a dictionary, into items. The properties then read the values through GetValue, which returns -1
 * for a name that is not present, so a missing field fails every check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AisIssoCore.PS
{
    public class aisIssoPsDetectorItem
    {
        public string colName = "";
        public short colValue = -1;

        /// <summary>
        /// DBNull is stored as 0. Any other value is converted to a 16-bit integer, and
        /// out-of-range values throw.
        /// </summary>
        public aisIssoPsDetectorItem(string colName, object colValue)
        {
            this.colName = colName;

            if (colValue == DBNull.Value)
                this.colValue = 0;
            else
                this.colValue = System.Convert.ToInt16(colValue);
        }
    }

    public class aisIssoPsDetector: List<aisIssoPsDetectorItem>
    {
        /// <summary>
        /// Static and mutable, so any change affects every later DataRow Create call.
        /// </summary>
        public static List<string> mainFields = new string[] { "C_SISTPS", "C_MPSBM", "C_TYPEZD", "C_TYPPS" }.ToList();

        /// <summary>
        /// First case-sensitive match wins; an absent name yields -1.
        /// </summary>
        public short GetValue(string name)
        {
            foreach (aisIssoPsDetectorItem i in this)
                if (i.colName == name) return i.colValue;

            return -1;
        }

        /// <summary>
        /// Only a boxed short is applied, so an int value is ignored. Every item with the name is
        /// updated, and an unknown name adds nothing.
        /// </summary>
        public void SetValue(string name, object value)
        {
            if (value != null && value != DBNull.Value && value is short)
            {
                foreach (aisIssoPsDetectorItem i in this)
                    if (i.colName == name) i.colValue = (short)value;
            }
        }

        /// <summary>
        /// All four conditions must hold. E.g. C_SISTPS 10, C_MPSBM 50, C_TYPEZD 10 and C_TYPPS 60
        /// give true, while changing C_TYPEZD to 20 gives false.
        /// </summary>
        public bool IsItGBPS { 
            get {
                try
                {
                    bool b = true;

                    const int C_PS_SIST_GBPS_INTERN = 10;
                    const int C_PS_SIST_REC = 30;
                    b &= (GetValue("C_SISTPS") == C_PS_SIST_GBPS_INTERN || GetValue("C_SISTPS") == C_PS_SIST_REC);

                    const int C_PS_MPSBM_GBPS_INTERN = 40;
                    const int C_PS_MPSBM_REC = 50;
                    b &= (GetValue("C_MPSBM") == C_PS_MPSBM_GBPS_INTERN || GetValue("C_MPSBM") == C_PS_MPSBM_REC);

                    const int C_PS_TYPEZD_NONE = 10;
                    b &= (GetValue("C_TYPEZD") == C_PS_TYPEZD_NONE);

                    const int C_PS_TYPPS_CALLBOX_REC = 10;
                    const int C_PS_TYPPS_CALLBOX_SELECTOR = 20;
                    const int C_PS_TYPPS_CALLBOX_MANUAL_SELECTOR = 25;
                    const int C_PS_TYPPS_CONTROLLER = 60;
                    const int C_PS_TYPPS_READER = 65;
                    int cTypePs = GetValue("C_TYPPS");
                    b &= (cTypePs == C_PS_TYPPS_CALLBOX_REC || cTypePs == C_PS_TYPPS_CALLBOX_SELECTOR || cTypePs == C_PS_TYPPS_CALLBOX_MANUAL_SELECTOR || cTypePs == C_PS_TYPPS_CONTROLLER || cTypePs == C_PS_TYPPS_READER);

                    return b;
                }
                catch
                {
                    return false;
                }
            } 
        }

        /// <summary>
        /// Two routes to true: C_MPSBM 180 with C_TYPEZD 10, or C_MPSBM 40/50 with C_TYPEZD 10 and
        /// C_SISTPS among 10 to 70 in steps of 10.
        /// </summary>
        public bool CanHavePlate
        {
            get
            {
                const int C_PS_TYPEZD_NONE = 10;
                const int C_PS_MPSBM_REC_GLINE = 180;
                if (GetValue("C_MPSBM") == C_PS_MPSBM_REC_GLINE && GetValue("C_TYPEZD") == C_PS_TYPEZD_NONE)
                    return true;

                const int C_PS_MPSBM_GBPS_INTERN = 40;
                const int C_PS_MPSBM_REC = 50;
                if (new int[] { C_PS_MPSBM_GBPS_INTERN, C_PS_MPSBM_REC }.Contains(GetValue("C_MPSBM")) && 
                    GetValue("C_TYPEZD") == C_PS_TYPEZD_NONE &&
                    new int[] { 10, 20, 30, 40, 50, 60, 70 }.Contains(GetValue("C_SISTPS")))
                    return true;

                return false;
            }
        }

        public bool IsItMetPS { 
            get { 
                const int C_PS_MPSBM_METALLIC = 130;
                return this.GetValue("C_MPSBM") == C_PS_MPSBM_METALLIC; 
            } 
        }

        /// <summary>
        /// Uses the same C_MPSBM code as the first route in CanHavePlate.
        /// </summary>
        public bool IsItStgbPS
        {
            get
            {
                const int C_PS_MPSBM_STG = 180;
                return this.GetValue("C_MPSBM") == C_PS_MPSBM_STG;
            }
        }

        /// <summary>
        /// The row must contain all four mainFields columns.
        /// </summary>
        public static aisIssoPsDetector Create(DataRow row)
        {
            aisIssoPsDetector d = new aisIssoPsDetector();
            foreach (string f in mainFields)
                d.Add(new aisIssoPsDetectorItem(f, row[f]));

            return d;
        }

        /// <summary>
        /// Keys are copied as given, so the properties only see the names that match mainFields
        /// exactly.
        /// </summary>
        public static aisIssoPsDetector Create(Dictionary<string, int> row)
        {
            aisIssoPsDetector d = new aisIssoPsDetector();
            foreach (string f in row.Keys)
                d.Add(new aisIssoPsDetectorItem(f, row[f]));

            return d;
        }
    }
}
