/*
 * Builds two property-tab variants for the object passport form, each adding little to the class
 * it extends. The single-row tab runs the base initialisation and then turns off flipping of its
 * vertical grid. The concrete variant keeps its base class's behaviour unchanged.
 */
using AisClientModuleIssoView.ais7GridControl;
using AisClientModules;
using AisSysUtils;
using DevExpress.XtraBars;
using AisIssoCore;
using Ais7UI.ClientInterface;
using AisIssoCore.IssoTree;
using AisIssoEnum;
using DevExpress.XtraBars.Ribbon;

namespace AisClientModuleIssoView
{
    /// <summary>
    /// Класс для формирования вкладки свойства объекта в форме паспорта объекта
    /// </summary>
    public class aisIssoPartObject_I_PST : aisIssoPartObjectSingleRow
    {
        public aisIssoPartObject_I_PST(aisIssoViewForm form):base(form)
        {
        }

        public override void Init(int CIsso, aisIssoTreeTable myObject, RibbonControl ribbon)
        {
            base.Init(CIsso, myObject, ribbon);
            ((ais7VGridControl) rootGrid).FlipEnabled = false;
        }

    }
    
    public class aisIssoPartObject_I_CONCRETE : aisIssoPartObject_CONCRETE_SFCURVE
    {
        public aisIssoPartObject_I_CONCRETE(aisIssoViewForm form) : base(form)
        {
        }
    }
}
