using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ais7IssoManagement.Requests;
using AisClientModuleIssoView.SubModules;
using AisDatabaseCore;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Operation = Ais7IssoManagement.Requests.ais7TypeRequest.Operation;

namespace AisClientModuleIssoView.Forms
{
    /// <summary>
    /// Заявка на изменение типов/перечня ИССО: три перечня (изменение типа, удаление, создание) на вкладках
    /// </summary>
    public class ais7FormChangesRequest : ais7ClientModuleForm
    {
        internal XtraTabControl tabs = new XtraTabControl { Dock = DockStyle.Fill };
        internal XtraTabPage xtpModify, xtpDelete, xtpNew;
        readonly GridControl gridModify = new GridControl { Dock = DockStyle.Fill },
            gridDelete = new GridControl { Dock = DockStyle.Fill },
            gridNew = new GridControl { Dock = DockStyle.Fill };
        readonly BindingList<ais7IssoModifyRequest.Modify> toModify = new BindingList<ais7IssoModifyRequest.Modify>();
        readonly BindingList<ais7IssoModifyRequest.Delete> toDelete = new BindingList<ais7IssoModifyRequest.Delete>();
        readonly BindingList<ais7IssoModifyRequest.New> toNew = new BindingList<ais7IssoModifyRequest.New>();
        ais7IssoModifyRequest loaded;
        bool inPageChange;

        // подписи столбцов нового сооружения, у которых нет описания (как в заголовке таблицы заявки)
        static readonly Dictionary<string, string> newCaptions = new Dictionary<string, string>
        {
            { "Upr", "Управление" }, { "NewCTypIsso", "Тип ИССО" }, { "Kra", "Регион расположения" }, { "CDor", "Дорога расположения" },
            { "WIsso", "Расположение" }, { "DopInfo", "Доп. идентификатор" }, { "CTypprep", "Тип основного препятствия" },
            { "NamePrep", "Название основного препятствия" }
        };

        public ais7FormChangesRequest(ais7ClientModuleChangesRequest module) : base(module)
        {
            Text = module.ModuleName;
            xtpModify = addPage("Изменение типа", gridModify, toModify,
                new[] { Tuple.Create("CIsso", "Код ИССО"), Tuple.Create("IssoName", "Сооружение"), Tuple.Create("OldCTypIssoN", "Текущий тип ИССО"), Tuple.Create("NewCTypIsso", "Новый тип ИССО (код)"), Tuple.Create("NewCTypIssoN", "Новый тип ИССО") });
            xtpDelete = addPage("Удаление", gridDelete, toDelete,
                new[] { Tuple.Create("CIsso", "Код ИССО"), Tuple.Create("IssoName", "Сооружение") });
            xtpNew = addPage("Создание", gridNew, toNew,
                typeof(ais7IssoModifyRequest.New).GetProperties().Where(p => p.CanWrite && p.GetCustomAttribute<OrderID>() != null)
                .OrderBy(p => OrderID.GetOrderId(p))
                .Select(p => Tuple.Create(p.Name, newCaptions.ContainsKey(p.Name) ? newCaptions[p.Name] : p.GetCustomAttribute<DescriptionAttribute>()?.Description ?? p.Name))
                .ToArray());
            Controls.Add(tabs);
            tabs.SelectedPageChanged += (s, e) => updateModule();
        }

        XtraTabPage addPage<T>(string caption, GridControl grid, BindingList<T> list, Tuple<string, string>[] columns)
        {
            var view = grid.MainView as GridView;
            foreach (var c in columns)
            {
                var prop = typeof(T).GetProperty(c.Item1);
                var column = new GridColumn { FieldName = c.Item1, Caption = c.Item2 };
                view.Columns.Add(column);
                column.OptionsColumn.ReadOnly = !prop.CanWrite || c.Item1 == "CIsso";
            }
            view.OptionsSelection.MultiSelect = true;
            grid.DataSource = list;
            grid.CellEndEdit += (s, e) => updateModule();
            var page = tabs.TabPages.Add(caption);
            page.Controls.Add(grid);
            return page;
        }

        void updateModule()
        {
            if (inPageChange) return;
            inPageChange = true;
            try { (Module as ais7ClientModuleChangesRequest).UpdateButtons(); }
            finally { inPageChange = false; }
        }

        /// <summary> Операция открытой вкладки </summary>
        public Operation CurrentOperation
        {
            get
            {
                var page = tabs.SelectedTabPage;
                return page == xtpNew ? Operation.insert : page == xtpDelete ? Operation.delete : page == xtpModify ? Operation.update : Operation.none;
            }
        }

