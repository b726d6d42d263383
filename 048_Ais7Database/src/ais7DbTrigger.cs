/*
 * Installs PostgreSQL row-change auditing and keeps the SQL for it as C# strings. CreateTriggers
 * runs the setup steps in a fixed order. It ensures history.sys_history exists, then strips the
 * older per-operation functions and every trigger in the public schema. Next it rebuilds
 * history.sys_keys from primary-key metadata and installs history.changes_trigger. It then
 * attaches a changes_ trigger to each listed table and finally reinstalls the i_otc trigger. At
 * run time the trigger function reads the session table and writes one history row per changed
 * row, holding JSON images of the row. The obsolete constants and methods hold the earlier
 * per-operation design, where each changed column went to its own sys_changeset row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Ais7Database
{
	public class ais7DbTrigger
	{

		/// <summary>
		/// Table names that never get an audit trigger. They are compared against the name after
		/// CreateTriggers rewrites it to start with "I", using List.IndexOf, which is
		/// case-sensitive, so entries must match that rewritten form exactly. The list is public,
		/// static and mutable, so any change to it affects every later call.
		/// </summary>
		public static List<string> SkipTables = new()
		{
			"I_CP_K",
			"I_CP_DATA",
			"I_TABLE"
		};

		/// <summary>
		/// Older update trigger body, marked obsolete with error set to true. Any reference to it
		/// fails to compile, and nothing in this class reads it. It runs a dynamic EXECUTE with NEW
		/// as $1 and OLD as $2. It logs a column's OLD value only when the column changed or either
		/// side is null. The keys expression is built as SQL text and evaluated inside the EXECUTE.
		/// For example, key columns id int and name text become
		/// ''||($1).id::text||';'||($1).name::text||';', which yields 5;abc; for id 5 and name abc.
		/// </summary>
		[Obsolete("This property is obsolete. Get SUNGLE_FUNCTION instead.", true)]
		private const string UPDATE_FUNCTION = """
CREATE OR REPLACE FUNCTION tr_update_action() 
RETURNS TRIGGER 
AS $$
DECLARE
    group_id uuid = md5(random()::text || clock_timestamp()::text)::uuid; 
    TableName varchar(50);
    user_id varchar(80); 
    contract_id int; 
    keyId bigint;
    trg_off smallint;  
    keys varchar = ''''''; 

    columnCursor cursor for 
    select Columns.column_name, data_type, max(CONSTRAINT_TYPE) as CONSTRAINT_TYPE, 
                Columns.ordinal_position from information_schema.columns as Columns 
	left outer join (select Keys.TABLE_NAME,Keys.table_schema, Keys.column_name,Keys.table_catalog, CONSTRAINT_TYPE from information_schema.key_column_usage AS Keys 
	inner join information_schema.table_constraints as Constraints ON
		Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND 
		Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND 
		Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME AND CONSTRAINT_TYPE = 'PRIMARY KEY'
		) AS Keys ON 
		Columns.TABLE_NAME = Keys.TABLE_NAME AND 
		Columns.table_schema = Keys.table_schema AND
		Columns.table_catalog = Keys.table_catalog AND
		Columns.column_name = Keys.column_name 
	where COLUMNS.TABLE_NAME = TG_TABLE_NAME
	group by Columns.column_name, data_type, Columns.ordinal_position
	order by Columns.ordinal_position; 
	
    query varchar = '';
BEGIN
    TableName = upper(TG_TABLE_NAME);
    
    select value into user_id from session where ID=10 ;
    
    select cast(value as int) into contract_id from session where ID=21 ;
    select coalesce(cast(value as bigint), 0) into keyId from session where ID=20 ;

    if (keyId=0 or keyId is null) then
	    RAISE EXCEPTION 'На сервере не обнаружен лицензионный ключ. Редактирование данных невозможно!';
       --ROLLBACK 
       return null;
    end if;
    
    trg_off = 0 ;
    select cast(coalesce(value, '0') as smallint) into trg_off from session where id = 0;    
    if(trg_off <>0) then return new; end if;     /* тут надо в зависимости от наличия других полей получить их значения */ 
    
    for rec in columnCursor LOOP
	if(rec.constraint_type is not null) then 
		keys = keys || '||' || (case rec.data_type
		when 'date' then 'to_char(($1).' || rec.column_name || '::timestamp, ''YYYYMMDD'')||'';'''
		when 'timestamp without time zone' then 'to_char(($1).' || rec.column_name || ', ''YYYYMMDD HH24:MI:SS.MS'')||'';'''
		else '($1).' || rec.column_name || '::text ||'';''' end);
	end if;

	if(rec.data_type = 'bytea') then 
		query = query || ' insert into sys_changeset (SetID, Column_name, Value) select ' || quote_nullable(group_id) || ',' || 
			quote_nullable(upper(rec.column_name)) || ',($2).' || rec.column_name || 
			'  where ($2).' || rec.column_name || ' is null or ($1).' || rec.column_name || ' <> ($2).' || rec.column_name || ';';
	else 
	query = query || ' insert into sys_changeset (SetID, Column_name, Value) select ' || quote_nullable(group_id) || ',' || 
		quote_nullable(upper(rec.column_name)) || ',quote_literal(cast(($2).' || rec.column_name || ' as text))::bytea where ($2).' ||
		rec.column_name || ' is null or ($1).' || rec.column_name || ' is null or ($1).' || rec.column_name  || ' <> ($2).' || rec.column_name || ';';
	end if;
    end loop;

    EXECUTE format(
	'insert into sys_history (SetID, userID, orgID, TableName, C_ISSO, op_id, Date_commit, keys, contractId) ' ||
	'values (%s, %s, %s, %s, ($1).c_Isso, 2, NOW(), %s, %s); ' ||
	query, 
    quote_nullable(group_id), quote_nullable(user_id), quote_nullable(keyId), quote_nullable(TableName), keys, quote_nullable(contract_id))
     USING NEW, OLD;
    return new;
