/*
 * Builds a tree-based settings editor from the `EditableParameterAttribute` on each
 * `ais7UserSettings.Param` field and writes the edited values back on Apply. Each parameter
 * becomes a child node under a group node. The node's four cells hold the caption, the current
 * value, the `Param` itself and the editor item that an `EditorProvider` built. `paramNodes` keeps
 * each shown `Param` tied to its node, so the Apply handler and the portal-login wiring can reach
 * specific rows. Apply first checks a changed portal user and password through the user-rights
 * module's `Authorize` method. After that check it copies every child value into settings, saves
 * them and reports the change. The attribute classes and the providers at the end supply the
 * grouping, the visibility checks and the editors this form uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using AisSysUtils;

namespace Ais7UserConfig
{

	public partial class ais7FormUserSettings : ais7ClientModuleForm
	{
        /// <summary>
        /// Holds only parameters whose `CanShow` returned true. It is filled once in the
        /// constructor and later read by the Apply handler and by the portal user/password wiring.
        /// </summary>
        Dictionary<ais7UserSettings.Param, DevExpress.XtraTreeList.Nodes.TreeListNode> paramNodes = 
			new Dictionary<ais7UserSettings.Param, DevExpress.XtraTreeList.Nodes.TreeListNode>();

        /// <summary>
        /// Sets the tree's theme, stops columns from being dragged, stops the mouse wheel from
        /// changing spin editors, and gives selected rows one highlight color.
        /// </summary>
        void UpdateTreeListView(DevExpress.XtraTreeList.TreeList treeList)
        {
            treeList.LookAndFeel.UseWindowsXPTheme = true;
            treeList.LookAndFeel.UseDefaultLookAndFeel = false;

            // Rejects any column being dropped, so the user cannot rearrange columns by dragging.
            treeList.DragObjectOver += delegate (object sender, DevExpress.XtraTreeList.DragObjectOverEventArgs e)
            {
                DevExpress.XtraTreeList.TreeListHitInfo pointInfo = treeList.CalcHitInfo(treeList.PointToClient(System.Windows.Forms.Cursor.Position));

                if (e.DragObject is DevExpress.XtraTreeList.Columns.TreeListColumn)
                    e.DropInfo.Valid = false;
            };

            // Runs each time a cell editor opens. For a spin editor, it marks wheel events with a
            // nonzero delta on the inner text box (`Controls[0]`) as handled, so scrolling over
            // the tree does not change the number.
            treeList.ShownEditor += delegate
			{
				var spinEdit = treeList.ActiveEditor as DevExpress.XtraEditors.SpinEdit;
				if (spinEdit == null)
					return;

				if (treeList.ActiveEditor is DevExpress.XtraEditors.SpinEdit)
				{
					var maskBox = ((DevExpress.XtraEditors.SpinEdit)treeList.ActiveEditor).Controls[0] as DevExpress.XtraEditors.TextBoxMaskBox;
					maskBox.MouseWheel -= SpinEditMouseWheel;
					maskBox.MouseWheel += SpinEditMouseWheel;
				}
			};

			//выделение в редакторе настроек будет серого цвета:
			treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(211, 221, 231);
            // The focused, selected, hidden-selection and focused-cell appearances all use the
            // same colors, so the highlight looks the same whether or not the tree has focus.
            treeList.Appearance.FocusedRow.Options.UseBackColor = true;
            treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.FocusedRow.Options.UseForeColor = true;
            treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(211, 221, 231);
            treeList.Appearance.SelectedRow.Options.UseBackColor = true;
            treeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.SelectedRow.Options.UseForeColor = true;
            treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(211, 221, 231);
            treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            treeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(211, 221, 231);
            treeList.Appearance.FocusedCell.Options.UseBackColor = true;
            treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            treeList.Appearance.FocusedCell.Options.UseForeColor = true;
        }


        private static void SpinEditMouseWheel(object s2, MouseEventArgs e2)
        {
            if (e2.Delta != 0)
                DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e2).Handled = true;
        }

        public ais7FormUserSettings(ais7UserSettings settings)
		{
			InitializeComponent();
            UpdateTreeListView(treeListSettings);
            // Apply stays disabled until an editor's `EditValueChanged` or a provider's
            // `ValueChanged` fires; both are wired in the node loop below.
            this.buttonApply.Enabled = false;
			// Any close other than a successful Apply leaves the result at Cancel.
			DialogResult = DialogResult.Cancel;
			this.buttonCancel.Click += delegate { this.Close(); };
			this.buttonApply.Click += delegate
			{
                //проверяем корректность данных для двух параметров входа:
                DevExpress.XtraTreeList.Nodes.TreeListNode node = paramNodes[ais7UserSettings.Param.PortalUserId];
                // Id 0 is the "[Не сопоставлено]" entry that `PortalUserProvider` inserts.
                // Choosing it skips the portal check entirely.
                int uid = ((node != null && node.GetValue(1) != null) ? (int)node.GetValue(1) : 0);
                if (uid != 0)
                {
                    try
                    {
                        IaisModule module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.UserRightsModule);
                        System.Reflection.MethodInfo method = module.GetType().GetMethod("Authorize");
                        DevExpress.XtraTreeList.Nodes.TreeListNode node2 = paramNodes[ais7UserSettings.Param.PortalUserPass];
                        string pass = ((node2 != null && node2.GetValue(1) != null) ? (string)node2.GetValue(1) : null);
                        int oldUserId = -1;
                        try
                        {
                            // `localRead` is raised only around this read and is reset in
                            // `finally`, so a read that throws cannot leave it set. If the read
                            // fails, `oldUserId` stays -1.
                            ais7UserSettings.localRead = true;
                            oldUserId = (int)settings[ais7UserSettings.Param.PortalUserId];
                        }
                        catch
                        {
                        }
                        finally
                        {
                            ais7UserSettings.localRead = false;
                        }
                        // `Authorize` is called only when the user id or password differs from
                        // what is stored. For example, stored id 5 and chosen id 7 triggers the
                        // call. If the stored id could not be read, -1 never equals a nonzero uid,
                        // so the check always runs.
                        if (uid != oldUserId ||
                            pass != (string)settings[ais7UserSettings.Param.PortalUserPass])
                            method.Invoke(module, new object[] { uid, pass });
                    }
                    catch (System.Reflection.TargetInvocationException ti)
                    {
                        // An exception thrown inside `Authorize` arrives wrapped by reflection. A
                        // wrapped `FaultException` gets the wrong-password/blocked message; any
                        // other error shows its inner message. Either way the handler returns
                        // before anything is saved.
                        if (ti.InnerException is System.ServiceModel.FaultException)
                            System.Windows.Forms.MessageBox.Show($"Не удалось проверить данные, указанные для пользователя портала: пароль неверен или пользователь заблокирован",
                                "Настройки", 
                                System.Windows.Forms.MessageBoxButtons.OK, 
                                System.Windows.Forms.MessageBoxIcon.Exclamation);
                        else
                            System.Windows.Forms.MessageBox.Show($"Не удалось проверить данные, указанные для пользователя портала: {(ti.InnerException != null ? ti.InnerException.Message : ti.Message)}",
                                "Настройки", 
                                System.Windows.Forms.MessageBoxButtons.OK, 
                                System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    catch (System.ServiceModel.FaultException)
                    {
                        System.Windows.Forms.MessageBox.Show($"Не удалось проверить данные, указанные для пользователя портала: пароль неверен или пользователь заблокирован",
                            "Настройки", 
                            System.Windows.Forms.MessageBoxButtons.OK, 
                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                    catch (Exception e3)
                    {
                        // Errors from getting the module or the method also end the handler
                        // without saving.
                        System.Windows.Forms.MessageBox.Show($"Не удалось проверить данные, указанные для пользователя портала: {(e3.InnerException != null ? e3.InnerException.Message : e3.Message)}",
                            "Настройки", 
                            System.Windows.Forms.MessageBoxButtons.OK, 
                            System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                // Roots are level-0 group nodes. Only their children carry a `Param` in cell 2 and
                // a value in cell 1, and each value is written back under its `Param`.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode rootNode in this.treeListSettings.Nodes)
				{
					foreach (DevExpress.XtraTreeList.Nodes.TreeListNode paramNode in rootNode.Nodes)
					{
						settings[(ais7UserSettings.Param)paramNode.GetValue(2)] = paramNode.GetValue(1);
					}
				}
				settings.Save();

				// `DialogResult` is set before `Close`, so the caller sees OK.
				this.DialogResult = DialogResult.OK;
				aisUICoordinator.Instance.InvokeUserSettingsChanged(settings);
				this.Close();
			};

			// With the two designer columns already in place, this third column is index 2, which
			// holds the `Param`. It is made read-only so the key cannot be edited.
			DevExpress.XtraTreeList.Columns.TreeListColumn column = this.treeListSettings.Columns.Add();
			column.OptionsColumn.AllowEdit = false;
			column.OptionsColumn.ReadOnly = true;

			// Adds the column at index 3, which holds each parameter's editor item.
			treeListSettings.Columns.Add();
			this.treeListSettings.CustomNodeCellEditForEditing += delegate (object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
			{
				// Group rows, the caption column and parameters without an editor get a fresh
				// read-only text editor. Every other cell uses the editor stored in cell 3 of its
				// node.
				if (e.Node.Level == 0 || e.Column.VisibleIndex == 0 || (e.Node.GetValue(3) == null))
				{
					e.RepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit { ReadOnly = true };
					return;
				}

				e.RepositoryItem = e.Node.GetValue(3) as DevExpress.XtraEditors.Repository.RepositoryItem;
			};

			// This applies the same rule for drawing cells, so a cell looks the same whether or
			// not it is being edited.
			this.treeListSettings.CustomNodeCellEdit += delegate (object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
			{
				if (e.Node.Level == 0 || e.Column.VisibleIndex == 0 || (e.Node.GetValue(3) == null))
				{
					e.RepositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit { ReadOnly = true };
					return;
				}

				e.RepositoryItem = e.Node.GetValue(3) as DevExpress.XtraEditors.Repository.RepositoryItem;
			};


			// Groups parameters by the exact `rootNode` string. The first parameter that names a
			// group creates that group's node, so groups appear in the order their first parameter
			// is met.
			Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> roots = new Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode>();
			foreach (ais7UserSettings.Param enm in settings.GetByAttribute<EditableParameterAttribute>())
			{
				EditableParameterAttribute attr = aisEnum.GetEnumAttibute<EditableParameterAttribute>(enm);

				// проверяем, показывать ли параметр
				if (!attr.CanShow())
					continue;

				if (!roots.ContainsKey(attr.rootNode))
					roots.Add(attr.rootNode, this.treeListSettings.AppendNode(new object[] { attr.rootNode }, null));

				DevExpress.XtraTreeList.Nodes.TreeListNode root = roots[attr.rootNode];

				// A new provider is created for each parameter. The editor it returns is kept in
				// the node, and the provider's `ValueChanged` event is subscribed below.
				EditorProvider provider = attr.GetProvider();
				DevExpress.XtraEditors.Repository.RepositoryItem editor = provider?.GetEditor();

				// If a value cannot be read, the row is shown with an empty value instead of
				// aborting the dialog.
				object val = null;
				try
				{
					ais7UserSettings.localRead = true;
					val = settings[enm];
				}
				catch
				{
					val = null;
				}
				finally
				{
					ais7UserSettings.localRead = false;
				}
				// Cell order is caption, value, `Param`, editor. `GetValue(1)`, `GetValue(2)` and
				// `GetValue(3)` elsewhere rely on this order.
				DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeListSettings.AppendNode(new object[]{ 
							enm.GetEnumDescription(), 
							val, 
							enm,
							editor }, root);

				paramNodes.Add(enm, node);

				if (editor != null)
					editor.EditValueChanged += delegate { this.buttonApply.Enabled = true; };

				if (provider != null)
					provider.ValueChanged += delegate { this.buttonApply.Enabled = true; };

				// Each parameter added expands its group, so every group with a shown parameter
				// starts open.
				root.Expanded = true;
			}


            DevExpress.XtraEditors.Repository.RepositoryItem editor2 = paramNodes[ais7UserSettings.Param.PortalUserId].GetValue(3) as DevExpress.XtraEditors.Repository.RepositoryItem;
            DevExpress.XtraEditors.Repository.RepositoryItem editor3 = paramNodes[ais7UserSettings.Param.PortalUserPass].GetValue(3) as DevExpress.XtraEditors.Repository.RepositoryItem;
            // When the user lookup is read-only because no portal users could be loaded, the
            // password field is locked as well.
            editor3.ReadOnly = editor2.ReadOnly;

            // `PostEditor` first commits the newly chosen user into the node. Then the password
            // cell is cleared, so a password typed for another user is not sent with the new id.
            editor2.EditValueChanged += delegate {
                treeListSettings.PostEditor();
                paramNodes[ais7UserSettings.Param.PortalUserPass].SetValue(1, "");
            };
        }

    }

	#region Parameter Attributes
	/// <summary>
	/// A marker on `Param` fields. It has no members.
	/// </summary>
	[System.AttributeUsage(AttributeTargets.Field)]
	class DataBaseParameterAttribute : Attribute
	{
	}
	/// <summary>
	/// Marks `Param` fields that carry a `ConfigurationName`.
	/// </summary>
	[System.AttributeUsage(AttributeTargets.Field)]
	class ConfigurationParameterAttribute : Attribute
	{
		public string ConfigurationName { get; set; }
	}
	/// <summary>
	/// Tells the form whether a `Param` is shown, which group it goes under and which
	/// `EditorProvider` type builds its editor.
	/// </summary>
	[System.AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class EditableParameterAttribute : Attribute
	{
		/// <summary>
		/// Group captions for `rootNode`. Parameters share a group only when their strings match
		/// exactly.
		/// </summary>
		public const string ROOT_INTERFACE = "Параметры интерфейса пользователя";
		public const string ROOT_LISTS = "Параметры списков ИССО";
		public const string ROOT_DATAINFO = "Параметры для работы с данными";
        public const string ROOT_PORTAL = "Параметры входа на портал";

        public Type editorProvider { get; set; }
		public Type displayController { get; set; }
		public string rootNode { get; set; }

		/// <summary>
		/// Creates a new `displayController` on every call through its parameterless constructor. A
		/// type that is not a `DisplayController` does not hide the parameter.
		/// </summary>
		public bool CanShow()
		{
			// проверяем, показывать ли параметр
			if (displayController == null)
				return true;

			var con = Activator.CreateInstance(displayController);
			if (con is DisplayController)
			{
				return (con as DisplayController).CanShow();
			}
			return true;
		}
		public DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
		{
			var provider = GetProvider();
			if (provider != null)
				return provider.GetEditor();
			return null;
		}
		/// <summary>
		/// Each call returns a new provider, and so a new editor and new event subscribers. The
		/// cast throws if `editorProvider` is not an `EditorProvider`.
		/// </summary>
		public EditorProvider GetProvider()
		{
			if (editorProvider == null)
				return null;

			return (EditorProvider)Activator.CreateInstance(editorProvider);
		}
	}
	#endregion


	#region Parameter editors
	/// <summary>
	/// Builds a lookup of portal users, with Id as the value and Name as the display text.
	/// </summary>
	public class PortalUserProvider : EditorProvider
	{
        /// <summary>
        /// If this is set before `GetEditor`, the remote call is skipped and this list is used.
        /// </summary>
        public IEnumerable<Ais7Utils.ais7ListItem> users = null;

        public override DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
		{
			var users2 = new List<Ais7Utils.ais7ListItem>();
            var edit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();

            // Fetches users through the user-rights module's `PortalUsersList` method by
            // reflection. Any failure is written to the console and leaves the list null.
            if (users == null)
            {
                try
                {
                    IaisModule module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.UserRightsModule);
                    System.Reflection.MethodInfo method = module.GetType().GetMethod("PortalUsersList");
                    users = (IEnumerable<Ais7Utils.ais7ListItem>)method.Invoke(module, null);
                }
                catch (Exception e)
                {
                    System.Console.WriteLine(e.Message);
                    users = null;
                }
            }

			// If no users are available, the lookup is read-only, so only the Id 0 placeholder
			// inserted below can be shown.
			if (users == null || users.Count() == 0)
			{
				edit.ReadOnly = true;
            }

            if (users != null)
                users2.AddRange(users.OrderBy(i => i.Name).ToList());
			// The Id 0 placeholder always comes first, ahead of the users sorted by Name. The
			// Apply handler treats 0 as "no portal user" and skips the check.
			users2.Insert(0, new Ais7Utils.ais7ListItem { Id = 0, Name = "[Не сопоставлено]" });
			edit.DataSource = users2;
			edit.ValueMember = "Id";
			edit.DisplayMember = "Name";
			edit.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { Caption = "Значение", FieldName = "Name" });

			return edit;
		}
    }
    /// <summary>
    /// Masks the typed password with '*'.
    /// </summary>
    public class PortalPassProvider : EditorProvider
    {
        public override DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
        {
            var edit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            edit.PasswordChar = '*';

            return edit;
        }
    }
    /// <summary>
    /// Gives a text editor with a single ellipsis button.
    /// </summary>
    public class IssoConstrListProvider : EditorProvider
    {
        public override DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
        {
            var edit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            edit.Buttons.Clear();
            edit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            edit.ButtonClick += delegate (object ss, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs ee) {
                MessageBox.Show("button click");
            };
            return edit;
        }
    }
    /// <summary>
    /// Offers exactly two entries, true and false. The stored value is the `bool` in `id`, and
    /// `name` supplies the display text.
    /// </summary>
    public class BooleanProvider : EditorProvider
    {
        public override DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
        {
            var lEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            var list = new List<BItem>();
            list.Add(new BItem { id = true });
            list.Add(new BItem { id = false });
            lEdit.DataSource = list;
            lEdit.ValueMember = "id";
            lEdit.DisplayMember = "name";
            lEdit.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo { Caption = "Значение", FieldName = "name" });
            return lEdit;
        }
    }

    /// <summary>
    /// Lets the user pick a query file (*.asq) and accepts it only if the query module judges the
    /// file usable.
    /// </summary>
    public class FileSelectProviderWCIsso : EditorProvider
    {
        public override DevExpress.XtraEditors.Repository.RepositoryItem GetEditor()
        {
            var bEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            bEdit.Buttons.Clear();
            bEdit.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            // `EditValueChanged` fires with the default timing, not on each keystroke delay.
            bEdit.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            bEdit.ButtonClick += delegate (object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
            {
                var fdlg = new System.Windows.Forms.OpenFileDialog();
                fdlg.Filter = $"Запросы { aisAppCoordinator.Instance.AppName }|*.asq";
                if (fdlg.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                {
                    IaisModule module = aisAppCoordinator.Instance.GetModule(aisModuleEnum.QueryModule);
                    System.Reflection.MethodInfo method = module?.GetType().GetMethod("IsQueryFromFileValid");
                    List<Tuple<string, string>> _codes = new List<Tuple<string, string>>();

                    // `IsQueryFromFileValid` on the query module decides whether the file is
                    // usable. When it returns false, a message is shown and the editor value stays
                    // as it was.
                    if (method != null && (bool)method.Invoke(module, new object[] { fdlg.FileName }))
                    {
                        (sender as DevExpress.XtraEditors.ButtonEdit).Text = fdlg.FileName;
                        (sender as DevExpress.XtraEditors.ButtonEdit).EditValue = fdlg.FileName;
                        ((sender as DevExpress.XtraEditors.ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).FocusedNode.SetValue(((sender as DevExpress.XtraEditors.ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).FocusedColumn.VisibleIndex, fdlg.FileName);
                        ((sender as DevExpress.XtraEditors.ButtonEdit).Parent as DevExpress.XtraTreeList.TreeList).PostEditor();
                        // Raises the provider's `ValueChanged`, which the settings form uses to
                        // enable Apply.
                        invokeValueChanged(sender);
                    }
                    else
                        MessageBox.Show($"Файл запросной подсистемы {fdlg.FileName} не может быть использован для выборки сведений в рабочем списке и списке ИССО: в перечне параметров отсутствует Код ИССО из группы параметров \"Общие сведения\"",
                            $"Настройки { aisAppCoordinator.Instance.AppName }",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Asterisk);
                }
                fdlg.Dispose();
            };

            return bEdit;
        }
    }
    #endregion

}
