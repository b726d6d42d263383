/*
 * Runs SQL against PostgreSQL through Npgsql. Each public call gets its own connection from
 * connection(), which retries opening it and then runs the settings' SettingsSqlText. The call
 * then executes its statement and closes the connection before returning. Results come back as a
 * row count, a loaded DataTable, a scalar, bytes produced by aisBinaryOStream, or an open reader
 * whose connection the caller then owns. The constructors choose connectString from the
 * configuration sections read by aisDatabaseConfig. The module members hook the class into the
 * application's lifecycle, with Init creating the database and Terminate stopping the
 * trigger-update thread.
 */
using System;
using System.Data;
using System.Linq;
using Npgsql;
using System.Collections.Generic;
using System.Data.SqlClient;
using AisDatabaseCore;
using System.Threading;
using System.Data.Common;
using MimeBex;
using AisDatabaseCore.Drivers;
using AisLog;
using AisModuleCore;
using AisSysUtils;

namespace Ais7Database
{
	public class aisDatabase462 : aisDatabase, AisDatabaseCore.WCF.Iais7WcfDatabase, IaisServerModule, IaisModule, IaisDatabaseAtServer
	{
		public override int ExecSQL(aisDbSettings settings, string sqlText,
			IEnumerable<aisDbParam> pList)
		{
			// This overload neither runs prepareSQL nor sets a timeout, and pList is enumerated
			// directly, so it must not be null. Each parameter is bound as "@" plus PName, with
			// its type taken from NpgsqlDataTypeEnumerator.
			using (NpgsqlConnection connect = connection(settings)) {
				NpgsqlCommand cmd = connect.CreateCommand();
				cmd.CommandText = sqlText;
				foreach (aisDbParam param in pList) {
					cmd.Parameters.AddWithValue("@" + param.PName,
						NpgsqlDataTypeEnumerator.ToPgSqlDbType(param.PType),
						param.PValue);
				}

				return cmd.ExecuteNonQuery();
			}
		}

		public override int ExecSQL(aisDbSettings settings, string sqlText)
		{
			int result = -1;
			using (NpgsqlConnection connect = connection(settings)) {
				try {
					NpgsqlCommand cmd = connect.CreateCommand();
					// Without settings, the command keeps Npgsql's default timeout; otherwise
					// ExecuteTimeout is used.
					if (settings != null)
						cmd.CommandTimeout = settings.ExecuteTimeout;
					cmd.CommandText = sqlText;
					result = cmd.ExecuteNonQuery();
				}
				catch (Exception e) {
					aisLogger.Write(string.Format("Ошибка \"{0}\" при выполнении запроса: {1}",
						e.ToString(), sqlText));
					throw;
				}
				finally {
					connect.Close();
				}
			}

			return result;
		}

		public byte[] ExecSQLReaderAsBytes(aisDbSettings settings, string sqlText, aisDbParam[] pList = null)
		{
			// The whole result is loaded into memory first, then serialized, and the table is
			// disposed once the byte array has been copied out.
			using (DataTable resTable = ExecSQLReader(settings, sqlText, pList)) {
				return aisBinaryOStream.SerializeDataTable(resTable).ToArray();
			}
		}

		public override DataTable ExecSQLReader(aisDbSettings settings, string sqlText) => ExecSQLReader(settings, sqlText, null);

		public override DataTable ExecSQLReader(aisDbSettings settings, string sqlText, IEnumerable<aisDbParam> pList)
		{
			// prepareSQL runs only when settings are given. Its failure is logged with the stack
			// trace and rethrown before any connection is opened.
			try {
				if (settings != null)
					sqlText = prepareSQL(settings, sqlText);
			}
			catch (Exception ex) {
				aisLogger.Write(
					"Ошибка prepareSQL: " + ex.ToString() + Environment.NewLine +
					ex.StackTrace);
				;
				throw;
			}

			using (NpgsqlConnection connect = connection(settings)) {
				DataTable result = new DataTable("ExecSQLReader");
				try {
					NpgsqlCommand cmd = connect.CreateCommand();
					// The timeout is fixed at 300 seconds here, regardless of
					// settings.ExecuteTimeout.
					cmd.CommandTimeout = 300; 
					// The prepared text is passed through ModifySQL4Settings with the same
					// settings, and that call is made even when settings is null.
					cmd.CommandText = aisDataTableDriver_S.ModifySQL4Settings(settings, sqlText);
					// A null pList becomes an empty array, which lets the two-argument overload
					// delegate here.
					foreach (aisDbParam param in pList ?? new aisDbParam[0])
						cmd.Parameters.AddWithValue("@" + param.PName, NpgsqlDataTypeEnumerator.ToPgSqlDbType(param.PType), param.PValue);
					NpgsqlDataReader dr = cmd.ExecuteReader();
					result.Load(dr);
					dr.Close();
					dr.Dispose();
					
					// DateTime columns are switched to Unspecified so that DataTable serialization
					// treats their values as carrying no time zone.
					foreach (DataColumn resultColumn in result.Columns) {
						if (resultColumn.DataType == typeof(DateTime))
							resultColumn.DateTimeMode = DataSetDateTime.Unspecified;
					}
				}
				catch (Exception e) {
					aisLogger.Write(string.Format("Ошибка \"{0}\" при выполнении запроса: {1}",
						e.ToString(), sqlText));
					throw;
				}
				finally {
					connect.Close();
				}
				
				return result;
			}
		}

