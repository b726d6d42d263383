/*
 * Tracks at most one client-interface module per module type for one cIsso, and passes
 * module-access calls through to the app coordinator. openSubModule either brings an open module's
 * form to the front or creates the module, passing itself as the SubModules parameter. Closing a
 * form sets its entry to null, so the next open creates a new one. updateIsso sends a new cIsso to
 * every open module, and Terminate closes them all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AisModuleCore;
using AisModuleCoreUI;
using Ais7Utils;

namespace AisIssoManagementUI
{
    public class aisIssoUISubModules
    {
        protected Dictionary<aisModuleEnum, aisClientInterfaceModule> modules = new Dictionary<aisModuleEnum, aisClientInterfaceModule>();

        // the list modules reach the application's modules through their sub-module set
        public int DatabaseId => aisAppCoordinator.Instance.DatabaseId;
        public T GetModule<T>() => aisAppCoordinator.Instance.GetModule<T>();
        public T GetModule<T>(aisModuleParams mParams) => aisAppCoordinator.Instance.GetModule<T>(mParams);
        public IaisModule GetModule(aisModuleEnum type) => aisAppCoordinator.Instance.GetModule(type);
        public IaisModule GetModule(aisModuleEnum type, aisModuleParams mParams) => aisAppCoordinator.Instance.GetModule(type, mParams);
        public bool IsModuleTypeLoaded(System.Type type, bool withSubclass) => aisAppCoordinator.Instance.IsModuleTypeLoaded(type, withSubclass);
        public bool IsModuleTypeLoaded(aisModuleEnum type, bool withSubclass) => aisAppCoordinator.Instance.IsModuleTypeLoaded(type, withSubclass);
        public bool IsModuleStarted<T>() => aisAppCoordinator.Instance.IsModuleStarted<T>();
        public void SendMessage(IaisModule sender, int messageId, object messageData) => aisAppCoordinator.Instance.SendMessage(sender, messageId, messageData);

        public void openSubModule(aisModuleEnum type, int cIsso)
        {
            // An entry that is present but null means its form was closed.
            if (modules.ContainsKey(type) && modules[type] != null)
            {
                (modules[type].ModuleForm).BringToFront();
                return;
            }

            // A non-positive id blocks only creation. An already-open module is still brought
            // forward above.
            if (cIsso <= 0)
                return;

            aisModuleParams param = new aisModuleParams(
                new aisModuleParam(aisModuleParamKey.CIsso, cIsso),
                new aisModuleParam(aisModuleParamKey.SubModules, this)
                );

            switch(type)
            {
                case aisModuleEnum.IssoSpecs: param.Add(new aisModuleParam(aisModuleParamKey.Ais7FotoView, ais7FotoView.SetupOtc)); break;
                case aisModuleEnum.IssoProtocol: param.Add(new aisModuleParam(aisModuleParamKey.Ais7FotoView, ais7FotoView.ProtocolOtv)); break;
            }

            // A null result is stored as well, so the next call tries again.
            aisClientInterfaceModule module = (aisClientInterfaceModule)aisAppCoordinator.Instance.GetModule(type, param);
            if (modules.ContainsKey(type))
                modules.Remove(type);
            modules.Add(type, module);

            if (module != null)
                module.ModuleForm.FormClosed += (s1, e1) => modules[type] = null;
        }

        public void updateIsso(int cIsso)
        {
            foreach (aisModuleEnum type in modules.Keys)
            {
                aisClientInterfaceModule module = modules[type];
                if (module == null)
                    continue;

                module.UpdateParams(new aisModuleParams(aisModuleParamKey.CIsso, cIsso));
            }
        }

        public void Terminate()
        {
            // Iterates a snapshot of the keys, because Close fires the FormClosed handler, which
            // writes to the dictionary.
            foreach(aisModuleEnum type in modules.Keys.ToArray())
                modules[type]?.ModuleForm.Close();
        }
    }
}