END $$
LANGUAGE plpgsql;
""";

		/// <summary>
		/// Older delete trigger body. Unlike the update variant, it writes every column of the
		/// deleted row to sys_changeset without a change test. It passes OLD as both $1 and $2, so
		/// the keys expression and the c_Isso value come from the deleted row, and it records op_id
		/// 3.
		/// </summary>
		[Obsolete("This property is obsolete. Get SUNGLE_FUNCTION instead.", true)]
		private const string DELETE_FUNCTION = """

CREATE OR REPLACE FUNCTION tr_delete_action() 
RETURNS TRIGGER 
AS $$
DECLARE
    group_id uuid = md5(random()::text || clock_timestamp()::text)::uuid; 
    TableName varchar(50);
    user_id varchar(80); 
    contract_id int; 
    keyId bigint;
    trg_off smallint;  
    keys varchar = ''''''; 

    columnCursor cursor for 
    select Columns.column_name, data_type, max(CONSTRAINT_TYPE) as CONSTRAINT_TYPE, 
                Columns.ordinal_position from information_schema.columns as Columns 
	left outer join (select Keys.TABLE_NAME,Keys.table_schema, Keys.column_name,Keys.table_catalog, CONSTRAINT_TYPE from information_schema.key_column_usage AS Keys 
	inner join information_schema.table_constraints as Constraints ON
		Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND 
		Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND 
		Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME AND CONSTRAINT_TYPE = 'PRIMARY KEY'
		) AS Keys ON 
		Columns.TABLE_NAME = Keys.TABLE_NAME AND 
		Columns.table_schema = Keys.table_schema AND
		Columns.table_catalog = Keys.table_catalog AND
		Columns.column_name = Keys.column_name 
	where COLUMNS.TABLE_NAME = TG_TABLE_NAME
	group by Columns.column_name, data_type, Columns.ordinal_position
	order by Columns.ordinal_position; 
	
    query varchar = '';
