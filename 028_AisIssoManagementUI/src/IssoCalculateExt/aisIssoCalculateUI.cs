/*
 * Maps each calculation type to a UI class through IssoCalculateAttribute. The Create factory
 * picks that class by reflection and falls back to the base class when no class is mapped. The
 * base class adds a log tab to a second tab control. The two annotated subclasses first add a
 * group-construction tab to the first tab control. The static GetSummaryControl overloads build a
 * read-only ais7IssoCalculateData control, optionally running every calculation before loading
 * them into it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Ais7UI.Logger;
using System.Linq;
using System.Reflection;
using DevExpress.XtraTreeList.Columns;

namespace AisIssoManagementUI.IssoCalculateExt
{
    /// <summary>
    /// A UI subclass is bound to the calculation type named in CalcType; Create compares that value
    /// with the calculation's runtime type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IssoCalculateAttribute:Attribute
    {
        public Type CalcType { get; set; }
    }

    public class aisIssoCalculateUI
    {
        protected AisIssoCore.ais7IssoCalculate calculate;

        protected aisIssoCalculateUI(AisIssoCore.ais7IssoCalculate calc)
        {
            calculate = calc;
        }

        /// <summary>
        /// Each read returns a new tab control, docked to fill, with its tab headers at the bottom.
        /// </summary>
        public static XtraTabControl DetailsControl
        {
            get
            {
                return new XtraTabControl() {HeaderLocation = TabHeaderLocation.Bottom, Dock = DockStyle.Fill};
            }
        }

        /// <summary>
        /// Scans this assembly for subclasses that carry an attribute whose CalcType equals the
        /// exact runtime type of calc; a derived calculation type does not match a UI mapped to its
        /// base. The first match is used, and it needs a public constructor that accepts calc,
        /// because Activator.CreateInstance calls it with that one argument. Without a match the
        /// base class is used and adds only the log tab.
        /// </summary>
        public static aisIssoCalculateUI Create(AisIssoCore.ais7IssoCalculate calc)
        {
            var uiClasses = Assembly.GetAssembly(typeof(aisIssoCalculateUI)).GetTypes().Where(tt => tt.IsSubclassOf(typeof(aisIssoCalculateUI)));
            var uiClass = uiClasses.FirstOrDefault(t => t.GetCustomAttributes(typeof(IssoCalculateAttribute)).Any(a => (a as IssoCalculateAttribute).CalcType==calc.GetType()));
            if (uiClass != null)
                return (aisIssoCalculateUI)Activator.CreateInstance(uiClass, calc);
            else
                return new aisIssoCalculateUI(calc);
        }

        /// <summary>
        /// The log tab goes to the second control only when at least two controls are passed and
        /// the logger has entries. The tab is titled with the calculation description. The border
        /// line casts the page's first control to TreeList, so it assumes ShowInTreeList returns
        /// one.
        /// </summary>
        public virtual void AddDetailsToControl(XtraTabControl[] tabControl)
        {
            if (tabControl.Length>=2 && calculate.Logger.Count>0)
            {
                var tabPage = tabControl[1].TabPages.Add(calculate.Description);
                tabPage.Controls.Add(calculate.Logger.ShowInTreeList());
                (tabPage.Controls[0] as DevExpress.XtraTreeList.TreeList).BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            }
        }

        /// <summary>
        /// The cast holds because the parameterless overload creates an ais7IssoCalculateData.
        /// Calculations run only when forceExecute is set and cIsso is not -1. All of them are
        /// loaded either way, so with -1 they are loaded without running.
        /// </summary>
        public static Control GetSummaryControl(int cIsso, AisIssoCore.ais7IssoCalculate[] clObjects, bool forceExecute)
        {
            ais7IssoCalculateData outControl = (ais7IssoCalculateData)GetSummaryControl();
            foreach (AisIssoCore.ais7IssoCalculate obj in clObjects)
                if (cIsso != -1 && forceExecute)
                    obj.Execute();
            outControl.LoadData(clObjects);
            return outControl;
        }

        /// <summary>
        /// One instance is created per type from GetTypes(cIsso), each constructed with cIsso as
        /// its argument, so every listed type needs a public constructor taking an int. With
        /// forceExecute true, each instance runs before loading whenever cIsso is not -1.
        /// </summary>
        public static Control GetSummaryControl(int cIsso)
        {
            AisIssoCore.ais7IssoCalculate[] gOjects = new AisIssoCore.ais7IssoCalculate[AisIssoCore.ais7IssoCalculate.GetTypes(cIsso).Length];
            for (int i = 0; i < AisIssoCore.ais7IssoCalculate.GetTypes(cIsso).Length; i++)
                gOjects[i] = (AisIssoCore.ais7IssoCalculate)Activator.CreateInstance(AisIssoCore.ais7IssoCalculate.GetTypes(cIsso)[i], cIsso);
            return GetSummaryControl(cIsso, gOjects, true);
        }

        public static Control GetSummaryControl()
        {
            // The grid is docked to fill its parent, cannot be edited and shows root lines.
            ais7IssoCalculateData outControl = new ais7IssoCalculateData();
            outControl.Dock = DockStyle.Fill;
            outControl.OptionsBehavior.Editable = false;
            outControl.OptionsView.ShowRoot = true;
            return outControl;
        }

    }

    [IssoCalculateAttribute(CalcType = typeof(AisIssoCore.IssoOTC.ais7IssoOtcSgups))]
    public class ais7IssoOtcSgupsUI : aisIssoCalculateUI
    {
        /// <summary>
        /// One group-construction view per UI instance, built with false here and true in the MIIT
        /// counterpart; LoadData fills it each time details are added.
        /// </summary>
        private AisIssoManagementUI.IssoOTC.aisIssoOtcGrConstrData grConstrTree = new IssoOTC.aisIssoOtcGrConstrData(false) { Dock = DockStyle.Fill, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };

        public ais7IssoOtcSgupsUI(AisIssoCore.IssoOTC.ais7IssoOtcSgups calc) : base(calc)
        {}

        public override void AddDetailsToControl(XtraTabControl[] tabControl)
        {
            AisIssoCore.IssoOTC.ais7IssoOtcSgups calc = calculate as AisIssoCore.IssoOTC.ais7IssoOtcSgups;
            // The group-construction tab goes on the first tab control, and the base call then may
            // add the log tab to the second.
            var tabPage = tabControl[0].TabPages.Add(calculate.Description);
            grConstrTree.LoadData(calc);
            tabPage.Controls.Add(grConstrTree);
            new AisIssoCore.aisIssoManagement().GetCGrConstr(calc.CIsso);
            base.AddDetailsToControl(tabControl);
        }

    }

    [IssoCalculateAttribute(CalcType = typeof(AisIssoCore.IssoOTC.ais7IssoOtcMIIT))]
    public class ais7IssoOtcMIITUI : aisIssoCalculateUI
    {
        /// <summary>
        /// Same layout as the Sgups view, but built with true.
        /// </summary>
        private IssoOTC.aisIssoOtcGrConstrData grConstrTree = new IssoOTC.aisIssoOtcGrConstrData(true) { Dock = DockStyle.Fill, BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder };

        public ais7IssoOtcMIITUI(AisIssoCore.IssoOTC.ais7IssoOtcMIIT calc) : base(calc)
        {}

        public override void AddDetailsToControl(XtraTabControl[] tabControl)
        {
            AisIssoCore.IssoOTC.ais7IssoOtcMIIT calc = calculate as AisIssoCore.IssoOTC.ais7IssoOtcMIIT;
            // This tab is titled with the MIIT calculation's description, and the base call may
            // add the log tab afterwards.
            var tabPage = tabControl[0].TabPages.Add(calc.Description);
            grConstrTree.LoadData(calc);
            tabPage.Controls.Add(grConstrTree);
            new AisIssoCore.aisIssoManagement().GetCGrConstr(calc.CIsso);
            base.AddDetailsToControl(tabControl);
        }

    }
}
