/*
 * Base for catalogue entries such as tables, views, functions and columns; it holds an owner link,
 * a name, a caption and an access level. The DataContract and KnownType attributes let lists of
 * these objects serialize over WCF. Database prefers the loaded aisDatabase module and otherwise
 * follows the Owner chain up to an aisDatabase. Access reads go through the virtual getAccess, so
 * subclasses can report a different access level than the one stored; the constructor sets Full.
 */
using AisModuleCore;
using System.Runtime.Serialization;

namespace AisDatabaseCore
{
    // список объектов (GetTablesList) передается по WCF: Mono не берет ServiceKnownType операции
    [DataContract]
    [KnownType(typeof(dbObjects.aisDbTable)), KnownType(typeof(dbObjects.aisDbView)), KnownType(typeof(dbObjects.aisDbFunction)),
     KnownType(typeof(dbObjects.aisDbColumn)), KnownType(typeof(dbObjects.aisDbVColumn))]
    public class aisDbObject: IaisDbObject
    {
        [DataMember]
        protected aisAccess access;

        /// <summary>
        /// Not a data member, so it is not carried across WCF.
        /// </summary>
        public IaisDbObject Owner { get; protected set; }
        public aisDatabase Database
        {
            get
            {
                if (aisAppCoordinator.Instance.IsModuleTypeLoaded(typeof(aisDatabase), true))
                    return aisAppCoordinator.Instance.GetModule<aisDatabase>(new aisModuleParams(), false, true);

                return internalDb;
            }
        }

        /// <summary>
        /// Recurses up Owner; the chain has to reach an aisDatabase, because a null or
        /// non-aisDbObject owner fails the cast.
        /// </summary>
        protected aisDatabase internalDb => Owner is aisDatabase ? (aisDatabase)Owner : (Owner as aisDbObject).internalDb;
        public void InitOwner(IaisDbObject newOwner) { Owner = newOwner; }

        [DataMember]
        public virtual string Name { get; protected set; }
        public string GetObjectName() { return Name; }

        [DataMember]
        public string Caption { get; protected set; }
        

        public aisDbObject(IaisDbObject owner, string name, string caption)
        {
            Owner = owner;
            Name = name;
            Caption = caption;
            Access = aisAccess.Full;
        }        
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Caption))
                return Caption;
            else
                return Name;
        }

        /// <summary>
        /// The setter stores the raw value, while the getter returns whatever getAccess computes
        /// from it.
        /// </summary>
        public aisAccess Access
        {
            get { return getAccess(); }
            set { access = value; }
        }

        public virtual void GrantAccess(aisAccess value)
        {
            Access = value;
        }
        protected virtual aisAccess getAccess()
        {
            return access;
        }

        public virtual void InitChildren()
        {

        }

        public virtual string DDL() => "";        
    }
}
