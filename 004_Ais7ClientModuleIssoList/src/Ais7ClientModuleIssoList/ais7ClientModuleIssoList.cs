/* TAGS: IssoList, Isso, List, UI */

using Ais7UI.ClientInterface;
using System;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

using AisModuleCore;
using AisModuleCoreUI;
using AisClientModules;
using AisClientModuleIssoView;
using AisClientModuleIssoView.SubModules;
using Ais7ClientModuleIssoList.Properties;
using AisClientModuleIssoView.ais7GridControl;
using AisConfig;
using AisSysUtils;
using Ais7Admin.ClientModules;
using Ais7IssoList;
using Ais7IssoManagement.Requests;
using Ais7ClientModuleFoto;
using Ais7Utils;

namespace Ais7ClientModuleIssoList
{
	/// <inheritdoc />
	/// <summary>
	/// Модуль со списком ИССО
	/// </summary>
	public class ais7ClientModuleIssoList : ais7ClientModuleIssoListBase
	{
		aisUICoordinator uicoordinator => aisUICoordinator.Instance;

		/// <summary>
		/// For the internal-subsystem list, rows are joined only when the base rule allows it and
		/// the "Объединить строки" toggle is pressed; that toggle is created in Start only for this
		/// list type. Every other list type uses the base rule unchanged.
		/// </summary>
		protected override Boolean forceJoinRows => issoListType == IssoListType.SubsystemInternal ? base.forceJoinRows && bJoinRows.Down : base.forceJoinRows;

		/// <summary>
		/// Sends the selected structures to the repair-plan module. The flag chooses the mode: true
		/// is the repair-plan entry of the grid popup, and false is the plan-evaluation entry.
		/// </summary>
		private void ToPlan(Boolean remontPlan)
		{
			// The module is obtained first and only then is the issoSelected message broadcast
			// with the selected list.
			modules.GetModule(aisModuleEnum.ClientModuleRemontPlan, new aisModuleParams(aisModuleParamKey.remontPlan, remontPlan));
			modules.SendMessage(this, (Int32)aisMessageCode.issoSelected, GetSelectedList(grid));
		}

		/// <summary>
		/// Adds the grid's selected structures to the table module; sender and event args are not
		/// read, so the popup menu can call this with nulls.
		/// </summary>
		private void bToTable_ItemClick(object sender, ItemClickEventArgs e)
		{
			// The selection is taken once, before the table module is looked up or started.
			var selected = GetSelectedList(grid);
			/* поскольку режимы добавления в таблицу разные, нужно догадываться, какой из режимов выбрал пользователь */
			if (modules.IsModuleStarted<ais7ClientModuleTable>())
			{
				// When the table module is already running, the list goes in through the overload
				// with an explicit add mode and two flags.
				var table = (modules.GetModule<ais7ClientModuleTable>() as ais7ClientModuleTable);
				if (table != null)
					table.AddIssoList(selected, ais7TableAddIssoMode.Add, false, true);
			}
			else
			{
				// When the table module is not yet running, GetModule is what starts it, and the
				// list is added with the plain overload.
				var table = (modules.GetModule<ais7ClientModuleTable>() as ais7ClientModuleTable);
				if (table != null)
					table.AddIssoList(selected);
			}
		}

		///
		/// Устанавливает фильтры по типам
		///
		private void typeFilter_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Re-applies the button's own new Checked value so that its glyph and the query
			// generator stay in step with the click, then reloads the grid.
			setTypeFilterState(e.Item as BarCheckItem, (e.Item as BarCheckItem).Checked);
			UpdateData();
		}

		/// <summary>
		/// Sets a type or material button's pressed state, picks its glyph from filterImages and
		/// tells the query generator about the change by the button's Name. The button's Tag must
		/// already hold its index, and filterImages must already be filled.
		/// </summary>
		protected void setTypeFilterState(BarCheckItem item, Boolean state)
		{
			item.Checked = state;
			// filterImages holds 20 images, so Count / 2 is 10. A pressed button gets index Tag,
			// and an unpressed one gets Tag + 10. For example, bTruba has Tag 1: pressed it shows
			// index 1, unpressed it shows index 11.
			item.Glyph = filterImages.Images[(int)item.Tag + filterImages.Images.Count / 2 * Convert.ToInt32(!item.Checked)];
			queryGenerator.UpdateCheckedState(item.Name, item.Checked);
		}

