/*
 * Catalogue object whose Name is backed by an aisDbObjectName, so it reads back normalised as
 * lowercase "schema.name", with public left out. The base constructor assigns Name, which reaches
 * the overriding setter and creates FullName before this constructor applies schemeName.
 */
using AisModuleCore;

namespace AisDatabaseCore
{
    [System.Serializable]
    public abstract class aisDbSchemaObject : aisDbObject
    {
        public aisDbObjectName FullName { get; protected set; }
        public override string Name
        {
            get
            {
                if (FullName != null)
                    return FullName.ToString();
                
                return base.Name;                
            }
            protected set
            {
                if (FullName == null)
                    FullName = new aisDbObjectName(value);

                FullName.SetName(value);
            }
        }

        public aisDbSchemaObject(IaisDbObject owner, string schemeName, string name, string caption) 
            : base(owner, name, caption)
        {
            // An empty schemeName sets the schema to null, which also clears any schema parsed
            // from a dotted name.
            FullName.SetSchema(string.IsNullOrEmpty(schemeName) ? null : schemeName);            
        }        
    }
}
