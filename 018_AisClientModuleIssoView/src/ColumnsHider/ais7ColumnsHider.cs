using AisClientModuleIssoView.ais7GridControl;
using AisClientModuleIssoView.ais7GridControl.Editors;
using AisDatabaseCore;
using AisIssoEnum;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace AisClientModuleIssoView.ColumnsHider
{
    /// <summary>
    /// Блокировщик редактирования/видимости<br/>
    /// колонок для свойства
    /// </summary>
    public class ais7ColumnsHider
    {
        /// <summary>
        /// Объект-переключатель показа/блокировки
        /// </summary>
        ais7ColumnsHiderSwitcher switcher = null;
        /// <summary>
        /// Реальная сетка
        /// </summary>
        ais7VGridControl grid = null;

        /// <summary>
        /// When set, cells the parent already locks are left to the parent, so this hider neither
        /// swaps their editor nor repaints them.
        /// </summary>
        ais7ColumnsHider parentHider = null;

        /// <summary>
        /// The switcher class must derive from ais7ColumnsHiderSwitcher and have a parameterless
        /// constructor, otherwise the cast or Activator call throws here and the grid gets no
        /// handlers.
        /// </summary>
        public ais7ColumnsHider(Type switcherClass,ais7VGridControl grid)
        {
            this.grid = grid;

            switcher = (ais7ColumnsHiderSwitcher)Activator.CreateInstance(switcherClass);

            switcher.Init(grid);

            // The confirm-and-clear check has to run before the value is committed, because the
            // switcher compares the old row value with the new one.
            grid.BeforeEditValueChanged += grid_BeforeEditValueChanged;
            grid.CustomDrawRowValueCell += grid_CustomDrawRowValueCell;
            grid.CustomRecordCellEdit += grid_CustomRecordCellEdit;

            // Read-only state depends on row data, so any data change repaints the grid to regrey
            // or ungrey the dependent cells.
            grid.DataChanged += (sender, e) =>
                {
                    grid.Invalidate();
                };

        }

        /// <summary>
        /// Nested variant: unlike the first constructor it also hooks the editing-time editor event
        /// and refreshes instead of only invalidating.
        /// </summary>
        public ais7ColumnsHider(Type switcherClass, ais7VGridControl grid,ais7ColumnsHider parentHider)
        {
            this.grid = grid;
            this.parentHider = parentHider;

            switcher = (ais7ColumnsHiderSwitcher)Activator.CreateInstance(switcherClass);

            switcher.Init(grid);

            grid.BeforeEditValueChanged += grid_BeforeEditValueChanged;
            grid.CustomDrawRowValueCell += grid_CustomDrawRowValueCell;
            grid.CustomRecordCellEdit += grid_CustomRecordCellEdit;

            // The same handler covers both display and editing, so a locked cell cannot be opened
            // for edit with its normal editor.
            grid.CustomRecordCellEditForEditing += grid_CustomRecordCellEdit;

            grid.DataChanged += (sender, e) =>
            {
                grid.Refresh();
            };

        }

        void grid_CustomRecordCellEdit(object sender, ais7CustomCellEditArgs e)
        {
            try
            {
                // A cell locked by the parent is skipped, leaving its editor choice to the parent
                // hider.
                if (parentHider != null && parentHider.IsCellReadOnly(e.FieldName, e.Row)) return;

                if (switcher.IsColumnManaged(e.FieldName))
                {
                    // Locked cells get the switcher's buttonless, non-typing editor in place of
                    // the real one.
                    if (switcher.IsCellReadOnly(e.FieldName, e.Row))
                        e.Editor = switcher.EmptyEditor;
                }

            }
            catch(Exception exc){
                // Errors while deciding the editor are written to the console and swallowed, so
                // the cell keeps its normal editor.
                Console.WriteLine(exc.Message);
            }
        }

        void grid_CustomDrawRowValueCell(object sender, ais7CustomCellPaintArgs e)
        {
            try
            {
                // Same parent rule as for editors: a parent-locked cell is not painted here.
                if (parentHider != null && parentHider.IsCellReadOnly(e.FieldName, e.Row)) return;

                if (switcher.IsColumnManaged(e.FieldName) && switcher.IsCellReadOnly(e.FieldName, e.Row))
                {
                    // Back and fore colour are equal and the text is blanked, so a locked cell
                    // shows as an empty grey box even when it holds a value.
                    e.Appearance.BackColor = Color.LightGray;
                    e.Appearance.ForeColor = Color.LightGray;
                    e.DisplayText = "";
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }

        }

        /// <summary>
        /// Asks only when the switcher reports that this edit makes filled dependent fields
        /// inapplicable; Yes clears them before the edit proceeds, No sets cancelEdit so the edit
        /// is dropped.
        /// </summary>
        void grid_BeforeEditValueChanged(object sender, ais7EditValueChangeEventArgs e)
        {
            if (switcher.IsNeedClear(e.row, e.column.Name, e.newValue))
                if (MessageBox.Show(switcher.GetMessage(grid.TableObject.NodeTable,e.row), grid.TableObject.NodeTable.Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)==DialogResult.Yes )
                    switcher.DoClear(e.row);
                else
                    e.cancelEdit = true;
        }

        /// <summary>
        /// Lets a child hider ask this hider whether it locks a cell.
        /// </summary>
        public bool IsCellReadOnly(string p, DataRow dataRow)
        {
            return switcher.IsCellReadOnly(p, dataRow);
        }
    }

    /// <summary>
    /// Колонка для отдельной конструкции
    /// </summary>
    public class ais7ColumnsHiderColumn
    {
        /// <summary>
        /// Поключаемая/отключаемая колонка
        /// </summary>
        public string clName { get; protected set; }
        /// <summary>
        /// Редактор, который будет показан при блокировки
        /// </summary>
        public RepositoryItem clEdit = null;
        /// <summary>
        /// Колонка для конструкции заданного типа
        /// </summary>
        /// <param name="clName">Управляемая колонка</param>
        public ais7ColumnsHiderColumn(string clName)
        {
            this.clName = clName;
        }
    }

    /// <summary>
    /// Переключатель блокировки/показа<br/>
    /// колонок для заданного класса конструкций
    /// </summary>
    public abstract class ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Пустой редактировать для блокированной колонки
        /// </summary>
        public RepositoryItemButtonEdit EmptyEditor { get;protected set; }

        /// <summary>
        /// Колонки, которые переключаются
        /// </summary>
        protected string[] clList = new string[0];

        /// <summary>
        /// Every switcher owns one shared locked-cell editor; with no buttons and text editing
        /// disabled it cannot change the value.
        /// </summary>
        public ais7ColumnsHiderSwitcher()
        {
            EmptyEditor = new RepositoryItemButtonEdit();

            EmptyEditor.Buttons.Clear();

            EmptyEditor.TextEditStyle = TextEditStyles.DisableTextEditor;
        }

        /// <summary>
        /// Left empty; subclasses do all their setup in their constructors.
        /// </summary>
        public void Init(ais7VGridControl grid)
        {
        }

        /// <summary>
        /// Колонка управляется текущим переключателем?
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <returns>Управляется или нет</returns>
        public bool IsColumnManaged(string columnName)
        {
            // Names are compared exactly, so the lists hold the lowercase column names the grid
            // reports.
            return clList.Contains(columnName);
        }

        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public virtual string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return "";
        }

        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public virtual bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            return false;
        }
        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public virtual bool IsCellReadOnly(string columnName, DataRow row)
        {
            return false;
        }
        /// <summary>
        /// Очистить связанные колонки в строке
        /// </summary>
        /// <param name="row">Очищаемая строка</param>
        public void DoClear(DataRow row)
        {
            // Only the columns in clList are set to DBNull; the edited column itself is left to
            // the edit.
            foreach (var s in clList)
                row[s] = DBNull.Value;
        }
        /// <summary>
        /// Есть ли значения в связанных колонках
        /// </summary>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Есть или нет</returns>
        protected bool IsChildColumnsHasValues(DataRow row)
        {
            // True if at least one dependent column is not DBNull; with an empty clList it is
            // always false, so no clear prompt is ever shown.
            return clList.Any(i => !(row[i] == DBNull.Value));
        }
    }

    /// <summary>
    /// Переключатель для опоры
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_OPORA : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_OPORA()
        {
            // The crossbar sizes apply only while C_TYPOGOP is 20.
            clList=new string[]{"rigel_x","rigel_y"};
        }

        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи опоры с параметрами {0} установлены значения расширенных параметров насадки (размер насадки вдоль и поперек моста), которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // A null cell is treated as -1, so an edit from null never asks. A prompt needs a move
            // away from 20 (to null or another code) while a crossbar size is still filled.
            if (editedColumn == "c_typogop")
            {
                short starttype = -1;
                if (row["C_TYPOGOP"] != DBNull.Value)
                    starttype = (short)row["C_TYPOGOP"];
                return starttype == 20 && (newValue == null || newValue == DBNull.Value || (short)newValue != 20) && IsChildColumnsHasValues(row);
            }
            return false;
        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            // With no row nothing is locked.
            if (row == null) return false;

            // Null type or any code other than 20 locks both crossbar fields; the cast assumes the
            // column holds short.
            return row["C_TYPOGOP"] == DBNull.Value ||
                !((short)row["C_TYPOGOP"] == 20);
        }
    }

    public class ais7ColumnsHiderSwitcher_I_OWN : ais7ColumnsHiderSwitcher
    {
        public ais7ColumnsHiderSwitcher_I_OWN()
        {
            // Names are lowercased to match the grid's column names.
            clList = new string[] { "CONTRACT".ToLower(), "OPERATOR".ToLower() };
        }

        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи {0} установлены расширенные значения, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }

        /// <summary>
        /// Prompts only when C_OWN goes from 20 or 30 to 10, null or DBNull. Unlike the crossbar
        /// switcher it does not check that contract or operator is filled, so the question can come
        /// up with nothing to clear.
        /// </summary>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            return editedColumn == "C_OWN".ToLower() && row["C_OWN"] != DBNull.Value &&
                new short[] { 20, 30 }.Contains((short)row["C_OWN"]) && 
                (((newValue is short) && (short)newValue == 10) || newValue == null || newValue == DBNull.Value);
        }

        /// <summary>
        /// Null C_OWN or 10 locks contract and operator; any other code unlocks them.
        /// </summary>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) return false;

            return row["C_OWN"] == DBNull.Value ||
                (short)row["C_OWN"] == 10;

        }
    }

    /// <summary>
    /// Переключатель для П/С
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PS : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PS()
        {
            clList = new string[]{"kodps","l_rps","psxema_ps","h_plit","b_reb","k_pop","h_pop","b_pop"};
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения расширенных параметров ПС, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // Only edits to the detector's main fields can change the span type; other columns
            // never ask.
            if (!(AisIssoCore.PS.aisIssoPsDetector.mainFields.IndexOf(editedColumn)==-1))
            {
                // The detector is built from the current row, queried, then given the new value
                // and queried again, so the before/after comparison depends on this order.
                var detector = AisIssoCore.PS.aisIssoPsDetector.Create(row);
                bool itsGBPSbefore = detector.IsItGBPS;
                
                detector.SetValue(editedColumn, newValue);
                
                bool itsGBPSAfter = detector.IsItGBPS;

                // Asks only on a change from the IsItGBPS kind to another kind while some
                // dependent field is filled.
                return itsGBPSAfter != itsGBPSbefore && !itsGBPSAfter && IsChildColumnsHasValues(row);
            }
            else
                return false;
        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) return false;

            // A new detector is made on every call, including each cell paint.
            return !AisIssoCore.PS.aisIssoPsDetector.Create(row).IsItGBPS;
        }
    }

    /// <summary>
    /// Переключатель для опорной части
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_OP_CH : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_OP_CH()
        {
            clList=new string[]{"c_constopch","c_typpro","marka"};
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи опорной части с параметрами {0} установлены значения расширенных параметров, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "c_typopch")
            {
                // A null C_TYPOPCH counts as 30, so a null row is treated as a type above 20.
                short starttype = 30;
                if (row["C_TYPOPCH"] != DBNull.Value)
                    starttype = (short)row["C_TYPOPCH"];
                return IsChildColumnsHasValues(row) && (newValue != null && newValue != DBNull.Value && starttype > 20 && !((short)newValue > 20));
            }
            
            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) return false;

            // Here null type leaves the fields open; only a set code of 20 or less locks them.
            return row["C_TYPOPCH"] != DBNull.Value &&
                !((short)row["C_TYPOPCH"] > 20);
        }
    }

    /// <summary>
    /// Переключатель для Д/Ш
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_D_SH : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Empty for the first seam zone; the second-zone subclass returns "2", so the same logic
        /// works on the "...2" column set.
        /// </summary>
        protected virtual string version
        {
            get { return ""; }
        }

        protected virtual string seamZoneName {
            get { return "перед ДШ"; }
        }
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_D_SH()
        {
            // The virtual version is read inside the base constructor, so the subclass value is
            // used while the subclass fields are not yet set; the overrides return constants, so
            // this is harmless.
            clList = new string[] { "seamzone_mat" + version, "seamzone_width" + version, "seamzone_armature" + version, "seamzone_prim" + version };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи деформационного шва {0} установлены значения пришовной зоны {1}, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row),seamZoneName);
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "seamzone_exists" + version)
            {
                // A null flag counts as true, so a row with null and filled zone values still asks
                // when the flag is set to false.
                bool start = true;
                if (row["seamzone_exists" + version] != DBNull.Value)
                    start = Convert.ToBoolean(row["seamzone_exists" + version]);
                return start && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) && IsChildColumnsHasValues(row);
            }
            
            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) return false;
            // The direct bool cast needs a bool column; IsNeedClear uses Convert.ToBoolean, which
            // also accepts numbers.
            return row["seamzone_exists" + version] == DBNull.Value || 
                !((bool)row["seamzone_exists" + version]);
        }

    }

    /// <summary>
    /// Переключатель для Д/Ш 2
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_D_SH_2 : ais7ColumnsHiderSwitcher_I_D_SH
    {
        /// <summary>
        /// Switches every column name to its "2" form, such as seamzone_exists2.
        /// </summary>
        protected override string version
        {
            get
            {
                return "2";
            }
        }

        protected override string seamZoneName
        {
            get
            {
                return "после ДШ";
            }
        }
    }

    /// <summary>
    /// Переключатель для тоннеля, наследует нагрузку
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_TONNEL : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_TONNEL()
        {
            // Load fields apply only while N_NK is true.
            clList = new string[] { "NAGR_O".ToLower(), "C_RNNM".ToLower() };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return "Установленные значения нагрузки для несущих конструкций проезжей части при этом редактированни будут удалены. Подтверждаете редактирование?";
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "N_NK".ToLower())
            {
                // A null N_NK counts as true for the prompt but locks the fields in
                // IsCellReadOnly.
                bool start = true;
                if (row["N_NK"] != DBNull.Value)
                    start = Convert.ToBoolean(row["N_NK"]);
                return start && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) 
                return false;
            return row["N_NK"] == DBNull.Value || 
                !Convert.ToBoolean(row["N_NK"]);
        }
    }


    /// <summary>
    /// Переключатель для П/С
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PS_3 : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PS_3()
        {
            // The overlay plate sizes apply only while N_OVER_PLATE is true.
            clList = new string[]{"over_plate_width","over_plate_work"};
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения дополнительной монолитной накладной ж/б плиты, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "n_over_plate")
            {
                bool start = true;
                if (row["N_OVER_PLATE"] != DBNull.Value)
                    start = Convert.ToBoolean(row["N_OVER_PLATE"]);
                return start && (newValue == DBNull.Value || !Convert.ToBoolean(newValue)) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null)
                return false;
            return row["N_OVER_PLATE"] == DBNull.Value ||
                !((bool)row["N_OVER_PLATE"]);
        }
    }

    /// <summary>
    /// Переключатель для П/С
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PS_4 : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// These three columns decide whether the span can have an overlay plate; changing any of
        /// them may remove the n_over_plate choice.
        /// </summary>
        string[] dependsOnColumns = new string[] { "c_sistps", "c_typezd", "c_mpsbm" };

        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PS_4()
        {
            clList = new string[] { "n_over_plate" };
        }

        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи пролетного строения с параметрами {0} установлены значения дополнительной монолитной накладной ж/б плиты, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }

        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (dependsOnColumns.Contains(editedColumn))
            {
                var before = getDict(row);
                // DBNull is stored as 0, matching getDict, so both snapshots differ only in the
                // edited column.
                var after = getDict(row); after[editedColumn] = (newValue != DBNull.Value ? Convert.ToInt32(newValue) : 0);
                // Asks when the plate was possible before and the edit makes it impossible (or
                // sets DBNull) while n_over_plate is filled.
                return AisIssoCore.PS.aisIssoPsDetector.Create(before).CanHavePlate
                    && (newValue == DBNull.Value || !AisIssoCore.PS.aisIssoPsDetector.Create(after).CanHavePlate)
                    && IsChildColumnsHasValues(row);
            }
            return false;
        }

        /// <summary>
        /// Snapshot of the three deciding columns as int, with DBNull as 0, for the detector.
        /// </summary>
        private Dictionary<string, int> getDict(DataRow row)
        {
            Dictionary<string, int> res = new Dictionary<string, int>();
            foreach (string column in dependsOnColumns)
                res.Add(column, row[column] == DBNull.Value ? 0 : Convert.ToInt32(row[column]));
            return res;
        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null)
                return false;
            return !AisIssoCore.PS.aisIssoPsDetector.Create(row).CanHavePlate;
        }
    }

    /// <summary>
    /// Переключатель для П/С 2
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PS_2 : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PS_2()
        {
            // Both sizes apply only while K_POP is above zero.
            clList = new string[] { "h_pop", "b_pop" };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return string.Format("Для записи пролетного строения с параметрами {0} установлены значения расширенных параметров ПС, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "k_pop")
            {
                // A null count counts as 1 (present). Example: K_POP 2 changed to 0 with h_pop
                // filled asks; 0 to 3 never asks.
                short start = 1;
                if (row["K_POP"] != DBNull.Value)
                    start = Convert.ToInt16(row["K_POP"]);
                return start > 0 && (newValue == DBNull.Value || Convert.ToInt16(newValue) == 0) && IsChildColumnsHasValues(row);
            }
            
            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            if (row == null) return false;

            return row["K_POP"] == DBNull.Value ||
                (short)row["K_POP"] == 0;
        }
    }

    /// <summary>
    /// Переключатель для Я/Г МП Проезд
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_MP_PROEZD : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_MP_PROEZD()
        {
            clList = new string[] { "b_rp" };
        }
        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // Codes 10 and 30 lock b_rp; a null W_PROEZD makes the cast throw, and the catch
                // then leaves the cell open.
                return row != null && ((short)row["W_PROEZD"] == 10
                                        || (short)row["W_PROEZD"] == 30);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }
    }

    /// <summary>
    /// Переключатель для Я/Г МП Проезд Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_MP_PROEZD_OB_R : ais7ColumnsHiderSwitcher_I_MP_PROEZD_OB_L
    {
        /// <summary>
        /// Switches all base column names to the right-hand "_r" set.
        /// </summary>
        protected override string psx
        {
            get { return "R".ToLower(); }
        }

        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи проезда на мостовом полотне с параметрами {0} установлены значения расширенных параметров правого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
    }

    /// <summary>
    /// Переключатель для Я/Г МП Проезд Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_MP_PROEZD_OB_L : ais7ColumnsHiderSwitcher
    {
        protected virtual string psx
        {
            get { return "l"; }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_MP_PROEZD_OB_L()
        {
            // psx is virtual and read here in the base constructor, so the right-hand subclass
            // gets "_r" names.
            clList = new string[] { "c_whe_" + psx, "b_ogr_" + psx, "h_ogr_" + psx, "m_ogr_" + psx };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи проезда на мостовом полотне с параметрами {0} установлены значения расширенных параметров левого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "c_typog_" + psx)
            {
                // Asks on a change to null, DBNull, 130 or 120 while a fence field is filled,
                // whatever the old value was.
                return (newValue == DBNull.Value || newValue == null || (short)newValue == (short)ais7EnumS_TYPOG._130ВР || (short)newValue == (short)ais7EnumS_TYPOG._120ВР) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // Locked when the type is null, 130 or 120; with null the later cast is not
                // reached because the left part is already true.
                return row != null && (
                    !(row["C_TYPOG_" + psx] != DBNull.Value &&
                        (short)row["C_TYPOG_" + psx] != (short)ais7EnumS_TYPOG._130ВР) || (short)row["C_TYPOG_" + psx] == (short)ais7EnumS_TYPOG._120ВР);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }
    }

    /// <summary>
    /// Переключатель для УоО Л и ПР Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PODXOD_PROEZD_OB_R : ais7ColumnsHiderSwitcher_I_PODXOD_PROEZD_OB_L
    {
        protected override string psx
        {
            get { return "R".ToLower(); }
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи проезда на подходе с параметрами {0} установлено значение \"Правое мостовое ограждение. Назначение конструкции\", которое будет удалено при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
    }

    /// <summary>
    /// Переключатель для УоО Л и ПР Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PODXOD_PROEZD_OB_L : ais7ColumnsHiderSwitcher
    {
        protected virtual string psx
        {
            get { return "L".ToLower(); }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PODXOD_PROEZD_OB_L()
        {
            // Only the purpose column is managed for approach fences.
            clList = new string[] { "C_WHE_".ToLower() + psx };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи проезда на подходе с параметрами {0} установлено значение \"Левое мостовое ограждение. Назначение конструкции\", которое будет удалено при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "C_TYPOG_".ToLower() + psx)
            {
                return (newValue == DBNull.Value || newValue == null || (short)newValue == (short)ais7EnumS_TYPOG._130ВР || (short)newValue == (short)ais7EnumS_TYPOG._120ВР) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                return row != null && (
                    !(row["C_TYPOG_" + psx] != DBNull.Value &&
                        (short)row["C_TYPOG_" + psx] != (short)ais7EnumS_TYPOG._130ВР) || (short)row["C_TYPOG_" + psx] == (short)ais7EnumS_TYPOG._120ВР);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }
    }

    /// <summary>
    /// Переключатель для Г Проезд в тоннеле Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PROEZD_TO_R : ais7ColumnsHiderSwitcher_I_PROEZD_TO_L
    {
        protected override string psx
        {
            get { return "R".ToLower(); }
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи характеристики проезда в тоннеле с параметрами {0} установлены значения расширенных параметров правого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
    }

    /// <summary>
    /// Переключатель для Г Проезд в тоннеле Ограждение безопасности
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_PROEZD_TO_L : ais7ColumnsHiderSwitcher
    {
        protected virtual string psx
        {
            get { return "L".ToLower(); }
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_PROEZD_TO_L()
        {
            // Same four fence columns as the bridge-deck fence, lowercased with the side suffix.
            clList = new string[] { 
                    "C_WHE_".ToLower() + psx,
                    "B_OGR_".ToLower() + psx,
                    "H_OGR_".ToLower() + psx,
                    "M_OGR_".ToLower() + psx 
                };
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для записи характеристики проезда в тоннеле с параметрами {0} установлены значения расширенных параметров левого ограждения безопасности, которые будут удалены при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            if (editedColumn == "C_TYPOG_".ToLower() + psx)
            {
                return (newValue == DBNull.Value || newValue == null || (short)newValue == (short)ais7EnumS_TYPOG._130ВР || (short)newValue == (short)ais7EnumS_TYPOG._120ВР) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                return row != null && (
                    !(row["C_TYPOG_" + psx] != DBNull.Value &&
                        (short)row["C_TYPOG_" + psx] != (short)ais7EnumS_TYPOG._130ВР) || (short)row["C_TYPOG_" + psx] == (short)ais7EnumS_TYPOG._120ВР);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }
    }

    /// <summary>
    /// Переключатель для точки проверки
    /// </summary>
    public class ais7ColumnsHiderSwitcher_I_CHECKPOINT : ais7ColumnsHiderSwitcher
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        public ais7ColumnsHiderSwitcher_I_CHECKPOINT()
        {
            clList = new string[]{"n_constr"};
        }
        /// <summary>
        /// Получить сообщение в случае запроса очистки полей
        /// </summary>
        /// <remarks>
        /// В случае ошибки возвращать пустую строку
        /// </remarks>
        /// <param name="table">Таблица</param>
        /// <param name="row">Строка данных</param>
        /// <returns>Текст сообщения</returns>
        public override string GetMessage(AisDatabaseCore.dbObjects.aisDbTable table, DataRow row)
        {
            return String.Format("Для точки проверки с параметрами {0} установлен номер конструкции, который будет удален при этом редактировании. Подтверждаете редактирование?",
                table.GetKeysText(row));
        }
        /// <summary>
        /// Надо ли очищать указанные поля у строки
        /// </summary>
        /// <param name="row">Строка данных</param>
        /// <param name="editedColumn">Меняемая колонка</param>
        /// <param name="newValue">Новое значение</param>
        /// <returns>Очищать или нет</returns>
        public override bool IsNeedClear(DataRow row, string editedColumn, object newValue)
        {
            // Codes 10 and 20 (and null) make the construction number inapplicable, matching the
            // locked types in IsCellReadOnly.
            if (editedColumn == "c_typnk")
            {
                return (newValue == DBNull.Value || newValue == null || (short)newValue == 10 || (short)newValue == 20) && IsChildColumnsHasValues(row);
            }

            return false;

        }

        /// <summary>
        /// Блокированна текущая колонка или нет
        /// </summary>
        /// <param name="columnName">Проверяемая колонка</param>
        /// <param name="row">Проверяемая строка</param>
        /// <returns>Блокированна или нет</returns>
        public override bool IsCellReadOnly(string columnName, DataRow row)
        {
            try
            {
                // A null C_TYPNK makes the cast throw; the catch logs it and the cell stays open.
                var type = (row == null)?default(ais7EnumS_TYPNK):(ais7EnumS_TYPNK)(short)row["C_TYPNK"];
                return row != null && (
                    // c_typnk = "Подферменная площадка",
                    type==ais7EnumS_TYPNK.Подферменная_площадка ||
                    // c_typnk = "Крыло",
                    type==ais7EnumS_TYPNK.Крыло
                );
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }
            return false;
        }

    }


}
