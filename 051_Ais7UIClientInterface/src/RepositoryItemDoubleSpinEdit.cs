/*
 * Provides a spin editor that draws a fixed base value in front of the edited number for
 * comparison, and that lets a subscriber transform each value assigned to the editor.
 * RepositoryItemDoubleSpinEdit holds the base value, a Graphics used to measure its text, and the
 * ProcessValue event, and it registers DoubleSpinEdit with a custom view info and painter.
 * DoubleSpinEditViewInfo shifts the content rectangle right by the measured width, and
 * DoubleSpinEditPainter draws the base text into that gap before the normal text. DoubleSpinEdit
 * routes every EditValue assignment through doProcessValue of the item that created it.
 */
using System;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using System.Runtime.CompilerServices;

namespace Ais7UI.ClientInterface
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemDoubleSpinEdit : RepositoryItemSpinEdit
    {
        /// <summary>
        /// Вычисление значения перед выводом на экран
        /// </summary>
        /// <param name="source">Реальное значение поля, без обработки</param>
        public double doProcessValue(double source)
        {
            // Proceed starts false, so with no handler, or with a handler that leaves it unset,
            // the input comes back unchanged; a handler must set both OutputValue and Proceed to
            // replace the value.
            ProcessValueArgs e = new ProcessValueArgs() { InputValue = source};
            if (ProcessValue != null)
                ProcessValue(this, e);
            return e.Proceed ? e.OutputValue : e.InputValue;
        }

        /// <summary>
        /// Адрес внешнего графического объекта для определения размера текста при выводе
        /// </summary>
        private Graphics controlGr;

        /// <summary>
        /// The result is the width of the base text in the current font plus 2 pixels; with no
        /// measuring Graphics (the parameterless constructor, with nothing assigned) a fixed 100
        /// pixels is reserved.
        /// </summary>
        internal int GetDeltaX { get {
                return controlGr != null ?
                       ((int)controlGr.MeasureString(BaseValueS, Appearance.Font).Width+2) : 100; } }
        /// <summary>
        /// A change raises OnPropertiesChanged; assigning the current value does nothing.
        /// </summary>
        public bool UseDefaultMode { get { return this.useDefaultMode; } set { if (this.useDefaultMode != value) { this.useDefaultMode = value; OnPropertiesChanged(); } } }

        public double BaseValue { get; set; }
        public const string CustomEditName = "DoubleSpinEdit";

        private bool useDefaultMode;

        /// <summary>
        /// Gives the format for the base value. It is the mask's own format, with D mapped to F0
        /// because D is not a valid format for doubles; with no mask it is F2 for float values and
        /// F0 otherwise.
        /// </summary>
        private string editMask { get
            {
                return this.Mask.EditMask != "" ?
                    (this.Mask.EditMask == "D" ? "F0" : this.Mask.EditMask) :
                    (this.IsFloatValue ? "F2" : "F0");
            } }

        public string BaseValueS
        {
            get
            {
                // The format is built as a composite string, so mask F2 and base 12.5 give "12.50
                // / ". NaN, the default when no base value is given, shows a placeholder label
                // instead.
                string f = "{0:" + editMask + "} / ";
                return double.IsNaN(BaseValue) ? "[отсутствует] / " : String.Format(f, BaseValue);
            }
        }

        static RepositoryItemDoubleSpinEdit()
        {
            RegisterCustomEdit();
        }

        public RepositoryItemDoubleSpinEdit(Control control, double baseValue)
            : base()
        {
            useDefaultMode = true;
            // Spin buttons are removed and the text is left-aligned so that the base text and the
            // value read left to right.
            Buttons.Clear();
            Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            Appearance.Options.UseTextOptions = true;
            BaseValue = baseValue;
            // Reading Handle creates the control's window if it does not exist yet; the Graphics
            // is kept for later text measurement.
            controlGr= Graphics.FromHwnd(control.Handle);
        }

        public RepositoryItemDoubleSpinEdit()
            : base()
        {
            useDefaultMode = true;
            Buttons.Clear();
            Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            Appearance.Options.UseTextOptions = true;
            BaseValue = double.NaN;
        }

        public override string EditorTypeName
        {
            get { return CustomEditName; }
        }

        public static void RegisterCustomEdit()
        {
            Image image = null;
            try
            {
                // Any failure loading the optional toolbox image is swallowed, including a missing
                // resource, and the image stays null.
                image = (Bitmap)Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            // The custom view info and painter together reserve and fill the space for the base
            // text.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName,
                typeof(DoubleSpinEdit), typeof(RepositoryItemDoubleSpinEdit),
                typeof(DoubleSpinEditViewInfo), new DoubleSpinEditPainter(), true, image));
        }

        public override BaseEdit CreateEditor()
        {
            // The item attaches itself to the control it creates so that EditValue assignments run
            // through its ProcessValue handlers; a control created another way has no
            // RepositoryItem and keeps values unchanged.
            var result = base.CreateEditor();
            if (result is DoubleSpinEdit)
                (result as DoubleSpinEdit).RepositoryItem = this;
            return result;
        }
        /// <summary>
        /// Синхронизация свойств объекта
        /// </summary>
        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                var source = item as RepositoryItemDoubleSpinEdit;
                // Returning here still runs EndUpdate in the finally block.
                if (source == null) return;
                this.useDefaultMode = source.UseDefaultMode;
                this.BaseValue = source.BaseValue;
                // The measuring Graphics reference is shared with the source item, so both measure
                // with the same object.
                this.controlGr = source.controlGr;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Параметр для передачи в функцию расчета значений
        /// </summary>
        public class ProcessValueArgs
        {
            public ProcessValueArgs()
            {
                Proceed = false;
            }
            /// <summary>
            /// Входное значение
            /// </summary>
            public double InputValue { get; set; }
            /// <summary>
            /// Выходное значение
            /// </summary>
            public double OutputValue { get; set; }
            /// <summary>
            /// Проводить пересчет?
            /// </summary>
            public bool Proceed { get; set; }
        }

        /// <summary>
        /// Метод расчета реальных значений
        /// </summary>
        public delegate void ProcessValueEventHandler(Object Sender, ProcessValueArgs args);
        /// <summary>
        /// Handlers run synchronously inside doProcessValue; with several subscribers they share
        /// one arguments object, so the last one to set OutputValue and Proceed decides.
        /// </summary>
        public event ProcessValueEventHandler ProcessValue;
    }

    /// <summary>
    /// Класс визуализации редактора для чисел с плавающей точкой
    /// </summary>
    public class DoubleSpinEditViewInfo : BaseSpinEditViewInfo
    {
        public DoubleSpinEditViewInfo(RepositoryItem item) : base(item) { }

        protected override void CalcContentRect(Rectangle bounds)
        {
            // Moving X right by GetDeltaX leaves a gap on the left for the base text; the width is
            // unchanged.
            base.CalcContentRect(new Rectangle(
                bounds.X + (this.Item as RepositoryItemDoubleSpinEdit).GetDeltaX, bounds.Y, bounds.Width, bounds.Height));
        }

        public string BaseViewS => (Item as RepositoryItemDoubleSpinEdit).BaseValueS;

        public int deltaX => (Item as RepositoryItemDoubleSpinEdit).GetDeltaX;
    }

    /// <summary>
    /// Стиль визуализатора для вывода реального значения
    /// </summary>
    public class DoubleSpinEditPainter : DevExpress.XtraEditors.Drawing.ButtonEditPainter
    {
        protected override void DrawString(ControlGraphicsInfoArgs info, Rectangle bounds, string text, AppearanceObject appearance)
        {
            // The base text is drawn at bounds.X minus the same delta, back in the gap, in black
            // with the editor font; the normal value text is then drawn at bounds.
            var bsd = (info.ViewInfo as DoubleSpinEditViewInfo).BaseViewS;
            if (bsd != "")
                info.Graphics.DrawString(bsd,
                       info.ViewInfo.Appearance.Font, System.Drawing.Brushes.Black,
                       new Point(bounds.X - (info.ViewInfo as DoubleSpinEditViewInfo).deltaX,
                       bounds.Y));
            base.DrawString(info, bounds, text, appearance);
        }
    }

    /// <summary>
    /// Собственно редактор для чисел с плавающей запятой. При редактировании
    /// выводится реальное значение свойства как основное + базовое для сравнения
    /// </summary>
    public class DoubleSpinEdit : DevExpress.XtraEditors.SpinEdit
    {
        /// <summary>
        /// Репозиторий для вычисления и вывода значений
        /// </summary>
        public RepositoryItemDoubleSpinEdit RepositoryItem { get; internal set; }

        public override object EditValue
        {
            get => base.EditValue;
            set => base.EditValue = RepositoryItem != null ?
                RepositoryItem.doProcessValue(Convert.ToDouble((value == DBNull.Value || value == null) ? 0 : value)) : value;
        }
    }
}
