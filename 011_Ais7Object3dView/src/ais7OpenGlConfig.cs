/*
 * Persists the 3D panel's transparency and its hidden layer types as configuration attributes.
 * Blend is kept as an integer count of tenths. Layers is kept as '%'-joined type names that hold
 * only hidden types, so every type read back maps to false.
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
    public class ais7OpenGlConfig : ConfigurationSection
    {
        /// <summary>
        /// создаёт конфигурацию, разрешая определять параметры на уровне пользователя  текущком уставновки AppDomain.CurrenDomain
        /// и действующие внутри этого промежутка на уровне текущего ПК.
        /// </summary>
        public ais7OpenGlConfig()
        {
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        /// <summary>
        ///  прозрачность
        /// </summary>
        [ConfigurationProperty("Blend", DefaultValue = "10", IsRequired = true)]
        protected string Blend_
        {
            get { return (string)this["Blend"]; }
            set { this["Blend"] = value; }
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
        /// Прозрачность
        /// </summary>
        public float Blend
        {
            // The stored tenths are divided by ten, so the default "10" gives 1.0 and "3" gives
            // 0.3. Text that is not an integer makes int.Parse throw.
            get { return int.Parse(Blend_) / 10f; }
            // Convert.ToInt32 rounds to the nearest integer, so 0.37 is stored as "4" and reads
            // back as 0.4.
            set { Blend_ = Convert.ToInt32(value*10).ToString(); }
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
                    var sp = Layers_.Split('%');
                    foreach (string s in sp)
                    {
                        // Names that aisAppCoordinator.GetType does not resolve are dropped.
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
                // Visible layers, which have the value true, are not written.
                foreach (var x in value.Where(item => !item.Value))
                    rs += x.Key.ToString() + "%";
                // The trailing separator is cut off. With no hidden layers the result is an empty
                // string, which the getter reads back as an empty dictionary.
                Layers_ = rs.Length > 0 ? rs.Substring(0, rs.Length - 1) : "";
            }
        }
    }
}
