/*
 * Builds a DevExpress main menu bar and a status bar for a given parent control, and lets callers
 * add static text, buttons, check buttons and progress editors to either bar. The constructor must
 * run first. It creates a BarManager owned by a private container, creates both bars and their top
 * and bottom dock controls, attaches them to the parent, and shows only the bars named in the item
 * list. Every Add method goes through AddItem, which registers the item with the one shared
 * BarManager and links it to the bar picked by the ais7BarManagerItem value. Dispose releases the
 * container and, with it, the manager.
 */
using System;
using System.Linq;
using DevExpress.XtraBars;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Ais7UI.ClientInterface
{
	public class ais7BarManager
	{
		/// <summary>
		/// Owns the BarManager created in the constructor, so disposing it in Dispose also disposes
		/// the manager and its bars.
		/// </summary>
		private IContainer components = null;

		public enum BarType
		{
			Status,
			Menu,
			Static = Status
		}

		private BarManager barManagerStatus;
		private Bar barStatus;
		private Bar barMenu;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlTop;

		/// <summary>
		/// Возвращает ссылку на панель инструментов. В основном для того чтобы положить контрол во внутрь
		/// </summary>
		/// <param name="type">Тип панели (Menu, Status)</param>
		/// <returns>Панель инструментов. Если нет такой панели, то NULL</returns>
		public Bar GetBarItem(BarType type)
		{
			// Only the two enum values have bars; any other value cast to BarType falls through to
			// null.
			switch (type)
			{
				case BarType.Menu: return barMenu;
				case BarType.Status: return barStatus;
			}
			return null;
		}

		public BarStaticItem AddStaticItem(string caption)
		{
			return AddStaticItem(caption, ais7BarManagerItem.StatusBar);
		}

		public BarStaticItem AddStaticItem(string caption, ais7BarManagerItem item)
		{
			return AddStaticItem(caption, item, false);
		}

		public BarStaticItem AddStaticItem(string caption, ais7BarManagerItem item, bool beginGroup)
		{
			// BeginInit and EndInit bracket the caption and alignment changes so the manager
			// applies them together; StringAlignment.Near puts the text at the start of the item.
			this.barManagerStatus.BeginInit();
			BarStaticItem barItem = new BarStaticItem();
			AddItem(barItem, item, beginGroup);
			barItem.Caption = caption;
			barItem.TextAlignment = StringAlignment.Near;
			this.barManagerStatus.EndInit();
			return barItem;
		}

		public BarButtonItem AddButtonItem(string caption, string hint, Image glyph, Image largeGlyph, ais7BarManagerItem item)
		{
			return AddButtonItem(caption, hint, glyph, largeGlyph, item, false);
		}

		public BarButtonItem AddButtonItem(string caption, string hint, Image glyph, Image largeGlyph, ais7BarManagerItem item, bool beginGroup)
		{
			// Creation is left to ais7ClientInterfaceControls.CreateButton; this method only
			// registers the result and places it on a bar.
			BarButtonItem barItem = ais7ClientInterfaceControls.CreateButton(caption, hint, glyph, largeGlyph, null);
			AddItem(barItem, item, beginGroup);
			return barItem;
		}

		public BarEditItem AddProgressItem(string caption, string hint, int width, ais7BarManagerItem item)
		{
			return AddProgressItem(caption, hint, width, item, false);
		}

		public BarEditItem AddProgressItem(string caption, string hint, int width, ais7BarManagerItem item, bool beginGroup)
		{
			BarEditItem barItem = new BarEditItem();
			RepositoryItemProgressBar prgTemp = new RepositoryItemProgressBar();
			// The progress editor is added to the manager's repository so that the manager owns it
			// along with the item that shows it.
			barManagerStatus.RepositoryItems.Add(prgTemp);
			barItem.Edit = prgTemp;
			// The Id is the item count before AddItem runs, so with three items already registered
			// the new one gets Id 3.
			barItem.Id = barManagerStatus.Items.Count;
			barManagerStatus.MaxItemId = 100;
			AddItem(barItem, item, beginGroup);
			return barItem;
		}

		private LinkPersistInfo AddItem(BarItem item, ais7BarManagerItem mItem, bool beginGroup)
		{
			// The item is always registered with the manager, even when mItem names neither bar;
			// in that case it is linked nowhere and does not appear.
			barManagerStatus.Items.Add(item);
			// beginGroup makes the link start a new group, which draws a separator before it.
			LinkPersistInfo link = new LinkPersistInfo(item, beginGroup);
			switch (mItem)
			{
				case ais7BarManagerItem.StatusBar: barStatus.LinksPersistInfo.Add(link); break;
				case ais7BarManagerItem.MainMenu: barMenu.LinksPersistInfo.Add(link); break;
			}
			return link;
		}

		public BarCheckItem AddCheckButtonItem(string caption, string hint, Image glyph, Image largeGlyph, ais7BarManagerItem item)
		{
			return AddCheckButtonItem(caption, hint, glyph, largeGlyph, item, false);
		}

		public BarCheckItem AddCheckButtonItem(string caption, string hint, Image glyph, Image largeGlyph, ais7BarManagerItem item, bool beginGroup)
		{
			BarCheckItem barItem = ais7ClientInterfaceControls.CreateCheckButton(caption, hint, glyph, largeGlyph);
			AddItem(barItem, item, beginGroup);
			return barItem;
		}

		public ais7BarManager(Control parentControl, params ais7BarManagerItem[] items)
		{
			components = new System.ComponentModel.Container();
			this.barManagerStatus = new BarManager(this.components);
			this.barStatus = new Bar(this.barManagerStatus);
			this.barMenu = new Bar(this.barManagerStatus);
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlTop = new BarDockControl();

			((System.ComponentModel.ISupportInitialize)(this.barManagerStatus)).BeginInit();
			parentControl.SuspendLayout();
			// Visibility comes only from the items array; a null array hides both bars, though
			// items can still be added to them.
			this.barMenu.Visible = items != null && items.Contains(ais7BarManagerItem.MainMenu);
			this.barStatus.Visible = items != null && items.Contains(ais7BarManagerItem.StatusBar);
			// 
			// barManagerStatus
			// 
			this.barManagerStatus.DockControls.Add(this.barDockControlBottom);
			this.barManagerStatus.DockControls.Add(this.barDockControlTop);
			// Form ties the manager to the parent control, which hosts the bars.
			this.barManagerStatus.Form = parentControl;
			this.barManagerStatus.MaxItemId = 1;
			this.barManagerStatus.StatusBar = this.barStatus;
			this.barManagerStatus.MainMenu = this.barMenu;
			// 
			// barStatus
			// 
			this.barStatus.BarName = "Status bar";
			this.barStatus.CanDockStyle = BarCanDockStyle.Bottom;
			this.barStatus.DockCol = 0;
			this.barStatus.DockRow = 0;
			this.barStatus.DockStyle = BarDockStyle.Bottom;
			this.barStatus.OptionsBar.AllowQuickCustomization = false;
			this.barStatus.OptionsBar.DrawDragBorder = false;
			this.barStatus.OptionsBar.UseWholeRow = true;
			this.barStatus.Text = "Status bar";
			// 
			// barMenu
			// 
			this.barMenu.BarName = "Main menu";
			this.barMenu.CanDockStyle = BarCanDockStyle.Top;
			this.barMenu.DockCol = 0;
			this.barMenu.DockRow = 0;
			this.barMenu.DockStyle = BarDockStyle.Top;
			this.barMenu.OptionsBar.AllowQuickCustomization = false;
			this.barMenu.OptionsBar.DrawDragBorder = false;
			this.barMenu.OptionsBar.UseWholeRow = true;
			this.barMenu.Text = "Main menu";
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 0);
			this.barDockControlBottom.Size = new System.Drawing.Size(925, 0);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Size = new System.Drawing.Size(925, 0);
			// The dock controls must be in the parent's Controls collection for the bars docked to
			// Bottom and Top to be shown.
			parentControl.Controls.Add(this.barDockControlBottom);
			parentControl.Controls.Add(this.barDockControlTop);
			((System.ComponentModel.ISupportInitialize)(this.barManagerStatus)).EndInit();
			// ResumeLayout(false) resumes layout without forcing an immediate pass; the parent
			// places the new dock controls on its next layout.
			parentControl.ResumeLayout(false);
		}

		public void Dispose()
		{
			if (components != null)
				components.Dispose();
		}
	}
}
