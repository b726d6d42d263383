/*
 * A form for editing links between the defects and repair works of one structure. The constructor
 * fills a left panel with defects, a right panel with repair works and a middle panel with the
 * lines between them, then wires the toolbar buttons. Creating a link adds a row to the I_DEF_REM
 * table and saves it through the database module. Deleting a link removes it from the middle panel
 * first; an event then deletes it in the database, and the link is put back if that fails.
 * Selecting items in either side panel highlights every link that touches them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AisClientModuleIssoView.Properties;
using AisIssoCore;
using AisIssoCore.DefectsTree;
using AisModuleCore;
using Ais7UI;
using Ais7UI.ClientInterface;
using AisDatabaseCore;
using AisSysUtils;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using System.Drawing.Drawing2D;
using DevExpress.XtraTreeList.Columns;

namespace AisClientModuleIssoView.Forms
{
	/// <summary>
	/// Форма для связей дефектов и ремонтных работ
	/// </summary>
	public class ais7FormIDefRem : XtraForm
	{
		/// <summary>
		/// Окно на выборку
		/// </summary>
		public event EventHandler OnSelect;
        /// <summary>
        /// Событие на изменение состояния окна
        /// </summary>
        public event EventHandler StateChanged;
        /// <summary>
        /// Событие на изменени связей
        /// </summary>
        public event EventHandler DataChanged;
        /// <summary>
        /// Коэффициент увеличени дефектов и ремонтных работ по умолчанию
        /// </summary>
        static internal double DefScale { get { return 1.4; } }
        /// <summary>
        /// Признак режима создания новой связи.
        /// В режиме создания новой связи изменяется настройки интерфейса
        /// </summary>
        public bool NewLinkMode { get; protected set; } = false;

        /// <summary>
        /// Holds the window title with the structure number appended, built once in the
        /// constructor.
        /// </summary>
        private string caption = "";

        /// <summary>
        /// The data set passed to the constructor; NewLink and the delete handler keep its
        /// I_DEF_REM table in step with the database.
        /// </summary>
        private DataSet myDS;
		private int cIsso;

		private DevExpress.XtraBars.BarCheckItem bLinkedFilter = null;

		/// <summary>
		/// Filter lists stored by ApplyFilter, so that switching the linked filter off can restore
		/// them.
		/// </summary>
		List<int> defList;
		List<int> remList;

		private DefRemItemsPanel defPanel = new DefRemItemsPanel(panelLocation.Left);
		private DefRemItemsPanel remPanel = new DefRemItemsPanel(panelLocation.Right);

		DefRemLinksPanel linksPanel;

		/// <summary>
		/// Type and number of the last item passed to SelectItem; the linked-filter button uses
		/// them again when it is switched on.
		/// </summary>
		DefRemItemType selectedIType = DefRemItemType.Remont;
		public short selectedItemN = -1;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// конструктор формы
		/// </summary>
		/// <param name="obj">объект, дефекты и ремонтные работы которого будут отображены</param>
		/// <param name="iDefRemDataSet">набор данных по дефектам и ремонтным работам</param>
		public ais7FormIDefRem(aisIssoPartObject_I_REMONT obj, DataSet iDefRemDataSet, int cIsso)
		{
			InitializeComponent();

			// Для увеличения дефектов и ремонтных работ.
			// Во время инициализации окна ширина панели дефектов и ремонтных работ равна нулю,
			// соответственно масштабировать, в конструкторе окна, нельзя.
			Shown += (_, __) => { defPanel.Scale = DefScale; remPanel.Scale = DefScale; };

			// The links panel draws lines between items in both side panels, so any resize of the
			// form must repaint it.
			Resize += (_, __) => linksPanel.Invalidate();

			#region Панель инструментов
			ais7BarManager barManager = new ais7BarManager(this, ais7BarManagerItem.Left);
			BarButtonItem bNewLink = barManager.AddButtonItem("Создать связь", "Создать новую связь между ремонтной работй и дефектом", Resources.linkNew, null, ais7BarManagerItem.Left);
            BarButtonItem bLinksDelete = barManager.AddButtonItem("Удалить связь", "Удалить выделенные связи между ремонтными работами и дефектами", Resources.linkDelete, null, ais7BarManagerItem.Left);
			bLinkedFilter = barManager.AddCheckButtonItem("Фильр по связям", "Включить/отключить фильтр связанных ремонтных работ и дефектов", Resources.filterLinked, null, ais7BarManagerItem.Left);
			BarButtonItem bZoom100 = barManager.AddButtonItem("Масштаб 100%", "Масштаб 100%", Resources.zoom100, null, ais7BarManagerItem.Left, true);
			BarButtonItem bZoom = barManager.AddButtonItem("Увеличить масштаб", "Увеличить масштаб", Resources.zoomIn, null, ais7BarManagerItem.Left);
			BarButtonItem bZoomOut = barManager.AddButtonItem("Уменьшить масштаб", "Уменьшить масштаб", Resources.zoomOut, null, ais7BarManagerItem.Left);

			bNewLink.PaintStyle = bLinksDelete.PaintStyle = BarItemPaintStyle.CaptionGlyph;
			// The scale starts at the default after Shown, so resetting to 100% has nothing to do
			// yet.
			bZoom100.Enabled = false;

			bZoom100.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				// Each zoom handler changes both side panels by the same amount, so items on the
				// two sides stay the same size. For example, zooming in once from 1.4 gives 1.6,
				// which enables the 100% button. The zoom-out button stays enabled while the scale
				// is at least 0.2.
				defPanel.Scale = DefScale;
				remPanel.Scale = DefScale;
				bZoom100.Enabled = !(defPanel.Scale == DefScale);
				bZoomOut.Enabled = (defPanel.Scale >= 0.2);
			};

			bZoom.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				defPanel.Scale += 0.2;
				remPanel.Scale += 0.2;
				bZoom100.Enabled = !(defPanel.Scale == DefScale);
				bZoomOut.Enabled = (defPanel.Scale >= 0.2);
			};

			bZoomOut.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				defPanel.Scale -= 0.2;
				remPanel.Scale -= 0.2;
				bZoom100.Enabled = !(defPanel.Scale == DefScale);
				bZoomOut.Enabled = (defPanel.Scale >= 0.2);
			};

			// If the security module reports the I_DEF_REM table as read-only, the create and
			// delete buttons are hidden.
			if (((aisDbObject)aisAppCoordinator.Instance.GetModule<Ais7Sequrity.IaisSequrity>().DbTableInfo("I_DEF_REM")).Access == aisAccess.ReadOnly)
			{
				bNewLink.Visibility = BarItemVisibility.Never;
				bLinksDelete.Visibility = BarItemVisibility.Never;
			}

			// Stays disabled until the links panel reports at least one selected link.
			bLinksDelete.Enabled = false;

			bNewLink.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				NewLink();
			};

			bLinksDelete.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				RemoveSelected();
			};
			#endregion

			defPanel.ApplyFilter(defList);
			remPanel.ApplyFilter(remList);

			// The links panel keeps references to both side panels so it can find item positions
			// when drawing and hit-testing.
			linksPanel = new DefRemLinksPanel(defPanel, remPanel) { Dock = DockStyle.Fill };

			bLinkedFilter.ItemClick += (object sender, ItemClickEventArgs e) =>
			{
				// When the filter is switched off, the stored lists are applied again. When it is
				// switched on, the last remembered item is selected again.
				if (!bLinkedFilter.Checked)
				{
					defPanel.ApplyFilter(defList);
					remPanel.ApplyFilter(remList);
				}
				else
					SelectItem(selectedIType, selectedItemN);
			};

            myDS = iDefRemDataSet;
            this.cIsso = cIsso;
            // The designer text ends with "№", so the structure number completes the title.
            caption = this.Text + cIsso.ToString();
            this.Text = caption;

            defPanel.Dock = DockStyle.Left;
			remPanel.Dock = DockStyle.Right;

			//
			// обработка удаления связи дефект-ремонтная работа
			linksPanel.LinkDeleted += (object sender, LinkEventArgs e) =>
			{
				// ExecSQL returning -1 means the delete failed. The link is then added back,
				// selected, because the panel has already removed it.
				if (aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQL(
					string.Format("delete from i_def_rem where c_isso={0} and n_def={1} and n_rem={2}", cIsso, e.nDef, e.nRem)
					) == -1)
				{
					// удаление в базе данных не выполнено, возвращаем связь на панель
					linksPanel.AddItem(e.nDef, e.nRem, true);
					return;
				}
				DataTable t = myDS.Tables["I_DEF_REM"];
				// The first row matching the pair is removed from the local table. AcceptChanges
				// then commits that removal, so the row is not left pending.
				t.Rows.Remove(t.Select(string.Format("n_def={0} and n_rem={1}", e.nDef, e.nRem))[0]);
				t.AcceptChanges();
                //
                // Уведомлаяем об изменениях
                if (DataChanged != null)
                    DataChanged(sender, e);
            };

			SuspendLayout();

			Controls.AddRange(new Control[] { defPanel, remPanel, linksPanel });
			// The links panel is brought to the front so it is docked last and fills the space
			// left between the left and right panels.
			linksPanel.BringToFront();

			ResumeLayout(true);

			// обработка ремонтных работ
			foreach (DataRow r in iDefRemDataSet.Tables["I_REMONT"].Rows)
			{
				// Repairs with no DATEF value keep DateTime.MinValue as their date.
				DateTime _date = DateTime.MinValue;
				if (r["DATEF"] != System.DBNull.Value && r["DATEF"] != null)
					_date = (DateTime)r["DATEF"];

				// When VOL is set, the volume and its unit go on a second line after the repair
				// name.
				string txt = r["NAME_REM"].ToString();
				if (r["VOL"] != System.DBNull.Value && r["VOL"] != null)
					txt += string.Format("{2}(Объем {0}{1})", r["VOL"], r["SN_UNIT_DIME"], Environment.NewLine);

				remPanel.AddItem(DefRemItem.NewRemontItem(Convert.ToInt32(r["N_REM"]), txt, _date));
			}

			// обработка дефектов
			aisIssoDefectsTree constrTree = aisAppCoordinator.Instance.GetModule<aisIssoDefectsTree>();

			// Defects must be added before the link loop below. Each link looks up its defect and
			// repair items by number in both panels.
			foreach (ais7DefectRowInTable d in obj.DefList)
			{
				// The defect's construction group code is resolved to its full construction name
				// through the defects tree module.
				string constrName = constrTree.LocateNode(d.CGrConstr).GetConstrFullName();

				// The label is joined as name, defect and extra info. For example, construction
				// "A", defect "B" and info "C" give "A, B. C". With an empty construction name
				// only "B. C" remains.
				defPanel.AddItem(DefRemItem.NewDefectItem(d.NDef, (((constrName != null) && (constrName.Length > 0)) ? constrName + ", " + d.NDefect : d.NDefect) + (((d.AdInfo != null) && (d.AdInfo.Length > 0)) ? ". " + d.AdInfo : d.AdInfo), d.DateF));
			}

			// связи между дефектами и ремонтными работами
			foreach (DataRow r in iDefRemDataSet.Tables["I_DEF_REM"].Rows)
				linksPanel.AddItem(Convert.ToInt32(r["N_DEF"]), Convert.ToInt32(r["N_REM"]));

			// по возможности выравнивание выбранных элементов по высоте
			defPanel.AutoAlign();
			remPanel.AutoAlign();

			// Both side panels use the same handler, so a click on either side updates the link
			// highlighting.
			defPanel.OnSelect += DefRemPanel_OnSelect;
			remPanel.OnSelect += DefRemPanel_OnSelect;

			// After each change in link selection, the delete button is enabled only if some link
			// is selected.
			linksPanel.OnSelect += (s, e) => { bLinksDelete.Enabled = linksPanel.SelectedLinks.Count() > 0; };
		}

		private void DefRemPanel_OnSelect(object sender, SelectItemsArgs e)
		{
			// Without Ctrl held, the selection in both panels is replaced by the clicked items.
			// With Ctrl, the panels keep their own selection.
			if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
			{
				defPanel.ClearSelection(true);
				remPanel.ClearSelection(true);

				foreach (DefRemItem item in e.SelectedItems)
					item.Select();
			}
			// The links are then highlighted from the current selection of both panels: any link
			// whose defect or repair is selected.
			linksPanel.Select(defPanel.SelectedItems.Select(i => i.itemN).ToArray(), remPanel.SelectedItems.Select(i => i.itemN).ToArray());
		}

		/// <summary>
		/// Создать новую связь между ремонтной работой и дефектам
		/// </summary>
		public void NewLink()
		{
			// Проверяем, выбраны ремонтная работа и дефекты.
			// Ремонтная работа одна, а дефектов могут быть несколько.
			// В этом случае надо создавать связи между ремонтной работой и выбранными дефектами.
			if (remPanel.SelectedItems.Count() != 1 || defPanel.SelectedItems.Count() == 0)
			{
				MessageBox.Show("Для создания новой связи необходимо выбрать одну ремонтную работу и один или несколько дефектов.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// A link always joins exactly one repair with one or more defects, as checked above.
			int remN = remPanel.SelectedItems.First().itemN;
			int[] defNList = defPanel.SelectedItems.Select(i => i.itemN).ToArray();

			// The message names one defect, or lists all selected numbers separated by commas.
			string msg = defPanel.SelectedItems.Count() == 1 ?
				string.Format("Будет установлена связь между ремонтной работой №{0} и дефектом №{1}. Продолжить?", remN, defNList.First()) :
				string.Format("Будут установлены связи между ремонтной работой №{0} и дефектами №{1}. Продолжить?", remN, string.Join<int>(",", defNList));
			if (MessageBox.Show(msg, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;

			DataTable tDefRem = myDS.Tables["I_DEF_REM"];

			// Each defect link is saved in its own UpdateData call, so a failure rolls back only
			// that one link.
			foreach (int defN in defNList)
			{
				// создание новой записи
				DataRow r = tDefRem.NewRow();
				r["C_ISSO"] = cIsso;
				r["N_DEF"] = defN;
				r["N_REM"] = remN;

				// добавление новой записи в таблицу
				tDefRem.Rows.Add(r);

				// на панели отображаем новую связь
				linksPanel.AddItem(defN, remN, true);
				// The new link is drawn and selected before saving, and removed again if the save
				// fails.
				linksPanel.Invalidate();

				// пытаемся обновить данные в базе данных
				if (aisAppCoordinator.Instance.GetModule<IaisDatabase>().UpdateData(tDefRem) == int.MinValue)
				{
					// если не удалось, то убираем связь с панели, и отменяем изменения в таблице
					tDefRem.RejectChanges();
					// Rows added earlier in this loop were already accepted, so RejectChanges
					// drops just the new row.
					linksPanel.RemoveLink(defN, remN);
				}
				else // если все в порядке
					tDefRem.AcceptChanges();
			}
        }

        /// <summary>
		/// Удалить выделенные связи между дефектами и ремонтными работами
		/// </summary>
        public void RemoveSelected()
        {
			// Removing the links raises LinkDeleted for each one, and the form's handler deletes
			// them in the database.
			if (MessageBox.Show(string.Format("Подтверждение на удаление связей ремонтных работ и дефектов. Количество удаляемых связей: {0}", linksPanel.SelectedLinks.Count()), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				linksPanel.RemoveSelectedLinks();
        }

        /// <summary>
        /// Returns the constant zero; it reads no selection state.
        /// </summary>
        public int SelectedCount { get { return 0; } }

		/// <summary>
		/// The type and number are always stored, but the selection changes only while the linked
		/// filter is on. The given item is selected in its own panel, and the other panel's
		/// selection is cleared.
		/// </summary>
		public void SelectItem(DefRemItemType iType, short itemN)
		{
			selectedIType = iType;
			selectedItemN = itemN;
			if (bLinkedFilter.Checked)
			{
				if(iType == DefRemItemType.Defect)
				{
					remPanel.ClearSelection(false);
					defPanel.SelectItem(itemN);
				}
				else
				{
					remPanel.SelectItem(itemN);
					defPanel.ClearSelection(false);
				}
			}
		}

		/// <summary>
		/// The lists are stored before being applied, so switching the linked filter off can
		/// restore them later.
		/// </summary>
		public void ApplyFilter(List<int> defList, List<int> remList)
		{
			this.defList = defList;
			this.remList = remList;

			remPanel.ApplyFilter(remList);
			defPanel.ApplyFilter(defList);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets up a top-most, resizable tool window with no icon and no taskbar entry. The title
		/// ends with "№" for the structure number.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			//
			// ais7FormIDefRem
			//
			AutoScaleDimensions = new SizeF(7F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(1058, 532);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			Margin = new Padding(3, 4, 3, 4);
			Name = "ais7FormIDefRem";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "Редактирование связей ремонтных работ и дефектов. Сооружение №";
			TopMost = true;
			ResumeLayout(false);
		}
	}

	/// <summary>
	/// Carries the repair and defect numbers of a deleted link as Int16 values. Note that the
	/// constructor takes the repair number first.
	/// </summary>
	public class LinkEventArgs : EventArgs
	{
		public Int16 nRem { get; protected set; }
		public Int16 nDef { get; protected set; }

		public LinkEventArgs(Int16 nRem, Int16 nDef)
		{
			this.nRem = nRem;
			this.nDef = nDef;
		}

	}

	/// <summary>
	/// The middle panel stores and draws the links between defect and repair items, and hit-tests
	/// clicks against their lines.
	/// </summary>
	internal class DefRemLinksPanel : Panel
	{
		protected DefRemItemsPanel defPanel;
		protected DefRemItemsPanel remPanel;

		/// <summary>
		/// A deferred query over the links, evaluated again each time it is read.
		/// </summary>
		public IEnumerable<DefRemLink> SelectedLinks
		{
			get { return links.Where(i => i.Selected); }
		}

		internal event EventHandler OnSelect;
		internal event LinkEventHandler LinkDeleted;
		public event LinkEventHandler NewLinkCreated;

		protected List<DefRemLink> links = new List<DefRemLink>();

		public DefRemLinksPanel(DefRemItemsPanel defPanel, DefRemItemsPanel remPanel)
		{
			this.defPanel = defPanel;
			this.remPanel = remPanel;

			// Scrolling either side panel moves the link end points, so the lines are redrawn.
			defPanel.Scroll += (s, e) => Invalidate();
			remPanel.Scroll += (s, e) => Invalidate();

			defPanel.MouseWheel += (s, e) => Invalidate();
			remPanel.MouseWheel += (s, e) => Invalidate();

			Click += (sender, e) =>
			{
				// The cursor position is converted to panel coordinates for the hit test against
				// each link.
				Point p = PointToClient(Cursor.Position);
				Point pc = new Point(p.X, p.Y);

				// находим все линии, через которые проходит данная точка
				int count = 0;
				// Every link under the point is handled. Without Ctrl, each hit clears the others
				// first, so only the last hit link stays selected. With Ctrl, each hit link's
				// selection is toggled.
				foreach (DefRemLink l in links)
				{
					if (l.CheckPoint(pc))
					{
						if ((ModifierKeys & Keys.Modifiers) == Keys.Control)
							if (l.Selected)
								l.Deselect();
							else
								l.Select();
						else
						{
							ClearSelection();
							l.Select();
						}
						Refresh();
						if (OnSelect != null)
							OnSelect(this, new EventArgs());
						count += 1;
					}
				}
				// A click on empty space clears all link selection.
				if (count == 0)
				{
					ClearSelection();
					Refresh();
				}
			};
		}

		void ClearSelection()
		{
			foreach (DefRemLink i in links)
				i.Deselect();
		}

		/// <summary>
		/// Every link is painted into an off-screen bitmap the size of the clip rectangle. The
		/// bitmap is then copied onto the panel in one DrawImage call.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Bitmap buffer = new Bitmap(e.ClipRectangle.Width, e.ClipRectangle.Height))
			using (Graphics buffer_Gh = Graphics.FromImage(buffer))
			using (SolidBrush brush = new SolidBrush(Color.Transparent))
			{
				buffer_Gh.FillRectangle(brush, e.ClipRectangle);

				foreach (DefRemLink l in links)
					l.Paint(buffer_Gh, e.ClipRectangle);
				e.Graphics.DrawImage(buffer, 0, 0);
			}
		}

		/// <summary>
		/// Both items are looked up by number, so the side panels must already contain them when
		/// the link is created.
		/// </summary>
		internal void AddItem(int defN, int remN, bool selected = false)
		{
			DefRemItem defItem = defPanel.LocateItem(defN);
			DefRemItem remItem = remPanel.LocateItem(remN);

			DefRemLink l = new DefRemLink(defItem, remItem);
			links.Add(l);
			if (selected)
				l.Select();
		}

		internal void Select(int[] defN, int[] remN)
		{
			// Without Ctrl held, earlier link highlighting is dropped, so only links of the
			// current items remain selected.
			if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
				ClearSelection();

			foreach (DefRemLink link in links)
				if ((link.defect != null && defN.Contains(link.defect.itemN)) || (link.remont != null && remN.Contains(link.remont.itemN)))
					link.Select();

			if (OnSelect != null)
				OnSelect(this, EventArgs.Empty);

			Invalidate();
		}

		internal void RemoveSelectedLinks()
		{
			// A copy of the selected links is taken first, because RemoveLink changes the list
			// during the loop.
			DefRemLink[] l = links.Where(i => i.Selected).ToArray();
			foreach (DefRemLink i in l)
				RemoveLink(i);
		}

		internal void RemoveLink(DefRemLink link)
		{
			if (link == null)
				return;

			// The link leaves the panel before LinkDeleted is raised. The form's handler re-adds
			// it if the database delete fails.
			links.Remove(link);

			if (LinkDeleted != null)
				LinkDeleted(this, new LinkEventArgs((Int16)link.remont.itemN, (Int16)link.defect.itemN));

			Refresh();
			if (OnSelect != null)
				OnSelect(this, new EventArgs());
		}

		internal void RemoveLink(int nDef, int nRem)
		{
			// связь, не записанная в базу данных, убирается только с панели
			links.Remove(links.LastOrDefault(i => i.Equals(nDef, nRem)));
			Refresh();
		}
	}

	/// <summary>
	/// Holds the items chosen in a side panel; an empty array by default.
	/// </summary>
	class SelectItemsArgs
	{
		public DefRemItem[] SelectedItems { get; set; } = new DefRemItem[0];
	}
}
