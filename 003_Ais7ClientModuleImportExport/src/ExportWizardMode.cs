/*
 * Declares one export mode and a one-method plugin contract.
 */
namespace Ais7ClientModuleImportExport
{
    public enum ExportWizardMode
    {
        ExportFile,
    }

    public interface IaisExportTypesPlugin
    { 
        string getExt();
    }
}
