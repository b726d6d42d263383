using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraWaitForm;

namespace AisModuleCoreUI
{
    /// <summary>
    /// Форма ожидания главного окна (показывает SSManager): заголовок, описание с ходом выполнения, кнопка отмены
    /// </summary>
    public class aisWaitFormInt : WaitForm
    {
        public enum WaitFormCommand { SetMaxValue, HideCancelButton, IncProgress, SetProgress }

        /// <summary>
        /// Пользователь прервал длительную операцию кнопкой "Отмена"
        /// </summary>
        public static bool WaitFormTerminated;

        private ProgressPanel progressPanel1 = new ProgressPanel { Dock = DockStyle.Fill, Padding = new Padding(10, 14, 10, 0), CaptionToDescriptionDistance = 5 };
        private DevExpress.XtraEditors.SimpleButton buttonCancel = new DevExpress.XtraEditors.SimpleButton { Text = "Отмена", Size = new Size(107, 28) };
        private int maxValue = -1;
        private int cProgress = 0;
        private string text = "";

        private string printProgress { get => maxValue == -1 ? cProgress.ToString() : (100 * 1.0 / maxValue * cProgress).ToString("F0"); }

        public aisWaitFormInt()
        {
            ClientSize = new Size(544, 132);
            progressPanel1.AppearanceCaption.Font = new Font("Microsoft Sans Serif", 12F);
            progressPanel1.AppearanceCaption.Options.UseFont = true;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 43 };
            buttonCancel.Location = new Point(424, 5);
            buttons.Controls.Add(buttonCancel);
            Controls.Add(progressPanel1);
            Controls.Add(buttons);
            buttonCancel.Click += (s, e) =>
            {
                buttonCancel.Enabled = false;
                WaitFormTerminated = true;
            };
        }

        public override void SetCaption(string caption) => progressPanel1.Caption = caption;

        public override void SetDescription(string description)
        {
            text = description;
            SetProgress(cProgress);
        }

        private void SetProgress(int value)
        {
            cProgress = value;
            progressPanel1.Description = string.Format(text, printProgress);
        }

        public override void ProcessCommand(Enum cmd, object arg)
        {
            switch ((WaitFormCommand)cmd)
            {
                case WaitFormCommand.SetMaxValue: maxValue = (int)arg; SetProgress(cProgress); break;
                case WaitFormCommand.HideCancelButton: buttonCancel.Enabled = buttonCancel.Visible = false; break;
                case WaitFormCommand.IncProgress: SetProgress(cProgress + (int)arg); break;
                case WaitFormCommand.SetProgress: SetProgress((int)arg); break;
            }
        }
    }
}
