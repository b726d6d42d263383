// Stand-in for DevExpress XtraEditors.DXErrorProvider: the validation provider keeps its rules; the editors
// validate through their own Validating event here.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
  public enum ValidationMode { Default, Auto, Manual }

  public class DXValidationProvider : Component, ISupportInitialize
  {
    public void BeginInit() { }
    public void EndInit() { }
    public DXValidationProvider() { }
    public DXValidationProvider(IContainer container) { container?.Add(this); }
    public ValidationMode ValidationMode { get; set; }
    public bool Validate() => true;
  }
}
