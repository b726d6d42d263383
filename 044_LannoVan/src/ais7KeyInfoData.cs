/*
 * Status record for a key, pairing an ais7KeyStatus value with a DateTime; the key info contract
 * returns it singly or as an array.
 */
using System;
using System.Runtime.Serialization;

namespace LannoVan
{
    public class ais7KeyInfoData
    {
        public ais7KeyInfoData()
        {
        }

        [DataMember]
        public ais7KeyStatus KeyStatus { get; set; }

        public DateTime KeyStatusGetDate { get; set; }
    }
}
