/*
 * Lists which table columns may be changed and by which operation. GetRights builds a new list on
 * each read and adds a single rule: column C_DOR of table I_ISSO may be edited.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ais7IssoManagement.Requests
{
    public class ais7DataChangesRights: List<ais7DataChangesRightsItem>
    {

        public static ais7DataChangesRights GetRights
        {
            get
            {
                ais7DataChangesRights res = new ais7DataChangesRights();
                res.Add(new ais7DataChangesRightsItem()
                {
                    TableName = "I_ISSO",
                    Columns = "C_DOR",
                    AllowedOperation = ais7DataChangesRightsItem.Operation.Edit
                });

                return res;

            }
        }
    }

    public class ais7DataChangesRightsItem
    {
        public enum Operation
        {
            Edit,
            Add, 
            Delete
        }

        public Operation AllowedOperation { get; internal set; }
        public string TableName { get; internal set; }
        public string Columns { get; internal set; }

        private string[] columnsList
        {
            get
            {
                // An empty or null Columns value gives no columns, so CheckColumn then matches
                // nothing unless Columns is "*".
                return string.IsNullOrEmpty(Columns) ? new string[0] : Columns.Split(',');
            }
        }

        public bool CheckColumn(string columnName)
        {
            // Names are matched exactly and case-sensitively, with no trimming. "C_DOR,KRA" allows
            // "KRA", but "C_DOR, KRA" does not, because the split yields " KRA".
            return Columns == "*" || columnsList.Contains(columnName);
        }
    }
}
