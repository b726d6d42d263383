/*
 * Builds and edits the transverse layout of a span from beam placements (Балки), each pointing by
 * index (Код) into an array of distinct beam section types (Типы). ParseFromDb reads one i_ps row
 * and splits its PSXEMA_PS scheme string through Parse and ParseBeam into spacing values.
 * MakeSxema or MakeSxemaPlate then turns those values into sections, merging equal ones into a
 * shared type. LoadIgnoreXMLdata fills the database-only fields, and hit testing walks the
 * placements left to right, adding each C spacing scaled by k. XML round trips use UTF-16 bytes,
 * and deserialization reloads the non-XML fields when both identifiers are given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using AisIssoCore.IssoShema;
using AisIssoEnum;
using AisLog;
using TallaRel;
using AisModuleCore;
using AisSysUtils;
using AisDatabaseCore;
using TorvoTra.PsModels.BeamTypes;
using System.Data;

namespace TorvoTra.PsModels
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read the five beam subclasses that can appear in
    /// Типы; without it, serializing a subclass instance held in that array fails.
    /// </summary>
    [Serializable]
    [DataContract]
    [XmlInclude(typeof(ais7GbBeamType1))]
    [XmlInclude(typeof(ais7GbBeamType2))]
    [XmlInclude(typeof(ais7GbBeamType3))]
    [XmlInclude(typeof(ais7GbBeamType4))]
    [XmlInclude(typeof(ais7GbBeamType5))]
    public class ais7GbBeamSxema : ais7BeamSxema
    {
        /// <summary>
        /// Starts at -1 and is excluded from XML, so it never survives a ToXML/FromXML round trip.
        /// </summary>
        [XmlIgnore]
        public short SelectedBeamId = -1;

        public ais7GbBeamSxema() : base()
        {
        }

        /// <summary>
        /// Refills the fields that are not restored from XML, reading i_ps for this span and I_ADP
        /// for YGOL. Rows[0] throws when no i_ps row matches. Each DBNull column falls back to 0 or
        /// false, except CrossUnion, which falls back to Консольная.
        /// </summary>
        public void LoadIgnoreXMLdata(int cIsso, short nPs)
        {
            // A new ais7PsShema replaces any earlier one on every call. BeamAtPoint and the dX
            // calculation in ParseFromDb both read psSxema, so this must run before them.
            psSxema = new ais7PsShema(cIsso, nPs);
            DataRow psRow = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLReader(string.Format("select * from i_ps where c_isso = {0} and n_ps={1}", cIsso, nPs)).Rows[0];
            Lrps = psRow["L_RPS"] != DBNull.Value ? Convert.ToDouble(psRow["L_RPS"]) : 0;
            Lps = psRow["L_PS"] != DBNull.Value ? Convert.ToDouble(psRow["L_PS"]) : 0;
            // PnConcrete is true only when C_MPSBM is present and equals 50. Every other value,
            // including null, gives false.
            PnConcrete = psRow["C_MPSBM"] != DBNull.Value && Convert.ToInt16(psRow["C_MPSBM"]) == 50;
            object ret = aisAppCoordinator.Instance.GetModule<IaisDatabase>().ExecSQLScalar(string.Format("select YGOL from I_ADP where c_isso = {0}", C_isso));
            Obliquity = ret == DBNull.Value ? 0 : Convert.ToDouble(ret);
            CrossUnion = (psRow["C_POKPS"] != DBNull.Value) ? (ais7CrossUnionType)Convert.ToInt16(psRow["C_POKPS"]) : ais7CrossUnionType.Консольная;
            DiaphragmHeight = psRow["H_POP"] != DBNull.Value ? Convert.ToDouble(psRow["H_POP"]) : 0;
            DiaphragmWidth = psRow["B_POP"] != DBNull.Value ? Convert.ToDouble(psRow["B_POP"]) : 0;
            HasOverplate = psRow["N_OVER_PLATE"] != DBNull.Value ? Convert.ToBoolean(psRow["N_OVER_PLATE"]) : false;
            OverplateWidth = psRow["OVER_PLATE_WIDTH"] != DBNull.Value ? Convert.ToDouble(psRow["OVER_PLATE_WIDTH"]) : 0;
            OverplateEnabled = psRow["OVER_PLATE_WORK"] != DBNull.Value ? Convert.ToBoolean(psRow["OVER_PLATE_WORK"]) : false;
        }

        /// <summary>
        /// Left overhang of the whole layout, taken from the type of the first placement. It is 0
        /// when there are no placements.
        /// </summary>
        public override double LeftArm
        {
            get
            {
                return (Балки != null && Балки.Length > 0) ? Типы[Балки[0].Код].LeftArm : 0;
            }
        }

        /// <summary>
        /// Right overhang, taken from the type of the last placement. It is 0 when there are no
        /// placements.
        /// </summary>
        public override double RightArm
        {
            get
            {
                return (Балки != null && Балки.Length > 0) ? Типы[Балки[Балки.Length - 1].Код].RightArm : 0;
            }
        }

        /// <summary>
        /// Position of the given object in Типы as found by List.IndexOf. It is -1 when the object
        /// is not found.
        /// </summary>
        public short GetTypeId(ais7GbBeam beamType)
        {
            return Convert.ToInt16(Типы.ToList().IndexOf(beamType));
        }

        /// <summary>
        /// Exposes Схема, which is XmlIgnore and has a protected setter, as a public read/write
        /// member, so the scheme text is still written by XmlSerializer and marked for data
        /// contracts.
        /// </summary>
        [DataMember]
        public string scheme
        {
            get { return Схема; }
            set { Схема = value; }
        }

        /// <summary>
        /// Neither index is range-checked. typeId must be a valid index into Типы, or later lookups
        /// such as LeftArm and BeamAtPoint throw.
        /// </summary>
        public void SetBeamType(short beamId, short typeId)
        {
            Балки[beamId].Код = typeId;
        }

        /// <summary>
        /// All AddBeam overloads funnel into AddBeam(short, ais7BeamInfo). Here location is an
        /// insert position.
        /// </summary>
        public void AddBeam(short location, short i, double c)
        {
            AddBeam(location, new ais7BeamInfo { Код = i, C = c });
        }

        /// <summary>
        /// Passing -1 as the location means the beam is appended at the end.
        /// </summary>
        public void AddBeam(short i, double c)
        {
            AddBeam(-1, new ais7BeamInfo { Код = i, C = c });
        }

        public void AddBeam(ais7BeamInfo info)
        {
            AddBeam(-1, info);
        }

        /// <summary>
        /// Rebuilds the whole array on each call. location -1 appends; any other value goes to
        /// List.Insert, which throws unless it lies between 0 and the current count.
        /// </summary>
        public void AddBeam(short location, ais7BeamInfo info)
        {
            var lst = Балки == null ? new List<ais7BeamInfo>() : Балки.ToList();
            if (location == -1)
                lst.Add(info);
            else
                lst.Insert(location, info);
            Балки = lst.ToArray();
        }

        /// <summary>
        /// Raised through DoTypesListChanged, which uses a null-conditional call, so raising it
        /// without subscribers does nothing.
        /// </summary>
        public event EventHandler TypesListChanged;

        /// <summary>
        /// True once Балки is non-null. Parse sets Балки to an empty array before it parses, so a
        /// scheme that then fails still counts as initialized.
        /// </summary>
        public bool IsInitialized { get { return Балки != null; } }

        protected void DoTypesListChanged()
        {
            TypesListChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Appends without checking for duplicates. The new type's index, usable as a Код, equals
        /// the previous length of Типы.
        /// </summary>
        public void AddNewType(ais7Beam newType)
        {
            var lst = Типы == null ? new List<ais7Beam>() : Типы.ToList();
            lst.Add(newType);
            Типы = lst.ToArray();
        }

        public void RemoveType(short id)
        {
        }
        /// <summary>
        /// Diaphragm height and width come from H_POP and B_POP in LoadIgnoreXMLdata and feed
        /// GetDiaphragmParams.
        /// </summary>
        [DataMember]
        public double DiaphragmHeight { get; set; }
        [DataMember]
        public double DiaphragmWidth { get; set; }
        /// <summary>
        /// Set in LoadIgnoreXMLdata from the C_MPSBM code.
        /// </summary>
        [DataMember]
        public bool PnConcrete { get; set; }

        /// <summary>
        /// Returns null when i_ps does not yield exactly one row or when Parse rejects the row.
        /// Exceptions that Parse logs are rethrown to the caller.
        /// </summary>
        public static ais7GbBeamSxema ParseFromDb(int cIsso, short nPs)
        {
            var tmp = new ais7GbBeamSxema();
            tmp.C_isso = cIsso;
            tmp.n_ps = nPs;
            IaisDatabase db = aisAppCoordinator.Instance.GetModule<IaisDatabase>();
            DataTable dt = db.ExecSQLReader(string.Format("select * from i_ps where c_isso = {0} and n_ps={1}", cIsso, nPs));
            if (dt.Rows.Count != 1)
                return null;

            // K_POP sets the number of diaphragms, and DBNull gives none. The (short) cast unboxes
            // directly, so a non-null value must be boxed as a short.
            tmp.Диафрагмы = new double[dt.Rows[0]["K_POP"] == DBNull.Value ? 0 : (short)dt.Rows[0]["K_POP"]];
            for (int i = 0; i < tmp.Диафрагмы.Count(); i++)
            {
                // Spreads the diaphragms evenly from 0 to L_RPS. With K_POP = 3 and L_RPS = 24 the
                // result is 0, 12, 24. With K_POP = 1, Math.Max keeps the divisor at 1 and the
                // single diaphragm sits at 0.
                tmp.Диафрагмы[i] = i * ((double)dt.Rows[0]["L_RPS"]) / Math.Max(1, tmp.Диафрагмы.Count() - 1);
            }

            ais7EnumS_TYPPS beamType = (ais7EnumS_TYPPS)0;
            try
            {
                // A null C_TYPPS gives enum value 0. A conversion failure drops into the catch
                // below and yields Без_балок.
                beamType = (ais7EnumS_TYPPS)(dt.Rows[0]["C_TYPPS"] == DBNull.Value ? 0 : Convert.ToInt16(dt.Rows[0]["C_TYPPS"]));
            }
            catch (Exception)
            {
                beamType = ais7EnumS_TYPPS.Без_балок;
            }
            tmp.Схема = dt.Rows[0]["PSXEMA_PS"].ToString();
            if (!tmp.Parse(dt.Rows[0], beamType)) { return null; }

            // Must follow Parse and precede the dX line, because it creates psSxema, which the
            // next line reads.
            tmp.LoadIgnoreXMLdata(cIsso, nPs);
            // Horizontal offset of the beams relative to the deck, rounded to 3 decimals.
            // FullBeamWidth 12, psSxema.Width 11 and LeftObWidth 0.5 give (12 − 11) / 2 + 0.5 =
            // 1.0.
            tmp.dX = Math.Round((tmp.FullBeamWidth - tmp.psSxema.Width) / 2 + tmp.psSxema.LeftObWidth, 3);
            return tmp;
        }

        /// <summary>
        /// res holds the parsed spacings plus any edge overhangs, while C holds the spacings alone.
        /// Parse adds the к entries only to res, so the count difference tells how many overhangs
        /// were given. With one overhang, if the first value of res equals the first spacing, the
        /// overhang must come last and becomes rightArm. Otherwise it is leftArm.
        /// </summary>
        private bool MakeSxema(List<double> res, ais7EnumS_TYPPS beamType, DataRow psRow)
        {
            double leftArm = double.NaN, rightArm = double.NaN;
            switch (res.Count - C.Count())
            {
                case 1:
                    {
                        if (Math.Abs(res.First() - C.First()) < 0.0001)
                            rightArm = res.Last();
                        else
                            leftArm = res.First();
                        break;
                    }
                case 2:
                    {
                        leftArm = res.First();
                        rightArm = res.Last();
                        break;
                    }
            }

            // These are direct unboxing casts, so the columns must hold doubles. Parse has already
            // rejected DBNull in all three.
            double H_gb = (double)psRow["H_GB1"];
            double b_reb = (double)psRow["B_REB"];
            double h_plit = (double)psRow["H_PLIT"];
            // -1 marks that no interval has been processed yet, which is the case for the first
            // beam.
            double leftConsole = -1;
            //Расстояния между корневыми частями балок
            if (beamType == ais7EnumS_TYPPS.Балки_с_переменным_шагом || beamType == ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения_по_длине)
            {
                // For the two variable-step types the parsed values are paired into midpoints,
                // leaving one value fewer. C = [2, 3, 3] becomes [2.5, 3]. An empty C gives a
                // negative array length here, which throws.
                var Midpoints = new double[C.Count() - 1];
                for (int i = 0; i < Midpoints.Count(); i++)
                    Midpoints[i] = (C[i] + C[i + 1]) / 2;
                C = Midpoints;
            }
            var Intervals = C.ToList();
            var lBeamTypes = new List<ais7GbBeam>();
            var lResult = new List<ais7BeamInfo>();
            // Runs one iteration more than there are intervals, so n spacings yield n + 1 beams.
            for (short i = 0; i < Intervals.Count + 1; i++)
            {
                // Each placement's C is the distance to the next beam. The last beam has no next
                // interval, so it takes rightArm, or 0.
                double curInter = (i != Intervals.Count) ? Intervals[i] : (double.IsNaN(rightArm) ? 0 : rightArm); //Конец интервала
                ais7GbBeam newBeam = null;
                // The left arm is half the previous interval. The first beam has none, so it
                // mirrors half of its own interval.
                double beamArmA = leftConsole == -1 ? curInter / 2 : leftConsole / 2;
                // The right arm is half the current interval. The last beam uses rightArm, or
                // mirrors half the previous interval. For C = [2, 2] with no overhangs, all three
                // beams get arms 1 and 1, and the last C is 0.
                double beamArmB = (i < Intervals.Count()) ? curInter / 2 : (double.IsNaN(rightArm) ? leftConsole / 2 : rightArm);
                // An explicit leading overhang replaces the mirrored left arm of the first beam
                // only.
                if (i == 0 && !double.IsNaN(leftArm))
                    beamArmA = leftArm;
                switch (beamType)
                {
                    // These types use a symmetric flange of twice the smaller arm, and any excess
                    // is recorded as a console on the longer side. Arms 1.5 and 1 give bf = 2,
                    // Положение = Слева and k = 0.5. Differences up to 0.001 count as symmetric.
                    case ais7EnumS_TYPPS.Без_балок:
                    case ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения:
                    case ais7EnumS_TYPPS.Двухконсольные:
                    {
                        newBeam = new ais7GbBeamType1(this)
                        {
                            b = b_reb,
                            bf = Math.Min(beamArmA, beamArmB) * 2,
                            h = H_gb,
                            hf = h_plit,
                            Положение = Math.Abs(beamArmA - beamArmB) > 0.001 ? (beamArmA > beamArmB ? ais7BeamConsole.Слева : ais7BeamConsole.Справа) : ais7BeamConsole.Отсутствует,
                            k = Math.Abs(beamArmA - beamArmB) > 0.001 ? Math.Round(Math.Abs(beamArmA - beamArmB), 3) : 0
                        };
                        break;
                    }
                    // Variable-step sections take the flange as the full sum of both arms, with no
                    // console split.
                    case ais7EnumS_TYPPS.Балки_с_переменным_шагом:
                    {
                        newBeam = new ais7GbBeamType3(this)
                        {
                            b = b_reb,
                            bf = beamArmA + beamArmB,
                            h = H_gb,
                            hf = h_plit
                        };
                        break;
                    }
                    case ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения_по_длине:
                    {
                        newBeam = new ais7GbBeamType4(this)
                        {
                            b = b_reb,
                            bf = beamArmA + beamArmB,
                            h = H_gb,
                            hf = h_plit
                        };
                        break;
                    }
                }
                // The current interval becomes the previous one for the next beam's left arm.
                leftConsole = curInter;
                short beamTypeId = -1;
                // Linear search for an equal section using Equals(…, true). If several match, the
                // last index wins. Beams with equal sections therefore share one Код, which keeps
                // Типы short.
                for (short j = 0; j < lBeamTypes.Count; j++)
                    if (lBeamTypes[j].Equals(newBeam, true))
                        beamTypeId = j;
                if (beamTypeId >= 0)
                {
                    lResult.Add(new ais7BeamInfo { C = curInter, Код = beamTypeId });
                }
                else
                {
                    lBeamTypes.Add(newBeam);
                    lResult.Add(new ais7BeamInfo { C = curInter, Код = (short)(lBeamTypes.Count - 1) });
                }
            }
            // Replaces both arrays wholesale. The method always reports success.
            Типы = lBeamTypes.ToArray();
            Балки = lResult.ToArray();
            return true;
        }

        /// <summary>
        /// In plate mode each parsed value is the width of one plate. ParseBeam's count prefix has
        /// already expanded repeats, so each value yields one placement. C is then rebuilt as the
        /// distances between neighbouring plate centres.
        /// </summary>
        private bool MakeSxemaPlate(List<double> res, ais7EnumS_TYPPS beamType, DataRow psRow)
        {
            // Holds the previous plate width. NaN marks the first plate, which has no left
            // neighbour.
            double leftArm = double.NaN;            
            double H_gb = (double)psRow["H_GB1"];
            double b_reb = (double)psRow["B_REB"];
            double h_plit = (double)psRow["H_PLIT"];
            //Расстояния между корневыми частями балок
            List<double> Midpoints = new List<double>();
            List<ais7GbBeam> lBeamTypes = new List<ais7GbBeam>();
            List<ais7BeamInfo> lResult = new List<ais7BeamInfo>();

            foreach (double item in res)
            {
                ais7GbBeam newBeam = null;
                switch (beamType)
                {
                    case ais7EnumS_TYPPS.Балки_с_переменным_шагом:
                        {
                            newBeam = new ais7GbBeamType3(this)
                            {
                                b = b_reb,
                                bf = item,
                                h = H_gb,
                                hf = h_plit
                            };
                            break;
                        }
                    case ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения_по_длине:
                        {
                            // For this type the web width b equals the plate width as well as bf.
                            newBeam = new ais7GbBeamType4(this)
                            {
                                b = item,
                                bf = item,
                                h = H_gb,
                                hf = h_plit
                            };
                            break;
                        }
                }
                // The centre distance is the sum of two half-widths. Widths 1 and 1.5 give 1.25,
                // so C ends up one entry shorter than Балки.
                if (!double.IsNaN(leftArm))
                    Midpoints.Add(leftArm / 2 + item / 2);
                leftArm = item;
                short beamTypeId = -1;
                for (short j = 0; j < lBeamTypes.Count; j++)
                    if (lBeamTypes[j].Equals(newBeam, true))
                        beamTypeId = j;
                if (beamTypeId >= 0)
                {
                    // Placements here get only a Код. The spacing is carried by C, which is
                    // assigned after the loop.
                    lResult.Add(new ais7BeamInfo { Код = beamTypeId });
                }
                else
                {
                    lBeamTypes.Add(newBeam);
                    lResult.Add(new ais7BeamInfo { Код = (short)(lBeamTypes.Count - 1) });
                }

            }                

            Типы = lBeamTypes.ToArray();
            Балки = lResult.ToArray();
            C = Midpoints.ToArray();
            return true;
        }

        /// <summary>
        /// Для корректного парсинга типа ПС 'e' TYPPS при отсутствии балок = 0
        /// </summary>
        private bool Parse(DataRow psRow, ais7EnumS_TYPPS beamType)
        {
            if (psRow["H_GB1"] == DBNull.Value || psRow["B_REB"] == DBNull.Value || psRow["H_PLIT"] == DBNull.Value)
                return false;

            string schema = psRow["PSXEMA_PS"].ToString();
            Схема = schema;
            // Strips spaces, maps both '.' and ',' to the current culture's decimal separator so
            // that double.TryParse reads them, lowercases the text and then splits it on '+'.
            // Under a '.' culture, "4x1,5 + К0.8" becomes "4x1.5" and "к0.8".
            schema = schema.Replace(" ", "").Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).ToLower();
            var items = schema.Split('+');

            // Reset first so that no placements from an earlier parse remain if this one fails.
            Балки = new ais7BeamInfo[0];
            try
            {
                bool IsPlate;
                var res = Parse(items, beamType, out IsPlate);
                if (res == null) { return false; }
                return IsPlate ? MakeSxemaPlate(res, beamType, psRow) : MakeSxema(res, beamType, psRow); 
            }
            catch (InvalidSchemeException err)
            {
                aisLogger.Write("Разбор поперечной схемы ПС. Указанная для пролетного строения поперечная схема не является верной: " + err.Message);
                throw err;
            }
            catch (Exception err)
            {
                aisLogger.Write("Разбор поперечной схемы ПС. Не удалось разобрать поперечную схему ПС: " + err.Message);
                throw err;
            }
        }

        /// <summary>
        /// Turns one scheme token into values. A token of digits only, or digits followed by the
        /// decimal separator, is a single typed distance. Otherwise an optional count, a separator
        /// (Latin or Cyrillic x, '*' or 'п') and a value give count copies of that value. "3x2.5"
        /// yields [2.5, 2.5, 2.5]. Any 'п' marks the token as plate-mode.
        /// </summary>
        private List<double> ParseBeam(string item, ais7EnumS_TYPPS beamType, out bool IsPlate)
        {
            IsPlate = item.Contains('п');
            string s = "";
            for (int i = 0; i < item.Count(); i++)
                if (item[i] >= '0' && item[i] <= '9')
                    s += item[i];
                else break;
            
            int cnt = 0;
            var res = new List<double>();
            
            // The whole token is the digit run, for example "3", so it is read as one value.
            if (s.Count() == item.Count()) //('Вручную введено расстояние') 
            {
                double editedC;
                if (double.TryParse(item, out editedC))
                {
                    var list = new List<double>();
                    list.Add(editedC);
                    return list;
                }
                
                throw new InvalidSchemeException($"ожидается вещественное значение, обнаружено '{item[0]}'");
            }

            // A decimal separator right after the digits means the token is a plain number such as
            // "1.5", not a count.
            if (item[s.Count()].ToString() == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) //('Вручную введено расстояние')
            {
                double editedC;
                if (!double.TryParse(item, out editedC))
                    throw new InvalidSchemeException($"ожидается вещественное значение, обнаружено '{item[0]}'");
                res.Add(editedC);
            }
            else
            {
                // A missing count defaults to 1. A digit run too long for int also ends up as 1,
                // because the failed TryParse falls to the ternary's else branch.
                cnt = (s.Length > 0 && int.TryParse(s, out cnt)) ? cnt : 1;
                item = item.Substring(s.Count()); //cut 'N' or 'x'

                if (item[0] != 'x' && item[0] != 'х' && item[0] != '*' && item[0] != 'п')
                    throw new InvalidSchemeException($"символ '{item[0]}' не является допустимым разделителем поперечной схемы");

                item = item.Substring(1);

                // Allows a trailing plate marker, as in "2x1.2п". Only the first remaining 'п' is
                // removed.
                if (item.Contains('п')) //Cut the 'п'
                    item = item.Remove(item.IndexOf('п'), 1);

                double c;
                if (!double.TryParse(item, out c))
                    throw new InvalidSchemeException($"невозможно обработать значение \"{item}\"");

                for (int i = 0; i < cnt; i++)
                    res.Add(c);
                // The repeated form is accepted only for plate tokens with the two variable-step
                // types, or for non-plate tokens with Балки_с_переменной_высотой_сечения or
                // Двухконсольные. Single typed distances skip this check.
                if (!(IsPlate && (beamType == ais7EnumS_TYPPS.Балки_с_переменным_шагом || beamType == ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения_по_длине))
                    && !(!IsPlate && (beamType == ais7EnumS_TYPPS.Балки_с_переменной_высотой_сечения || beamType == ais7EnumS_TYPPS.Двухконсольные)))
                    throw new InvalidSchemeException($"тип основной несущей конструкции \"{AisSysUtils.aisEnum.GetEnumDescription(beamType)}\" не совпадает с поперечной схемой ПС \"{Схема}\"");
            }

            return res;
        }

        /// <summary>
        /// Walks the tokens in order. A leading or trailing 'k'/'к' token is an overhang and goes
        /// only into the returned list. Every other token goes through ParseBeam and is appended
        /// both to the list and to C. MakeSxema relies on that difference in length. A malformed
        /// overhang number returns null.
        /// </summary>
        private List<double> Parse(string[] items, ais7EnumS_TYPPS beamType, out bool IsPlate)
        {
            IsPlate = false;
            var list = new List<double>();
            if (items[0][0] == 'k' || items[0][0] == 'к') //Если схема начинается с выноса
            {
                double editedC;
                if (double.TryParse(items[0].Substring(1), out editedC))
                {
                    list.Add(editedC);
                    // Drops the consumed overhang token. A scheme of just "к1" leaves no tokens
                    // and returns [1].
                    items = items.ToList().GetRange(1, items.Length - 1).ToArray();
                }
                else
                    return null;
            }

            for (int i = 0; i < items.Count() - 1; i++)
            {
                var res = ParseBeam(items[i], beamType, out bool compare);
                IsPlate |= compare;
                if (res != null)
                {
                    list.AddRange(res);
                    var newC = C.ToList();
                    newC.AddRange(res);
                    C = newC.ToArray();
                }
                else
                {
                    return null; 
                }
            }
            // The last token is handled separately so that a trailing overhang is recognised only
            // in that position.
            if (items.Count() > 0)
            {
                if (items.Last()[0] == 'k' || items.Last()[0] == 'к') //Если схема заканчивается на вынос
                {
                    double editedC;
                    if (double.TryParse(items.Last().Substring(1), out editedC))
                        list.Add(editedC);
                    else
                        return null;
                }
                else
                {
                    var res = ParseBeam(items.Last(), beamType, out bool compare);
                    IsPlate |= compare;
                    if (res != null)
                    {
                        list.AddRange(res);
                        var newC = C.ToList();
                        newC.AddRange(res);
                        C = newC.ToArray();
                        return list;
                    }
                }
            }
            return list;
        }

        #region Serialization

        /// <summary>
        /// Serializes by runtime type, so subclasses keep their own members. The seek is needed
        /// because serialization leaves the stream positioned at its end.
        /// </summary>
        public string ToXML()
        {
            XmlSerializer xs = new XmlSerializer(GetType());
            MemoryStream ms = new MemoryStream();
            xs.Serialize(ms, this);
            StreamReader sr = new StreamReader(ms);

            ms.Seek(0, SeekOrigin.Begin);
            string res = sr.ReadToEnd();
            ms.Close();
            return res;
        }

        /// <summary>
        /// Encodes the XML text as UTF-16 little-endian bytes. Encoding.GetBytes adds no byte-order
        /// mark.
        /// </summary>
        public override MemoryStream ToMemoryStream()
        {
            string res = ToXML();
            return new MemoryStream(Encoding.Unicode.GetBytes(res));
        }


        /// <summary>
        /// Uses the same UTF-16 encoding as ToMemoryStream, so the string and the stream forms are
        /// interchangeable.
        /// </summary>
        public static ais7GbBeamSxema FromXML(string xml, int cIsso, short nPs)
        {
            return FromMemoryStream(new MemoryStream(Encoding.Unicode.GetBytes(xml)), cIsso, nPs);
        }

        /// <summary>
        /// A null or empty stream yields a fresh instance rather than an error.
        /// </summary>
        public static ais7GbBeamSxema FromMemoryStream(MemoryStream ms, int cIsso, short nPs)
        {
            ais7GbBeamSxema ret = null;
            if (ms != null && ms.Length > 0)
            {
                XmlSerializer xs = new XmlSerializer(typeof(ais7GbBeamSxema));
                ms.Seek(0, SeekOrigin.Begin);
                StreamReader sr = new StreamReader(ms);
                string content = sr.ReadToEnd();
                // The raw content is read through a default StreamReader and rewritten with
                // interleaved \0 characters intact. Two literal replacements matched in that form
                // are applied to an element's opening and closing tags before deserializing.
                string newContent = content.Replace("\0<\0a\0i\0s\07\0G\0b\0B\0e\0a\0m\0 ", "\0<\0a\0i\0s\07\0B\0e\0a\0m\0 ");
                newContent = newContent.Replace("\0<\0/\0a\0i\0s\07\0G\0b\0B\0e\0a\0m\0>", "\0<\0/\0a\0i\0s\07\0B\0e\0a\0m\0>");
                MemoryStream ms1 = new MemoryStream();
                StreamWriter sw = new StreamWriter(ms1);
                sw.Write(newContent);
                sw.Flush();
                ms1.Seek(0, SeekOrigin.Begin);
                ret = (ais7GbBeamSxema)xs.Deserialize(ms1);
            }
            else
                ret = new ais7GbBeamSxema();
            // The database refill runs only when both identifiers are given. The single-argument
            // overload passes -1 for both and skips it.
            if (cIsso != -1 && nPs != -1)
                ret.LoadIgnoreXMLdata(cIsso, nPs);

            return ret;
        }

        public static ais7GbBeamSxema FromMemoryStream(MemoryStream ms)
        {
            return FromMemoryStream(ms, -1, -1);
        }
        #endregion

        /// <param name="mPoint">Координаты точки в системе МСК105</param>
        /// <param name="location">Координаты точки вставки ПС в системе МСК105</param>
        /// <param name="k">Масштаб: для определения расстояния метр / мм чертежа</param>
        public ais7GbBeam BeamTypeAtPoint(aisPoint mPoint, aisPoint location, double k)
        {
            double curX = 0;
            foreach (ais7BeamInfo bi in Балки)
            {
                ais7GbBeam bt = null;
                if (Типы[bi.Код] is ais7GbBeam)
                {
                    bt = (ais7GbBeam)Типы[bi.Код];
                    if (bt.IsPointInside(mPoint, new aisPoint(Convert.ToSingle(location.X + curX), location.Yf), k))
                        return bt;
                }
                curX += (bi.C * k);
            }
            return null;


        }

        /// <summary>
        /// Определяет тип несущей конструкции, позиционированной ТОЛЬКО на ТЕКУЩЕМ пролетном строении
        /// </summary>
        /// <param name="mPoint">Искомая точка в системе координат МСК105</param>
        /// <param name="location">Координаты центра эскиза ПС в системе МСК</param>
        /// <param name="k">Масштаб чертежа</param>
        public short BeamAtPoint(aisPoint mPoint, aisPoint location, double k)
        {
            // Beams are drawn at the top of the drive way, so the origin is lifted by
            // DriveWayHeight × k. This reads psSxema, so LoadIgnoreXMLdata must have run first.
            aisPoint gbVectorCenter = new aisPoint(location.X, location.Y + psSxema.DriveWayHeight * k);
            double curX = 0;
            short curIndex = 0;
            // Every type is pointed back at this schema before testing, so IsPointInside uses this
            // layout's data.
            foreach (ais7Beam bt in Типы)
                bt.SetmySxema(this);
            // Returns the index of the placement within Балки, usable with DeleteBeam or
            // SetBeamType, or -1 when no placement contains the point.
            foreach (ais7BeamInfo bi in Балки)
            {
                if (Типы[bi.Код].IsPointInside(mPoint, new aisPoint(gbVectorCenter.X + curX, gbVectorCenter.Y), k))
                    return curIndex;
                curX += (bi.C * k);
                curIndex++;
            }
            return -1;
        }

        [Category("Главные параметры"), Description("Схема пролетного строения"), XmlIgnore]
        public string Схема { get; protected set; }

        /// <summary>
        /// Throws when Балки is null, that is, before any parse or AddBeam call.
        /// </summary>
        [Category("Главные параметры"), Description("Количество балок")]
        public short Количество { get { return Convert.ToInt16(Балки.Length); } }

        /// <summary>
        /// Минимальное расстояние между балками
        /// </summary>
        public double MinC { get { return (C.Length != 0) ? C.Min() : 0; } }
        

        /// <summary>
        /// Refuses to remove the last remaining type. Beams that used the deleted type are moved to
        /// index 0, and higher indices shift down by one. With types [A, B, C] and B deleted, codes
        /// 0, 1, 2 become 0, 0, 1. If A is deleted, its beams end up on the former B.
        /// </summary>
        public bool DeleteBeamType(ais7GbBeam beamTypeToDelete)
        {
            if (Типы.Length == 1)
                throw new Exception("В проекте только один тип балок. Удаление единственного типа не разрешено");
            var idDelete = GetTypeId(beamTypeToDelete);
            //заменяем нумерацию для остальных типов балок и переставляем указатели
            short secondTypeId = 0;
            foreach (var beamInfo in Балки)
                beamInfo.Код = beamInfo.Код > idDelete ? (short)(beamInfo.Код - 1) :
                                beamInfo.Код == idDelete ? secondTypeId : beamInfo.Код;

            var types = Типы.ToList();
            types.Remove(beamTypeToDelete);
            Типы = types.ToArray();
            return true;
        }

        /// <summary>
        /// Удаление указанной балки Balki[beamIdAtpoint]
        /// </summary>
        /// <param name="beamIdAtpoint"></param>
        public void DeleteBeam(short beamIdAtpoint)
        {
            // Leaves Типы unchanged, so a type may remain with no placements. RemoveAt throws for
            // an index outside Балки.
            var beams = Балки.ToList();
            beams.RemoveAt(beamIdAtpoint);
            Балки = beams.ToArray();
        }



        #region PropGrids

        /// <summary>
        /// Property names that this schema lists for display, including the three overplate fields.
        /// </summary>
        public override string[] PropList()
        {
            return new string[] { "C", "Диафрагмы", "dX", "Количество", "Схема",
                                  "HasOverplate", "OverplateWidth", "OverplateEnabled" };
        }



        public override string[] CategoryList()
        {
            return new string[] { "Главные параметры", "Накладная плита" };
        }

        #endregion

        #region IssoObjectModel

        /// <summary>
        /// Treats the diaphragm as a solid rectangle. Width 0.2 and height 0.5 give A = 0.1, Iyy =
        /// 0.2 × 0.5³ / 12 ≈ 0.00208 and Izz = 0.5 × 0.2³ / 12 ≈ 0.00033. The torsional value comes
        /// from ais7Beam.GetRectangleIkr.
        /// </summary>
        public override void GetDiaphragmParams(out double A, out double Ixx, out double Iyy, out double Izz, out double Width, out double Height)
        {
            A = DiaphragmWidth * DiaphragmHeight;
            Ixx = ais7Beam.GetRectangleIkr(DiaphragmHeight, DiaphragmWidth);
            Iyy = (DiaphragmWidth * Math.Pow(DiaphragmHeight, 3)) / 12;
            Izz = (DiaphragmHeight * Math.Pow(DiaphragmWidth, 3)) / 12;
            Width = DiaphragmWidth;
            Height = DiaphragmHeight;
        }
        #endregion

    }
}
