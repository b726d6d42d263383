/*
 * Computes the required containment level (У1 to У10) and the barrier height for one side of a
 * roadway described by aisProezdData. GetUsLevel chooses the level from road category, road group,
 * direction, lane count and sidewalk presence. It then lowers the level one step through DecLevel
 * when a known median is narrow. GetObHeight takes a level, a barrier type and a sidewalk width,
 * sorts the side into a height case, and looks the height up in a level-by-case table. The two
 * calculations share no state, so the level GetUsLevel returns has to be passed into GetObHeight.
 */
namespace AisIssoCore.IssoOb {
  using System.ComponentModel;

  using AisIssoEnum;

  /// <summary>
  /// All members are static and no state is kept between calls.
  /// </summary>
  public class ais7IssoOb {

    /// <summary>
    /// These cases form the columns of the height table. getObHeightCase picks one, and the private
    /// GetObHeight overload switches on it.
    /// </summary>
    private enum ObHeightCase {
      /// <summary>
      /// На разделительной полосе
      /// </summary>
      [Description("На разделительной полосе")]
      case1,
      /// <summary>
      /// Высота бокового ограждения при отсутствии тротуарных проходов
      /// </summary>
      [Description("Высота бокового ограждения при отсутствии тротуарных проходов")]
      case2,
      /// <summary>
      /// Высота бокового ограждения при наличии служебного прохода (от 0.75 до 1 м) 
      /// </summary>
      [Description("Высота бокового ограждения при наличии служебного прохода (от 0.75 до 1 м) ")]
      case3,
      /// <summary>
      /// Высота бокового ограждения при наличии тротуара (ширина от 1 м) 
      /// </summary>
      [Description("Высота бокового ограждения при наличии тротуара (ширина от 1 м) ")]
      case4,
      /// <summary>
      /// Высота разделительного бокового ОБ
      /// </summary>
      [Description("Высота разделительного бокового ОБ")]
      case5,
    }

    /// <summary>
    /// Lowers a level by exactly one step, for example У6 gives У5. У1 stays У1, and any value not
    /// listed also returns У1, so the result never drops below У1.
    /// </summary>
    public static ais7UsLevel DecLevel(ais7UsLevel source) {
      switch (source) {
        case ais7UsLevel.У10:
          return ais7UsLevel.У9;
        case ais7UsLevel.У9:
          return ais7UsLevel.У8;
        case ais7UsLevel.У8:
          return ais7UsLevel.У7;
        case ais7UsLevel.У7:
          return ais7UsLevel.У6;
        case ais7UsLevel.У6:
          return ais7UsLevel.У5;
        case ais7UsLevel.У5:
          return ais7UsLevel.У4;
        case ais7UsLevel.У4:
          return ais7UsLevel.У3;
        case ais7UsLevel.У3:
          return ais7UsLevel.У2;
        case ais7UsLevel.У2:
          return ais7UsLevel.У1;
        case ais7UsLevel.У1:
        default:
          return ais7UsLevel.У1;
      }
    }

    /// <summary>
    /// Classifies a side by barrier type. The median barriers СБО1яЖБ and СБО1яАрма give case1,
    /// РО1яМе gives case5, and every other type starts as case2.
    /// </summary>
    static ObHeightCase getObHeightCase(ais7EnumWheOb wheOb, double trotWidth) {
      var rslt = ObHeightCase.case2;
      if (wheOb == ais7EnumWheOb.СБО1яЖБ || wheOb == ais7EnumWheOb.СБО1яАрма) rslt = ObHeightCase.case1;
      if (wheOb == ais7EnumWheOb.РО1яМе) rslt = ObHeightCase.case5;
      // Sidewalk width overrides any result except case1. A width from 0.75 up to but not including
      // 1 gives case3, and 1 or more gives case4. A width above 0 but under 0.75 leaves the result
      // unchanged. Example: a non-median type with trotWidth 0.8 gives case3.
      if (rslt != ObHeightCase.case1 && trotWidth > 0) {
        if (0.75 <= trotWidth && trotWidth < 1d) rslt = ObHeightCase.case3;
        if (trotWidth >= 1d) rslt = ObHeightCase.case4;
      }

      return rslt;
    }

