/*
 * Carries a record total, a current record position and a link string for processing events; the
 * constructor copies its three arguments into settable properties.
 */
using System;

namespace AisClientModuleIssoView.ais7GridControl
{
    public class ais7DataProcessingEventArgs : EventArgs
    {
        public int TotalRecords { get; set; }
        public int CurrentRecord { get; set; }
        public string Link { get; set; }

        public ais7DataProcessingEventArgs(int totalRecordsCount, int currentRecord, string link)
            : base()
        {
            this.TotalRecords = totalRecordsCount;
            this.CurrentRecord = currentRecord;
            this.Link = link;
        }
    }
}
