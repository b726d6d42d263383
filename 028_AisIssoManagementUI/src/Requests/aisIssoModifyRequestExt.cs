/*
 * Builds a new-item modify request from a DevExpress tree list node and checks that request for
 * problems to show the user. Create copies each non-null cell into the property of
 * ais7IssoModifyRequest.New whose name equals the column's FieldName, using reflection. Messages
 * walks the same columns to report values that ValueRequired marks RequiredForInsert. It then
 * checks the main obstacle type CTypprep against an allowed list chosen by CGrConstr. The messages
 * come back in Russian as an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ais7IssoManagement.Requests;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace AisIssoManagementUI.Requests
{
	public static class aisIssoModifyRequestExt
	{
		public static ais7IssoModifyRequest.New Create(TreeListNode node)
		{
			var request = new ais7IssoModifyRequest.New();
			// Only cells with a non-null value are copied; a null cell leaves its property at the
			// default of a new request.
			foreach (TreeListColumn column in node.TreeList.Columns)
				if (node.GetValue(column) != null)
				{
					// The match is by exact property name, and one unmatched column makes the
					// whole build throw instead of skipping that column.
					var prop = typeof (ais7IssoModifyRequest.New).GetProperty(column.FieldName);
					if (prop != null)
						switch (prop.PropertyType.ToString())
						{
							// Int32 and Double properties get the cell converted first, so a cell
							// holding another numeric type or a numeric string still fits; any
							// other property type receives the raw cell value.
							case "System.Int32": prop.SetValue(request, Convert.ToInt32(node.GetValue(column)));
								break;
							case "System.Double": prop.SetValue(request, Convert.ToDouble(node.GetValue(column)));
								break;
							default: prop.SetValue(request, node.GetValue(column));
								break;
						}
					else
						throw new Exception("Column " + column.FieldName + " not defined");
				}

			return request;
		}

		public static string[] Messages(this ais7IssoModifyRequest.New item, TreeListNode node)
		{
			var messages = new List<string>();
			// A message is added only when the cell is null and the field is required for insert;
			// the column Caption names the field for the user.
			foreach (TreeListColumn column in node.TreeList.Columns)
				if ((node.GetValue(column) == null) && (item.ValueRequired(column.FieldName) == ais7IssoModifyRequest.New.NullState.RequiredForInsert))
					messages.Add("Не указано значение \"" + column.Caption + "\"");


			// The new structure type only matters for group 80, where it picks the allowed
			// obstacle list.
			short cTypIsso = item.NewCTypIsso;
			switch (item.CGrConstr)
			{
				case 70:
				case 72:
					// Тип препятствия
					int[] types_1 = new int[] { 10, 30, 40, 50, 60, 70, 80, 110, 120, 90 };
					// A CTypprep of zero or less counts as not set and passes; for example, group
					// 70 with CTypprep 100 is not in the list and adds a message.
					if (item.CTypprep > 0 && !types_1.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 75:
					// Тип препятствия
					int[] types_2 = new int[] { 10, 30, 90 };
					if (item.CTypprep > 0 && !types_2.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 80:
					// Тип препятствия
					int[] types_3 = new int[] { };
                    // Type 150 gets its own list, and every other type in group 80 falls back to
                    // 10, 30 and 90.
                    switch (cTypIsso)
					{
						case 150:
							types_3 = new int[] { 40, 50, 60, 70, 90 };
							break;
						default:
							types_3 = new int[] { 10, 30, 90 };
							break;
					}

					if (item.CTypprep > 0 && !types_3.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 90:
					// Тип препятствия
					int[] types_4 = new int[] { 10, 100 };
					if (item.CTypprep > 0 && !types_4.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 95:
					// Тип препятствия
					int[] types_5 = new int[] { 110 };
					if (item.CTypprep > 0 && !types_5.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 100:
					// Тип препятствия
					int[] types_6 = new int[] { 10, 30, 40, 50, 60, 70, 80, 90, 120 };
					if (item.CTypprep > 0 && !types_6.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				case 150:
					// Тип препятствия
					int[] types_7 = new int[] { 10 };
					if (item.CTypprep > 0 && !types_7.Contains(item.CTypprep))
						messages.Add("Тип основного препятствия \"" + item.CTypprepN + "\" не может быть применен для типа сооружения \"" + item.NewCTypIssoN + "\"");
					break;
				// Groups not listed here put no limit on the obstacle type.
				default:
					break;
			}

			// An empty array means the request passed every check made here.
			return messages.ToArray();
		}
	}
}
