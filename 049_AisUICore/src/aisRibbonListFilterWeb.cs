/*
 * Holds a list of id/name items and a selected subset, and turns that selection into display text
 * or a delimited id string for SQL. Adding items refreshes Text from the current selection. The
 * selection methods only replace Selection and leave Text as it was.
 */
using Ais7Utils;
using System;
using System.Collections.Generic;
using System.Linq;
namespace AisUICore
{

	public interface IaisListFilter
	{
		string Selected4SQL();
		int AddFilterItem(int id, string name);
		void SelectItems(int id);
		void Clear();
	}

	public class aisRibbonListFilterWeb : IaisListFilter
	{
		public bool ApplyOnLinkClick { get; set; }
		public string Caption { get; set; }
		public string Text
		{
			get
			{
				// A non-string EditValue makes this cast throw.
				return (string)EditValue;
			}
			set
			{
				EditValue = value;
			}
		}
		public string Hint { get; set; }
		public object EditValue { get; set; }
		// ReSharper disable once MemberCanBePrivate.Global
		public List<ais7ListItem> Items = new List<ais7ListItem>();
		// ReSharper disable once MemberCanBePrivate.Global
		public List<ais7ListItem> Selection = new List<ais7ListItem>();
		private string baseHint = "";
		private string nullValue = "Отключен";
		public string AllItemsText = "Все элементы";

		public aisRibbonListFilterWeb(string filterName, string baseHint)
		{
			ApplyOnLinkClick = false;
			Caption = filterName;
			this.baseHint = baseHint;
		}

		/// <returns> node </returns>
		public int AddFilterItem(int id, string name)
		{
			return AddFilterItem(new ais7ListItem(id, name));
		}


		/// <returns> node </returns>
		public int AddFilterItem(ais7ListItem filterItem)
		{
			var retVal = AddNode(filterItem);
			RefreshValue();
			return retVal;
		}

		public void AddFilterItems(List<ais7ListItem> filterItems)
		{
			AddNodes(filterItems);
			RefreshValue();
		}

		/// <returns> node </returns>
		internal int AddNode(ais7ListItem newItem)
		{
			// A duplicate, judged by Equals, is not added again; only its Name is overwritten.
			if (Items.Count(item => item.Equals(newItem)) == 0)
				Items.Add(newItem);
			else
				Items.First(i=>i.Equals(newItem)).Name = newItem.Name;

			// Always -1, whatever was added.
			return -1;
		}
		/// <returns> node </returns>
		internal int AddNodes(List<ais7ListItem> newItems)
		{
			// Except also drops duplicates within newItems. When Items is empty, AddRange keeps
			// any duplicates in newItems.
			if (Items.Count > 0)
				Items.AddRange(newItems.Except(Items).ToList());
			else
				Items.AddRange(newItems);
			return -1;
		}

		internal void RefreshValue()
		{
			string sel = "";
			string value = nullValue;

			foreach (var item in Selection)
				sel += item.Text + ", ";

			// An empty selection leaves value as nullValue; otherwise the trailing ", " is cut
			// off.
			if (sel != "")
			{
				value = sel.Substring(0, sel.Length - 2);
			}

			Text = value;

			// Hint is reset to baseHint on every refresh.
			Hint = baseHint;
		}


		public void SelectItems(ais7ListItem[] items)
		{
			ClearSelection();
			Selection.AddRange(items);
		}
		/// <summary>
		/// Replaces the selection with the first item whose Id matches; with no match the selection
		/// is unchanged.
		/// </summary>
		public void SelectItems(int id)
		{
			foreach (var item in Items)
				if (item.Id == id)
				{
					SelectItems(new[] { item });
					return;
				}
		}

		public void SelectItems(int[] idList)
		{
			// Items are picked in Items order, not idList order; with no matches the selection
			// ends up empty.
			List<ais7ListItem> items = new List<ais7ListItem>();
			foreach (var item in Items)
				if (idList.Contains(item.Id))
					items.Add(item);
			SelectItems(items.ToArray());
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public ais7ListItem[] SelectedItems()
		{
			return Selection.ToArray();
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public void ClearSelection()
		{
			Selection.Clear();
		}

		/// <summary>
		/// Text is not refreshed here.
		/// </summary>
		public void Clear()
		{
			ClearSelection();
			Items.Clear();
		}

		public string Selected4SQL()
		{
			return Selected4SQL(',');
		}
		public string Selected4SQL(char dlm)
		{
			// For ids 3 and 7 this builds "3,7,", then trims it to "3,7".
			string retVal = "";
			foreach (var id in SelectedInt32List())
				retVal += id.ToString() + dlm;
			if (retVal != "")
				return retVal.Substring(0, retVal.Length - 1);
			// An empty selection yields "-1" rather than an empty list.
			return "-1";
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public int[] SelectedInt32List()
		{
			List<int> retVal = new List<int>();
			foreach (var item in Selection)
				retVal.Add(item.Id);

			return retVal.ToArray();
		}

	}
}
