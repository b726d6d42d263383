/*
 * Stores the list filter choices in a .NET configuration section. A list of integer ids is kept as
 * one comma-separated string, a set of boolean flags is kept with their own defaults, and two
 * sizes are kept as "width;height" text. The raw string attributes stay protected, and typed
 * public properties convert to and from them, so callers see only int[], bool and Size values.
 * Reading never throws: ids that fail to parse become -1, and sizes that fail to parse become
 * Size.Empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Ais7ClientModuleIssoList
{
    using System;
    using System.Configuration;


    public class ais7IssoListFilterConfig : ConfigurationSection
    {
        public ais7IssoListFilterConfig()
        {
            // MachineToLocalUser lets the section be defined from machine level down to the local
            // user's config file, so each user can keep their own filter settings.
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
        }

        // intType field encoded as string
        [ConfigurationProperty("uprList", DefaultValue = "", IsRequired = true)]
        protected string uprList_
        {
            get
            {
                return (string)base["uprList"];
            }
            set
            {
                base["uprList"] = value;
            }
        }
        /// <summary>
        /// The typed view of uprList: it splits the raw text on commas and parses each piece.
        /// </summary>
        public int[] UprList
        {
            get {
                // A null or empty attribute gives an empty array rather than one -1 entry.
                if (String.IsNullOrEmpty(uprList_))
                    return new int[0];
                // Pieces that fail Int32.TryParse become -1 instead of throwing, so "3,x,7" reads
                // as {3, -1, 7}.
                List<int> res=uprList_.Split(',').ToList().ConvertAll<int>(s => {                   
                    int x = -1;
                    if (Int32.TryParse(s, out x))
                        return x;
                    else
                        return -1;
                });

                return res.ToArray();
            }
            set {
                // The ids are joined back with commas, so {3, 7} is stored as "3,7" and an empty
                // array as "". The value must not be null, because ToList is called on it.
                var is_list_ = value.ToList().ConvertAll<string>((x) => { return x.ToString(); });
                uprList_ = String.Join(",", is_list_.ToArray<string>());
            }

        }

        /// <summary>
        /// A flag whose attribute is absent from the file reads back as its DefaultValue.
        /// TrubaChecked and NotUsedChecked default to false, and the other flags default to true.
        /// </summary>
        [ConfigurationProperty("bridgeChecked", DefaultValue = true, IsRequired = false)]
        public bool BridgeChecked
        {
            get
            {
                return (bool)base["bridgeChecked"];
            }
            set
            {
                base["bridgeChecked"] = value;
            }
        }

        [ConfigurationProperty("trubaChecked", DefaultValue = false, IsRequired = false)]
        public bool TrubaChecked
        {
            get
            {
                return (bool)base["trubaChecked"];
            }
            set
            {
                base["trubaChecked"] = value;
            }
        }

        [ConfigurationProperty("humanChecked", DefaultValue = true, IsRequired = false)]
        public bool HumanChecked
        {
            get
            {
                return (bool)base["humanChecked"];
            }
            set
            {
                base["humanChecked"] = value;
            }
        }

        [ConfigurationProperty("wallChecked", DefaultValue = true, IsRequired = false)]
        public bool WallChecked
        {
            get
            {
                return (bool)base["wallChecked"];
            }
            set
            {
                base["wallChecked"] = value;
            }
        }

        [ConfigurationProperty("losChecked", DefaultValue = true, IsRequired = false)]
        public bool LosChecked
        {
            get
            {
                return (bool)base["losChecked"];
            }
            set
            {
                base["losChecked"] = value;
            }
        }

        [ConfigurationProperty("otherChecked", DefaultValue = true, IsRequired = false)]
        public bool OtherChecked
        {
            get
            {
                return (bool)base["otherChecked"];
            }
            set
            {
                base["otherChecked"] = value;
            }
        }

        [ConfigurationProperty("steelChecked", DefaultValue = true, IsRequired = false)]
        public bool SteelChecked
        {
            get
            {
                return (bool)base["steelChecked"];
            }
            set
            {
                base["steelChecked"] = value;
            }
        }

        [ConfigurationProperty("betonChecked", DefaultValue = true, IsRequired = false)]
        public bool BetonChecked
        {
            get
            {
                return (bool)base["betonChecked"];
            }
            set
            {
                base["betonChecked"] = value;
            }
        }

        [ConfigurationProperty("stoneChecked", DefaultValue = true, IsRequired = false)]
        public bool StoneChecked
        {
            get
            {
                return (bool)base["stoneChecked"];
            }
            set
            {
                base["stoneChecked"] = value;
            }
        }

        [ConfigurationProperty("woodChecked", DefaultValue = true, IsRequired = false)]
        public bool WoodChecked
        {
            get
            {
                return (bool)base["woodChecked"];
            }
            set
            {
                base["woodChecked"] = value;
            }
        }

        /// <summary>
        /// This flag, like TrubaChecked, starts unchecked when nothing is stored.
        /// </summary>
        [ConfigurationProperty("notUsedChecked", DefaultValue = false, IsRequired = false)]
        public bool NotUsedChecked
        {
            get
            {
                return (bool)base["notUsedChecked"];
            }
            set
            {
                base["notUsedChecked"] = value;
            }
        }

        /// <summary>
        /// Raw "width;height" text behind UprListSize; it is empty until a size has been saved.
        /// </summary>
        [ConfigurationProperty("uprListSize", DefaultValue = "", IsRequired = false)]
        protected string uprListSize
        {
            get
            {
                return (string)base["uprListSize"];
            }
            set
            {
                base["uprListSize"] = value;
            }
        }
        /// <summary>
        /// A size is read only when the text splits into exactly two integer parts. For example,
        /// "800;600" gives Size(800, 600), while "800", "800;x" or "" give Size.Empty.
        /// </summary>
        public Size UprListSize
        {
            get {
                // Any exception during parsing also falls back to Size.Empty, so reading this
                // property never throws.
                try
                {
                    string sizeString = (uprListSize != null) ? uprListSize.ToString() : "";
                    int a, b;
                    if (sizeString.Split(';').Length == 2 
                        && Int32.TryParse(sizeString.Split(';')[0], out a) 
                        && Int32.TryParse(sizeString.Split(';')[1], out b))
                        return new Size(a, b);

                    return Size.Empty;
                }
                catch
                {
                    return Size.Empty;
                }
            }
            set
            {
                // The setter writes the attribute directly, so Size(800, 600) is stored as
                // "800;600", the same format the getter parses.
                base["uprListSize"] = value.Width.ToString() + ';' + value.Height.ToString();
            }
        }

        [ConfigurationProperty("regionListSize", DefaultValue = "", IsRequired = false)]
        protected string regionListSize
        {
            get
            {
                return (string)base["regionListSize"];
            }
            set
            {
                base["regionListSize"] = value;
            }
        }
        /// <summary>
        /// This works the same way as UprListSize but keeps its own "regionListSize" attribute.
        /// </summary>
        public Size RegionListSize
        {
            get {
                try
                {
                    string sizeString = (regionListSize != null) ? regionListSize.ToString() : "";
                    int a,b;
                    if (sizeString.Split(';').Length == 2
                       && Int32.TryParse(sizeString.Split(';')[0], out a)
                       && Int32.TryParse(sizeString.Split(';')[1], out b))
                        return new Size(a, b);

                    return Size.Empty;
                }
                catch
                {
                    return Size.Empty;
                }
            }
            set
            {
                base["regionListSize"] = value.Width.ToString() + ';' + value.Height.ToString();
            }
        }
    }
}
