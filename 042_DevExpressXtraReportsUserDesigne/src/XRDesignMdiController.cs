/*
 * Holds the report designer's design settings and turns their three-state values into the booleans
 * the designer acts on. When a setting is left at Default, the answer comes from the global
 * WindowsFormsSettings instead. Static helpers fetch the settings object from a service provider
 * and treat a missing one as all Default. Changing DockingViewStyle raises an internal event, but
 * only when the value actually changes. Two small event-argument classes carry a command ID and a
 * report state.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using DevExpress.XtraReports.Design;
using DevExpress.XtraEditors;
using DevExpress.Data.Utils;
using DevExpress.XtraBars.Docking2010.Views;

namespace DevExpress.XtraReports.UserDesigner {
    [TypeConverter(typeof(ReadOnlyDisplayNameConverter))]
	[ReadOnlyDisplayName("Design Settings")]
	public class XRDesignMdiControllerDesignSettings {
		DevExpress.Utils.DefaultBoolean useLegacyExpressionEditor = DevExpress.Utils.DefaultBoolean.Default;
		[Description("Enables you to switch back a WinForms reporting application to using the legacy Expression Editor that does not support syntax highlighting and intelligent code completion.")]
		[DefaultValue(DevExpress.Utils.DefaultBoolean.Default)]
		[Obsolete("This property is no longer used in the Expression Editor implementation.")]
		public DevExpress.Utils.DefaultBoolean UseLegacyExpressionEditor {
			get { return useLegacyExpressionEditor; }
			set { useLegacyExpressionEditor = value; }
		}
		/// <summary>
		/// An explicit True or False is returned as set, and the second argument supplies the
		/// answer for Default. For example, Default with compatibility mode v12_2 gives true.
		/// </summary>
		internal bool UseLegacyExpressionEditorActual { get { return DevExpress.Utils.EnumExtensions.ToBoolean(useLegacyExpressionEditor, XtraEditors.WindowsFormsSettings.DefaultSettingsCompatibilityMode == SettingsCompatibilityMode.v12_2); } }
		[Description("Indicates whether to use a legacy Filter Editor or a new one in reporting applications."),
		DefaultValue(Utils.DefaultBoolean.Default)]
		public Utils.DefaultBoolean UseLegacyFilterEditor { get; set; }
		internal Utils.DefaultBoolean UseAdvancedFilterEditor {
			get {
				// The legacy flag is inverted: legacy True means advanced False, and legacy False
				// means advanced True. Default passes through so that the global setting decides.
				if(UseLegacyFilterEditor == Utils.DefaultBoolean.True) return Utils.DefaultBoolean.False;
				if(UseLegacyFilterEditor == Utils.DefaultBoolean.False) return Utils.DefaultBoolean.True;
				return Utils.DefaultBoolean.Default;
			}
		}
		/// <summary>
		/// Uses the same static helper as the service-provider path, so both paths apply one rule.
		/// </summary>
		internal bool UseLegacyFilterEditorActual { get { return XRDesignMdiControllerDesignSettings.GetUseLegacyFilterEditorActual(this); } }
		internal event EventHandler DockingViewStyleChanged;
		DockingViewStyle dockingViewStyle = DockingViewStyle.Default;
		[Description("Specifies the View style for the Report Designer's dock panels and tabs.")]
		[DefaultValue(DockingViewStyle.Default)]
		public DockingViewStyle DockingViewStyle {
			get { return dockingViewStyle; }
			set {
				// Assigning the current value returns early, so subscribers are not notified when
				// nothing changed.
				if(dockingViewStyle == value) return;
				dockingViewStyle = value;
				if(DockingViewStyleChanged != null) DockingViewStyleChanged(this, EventArgs.Empty);
			}
		}
		public XRDesignMdiControllerDesignSettings() {
			UseLegacyFilterEditor = Utils.DefaultBoolean.Default;
		}
		/// <summary>
		/// Looks up the settings object that the host registered. If no settings service exists,
		/// the overload below treats it as Default.
		/// </summary>
		internal static bool GetUseLegacyExpressionEditorActual(IServiceProvider serviceProvider) {
			return GetUseLegacyExpressionEditorActual(serviceProvider.GetService<XRDesignMdiControllerDesignSettings>());
		}
		internal static bool GetUseLegacyFilterEditorActual(IServiceProvider serviceProvider) {
			return GetUseLegacyFilterEditorActual(serviceProvider.GetService<XRDesignMdiControllerDesignSettings>());
		}
		/// <summary>
		/// A null settings object counts as Default, so the result then depends only on the global
		/// compatibility mode.
		/// </summary>
		internal static bool GetUseLegacyExpressionEditorActual(XRDesignMdiControllerDesignSettings designSettings) {
			DevExpress.Utils.DefaultBoolean val = designSettings != null ? designSettings.UseLegacyExpressionEditor : Utils.DefaultBoolean.Default;
			return DevExpress.Utils.EnumExtensions.ToBoolean(val, XtraEditors.WindowsFormsSettings.DefaultSettingsCompatibilityMode == SettingsCompatibilityMode.v12_2);
		}
		internal static bool GetUseLegacyFilterEditorActual(XRDesignMdiControllerDesignSettings designSettings) {
			Utils.DefaultBoolean val = designSettings != null ? designSettings.UseLegacyFilterEditor : Utils.DefaultBoolean.Default;
			// Default resolves to the legacy editor whenever the global advanced filter editor
			// control is off. For example, with Default and advanced off, the result is true.
			bool useLegacyFilterEditor = !XtraEditors.WindowsFormsSettings.GetUseAdvancedFilterEditorControl();
			return DevExpress.Utils.EnumExtensions.ToBoolean(val, useLegacyFilterEditor);
		}
	}
	/// <summary>
	/// Carries a designer CommandID as the payload of an event.
	/// </summary>
	internal class CommandIDEventArgs : EventArgs {
		CommandID cmdID;
		public CommandID CommandID { get { return cmdID; } }
		public CommandIDEventArgs(CommandID cmdID) {
			this.cmdID = cmdID;
		}
	}
	/// <summary>
	/// Carries the ReportState value that an event reports.
	/// </summary>
	public class ReportStateEventArgs : EventArgs {
		private ReportState reportState;
		public ReportStateEventArgs(ReportState reportState) {
			this.reportState = reportState;
		}
		public ReportState ReportState { get { return reportState; } }
	} 
}
