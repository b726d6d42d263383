/*
 * Shows one aisFotoItemDb per DataTable row with N>=0, stacked vertically, and lets the user drag
 * items into a new order that is written back to the database. Dragging is offered only while the
 * table has no pending changes, so UpdateData, RemoveItem and the drop handler each leave the
 * table with its changes accepted or rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using AisModuleCore;
using AisModuleCoreUI;
using AisDatabaseCore;

namespace ZaldeVex
{
	public class aisGalleryDb : aisGallery
	{
		/// <summary>
		/// Passed unchanged to every aisFotoItemDb built in AddItem.
		/// </summary>
		protected string dateId;
		protected string fotoId;
		protected string titrId;
		protected string keyId;
		protected IClientModuleFotoParent module;

        /// <summary>
        /// Used as the c_isso filter of every ord update.
        /// </summary>
        public int CIsso { get;protected set;}
 
		protected DataTable fotoListTable=null;
		private bool showArchive = false;

		public aisGalleryDb(IClientModuleFotoParent module, DataTable fotoListTable, string dateId, string fotoId, string titrId, string keyId="N") 
		{
			this.module = module;
			CIsso = module.GetCIsso();
			this.fotoId = fotoId;
			this.dateId = dateId;
			this.titrId = titrId;
			this.keyId = keyId;
			this.fotoListTable = fotoListTable;


			DragOver += (sender, e) =>
			{
				// GetChanges returns null when nothing is pending, and a move is allowed only
				// then, with a writable module and an aisFotoItemDb being dragged.
				DataTable chg = fotoListTable.GetChanges();

				// проверяем есть ли картинка в буфере
				if(!module.ReadOnly()
					&& e.Data.GetDataPresent(typeof(aisFotoItemDb))
					&&chg == null)
				{
					e.Effect = DragDropEffects.Move;
					Point pointOnControl = PointToClient(new Point(e.X, e.Y));
					(e.Data.GetData(typeof(aisFotoItemDb)) as aisFotoItem).SetDragPos(pointOnControl.Y);
				}
				else
					e.Effect = DragDropEffects.None;
			};
			DragDrop += (sender, e) =>
			{
				if (!e.Data.GetDataPresent(typeof(aisFotoItemDb)))
					return;
				try
				{
					aisFotoItem dragItem = (aisFotoItem)e.Data.GetData(typeof(aisFotoItemDb));
					aisGallery.posAtItem curPos;
					aisFotoItem aboveItem = itemAtPos(PointToClient(new Point(e.X, e.Y)), dragItem.Id, out curPos);
					
					// The ord updates use the Ord values as they stand after these refreshes; the
					// early return below skips the database.
					RefreshOrd();
					RefreshList();
					
					if (aboveItem == null || dragItem.Id == aboveItem.Id)
					{
						fotoListTable.RejectChanges();
						RefreshList();
						module.EnableBinding();
						return;
					}
					
					string tname = fotoListTable.TableName;
					string sql = string.Join(" ", Controls.Cast<aisFotoItem>().Select(
						i => $"update {tname} set ord={i.Ord} where n={i.Id} and c_isso={CIsso};"
						));
					// A result of -1 rolls back the in-memory changes; any other result commits
					// them.
					if (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(sql) != -1)
						fotoListTable.AcceptChanges();
					else
						fotoListTable.RejectChanges();
				}
				catch (Exception eee) 
				{
					MessageBox.Show(eee.Message);
					fotoListTable.RejectChanges();
					RefreshList();
				}
				module.EnableBinding();
			};
		}

		public void UpdateData(DataTable data)
		{
			if(fotoListTable!=data)
			{
				// Accepting marks the copied rows unchanged, so they don't block dragging.
				fotoListTable.Rows.Clear();
				foreach(DataRow r in data.Rows)
					fotoListTable.Rows.Add(r.ItemArray);
				fotoListTable.AcceptChanges();
			}
			UpdateList();
		}

		public aisFotoItem AddItem(DataRow row)
		{
			return AddItem(row, true);
		}

		protected aisFotoItem AddItem(DataRow row,bool doOnLoad)
		{
			aisFotoItem item = new aisFotoItemDb(row, false, fotoId, dateId, titrId, true, keyId);
			return AddItem(item, doOnLoad);
		}

		public void UpdateList()
		{
			int top = 2;
			ClearList();
			foreach(DataRow r in fotoListTable.Select("N>=0", "N"))
			{
				aisFotoItem item = AddItem(r,false);
				item.Left = 2;
				item.Top = top;
				// Hidden items add 0, so heights 100, hidden, 100 give tops 2, 104, 104.
				top+=(item.Height + 2)*Convert.ToInt16(item.Visible);
			}
			RefreshList();
		}

		public override void RemoveItem(aisFotoItem item)
		{
			base.RemoveItem(item);
			fotoListTable.AcceptChanges();
		}

		public bool ShowArchive
		{
			get { return showArchive; }
			set
			{
				showArchive = value;
				RefreshList();
			}
		}

        public override IEnumerable<aisFotoItem> OrderedItems
        {
            // Ord 1 with Id 900 gives 1900 and sorts before Ord 2 with Id 15 at 2015; Ord decides
            // the order while Ids stay under 1000.
            get { return Controls.Cast<aisFotoItem>().Where(i => i.IsArchive == showArchive).OrderBy(i => i.Ord * 1000 + i.Id); }
        }
	}
}
