/*
 * Checks the stability of a beam-web plate for seven check-point subtypes, each mapped to its own
 * interaction formula. The constructor registers the approximating surfaces the subtype needs and
 * picks an entry of AvailableSfTypes as the current surface, so the surface list and that index
 * must stay in step. CalculateCaseCValue combines permanent and optional pedestrian stresses with
 * scaled surface values. It returns the reciprocal of the subtype's interaction expression as the
 * stability coefficient. CheckData flags zero stresses and non-positive critical stresses, and
 * ExtendedPropList resolves by reflection the property names each subtype exposes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Xml.XPath;
using AisIssoCore;
using AisLog;
using TallaRel;
using AisModuleCore;
using TorvoTra.PsModels;
using TorvoTra.SfData;
using AisIssoEnum;

namespace TorvoTra.CheckPoint
{
    /// <summary>
    /// Устойчивость стенки балки
    /// </summary>
    [AvailableCPType(CPType = CpSubType.st710)]
    [AvailableCPType(CPType = CpSubType.st720)]
    [AvailableCPType(CPType = CpSubType.st730)]
    [AvailableCPType(CPType = CpSubType.st740)]
    [AvailableCPType(CPType = CpSubType.st760)]
    [AvailableCPType(CPType = CpSubType.st770)]
    [AvailableCPType(CPType = CpSubType.st790)]
    public class aisCheckPoint_WallStability : aisCheckPoint_SteelStress
    {

        /// <summary>
        /// Assigns fixed starting values and registers surfaces keyed by ais7SfUse; st740 gets no
        /// Sxc surface because its formula has no σxc term.
        /// </summary>
        public aisCheckPoint_WallStability(CpSubType cpSubType)
            : base(cpSubType)
        {
            Ry = 350;
            Ryn = 390;
            Rs = 201;
            mVal = ais7Ortho_mValue.m100;
            ψ = 1.0;
            Kappa = 1.0;
            E = 2.06E+5;
            ω1 = 1.0;
            ω2 = 1.0;
            // Both start at zero, so CheckData reports σx_max as an error and σx_min as a warning
            // for every subtype except st740 until they are set.
            σx_max = 0.0;
            σx_min = 0.0;

            //требуется σxc только в балках коробчатого сечения
            //так же для многослойной балки
            if (cpSubType != CpSubType.st740)
                SfData.Add(ais7SfUse.Sxc, new ais7Surface());

            

            // Syp is the only surface registered as a 3D surface; Sxc and Txyc use the plain
            // surface type.
            SfData.Add(ais7SfUse.Syp, new ais7Surface3D());
            SfData.Add(ais7SfUse.Txyc, new ais7Surface());

            //При проверки многослойной пк только третья поверхность
            if (cpSubType != CpSubType.st740)
                currentSurface = AvailableSfTypes[0];
            else
                currentSurface = AvailableSfTypes[1];
        }

        /// <summary>
        /// Returns a new array on each read. The constructor's index into it depends on this order:
        /// index 0 is Sxc for most subtypes, and index 1 is Txyc for st740.
        /// </summary>
        public override ais7SfUse[] AvailableSfTypes
        {
            get
            {
                if (cpSubType == CpSubType.st740)
                    return new ais7SfUse[]
                        {
                            ais7SfUse.Syp,
                            ais7SfUse.Txyc,
                        };
                else
                    return new ais7SfUse[]
                        {
                            ais7SfUse.Sxc,
                            ais7SfUse.Syp,
                            ais7SfUse.Txyc,
                        };
            }
        }

        public override string Description
        {
            get
            {
                return "Пластинка стенки балки";
            }
        }

        /// <summary>
        /// Расчет устойчивости стенки по формуле пункта 5.22 и 5.23
        /// </summary>
        /// <param name="Sigma">Поверхности для расчета</param>
        /// <param name="IsPedestrianExist">Флаг указывающий, есть на сооружении пешеходный режим нагружения</param>
        /// <returns>Коэффициент устойчивости</returns>
        protected override double CalculateCaseCValue(Dictionary<ais7SfUse,double> Sigma, bool IsPedestrianExist = true)
        {
            //Загружаем напряжения
            double Sigmaxc = σxc_g + σxc_p * (IsPedestrianExist ? 1 : 0);
            // The pedestrian part is multiplied by 1 or 0. Example: σyp_g = 50 and σyp_p = 10 give
            // 60 with pedestrians and 50 without.
            double Sigmayp = σyp_g + σyp_p * (IsPedestrianExist ? 1 : 0);
            double Tauxyc = τxyc_g + τxyc_p * (IsPedestrianExist ? 1 : 0);

            //Если есть аппроксимирующие поверхности учитываем их
            // единица в исходных информация о различии в размерностях 
            if (Sigma.ContainsKey(ais7SfUse.Sxc))
                Sigmaxc = Sigmaxc + (Sigma[ais7SfUse.Sxc] * 0.01);
            // A surface value is scaled by 0.01 before it is added. Continuing the example,
            // Sigma[Syp] = 200 adds 2, giving 62. Missing keys leave the stress unchanged.
            if (Sigma.ContainsKey(ais7SfUse.Syp))
                Sigmayp = Sigmayp + (Sigma[ais7SfUse.Syp] * 0.01);
            if (Sigma.ContainsKey(ais7SfUse.Txyc))
                Tauxyc = Tauxyc + (Sigma[ais7SfUse.Txyc] * 0.01);

            double retVal = 0;
            double curTmpValue;

            //запасные значения, если критические sx/y не определены
            double cZetta = 1;
            // Both stay at 1 unless a case overwrites them; only st730 and st770 replace cZetta,
            // and no case replaces cLambda.
            double cLambda = 1;

            switch (cpSubType)
            {
                //Из КМ12-414-2005, стр 121 (5.14) (без учета крутящих моментов)
                case CpSubType.st710:
                    // Example: normal terms 0.3 and 0.1 sum to 0.4, squared 0.16. A shear term of
                    // 0.3 squared is 0.09. The total is 0.25, so retVal = 1/0.5 = 2. Totals of 1
                    // give exactly 1.
                    curTmpValue = Math.Pow((Sigmaxc / (ω1 * σxcr)) + (Sigmayp / σycr), 2)
                                + Math.Pow(0.9 * Tauxyc / (ω2 * τxycr), 2);

                    // If every stress is zero, curTmpValue is 0 and double division yields
                    // positive infinity rather than an exception.
                    retVal = 1 / Math.Sqrt(curTmpValue);


                    break;

                //Из КМ12-414-2005, стр 116 (5.21) (без учета крутящих моментов)
                // строка 2
                case CpSubType.st720:

                    // Same shape as st710, but the shear term is divided by cLambda (1) instead of
                    // ω2.
                    curTmpValue = Math.Pow((Sigmaxc / (ω1 * σxcr)) + (Sigmayp / σycr), 2)
                                + Math.Pow(0.9 * Tauxyc / (cLambda * τxycr), 2);

                    retVal = 1 / Math.Sqrt(curTmpValue);

                    break;

                //Из КМ12-414-2005, стр 122 (5.16) 
                case CpSubType.st730:
                case CpSubType.st770:
                    
                    // Get_zetta is scaled by 0.1 and added to 1, so a result of 0 leaves cZetta at
                    // 1.
                    cZetta = 1 + 0.1 * Get_zetta();

                    // Unlike the square-root cases, this sums the normal terms linearly and
                    // squares only the shear term. An expression of 0.5 therefore gives 2.
                    retVal = 1 / ((Sigmaxc / (cZetta * σxcr)) + (Sigmayp / σycr) + Math.Pow(0.9 * Tauxyc / τxycr, 2));
                    
                    break;


                //Из КМ12-414-2005, стр 134 (5.45) 
                case CpSubType.st740:
                    // The σxc term is absent, matching the missing Sxc surface and the σxc checks
                    // skipped for st740.
                    curTmpValue = Sigmayp / σycr + Math.Pow(0.9 * Tauxyc / τxycr, 2);

                    retVal = 1 / Math.Sqrt(curTmpValue);

                    break;


                //Из КМ12-414-2005, стр 117 (5.28) 
                case CpSubType.st760:

                    // cZetta and cLambda are still 1 here, so this reduces to the st710 shape with
                    // ω1 and ω2 both taken as 1.
                    curTmpValue = Math.Pow((Sigmaxc / (cZetta * σxcr)) + (Sigmayp / σycr), 2)
                                + Math.Pow(0.9 * Tauxyc / (cLambda * τxycr), 2);

                    retVal = 1 / Math.Sqrt(curTmpValue);
                    
                    break;

                case CpSubType.st790:
                    // The literals 10/11.0 and 11/10.0 force floating division; written as 10/11
                    // they would be integer division and evaluate to 0.
                    retVal = 1 / (((10/11.0)* Sigmaxc) / (ω1 * σxcr) + (11/10.0)*Sigmayp / σycr + Math.Pow((Tauxyc / τxycr), 2));
                    break;

                // The class attributes list exactly the seven subtypes handled above, so this is
                // reached only for a subtype outside that list.
                default:
                    throw new NotImplementedException();
            
            }

            



            return retVal;
        }



      
        public override ais7CpCheckData CheckData()
        {
            // Base checks come first; this method only appends warnings for zero stresses and
            // errors for critical values that would break the divisions.
            ais7CpCheckData curD = base.CheckData();

            if (σxc_g.IsZero() && cpSubType != CpSubType.st740)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σxc_g указано равным нулю", aisLogItemType.Warning));
            }
            if (σyp_g.IsZero())
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σyp_g указано равным нулю", aisLogItemType.Warning));
            }
            if (τxyc_g.IsZero())
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение τxyc_g указано равным нулю", aisLogItemType.Warning));
            }
            // σxcr, σycr and τxycr are divisors in CalculateCaseCValue, so zero or negative values
            // are reported as errors, not warnings.
            if (σxcr <= 0 && cpSubType != CpSubType.st740)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σxcr меньше или равно нулю", aisLogItemType.Error));
            }
            if (σycr <= 0)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σycr меньше или равно нулю", aisLogItemType.Error));
            }
            if (τxycr <= 0)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение τxycr меньше или равно нулю", aisLogItemType.Error));
            }
            // Checks involving σx_max, σx_min and σxc are skipped for st740, whose formula has no
            // σx term.
            if (σx_max.IsZero() && cpSubType != CpSubType.st740)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σx_max указано равным нулю", aisLogItemType.Error));
            }
            if (σx_min.IsZero() && cpSubType != CpSubType.st740)
            {
                curD.Add(new ais7CpCheckDataItem(this, "Значение σx_min указано равным нулю", aisLogItemType.Warning));
            }

            return curD;
        }

        public override PropertyInfo[] ExtendedPropList
        {
            get
            {
                // A subtype missing from the switch keeps this empty array and so exposes no
                // extended properties.
                string[] paramsName = new string[]{};
                switch (cpSubType)
                {
                    case CpSubType.st710:
                        // st710 is the only list with ω2, because only its formula divides by ω2.
                        paramsName = new string[]
                        {
                            "σxc_g",
                            "σyp_g",
                            "τxyc_g",
                            "σxc_p",
                            "σyp_p",
                            "τxyc_p",
                            "σxcr",
                            "σycr",
                            "τxycr",
                            "ω1",
                            "ω2",
                        };
                        break;
                    case CpSubType.st720:
                    case CpSubType.st730:
                    case CpSubType.st770:
                    case CpSubType.st790:
                        paramsName = new string[]
                        {
                            "σxc_g",
                            "σyp_g",
                            "τxyc_g",
                            "σxc_p",
                            "σyp_p",
                            "τxyc_p",
                            "σxcr",
                            "σycr",
                            "τxycr",
                            "ω1"
                        };
                        break;
                    case CpSubType.st740:
                        paramsName = new string[]
                        {
                            "σyp_g",
                            "τxyc_g",
                            "σyp_p",
                            "τxyc_p",
                            "σycr",
                            "τxycr"
                        };
                        break;
                    case CpSubType.st760:
                        paramsName = new string[]
                        {
                            "σxc_g",
                            "σyp_g",
                            "τxyc_g",
                            "σxc_p",
                            "σyp_p",
                            "τxyc_p",
                            "σxcr",
                            "σycr",
                            "τxycr",
                        };
                        break;

                }

                // Names are resolved on the runtime type. A name with no matching public property
                // becomes a null element, so renaming a property means updating these strings.
                return paramsName.ToList().ConvertAll(item => GetType().GetProperty(item)).ToArray();
            }
        }

        /// <summary>
        /// Знак полученного отклонения (больше или меньше)
        /// </summary>
        public override short Sign
        {
            get
            {
                // Only st740 takes a sign, from the Txyc surface; every other subtype returns 0.
                if (cpSubType == CpSubType.st740)
                    return GetSurfaceSignCommon(ais7SfUse.Txyc);
                else
                    return 0;
            }
        }

        #region Невостребованные параметры для ПК

        /// <summary>
        /// The four members in this region throw NotImplementedException; none of the
        /// wall-stability formulas use them.
        /// </summary>
        protected override double Get_μ()
        {
            throw new NotImplementedException();
        }

        protected override double Get_γ()
        {
            throw new NotImplementedException();
        }

        protected override double Get_t1()
        {
            throw new NotImplementedException();
        }

        protected override double Get_b1()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
