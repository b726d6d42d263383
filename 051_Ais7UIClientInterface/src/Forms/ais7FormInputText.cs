using System.Windows.Forms;

namespace Ais7UI.Forms
{
  /// <summary>
  /// Ввод одной строки текста: заголовок окна, подпись поля и начальное значение
  /// </summary>
  public class ais7FormInputText : DevExpress.XtraEditors.XtraForm
  {
    readonly TextBox text = new TextBox { Dock = DockStyle.Top };

    public ais7FormInputText(string caption, string label, string value = null)
    {
      Text = caption;
      StartPosition = FormStartPosition.CenterParent;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MinimizeBox = MaximizeBox = false;
      ClientSize = new System.Drawing.Size(400, 80);
      text.Text = value ?? "";
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
      var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
      var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
      buttons.Controls.AddRange(new Control[] { ok, cancel });
      Controls.Add(buttons);
      Controls.Add(text);
      Controls.Add(new Label { Text = label, Dock = DockStyle.Top });
      AcceptButton = ok;
      CancelButton = cancel;
    }

    /// <summary>
    /// Введенный текст
    /// </summary>
    public string Value { get => text.Text; set => text.Text = value; }
  }
}
