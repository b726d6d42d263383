/*
 * Shows the parameter values of one structure, cIsso, as child rows under the group nodes of a
 * tree list. For each group in the settings, it finds the node whose first cell holds that group's
 * aisIssoTreeTable. It reads that group's configured columns, filtered by c_isso, and appends one
 * child row per column. Values are turned into display text: reference ids become reference text,
 * distinct values are joined, empty cells show a placeholder and booleans show as Да/Нет. Each
 * group node is then expanded.
 */
using System;
using Ais7IssoManagement;
using AisDatabaseCore;
using AisDatabaseCore.dbObjects;
using AisDatabaseCore.Drivers;
using AisIssoCore;
using AisIssoCore.IssoTree;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Linq;
using System.Data;
using Ais7UI;
using AisModuleCore;

namespace AisIssoManagementUI.ShortView
{
	public static class aisShortViewSettingsExt
	{
		public static void AddParams(this aisShortViewSettings settings, TreeList trList, int cIsso)
		{
			foreach (int group in settings.Groups)
			{
				TreeListNode node = trList.LocateNode((TreeListNode i) => i.GetValue(0) is aisIssoTreeTable && (i.GetValue(0) as aisIssoTreeTable).NodeTable.C_gr_constr == @group);
				var table = (node.GetValue(0) as aisIssoTreeTable).NodeTable;
				// These are the SourceCoulumn names of the settings items in this group; rows are
				// later added in the table's own column order, not in this list's order.
				var columns = settings.Items.Where((i) => i.SourceGroup == @group).ToList().ConvertAll((i) => i.SourceCoulumn).ToArray();
				var data = table.GetData(columns, "c_isso = "+cIsso);
				int actives = 0;
				foreach (aisDbColumn column in table.Columns.Where((i) => columns.Contains(i.Name)).ToList())
				{
					string value = "";
					if (column.RefTable != null)
					{
						var ti = aisDataTableDriver.Create(column.RefTable);
						// Distinct values are joined and split again, so each distinct id is
						// looked up once; for example, rows 3, 3 and empty give 3 and a
						// placeholder.
						var values = String.Join(",", data.Select().ToList().ConvertAll((i) => i[(column as aisDbColumn).Name].ToString() != "" ? i[(column as aisDbColumn).Name].ToString() : "[нет значения]").Distinct().ToArray());
						foreach (string val in values.Split(','))
						{
							string referenceValue = (val == "[нет значения]" || val == "") 
								? "[нет значения]"
								: aisAppCoordinator.Instance.GetModule<AisDatabaseCore.IaisDatabase>().GetReferenceTableValue(column.RefTable, Convert.ToInt32(val), ti.valueColumn);

							if (column.DataType == aisDbDataType.Boolean && referenceValue != "[нет значения]")
								referenceValue = (referenceValue == "True" ? "Да" : "Нет");

							value += referenceValue + ", ";
						}
						// Drops the trailing ", " left after the last value.
						value = value.Substring(0, value.Length - 2);
					}
					else
					{
						// With no rows the placeholder is shown; otherwise the distinct values are
						// joined, with an empty cell shown as the placeholder.
						value = data.Rows.Count == 0 ? "[нет значения]" : String.Join(", ", data.Select().ToList().ConvertAll((i) => i[(column as aisDbColumn).Name].ToString() != "" ? i[(column as aisDbColumn).Name].ToString() : "[нет значения]").Distinct().ToArray());

						if (column.Name == "W_ISSO" && value != "[нет значения]")
							value = (new ais7IssoLocation(int.Parse(value))).ToString();

						if (column.DataType == aisDbDataType.Boolean && value != "[нет значения]")
							value = (value == "True" ? "Да" : "Нет");
					}

					TreeListNode treeNode = trList.AppendNode(new object[] {column, value}, node);
					treeNode.SetValue(1, value);
					// The counter places the new rows at positions 0, 1, 2 and so on, so they come
					// first under the group node in the order they were added.
					trList.SetNodeIndex(treeNode, actives++);
				}

				node.Expanded = true;
			}
		}
	}
}