BEGIN
    TableName = upper(TG_TABLE_NAME);
    
    select value into user_id from session where ID=10 ;
    
    select cast(value as int) into contract_id from session where ID=21 ;
    select coalesce(cast(value as bigint), 0) into keyId from session where ID=20 ;

    if (keyId=0 or keyId is null) then
	    RAISE EXCEPTION 'На сервере не обнаружен лицензионный ключ. Редактирование данных невозможно!';
       --ROLLBACK 
       return null;
    end if;
    
    trg_off = 0 ;
    select cast(coalesce(value, '0') as smallint) into trg_off from session where id = 0;    
    if(trg_off <>0) then return old; end if;     /* тут надо в зависимости от наличия других полей получить их значения */ 
    
    for rec in columnCursor LOOP
	if(rec.constraint_type is not null) then 
		keys = keys || '||' || (case rec.data_type
		when 'date' then 'to_char(($1).' || rec.column_name || '::timestamp, ''YYYYMMDD'')||'';'''
		when 'timestamp without time zone' then 'to_char(($1).' || rec.column_name || ', ''YYYYMMDD HH24:MI:SS.MS'')||'';'''
		else '($1).' || rec.column_name || '::text ||'';''' end);
	end if;

	if(rec.data_type = 'bytea') then 
		query = query || format(' insert into sys_changeset (SetID, Column_name, Value) values(%s, %s, ($2).%s ); ', 
			quote_nullable(group_id), quote_nullable(rec.column_name), rec.column_name);
	else
		query = query || format(' insert into sys_changeset (SetID, Column_name, Value) values(%s, %s, quote_literal(cast(($2).%s as text))::bytea); ', 
			quote_nullable(group_id), quote_nullable(rec.column_name), rec.column_name);
	end if;
    end loop;

   EXECUTE format(
	'insert into sys_history (SetID, userID, orgID, TableName, C_ISSO, op_id, Date_commit, keys, contractId) ' ||
	'values (%s, %s, %s, %s, ($2).c_Isso, 3, NOW(), %s, %s); ' ||
	query, 
    quote_nullable(group_id), quote_nullable(user_id), quote_nullable(keyId), quote_nullable(TableName), keys, quote_nullable(contract_id))
     USING OLD, OLD;
    return old;
END $$
LANGUAGE plpgsql;
""";
		/// <summary>
		/// Older insert trigger body. Its column cursor adds is_nullable = 'NO', so only
		/// non-nullable columns of NEW are logged. It passes only NEW, so every generated reference
		/// uses $1, and it records op_id 1.
		/// </summary>
		[Obsolete("This property is obsolete. Get SUNGLE_FUNCTION instead.", true)]
		private const string INSERT_FUNCTION = """

CREATE OR REPLACE FUNCTION tr_insert_action() 
RETURNS TRIGGER 
AS $$
DECLARE
    group_id uuid = md5(random()::text || clock_timestamp()::text)::uuid; 
    TableName varchar(50);
    user_id varchar(80); 
    contract_id int; 
    keyId bigint;
    trg_off smallint;  
    keys varchar = ''''''; 

    columnCursor cursor for 
    select Columns.column_name, data_type, max(CONSTRAINT_TYPE) as CONSTRAINT_TYPE, 
                    Columns.ordinal_position from information_schema.columns as Columns 
	left outer join (select Keys.TABLE_NAME,Keys.table_schema, Keys.column_name,Keys.table_catalog, CONSTRAINT_TYPE from information_schema.key_column_usage AS Keys 
	inner join information_schema.table_constraints as Constraints ON
		Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND 
		Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND 
		Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME AND CONSTRAINT_TYPE = 'PRIMARY KEY'
		) AS Keys ON 
		Columns.TABLE_NAME = Keys.TABLE_NAME AND 
		Columns.table_schema = Keys.table_schema AND
		Columns.table_catalog = Keys.table_catalog AND
		Columns.column_name = Keys.column_name 
	where COLUMNS.TABLE_NAME = TG_TABLE_NAME and is_nullable = 'NO'
	group by Columns.column_name, data_type, Columns.ordinal_position
	order by Columns.ordinal_position; 
	
    query varchar = '';
