/*
 * Dialog that collects the details sent with an export to the central server. The constructor
 * fills the name and e-mail from the portal user profile and locks them. The OK handler validates
 * the required rows and the attached document before closing with DialogResult.OK. Contacts then
 * builds the request, with its comment text taken from the Comments property. The document row is
 * filled through a file-open dialog on its button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraWizard;
using AisConfig;
using AisLog;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7ImportExportCore;
using Ais7Admin;
using Ais7Sequrity;
using Ais7UserConfig;
using Ais7IssoManagement.Requests;
using DevExpress.XtraVerticalGrid.Rows;

namespace Ais7ClientModuleImportExport.Forms
{
  public partial class ais7FormStartExportToServer : ais7ClientModuleForm
  {
    /// <summary>
    /// Portal user id read once in the constructor and reused by Contacts.
    /// </summary>
    int userID;
    /// <summary>
    /// Single request object; each Contacts call overwrites its fields and returns the same
    /// instance.
    /// </summary>
    ais7RemoteExport request = new ais7RemoteExport();

    public ais7FormStartExportToServer()
    {
      InitializeComponent();

      // The settings value is unboxed straight to int, so it must be stored as an int.
      userID = (int)aisAppCoordinator.Instance.GetModule<ais7UserSettingsModule>().Settings[ais7UserSettings.Param.PortalUserId];
      Ais7PortalIntegration.ais7PortalUserInfo user = aisAppCoordinator.Instance.GetModule<Ais7PortalIntegration.IaisPortalIntegration>().PortalUserInfo(userID, Ais7PortalIntegration.UserSource.Portal);

      rowName.Properties.Value = user.Name;
      rowName.Properties.ReadOnly = true;
      rowName.Appearance.BackColor = System.Drawing.Color.LightGray;

      rowEMail.Properties.Value = user.Email;
      rowEMail.Properties.ReadOnly = true;
      rowEMail.Appearance.BackColor = System.Drawing.Color.LightGray;

      // These masks from ais7Request replace the ones set in InitializeComponent.
      repositoryItemTextEditName.Mask.EditMask = ais7Request.PersonMask;
      repositoryItemTextEditEMail.Mask.EditMask = ais7Request.PersonEmailMask;
      repositoryItemTextEditPhone.Mask.EditMask = ais7Request.PersonPhoneMask;
    }

    /// <summary>
    /// Комментарий к экспорту.
    /// </summary>
    internal string Comments
    {
      get
      {
        // Only rows with a value contribute, in the fixed order lot, contract, step, extra notes;
        // for example lot "3 ", contract "A-1" and step 2 give "Лот №3, Договор A-1, Этап №2".
        List<string> items = new List<string>();
        if (rowItem.Properties.Value != null)
          items.Add($"Лот №{rowItem.Properties.Value.ToString().Trim()}");
        if (rowContract.Properties.Value != null)
          items.Add($"Договор {rowContract.Properties.Value.ToString().Trim()}");
        if (rowStep.Properties.Value != null)
          items.Add($"Этап №{rowStep.Properties.Value.ToString().Trim()}");
        if (rowAddons.Properties.Value != null)
          items.Add($"{rowAddons.Properties.Value.ToString().Trim()}");

        return string.Join(", ", items.ToArray());
      }
    }

    /// <summary>
    /// Контактные данные.
    /// </summary>
    internal ais7RemoteExport Contacts()
    {
      request.UserId = userID;
      request.Comments = Comments;
      request.DatabaseId = aisAppCoordinator.Instance.DatabaseId;
      // Requires a chosen document, which the OK handler checks; with no value ToString would fail
      // on null.
      request.DocumentFileName = rowDocument.Properties.Value.ToString();
      // File bytes are loaded only when the request deems the path valid; otherwise Document keeps
      // whatever the reused request held before.
      if (request.DocumentFileValid)
        request.Document = File.ReadAllBytes(request.DocumentFileName);
      return request;
    }

    private void simpleButtonOk_Click(object sender, EventArgs e)
    {
      // Required rows are checked in the order name, contract, step, document, and only the first
      // missing one is reported.
      if (string.IsNullOrEmpty((string)rowName.Properties.Value))
      {
        MessageBox.Show($"Значение \"{rowName.Properties.Caption}\" не указано. Выполнение экспорта невозможно", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else if (string.IsNullOrEmpty((string)rowContract.Properties.Value))
      {
        MessageBox.Show($"Значение \"{rowContract.Properties.Caption}\" не указано. Выполнение экспорта невозможно", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else if (rowStep.Properties.Value == null)
      {
        MessageBox.Show($"Значение \"{rowStep.Properties.Caption}\" не указано. Выполнение экспорта невозможно", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else if (rowDocument.Properties.Value == null)
      {
        MessageBox.Show($"Значение \"{rowDocument.Properties.Caption}\" не указано. Выполнение экспорта невозможно", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        try
        {
          // The file is opened only to read its length and is closed at once; a 5242880-byte file
          // shows as 5.00 MB in the message below.
          using (var fs = new FileStream(rowDocument.Properties.Value.ToString(), FileMode.Open, FileAccess.Read))
          {
            if (fs.Length > ais7Request.MaxDocSize)
            {
              MessageBox.Show($"Размер сопроводительного письма ({fs.Length / 1024.0 / 1024.0:F2}Мб) превышает допустимый ({ais7Request.MaxDocSize / 1024.0 / 1024.0:F2}Мб)." +
                                $" Выполнение экспорта невозможно", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              return;
            }
          }
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
          // Locking or permission failures end here and leave the form open.
          MessageBox.Show("Файл сопроводительного письма не может быть открыт поскольку возможно используется другим приложением. Выполнение экспорта невозможно",
                          this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return;
        }

        // The lot number is optional: an empty value only asks for confirmation, and No leaves the
        // dialog open.
        if (string.IsNullOrEmpty((string)rowItem.Properties.Value))
        {
          if (MessageBox.Show($"Значение \"{rowItem.Properties.Caption}\" не указано. Продолжить выполнение экспорта сведений?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            return;
        }
        aisConfigPerson pcfg = AisConfig.aisConfigPerson.LoadConfig();
        pcfg.PersonEmail = rowEMail.Properties.Value.ToString();
        // The result is set before Close so a ShowDialog caller gets OK; the confirmation message
        // appears after the form has closed.
        DialogResult = DialogResult.OK;
        this.Close();
        MessageBox.Show($"Задание на экспорт данных на центральный сервер принято. Информация о движении заявки будет направлена по электронной почте на указанный Вами адрес ({pcfg.PersonEmail})",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    private void simpleButtonCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void repositoryItemButtonEditDoc_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
      var fileOpenDialog = new System.Windows.Forms.OpenFileDialog();
      fileOpenDialog.Filter = "Все файлы|*.*";
      if (fileOpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        // Stores the chosen path on the focused row, which is the document row while its button is
        // in use, and sets the editor text so the grid shows it at once; cancelling the dialog
        // changes nothing.
        vGridControl1.FocusedRow.Properties.Value = fileOpenDialog.FileName;
        (sender as ButtonEdit).Text = fileOpenDialog.FileName;
      }
    }
  }
}
