/*
 * Text editor for the packed duration int. Typed text is parsed into the int through
 * RepositoryItemTimeStampEdit.GetValue, and Text returns the readable form from GetText while the
 * value is an int.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace Ais7UI.ClientInterface;

public class TimeStampEdit : TextEdit
{
	static TimeStampEdit()
	{
		RepositoryItemPass.RegisterCustomEdit();
	}

	public TimeStampEdit():base()
	{
	}


	public override string EditorTypeName
	{
		get
		{
			return "TimeStampEdit";
		}
	}

	protected override void ParseEditorValue()
	{
		base.ParseEditorValue();
		// Only a non-null value is converted after base parsing.
		if (EditValue != null)
			EditValue = RepositoryItemTimeStampEdit.GetValue(EditValue.ToString());
	}

	public override string Text
	{
		get
		{
			if (EditValue != null && EditValue is int)
				return RepositoryItemTimeStampEdit.GetText((int)EditValue);
			else
				return base.Text;
		}
		set
		{
			base.Text = value;
			EditValue = RepositoryItemTimeStampEdit.GetValue(value);
		}
	}
}
