/*
 * Defines preconfigured DevExpress repository items for editing cells: masked integer and decimal
 * spin editors without spin buttons, a decimal editor with a catalog button, a masked double list,
 * a left-aligned checkbox, and lookups over enum values shown by their descriptions. Each
 * constructor sets its mask, buttons or data source once, so an instance is ready to assign to a
 * column.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Ais7UI.ClientInterface;

public delegate IEnumerable<Enum> GetList();

public class intEditor : RepositoryItemSpinEdit
{
	public intEditor(string mask)
	{
		Mask.EditMask = mask;
		Mask.UseMaskAsDisplayFormat = true;
		IsFloatValue = false;
		// Clearing the buttons leaves a plain masked input, and the mask also formats the
		// displayed value.
		this.Buttons.Clear();
	}

	public intEditor()
	{
		Mask.EditMask = "d";
		Mask.UseMaskAsDisplayFormat = true;
		IsFloatValue = false;
		this.Buttons.Clear();
	}
}

public class doubleEditor : RepositoryItemSpinEdit
{
	public doubleEditor(string mask)
	{
		Mask.EditMask = mask;
		Mask.UseMaskAsDisplayFormat = true;
		IsFloatValue = true;
		this.Buttons.Clear();
	}

	public doubleEditor()
	{
		Mask.EditMask = "F3";
		Mask.UseMaskAsDisplayFormat = true;
		IsFloatValue = true;
		this.Buttons.Clear();
	}
}
public class doubleEditorBCatalog : RepositoryItemSpinEdit
{
	public doubleEditorBCatalog(string mask)
	{
		Mask.EditMask = mask;
		Mask.UseMaskAsDisplayFormat = true;
		IsFloatValue = true;

		// The ellipsis lands at index 1 because the base already holds one button at index 0,
		// which is then hidden.
		Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
		Buttons[1].ToolTip = "Определить значение из каталога";

		Buttons[0].Visible = false;
	}
}

public class doubleList : RepositoryItemDoubleList
{
	public doubleList(string mask)
	{
		Mask.EditMask = mask;
		Mask.UseMaskAsDisplayFormat = true;
	}

}

public class boolEditor : RepositoryItemCheckEdit
{
	public boolEditor():base()
	{
		GlyphAlignment = DevExpress.Utils.HorzAlignment.Near;
		Caption = "";
	}

	public override DevExpress.Utils.HorzAlignment DefaultAlignment
	{
		get
		{
			return DevExpress.Utils.HorzAlignment.Near;
		}
	}
}

public class enumEditor : RepositoryItemLookUpEdit
{
	internal struct item
	{
		public Enum value { get; set; }
		public string name { get; set; }
	}

	public enumEditor(Type enumType) : base()
	{
		var e = new List<item>();
		// Each entry pairs an enum value with its description. ValueMember and DisplayMember must
		// match the property names value and name.
		foreach (Enum enumItem in Enum.GetValues(enumType))
			e.Add(new item { value = enumItem, name = AisSysUtils.aisEnum.GetEnumDescription(enumItem) });
		DataSource = e;

		ValueMember = "value";
		DisplayMember = "name";
		Columns.Add(new LookUpColumnInfo("name", "Значение"));
	}

	public enumEditor(Array enumList) : base()
	{
		var e = new List<item>();
		// Each element must be an Enum or the foreach cast throws. This lets a caller offer only a
		// subset of values.
		foreach (Enum enumItem in enumList)
			e.Add(new item { value = enumItem, name = AisSysUtils.aisEnum.GetEnumDescription(enumItem) });
		DataSource = e;

		ValueMember = "value";
		DisplayMember = "name";
		Columns.Add(new LookUpColumnInfo("name", "Значение"));
	}
}
