/*
 * A console-command module that dumps the database structure and the reference data into two
 * Unicode, tab-separated files. Init registers the "DBstructToFile" command. Its handler writes
 * dbInfo.csv with column descriptions of the information and reference tables, then dbContent.csv
 * with the rows of the reference tables. Both outputs skip the tables in exceptNames and order
 * tables by C_gr_constr. Start does nothing, so the command is the only trigger.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using AisConfig;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisModuleCore;
using AisSysUtils;

namespace Ais7Admin.ServerModules
{
	/// <summary>
	/// Модуль вывода структуры БД в csv файл
	/// </summary>
	public class aisDbStructToFile : IaisServerModule
	{

		/// <summary>
		/// Names are matched exactly and case-sensitively against each table's Name in both
		/// writers.
		/// </summary>
		private static String[] exceptNames = new String[] { "i_isso_clc_tmp", "i_otc_old", "i_mp_ob", "i_podxod_ob","i_prep_ad", "i_prep_gd","i_prep_pv","i_prep_vv","i_table", "s_gb_beam_set", "s_gb_beam", "s_gbps","s_opora","s_op_ch","s_stgb_ps"};

		/// <summary>
		/// Контент 
		/// </summary>
		private static void ContentToFile(String fileName)
		{
			var db = aisAppCoordinator.Instance.GetModule<aisDatabase>();
			// Append is false, so any existing file is overwritten with UTF-16 text.
			StreamWriter sw = new StreamWriter(fileName, false, Encoding.Unicode);
			var items = db
				.GetTablesList(aisDbObjectType.ReferenceTable)
				.Where(i => !exceptNames.Contains(i.Name))
				.OrderBy(i => (i as aisDbTable).C_gr_constr);
			foreach (aisDbTable item in items)
			{
				// Values already have CRLF replaced; this pattern also turns a lone CR or LF into
				// a space, keeping one record per output line.
				foreach (var s in ContentTable(item))
					sw.WriteLine(Regex.Replace(s, @"\r\n?|\n", " "));
			}
			sw.Close();
		}

		/// <summary>
		///  Контент таблицы со столбцами
		/// </summary>
		private static List<String> ContentTable(aisDbTable table)
		{
			// Builds one block per table: a Name (Caption) header, a line of column headings, one
			// tab-joined line per row from GetData with DBNull cells as empty strings, and a
			// trailing blank line.
			List<String> pLstr = new List<String>();

			// Шапка талицы, pLstr
			pLstr.Add($"{table.Name} ({table.Caption})");
			// Столбцы
			var pStr = String.Join("\t", table.Columns.Where(cl => !(cl as aisDbColumn).IsBinary).ToList().ConvertAll(i => $"{i.Name} ({i.Caption})").ToArray());
			pLstr.Add(pStr);
			// Строки
			foreach (DataRow row in table.GetData().Rows)
				pLstr.Add(String.Join("\t", row.ItemArray.ToList().ConvertAll(i => i!=DBNull.Value? i.ToString().Replace("\r\n", " "): "").ToArray()));
			pLstr.Add("");
			// Возврат результатов
			return pLstr;
		}


		/// <summary>
		///  Описание таблицы со столбцами
		/// </summary>
		private static List<String> DescriptionTable(aisDbTable table)
		{
			// Each column gives one line in the six fields of the DescriptionToFile heading: name,
			// SQL type text from DataType and Size, не-null and primary-key flags as да/нет,
			// RefTable.RefColumn when RefTable is non-empty, and caption.
			List<String> pLstr = new List<String>();

			// Шапка талицы, pLstr
			pLstr.Add($"{table.Name} ({table.Caption})");

			// Столбцы
			foreach (var column in table.Columns as List<aisDbObject>)
				pLstr.Add($"{column.Name}\t{aisDbDataTypeEnumerator.ToSqlDbText((column as aisDbColumn).DataType, (column as aisDbColumn).Size)}\t{((column as aisDbColumn).NotNull? "да":"нет")}\t{((column as aisDbColumn).PrimaryKey ? "да" : "нет")}" +
					$"\t{((((column as aisDbColumn).RefTable != "") && ((column as aisDbColumn).RefTable != null))? $"{(column as aisDbColumn).RefTable}.{(column as aisDbColumn).RefColumn}":"")}\t{(column as aisDbColumn).Caption}");
			pLstr.Add("");
			return pLstr;
		}


		/// <summary>
		/// Writes the heading row, then a section title and description blocks for the information
		/// tables, then the same for the reference tables.
		/// </summary>
		private static void DescriptionToFile(String fileName)
		{
			var db = aisAppCoordinator.Instance.GetModule<aisDatabase>();
			StreamWriter sw = new StreamWriter(fileName, false, Encoding.Unicode);
			sw.WriteLine("Имя таблицы/поля\tТип данных\tNot null\tПервичный ключ\tВнешний ключ\tОписание");

			sw.WriteLine("Информационные таблицы");
			// информационные таблицы
			var tbl = db.GetTablesList(aisDbObjectType.InformationTable); tbl.Sort(new iTbalesComparer());
			var items = db
				.GetTablesList(aisDbObjectType.InformationTable)
				.Where(i => !exceptNames.Contains(i.Name))
				.OrderBy(i => (i as aisDbTable).C_gr_constr);
			foreach (aisDbTable item in items)
			{
				foreach (var s in DescriptionTable(item))
					sw.WriteLine(s);
			}

			sw.WriteLine("Справочные таблицы");
			// справочные таблицы
			var items2 = db
				.GetTablesList(aisDbObjectType.ReferenceTable)
				.Where(i => !exceptNames.Contains(i.Name))
				.OrderBy(i => (i as aisDbTable).C_gr_constr);
			foreach (aisDbTable item in items2)
			{
				foreach (var s in DescriptionTable(item))
					sw.WriteLine(s);
			}
			sw.Close();
		}

		/// <summary>
		/// Сортировщик информационных таблиц
		/// </summary>
		private class iTbalesComparer : IComparer<aisDbObject>
		{
			/// <summary>
			/// Uses C_gr_constr unless it is -1. Otherwise it takes the first dependency starting
			/// with i_ (case-insensitive) and returns that table's C_gr_constr plus one, or
			/// Int32.MaxValue when there is none or the lookup is null. Example: an unset table
			/// depending on a table valued 4 sorts as 5.
			/// </summary>
			private int getCGrConstr(aisDbTable item)
			{
				if (item.C_gr_constr != -1) return item.C_gr_constr;
				var val = item.Depends.FirstOrDefault(i => i.ToLower().StartsWith("i_"));
				var tbl = ((item.Owner as aisDatabase).DbObjects.Values.FirstOrDefault(i => (i is aisDbTable) && (i as aisDbTable).DependsOn.Contains(item.Name)));

				return ((val == null) || ((item.Owner as aisDatabase)[val] == null)) ? Int32.MaxValue : (item.Owner as aisDatabase)[val].C_gr_constr + 1;
			}

			public int Compare(aisDbObject x, aisDbObject y)
			{
				var xval = getCGrConstr(x as aisDbTable);
				var yval = getCGrConstr(y as aisDbTable);
				// Compares rather than subtracts, since xval - yval would overflow when one side
				// is Int32.MaxValue.
				return (xval < yval) ? -1 : (xval == yval) ? 0 : 1; 
			}
		}

		/// <summary>
		/// Ignores its arguments. The relative names put both files in the current working
		/// directory, and the description file is written first.
		/// </summary>
		private void run(params String[] unused)
		{
			// создаем файл со структурой информационных/справочных таблиц
			DescriptionToFile("dbInfo.csv");
			// создаем файл с основномыми данными справочников
			ContentToFile("dbContent.csv");
		}

		public bool Equals(aisModuleParams mParams)
		{
			return true;
		}

		public Type getWCFInterface()
		{
			return null;
		}

		public aisModuleInitResult Init()
		{
			// Binds run to the command name DBstructToFile in the command manager module.
			var commandManager = aisAppCoordinator.Instance.GetModule<ais7CommandManager>();
			commandManager.Register(
				"DBstructToFile",
				new ais7CCMD() { cmd = run }
				);

			return aisModuleInitResult.success;
		}
		public void SendMessage(int MessageId, Object MessageData)
		{
		}

		public bool Start(aisModuleParams mParams)
		{
			return true;
		}

		public aisStartOrder StartOrder()
		{
			return aisStartOrder.databaseData;
		}

		public bool StoreItInCollection()
		{
			return true;
		}

		public void Terminate()
		{
		}

		public void UpdateParams(aisModuleParams mParams)
		{
		}
	}
}
