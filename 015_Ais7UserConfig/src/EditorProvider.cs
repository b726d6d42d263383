/*
 * Base for setting editors: subclasses return a DevExpress repository item from GetEditor, can
 * build an enum lookup list with getList, and call invokeValueChanged to raise ValueChanged on
 * user edits.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Ais7UserConfig
{
    /// <summary>
    /// Класс генератора редактора значения настройки, соответствующего её типу
    /// </summary>
    public abstract class EditorProvider
    {
        /// <summary>
        /// Вернуть редактор для значения
        /// </summary>
        public abstract RepositoryItem GetEditor();

        /// <summary>
        /// Событие возникает, когда пользователь изменяет значение переменной
        /// </summary>
        public event EventHandler ValueChanged;

        protected class IItem
        {
            public int id { get; set; }

            public string name { get; set; }
        }

        protected class LItem
        {
            public Enum id { get; set; }
            /// <summary>
            /// Display text is computed on each read by passing id to GetEnumDescription.
            /// </summary>
            public string name { get { return AisSysUtils.aisEnum.GetEnumDescription(id); } }
        }

        protected class BItem
        {
            public bool id { get; set; }
            public string name { get { return id ? "да" : "нет"; } }
        }

        /// <summary>
        /// Raises ValueChanged only when a handler is subscribed, passing the caller's sender on
        /// unchanged.
        /// </summary>
        protected void invokeValueChanged(object sender)
        {
            if (ValueChanged != null)
                ValueChanged(sender, new EventArgs());
        }

        protected RepositoryItem getList(Enum[] items)
        {
            RepositoryItemLookUpEdit efm = new RepositoryItemLookUpEdit();
            var _efm = new System.Collections.Generic.List<LItem>();
            foreach (var item in items)
                _efm.Add(new LItem { id = item });
            efm.DataSource = _efm;
            // The editor's value is the Enum held in id while the list shows name; these strings
            // must match LItem's property names because binding is by name.
            efm.ValueMember = "id";
            efm.DisplayMember = "name";
            // Only the name column is shown; an empty items array gives an empty list.
            efm.Columns.Add(new LookUpColumnInfo("name") { Caption = "Значение" });

            return efm;
        }
    }
}
