/*
 * Builds a four-page wizard that loads every image row of one structure from the preset's source
 * table into selectable panels. It then collects a folder, date, description, colour mode and
 * delete flag, and exposes them through internal properties that the caller reads after the dialog
 * returns OK. The constructor does all the loading and wires the select-all, select-none and
 * invert buttons. Every path that changes the selection recomputes whether the photo page may
 * advance. The summary page is rebuilt each time it is shown, and Finish asks for confirmation
 * only when deletion is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ais7UI.Forms;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisKniga;
using AisModuleCoreUI;
using AisModuleCore;
using AisSysUtils;
using ZaldeVex;
using Ais7Sequrity;
using Ais7Utils;
using DevExpress.XtraEditors.Controls;
using System.Data;

namespace Ais7ClientModuleFoto
{
  public partial class ais7FormImageToKniga : ais7ClientModuleForm
  {
    #region Заголовки и описания полей параметров
    /// <summary>
    /// Always 1, whatever the form's state.
    /// </summary>
    internal int CKniga { get { return 1; } }
    /// <summary>
    /// EditValue holds the folder's n key (ValueMember), and Convert.ToInt32 turns a null EditValue
    /// into 0.
    /// </summary>
    internal int Folder { get { return System.Convert.ToInt32(comboBoxEditCKniga.EditValue); } }
    internal DateTime DKniga { get { return dateEditDataKn.DateTime; } }
    internal String Descr { get { return memoEditDescrip.Text; } }
    internal Boolean DeleteSourceItems { get { return checkEditDelPhoto.Checked; } }
    /// <summary>
    /// Falls back to BlackWhite when no aisListItem is selected. This is always the case when the
    /// colour combo is hidden for tables other than I_SXEMA.
    /// </summary>
    internal zaldeVex.ImageViewType viewType { get { return comboBoxEditColor.SelectedItem is aisListItem<zaldeVex.ImageViewType> ? (comboBoxEditColor.SelectedItem as aisListItem<zaldeVex.ImageViewType>).Id : zaldeVex.ImageViewType.BlackWhite; } }
    #endregion

    private aisKnigaItems kItems = new aisKnigaItems();
    private modulePreset cPreset = null;
    private int cIsso = -1;

    internal ais7FormImageToKniga(int cIsso, modulePreset preset)
      : base()
    {
      this.cIsso = cIsso;
      this.cPreset = preset;
      // Set before anything else, so any close other than a confirmed Finish reports Cancel.
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

      InitializeComponent();

      // Only I_SXEMA offers a colour choice, with BlackWhite preselected as item 0.
      if (preset.SourceTable == "I_SXEMA")
      {
        comboBoxEditColor.Properties.Items.Add(new aisListItem<zaldeVex.ImageViewType>(zaldeVex.ImageViewType.BlackWhite));
        comboBoxEditColor.Properties.Items.Add(new aisListItem<zaldeVex.ImageViewType>(zaldeVex.ImageViewType.Colored));
        comboBoxEditColor.EditValue = comboBoxEditColor.Properties.Items[0];
      }
      else
      {
        comboBoxEditColor.Visible = false;
        labelColor.Visible = false;
      }


      wizardPagePhoto.Text = preset.ModuleName;

      IaisDatabase i = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
      using (var u = aisProgressPanel.StartWait())
      {
        u.SetText("Загрузка " + (preset.View == ais7FotoView.Photo ? "фотографий ИССО" : "чертежей ИССО") + "...");
        // ordering uses ORD and falls back to N when ORD is null, so rows sort by state first and
        // then by that order.
        using (DataTable data = i.ExecSQLReader("select n, " + preset.TitrColumn + ", " + preset.DateColumn + ", " + preset.DataColumn + ", "
                + "coalesce(ORD, N) as ordering, state, false as enabled from " + preset.SourceTable + " "
                + String.Format("where {0}.C_ISSO = {1} order by state, ordering", preset.SourceTable, cIsso)))
        {
          // With no rows the photo page is hidden, leaving nothing to select.
          if (data.Rows.Count == 0) wizardPagePhoto.Visible = false;
          foreach (DataRow r in data.Rows)
          {
            ais7ImagePanel imagePanelChild = new ais7ImagePanel(r, true, preset.DataColumn, preset.DateColumn, preset.TitrColumn);
            imagePanelChild.ItemCursor = Cursors.Hand;
            ais7ImagePanel tmp = imagePanelChild;
            // A null state counts as not archived.
            tmp.IsArchive = r["state"] != System.DBNull.Value && Convert.ToBoolean(r["state"]);
            tmp.Titr = r[preset.TitrColumn].ToString();
            tmp.Selected = false;
            tmp.ArchivePictureLocation = aisFotoItem.ArchiveLocation.TopRight;
            tmp.Visible = true;
            // Every toggle re-evaluates Next, so the page cannot advance with zero panels
            // selected.
            tmp.SelectedChanged += (s, e) => wizardPagePhoto.AllowNext = Selected.Count() > 0 ;
            flowLayoutPanelPhoto.Controls.Add(tmp);
          }
        }
      }

      var li = aisAppCoordinator.Instance.GetModule<IaisSequrity>();
      var kTable = li.DbTableInfo("i_kniga");

      label4.Text = kTable.Columns["data_kn"].Caption;
      label5.Text = kTable.Columns["descrip"].Caption;

      // Folders are loaded for this structure before they are bound as the lookup's tree data
      // source.
      kItems.Load(cIsso);
      comboBoxEditCKniga.Properties.DataSource = kItems.Folders;

      dateEditDataKn.EditValue = DateTime.Today;

      memoEditDescrip.Text = preset.ModuleName + " (____г.)";

      peSelectAllPhoto.Click += (s, e) =>
      {
        foreach (ais7ImagePanel fPanelPhoto in flowLayoutPanelPhoto.Controls.OfType<ais7ImagePanel>())
        {
          fPanelPhoto.Selected = true;
        }
        wizardPagePhoto.AllowNext = Selected.Count() > 0;
      };
      peSelectNonePhoto.Click += (s, e) =>
      {
        foreach (ais7ImagePanel fPanelPhoto in flowLayoutPanelPhoto.Controls.OfType<ais7ImagePanel>())
        {
          fPanelPhoto.Selected = false;
        }
        wizardPagePhoto.AllowNext = Selected.Count() > 0;
      };
      peSelectInvertPhoto.Click += (s, e) =>
      {
        foreach (ais7ImagePanel fPanelPhoto in flowLayoutPanelPhoto.Controls.OfType<ais7ImagePanel>())
        {
          fPanelPhoto.Selected = !fPanelPhoto.Selected;
        }
        wizardPagePhoto.AllowNext = Selected.Count() > 0;
      };
    }

    public IEnumerable<Int16> Selected
    {
      get
      {
        // Re-read from the panels on every access and returned in display order, which is the
        // query order.
        return flowLayoutPanelPhoto.Controls.OfType<ais7ImagePanel>().Where(i => i.Selected == true).ToList().ConvertAll<Int16>(i => i.Id);
      }
    }

    private String makePath(aisKnigaFolderItem row)
    {
      String ret = row.name;
      // Walks parent links up to a root, where parent is 0 or less. For example, folder B with
      // parent 3, whose row is root A, gives "A \B". Every parent n must exist in Folders for
      // First to find it.
      return (row.parent > 0) ? makePath(kItems.Folders.First(i => i.n == row.parent)) + " \\" + ret : ret;
    }

    private void wizardControl1_SelectedPageChanged(object sender, DevExpress.XtraWizard.WizardPageChangedEventArgs e)
    {
      if (e.Page == completionWizardPage1)
      {
        aisKnigaFolderItem row = (aisKnigaFolderItem)comboBoxEditCKniga.GetSelectedDataRow();
        // No selected folder is shown as the root.
        string f = row == null ? "корневая" : makePath(row);
        // Rebuilt on every visit, so edits made after going Back appear in the summary.
        memoEditSummary.Text = "Все готово для формирования записи в группе параметров \"Книга ИССО\". "
          + "Будет сформирована запись со следующими параметрами.\r\n"
          + String.Format("- Количество выбранных изображений: {0}\r\n", Selected?.Count())
          + "- " + label3.Text + ": " + f + "\r\n"
          + "- " + label4.Text + ": " + dateEditDataKn.DateTime.ToShortDateString() + "\r\n"
          + "- " + label5.Text + ": " + memoEditDescrip.Text + "\r\n"
          + (DeleteSourceItems ? "\r\nВнимание! Выбранные изображения будут удалены из группы параметров \"" + cPreset.ModuleName + "\"" : "")
          ;
      }
      if (e.Page == wizardPagePhoto)
      {
        // Re-checked on entry so that returning with Back reflects the current selection.
        e.Page.AllowNext = Selected.Count() > 0;
      }
    }

    private void wizardControl1_FinishClick(object sender, CancelEventArgs e)
    {
      DialogResult result = DialogResult.Yes;
      if (DeleteSourceItems)
      {
        result = MessageBox.Show("Внимание! Выбранные изображения будут удалены из группы параметров \"" + cPreset.ModuleName + "\". Продолжить?",
                               cPreset.ModuleName, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
      }
      // Answering No cancels Finish and keeps the wizard open. Otherwise OK is set so the caller
      // proceeds with the transfer.
      e.Cancel = result == DialogResult.No;
      if (!e.Cancel) this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void comboBoxEditCKniga_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
      switch (e.Button.Kind)
      {
        case DevExpress.XtraEditors.Controls.ButtonPredefines.Plus:
          using (ais7FormInputText box = new ais7FormInputText("Новая папка", "Введите название новой папки", null))
          if (box.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
          {
            // The data source is detached while the folder is added and saved, then rebound so the
            // tree shows the new row.
            comboBoxEditCKniga.Properties.DataSource = null;
            // The new folder goes under the currently selected folder, or under 0 when nothing is
            // selected.
            var row = kItems.AddFolder(cIsso, this.Folder);
            row.name = box.Value;
            kItems.Save();
            comboBoxEditCKniga.Properties.DataSource = kItems.Folders;
            // Selects the new folder by its n key, matching ValueMember.
            comboBoxEditCKniga.EditValue = row.n;
          }
          break;
      }
    }
  }
}
