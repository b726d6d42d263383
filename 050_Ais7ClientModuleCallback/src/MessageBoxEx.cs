using System.Drawing;
using System.Windows.Forms;

namespace Ais7ClientModuleCallback
{
    /// <summary>
    /// Окно сообщения, которое само закрывается по истечении времени с результатом кнопки по умолчанию
    /// </summary>
    public static class MessageBoxEx
    {
        // подписи кнопок по значению DialogResult (None, OK, Cancel, Abort, Retry, Ignore, Yes, No)
        static readonly string[] captions = { "", "ОК", "Отмена", "Прервать", "Повторить", "Пропустить", "Да", "Нет" };

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, int timeout)
        {
            DialogResult[] results;
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                default: results = new[] { DialogResult.OK }; break;
            }
            int defIndex = System.Math.Min(results.Length - 1, defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0);
            Icon sysIcon = icon == MessageBoxIcon.Error ? SystemIcons.Error : icon == MessageBoxIcon.Question ? SystemIcons.Question :
                icon == MessageBoxIcon.Warning ? SystemIcons.Warning : icon == MessageBoxIcon.Information ? SystemIcons.Information : null;

            using (var form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, TopMost = true, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(10) })
            using (var timer = new Timer { Interval = timeout })
            {
                var table = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
                if (sysIcon != null)
                    table.Controls.Add(new PictureBox { Image = sysIcon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
                table.Controls.Add(new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(10, 3, 3, 10) }, 1, 0);
                var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    var button = new Button { Text = captions[(int)results[i]], DialogResult = results[i] };
                    panel.Controls.Add(button);
                    if (i == defIndex)
                        form.AcceptButton = button;
                }
                table.Controls.Add(panel, 0, 1);
                table.SetColumnSpan(panel, 2);
                form.Controls.Add(table);

                // время вышло - ответ кнопкой по умолчанию
                timer.Tick += (s, e) => form.DialogResult = results[defIndex];
                form.Shown += (s, e) => timer.Start();
                return form.ShowDialog();
            }
        }
    }
}
