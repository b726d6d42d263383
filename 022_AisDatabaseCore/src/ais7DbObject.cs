/*
 * Base types for named database objects that carry an owner, a display caption and an access
 * level, and can produce DDL. ais7DbObject stores a plain name, while ais7DbSchemaObject keeps the
 * name in an aisDbObjectName together with an optional schema. Reading Access goes through the
 * virtual getAccess, so derived classes can report a level other than the stored field, while
 * writing Access always stores the field.
 */
using System;
using System.Runtime.Serialization;


using System.ComponentModel;
using AisModuleCore;

namespace AisDatabaseCore
{
	[DataContract]
	public class ais7DbObject : IaisDbObject
	{
		[DataMember]
		protected aisAccess access;

		public object Owner { get; protected set; }
		public void InitOwner(object newOwner) { this.Owner = newOwner; }

		[DataMember]
		public virtual string Name { get; protected set; }
		public string GetObjectName() => Name;

		[DataMember]
		public string Caption { get; protected set; }
		public aisAccess Access { get => getAccess(); set { access = value; } }
		public virtual void GrantAccess(aisAccess value)
		{
			Access = value;
		}

		protected virtual aisAccess getAccess() => access;
		public ais7DbObject(object owner, string name, string caption)
		{
			Owner = owner;
			Name = name;
			Caption = caption;
			// Every new object starts with Edit access. The value goes through the non-virtual
			// Access setter, so it reaches the field even when getAccess is overridden.
			Access = aisAccess.Edit;
		}
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(Caption))
				return Caption;
			else
				return Name;
		}
		public virtual void InitChildren()
		{ }

		public virtual String DDL(ais7DbType dbType, ais7DDLcontain contains) { return ""; }

		public String DDL() { return DDL(ais7DbType.Postgres, ais7DDLcontain.Normal); }

		public enum ais7DbType
		{
			[Description("MS SQL")]
			Postgres = 0,
			[Description("SQLite")]
			SQLite
		}

		public enum ais7DDLcontain
		{
			[Description("Режим только разрешенные поля или для других объектов кроме таблицы")]
			Normal = 0,
			[Description("Все поля и описание")]
			FullText,
			[Description("Все поля таблицы но без описания")]
			FullTextJustCreate
		}
	}

	[Serializable()]
	public abstract class ais7DbSchemaObject : ais7DbObject
	{
		public aisDbObjectName FullName { get; protected set; }
		public override string Name { get => FullName != null ? FullName.ToString() : base.Name; protected set { if (FullName == null) FullName = new aisDbObjectName(value); FullName.SetName(value); } }
		public ais7DbSchemaObject(object owner, string schemeName, string name, string caption) :
									base(owner, name, caption)
		{
			// FullName is not null here because the base constructor assigned Name through this
			// class's overridden setter, which created it. An empty schema name is stored as null.
			FullName.SetSchema((string.IsNullOrEmpty(schemeName) ? null : schemeName));
		}
	}
}