    /// <summary>
    /// Computes the height with the same units as the case descriptions, metres. РО1яМе is handled
    /// before classification and depends only on the level: 0.75 for У1 to У4 and 1.1 above that,
    /// whatever the sidewalk width. Other types go through getObHeightCase and then the table.
    /// Example: У5, a non-median type and no sidewalk give case2, so the height is 1.3.
    /// </summary>
    public static double GetObHeight(ais7UsLevel level, ais7EnumWheOb whe, double trotWidth) {
      if (whe == ais7EnumWheOb.РО1яМе) {
        switch (level) {
          case ais7UsLevel.У1:
          case ais7UsLevel.У2:
          case ais7UsLevel.У3:
          case ais7UsLevel.У4:
            return 0.75;
          default:
            return 1.1;
        }
      }

      var obCase = getObHeightCase(whe, trotWidth);
      return GetObHeight(level, obCase);
    }

    /// <summary>
    /// Looks up the height by level and case. It returns -1 when the table has no cell, namely
    /// case1 at У1 to У3 and at У7 to У10, or any level not listed. A -1 result therefore means no
    /// height is defined and must not be used as a length.
    /// </summary>
    static double GetObHeight(ais7UsLevel level, ObHeightCase obCase) {
      switch (level) {
        // У1 to У3 share the same row: 1.1 with no sidewalk, and 0.75 for the walkway, sidewalk
        // and case5 columns.
        case ais7UsLevel.У1: {
          switch (obCase) {
            case ObHeightCase.case2:
              return 1.1;
            case ObHeightCase.case3:
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 0.75;
          }
          // This break leaves the inner switch without returning, for example for case1 at this
          // level, and control reaches the -1 return.
          break;
        }
        case ais7UsLevel.У2: {
          switch (obCase) {
            case ObHeightCase.case2:
              return 1.1;
            case ObHeightCase.case3:
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 0.75;
          }
          break;
        }
        case ais7UsLevel.У3: {
          switch (obCase) {
            case ObHeightCase.case2:
              return 1.1;
            case ObHeightCase.case3:
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 0.75;
          }
          break;
        }
        // From У4 upward the median case1 has a value. At У4 a service walkway (case3, 0.9) sits
        // between the height with no sidewalk (1.1) and with a full sidewalk (0.75).
        case ais7UsLevel.У4: {
          switch (obCase) {
            case ObHeightCase.case1:
              return 0.75;
            case ObHeightCase.case2:
              return 1.1;
            case ObHeightCase.case3:
              return 0.9;
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 0.75;
          }
          break;
        }
        case ais7UsLevel.У5: {
          switch (obCase) {
            case ObHeightCase.case1:
              return 1.1;
            case ObHeightCase.case2:
              return 1.3;
            case ObHeightCase.case3:
            case ObHeightCase.case4:
              return 0.9;
            case ObHeightCase.case5:
              return 1.1;
          }
          break;
        }
        case ais7UsLevel.У6: {
          switch (obCase) {
            case ObHeightCase.case1:
              return 1.1;
            case ObHeightCase.case2:
              return 1.3;
            case ObHeightCase.case3:
              return 1.1;
            case ObHeightCase.case4:
              return 0.9;
            case ObHeightCase.case5:
              return 1.1;
          }
          break;
        }
        // For У7 and above, case1 breaks out of the inner switch, so median barriers get -1 at
        // these levels.
        case ais7UsLevel.У7: {
          switch (obCase) {
            case ObHeightCase.case1:
              break;
            case ObHeightCase.case2:
              return 1.5;
            case ObHeightCase.case3:
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 1.1;
          }
          break;
        }
        case ais7UsLevel.У8: {
          switch (obCase) {
            case ObHeightCase.case1:
              break;
            case ObHeightCase.case2:
              return 1.5;
            case ObHeightCase.case3:
              return 1.3;
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 1.1;
          }
          break;
        }
        case ais7UsLevel.У9: {
          switch (obCase) {
            case ObHeightCase.case1:
              break;
            case ObHeightCase.case2:
              return 1.5;
            case ObHeightCase.case3:
              return 1.3;
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 1.1;
            default:
              break;
          }
          break;
        }
        case ais7UsLevel.У10: {
          switch (obCase) {
            case ObHeightCase.case1:
              break;
            case ObHeightCase.case2:
              return 1.5;
            case ObHeightCase.case3:
              return 1.3;
            case ObHeightCase.case4:
            case ObHeightCase.case5:
              return 1.1;
          }
          break;
        }
      }

      return -1;
    }

