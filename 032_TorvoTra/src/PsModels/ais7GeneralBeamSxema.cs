/*
 * Describes a span cross-section of parallel beams: left and right consoles, mean beam spacing,
 * beam count and plate sizes, with the total width derived from them. An instance is built in one
 * of two ways. Parse fills it from the I_PS and I_ADP rows for one structure and span number.
 * FromMemoryStream restores it from XML written by ToMemoryStream. Both paths end by creating
 * psSxema for the same keys.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using AisDatabaseCore;
using AisIssoCore.IssoShema;
using AisModuleCore;
using System.IO;
using AisLog;
using AisIssoEnum;

namespace TorvoTra.PsModels
{
	[Serializable]
	public class ais7GeneralBeamSxema : ais7BeamSxema
	{
		[Category("Главные параметры")]
		[DisplayName("Левая консоль (К1), м")]
		public double K1  { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Средний шаг балок (b), м")]
		public double b { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Правая консоль (K2), м")]
		public double K2 { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Число балок (N), шт.")]
		public int BeamCount { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Высота вертикального листа балки (hb) м")]
		public double hb { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Толщина стенки балки (tb), м")]
		public double tb { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Ширина нижнего пояса балки (hf1), м")]
		public double hf1 { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Толщина нижнего пояса балки (tf1), м")]
		public double tf1 { get; set; }
		[Category("Главные параметры")]
		[DisplayName("Ширина верхнего пояса балки (hf2), м")]
		public double hf2 { get; set; }

		[Category("Главные параметры")]
		[DisplayName("Толщина верхнего пояса балки (tf2), м")]
		public double tf2 { get; set; }

		[Category("Вычисленные параметры")]
		[DisplayName("Полная ширина пролетного строения (B), м")]
		public double B { get { return K1 + (BeamCount - 1) * b + K2; } }

		/// <summary>
		/// Converts Obliquity from degrees to radians, so 45 gives π/4.
		/// </summary>
		public double ObliquityRadian { get => Math.PI * Obliquity / 180.0; }
		public byte[] PsImage
		{
			get
			{
				var image = TorvoTra.Properties.Resources.ResourceManager.GetObject("PsScheme");
				// Gives null when the resource is missing or is not a byte array.
				return (image != null && image is byte[]) ? image as byte[] : null;
			}
		}

		public override string[] PropList()
		{
			return new string[] { "K1", "b", "K2", "BeamCount", "hb", "tb", "hf1", "tf1", "B", "Obliquity", "Lrps", "Lps", "dX" };
		}

		public override string[] CategoryList()
		{
			return new string[] { "Главные параметры" };
		}

		public override MemoryStream ToMemoryStream()
		{

			XmlSerializer xSrz = new XmlSerializer(GetType());
			MemoryStream ms = new MemoryStream();
			xSrz.Serialize(ms, this);
			ms.Close();
			return ms;
		}

		/// <summary>
		/// Gives a new instance with both keys set and the database values loaded.
		/// </summary>
		internal static ais7BeamSxema ParseFromDb(int isso, short ps)
		{
			var ret = new ais7GeneralBeamSxema { C_isso = isso, n_ps = ps };
			ret.Parse();
			return ret;
		}

		protected virtual void Parse()
		{
			var db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
			// Rows[0] assumes the query returns at least one row.
			DataRow row = db.ExecSQLReader($"select * from I_PS where C_ISSO = {C_isso} and N_PS = {n_ps}").Rows[0]; // таблица специфичная для строительных конструкций!!!
			double lsxemLRV;
			try
			{
				var lsxemaStr = row["LSXEMA_PS"].ToString();
				// Turns both '.' and ',' into the current culture's decimal separator and strips
				// spaces, so Double.Parse accepts either form.
				lsxemaStr = lsxemaStr.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).
					Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(" ", "");
				// Example: "К1.5+3+3+3+К1.5" gives K1 = 1.5. The three middle parts average to b =
				// 3, and the last part gives K2 = 1.5. A missing prefixed first or last part
				// leaves that console at 0.
				var tmp = lsxemaStr.Split('+');
				int i = 0;
				K1 = tmp[0].StartsWith("К") ? Double.Parse(tmp[i++].Substring(1)) : 0;
				double b = 0.0;
				int bCount = 0;
				for (; i < tmp.Length && !tmp[i].StartsWith("К"); i++, bCount++) b += Double.Parse(tmp[i]);
				// Keeps the earlier b when no spacing parts are found, which avoids dividing by
				// zero.
				if (bCount > 0) this.b = b / bCount;
				K2 = tmp.Last().StartsWith("К") ? Double.Parse(tmp.Last().Substring(1)) : 0;
			}
			catch { }
			BeamCount = Convert.ToInt32(row["K_GBAL"]);
			// Lrps is changed only when L_RPS parses as a number; otherwise it keeps its earlier
			// value.
			if (Double.TryParse(row["L_RPS"].ToString(), out lsxemLRV))
				Lrps = lsxemLRV;
			Lps = Convert.ToDouble(row["L_PS"]);
			CrossUnion = row["C_POKPS"] != DBNull.Value ? (ais7CrossUnionType)Convert.ToInt16(row["C_POKPS"]) : ais7CrossUnionType.unknown;
			Obliquity = Convert.ToDouble(db.ExecSQLScalar($"select coalesce(YGOL, 0.0) from I_ADP where C_ISSO = {C_isso}"));
			psSxema = new ais7PsShema(C_isso, n_ps);
			// Half the width difference plus LeftObWidth, rounded to three places. For example,
			// FullWidth 14, Width 12 and LeftObWidth 0.5 give 1.5.
			dX = Math.Round((psSxema.FullWidth - psSxema.Width) / 2 + psSxema.LeftObWidth, 3);
		}
		internal static ais7BeamSxema FromMemoryStream(MemoryStream ms, int cIsso, short nPs)
		{
			ais7GeneralBeamSxema ret = null;
			// A null or empty stream, or one that fails to deserialize, yields a default instance.
			// Deserialization failures are logged first.
			if (ms != null && ms.Length > 0)
			{
				try
				{
					XmlSerializer xSrz = new XmlSerializer(typeof(ais7GeneralBeamSxema));
					ret = (ais7GeneralBeamSxema)xSrz.Deserialize(ms);
				}
				catch(Exception exc)
				{
					aisLogger.Write(exc);
					ret = new ais7GeneralBeamSxema();
				}
			}
			else ret = new ais7GeneralBeamSxema();
			// Set on every path from the given keys rather than from the stream content.
			ret.psSxema = new ais7PsShema(cIsso, nPs);
			return ret;
		}
	}
}
