/*
 * Adds a support-service entry to the application ribbon when the module is initialised. Init
 * fails with mirError if the ribbon does not exist yet. When a support address is set and differs
 * from the portal address, Init adds a clickable static header item that opens that address.
 * GetPageGroup finds or creates a named ribbon page and group by their visible text. StartOrder
 * returns the value one above soRibbon.
 */
using AisModuleCore;
using AisWinServer;
using DevExpress.XtraBars;
using System;
using System.Windows.Forms;
using AisModuleCoreUI;
using AisDatabaseCore;
using AisClientModules.Properties;
using Ais7UI;
using System.Diagnostics;
using DevExpress.XtraBars.Ribbon;
using System.Drawing;

namespace AisClientModules
{
    public class aisClientModuleHelp : aisClientInterfaceModule
    {
        /// <summary>
        /// Hint falls back to the caption when null, and a null shortcut leaves the button without
        /// a key binding.
        /// </summary>
        private static BarButtonItem CreateButton(string caption, string hint, Image glyph, Image largeGlyph, BarShortcut bShortcut = null)
        {
            return new BarButtonItem()
            {
                Caption = caption,
                Hint = hint ?? caption,
                Glyph = glyph,
                LargeGlyph = largeGlyph,
                ItemShortcut = bShortcut
            };
        }
        /// <summary>
        /// Lookup is by visible text, so a second call with the same names reuses the existing page
        /// and group instead of duplicating them. Anything missing is created and appended at the
        /// end of its collection.
        /// </summary>
        private static RibbonPageGroup GetPageGroup(string pageName, string groupName)
        {
            RibbonPage pageResult = aisUICoordinator.Instance.ApplicationRibbon.Pages.GetPageByText(pageName);
            if (pageResult == null)
            {
                pageResult = new RibbonPage(pageName);
                aisUICoordinator.Instance.ApplicationRibbon.Pages.Add(pageResult);
            }
            RibbonPageGroup result = pageResult.Groups.GetGroupByText(groupName);
            
            if (result == null)
            {
                result = new RibbonPageGroup(groupName) { ShowCaptionButton = false };
                pageResult.Groups.Add(result);
            }
            return result;
        }

        public override aisModuleInitResult Init()
        {
            if (aisUICoordinator.Instance.ApplicationRibbon == null)
                return aisModuleInitResult.mirError;

            var portalAddress = aisAppCoordinator.Instance.PortalAddress;
            var sAddress = aisAppCoordinator.Instance.SupportAddress;
            var mainGroup = GetPageGroup("Главная", "Основные подсистемы");

            // For example, a support address equal to the portal address, or an empty one, adds no
            // item at all.
            if (portalAddress != sAddress && !String.IsNullOrEmpty(sAddress))
            {
                var btnHelp = new BarStaticItem()
                {
                    Caption = "Служба поддержки",
                    Hint = "Обратиться в службу поддержки",
                    Glyph = Resources.settings,
                };
                // Index 0 puts the item first among the page header links. The item is also added
                // to the ribbon's Items collection.
                aisUICoordinator.Instance.ApplicationRibbon.PageHeaderItemLinks.Insert(0, btnHelp);
                aisUICoordinator.Instance.ApplicationRibbon.Items.Add(btnHelp);
                // The handler captures the support address read during Init, so a later change to
                // SupportAddress does not affect it.
                btnHelp.ItemClick += (sender, e) => Process.Start(sAddress);
            }
            return aisModuleInitResult.mirOk;
        }



        public void doHelp(ais7ClientModuleForm moduleForm)
        {
        }

        /// <summary>
        /// Init depends on ApplicationRibbon already existing, and returns mirError otherwise.
        /// </summary>
        public override aisStartOrder StartOrder()
        {
            return aisStartOrder.soRibbon + 1;
        }
    }
}
