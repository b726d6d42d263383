/*
 * A V_GAL gauge section that reuses all of the I_GAL behaviour unchanged.
 */
namespace AisClientModuleIssoView
{
  public class aisIssoPartObject_V_GAL : aisIssoPartObject_I_GAL
  {
    //Конструктор
    public aisIssoPartObject_V_GAL(aisIssoViewForm form) : base(form)
    {
    }
  }
}
