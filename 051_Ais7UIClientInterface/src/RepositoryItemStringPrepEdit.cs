/*
 * Provides a text editor for names that trims its value and, on validation, offers to lower-case
 * the first letter. RepositoryItemNamePrepEdit carries an aisFieldName, passes it to each
 * NamePrepEdit it creates, and registers the pair under NamePrepEdit. NamePrepEdit.DoValidate runs
 * checkValue before the base validation. checkValue asks the user in a message box titled with the
 * field's enum description, and it remembers the last text it asked about so the same text is not
 * questioned again.
 */
using System;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using AisUICore;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using DevExpress.Utils;
using AisSysUtils;

namespace Ais7UI.ClientInterface
{
    [UserRepositoryItem("RegisterCustomEdit")]
    public class RepositoryItemNamePrepEdit : RepositoryItemTextEdit
    {
        public aisFieldName FieldName { get; set; }

        public const string CustomEditName = "NamePrepEdit";

        static RepositoryItemNamePrepEdit()
        {
            RegisterCustomEdit();
        }

        /// <summary>
        /// Without an argument the field defaults to IssoName.
        /// </summary>
        public RepositoryItemNamePrepEdit() : this(aisFieldName.IssoName) { }

        public RepositoryItemNamePrepEdit(aisFieldName fName) : base()
        {
            FieldName = fName;
            this.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
            this.Appearance.Options.UseTextOptions = true;
        }

        public override string EditorTypeName
        {
            get { return CustomEditName; }
        }

        /// <summary>
        /// Создание объекта редактирования
        /// </summary>
        public override BaseEdit CreateEditor() => new NamePrepEdit() { FieldName= FieldName };

        public static void RegisterCustomEdit()
        {
            Image image = null;
            try
            {
                // Any failure loading the optional toolbox image is swallowed, and the image stays
                // null.
                image = (Bitmap)Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().
                    GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
            }
            catch { }
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName,
                typeof(NamePrepEdit), typeof(RepositoryItemNamePrepEdit),
                typeof(TextEditViewInfo), new TextEditPainter(), true, image));
        }
    }

    public class NamePrepEdit : DevExpress.XtraEditors.TextEdit
    {
        /// <summary>
        /// CreateEditor sets this value; a control created another way keeps IssoName.
        /// </summary>
        internal aisFieldName FieldName { get; set; } = aisFieldName.IssoName;
        /// <summary>
        /// Holds the last value the user was asked about; it is null until the first prompt.
        /// </summary>
        private string validatedValue = null;

        public NamePrepEdit() : base()
        { }

        public override object EditValue
        {
            // Reading and writing both trim surrounding whitespace; null stays null.
            get => base.EditValue?.ToString().Trim(); 
            set => base.EditValue = value != null ? value.ToString().Trim() : null;
        }

        protected bool checkValue()
        {
            // The check is skipped when there is no value, or when the current text equals the one
            // already asked about.
            if (this.EditValue != null && (validatedValue == null || validatedValue != this.EditValue.ToString()))
            {
               
                var newStr = "";
                string curValue = this.EditValue.ToString();

                if (!string.IsNullOrEmpty(curValue))
                {
                    //проверяем первый символ на пропись
                    if (curValue.Substring(0, 1).ToLower() != (curValue.Substring(0, 1)))
                    {
                        // This runs only when the first character changes under ToLower, so Bridge
                        // becomes bridge.
                        newStr = curValue.Substring(0, 1).ToLower() + curValue.Substring(1);

                        var paramName = aisEnum.GetEnumDescription(FieldName);
                        var msg = paramName + " как правило, начинанается с прописной буквы: \"" +
                            newStr + "\". Внести изменения (ответ Да) или оставить как есть (ответ Нет)?";

                        // The question is modal; Yes stores the lower-cased text, and any other
                        // answer keeps the text as it is.
                        var answ = MessageBox.Show(msg, paramName,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        switch (answ)
                        {
                            case DialogResult.Yes:
                                EditValue = newStr;
                                break;
                            default:
                                break;
                        }
                        // The final value is recorded whether it changed or not, so validating the
                        // same text again does not repeat the prompt.
                        validatedValue = this.EditValue?.ToString();
                    }
                }
            }
            // The result is always true, so the prompt never blocks validation; the base
            // DoValidate decides.
            return true;
        }

        public override bool DoValidate()
        {
            checkValue();
            // checkValue runs first, so a Yes answer is already in EditValue when the base
            // validation runs.
            return base.DoValidate();
        }
    }
}