		/// <summary>
		/// Возвращает первое значение из резалта
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="sqlText">Выполняемый запрос</param>
		/// <returns></returns>
		public override object ExecSQLScalar(aisDbSettings settings, string sqlText)
		{
			try {
				if (settings != null)
					sqlText = prepareSQL(settings, sqlText);
			}
			catch (Exception ex) {
				aisLogger.Write(
					"Ошибка prepareSQL: " + ex.ToString() + Environment.NewLine +
					ex.StackTrace);
				;
				throw;
			}

			using (NpgsqlConnection connect = connection(settings)) {
				// ExecuteScalar gives null when there are no rows and DBNull for a SQL NULL.
				// Errors here are not logged, only propagated once the connection has been closed.
				object result = null;
				try {
					NpgsqlCommand cmd = connect.CreateCommand();
					cmd.CommandTimeout = 300; 
					cmd.CommandText = aisDataTableDriver_S.ModifySQL4Settings(settings, sqlText);
					result = cmd.ExecuteScalar();
				}
				finally {
					connect.Close();
				}
				
				return result;
			}
		}

		/// <summary>
		/// Возвращает первое значение из резалта
		/// </summary>
		/// <param name="settings"></param>
		/// <param name="sqlText">Выполняемый запрос</param>
		/// <returns></returns>
		public override T ExecSQLScalar<T>(aisDbSettings settings, string sqlText)
		{
			var res = ExecSQLScalar(settings, sqlText);
			// Null or DBNull becomes default(T); anything else goes through Convert.ChangeType.
			// For example, a bigint count of 5 read with T = int returns 5.
			return res != DBNull.Value && res != null ? (T)Convert.ChangeType(res, typeof(T)) : default(T);
		}

		/// <summary>
		/// Выполняется как транзакция: если есть ошибка - возвращает исходное состояние
		/// </summary>
		/// <param name="queries"></param>
		/// <returns>Количество измененных строк</returns>
		public override int ExecSQLTransaction(aisDbSettings settings, IEnumerable<string> queries)
		{
			// An empty sequence returns -1 without opening a connection.
			if (queries.Count() == 0)
				return -1;
			int affected = 0;
			using (NpgsqlConnection myConnection =  connection(settings))
			{
				using (NpgsqlTransaction myTrans = myConnection.BeginTransaction())
				{
					// A single command object is reused for every query, so in the catch block
					// CommandText still holds the query that failed.
					NpgsqlCommand cmd = myConnection.CreateCommand();
					cmd.Connection = myConnection;
					cmd.CommandTimeout = 300;
					cmd.Transaction = myTrans;
					try
					{
						foreach (string query in queries)
						{
							cmd.CommandText = query;
							// The returned total is the sum of every statement's row count; for
							// example, updates touching 3 and 4 rows give 7.
							affected += cmd.ExecuteNonQuery();
						}
						myTrans.Commit();
						return affected;
					}
					catch (Exception e)
					{

						aisLogger.Write(string.Format("Error {0} in query \"{1}\"", e.Message, cmd.CommandText));
						// Rolling back undoes the statements that already succeeded, and then the
						// original exception is rethrown.
						myTrans.Rollback();
						throw;
					}
				}	
			}
		}


		#region Провайдер DataReader и соединения
		/// <summary>
		/// Возвращает DbDataReaded и подключение для него.
		/// </summary>
		/// <param name="sqlText">Выполняемый запрос</param>
		/// <param name="connect">Ссылка на соединение</param>
		/// <returns></returns>
		public override DbDataReader OpenSQLReader(aisDbSettings settings, string sqlText, out DbConnection connect)
		{
			// The connection is not wrapped in using. On success it is handed to the caller
			// through connect, and the caller must dispose both it and the reader; on failure it
			// is closed here.
			NpgsqlConnection con = connection(settings);
			try
			{
				NpgsqlCommand cmd = con.CreateCommand();
				cmd.CommandText = sqlText;
				cmd.CommandTimeout = settings != null ? settings.ExecuteTimeout : 300;
				NpgsqlDataReader result = cmd.ExecuteReader();
				connect = con;
				return result;
			}
			catch (Exception e)
			{ 
				aisLogger.Write(string.Format("Ошибка \"{0}\" при выполнении запроса: {1}",
									e.ToString(), sqlText));
				con.Close();
				throw;
			}
		}
		#endregion
		