BEGIN
    TableName = upper(TG_TABLE_NAME);
    
    select value into user_id from session where ID=10 ;
    
    select cast(value as int) into contract_id from session where ID=21 ;
    select coalesce(cast(value as bigint), 0) into keyId from session where ID=20 ;

    if (keyId=0 or keyId is null) then
	    RAISE EXCEPTION 'На сервере не обнаружен лицензионный ключ. Редактирование данных невозможно!';
       --ROLLBACK 
       return null;
    end if;
    
    trg_off = 0 ;
    select cast(coalesce(value, '0') as smallint) into trg_off from session where id = 0;    
    if(trg_off <>0) then return new; end if;     /* тут надо в зависимости от наличия других полей получить их значения */ 
    
    for rec in columnCursor LOOP
	if(rec.constraint_type is not null) then 
		keys = keys || '||' || (case rec.data_type
		when 'date' then 'to_char(($1).' || rec.column_name || '::timestamp, ''YYYYMMDD'')||'';'''
		when 'timestamp without time zone' then 'to_char(($1).' || rec.column_name || ', ''YYYYMMDD HH24:MI:SS.MS'')||'';'''
		else '($1).' || rec.column_name || '::text ||'';''' end);
	end if;

	if(rec.data_type = 'bytea') then 
		query = query || format(' insert into sys_changeset (SetID, Column_name, Value) values(%s, %s,($1).%s ); ', 
			quote_nullable(group_id), quote_nullable(rec.column_name), rec.column_name);
	else
		query = query || format(' insert into sys_changeset (SetID, Column_name, Value) values(%s, %s, quote_literal(cast(($1).%s as text))::bytea); ', 
			quote_nullable(group_id), quote_nullable(rec.column_name), rec.column_name);
	end if;
    end loop;

    EXECUTE format(
	'insert into sys_history (SetID, userID, orgID, TableName, C_ISSO, op_id, Date_commit, keys, contractId) ' ||
	'values (%s, %s, %s, %s, ($1).c_Isso, 1, NOW(), %s, %s); ' ||
	query, 
    quote_nullable(group_id), quote_nullable(user_id), quote_nullable(keyId), quote_nullable(TableName), keys, quote_nullable(contract_id))
     USING NEW;
    return new;
END $$
LANGUAGE plpgsql;
""";

		/// <summary>
		/// The current trigger function, shared by all three operations through TG_OP, which
		/// records op_id 1, 2 and 3 for insert, update and delete. The key check runs before
		/// trg_off is read, so a missing or zero key raises even when logging is switched off. A
		/// nonzero trg_off skips only the history insert; the row change itself still goes ahead
		/// because NEW or OLD is returned. c_isso is read only when the row's JSON has that key, so
		/// tables without the column still work. keysv joins key values in sys_keys ord order,
		/// excluding c_isso. For example, keys id, c_isso and num on a row with id 5 and num 7 give
		/// "5;7". SECURITY DEFINER runs the inserts with the owner's rights.
		/// </summary>
		private const string SingleFunction = """
/*
	trigger function
*/
CREATE or replace FUNCTION history.changes_trigger() RETURNS trigger AS $$ 
DECLARE
    user_id varchar(80); 
    contract_id int; 
    keyId bigint;
    trg_off smallint = 0;  
	isso int = null;
	keysv text;
	json_row jsonb;
BEGIN 
                
	-- read data from session			
	select value into user_id from session where ID=10 ;
    select cast(value as int) into contract_id from session where ID=21 ;
    select coalesce(cast(value as bigint), 0) into keyId from session where ID=20 ;

    if (keyId=0 or keyId is null) then
	    RAISE EXCEPTION 'На сервере не обнаружен лицензионный ключ. Редактирование данных невозможно!';
       return null;
    end if;
	select cast(coalesce(value, '0') as smallint) into trg_off from session where id = 0;    

	IF TG_OP = 'INSERT' 
       THEN 
	   		if trg_off = 0 or trg_off is null then 
            	json_row = to_jsonb(NEW);
				IF json_row ? 'c_isso' THEN isso = new.c_isso; end if;
				select string_agg(json_row->>cname, ';') into keysv from (select cname from history.sys_keys where tname = TG_RELNAME and cname<>'c_isso' order by ord) as t;
				
				INSERT INTO history.sys_history (tablename, schemaname, op_id, userid, c_isso, keys, contractid, orgid, new_val) 
                       VALUES (TG_RELNAME, TG_TABLE_SCHEMA, 1, user_id, isso, keysv, contract_id, keyId, json_row);
			end if;
            RETURN NEW; 
       ELSIF TG_OP = 'UPDATE' 
       THEN 
	   		if trg_off = 0 or trg_off is null then
            	json_row = to_jsonb(NEW);
				IF json_row ? 'c_isso' THEN isso = new.c_isso; end if;
				select string_agg(json_row->>cname, ';') into keysv from (select cname from history.sys_keys where tname = TG_RELNAME and cname<>'c_isso' order by ord) as t;

				INSERT INTO history.sys_history (tablename, schemaname, op_id, userid, c_isso, keys, contractid, orgid, new_val, old_val) 
                       VALUES (TG_RELNAME, TG_TABLE_SCHEMA, 2, user_id, isso, keysv, contract_id, keyId, json_row, row_to_json(OLD)); 
			end if;
			RETURN NEW; 
       ELSIF TG_OP = 'DELETE'
       THEN
	   		if trg_off = 0 or trg_off is null then
            	json_row = to_jsonb(OLD);
				IF json_row ? 'c_isso' THEN isso = OLD.c_isso; end if;
				select string_agg(json_row->>cname, ';') into keysv from (select cname from history.sys_keys where tname = TG_RELNAME and cname<>'c_isso' order by ord) as t;

                INSERT INTO history.sys_history (tablename, schemaname, op_id, userid, c_isso, keys, contractid, orgid, old_val) 
                       VALUES (TG_RELNAME, TG_TABLE_SCHEMA, 3, user_id, isso, keysv, contract_id, keyId, json_row); 
			end if;
			RETURN OLD; 
       END IF; 
