/*
 * Persists which layer types are hidden in the 2D view as one configuration attribute. The Layers
 * property converts between the stored text, which is type names joined by '%', and a dictionary
 * keyed by type. Only hidden layers survive a save, so every type read back is marked hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;

using AisModuleCore;

namespace Ais7Object3dView
{
    /// <summary>
    ///  параметры конфигурации для ais7OpenGlPanel
    /// </summary>
    public class ais72DViewPanelConfig : ConfigurationSection
    {
        /// <summary>
        /// создаёт конфигурацию, разрешая определять параметры на уровне пользователя  текущком уставновки AppDomain.CurrenDomain
        /// и действующие внутри этого промежутка на уровне текущего ПК.
        /// </summary>
        public ais72DViewPanelConfig()
        {
            // Lets the section be set in the machine and application configuration files and in
            // per-user configuration files.
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }
        
        /// <summary>
        ///  выбранные слои
        /// </summary>
        [ConfigurationProperty("Layers", DefaultValue = "", IsRequired = false)]
        protected string Layers_
        {
            get { return (string)this["Layers"]; }
            set { this["Layers"] = value; }
        }
        
        /// <summary>
        /// Словарь слоёв
        /// </summary>
        public Dictionary<Type, bool> Layers
        {
            get
            {
                Dictionary<Type, bool> result = new Dictionary<Type, bool>();
                if (Layers_ != null && Layers_.Length > 0)
                {
                    // Each piece is looked up as a type name, and a name that
                    // aisAppCoordinator.GetType does not resolve is dropped.
                    var sp = Layers_.Split('%');
                    foreach (string s in sp)
                    {
                        var type = aisAppCoordinator.GetType(s);
                        if (type != null)
                            result.Add(type, false);
                    }
                }

                return result;
            }

            set
            {
                string rs = "";
                // Entries set to true are not written, so visible layers never appear in the
                // stored text.
                foreach (var x in value.Where(item => !item.Value))
                    rs += x.Key.ToString() + "%";
                // Drops the trailing '%', so hidden types A and B give "A%B"; with no hidden types
                // the result is "".
                Layers_ = rs.Length > 0 ? rs.Substring(0, rs.Length - 1) : "";
            }
        }
    }
}
