/*
 * Takes a snapshot of PostgreSQL catalogue metadata when it is constructed, using the given
 * database's ExecSQLReader, and keeps each result as a DataTable for the loading code to read.
 * Table names in the identity, column, key and description results are bare for the public schema
 * and schema-qualified otherwise, which matches how aisDbObjectName drops "public". Two parts
 * depend on optional tables: Advanced is loaded only when sys_tablesdescr is among the base
 * tables, and SYS_VIEWS and SYS_VIEWINFO only when sys_views exists; otherwise they stay null. The
 * queries run one after another on the calling thread.
 */
using AisLog;
using System;
using System.Data;
using System.Linq;

namespace AisDatabaseCore
{
    public class aisDatabaseStart
    {
        internal DataTable Advanced { get; set; }
        internal DataTable dbIdentity { get; set; }
        internal DataTable S_GR_CONSTR { get; set; }
        internal DataTable DESCRIPTIONS { get; set; }
        internal DataTable dbTables { get; set; }
        internal DataTable dbPrimaryKeys { get; set; }
        internal DataTable dbForeignKeys { get; set; }
        internal DataTable dbColumns { get; set; }
        internal DataTable SYS_VIEWS { get; set; }
        internal DataTable SYS_VIEWINFO { get; set; }

        public aisDatabaseStart(aisDatabase db)
        {
            // All base tables outside the system schemas; the Advanced check below also reads this
            // result.
            dbTables = db.ExecSQLReader("select * from information_schema.tables where table_type = 'BASE TABLE' and table_schema not in('pg_catalog', 'information_schema')");

            // Adds n_gr_constr from v_gr_constr_main to each sys_tablesdescr row, and is null when
            // that table is absent.
            Advanced = dbTables.Select("table_name='sys_tablesdescr'").Count() > 0 ?
                db.ExecSQLReader(@"select sys_tablesdescr.*, n_gr_constr 
                                            from sys_tablesdescr 
	                                            inner join v_gr_constr_main using(c_gr_constr)") : null;

            // The WHERE limits results to public, so TABLE_NAME is always the bare name here;
            // Increment and Seed come from the identity column settings.
            dbIdentity = db.ExecSQLReader(@"select case when TABLE_SCHEMA = 'public' then (TABLE_NAME) else TABLE_SCHEMA || '.' || TABLE_NAME end as TABLE_NAME, 
                                        COLUMN_NAME, identity_increment as Increment, identity_minimum as Seed 
                                    from INFORMATION_SCHEMA.COLUMNS 
                                    where TABLE_SCHEMA = 'public' and Is_Identity = 'YES'");


            // Returns n_gr_constr twice: once passed through VtoI and once raw as nv_gr_constr.
            S_GR_CONSTR = db.ExecSQLReader("select c_gr_constr, text, VtoI(n_gr_constr) as n_gr_constr, n_gr_constr as nv_gr_constr from s_gr_constr");

            // Table-level comments have objsubid 0, match no column and so have a null
            // column_name, which is what tableDesc looks for. A table with no comment yields a row
            // with null description, which tableDesc turns into an empty string.
            DESCRIPTIONS = db.ExecSQLReader(@"select case when schemaname = 'public' then relname else schemaname || '.' || relname end as TABLE_NAME,
                            column_name, description 
                            from pg_catalog.pg_statio_all_tables as st
                                left outer join pg_catalog.pg_description pgd on (pgd.objoid=st.relid)
                                left outer join information_schema.columns c on (pgd.objsubid=c.ordinal_position
            	                    and c.table_schema=st.schemaname and c.table_name=st.relname)");

            // No schema filter, so columns from every schema, system schemas included, are listed.
            dbColumns = db.ExecSQLReader(@"select column_name, data_type, ordinal_position,CHARACTER_MAXIMUM_LENGTH,
                                            case when table_schema = 'public' then (table_name) else table_schema || '.' || table_name end as TABLE_NAME, 
                                            COLUMN_DEFAULT, IS_NULLABLE from information_schema.columns");

            // One row per key column; ORDINAL_POSITION orders the columns of composite keys.
            dbPrimaryKeys = db.ExecSQLReader(@"select case when Constraints.TABLE_SCHEMA = 'public' then (Constraints.TABLE_NAME) else Constraints.TABLE_SCHEMA || '.' || Constraints.TABLE_NAME end as TABLE_NAME, 
                                           COLUMN_NAME, ORDINAL_POSITION 
            	 from information_schema.table_constraints AS Constraints
            	inner join information_schema.key_column_usage AS Keys 
            	ON Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND 
                                           Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND 
                                           Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME 
                                       WHERE CONSTRAINT_TYPE = 'PRIMARY KEY'");

            // PK_ columns belong to the referenced key and FK_ columns to the referencing table.
            // The WHERE pairs columns by position within the key, which also drops rows the outer
            // joins left unmatched. Ordering by constraint and position keeps each key's columns
            // together and in order.
            dbForeignKeys = db.ExecSQLReader(@"select case when Parent.TABLE_SCHEMA = 'public' then (Parent.TABLE_NAME) else Parent.TABLE_SCHEMA || '.' || Parent.TABLE_NAME end as PK_TABLE_NAME, 
                                           parent.column_name as PK_COLUMN_NAME, 
                            case when Child.TABLE_SCHEMA = 'public' then(Child.TABLE_NAME) else Child.TABLE_SCHEMA || '.' || Child.TABLE_NAME end as FK_TABLE_NAME, 
                                           child.column_name as FK_COLUMN_NAME, Constraints.update_rule, Constraints.delete_rule, Constraints.constraint_name 
                                       from INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS As Constraints 
                                           left outer join INFORMATION_SCHEMA.key_column_usage AS Parent on 
                                                Constraints.UNIQUE_CONSTRAINT_CATALOG = Parent.CONSTRAINT_CATALOG AND 
                                                Constraints.UNIQUE_CONSTRAINT_SCHEMA = Parent.CONSTRAINT_SCHEMA AND 
                                                Constraints.UNIQUE_CONSTRAINT_NAME = Parent.CONSTRAINT_NAME 
                                           left outer join INFORMATION_SCHEMA.key_column_usage AS Child on 
                                                Constraints.CONSTRAINT_CATALOG = Child.CONSTRAINT_CATALOG AND 
                                                Constraints.CONSTRAINT_SCHEMA = Child.CONSTRAINT_SCHEMA AND 
                                                Constraints.CONSTRAINT_NAME = Child.CONSTRAINT_NAME 
                                       where parent.ordinal_position = child.position_in_unique_constraint
                                       order by Constraints.constraint_name, parent.ordinal_position");

            // Counts sys_views in any schema, not just public.
            if (db.ExecSQLScalar<int>("select count(*) from information_schema.tables where table_name = 'sys_views'") > 0)
            {

                SYS_VIEWS = db.ExecSQLReader("select ViewId, ViewInfo, MainTable, ViewName from sys_views");
                SYS_VIEWINFO = db.ExecSQLReader("select * from sys_viewInfo");
            }
        }
    }
}