END;
$$ LANGUAGE 'plpgsql' SECURITY DEFINER;
""";

		/// <summary>
		/// Placeholders: {0} is the trigger name, {1} the event, taken from the enum member name
		/// such as "update", {2} the table and {3} the procedure call.
		/// </summary>
		[Obsolete]
		private const string baseText_p1 = "create trigger {0} before {1} on {2} for each row \nexecute procedure {3} ;\n";

		[Obsolete]
		public static string GetTriggerName(string tableName, ais7DbTriggerType triggerType) 
		{
			return triggerType switch
			{
                ais7DbTriggerType.delete => string.Format("trg{0}_{1}", "D", tableName).ToLower(),
                ais7DbTriggerType.insert => string.Format("trg{0}_{1}", "I", tableName).ToLower(),
                ais7DbTriggerType.update => string.Format("trg{0}_{1}", "U", tableName).ToLower(),
                _ => null,
            };
		}

		/// <summary>
		/// For example, "I_OTC" gives "changes_i_otc". CreateTriggers looks this name up in
		/// pg_trigger, which stores unquoted names in lower case, so the lowering here is what
		/// makes the lookup match.
		/// </summary>
		public static string GetTriggerName(string tableName)
		{
			return string.Format("changes_{0}", tableName).ToLower();
		}

		public static string CreateTrigger(ais7DbTable table)
		{
			// The name is built from table.Name without lowering it. PostgreSQL folds unquoted
			// identifiers to lower case, so the stored name still equals
			// GetTriggerName(table.Name). The trigger is BEFORE, so the row returned by
			// history.changes_trigger decides whether the change proceeds.
			return string.Format(@"CREATE TRIGGER changes_{0} BEFORE INSERT OR UPDATE OR DELETE ON {1}
                    FOR EACH ROW EXECUTE PROCEDURE history.changes_trigger()", table.Name, table.FullName);
		}

		[Obsolete]
		public static string CreateTriggerU(ais7DbTable table, bool empty)
		{
			// Fills baseText_p1 with the "trgu_" name, the update event, the bare table name and
			// the old tr_update_action function.
			return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.update), ais7DbTriggerType.update, table.Name, "tr_update_action()");
		}

		[Obsolete]
		public static string CreateTriggerD(ais7DbTable table, bool empty)
		{
			// Same as CreateTriggerU but for delete, using the "trgd_" name and tr_delete_action.
			return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.delete), ais7DbTriggerType.delete, table.Name, "tr_delete_action()");
		}

		[Obsolete]
		public static string CreateTriggerI(ais7DbTable table, bool empty)
		{
			// Same as CreateTriggerU but for insert, using the "trgi_" name and tr_insert_action.
			return string.Format(baseText_p1, GetTriggerName(table.Name, ais7DbTriggerType.insert), ais7DbTriggerType.insert, table.Name, "tr_insert_action()");
		}

		public static void CreateTriggers(ais7Database database)
		{
			// Non-silent form: the trigger names and " - Ok" are written to the console.
			CreateTriggers(database, false);
		}

		/// <summary>
		/// Clears the older setup before the current one is installed.
		/// </summary>
		private static void turnOffAldVersion(ais7Database database)
		{
			// CASCADE also drops any triggers that still depend on these three functions.
			database.ExecSQL(@"drop FUNCTION if exists tr_update_action cascade; 
                drop FUNCTION if exists tr_delete_action cascade; 
                drop FUNCTION if exists tr_insert_action cascade; ");
			// Creates a temporary helper that drops every trigger in the public schema, not only
			// the old ones. This includes changes_ triggers and i_otc_update_last, which is why
			// CreateTriggers recreates both afterwards.
			database.ExecSQL(@"CREATE OR REPLACE FUNCTION strip_all_triggers() RETURNS text AS $$ DECLARE
                    triggNameRecord RECORD;
                    triggTableRecord RECORD;
                BEGIN
                    FOR triggNameRecord IN select distinct(trigger_name) from information_schema.triggers where trigger_schema = 'public' LOOP
                        FOR triggTableRecord IN SELECT distinct(event_object_table) from information_schema.triggers where trigger_name = triggNameRecord.trigger_name LOOP
                            RAISE NOTICE 'Dropping trigger: % on table: %', triggNameRecord.trigger_name, triggTableRecord.event_object_table;
                            EXECUTE 'DROP TRIGGER ' || triggNameRecord.trigger_name || ' ON ' || triggTableRecord.event_object_table || ';';
                        END LOOP;
                    END LOOP;
                
                    RETURN 'done';
                END;
                $$ LANGUAGE plpgsql SECURITY DEFINER;");
			// The helper must run before it is dropped on the next line; the drop leaves no extra
			// function behind.
			database.ExecSQL("select strip_all_triggers()");
			database.ExecSQL("drop function if exists strip_all_triggers()");
		}

		/// <summary>
		/// Creates the history table and a view over it that leaves out the new_val and old_val
		/// JSON columns. It runs without IF NOT EXISTS, so it is called only when the table was not
		/// found.
		/// </summary>
		private static void createMainTable(ais7Database db)
		{
			db.ExecSQL(
				"""
				CREATE TABLE history.sys_history
				                (
				                    id serial,
				                    date_commit timestamp without time zone DEFAULT now(),
				                    schemaname text,
				                    tablename text,
				                    c_isso int,
				                    keys text,
				                    op_id smallint,
				                    userid text,
				                    orgid bigint,
				                    contractid int,
				                    new_val json,
				                    old_val json
				                );
				            ALTER TABLE history.sys_history OWNER to postgres;
				            CREATE view history.v_history as
				                select id,date_commit,schemaname,tablename,c_isso,keys,op_id,userid,orgid,contractid from history.sys_history;
				""");

		}

		/// <summary>
		/// Script that rebuilds the i_otc trigger, which calls system.updateotclast with the
		/// affected row's c_isso.
		/// </summary>
		private static string otcLastUpdateTriggers
		{
			get
			{
				// The trigger is dropped before the function because the function cannot be
				// dropped while a trigger depends on it. The IF EXISTS clauses let the script
				// rerun after turnOffAldVersion has already removed the trigger. The trigger is
				// AFTER, so its RETURN values do not affect the row.
				return @"
drop trigger if exists i_otc_update_last ON public.i_otc;
DROP FUNCTION if exists system.update_otc_last_trigger();

CREATE FUNCTION system.update_otc_last_trigger()
    RETURNS trigger
    LANGUAGE 'plpgsql'
    COST 100
    VOLATILE NOT LEAKPROOF SECURITY DEFINER
AS $BODY$
DECLARE
	isso int = null;
BEGIN 
	IF (TG_OP = 'DELETE') THEN
		isso = OLD.c_isso;
		--RAISE NOTICE 'Delete otc last %', isso;       -- either this
        PERFORM system.updateotclast(isso);
        RETURN OLD;
    ELSIF (TG_OP = 'UPDATE') THEN
		isso = NEW.c_isso;
		--RAISE NOTICE 'Update otc last %', isso;       -- either this
        PERFORM system.updateotclast(isso);
        RETURN NEW;
    ELSIF (TG_OP = 'INSERT') THEN
		isso = NEW.c_isso;
		--RAISE NOTICE 'Insert otc last %', isso;       -- either this
        PERFORM system.updateotclast(isso);
        RETURN NEW;
    END IF;
	return null;
END;
$BODY$;

ALTER FUNCTION system.update_otc_last_trigger()
    OWNER TO postgres;

CREATE TRIGGER i_otc_update_last
    after INSERT OR DELETE OR UPDATE 
    ON public.i_otc
    FOR EACH ROW
    EXECUTE PROCEDURE system.update_otc_last_trigger();

";
			}
		}

		/// <summary>
		/// The steps must run in this order. Stripping removes every public trigger, so the
		/// triggers are recreated afterwards. The function must exist before any CREATE TRIGGER
		/// that names it.
		/// </summary>
		public static void CreateTriggers(ais7Database database, bool silent)
		{
			// The table counts as missing only when the scalar comes back as DBNull.Value.
			bool has = database.ExecSQLScalar("select object_id('history.SYS_HISTORY')") != DBNull.Value;
			if (!has)
			{
				createMainTable(database);
			}

			// This runs on every call, so each run starts from a schema with no public triggers.
			turnOffAldVersion(database);

			// Rebuilds sys_keys from scratch, deleting and then inserting. It stores one row
			// (table, ordinal position, column) for each primary-key column of every table whose
			// name starts with "i_". The HAVING clause drops non-key columns. The trigger function
			// reads these rows at run time to build its keys string.
			database.ExecSQL(@"/*
                                filling sys_keys
                            */
                            delete from history.sys_keys;
                                        insert into history.sys_keys
                                        select COLUMNS.TABLE_NAME, Columns.ordinal_position, Columns.column_name
                                        from information_schema.columns as Columns
                            left outer join(select Keys.TABLE_NAME, Keys.table_schema, Keys.column_name, Keys.table_catalog, CONSTRAINT_TYPE from information_schema.key_column_usage AS Keys
                            inner join information_schema.table_constraints as Constraints ON
                                Constraints.CONSTRAINT_CATALOG = Keys.CONSTRAINT_CATALOG AND
                                Constraints.CONSTRAINT_SCHEMA = Keys.CONSTRAINT_SCHEMA AND
                                Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME AND CONSTRAINT_TYPE = 'PRIMARY KEY'
                                ) AS Keys ON
                                Columns.TABLE_NAME = Keys.TABLE_NAME AND
                                Columns.table_schema = Keys.table_schema AND
                                Columns.table_catalog = Keys.table_catalog AND
                                Columns.column_name = Keys.column_name
                            where substring(COLUMNS.TABLE_NAME, 1, 2) in ('i_')
                            group by COLUMNS.TABLE_NAME, Columns.column_name, data_type, Columns.ordinal_position
                            having  max(CONSTRAINT_TYPE) = 'PRIMARY KEY'
                            order by COLUMNS.TABLE_NAME, Columns.ordinal_position;");

			// CREATE OR REPLACE updates the function in place, so it is installed before the loop
			// creates triggers that call it.
			database.ExecSQL(SingleFunction);

			foreach (DataRow r in database.ExecSQLReader("select n_gr_constr from v_gr_constr_main").Rows)
			{
				string tableName = r[0].ToString();
				// Replaces the first character with "I". For example, "X_OTC" becomes "I_OTC". An
				// empty value makes Substring(1) throw, which ends the whole method.
				tableName = "I" + tableName.Substring(1);

				if (SkipTables.IndexOf(tableName) != -1)
					continue;
				// Names that the database object does not know are skipped with no console output.
				// The indexer is called again on the next line to get the table.
				if (database[tableName] == null)
					continue;
				ais7DbTable table = database[tableName];
				string triggerName = GetTriggerName(tableName);
				if (!silent) AisSysUtils.ais7Console.Write(triggerName, ConsoleColor.Gray);
				// Single quotes are doubled to keep the name a valid SQL literal. An existing
				// trigger with the same name is dropped first, so the following CREATE TRIGGER
				// does not fail on a duplicate.
				if (database.ExecSQLScalar(string.Format("select oid from pg_trigger where tgname = '{0}'", triggerName.Replace("'", "''"))) != null)
				{
					database.ExecSQL("drop trigger " + triggerName + " on " + tableName);
				}
				string triggerText = CreateTrigger(table);
				// A failed CREATE is logged together with its SQL text and the loop moves on to
				// the next table. In that case " - Ok" is not printed, so the console line is left
				// unterminated.
				try
				{
					database.ExecSQL(triggerText);
					if (!silent) AisSysUtils.ais7Console.WriteLine(" - Ok", ConsoleColor.Green);
				}
				catch (Exception ex)
				{
					AisLog.aisLogger.Write(ex + ". Trigger text: " + triggerText);
				}
			}
			// Runs last because turnOffAldVersion removed the i_otc trigger along with every other
			// public trigger.
			database.ExecSQL(otcLastUpdateTriggers);
		}
	}
}
