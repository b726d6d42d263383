/*
 * Builds an ordered left-to-right layout of items from the database: barriers, safety strips,
 * passages, lines and sidewalks. It also answers width, position and lookup queries about that
 * layout. IssoShema holds an object key and creates an ais7PsShema for a given nPs. That
 * constructor reads the slope, then turns each passage row into items appended in order. It then
 * puts a sidewalk at each end and gives every item its start coordinate. The query members read
 * SxemaItems and rely on its order. Each ais7PsShemaItem keeps its extra values in a keyed
 * dictionary.
 */
using AisDatabaseCore;
using AisIssoEnum;
using AisModuleCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace AisIssoCore.IssoShema {
	/// <summary> Объект реализует методы для работы с данными по схемам ПС </summary>
	public class IssoShema {
		/// <summary>
		/// Object key passed into every query of the schemas this class creates.
		/// </summary>
		protected int cIsso;

		public IssoShema(int cIsso) {
			this.cIsso = cIsso;
		}

		/// <summary>
		/// Each call builds a new schema and runs its database queries again; nothing is cached.
		/// </summary>
		public ais7PsShema GetPsShema(short nPs) {
			return new ais7PsShema(cIsso, nPs);
		}
	}

	/// <summary> Схема ПС </summary>
	[DataContract]
	public class ais7PsShema {
		/// <summary>
		/// Resolved from the application coordinator on every access rather than stored.
		/// </summary>
		protected IaisDatabase dbClient { get { return aisAppCoordinator.Instance.GetModule<IaisDatabase>(); } }
		/// <summary>
		/// Items in left-to-right order. MinX, MaxX, LeftObLocation, DriveIntervals and the Sl
		/// width methods all depend on that order.
		/// </summary>
		[DataMember]
		public List<ais7PsShemaItem> SxemaItems = new List<ais7PsShemaItem>();

		public int Count { get { return SxemaItems.Count; } }
		[DataMember]
		public double Obliquity; // Уклон ПС
		[DataMember]
		public short Nps { get; protected set; }

		/// <summary>
		/// Minimal schema: a zero-width left barrier, one passage of the given width and a
		/// zero-width right barrier. No coordinates are assigned here, so each AbsLocation stays 0,
		/// and Nps and Obliquity stay 0.
		/// </summary>
		public ais7PsShema(double width) {
			SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.LeftOb, ItemWidth = 0.0f });
			SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.Proezd, ItemWidth = width });
			SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.RightOb, ItemWidth = 0.0f });
		}

		public ais7PsShema(int cIsso, short nPs) {
			SxemaItems = new List<ais7PsShemaItem>();
			Nps = nPs;
			SxemaItems.Clear();
			object v = dbClient.ExecSQLScalar("select ygol from i_adp where c_isso = " + cIsso.ToString());
			// A NULL slope becomes 0.
			Obliquity = (v != DBNull.Value) ? Convert.ToDouble(v) : 0.0f;

			// Rows are ordered by w_proezd, so each row's items follow the previous row's. The
			// outer joins leave the i_mp and I_PROEZD columns NULL when nothing matches, and the
			// defaults below cover that.
			DataTable t = dbClient.ExecSQLReader($@"select i_mp_proezd.c_isso, i_mp_proezd.n_ps, i_mp_proezd.w_proezd, b_ogr_l, b_lp, b_gab, b_pb, b_ogr_r, b_rp, h_ogr_l, h_ogr_r, c_whe_l, c_whe_r, C_NAPRAV,
                                        c_typog_l, c_typog_r, c_typizol, c_typod, c_typpmp, h_od, h_dop
                              from i_mp_proezd 
                              left outer join i_mp on i_mp.c_isso=i_mp_proezd.c_isso and i_mp.n_ps=i_mp_proezd.n_ps
                              left outer join I_PROEZD on (I_PROEZD.C_ISSO = I_MP_PROEZD.C_ISSO and I_PROEZD.W_PROEZD=I_MP_PROEZD.W_PROEZD) 
                              where i_mp_proezd.c_isso={cIsso} and i_mp_proezd.n_ps={nPs} order by i_mp_proezd.n_ps, i_mp_proezd.w_proezd");

			foreach (DataRow dr in t.Rows) {
				// Работает только для 2 рядных ПС
				ais7EnumS_WHE pType = (ais7EnumS_WHE)(short)dr["w_proezd"];
				ais7DriveDirection driveDirection = dr["C_NAPRAV"] != DBNull.Value ? (ais7DriveDirection)(short)dr["C_NAPRAV"] : ais7DriveDirection.ANY;
				ais7EnumWheOb leftWhe = dr["c_whe_l"] != DBNull.Value ? (ais7EnumWheOb)(short)dr["c_whe_l"] : ais7EnumWheOb.Undefined;
				// The left barrier is added only when c_typog_l is set and one of these holds: the
				// row type is TWO_WAY or SINGLE_WAY, or c_whe_l is neither DOUBLE_WIDE_WHEEL nor
				// WITHOUT_WHEEL. A missing width becomes 0 and a missing height 1.5.
				if ((pType == ais7EnumS_WHE.TWO_WAY || pType == ais7EnumS_WHE.SINGLE_WAY || !(leftWhe == ais7EnumWheOb.DOUBLE_WIDE_WHEEL || leftWhe == ais7EnumWheOb.WITHOUT_WHEEL)) && dr["c_typog_l"] != DBNull.Value) {
					SxemaItems.Add(new ais7PsShemaItem() {
						ItemType = ais7PsShemaItemType.LeftOb,
						ItemWidth = (dr["b_ogr_l"] != DBNull.Value) ? (double)dr["b_ogr_l"] : 0.0f,
						[ais7PsShemaItemValue.Height] = (dr["h_ogr_l"] != DBNull.Value) ? (double)dr["h_ogr_l"] : 1.5,
						[ais7PsShemaItemValue.MaterialOb] = (dr["c_typog_l"] != DBNull.Value) ? (ais7EnumS_TYPOG)(short)dr["c_typog_l"] : ais7EnumS_TYPOG.BRICK,
					});
				}

				// Pads are read before the passage because the passage width is b_gab minus both
				// of them. A zero or NULL pad adds no item.
				double leftPad = (dr["b_lp"] != DBNull.Value) ? (double)dr["b_lp"] : 0.0f;
				double rightPad = (dr["b_pb"] != DBNull.Value) ? (double)dr["b_pb"] : 0.0f;
				if (leftPad != 0.0f) SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.SafetyLineLeft, ItemWidth = leftPad });

				// Example: b_gab 8.0, b_lp 0.5 and b_pb 0.75 give strips of 0.5 and 0.75 around a
				// 6.75 passage, which together span 8.0. Without b_gab the pads are still added
				// but no passage is.
				if (dr["b_gab"] != DBNull.Value) {
					SxemaItems.Add(new ais7PsShemaItem() {
						ItemType = ais7PsShemaItemType.Proezd,
						ItemWidth = (double)dr["b_gab"] - leftPad - rightPad,
						DriveDirection = driveDirection,
						ProezdType = pType,
						[ais7PsShemaItemValue.MaterialRoad] = (dr["c_typizol"] != DBNull.Value) ? (ais7EnumS_TYPIZOL)(short)dr["c_typizol"] : ais7EnumS_TYPIZOL.ASPHALT,
						[ais7PsShemaItemValue.MaterialWhe] = (dr["c_typod"] != DBNull.Value) ? (ais7EnumS_TYPOD)(short)dr["c_typod"] : ais7EnumS_TYPOD.PAVE,
						[ais7PsShemaItemValue.WheDecorationType] = (dr["c_typpmp"] != DBNull.Value) ? (int)(short)dr["c_typpmp"] : 0,
						[ais7PsShemaItemValue.MpClothingHeight] = (dr["h_od"] != DBNull.Value) ? (double)dr["h_od"] : 0.0f,
						[ais7PsShemaItemValue.MpAdditionalHeight] = (dr["h_dop"] != DBNull.Value) ? (double)dr["h_dop"] : 0.0f
					});
				}

				if (rightPad != 0.0f) SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.SafetyLineRight, ItemWidth = rightPad });
				// Unlike the left side, the right barrier depends only on c_typog_r. Double
				// records whether c_whe_r equals DOUBLE_WIDE_WHEEL.
				if (dr["c_typog_r"] != DBNull.Value) {
					SxemaItems.Add(new ais7PsShemaItem() {
						ItemType = ais7PsShemaItemType.RightOb,
						ItemWidth = (dr["b_ogr_r"] != DBNull.Value) ? (double)dr["b_ogr_r"] : 0.0f,
						[ais7PsShemaItemValue.Height] = (dr["h_ogr_r"] != DBNull.Value) ? (double)dr["h_ogr_r"] : 1.5,
						[ais7PsShemaItemValue.MaterialOb] = (dr["c_typog_r"] != DBNull.Value) ? (ais7EnumS_TYPOG)(short)dr["c_typog_r"] : ais7EnumS_TYPOG.BRICK,
						[ais7PsShemaItemValue.Double] = (dr["c_whe_r"] != DBNull.Value) ? ((short)dr["c_whe_r"] == (short)ais7EnumWheOb.DOUBLE_WIDE_WHEEL) : false
					});
				}

				// An ObLine of width b_rp follows the right barrier only for TWO_WAY rows.
				if (dr["b_rp"] != DBNull.Value && pType == ais7EnumS_WHE.TWO_WAY)
					SxemaItems.Add(new ais7PsShemaItem() { ItemType = ais7PsShemaItemType.ObLine, ItemWidth = (double)dr["b_rp"] });
			}

			// Троттуары
			DataTable t2 = dbClient.ExecSQLReader($@"select * from i_mp_trot where c_isso = {cIsso} and n_ps={nPs}");

			// Only a single matching row becomes a sidewalk; zero or several rows with W_TROT 20,
			// or 30 below, add nothing. The left one goes to index 0 to keep the list ordered left
			// to right.
			DataRow[] l_rows = t2.Select("W_TROT=" + ((short)20).ToString());
			if (l_rows.Length == 1) {
				ais7PsShemaItem item = new ais7PsShemaItem() {
					ItemType = ais7PsShemaItemType.LeftTrot,
					ItemWidth = (l_rows[0]["B_LTR"] != DBNull.Value) ? (double)l_rows[0]["B_LTR"] : 0.0f,
					[ais7PsShemaItemValue.FenceType] = (l_rows[0]["C_TIPPERIL"] != DBNull.Value) ? (ais7EnumS_FENCE)(short)l_rows[0]["C_TIPPERIL"] : ais7EnumS_FENCE.WITHOUT_THING,
					[ais7PsShemaItemValue.HandrailHeight] = (l_rows[0]["HPER"] != DBNull.Value) ? (double)l_rows[0]["HPER"] : 0.0f
				};
				SxemaItems.Insert(0, item);
			}

			DataRow[] r_rows = t2.Select("W_TROT=" + ((short)30).ToString());
			if (r_rows.Length == 1) {
				ais7PsShemaItem item = new ais7PsShemaItem() {
					ItemType = ais7PsShemaItemType.RightTrot,
					ItemWidth = (r_rows[0]["B_LTR"] != DBNull.Value) ? (double)r_rows[0]["B_LTR"] : 0.0f,
					[ais7PsShemaItemValue.FenceType] = (r_rows[0]["C_TIPPERIL"] != DBNull.Value) ? (ais7EnumS_FENCE)(short)r_rows[0]["C_TIPPERIL"] : ais7EnumS_FENCE.WITHOUT_THING,
					[ais7PsShemaItemValue.HandrailHeight] = (r_rows[0]["HPER"] != DBNull.Value) ? (double)r_rows[0]["HPER"] : 0.0f
				};
				SxemaItems.Add(item);
			}

			// Coordinates start at minus LeftObLocation, so the right edge of the first left
			// barrier lands at 0. Example: a left sidewalk of 1.5, a left barrier of 0.5 and a
			// passage of 7.0 give LeftObLocation 2.0, so the items start at -2.0, -0.5 and 0.0.
			double scPos = -LeftObLocation;
			foreach (ais7PsShemaItem item in SxemaItems) {
				item.AbsLocation = scPos;
				scPos += item.ItemWidth;
			}
		}

		/// <summary> Общая ширина ПС </summary>
		public double Width {
			get {
				// Excludes both sidewalks but includes barriers, safety strips and ObLine items.
				return SxemaItems.Where(item => item.ItemType != ais7PsShemaItemType.LeftTrot && item.ItemType != ais7PsShemaItemType.RightTrot).Sum(item => item.ItemWidth);
			}
		}

		/// <summary> Общая ширина ПС включая троттуары </summary>
		public double FullWidth {
			get {
				return SxemaItems.Sum(item => item.ItemWidth);
			}
		}

		/// <summary> Высота дорожной одежды первого проезда </summary>
		public double DriveWayHeight {
			get {
				// Only the first Proezd item counts, and the result is 0 when there is none. The
				// value passes through float, so it has single precision. Reading a missing
				// MpClothingHeight stores 0 on the item.
				ais7PsShemaItem proezdItem = SxemaItems.Where(item => item.ItemType == ais7PsShemaItemType.Proezd).FirstOrDefault();
				float res = 0;
				if (proezdItem != null)
					res = Convert.ToSingle(proezdItem[ais7PsShemaItemValue.MpClothingHeight]);
				return res;
			}
		}

		/// <summary> Расстояние до левого ограждения (м) </summary>
		public double LeftObLocation {
			// Sums widths from the start up to and including the first LeftOb. If a RightOb comes
			// first, or no LeftOb exists, the result is 0 and the layout then starts at 0.
			get {
				double res = 0.0f;
				foreach (ais7PsShemaItem item in SxemaItems) {
					switch (item.ItemType) {
						case ais7PsShemaItemType.LeftOb:
							res += item.ItemWidth;
							return res;
						case ais7PsShemaItemType.RightOb:
							return 0.0f;
						default:
							res += item.ItemWidth;
							break;
					}
				}
				return 0.0f;
			}
		}

		/// <summary> (м) </summary>
		public double LeftObWidth {
			// Width of the first LeftOb, or 0 when there is none.
			get {
				foreach (ais7PsShemaItem item in SxemaItems)
					if (item.ItemType == ais7PsShemaItemType.LeftOb)
						return item.ItemWidth;
				return 0.0f;
			}
		}

		/// <summary> Расстояние до правого ограждения (м) </summary>
		public double UltraRightObLocation {
			// Takes the AbsLocation of the last RightOb in the list. When there is none, or it
			// starts exactly at 0, Width is returned instead.
			get {
				double res = 0.0f;
				foreach (ais7PsShemaItem item in SxemaItems)
					if (item.ItemType == ais7PsShemaItemType.RightOb)
						res = item.AbsLocation;

				return (res == 0.0) ? Width : res;
			}
		}

		/// <summary> Возвращает массив с координатами проездов для текущей схемы ПС </summary>
		public double[][] DriveIntervals(bool withSafetyLine) {
			return DriveIntervals(withSafetyLine, ais7DriveDirection.ANY);
		}

		/// <summary> Возвращает массив с координатами проездов для текущей схемы ПС </summary>
		public double[][] DriveIntervals(bool withSafetyLine, ais7DriveDirection withDirection) {
			List<double[]> res = new List<double[]>();
			for (int i = 0; i < SxemaItems.Count; i++) {
				// A passage matches when the request is ANY, when its direction equals the
				// request, or when its own direction is ANY. Example: a 6.75 passage starting at
				// 0.5 gives [0.5, 7.25]. With strips of 0.5 before and 0.75 after, withSafetyLine
				// widens that to [0.0, 8.0].
				if (SxemaItems[i].ItemType == ais7PsShemaItemType.Proezd && (withDirection == ais7DriveDirection.ANY || withDirection == SxemaItems[i].DriveDirection || SxemaItems[i].DriveDirection == ais7DriveDirection.ANY)) {
					double dLeft = SxemaItems[i].AbsLocation;
					double dRight = dLeft + SxemaItems[i].ItemWidth;
					if (withSafetyLine) {
						if (i > 0 && SxemaItems[i - 1].ItemType == ais7PsShemaItemType.SafetyLineLeft) dLeft -= SxemaItems[i - 1].ItemWidth;
						if (i < SxemaItems.Count - 1 && SxemaItems[i + 1].ItemType == ais7PsShemaItemType.SafetyLineRight) dRight += SxemaItems[i + 1].ItemWidth;
					}
					res.Add(new double[] { dLeft, dRight });
				}
			}
			return res.ToArray();
		}


		/// <summary> Возвращает объекты заданного типа </summary>
		public ais7PsShemaItem[] GetItems(ais7PsShemaItemType iType) {
			// Returns a new array in list order, empty when no item has that type.
			List<ais7PsShemaItem> res = new List<ais7PsShemaItem>();
			foreach (ais7PsShemaItem item in SxemaItems)
				if (item.ItemType == iType) res.Add(item);

			return res.ToArray();
		}

		// Находит максимальную высоту ограждения
		public double MaxHeight {
			get {
				// Non-barrier items count as 0, so the result is 0 when there are no barriers.
				// Reading Height on a barrier that lacks it stores 0 there.
				return SxemaItems.Count > 0 ? SxemaItems.Max(item => item.ItemType == ais7PsShemaItemType.LeftOb || item.ItemType == ais7PsShemaItemType.RightOb ? Convert.ToDouble(item[ais7PsShemaItemValue.Height]) : 0.0) : 0.0;
			}
		}

		// Минимальная координата схемы
		public double MinX {
			get {
				// The first item's start, which is the layout minimum only while the list stays in
				// left-to-right order.
				return (SxemaItems.Count > 0) ? SxemaItems[0].AbsLocation : 0.0;
			}
		}

		// Маскимальная координата схемы
		public double MaxX {
			get {
				// The last item's end, under the same ordering rule as MinX.
				return (SxemaItems.Count > 0) ? SxemaItems[SxemaItems.Count - 1].AbsLocation + SxemaItems[SxemaItems.Count - 1].ItemWidth : 0.0;
			}
		}

		// Находит соседнее ограждение для элемента типа SafetyLineLeft или SafetyLineRight
		public ais7PsShemaItem ObNearSafetyLine(ais7PsShemaItem sLine) {
			// Steps one index outward: left of a SafetyLineLeft, right of a SafetyLineRight. Any
			// other item type gives null, as does a neighbour that is not a barrier or lies out of
			// range.
			int elemPos = SxemaItems.IndexOf(sLine);
			switch (sLine.ItemType) {
				case ais7PsShemaItemType.SafetyLineLeft:
					elemPos--;
					break;
				case ais7PsShemaItemType.SafetyLineRight:
					elemPos++;
					break;
				default:
					elemPos = -1;
					break;
			}

			if (elemPos >= 0 && elemPos < SxemaItems.Count && (SxemaItems[elemPos].ItemType == ais7PsShemaItemType.LeftOb || SxemaItems[elemPos].ItemType == ais7PsShemaItemType.RightOb)) {
				return SxemaItems[elemPos];
			} else
				return null;
		}

		// Возвращает ширину b_pb после проезда
		public double RightSlWidth(int proezd) {
			// proezd is a zero-based index among Proezd items only, and j counts the passages
			// already passed. Example with LeftOb, SafetyLineLeft, Proezd, SafetyLineRight,
			// RightOb, Proezd: RightSlWidth(0) returns the strip after the first passage.
			// RightSlWidth(1) returns 0 because that passage is the last item.
			int j = 0;
			for (int i = 0; i < SxemaItems.Count; i++) {
				if (SxemaItems[i].ItemType == ais7PsShemaItemType.Proezd && j == proezd && i + 1 < SxemaItems.Count) {
					if (i > 0 && SxemaItems[i + 1].ItemType == ais7PsShemaItemType.SafetyLineRight)
						return SxemaItems[i + 1].ItemWidth;
					else
						return 0.0;
				} else {
					j += Convert.ToInt32(SxemaItems[i].ItemType == ais7PsShemaItemType.Proezd);
				}
			}
			return 0.0;
		}

		// Возвращает ширину b_lp перед проездом
		public double LeftSlWidth(int proezd) {
			// Same counting as RightSlWidth, but it looks at the item just before the passage;
			// indexes past the last passage give 0.
			int j = 0;
			for (int i = 0; i < SxemaItems.Count; i++) {
				if (SxemaItems[i].ItemType == ais7PsShemaItemType.Proezd && j == proezd) {
					if (i > 0 && SxemaItems[i - 1].ItemType == ais7PsShemaItemType.SafetyLineLeft)
						return SxemaItems[i - 1].ItemWidth;
					else
						return 0.0;
				} else {
					j += Convert.ToInt32(SxemaItems[i].ItemType == ais7PsShemaItemType.Proezd);
				}
			}
			return 0.0;
		}
	}

	/// <summary> Объект описывает какой-либо объект ПС: проезд, ограждение, ослабленную полосу или троттуар  </summary>
	[DataContract]
	public class ais7PsShemaItem {
		/// <summary> Координата начала объекта в метрах </summary>
		[DataMember] public double AbsLocation { get; set; }
		[DataMember] public ais7PsShemaItemType ItemType { get; set; }
		/// <summary> Ширина объекта в метрах </summary>
		[DataMember] public double ItemWidth { get; set; }
		/// <summary>
		/// Values of mixed boxed types keyed by kind: doubles, enums, int and bool. They are
		/// serialized with the item, and callers convert them on read.
		/// </summary>
		[DataMember] protected Dictionary<ais7PsShemaItemValue, object> ItemData { get; set; }
		[DataMember] public ais7EnumS_WHE ProezdType { get; set; }
		[DataMember] public ais7DriveDirection DriveDirection { get; set; }

		public ais7PsShemaItem() {
			ItemData = new Dictionary<ais7PsShemaItemValue, object>();
		}

		/// <summary>
		/// Becomes true after any indexer read of that key, because reads insert a default.
		/// </summary>
		public bool ValueExists(ais7PsShemaItemValue valueType) {
			return ItemData.ContainsKey(valueType);
		}

		public object this[ais7PsShemaItemValue valueType] {
			get {
				// A missing key is stored as boxed int 0 and 0 is returned, so a read changes the
				// item and what ValueExists reports.
				if (!ItemData.ContainsKey(valueType)) { ItemData.Add(valueType, 0); return 0; } else {
					return ItemData[valueType];
				}
			}
			set {
				// Adds or overwrites, so setting the same key twice keeps the last value.
				if (!ItemData.ContainsKey(valueType)) ItemData.Add(valueType, value); else ItemData[valueType] = value;
			}
		}
	}
}