		/// <summary>
		/// Restores the saved grid columns and the saved management-unit filter, and returns the
		/// grid config, which is null when none was saved. Type and material button states are not
		/// read here; Start restores them.
		/// </summary>
		public ais7GridControlConfig LoadConfig()
		{
			// The key is built from the declared class, so both sections read here match the ones
			// SaveConfig writes.
			var bp_sectionkey = (typeof(ais7ClientModuleIssoList).ToString() ?? "");
			// Grid layout is stored per list type under the class name plus "_" plus issoListType.
			// The filter section below is shared by all list types.
			var result = (ais7GridControlConfig)aisConfig.GetUserSection($"{bp_sectionkey}_{issoListType}");
			if (result != null)
			{
				result.ReadColumns(grid);
			}

			var filterConfig = (ais7IssoListFilterConfig)aisConfig.GetUserSection($"{bp_sectionkey}.FilterState");
			// SkipUpdate is held true while the selection and list sizes are set and cleared
			// afterwards, the same pattern used wherever several filters change at once.
			queryGenerator.SkipUpdate = true;
			if (filterConfig != null)
			{
				// Only the management-unit selection and the two list sizes are restored. The
				// region selection itself is not part of the saved filter.
				queryGenerator.cbUpr.SelectItems(filterConfig.UprList);
				queryGenerator.cbUpr.ListSize = filterConfig.UprListSize;
				queryGenerator.cbRegion.ListSize = filterConfig.RegionListSize;
			}
			else queryGenerator.cbUpr.SelectItems(queryGenerator.cbUpr.Items[0]);

			// When no filter was saved, the first management-unit item is selected instead.
			queryGenerator.SkipUpdate = false;

			return result;
		}

		/// <summary>
		/// Writes the grid columns and the filter state to the user's settings under the same two
		/// keys LoadConfig reads. It runs when the module form is closing.
		/// </summary>
		public void SaveConfig()
		{
			var b_sectionkey = (typeof(ais7ClientModuleIssoList).ToString() ?? "");
			var gridConfig = new ais7GridControlConfig();
			gridConfig.WriteColumns(grid);
			aisConfig.SetUserSection(string.Format("{0}_{1}", b_sectionkey, issoListType), gridConfig);

			// Stored are the selected management-unit ids, the ten type and material flags and two
			// list sizes. WoodChecked carries the state of bOtherMat.
			var filterConfig = new ais7IssoListFilterConfig
			{
				/* Фильтрация */
				UprList = queryGenerator.cbUpr.SelectedInt32List().ToArray(),

				TrubaChecked = queryGenerator.bTruba.Checked,
				BridgeChecked = queryGenerator.bBridge.Checked,
				HumanChecked = queryGenerator.bHuman.Checked,
				OtherChecked = queryGenerator.bOther.Checked,
				WallChecked = queryGenerator.bWall.Checked,
				LosChecked = queryGenerator.bLos.Checked,
				SteelChecked = queryGenerator.bSteel.Checked,
				BetonChecked = queryGenerator.bbBeton.Checked,
				StoneChecked = queryGenerator.bStone.Checked,
				WoodChecked = queryGenerator.bOtherMat.Checked,

				UprListSize = queryGenerator.cbUpr.ListSize,
				RegionListSize = queryGenerator.cbRegion.ListSize
			};

			aisConfig.SetUserSection(b_sectionkey + ".FilterState", filterConfig);
		}

		/// <summary>
		/// Builds the SQL for the current list type from the query generator's filter state and
		/// runs it through the database module, returning the rows as a DataTable.
		/// </summary>
		protected override DataTable getNewData
		{
			get
			{
				var db = modules.GetModule<AisDatabaseCore.IaisDatabase>();

				var sql = queryGenerator.makeSQL(issoListType);
				var dt = db.ExecSQLReader(sql);

				return dt;
			}
		}




		/// <summary>
		/// Ten normal glyphs at indices 0–9 followed by their ten alternate glyphs at 10–19,
		/// indexed by each filter button's Tag.
		/// </summary>
		private ImageList filterImages;
		/// <summary>
		/// Toggle that feeds forceJoinRows; it stays null unless the list type is
		/// SubsystemInternal.
		/// </summary>
		private BarButtonItem bJoinRows;


		/// <summary>
		/// Ribbon button on the main page; a click opens the list with the default start option,
		/// and its drop-down offers the other options.
		/// </summary>
		private BarButtonItem mainButton;

		/// <summary>
		/// Rebuilds the main button's drop-down from the current start options. It runs once from
		/// Init and again after every user-settings change, and each call replaces the popup menu
		/// with a new one.
		/// </summary>
		void makeButtonMenu()
		{
			// A fresh PopupMenu means entries from an earlier call are dropped from the drop-down.
			var oldMenu = mainButton.DropDownControl as PopupMenu;
			if (oldMenu != null)
			{
				foreach (var oldItem in oldMenu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).ToList())
				{
					uicoordinator.ApplicationRibbon.Items.Remove(oldItem);
					oldItem.Dispose();
				}
				oldMenu.Dispose();
			}
			mainButton.DropDownControl = new PopupMenu();
			mainButton.ButtonStyle = BarButtonStyle.DropDown;