		public aisDatabase462()
		{
			// A connectString already present is kept; only an empty one is replaced with the Main
			// section's connection.
			if (string.IsNullOrEmpty(connectString))
				connectString = aisDatabaseConfig.ConnectionFromConfig(
				aisDatabaseConfig.DatabaseType.Main);
		}

		public aisDatabase462(aisDatabaseConfig.DatabaseType dbType)
		{
			connectString = aisDatabaseConfig.ConnectionFromConfig(dbType);
		}

		public aisDatabase462(string dbname)
		{
			// Reads the Main section but substitutes dbname as the database when it is non-empty.
			connectString = aisDatabaseConfig.ConnectionFromConfig(dbname);
		}

		public static aisDatabase462 FromConnectionString(string cStr)
		{
			// The initializer runs after the parameterless constructor, so the Main config is read
			// first and then overwritten by cStr.
			return new aisDatabase462() { connectString = cStr };
		}
		#region Соединение
		/// <summary>
		/// Функция для подключения (с попытками повторного подключения в случае неудачи)
		/// </summary>
		/// <returns>Объект подключения</returns>
		protected virtual NpgsqlConnection connection(aisDbSettings settings)
		{
			NpgsqlConnection connection = new NpgsqlConnection(base.connectString);

			#region Подключение
			// Up to 10 open attempts are made, with 60 seconds of sleep after each failure except
			// the last. The counter is incremented inside the log call, so the log shows attempts
			// 1 to 10. After the tenth failure the connection is disposed and the exception
			// rethrown, which means about 9 minutes of waiting in the worst case.
			short connectingCount = 0;
			// The logged copy of the connection string has its Password key removed.
			var logConnectString = new NpgsqlConnectionStringBuilder(base.connectString);
			logConnectString.Remove("Password");
			//Пытаемся подключиться с минутной задержкой
			while (connectingCount < 10)
			{
				try
				{
					connection.Open();
				}
				catch (Exception ex)
				{
					aisLogger.Write(
						string.Format(
							"Попытка подключения {0} неудачна: {1}. ConnectStr: {2}. Stack: {3}. Ожидание 1мин.",
							connectingCount += 1, ex.Message, logConnectString.ToString(), ex.StackTrace));
					if (connectingCount >= 10)
					{
						connection.Dispose();
						throw;
					}
					Thread.Sleep(1000 * 60);
					continue;
				}
				break;
			}

			#endregion
			
			
			// Null settings are replaced with a fresh aisDbSettings whose KeyID comes from the
			// IaisSystemId module.
			if (settings == null)
				settings = new aisDbSettings(){
					KeyID = aisAppCoordinator.Instance.GetModule<IaisSystemId>().GetKey()
				};
			var setSqlText = settings?.SettingsSqlText; 
			// Any session SQL from the settings runs on the new connection before it is returned.
			// If it fails, the connection is disposed and the error rethrown, so no partly set-up
			// connection escapes.
			if (!String.IsNullOrEmpty(setSqlText))
			{
				NpgsqlCommand ncom = connection.CreateCommand();
				ncom.CommandText = setSqlText;
				try
				{
					ncom.ExecuteNonQuery();
				}
				catch
				{
					connection.Dispose();
					throw;
				}
			}


			return connection;
		}

		/// <summary>
		/// Callers of this method own the returned open connection and must dispose it.
		/// </summary>
		public virtual NpgsqlConnection GetConnection(aisDbSettings settings = null) => connection(settings);
		#endregion


		public byte[] GetTable(aisDbSettings settings, string tableName, string filter)
		{
			// The settings argument is not used. The table comes from the base indexer, with
			// filter passed to its GetData.
			using (DataTable table = this[tableName].GetData(filter)) {
				
				return aisBinaryOStream.SerializeDataTable(table).ToArray();
			}
		}

		public byte[] GetTableCIsso(aisDbSettings settings, string tableName, int CIsso)
		{
			// The filter is built from an int, for example CIsso 12 gives "c_isso = 12".
			return GetTable(settings, tableName, $"c_isso = {CIsso}");
		}

		#region intarface aisModuleBase

		public virtual bool Start(aisModuleParams mParams) => true;

		public aisModuleInitResult Init()
		{
			// Reports Done whenever InitDb returns; an exception from InitDb propagates out of
			// Init.
			InitDb();
			return aisModuleInitResult.Done;
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}

		public void Terminate()
		{
			// Interrupt raises ThreadInterruptedException in that thread when it next blocks or
			// sleeps.
			if (updateTriggersThread != null && updateTriggersThread.IsAlive)
				updateTriggersThread.Interrupt();
		}

		public void SendMessage(int MessageId, object MessageData)
		{
		}

		public bool Equals(aisModuleParams mParams) => true;

		public bool StoreItInCollection() => true;

		public virtual Type getWCFInterface()
		{
			return typeof(AisDatabaseCore.WCF.Iais7WcfDatabase);
		}

		public virtual aisStartOrder StartOrder()
		{
			return aisStartOrder._LAST_;
		}

		#endregion
	}

}
