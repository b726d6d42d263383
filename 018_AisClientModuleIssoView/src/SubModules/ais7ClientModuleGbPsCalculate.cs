/*
 * Opens the beam scheme editor dialog for one database row and reports whether the user confirmed
 * it. For New, the scheme is built from the row's fields. For Edit, it is restored from the
 * serialized PS_DATA column. The method returns true only when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using AisModuleCore;
using Ais7Sequrity;
using AisModuleCoreUI;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using AisClientModuleIssoView.Forms;
using Ais7Price;
using Ais7PortalIntegration;
using Ais7ReportCore;
using TorvoTra.PsModels;
using Ais7UI.ClientInterface;
using Ais7Utils;
using AisDatabaseCore;
using AisLog;
using AisSysUtils;
using Ais7Object3dView;

namespace AisClientModuleIssoView.SubModules
{
    public class ais7ClientModuleGbPsCalculate
    {
        public enum DesignerMode
        {
            New, Edit, Delete
        }

        public bool RunDesigner(DataRow data, DesignerMode Mode, bool readOnly = false)
        {
            ais7BeamSxema Pc = null;
            switch (Mode)
            {
                case DesignerMode.New:
                    //new PC section
                    Pc = ais7BeamSxema.ParseFromDb(data);
                    if (Pc == null) return false;
                    break;
                case DesignerMode.Edit:
                    // Editing needs a stored scheme, so a row whose PS_DATA is DBNull shows a
                    // message and returns false without opening the editor.
                    if (data["PS_DATA"] == DBNull.Value)
                    {
                        MessageBox.Show("Невозможно запустить редактор для изменения записи!");
                        return false;
                    }
                    byte[] PsData = (byte[])data["PS_DATA"];
                    MemoryStream ms = new MemoryStream(PsData);
                    // The blob is read together with the row's c_isso as Int32 and n_ps as Int16,
                    // so the casts throw if the columns hold other types.
                    Pc = ais7BeamSxema.FromMemoryStream(ms, (Int32)data["c_isso"], (Int16)data["n_ps"]);
                    break;
            }
            var sxDesigner = new ais7FormEditBeam(Pc, readOnly);
            // Only a new section starts flagged as Modified. An edited one starts unmodified.
            sxDesigner.Modified = Mode == DesignerMode.New;
            sxDesigner.data = data;
            if (sxDesigner.ShowDialog(aisUICoordinator.Instance.ApplicationForm) == DialogResult.OK)
                return true;
            return false;
        }
    }
}
