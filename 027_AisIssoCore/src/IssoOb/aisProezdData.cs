/*
 * Turns one database row of roadway data into the inputs needed to rate the barrier on one side of
 * the roadway. getSQL builds the query that returns these rows for a single structure. Each row
 * holds paired _l and _r columns for the left and right barrier. The constructor takes a row and a
 * side and reads the matching columns by suffix. Lane counts are kept as raw counts and reduced on
 * read by section counts taken from w_speed and adp_w_speed. NotSet flags a side that has neither
 * a barrier type nor a hazard class recorded.
 */
namespace AisIssoCore.IssoOb {
  using System;
  using System.Data;

  using AisIssoEnum;

  /// <summary>
  /// Setters are protected, so outside this class hierarchy every value comes from the constructor,
  /// and the object does not change after it is built.
  /// </summary>
  public class aisProezdData {
    public enum pLocation {
      /// <summary>
      /// Левая сторона проезжей части
      /// </summary>
      left = 0,
      /// <summary>
      /// Правая сторона проезжей части
      /// </summary>
      right = 1,
      Left = left,
      Right = right,
    }

    /// <summary>
    /// Raw k_polos from the row, or 0 when the column is null. kPolos subtracts pspCount from it on
    /// every read.
    /// </summary>
    private short kp;
    /// <summary>
    /// Raw adp_polos from the row. AdpPolos subtracts pspAdpCount from it on every read.
    /// </summary>
    private short adkp;

    /// <summary>
    /// Положение стороны проезжей части Left/Right
    /// </summary>
    public string name => this.Location == pLocation.left ? "Левое" : "Правое";

    /// <summary>
    /// Положение стороны проезжей части Left/Right
    /// </summary>
    public pLocation Location { get; protected set; }

    /// <summary>
    /// Категория дороги
    /// </summary>
    public ais7EnumKat CKat { get; protected set; }

    /// <summary>
    /// Число полос на проезжей части (включая ввод/вывод)
    /// </summary>
    public short NPs { get; protected set; }

    /// <summary>
    /// Направление
    /// </summary>
    public ais7EnumS_NAPRAV CNaprav { get; protected set; }

    /// <summary>
    /// Группа дорог
    /// </summary>
    public ais7EnumGrdu CGrdu { get; protected set; }

    /// <summary>
    /// Количество полос на подходе. Учитывается ввод/вывод
    /// </summary>
    public short AdpPolos { get { return (short)(this.adkp - this.pspAdpCount); } }

    /// <summary>
    /// Количество полос. Учитывается ввод/вывод и переход/съезд
    /// </summary>
    public short kPolos { get { return (short)(this.kp - this.pspCount); } }

    /// <summary>
    /// Количество сечений ПСП
    /// </summary>
    public short pspCount { get; protected set; }

    /// <summary>
    /// Количество полос на подходе. ПСП не учитывается
    /// </summary>
    public short pspAdpCount { get; protected set; }

    /// <summary>
    /// Тип участка
    /// </summary>
    public ais7EnumS_WHE CWheProezd { get; protected set; }

    /// <summary>
    /// Тип ограждения
    /// </summary>
    public ais7EnumWheOb CWhe { get; protected set; }

    /// <summary>
    /// Класс опасности типа ограждения
    /// </summary>
    public ais7EnumS_TYPOG CTypog { get; protected set; }

    /// <summary>
    /// Ширина разделительной полосы или 0 при ее отсутствии, 
    /// -1 в случае двусмысленности разделительной полосы под разделительным ОБ
    /// </summary>
    public double BSLine { get; protected set; }

    /// <summary>
    /// Есть ли тротуар
    /// </summary>
    public bool Trot { get; protected set; }

    /// <summary>
    /// Ширина тротуара
    /// </summary>
    public double TrotWidth { get; protected set; }

    /// <summary>
    /// Высота ограждения
    /// </summary>
    public double Hogr { get; protected set; }

