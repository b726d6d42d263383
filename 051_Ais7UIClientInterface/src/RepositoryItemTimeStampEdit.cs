/*
 * Packs a duration of years, months, days, hours and minutes into one int and shows it as Russian
 * text with unit words in the right plural form. GetValue builds the int from five comma-separated
 * numbers, and GetText reads it back. The paired TimeStampEdit control calls both. The static
 * constructor registers the editor under the name TimeStampEdit, which EditorTypeName must match.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace Ais7UI.ClientInterface;

[UserRepositoryItem("RegisterCustomEdit")]
public class RepositoryItemTimeStampEdit : RepositoryItemTextEdit
{
	/// <summary>
	/// Runs once before the type is first used, so the editor is registered before any instance
	/// exists.
	/// </summary>
	static RepositoryItemTimeStampEdit()
	{
		RegisterCustomEdit();
	}

	public RepositoryItemTimeStampEdit(): base()
	{

	}


	public override string EditorTypeName
	{
		get
		{
			return "TimeStampEdit";
		}
	}

	public override bool ValidateOnEnterKey
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// Only int values are decoded. Any other value, null included, goes to the base formatting.
	/// </summary>
	public override string GetDisplayText(FormatInfo format, object editValue)
	{
		if (editValue is int)
			return GetText((int)editValue);
		else
			return base.GetDisplayText(format, editValue);
	}


	/// <summary>
	/// Bit layout is minutes in bits 0–5, hours in 6–10, days in 11–15, months in 16–19 and years
	/// from bit 20 up. For example, 2304263 gives "2 года, 3 месяца, 5 дней, 4 часа, 7 минут".
	/// </summary>
	internal static string GetText(int val)
	{
		var годы = val >> 20;
		// Numbers whose tens digit is 1 take the plural form. Otherwise a last digit of 1 takes
		// the singular, 2–4 take the paucal form and the rest take the plural, so 11 gives лет and
		// 22 gives года.
		var сгода = (годы % 100 / 10 == 1) ? "лет" : (годы % 10 == 1) ? "год" : ((годы % 10 > 0 && годы % 10 < 5) ? "года" : "лет");

		var mm = (val >> 16) & 0xF;
		var cmm = (mm == 1) ? "месяц" : ((mm > 0 && mm < 5) ? "месяца" : "месяцев");

		var dd = (val >> 11) & 0x1F;
		var cdd = (dd % 100 / 10 == 1) ? "дней" : (dd % 10 == 1) ? "день" : ((dd % 10 > 0 && dd % 10 < 5) ? "дня" : "дней");

		var hh = (val >> 6) & 0x1F;
		var chh = (hh % 100 / 10 == 1) ? "часов" : (hh % 10 == 1) ? "час" : ((hh % 10 > 0 && hh % 10 < 5) ? "часа" : "часов");

		var mi = val & 0x3F;
		var cmi = (mi % 100 / 10 == 1) ? "минут" : (mi % 10 == 1) ? "минута" : ((mi % 10 > 0 && mi % 10 < 5) ? "минуты" : "минут");

		return string.Format("{0} {1}, {2} {3}, {4} {5}, {6} {7}, {8} {9}", годы, сгода, mm, cmm, dd, cdd, hh, chh, mi, cmi);
	}

	public static void RegisterCustomEdit()
	{
		Image img=null;
		try
		{
			// A missing or unreadable bitmap leaves img null, and registration still goes ahead
			// without an icon.
			if (Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp") != null)
				img = (Bitmap)Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
		}
		catch
		{
		}
		EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo("TimeStampEdit", typeof(TimeStampEdit), typeof(RepositoryItemTimeStampEdit), typeof(TextEditViewInfo), new TextEditPainter(), true, img));
	}


	/// <summary>
	/// Expects at least five comma-separated integers in the order years, months, days, hours,
	/// minutes. Fewer parts throw, and non-numeric parts make Convert throw. Parts are added
	/// without masking, so each must fit its field width for GetText to return it unchanged. For
	/// example, "2,3,5,4,7" gives 2304263.
	/// </summary>
	internal static int GetValue(string value)
	{
		var val = value.Split(new char[] { ',' });
		var res = Convert.ToInt32(val[0]) << 20;
		res = res + (Convert.ToInt32(val[1]) << 16);
		res = res + (Convert.ToInt32(val[2]) << 11);
		res = res + (Convert.ToInt32(val[3]) << 6);
		res = res + Convert.ToInt32(val[4]);
		return res;
	}
}
