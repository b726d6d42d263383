/*
 * Base for modules that own an MDI form and a ribbon page in the main application window. Start
 * binds the given form to the application, creates and selects a ribbon page tagged with the
 * module, and shows the form. Closing the form calls Terminate, which removes the bar items and
 * the page and unregisters the module. Activate restores the form and reselects the page. The
 * virtual members supply defaults that subclasses replace: a null legend, no focused object, empty
 * lists, no buttons and placeholder texts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

using AisModuleCore;

namespace AisModuleCoreUI
{
    public class aisClientInterfaceModule : aisClientModule
    {
        /// <summary>
        /// Holds the items this module has added to the shared ribbon so that ClearBarItems can
        /// remove exactly those items.
        /// </summary>
        protected List<BarItem> barItems = new List<BarItem>();

        public virtual void AddBarItem(BarItem item)
        {
            // An item that is already tracked is skipped, so adding the same item twice registers
            // it on the ribbon only once.
            if (barItems.IndexOf(item) == -1)
            {
                aisUICoordinator.Instance.ApplicationRibbon.Items.Add(item);
                barItems.Add(item);
            }
        }

        public virtual void AddBarItem(params BarItem[] items)
        {
            foreach (BarItem item in items)
                AddBarItem(item);
        }

        public virtual void ClearBarItems()
        {
            foreach (BarItem item in barItems)
                aisUICoordinator.Instance.ApplicationRibbon.Items.Remove(item);
            barItems.Clear();
        }

        /// <summary>
        /// Текущая активная легенда, связанная с модулем и его основной карточкой по данным, (null - нет дополнительной легенды) 
        /// </summary>
        public virtual aisLegend Legend
        {
            get { return null; }
        }

        /// <summary>
        /// Текущий выбранный isso в основной карточке данных модуля (-1 если нет выбранных)
        /// </summary>
        public virtual int FocusedIsso()
        {
            return -1;
        }

        /// <summary>
        /// Текущий список выбранных isso в карточке данных модуля (пустой список если нет выбранных)
        /// </summary>
        public int[] IssoList() => IssoList(aisGetIssoListType.Selected);

        public virtual int[] IssoList(aisGetIssoListType issoListType)
        {
            return new int[0];
        }

        public ais7ClientModuleForm ModuleForm
        {
            get;
            protected set;
        }

        public RibbonPage ModulePage
        {
            get;
            protected set;
        }

        public virtual string ModuleName
        {
            get { return "Имя не определено"; }
        }

        public virtual string ModuleDescription
        {
            get { return "Описание не определено"; }
        }

        public virtual BarButtonItem GetModuleButton(aisModuleButtonType bType)
        {
            return null;
        }

        public virtual BarBaseButtonItem GetPluginButton<T>(int buttonId = -1)
        {
            if (IsPluginLoaded<T>())
                return (BarBaseButtonItem)((GetPlugin<T>() as aisModulePlugin)?.GetButton(buttonId));
            return null;
        }

        public virtual bool Start(aisModuleParams mParams, ais7ClientModuleForm moduleForm)
        {
            // The form is still bound and shown whatever base.Start returns; the result is only
            // passed back to the caller.
            bool result = base.Start(mParams);

            this.ModuleForm = moduleForm;
            this.ModuleForm.MdiParent = aisUICoordinator.Instance.ApplicationForm;
            this.ModuleForm.StartPosition = FormStartPosition.WindowsDefaultBounds;
            this.ModuleForm.Text = ModuleName;

            // Closing the module form ends the module, so the form's lifetime controls the
            // module's lifetime.
            this.ModuleForm.FormClosed += (object sender, FormClosedEventArgs e) =>
            {
                this.Terminate();
            };

            // When this module's ribbon page is already selected and the form has lost focus,
            // activating the form reselects the module. The null checks cover activation before
            // ModulePage is assigned a few lines below.
            this.ModuleForm.Activated += (object sender, EventArgs e) =>
            {
                if ((this.ModulePage != null) && (this.ModulePage.Ribbon != null) && (this.ModulePage.Ribbon.SelectedPage == this.ModulePage)
                    && (!this.ModuleForm.Focused))
                {
                    this.Activate();
                }
            };

            // Tag = this lets code holding only the ribbon page get back to the owning module.
            ModulePage = new RibbonPage() { Tag = this };
            ModulePage.Text = ModuleName;
            aisUICoordinator.Instance.ApplicationRibbon.Pages.Add(ModulePage);
            aisUICoordinator.Instance.ApplicationRibbon.SelectedPage = ModulePage;

            this.ModuleForm.Show();
            return result;
        }

        public override bool Start(aisModuleParams mParams)
        {
            // Used when a subclass supplies no form of its own: a plain base form bound to this
            // module.
            ais7ClientModuleForm moduleForm = new ais7ClientModuleForm(this);

            return Start(mParams, moduleForm);
        }

        public override void Terminate() 
        {
            ClearBarItems();
            // A page that was never added or is already detached has no Ribbon and is left alone.
            if ((ModulePage != null) && (ModulePage.Ribbon != null))
                ModulePage.Ribbon.Pages.Remove(ModulePage);

            aisAppCoordinator.Instance.RemoveModule(this); 
            base.Terminate(); 
        }

        public virtual void Activate()
        {
            if (this.ModuleForm != null)
            {
                if (this.ModuleForm.WindowState == FormWindowState.Minimized)
                {
                    // A minimized form is restored to the state of the current active MDI child,
                    // such as Maximized, unless that child is also minimized, in which case the
                    // form returns to Normal.
                    FormWindowState ws = FormWindowState.Normal;
                    if ((aisUICoordinator.Instance.ApplicationForm.ActiveMdiChild != null) && 
                        (aisUICoordinator.Instance.ApplicationForm.ActiveMdiChild.WindowState != FormWindowState.Minimized))
                        ws = aisUICoordinator.Instance.ApplicationForm.ActiveMdiChild.WindowState;
                    this.ModuleForm.WindowState = ws;
                }
                this.ModuleForm.Activate();
            }
            if ((this.ModulePage != null) && (this.ModulePage.Ribbon != null))
                this.ModulePage.Ribbon.SelectedPage = this.ModulePage;
        }


        public override aisStartOrder StartOrder()
        {
            return aisStartOrder.LAST;
        }

        /// <summary>
        /// Проверка перед работой модуля: клиент, зарегистрированный только для печати отчетов по ИССО, получает AisIssoOnlyException.
        /// Признака такой регистрации (настройки, поля ключа) в этой сборке нет: проверка проходит всегда
        /// </summary>
        protected void checkIfAisIssoOnly() { }
    }

    public class AisIssoOnlyException : Exception { }
}