    /// <summary>
    /// Мощность ограждения при наезде
    /// </summary>
    public double Mogr { get; protected set; }

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="mpPRow"></param>
    /// <param name="location"></param>
    public aisProezdData(DataRow mpPRow, aisProezdData.pLocation location) {
      this.Location = location;

      // c_Kat, C_NAPRAV, adp_polos, n_ps, w_speed and w_proezd must be non-null, because
      // Convert.ToInt16 on DBNull.Value throws InvalidCastException. The query already filters out
      // rows with null c_kat or null approach k_polos.
      this.CKat = (ais7EnumKat)Convert.ToInt16(mpPRow["c_Kat"]);
      this.CNaprav = (ais7EnumS_NAPRAV)Convert.ToInt16(mpPRow["C_NAPRAV"]);
      // Null maps to Undefined. Any other value is unboxed directly as short rather than
      // converted, so the column must arrive as Int16 or the cast throws.
      this.CGrdu = mpPRow["c_grdu"] == DBNull.Value ? ais7EnumGrdu.Undefined : (ais7EnumGrdu)(short)mpPRow["c_grdu"];
      this.adkp = Convert.ToInt16(mpPRow["adp_polos"]);
      this.NPs = Convert.ToInt16(mpPRow["n_ps"]);
      this.CWheProezd = (ais7EnumS_WHE)Convert.ToInt16(mpPRow["w_proezd"]);
      this.kp = mpPRow["k_polos"] == DBNull.Value ? (short)0 : Convert.ToInt16(mpPRow["k_polos"]);
      // Uses the same mapping the query applies when it builds adp_w_speed: w_speed 20 or 30
      // counts as one section, 40 as two, and any other value as none. Example: k_polos 4 with
      // w_speed 40 gives kPolos 4 - 2 = 2.
      switch (Convert.ToInt16(mpPRow["w_speed"])) {
        case 20:
        case 30:
          this.pspCount = 1;
          break;
        case 40:
          this.pspCount = 2;
          break;
        default:
          this.pspCount = 0;
          break;
      }
      // The query has already summed this over all roadway rows of the structure, using the
      // mapping above.
      this.pspAdpCount = Convert.ToInt16(mpPRow["adp_w_speed"]);
      // Picks the column suffix for this side: left reads the _l columns and right reads the _r
      // columns. The median column name becomes b_lp or b_rp, and getSQL supplies the second by
      // aliasing b_pb as b_rp.
      var sfx = this.Location == pLocation.left ? "_l" : "_r";
      this.CTypog = mpPRow["c_typog" + sfx] == DBNull.Value ? ais7EnumS_TYPOG.Undefined : (ais7EnumS_TYPOG)Convert.ToInt16(mpPRow["c_typog" + sfx]);
      // Sidewalk, median, height and m_ogr values are read only when this side has a barrier type.
      // Otherwise they keep their defaults of false and 0, so BSLine is 0 here, not -1.
      if (mpPRow["c_whe" + sfx] != DBNull.Value) {
        this.CWhe = (ais7EnumWheOb)((short)mpPRow["c_whe" + sfx]);
        // A sidewalk counts as present whenever a width exists, however small. That width is the
        // largest one the query found for this side.
        this.Trot = mpPRow["b_ltr" + sfx] != DBNull.Value;
        this.TrotWidth = this.Trot ? Convert.ToDouble(mpPRow["b_ltr" + sfx]) : 0;
        // A missing median width becomes -1. GetUsLevel reads -1 as unknown and skips its median
        // reduction.
        this.BSLine = mpPRow["b" + sfx + "p"] != DBNull.Value ? Convert.ToDouble(mpPRow["b" + sfx + "p"]) : -1d;
        this.Hogr = mpPRow["h_ogr" + sfx] != DBNull.Value ? Convert.ToDouble(mpPRow["h_ogr" + sfx]) : 0;
        this.Mogr = mpPRow["m_ogr" + sfx] != DBNull.Value ? Convert.ToDouble(mpPRow["m_ogr" + sfx]) : 0;
      } else
        this.CWhe = ais7EnumWheOb.Undefined;
    }

