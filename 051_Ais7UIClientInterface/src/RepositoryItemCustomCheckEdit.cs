/*
 * Defines a check editor that, while focused, changes its value only on clicks over the check
 * glyph or on keys, together with the repository item that registers it with the DevExpress editor
 * registry under the name CustomEdit. Registration runs from the static constructors of both
 * classes, so touching either type makes the editor available. Space toggles the value and
 * Ctrl+Delete clears it to null. These key paths set keyEvent so that the position test in
 * OnEditValueChanging lets them through.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;

namespace Ais7UI.ClientInterface
{
	[ UserRepositoryItem("RegisterCustomEdit")]
	public class RepositoryItemCustomCheckEdit : RepositoryItemCheckEdit
	{
		public RepositoryItemCustomCheckEdit()
			: base()
		{
			useDefaultMode = true;
			// The caption is cleared so the editor shows no text beside the glyph.
			base.Caption = "";
		}

		public const string CustomEditName = "CustomEdit";

		public override string EditorTypeName
		{
			get { return CustomEditName; }
		}

		public static void RegisterCustomEdit()
		{
			Image img = null;
			try
			{
				// The image is optional: a missing resource or a failed load leaves img null, and
				// registration still runs.
				if (System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp") != null)
					img = (System.Drawing.Bitmap)Bitmap.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.CustomEditors.CustomEdit.bmp"));
				//
				// Register our editor and it's repository item
				//
			}
			catch { } // если не получится подгрузить image - ошибку на это игнорируем
			// The entry ties the name CustomEdit to the editor class, this repository item and the
			// stock check-box view info and painter, so the editor draws like an ordinary check
			// edit.
			EditorRegistrationInfo.Default.Editors.Add(
			  new EditorClassInfo(
				CustomEditName,
				typeof(CustomCheckEdit),
				typeof(RepositoryItemCustomCheckEdit),
				typeof(CheckEditViewInfo),
				new CheckEditPainter(), true, img));
		}

		static RepositoryItemCustomCheckEdit()
		{
			RegisterCustomEdit();
		}

		private bool useDefaultMode;
		public bool UseDefaultMode
		{
			get { return useDefaultMode; }
			set
			{
				// The change notification fires only when the value actually changes.
				if (useDefaultMode != value)
				{
					useDefaultMode = value;
					// Raise the "Properties changed" event so that subscribers could
					// respond to the change in sync with the editor displaying them.
					OnPropertiesChanged();
				}
			}
		}

		public override void Assign(RepositoryItem item)
		{
			// Copying happens inside BeginUpdate and EndUpdate so subscribers get one change
			// notification; a source of another repository type copies only the base settings.
			BeginUpdate();
			try
			{
				base.Assign(item);
				RepositoryItemCustomCheckEdit source = item as RepositoryItemCustomCheckEdit;
				if (source == null) return;
				useDefaultMode = source.UseDefaultMode;

			}
			finally
			{
				EndUpdate();
			}
		}

	}

	public class CustomCheckEdit : DevExpress.XtraEditors.CheckEdit
	{
		static CustomCheckEdit()
		{
			RepositoryItemCustomCheckEdit.RegisterCustomEdit();
		}

		/// <summary>
		/// True only while OnKeyUp sets the value, which tells OnEditValueChanging to skip the
		/// glyph position test.
		/// </summary>
		protected bool keyEvent = false;

		public CustomCheckEdit()
			: base()
		{

		}

		/// <summary>
		/// Required to specify custom repository item.
		/// </summary>
		public override string EditorTypeName
		{
			get { return "CustomEdit"; }
		}

		protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Space)
			{
				keyEvent = true;
				// Anything but a boolean, including null, becomes true.
				if (EditValue is bool)
					EditValue = !(bool)EditValue;
				else
					EditValue = true; // Аналогично поведению стандартного KeyUp в стандартном контроле
				keyEvent = false;
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Delete && e.Control)
			{
				keyEvent = true;
				// Null is the third, indeterminate state.
				EditValue = null;
				keyEvent = false;
			}
			base.OnKeyUp(e);
		}

		protected override void OnEditValueChanging(DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			Point p1 = new Point(0,0);
			// p1 holds a horizontal range, with the left edge in X and the right edge in Y, where
			// the glyph is taken to be a square as wide as the control is high. With Width 100 and
			// Height 20, Near gives 0 to 20, Far 80 to 100 and Center 40 to 60.
			switch (ViewInfo.GlyphAlignment)
			{
				case DevExpress.Utils.HorzAlignment.Near: p1 = new Point(0, Height); break;
				case DevExpress.Utils.HorzAlignment.Far: p1 = new Point(Width - Height, Width); break;
				case DevExpress.Utils.HorzAlignment.Center: p1 = new Point(Width / 2 - Height / 2, Width / 2 + Height / 2); break;
			}
			Point p = PointToClient(System.Windows.Forms.Cursor.Position);
			// A mouse-driven change while focused is cancelled when the cursor lies outside that
			// range, such as a click at x 50 with a Near glyph. A cursor exactly at the client
			// origin counts as empty and skips the test.
			if (Focused && !p.IsEmpty)
				if (!keyEvent && (p.X < p1.X || p.X > p1.Y))
					e.Cancel = true; // Конец для пристегивания у чекбокса без кооординат
			base.OnEditValueChanging(e);
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public new RepositoryItemCustomCheckEdit Properties
		{
			// Hides the base property with a typed view of the same repository item, which is null
			// if the item is of another type.
			get { return base.Properties as RepositoryItemCustomCheckEdit; }
		}

	}
}