    /// <summary>
    /// Уровень удерживающей способности ограждения согласно п. 8.3.6 РД "Порядок установки и организации проектирования..."
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    public static ais7UsLevel GetUsLevel(aisProezdData pData) {
      // This is both the starting value and the fallback. Any combination that no table below
      // matches is returned as У10, the highest level.
      ais7UsLevel rslt = ais7UsLevel.У10;
      // На этих дорогах определить не с чем
      if (pData.CGrdu == ais7EnumGrdu.ГДУ500) return ais7UsLevel.У10;
      // РО1яМе branch. Every table here either returns or breaks to return rslt, so an unmatched
      // combination of category, group and direction gives У10. The median reduction at the end of
      // the method never applies to this barrier type.
      if (pData.CWhe == ais7EnumWheOb.РО1яМе) {
        switch (pData.CKat) {
          case ais7EnumKat.Ia:
          case ais7EnumKat.Iб:
            // For Ia and Iб only two-way or растУгол directions are rated. Three or more lanes,
            // counted after sections are subtracted, add one level. Example: Ia, two-way, kPolos 3
            // gives У6, while kPolos 2 gives У5.
            if (pData.CNaprav == ais7EnumS_NAPRAV.Двустороннее || pData.CNaprav == ais7EnumS_NAPRAV.растУгол)
              return pData.kPolos >= 3 ? ais7UsLevel.У6 : ais7UsLevel.У5;

            break;

          case ais7EnumKat.I:
            if (pData.CNaprav == ais7EnumS_NAPRAV.Двустороннее || pData.CNaprav == ais7EnumS_NAPRAV.растУгол)
              return pData.kPolos >= 3 ? ais7UsLevel.У5 : ais7UsLevel.У4;

            break;

          case ais7EnumKat.II:
            // Category II with exactly two lanes. A one-way road depends on the road group, and
            // any other direction gives У4 whatever the group. A one-way road with a group other
            // than ГДУ10, ГДУ20 or ГДУ30 breaks out and gets У10.
            if (pData.kPolos == 2) {
              if (pData.CNaprav == ais7EnumS_NAPRAV.Одностороннее) {
                switch (pData.CGrdu) {
                  case ais7EnumGrdu.ГДУ10:
                    return ais7UsLevel.У4;
                  case ais7EnumGrdu.ГДУ20:
                    return ais7UsLevel.У4;
                  case ais7EnumGrdu.ГДУ30:
                    return ais7UsLevel.У3;
                }

                break;
              }

              return ais7UsLevel.У4;
            }

            // Category II with any other lane count is rated only for two-way or растУгол
            // directions.
            if (pData.CNaprav == ais7EnumS_NAPRAV.Двустороннее || pData.CNaprav == ais7EnumS_NAPRAV.растУгол) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  return ais7UsLevel.У4;
                case ais7EnumGrdu.ГДУ20:
                  return ais7UsLevel.У4;
                case ais7EnumGrdu.ГДУ30:
                  return ais7UsLevel.У3;
              }
            }

            break;

          // Category III, and the IV and V categories below it, are rated by road group alone,
          // with no regard to direction or lanes. Each group step lowers the level by one.
          case ais7EnumKat.III:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ10:
                return ais7UsLevel.У4;
              case ais7EnumGrdu.ГДУ20:
                return ais7UsLevel.У3;
              case ais7EnumGrdu.ГДУ30:
                return ais7UsLevel.У2;
            }