    /// <summary>
    /// Не задано
    /// </summary>
    public bool NotSet { get { return this.CWhe == ais7EnumWheOb.Undefined && this.CTypog == ais7EnumS_TYPOG.Undefined; } }

    /// <summary>
    /// Запрос сборки данных по проезжей части
    /// </summary>
    /// <param name="cIsso"></param>
    /// <returns></returns>
    public static string getSQL(int cIsso) {
      // The structure id is formatted straight into the SQL text as an integer. Rows are kept only
      // when c_kat, approach k_polos and b_gab are non-null. Sidewalk rows join with w_trot 20 for
      // the left side and 30 for the right, and each side is reduced to its widest width. A
      // subquery over i_proezd ipz2 gives adp_w_speed, the section counts summed once across every
      // roadway of the structure, so repeated sidewalk or approach rows do not multiply it.
      return string.Format(@"select i_mp_proezd.n_ps, n_whe, c_kat, c_grdu, i_adp.k_polos adp_polos, i_proezd.k_polos, i_proezd.w_speed,  i_proezd.w_proezd, 
				(select sum(case when ipz2.w_speed in (20,30) then 1 when ipz2.w_speed = 40 then 2 else 0 end) from i_proezd ipz2 where ipz2.c_isso = {0}) as adp_w_speed,
				b_lp, b_pb as b_rp, c_whe_l, m_ogr_l, c_whe_r, m_ogr_r, s_whe_ob_l.n_whe_ob as n_whe_ob_l, s_whe_ob_r.n_whe_ob as n_whe_ob_r, c_typog_l, c_typog_r,
                    max(i_mp_trot_l.b_ltr) as b_ltr_l, max(i_mp_trot_r.b_ltr) as b_ltr_r, h_ogr_l, h_ogr_r, i_proezd.C_NAPRAV, i_proezd.w_proezd
                                    from i_isso  
                                      inner join v_adp i_adp on i_adp.c_isso = i_isso.c_isso 
                                      inner join i_proezd on i_proezd.c_isso = i_adp.c_isso 
                                      inner join i_mp_proezd on i_mp_proezd.c_isso = i_isso.c_isso and i_mp_proezd.w_proezd = i_proezd.w_proezd  
                                      left outer join s_whe on s_whe.c_whe = i_proezd.w_proezd  
                    left outer join i_mp_trot i_mp_trot_l on (i_mp_trot_l.c_isso = i_isso.c_isso and i_mp_trot_l.n_ps = i_mp_proezd.n_ps and i_mp_trot_l.w_trot = 20) 
                    left outer join i_mp_trot i_mp_trot_r on (i_mp_trot_r.c_isso = i_isso.c_isso and i_mp_trot_r.n_ps = i_mp_proezd.n_ps and i_mp_trot_r.w_trot = 30) 
                    left outer join s_whe_ob s_whe_ob_l on s_whe_ob_l.c_whe_ob = i_mp_proezd.c_whe_l 
                    left outer join s_whe_ob s_whe_ob_r on s_whe_ob_r.c_whe_ob = i_mp_proezd.c_whe_r 
                                    where c_kat is not null and i_adp.k_polos is not null and b_gab is not null and i_isso.c_isso={0} 
                    group by i_mp_proezd.n_ps, n_whe, c_kat, i_adp.k_polos, c_grdu, i_proezd.k_polos, i_proezd.w_speed,  i_proezd.w_proezd, b_lp, b_pb, 
							c_whe_l, m_ogr_l, c_whe_r, m_ogr_r, s_whe_ob_l.n_whe_ob, s_whe_ob_r.n_whe_ob, h_ogr_l, h_ogr_r, c_typog_l, c_typog_r, i_proezd.C_NAPRAV", cIsso);
    }
  }
}