        /// <summary> Число сооружений в перечне операции </summary>
        public int this[Operation op]
        {
            get
            {
                switch (op)
                {
                    case Operation.insert: return toNew.Count;
                    case Operation.delete: return toDelete.Count;
                    case Operation.update: return toModify.Count;
                    default: return 0;
                }
            }
        }

        public int NewCount => toNew.Count;

        /// <summary> Новое (пустое) сооружение в перечень создания </summary>
        public void AddNew()
        {
            toNew.Add(new ais7IssoModifyRequest.New());
            tabs.SelectedTabPage = xtpNew;
        }

        /// <summary> Сооружения из списка в перечень операции (изменение типа - с текущим типом сооружения) </summary>
        public void AddIsso(int[] issoList, Operation op)
        {
            var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            foreach (int cIsso in issoList)
                switch (op)
                {
                    case Operation.delete:
                        if (!toDelete.Any(i => i.CIsso == cIsso))
                            toDelete.Add(new ais7IssoModifyRequest.Delete { CIsso = cIsso });
                        break;
                    case Operation.update:
                        if (!toModify.Any(i => i.CIsso == cIsso))
                        {
                            var rows = db.GetTable("I_ISSO", cIsso).Rows;
                            short cTyp = rows.Count == 0 || rows[0]["c_typisso"] == DBNull.Value ? (short)0 : Convert.ToInt16(rows[0]["c_typisso"]);
                            toModify.Add(new ais7IssoModifyRequest.Modify { CIsso = cIsso, OldCTypIsso = cTyp, NewCTypIsso = cTyp });
                        }
                        break;
                }
            tabs.SelectedTabPage = op == Operation.delete ? xtpDelete : op == Operation.update ? xtpModify : tabs.SelectedTabPage;
        }

        /// <summary> Удалить из перечня текущей операции выделенные сооружения (selectedOnly) или все </summary>
        public void Clear(bool selectedOnly)
        {
            var page = tabs.SelectedTabPage;
            var grid = page == xtpNew ? gridNew : page == xtpDelete ? gridDelete : gridModify;
            var list = (System.Collections.IList)grid.DataSource;
            if (!selectedOnly)
                list.Clear();
            else
                foreach (int row in (grid.MainView as GridView).GetSelectedRows().OrderByDescending(i => i))
                    list.RemoveAt(row);
        }

        /// <summary> Очистить все перечни </summary>
        public void Clear()
        {
            loaded = null;
            toModify.Clear();
            toDelete.Clear();
            toNew.Clear();
        }

        public void LoadRequest(ais7IssoModifyRequest request)
        {
            Clear();
            loaded = request;
            request.ToModify.ForEach(toModify.Add);
            request.ToDelete.ForEach(toDelete.Add);
            request.ToNew.ForEach(toNew.Add);
        }

        /// <summary> Заявка из перечней формы </summary>
        public ais7IssoModifyRequest Send()
        {
            var request = new ais7IssoModifyRequest
            {
                DatabaseId = aisAppCoordinator.Instance.DatabaseId,
                ToModify = toModify.ToList(),
                ToDelete = toDelete.ToList(),
                ToNew = toNew.ToList()
            };
            if (loaded != null)
                request.Id = loaded.Id;
            return request;
        }

        /// <summary> Замечания к заполнению перечней </summary>
        public List<string> GetMessages()
        {
            var result = new List<string>();
            if (toModify.Count + toDelete.Count + toNew.Count == 0)
                result.Add("Не выбрано ни одно сооружение");
            foreach (var m in toModify.Where(m => m.NewCTypIsso == 0 || m.NewCTypIsso == m.OldCTypIsso))
                result.Add($"Не указан новый тип сооружения (код ИССО {m.CIsso})");
            for (int i = 0; i < toNew.Count; i++)
                foreach (var name in toNew[i].RequiredColumns.Where(c => toNew[i].ValueRequired(c) == ais7IssoModifyRequest.New.NullState.NotNull))
                {
                    object value = typeof(ais7IssoModifyRequest.New).GetProperty(name).GetValue(toNew[i]);
                    if (value == null || value is string s && s == "" || value is ValueType && !(value is bool) && Convert.ToDouble(value) == 0)
                        result.Add($"Новое сооружение №{i + 1}: не заполнено \"{(newCaptions.ContainsKey(name) ? newCaptions[name] : name)}\"");
                }
            return result;
        }
    }
}