			// Each entry opens this module with that option's value. The lambda captures the loop
			// variable, which C# gives a new copy per iteration, so every button keeps its own
			// value.
			foreach (var item in ais7IssoList.StartOptions)
			{
				var subItemButton = ais7ClientInterfaceControls.CreateButton(item.Description);
				((PopupMenu)mainButton.DropDownControl).ItemLinks.Add(subItemButton);
				subItemButton.ItemClick += (_, __) =>
				{
					modules.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, item.Value));
				};
				// The buttons are also added to the ribbon's Items collection next to their link
				// in the popup.
				uicoordinator.ApplicationRibbon.Items.Add(subItemButton);
			}

			// The last entry starts a separate group (the true argument) and opens the lazy
			// variant of the list instead of passing a start option.
			var subItemWithPreconfiguredFilters = ais7ClientInterfaceControls.CreateButton(ModuleName + " (с предварительной настройкой фильтров)");
			((PopupMenu)mainButton.DropDownControl).ItemLinks.Add(subItemWithPreconfiguredFilters, true);
			uicoordinator.ApplicationRibbon.Items.Add(subItemWithPreconfiguredFilters);
			subItemWithPreconfiguredFilters.ItemClick += (_, __) => modules.GetModule<ais7ClientModuleIssoListLazy>();

		}

        /// <summary>
        /// Init модуля
        /// </summary>
        /// <returns>Код результата выполнения</returns>
        public override aisModuleInitResult Init()
        {
            // Without an application ribbon there is nowhere to place the buttons, so
            // initialisation reports an error.
            if (uicoordinator.ApplicationRibbon == null) return aisModuleInitResult.error;

            var list = ais7ClientInterfaceControls.GetPageGroup("Главная", "Основные подсистемы");
			// The drop-down menu is rebuilt when user settings change.
			uicoordinator.UserSettingsChanged += (s, _) => makeButtonMenu();

			// The main button is created before makeButtonMenu runs, because the menu is attached
			// to it.
			mainButton = ais7ClientInterfaceControls.CreateButton(ModuleName, null, null, Resources.issoList1);
			makeButtonMenu();
			list.ItemLinks.Add(mainButton);
			mainButton.ItemClick += (_, _2) => modules.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));

			// A small toolbar button does the same as a click on the main button.
			var startButton = ais7ClientInterfaceControls.CreateButton(null, ModuleName, Resources.issoList_small);
			startButton.ItemClick += (_, _2) => modules.GetModule<ais7ClientModuleIssoList>(new aisModuleParams(aisModuleParamKey.startOption, ais7IssoList.DefaultStartOption));
			uicoordinator.ApplicationRibbon.Toolbar.ItemLinks.Add(startButton);

			/* Обработка команды "Открыть карточку ИССО" с параметром "Код ИССО" */
			if (modules.IsModuleTypeLoaded(typeof(ais7ClientCommandExecutor), false))
				modules.GetModule<ais7ClientCommandExecutor>().Register("OPENISSO", arg =>
				{
					// The command argument is a comma-separated list of structure codes, and each
					// code opens its own card. For "12,abc,40", codes 12 and 40 are checked, and
					// "abc" is skipped because it does not parse.
					foreach (var isso_id in arg.Split(','))
					{
						if (int.TryParse(isso_id, out int id))
						{
							// A card is opened only if a row with that code exists in I_ISSO for
							// the current database; otherwise the code is ignored without a
							// message.
							var isso_exists = Convert.ToInt32(modules.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar($"select count(*) FROM I_ISSO where C_ISSO = {id} and C_DATABASE = {modules.DatabaseId}")) > 0;
							if (isso_exists)
							{
								// A minimised main window is restored as maximised and brought to
								// the front before the card opens.
								if (uicoordinator.ApplicationForm.WindowState == FormWindowState.Minimized)
									uicoordinator.ApplicationForm.WindowState = FormWindowState.Maximized;
								uicoordinator.ApplicationForm.Activate();
								modules.GetModule<aisClientModuleIssoView>(new aisModuleParams(aisModuleParamKey.issoId, id));
							}
						}
					}
				});

			return aisModuleInitResult.success;
		}

        public override String ModuleName => "Список сооружений";

        public override String ModuleDescription => "Список сооружений";

		/// <summary>
		/// The SQL text for the current filters, built the same way getNewData builds it.
		/// </summary>
		public string SQLquery => queryGenerator.makeSQL(issoListType);

        public override ais7QgFieldDescription.GridType ModuleGridType
        {
            get { return ais7QgFieldDescription.GridType.internalInformation; }
        }

        public override aisStartOrder StartOrder() { return aisStartOrder.issostates; }

        /// <summary>
        /// Builds the module's ribbon: filter buttons and lists, operation buttons and popup
        /// entries. It then restores saved settings, loads the first data and hooks config saving
        /// to form closing. The order matters, because glyph indices, Names and Tags must all be in
        /// place before setTypeFilterState runs.
        /// </summary>
        public override Boolean Start(aisModuleParams mParams)
        {
			// The structure count for the current database decides how the list filters apply
			// changes.
			int issoCount = Convert.ToInt32(modules.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLScalar($"select count(*) from i_isso where c_database = {modules.DatabaseId}"));

			// The ten type and material check buttons and the list filters are created before
			// base.Start is called.
			queryGenerator.bBridge = ais7ClientInterfaceControls.CreateCheckButton("Мостовой переход", null, Resources.most);
			queryGenerator.bTruba = ais7ClientInterfaceControls.CreateCheckButton("Труба", null, Resources.truba);
			queryGenerator.bHuman = ais7ClientInterfaceControls.CreateCheckButton("Пешеходный мост", null, Resources.pMost);
			queryGenerator.bWall = ais7ClientInterfaceControls.CreateCheckButton("Подпорная стенка", null, Resources.wall);
			queryGenerator.bLos = ais7ClientInterfaceControls.CreateCheckButton("ЛОС", null, Resources.los);
			queryGenerator.bOther = ais7ClientInterfaceControls.CreateCheckButton("Прочие", null, Resources.tonnel);
			queryGenerator.bSteel = ais7ClientInterfaceControls.CreateCheckButton("Металл", null, Resources.metall);
			queryGenerator.bbBeton = ais7ClientInterfaceControls.CreateCheckButton("Железобетон", null, Resources.beton);
			queryGenerator.bStone = ais7ClientInterfaceControls.CreateCheckButton("Камень/бетон", null, Resources.kamen);
			queryGenerator.bOtherMat = ais7ClientInterfaceControls.CreateCheckButton("Смешанный/прочие", null, Resources.derevo);

			queryGenerator.cbState = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, " Статус ИССО", "Статус ИССО");
			// With more than 3000 structures in the database, this filter and the region, district
			// and road filters get ApplyOnLinkClick. The contractor filter does not.
			queryGenerator.cbState.ApplyOnLinkClick = issoCount > 3000;
			queryGenerator.cbUpr = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, "Управление", "Управление");
			queryGenerator.cbUpr.ApplyOnLinkClick = issoCount > 3000;
			queryGenerator.cbRegion = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, "Регион", "Регион");
			queryGenerator.cbRegion.ApplyOnLinkClick = issoCount > 3000;
			queryGenerator.cbRa = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, " Район", "Район");
			queryGenerator.cbRa.ApplyOnLinkClick = issoCount > 3000;
			queryGenerator.cbDor = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, " Дорога", "Дорога");
			queryGenerator.cbDor.ApplyOnLinkClick = issoCount > 3000;
			queryGenerator.cbOrg = new ais7RibbonListFilter(uicoordinator.ApplicationRibbon, " Подрядчик", "Подрядчик");

			/*		Клиентские настройки		*/
			filterImages = new ImageList();

			// The image list exists before base.Start, but its images are added only after it.
			base.Start(mParams);


			filterImages.ColorDepth = ColorDepth.Depth32Bit;
			filterImages.ImageSize = new Size(32, 32);
			// These are the normal glyphs, in the same order as the Tags 0–9 given below.
			filterImages.Images.Add(Resources.most);
			filterImages.Images.Add(Resources.truba);
			filterImages.Images.Add(Resources.pMost);
			filterImages.Images.Add(Resources.wall);
			filterImages.Images.Add(Resources.los);
			filterImages.Images.Add(Resources.tonnel);
			filterImages.Images.Add(Resources.metall);
			filterImages.Images.Add(Resources.beton);
			filterImages.Images.Add(Resources.kamen);
			filterImages.Images.Add(Resources.otherMat);

			// These are the alternate glyphs, in the same order, at indices 10–19.
			filterImages.Images.Add(Resources.most1);
			filterImages.Images.Add(Resources.truba1);
			filterImages.Images.Add(Resources.pMost1);
			filterImages.Images.Add(Resources.wall1);
			filterImages.Images.Add(Resources.los1);
			filterImages.Images.Add(Resources.tonnel1);
			filterImages.Images.Add(Resources.metall1);
			filterImages.Images.Add(Resources.beton1);
			filterImages.Images.Add(Resources.kamen1);
			filterImages.Images.Add(Resources.otherMat1);

			/* Инициализация кнопок на ленте */
			queryGenerator.bBridge.ItemClick += typeFilter_ItemClick;
			// Name is the key the query generator receives in UpdateCheckedState; Tag is the
			// button's glyph index.
			queryGenerator.bBridge.Name = "bBridge";
			queryGenerator.bBridge.Tag = 0;
			queryGenerator.bTruba.ItemClick += typeFilter_ItemClick;
			queryGenerator.bTruba.Name = "bTruba";
			queryGenerator.bTruba.Tag = 1;
			queryGenerator.bHuman.ItemClick += typeFilter_ItemClick;
			queryGenerator.bHuman.Name = "bHuman";
			queryGenerator.bHuman.Tag = 2;
			queryGenerator.bWall.ItemClick += typeFilter_ItemClick;
			queryGenerator.bWall.Name = "bWall";
			queryGenerator.bWall.Tag = 3;
			queryGenerator.bLos.ItemClick += typeFilter_ItemClick;
			queryGenerator.bLos.Name = "bLos";
			queryGenerator.bLos.Tag = 4;
			queryGenerator.bOther.ItemClick += typeFilter_ItemClick;
			queryGenerator.bOther.Name = "bOther";
			queryGenerator.bOther.Tag = 5;
			queryGenerator.bSteel.ItemClick += typeFilter_ItemClick;
			queryGenerator.bSteel.Name = "bSteel";
			queryGenerator.bSteel.Tag = 6;
			queryGenerator.bbBeton.ItemClick += typeFilter_ItemClick;
			queryGenerator.bbBeton.Name = "bbBeton";
			queryGenerator.bbBeton.Tag = 7;
			queryGenerator.bStone.ItemClick += typeFilter_ItemClick;
			queryGenerator.bStone.Name = "bStone";
			queryGenerator.bStone.Tag = 8;
			queryGenerator.bOtherMat.ItemClick += typeFilter_ItemClick;
			queryGenerator.bOtherMat.Name = "bOtherMat";
			queryGenerator.bOtherMat.Tag = 9;

			/* Загрузка сохраненного состояния кнопок */
			var filterConfig = (ais7IssoListFilterConfig)aisConfig.GetUserSection(GetType().ToString() + ".FilterState");
			// Without a saved filter section, every type and material starts pressed except
			// bTruba. The key here uses the runtime type, whereas LoadConfig and SaveConfig use
			// the declared class, and the two coincide when the instance is exactly this class.
			setTypeFilterState(queryGenerator.bBridge, filterConfig != null ? filterConfig.BridgeChecked : true);
			setTypeFilterState(queryGenerator.bTruba, filterConfig != null ? filterConfig.TrubaChecked : false);
			setTypeFilterState(queryGenerator.bHuman, filterConfig != null ? filterConfig.HumanChecked : true);
			setTypeFilterState(queryGenerator.bWall, filterConfig != null ? filterConfig.WallChecked : true);
			setTypeFilterState(queryGenerator.bLos, filterConfig != null ? filterConfig.LosChecked : true);
			setTypeFilterState(queryGenerator.bOther, filterConfig != null ? filterConfig.OtherChecked : true);
			setTypeFilterState(queryGenerator.bSteel, filterConfig != null ? filterConfig.SteelChecked : true);
			setTypeFilterState(queryGenerator.bbBeton, filterConfig != null ? filterConfig.BetonChecked : true);
			setTypeFilterState(queryGenerator.bStone, filterConfig != null ? filterConfig.StoneChecked : true);
			setTypeFilterState(queryGenerator.bOtherMat, filterConfig != null ? filterConfig.WoodChecked : true);

			/* Подстановка картинок кнопок для отжатых кнопок */
			queryGenerator.bBridge.GlyphDisabled = Resources.most1;
			queryGenerator.bTruba.GlyphDisabled = Resources.truba1;
			queryGenerator.bHuman.GlyphDisabled = Resources.pMost1;
			queryGenerator.bWall.GlyphDisabled = Resources.wall1;
			queryGenerator.bLos.GlyphDisabled = Resources.los1;
			queryGenerator.bOther.GlyphDisabled = Resources.tonnel1;
			queryGenerator.bSteel.GlyphDisabled = Resources.metall1;
			queryGenerator.bbBeton.GlyphDisabled = Resources.beton1;
			queryGenerator.bStone.GlyphDisabled = Resources.kamen1;
			queryGenerator.bOtherMat.GlyphDisabled = Resources.derevo1;

			/*		Подготовка интерфейса		*/
			AddBarItem(queryGenerator.bBridge);
			AddBarItem(queryGenerator.bTruba);
			AddBarItem(queryGenerator.bHuman);
			AddBarItem(queryGenerator.bWall);
			// The ЛОС button is shown only when the query generator reports that ЛОС exists.
			if (queryGenerator.losExists) AddBarItem(queryGenerator.bLos);
			AddBarItem(queryGenerator.bOther);
			AddBarItem(queryGenerator.bSteel);
			AddBarItem(queryGenerator.bbBeton);
			AddBarItem(queryGenerator.bStone);
			AddBarItem(queryGenerator.bOtherMat);
			AddBarItem(queryGenerator.cbState);

			// The first group holds the type and material buttons, then the management-unit and
			// region lists.
			var gr = new DevExpress.XtraBars.Ribbon.RibbonPageGroup { Text = "Основные параметры фильтрации",	ShowCaptionButton = false };
			ModulePage.Groups.Add(gr);
			/* Вертикальный контейнер для фильтров по типу и пустые элемента для разделения кнопок на 3 столбца */
			var cont = new BarButtonGroup();
			// The blank items pad the vertical container, and emptySpace ends the type buttons
			// before the material buttons in the layout.
			AddBarItem(cont);
			var emptySpace = new BarStaticItem() { Caption = " " };
			var emptySpace2 = new BarStaticItem() { Caption = " " };
			AddBarItem(emptySpace);
			AddBarItem(emptySpace2);
			cont.ItemLinks.Add(queryGenerator.bBridge);
			cont.ItemLinks.Add(queryGenerator.bTruba);
			cont.ItemLinks.Add(queryGenerator.bHuman);
			cont.ItemLinks.Add(queryGenerator.bOther);
			cont.ItemLinks.Add(queryGenerator.bWall);
			if(queryGenerator.losExists) cont.ItemLinks.Add(queryGenerator.bLos);
			cont.ItemLinks.Add(emptySpace);
			cont.ItemLinks.Add(queryGenerator.bSteel);
			cont.ItemLinks.Add(queryGenerator.bbBeton);
			cont.ItemLinks.Add(queryGenerator.bStone);
			cont.ItemLinks.Add(queryGenerator.bOtherMat);

			// The second group holds district, road, contractor, km range, status and
			// clear-filter.
			var gr2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup() { Text = "Дополнительные параметры фильтрации", ShowCaptionButton = false };
			gr.ItemLinks.Add(cont, false, "", "", false);
			ModulePage.Groups.Add(gr2);

			// Every change in a list filter reloads the grid.
			queryGenerator.cbUpr.FilterChanged += (sender, e) => UpdateData();
			queryGenerator.cbRegion.FilterChanged += (sender, e) => UpdateData();
			queryGenerator.cbRa.FilterChanged += (sender, e) => UpdateData();
			queryGenerator.cbDor.FilterChanged += (sender, e) => UpdateData();
			queryGenerator.cbOrg.FilterChanged += (sender, e) => UpdateData();
			queryGenerator.cbState.FilterChanged += (sender, e) => UpdateData();

			// The km-range box takes an open or closed range: "..-100" means up to 100 km,
			// "100-.." means from 100 km on, and "30-50" means from 30 to 50 km.
			queryGenerator.tbWIsso = ais7ClientInterfaceControls.CreateTextBox(" Расположение (км)", "Расположение ИССО на опеределнном км или в диапазоне. Примеры: \nдо 100км\t\t\t ..-100 \nот 100км и дальше\t 100-.. \nот 30 до 50км\t\t 30-50");
			queryGenerator.tbWIsso.Width = 120;
			// Each edit of the km text reloads the grid.
			queryGenerator.tbWIsso.EditValueChanged += (sender, e) => UpdateData();
			var miClearFilters = ais7ClientInterfaceControls.CreateButton("Очистить фильтр", null, Resources.filterClear);
			// Clears district, road, contractor and km range and sets the status filter to state
			// 20 alone. Management unit, region and the type buttons keep their values. Updates
			// are skipped during the changes, so the grid reloads once at the end.
			miClearFilters.ItemClick += (sender, e) =>
			{
				queryGenerator.SkipUpdate = true;
				queryGenerator.cbDor.ClearSelection();
				queryGenerator.cbRa.ClearSelection();
				queryGenerator.cbOrg.ClearSelection();
				queryGenerator.tbWIsso.EditValue = "";
				queryGenerator.cbState.SelectItems(20);
				queryGenerator.SkipUpdate = false;
				UpdateData();
			};
			gr.ItemLinks.Add(queryGenerator.cbUpr);
			gr.ItemLinks.Add(queryGenerator.cbRegion);
			gr2.ItemLinks.Add(queryGenerator.cbRa);
			gr2.ItemLinks.Add(queryGenerator.cbDor);
			gr2.ItemLinks.Add(queryGenerator.cbOrg);

			/* Загрузка выпадающего списка основных параметров */
			queryGenerator.SkipUpdate = true;
			queryGenerator.cbUpr.AllItemsVisible = false;
			queryGenerator.cbUpr.NullValueText = "Все..";
			queryGenerator.cbRegion.AllItemsVisible = false;
			queryGenerator.cbRegion.NullValueText = "Все..";
			queryGenerator.cbRa.AllItemsVisible = false;
			queryGenerator.cbRa.NullValueText = "Все..";
			queryGenerator.cbDor.AllItemsVisible = false;
			queryGenerator.cbDor.NullValueText = "Все..";
			queryGenerator.cbOrg.AllItemsVisible = false;
			queryGenerator.cbOrg.NullValueText = "Все..";
			foreach (DataRow row in modules.GetModule<AisDatabaseCore.IaisDatabase>().ExecSQLReader("select * from s_issostate").Rows)
				queryGenerator.cbState.AddFilterItem(Convert.ToInt32(row["c_issostate"]), row["n_issostate"].ToString());
			queryGenerator.cbState.AllItemsVisible = false;
			queryGenerator.cbState.NullValueText = "Все..";
			queryGenerator.cbState.SelectItems(20, 30, 40);
			queryGenerator.cbState.Width = 150;
			queryGenerator.SkipUpdate = false;

			gr2.ItemLinks.Add(queryGenerator.tbWIsso);
			gr2.ItemLinks.Add(queryGenerator.cbState);
			gr2.ItemLinks.Add(miClearFilters);

			var gr3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup() { Text = "Операции", ShowCaptionButton = false };
			ModulePage.Groups.Add(gr3);

			// The photo and photo-reduction buttons open their submodules for the focused
			// structure and appear only when the photo module supplies a button.
			var FotoButton = ais7ClientModuleFoto.GetModuleButton(ais7FotoView.foto);
			if (FotoButton != null)
			{
				gr3.ItemLinks.Add(FotoButton);
				FotoButton.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientModuleFoto,
					FocusedIsso());
			}

			var FotoDecreaseButton = ais7ClientModuleFoto.GetModuleButton(ais7FotoView.fotoDecrease);
			if (FotoDecreaseButton != null)
			{
				gr3.ItemLinks.Add(FotoDecreaseButton);
				FotoDecreaseButton.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientModuleFotoPDF, FocusedIsso());
			}

			var SensorButton = uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleSensors, aisModuleButtonType.issoToAdd);
			if (SensorButton != null)
			{
				gr3.ItemLinks.Add(SensorButton);
				SensorButton.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientModuleSensors, FocusedIsso());
			}

			// These optional buttons appear only when their module type is loaded and supplies a
			// button.
			var RoadConditionButton = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRoadCondition, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleRoadCondition, aisModuleButtonType.subModuleRun) : null;
			if (RoadConditionButton != null)
			{
				gr3.ItemLinks.Add(RoadConditionButton);
				RoadConditionButton.ItemClick += (s, e) => modules.openSubModule(aisModuleEnum.ClientModuleRoadCondition, FocusedIsso());
			}

			var vToTable = uicoordinator.GetModuleButton<ais7ClientModuleTable>(aisModuleButtonType.eAddIssoList);
			if (vToTable != null)
			{
				gr3.ItemLinks.Add(vToTable);
				vToTable.ItemClick += bToTable_ItemClick;
				// The same action appears in the grid popup; the handler is called with nulls
				// because it does not read them.
				var miToTable = gridPopup.Items.Add(vToTable.Caption);
				miToTable.Click += (sender, e) => { bToTable_ItemClick(null, null); };
				miToTable.Image = vToTable.Glyph;
			}

			var vToPlan = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRemontPlan, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.issoToAdd) : null;
			if (vToPlan != null)
			{
				// Two popup entries call ToPlan: true for the repair-plan entry and false for the
				// plan-evaluation entry.
				var miToPlan = gridPopup.Items.Add(vToPlan.Caption);
				miToPlan.Click += (sender, e) => { ToPlan(true); };
				miToPlan.Image = uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.remontPlan).Glyph;
				// vToPlan is reused to take the caption of the plan-evaluation button.
				vToPlan = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleRemontPlan, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.planEvaluation) : null;
				var miToEval = gridPopup.Items.Add(vToPlan.Caption);
				miToEval.Click += (sender, e) => { ToPlan(false); };
				miToEval.Image = uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleRemontPlan, aisModuleButtonType.planToEval).Glyph;
			}

			var vToListAll = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleIssoListCollective, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleIssoListCollective, aisModuleButtonType.Start) : null;
			if (vToListAll != null)
			{
				gr3.ItemLinks.Add(vToListAll);
				// The ribbon button and the popup entry both open the collective-list module and
				// then send it the selected rows only.
				vToListAll.ItemClick += (sender, e) =>
				{
					modules.GetModule(aisModuleEnum.ClientModuleIssoListCollective);
					modules.SendMessage(this, (Int32)aisMessageCode.issoListAllSelected, GetSelectedList(grid, aisGetIssoListType.selected));
				};
				var miToListAll = gridPopup.Items.Add(vToListAll.Caption);
				miToListAll.Click += (sender, e) =>
				{
					modules.GetModule(aisModuleEnum.ClientModuleIssoListCollective);
					modules.SendMessage(this, (Int32)aisMessageCode.issoListAllSelected, GetSelectedList(grid, aisGetIssoListType.selected));
				};
				miToListAll.Image = uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleIssoListCollective, aisModuleButtonType.Start).Glyph;
			}

			if (issoListType == IssoListType.SubsystemInternal)
			{
				// The toggle starts pressed, and each change reloads the grid so forceJoinRows
				// takes effect.
				bJoinRows = ais7ClientInterfaceControls.CreateButton("Объединить строки", "Объединить строки для одного ИССО в одну строку", null, Resources.Join_rows);
				bJoinRows.ButtonStyle = BarButtonStyle.Check;
				bJoinRows.Down = true;
				bJoinRows.DownChanged += (_, __) => UpdateData();
				gr3.ItemLinks.Add(bJoinRows);
			}

			if (aisGeo.GeoButtons)
			{
				var Maps = aisGeo.GetButton();
				gr3.ItemLinks.Add(Maps);
				Maps.ItemClick += (sender, e) =>
				{
					// Showing on the map needs at least one structure from IssoList; otherwise the
					// user gets an information message.
					var issoList = IssoList();
					if (issoList.Length > 0) aisGeo.ShowOnMap(issoList);
					else MessageBox.Show("Для отображения сооружений необходимо выбрать не менее одного сооружения в списке", "Отображение ИССО на картах", MessageBoxButtons.OK, MessageBoxIcon.Information);
				};
			}

			if (modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleOperativeTask, false))
			{
				var newOTBtn = uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleOperativeTask, aisModuleButtonType.issoToAdd);
				gr3.ItemLinks.Add(newOTBtn);
				newOTBtn.ItemClick += (_, __) =>
				{
					// An operative task is opened for the focused row only, not the whole
					// selection. Its c_isso value is unboxed as Int32.
					var view = grid.Views[0] as DevExpress.XtraGrid.Views.Grid.GridView;
					var row = view.GetDataRow(view.FocusedRowHandle);
					var issoId = (Int32)row["c_isso"];
					modules.GetModule(aisModuleEnum.ClientModuleOperativeTask, new aisModuleParams(aisModuleParamKey.issoId, issoId));
				};
			}


			if (modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleCriticalDefect, false))
			{
				var btnSuppressedDefect = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleCriticalDefect, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleCriticalDefect, aisModuleButtonType.subModuleRun) : null;
				if (btnSuppressedDefect != null)
					gr3.ItemLinks.Add(btnSuppressedDefect);
			}

			ModuleForm.Icon = Resources.issoList;

			var NewRequestButton = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleIssoRequestNew, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleIssoRequestNew, aisModuleButtonType.Start) : null;
			if (NewRequestButton != null)
			{
				gridPopup.Items.Add(new ToolStripSeparator());
				gridPopup.Items.Add(NewRequestButton.Caption, NewRequestButton.Glyph).Click += (sender, e) =>
				{
					modules.GetModule(aisModuleEnum.ClientModuleIssoRequestNew);
				};
			}

			var ApproveIssoCard = modules.IsModuleTypeLoaded(aisModuleEnum.ClientModuleCommonIssoCard, false) ? uicoordinator.GetModuleButton(aisModuleEnum.ClientModuleCommonIssoCard, aisModuleButtonType.Start) : null;
			if (ApproveIssoCard != null)
			{
				var m = (ToolStripMenuItem)gridPopup.Items.Add(ApproveIssoCard.Caption, ApproveIssoCard.Glyph);
				m.DropDownItems.Add("Изменить тип").Click += (sender, e) =>
				{
					// "Изменить тип" starts the change-request module in the Duty operation and
					// adds the structure list to it. If the module cannot be obtained, a warning
					// is shown instead.
					var newRequestView = (ais7ClientModuleChangesRequest)modules.GetModule(aisModuleEnum.ClientModuleCommonIssoCard, new aisModuleParams(aisModuleParamKey.RequestOperation, ais7TypeRequest.Operation.Duty));
					if (newRequestView != null) newRequestView.AddIsso(IssoList(), ais7TypeRequest.Operation.Duty);
					else MessageBox.Show("При запуске модуля \"Заявка на изменение типов/перечня ИССО\" произошла ошибка", ModuleDescription, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				};
				m.DropDownItems.Add("Удалить").Click += (sender, e) =>
				{
					// "Удалить" adds the structure list to the change-request module with the
					// Delete operation.
					var newRequestView = modules.GetModule<ais7ClientModuleChangesRequest>();
					newRequestView.AddIsso(IssoList(), ais7TypeRequest.Operation.Delete);
				};
			}

			// The query generator is initialised with the management-unit filter before the saved
			// configuration is applied to that filter.
			queryGenerator.Init(queryGenerator.cbUpr);
			try
			{
				// A failure while loading saved settings is only logged; the module starts with
				// the defaults already set.
				LoadConfig();
			}
			catch (Exception ex)
			{
				AisLog.aisLogger.Write(ex);
			}
			// The first data load runs after every filter holds its final value.
			UpdateData();
			ModuleForm.FormClosing += (sender, e) =>
			{
				// Settings are saved each time the module form closes, so the next Start restores
				// them.
				SaveConfig();
			};
			return true;
		}
	}
}
