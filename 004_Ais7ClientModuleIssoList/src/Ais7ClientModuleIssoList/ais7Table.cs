/*
 * Loads the rows of one structure list through the query generator and returns the structure
 * identifiers. Setting ListID and each load both initialise the generator with the list, so a
 * table's SQL always matches its current ListID and the list type fixed in the constructor. The
 * loaded rows are kept in myTable and reused by IssoList, which loads them on first access.
 */
using AisConfig;
using AisDatabaseCore;
using AisLog;
using AisModuleCore;
using AisSysUtils;
using Ais7Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Ais7IssoList;
using AisClientModuleIssoView.ais7GridControl;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Ais7UserConfig;
using AisModuleCoreUI;
using AisIssoManagementUI;
using Ais7UI;
using AisDatabaseUI;


namespace Ais7ClientModuleIssoList
{
    public class ais7Table
    {
        internal aisIssoListQueryGenerator queryGenerator;

        public string ListName { get; set; }
        public int N { get; set; }

        private short listId = 0;
        public short ListID 
        { 
            get { return listId; }
            // Changing the list immediately re-initialises the shared query generator with the new
            // identifier.
            set { listId = value; queryGenerator.Init(ListID); }
        }

        public List<int> selection { get; set; }
        public int focus { get; set; }

        IssoListType listType;

        public DataTable myTable = null;

        public ais7Table(aisIssoListQueryGenerator qGen,IssoListType listType)
        {
            queryGenerator = qGen;
            selection = new List<int>();
            this.listType = listType;
        }
        
        public void Init()
        {
            LoadData();
        }

        public void LoadData()
        {
            Cursor.Current = Cursors.WaitCursor;
            Cursor.Show();

        
            // The generator is re-initialised before each query, so the SQL always matches the
            // current ListID, even if the generator was used for another list in between.
            queryGenerator.Init(ListID);
            string query=queryGenerator.makeSQL(listType);            
            myTable = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(query);
         
            Cursor.Current = Cursors.Default;
        }
       

        public List<int> IssoList
        {
            get
            {

                // Loads the table on first access only; later reads reuse the stored rows until
                // LoadData is called again.
                if (myTable == null) LoadData();
                // Each row's C_ISSO value is converted to an int, giving one identifier per row in
                // row order.
                return myTable.Select().ToList().ConvertAll(item => Convert.ToInt32(item["C_ISSO"])).ToList();
            }
        }

       
        
    }



}