            break;

          case ais7EnumKat.IVа:
          case ais7EnumKat.IVб:
          case ais7EnumKat.IVв:
          case ais7EnumKat.V:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ10:
                return ais7UsLevel.У3;
              case ais7EnumGrdu.ГДУ20:
                return ais7UsLevel.У2;
              case ais7EnumGrdu.ГДУ30:
                return ais7UsLevel.У1;
            }

            break;

          // Categories VI to XI and T are rated with groups ГДУ50 and ГДУ60, while the earlier
          // categories use ГДУ10 to ГДУ30.
          case ais7EnumKat.VI:
          case ais7EnumKat.VII:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ50:
                return ais7UsLevel.У5;
              case ais7EnumGrdu.ГДУ60:
                return ais7UsLevel.У4;
            }

            break;

          case ais7EnumKat.VIII:
          case ais7EnumKat.IX:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ50:
                return ais7UsLevel.У4;
              case ais7EnumGrdu.ГДУ60:
                return ais7UsLevel.У3;
            }

            break;

          case ais7EnumKat.X:
          case ais7EnumKat.T:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ50:
                return ais7UsLevel.У3;
              case ais7EnumGrdu.ГДУ60:
                return ais7UsLevel.У2;
            }

            break;

          case ais7EnumKat.XI:
            switch (pData.CGrdu) {
              case ais7EnumGrdu.ГДУ50:
                return ais7UsLevel.У2;
              case ais7EnumGrdu.ГДУ60:
                return ais7UsLevel.У1;
            }

            break;
        }

        return rslt;
      } else {
        // для катрасс дополнительная проверка
        if (pData.CWhe == ais7EnumWheOb.СБО1яЖБ || pData.CWhe == ais7EnumWheOb.СБО1яАрма) {
          switch (pData.CKat) {
            case ais7EnumKat.Ia:
            case ais7EnumKat.Iб:
              if (pData.kPolos >= 3) return ais7UsLevel.У6;
              return ais7UsLevel.У5;

            case ais7EnumKat.I:
              if (pData.kPolos >= 3) return ais7UsLevel.У5;
              return ais7UsLevel.У4;

            case ais7EnumKat.II:
              return ais7UsLevel.У4;

            case ais7EnumKat.VI:
            case ais7EnumKat.VII:
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  return ais7UsLevel.У5;
                case ais7EnumGrdu.ГДУ60:
                  return ais7UsLevel.У4;
              }

              break;
          }
        }

        // cKat starts as the underlying integer of the category enum, and the general table below
        // matches on these integers. The following switch replaces it with 20, 25 or 35 for the
        // listed categories. A value the table does not list leaves rslt at У10.
        int cKat = (int)pData.CKat;
        switch (pData.CKat) {
          case ais7EnumKat.Ia:
          case ais7EnumKat.Iб:
          case ais7EnumKat.I:
            // The condition reduces to: not one-way with kPolos up to 2, or one-way with kPolos up
            // to 4. Example: a two-way road with 2 lanes, or a one-way road with 4, becomes 20. A
            // two-way road with 3 lanes, or a one-way road with 5, keeps its own enum value.
            if (!(pData.kPolos > 2 || pData.CNaprav == ais7EnumS_NAPRAV.Одностороннее) || pData.kPolos <= 4 && pData.CNaprav == ais7EnumS_NAPRAV.Одностороннее)
              cKat = 20;

            break;

          case ais7EnumKat.II:
            // Exactly two lanes in any direction, or one lane on a two-way or растУгол road,
            // becomes 25. Any other lane count keeps the enum value.
            if (pData.kPolos == 2 || (pData.kPolos == 1 && (pData.CNaprav == ais7EnumS_NAPRAV.Двустороннее || pData.CNaprav == ais7EnumS_NAPRAV.растУгол)))
              cKat = 25;

            break;

          case ais7EnumKat.IVа:
          case ais7EnumKat.IVб:
          case ais7EnumKat.IVв:
          case ais7EnumKat.V:
          // IVа to V and the four kinds listed after V all share row 35, whatever their lane count
          // or direction.
          case ais7EnumKat.ПересСТроге:
          case ais7EnumKat.ПерСПостНаправ:
          case ais7EnumKat.СъездСРамп:
          case ais7EnumKat.СъездБезРамп:
            cKat = 35;
            break;
        }

        // In every row a sidewalk gives a level one step lower than no sidewalk, and a group
        // outside the row's set leaves rslt at У10. Example: row 20 with ГДУ10 gives У7 with a
        // sidewalk and У8 without one.
        switch (cKat) {
          case 10:
          case 11:
          case 12:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У8;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У6;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У5;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У9;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У7;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У6;
                  break;
              }
            }

            break;

          case 20:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У7;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У5;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У4;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У8;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У6;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У5;
                  break;
              }
            }

            break;

          case 25:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У5;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У3;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У6;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У5;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У4;
                  break;
              }
            }

            break;

          case 30:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У3;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У2;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У5;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У3;
                  break;
              }
            }

            break;

          case 35:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У3;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У2;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У1;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ10:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ20:
                  rslt = ais7UsLevel.У3;
                  break;

                case ais7EnumGrdu.ГДУ30:
                  rslt = ais7UsLevel.У2;
                  break;
              }
            }

            break;

          // Rows 60 to 110 use only groups ГДУ50 and ГДУ60.
          case 60:
          case 70:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У6;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У4;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У7;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У5;
                  break;
              }
            }

            break;

          case 80:
          case 90:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У3;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У5;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У4;
                  break;
              }
            }

            break;

          case 100:
          case 105:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У3;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У2;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У4;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У3;
                  break;
              }
            }

            break;

          case 110:
            if (pData.Trot) {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У2;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У1;
                  break;
              }
            } else {
              switch (pData.CGrdu) {
                case ais7EnumGrdu.ГДУ50:
                  rslt = ais7UsLevel.У3;
                  break;

                case ais7EnumGrdu.ГДУ60:
                  rslt = ais7UsLevel.У2;
                  break;
              }
            }

            break;

          default:
            break;
        }

        // Median reduction, applied at most one step and only when the median width is known,
        // since -1 skips it. A width of 0, meaning no median, also passes the threshold, and so
        // does a side read without a barrier type, whose BSLine stays 0. Example: category II,
        // kPolos 2, ГДУ20 and no sidewalk give row 25 and У5; then BSLine 1.5 ≤ 1.75 lowers it to
        // У4.
        if (rslt != ais7UsLevel.У1 && pData.BSLine >= 0) {
          switch (pData.CKat) {
            case ais7EnumKat.Ia:
            case ais7EnumKat.Iб:
            case ais7EnumKat.I:
            case ais7EnumKat.II:
              if (pData.BSLine <= 1.75)
                rslt = DecLevel(rslt);
              break;

            case ais7EnumKat.III:
              if (pData.BSLine <= 1.25)
                rslt = DecLevel(rslt);
              break;

            case ais7EnumKat.IVа:
            case ais7EnumKat.IVб:
              if (pData.BSLine <= 0.75)
                rslt = DecLevel(rslt);
              break;

            case ais7EnumKat.IVв:
            case ais7EnumKat.V:
              if (pData.BSLine <= 0.75)
                rslt = DecLevel(rslt);
              break;

            // Categories without a threshold keep the level from the table.
            default:
              break;
          }
        }

        return rslt;
      }
    }
  }
}
