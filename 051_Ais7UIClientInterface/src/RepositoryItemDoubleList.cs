/*
 * Provides a DevExpress text editor whose value is a sequence of doubles, typed and shown as text
 * joined by a separator. The repository item holds the separator, the element limits and a numeric
 * display format, and it rebuilds a regular-expression input mask whenever the separator or a
 * limit changes. GetText turns a sequence into display text, and GetValue turns typed text back
 * into a double array. DoubleListEdit calls these two methods when it parses its value and when
 * Text is read or written. Both types register the editor under the name DoubleListEdit from their
 * static constructors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Utils;
using System.Reflection;
using System.IO;

namespace Ais7UI.ClientInterface
{
    /// <summary>
    /// Класс, описывающий редактор для вещественных списков.
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemDoubleList : RepositoryItemTextEdit
    {
        private string editMask;
        /// <summary>
        /// Registering here makes the editor known to the DevExpress registrator before the first
        /// instance or designer lookup of this item type.
        /// </summary>
        static RepositoryItemDoubleList()
        {
            RegisterCustomEdit();
        }

        private char valuesSeparator = ';';

        /// <summary>
        /// Zero means no upper limit; CreateMask and GetText apply the limit only when it is
        /// positive.
        /// </summary>
        private int maxElements = 0;
        private int minElements = 0;

        public RepositoryItemDoubleList(string Mask, char delim)
            : base()
        {
            // The mask type is set first so that the pattern written by the ValuesSeparator setter
            // below is read as a regular expression.
            this.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Mask.UseMaskAsDisplayFormat = true;
            // editMask is a numeric format string for double.ToString used in display, not the
            // input mask; the default constructor passes F3, which gives three decimals.
            this.editMask = Mask;
            ValuesSeparator = delim;
        }

        public RepositoryItemDoubleList()
            : this("F3",';')
        { }

        public override string EditorTypeName
        {
            get { return "DoubleListEdit"; }
        }

        public override string GetDisplayText(FormatInfo format, object editValue)
        {
            // Sequences are formatted by GetText; anything else, such as text not yet parsed,
            // falls back to the base formatting.
            if (editValue is IEnumerable<double>) return GetText(editValue as IEnumerable<double>, this.editMask);
            else return base.GetDisplayText(format, editValue);
        }

        public override bool ValidateOnEnterKey
        {
            get
            {
                return true;
            }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            base.Assign(item);
            
            // Only another RepositoryItemDoubleList supplies the separator, limits and format;
            // each setter here rebuilds the mask, and all of it runs between BeginUpdate and
            // EndUpdate.
            RepositoryItemDoubleList source = item as RepositoryItemDoubleList;;
            if (source != null)
            {
                ValuesSeparator = source.ValuesSeparator;
                MaxElements = source.MaxElements;
                MinElements = source.MinElements;
                editMask = source.editMask;
            }
            EndUpdate();
        }

        /// <summary>
        /// Разделитель между элементами
        /// </summary>
        public char ValuesSeparator
        {
            get
            {
                return valuesSeparator;
            }
            set
            {
                valuesSeparator = value;
                CreateMask();
            }
        }

        /// <summary>
        /// Создание регулярного выражения в зависимости от разделителя
        /// и значений минимального и максимального количества элементов .
        /// </summary>
        private void CreateMask()
        {
            // Without a limit the pattern accepts one number (optional minus, digits, optional
            // fraction after \R., which DevExpress regex masks read as the culture decimal
            // separator) followed by any number of separator-prefixed numbers.
            Mask.EditMask = String.Format("-?\\d+(\\R.\\d+)?([{0}]-?\\d+(\\R.\\d+)?)*", valuesSeparator);
            if (maxElements > 0)
            {
                Mask.ShowPlaceHolders = true;
                // With a limit, the repeat count covers the elements after the first, so both
                // bounds are reduced by one: MinElements 2 and MaxElements 4 give {1,3}, which
                // allows 2 to 4 numbers. A MinElements of 0 or 1 is clamped to 0. The braces are
                // doubled to escape them in String.Format.
                Mask.EditMask = String.Format("-?\\d+(\\R.\\d+)?([{0}]-?\\d+(\\R.\\d+)?){{{1},{2}}}", valuesSeparator, Math.Max(minElements - 1, 0), maxElements - 1);
            }

        }

        /// <summary>
        /// Максимально допустимое кол-во элементов. По умолчанию = 0 (не ограничен)
        /// </summary>
        public int MaxElements
        {
            get
            {
                return maxElements;
            }
            set
            {
                maxElements = value;
                CreateMask();
            }
        }

        /// <summary>
        /// Минимально допустимое кол-во элементов
        /// </summary>
        public int MinElements
        {
            get
            {
                return minElements;
            }
            set
            {
                minElements = value;
                CreateMask();
            }
        }

        /// <summary>
        /// Получение строкового представления списка с разделителями
        /// </summary>
        /// <param name="value">Исходная последовательность</param>
        /// <param name="mask">Маска отображения вещественного числа</param>
        internal string GetText(IEnumerable<double> value, string mask)
        {
            string buf = "";
            // Each number is written with the given format, followed by the separator and a space:
            // 1.5 and 2 with F3 and ';' give "1.500; 2.000; " in a culture that uses a decimal
            // point.
            foreach (double d in value)
                buf += String.Format("{0}{1} ", d.ToString(mask), valuesSeparator);
            // When a limit is set and the list is shorter, empty slots of separator plus space are
            // appended: one value with MaxElements 3 adds two slots, giving "1.000; ; ; ".
            if (value.Count() < maxElements && maxElements > 0)
            {
                //если список не заполняет поля до конца
                for (int i = 0; i < maxElements - value.Count(); i++)
                {
                    buf += String.Format("{0} ", valuesSeparator);
                }
            }
            // Cutting the last two characters drops the final separator and space, so the example
            // becomes "1.000; ; ". An empty sequence with no limit yields an empty string.
            return buf.Length > 0 ? buf.Substring(0, buf.Length - 2) : "";
        }

        /// <summary>
        /// Получение списка вещественных
        /// </summary>
        /// <param name="value">исходная строка со значениями, разделенными
        /// символом-разделителем</param>
        internal IEnumerable<double> GetValue(string value)
        {
            // Null or empty text becomes an empty array rather than null.
            if (string.IsNullOrEmpty(value)) return new double[] { };

            // All spaces, including those that GetText puts after separators, are removed before
            // splitting.
            while (value.IndexOf(" ") != -1)
            {
                value = value.Replace(" ", "");
            }
            // RemoveEmptyEntries drops the empty slots that GetText pads with, so "1.5;;" yields
            // one element.
            string[] buf = value.Split(new char[] { ValuesSeparator }, StringSplitOptions.RemoveEmptyEntries);
            double[] result = new double[buf.Length];
            double buf_d;

            for (int i = 0; i < buf.Length; i++)
            {
                // A piece that fails to parse becomes NaN instead of failing the whole list;
                // parsing uses the current culture, as GetText does.
                result[i] = double.TryParse(buf[i], out buf_d) ? buf_d : Double.NaN;
            }
            return result;
        }

        public static void RegisterCustomEdit()
        {
            Image image = null;

            // The toolbox image is optional; without the resource it stays null.
            Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp");
            if (str != null)
                image = (Bitmap)Image.FromStream(str);

            // Links the name DoubleListEdit to the control, this repository item and the standard
            // text view info and painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("DoubleListEdit",
                typeof(DoubleListEdit), typeof(RepositoryItemDoubleList),
                typeof(TextEditViewInfo), new TextEditPainter(), true, image));
        }
    }

    /// <summary>
    /// Класс, описывающий элемент для редактирования полей,
    /// содержащих вещественные списки
    /// </summary>
    public class DoubleListEdit : DevExpress.XtraEditors.TextEdit
    {
        static DoubleListEdit()
        {
            // The same registration runs from the control side, so it happens whichever of the two
            // types is used first.
            RepositoryItemDoubleList.RegisterCustomEdit();
        }

        public DoubleListEdit()
            : base()
        { }

        public override string EditorTypeName
        {
            get { return "DoubleListEdit"; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemDoubleList Properties
        {
            // The cast yields null when the base properties are of another repository type.
            get { return base.Properties as RepositoryItemDoubleList; }
        }

        protected override void ParseEditorValue()
        {
            base.ParseEditorValue();
            // After the base parse, the held value's text is converted by GetValue; a null value
            // becomes an empty array.
            EditValue = Properties.GetValue((EditValue)?.ToString());
        }

        public override string Text
        {
            get
            {
                // A parsed value is always shown with F3 here, regardless of the repository item's
                // own format.
                return EditValue != null && EditValue is IEnumerable<double> ?
                    Properties.GetText(EditValue as IEnumerable<double>, @"F3") :
                    base.Text;
            }
            set
            {
                base.Text = value;
                // Setting Text also sets EditValue to the parsed sequence, so the two stay in
                // step.
                EditValue = Properties.GetValue(value);
            }
        }
    }

    /// <summary>
    /// Класс, описывающий редактор для дробных значений
    /// </summary>
    public class RepositoryItemDouble : DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit
    {
        public RepositoryItemDouble()
            : base()
        {
            // A fixed two-decimal mask, used for display as well as input.
            Mask.EditMask = @"F2";
            Mask.UseMaskAsDisplayFormat = true;
        }
    }
}
