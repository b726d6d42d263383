/*
 * Defines the categories a database object can belong to and the contract for database access. The
 * contract covers running SQL as a table, a scalar, a row count or an all-or-nothing batch;
 * writing changed DataTable rows back; and reading whole or filtered tables or single reference
 * values. It also covers listing objects of one category and replaying a history table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using AisModuleCore;
using AisSysUtils;

namespace AisDatabaseCore
{
	public enum ais7DbObjectType
	{
		[Description("Тип не определен")]
		None = 0,
		[Description("Информационные таблицы")]
		InformationTable,
		[Description("Справочные таблицы")]
		ReferenceTable,
		[Description("Системные таблицы")]
		SystemTable,
		[Description("Таблицы обеспечения безопасности")]
		SecurityTable,
		[Description("Представление")]
		View,
		[Description("Функция в БД")]
		Function
	}
	public interface Iais7Database
	{
		DataTable ExecSQLReader(string sqlText);
		object ExecSQLScalar(string sqlText);
		T ExecSQLScalar<T>(string sqlText);
		int ExecSQL(string sqlText);
		int ExecSQL(aisDbSettings settings, string sqlText);
		bool ExecSQLTransaction(List<string> queries);
		int UpdateData(DataTable data);
		int UpdateData(aisDbSettings settings, DataTable data);
		DataTable GetTable(string tableName);
		DataTable GetTable(string tableName, string filter);
		DataTable GetTable(string tableName, int cIsso);
		String GetReferenceTableValue(String tableName, Int32 id, Int32 columnN);
		String GetReferanceTableValue(String tableName, Int32 id);
		ais7DbObjectList GetTablesList(ais7DbObjectType objectsType);
		void Restore(DataTable history, string logFile = "ais7SyncLog.log");
	}
}
