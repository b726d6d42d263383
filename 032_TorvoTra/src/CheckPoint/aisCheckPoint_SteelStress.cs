#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AisIssoCore;
using AisIssoEnum;
using AisLog;
using TallaRel;
using TorvoTra.Calculate;
using TorvoTra.PassType;
using TorvoTra.PsModels;
using TorvoTra.SfData;
using AisSysUtils;

#endregion

namespace TorvoTra.CheckPoint
{
    public abstract class aisCheckPoint_SteelStress : ais7CheckPoint
    {
        /// <summary>
        /// Контрольная точка с заданным подтипом, по умолчанию ребра жесткости сварные
        /// </summary>
        public aisCheckPoint_SteelStress(CpSubType cpSubType) : base(cpSubType)
        {
            RibJoin = RibJoinType.Weld;
        }

        #region Данные о Нагрузке

        #region Временная нагрузка

        /// <summary>
        /// Транспортные продольные напряжения нагрузки
        /// при учете совместной работы (σ_xc,g), МПа
        /// </summary>
        [OrderID(80)]
        [Description("при учете совместной работы (σ_xc,g), МПа")]
        [Category("Расчетные продольные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σxc_g { get; set; }

        /// <summary>
        /// Транспортные поперечные напряжения нагрузки
        /// при учете совместной работы (σ_yc,g), МПа
        /// </summary>
        [OrderID(82)]
        [Description("при учете совместной работы (σ_yc,g), МПа")]
        [Category("Расчетные поперечные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σyc_g { get; set; }

        /// <summary>
        /// Транспортные касательные напряжения нагрузки
        /// при учете совместной работы (τ_xyc,g), МПа
        /// </summary>
        [OrderID(84)]
        [Description("при учете совместной работы (τ_xyc,g), МПа")]
        [Category("Расчетные касательные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double τxyc_g { get; set; }

        /// <summary>
        /// Транспортные продольные напряжения нагрузки
        /// при местном действии нагрузки (σ_xp,g), МПа
        /// </summary>
        [OrderID(85)]
        [Description("при местном действии нагрузки (σ_xp,g), МПа")]
        [Category("Расчетные продольные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σxp_g { get; set; }

        /// <summary>
        /// Транспортные поперечные напряжения нагрузки
        /// при местном действии нагрузки (σ_yp,g), МПа
        /// </summary>
        [OrderID(86)]
        [Description("при местном действии нагрузки (σ_yp,g), МПа")]
        [Category("Расчетные поперечные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σyp_g { get; set; }

        /// <summary>
        /// Транспортные касательные напряжения нагрузки
        /// при местном действии нагрузки (τ_xyp,g), МПа
        /// </summary>
        [OrderID(87)]
        [Description("при местном действии нагрузки (τ_xyp,g), МПа")]
        [Category("Расчетные касательные напряжения от постоянных нагрузок")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double τxyp_g { get; set; }

        /// <summary>
        /// Транспортные продольные напряжения нагрузки
        /// при учете совместной работы (σ_xc,p), МПа
        /// </summary>
        [OrderID(90)]
        [Description("при учете совместной работы (σ_xc,p), МПа")]
        [Category("Расчетные продольные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σxc_p { get; set; }

        /// <summary>
        /// Транспортные поперечные напряжения нагрузки
        /// при учете совместной работы (σ_yc,p), МПа
        /// </summary>
        [OrderID(92)]
        [Description("при учете совместной работы (σ_yc,p), МПа")]
        [Category("Расчетные поперечные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σyc_p { get; set; }

        /// <summary>
        /// Транспортные касательные напряжения нагрузки
        /// при учете совместной работы (τ_xyc,p), МПа
        /// </summary>
        [OrderID(94)]
        [Description("при учете совместной работы (τ_xyc,p), МПа")]
        [Category("Расчетные касательные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double τxyc_p { get; set; }

        /// <summary>
        /// Транспортные продольные напряжения нагрузки
        /// при местном действии нагрузки (σ_xp,p), МПа
        /// </summary>
        [OrderID(95)]
        [Description("при местном действии нагрузки (σ_xp,p), МПа")]
        [Category("Расчетные продольные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σxp_p { get; set; }

        /// <summary>
        /// Транспортные поперечные напряжения нагрузки
        /// при местном действии нагрузки (σ_yp,p), МПа
        /// </summary>
        [OrderID(96)]
        [Description("при местном действии нагрузки (σ_yp,p), МПа")]
        [Category("Расчетные поперечные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double σyp_p { get; set; }

        /// <summary>
        /// Транспортные касательные напряжения нагрузки
        /// при местном действии нагрузки (τ_xyp,p), МПа
        /// </summary>
        [OrderID(97)]
        [Description("при местном действии нагрузки (τ_xyp,p), МПа")]
        [Category("Расчетные касательные напряжения от пешеходной нагрузки")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        public double τxyp_p { get; set; }

        #endregion Временная нагрузка

        #endregion Данные о Нагрузке

        #region Описание класса прочности

        /// <summary>
        /// Класс прочности металла (стали)
        /// </summary>
        [OrderID(50)]
        [Description("Класс прочности стали")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.SimpleList)]
        public ais7SteelClass steelClass
        {
            get
            {
                if (Ry < 255)
                    return ais7SteelClass.C235;
                if (Ry < 334)
                    return ais7SteelClass.C235_345;
                return ais7SteelClass.C390;
            }
        }

        #endregion Описание класса прочности

        #region Данные о материале

        /// <summary>
        /// Модуль Юнга (модуль упругости) продольный, МПа
        /// </summary>
        [OrderID(100)]
        [Description("Модуль упругости стали (E), МПа")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(20000, 40000)]
        public double E { get; set; }

        /// <summary>
        /// Расчетное сопротивление материала, МПа
        /// </summary>
        [OrderID(400)]
        [Description("Расчетное сопротивление стали (Ry), МПа")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(190, 360)]
        public double Ry { get; set; }

        /// <summary>
        /// Нормативное сопротивление материала, МПа
        /// </summary>
        [OrderID(450)]
        [Description("Нормативное сопротивление стали (Ryn), МПа")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(190, 400)]
        public double Ryn { get; set; }

        /// <summary>
        /// Расчетное сопротивление материала сдвигу, МПа
        /// </summary>
        [OrderID(480)]
        [Description("Расчетное сопротивление стали сдвигу (Rs), МПа")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(90, 230)]
        public double Rs { get; set; }

        /// <summary>
        /// Показатель, учитывающий наклон диаграммы Прандтля
        /// при макропластическом трещиностойком состоянии материала
        /// </summary>
        [OrderID(100)]
        [Description("Коэффициент ψ")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(-1, 1)]
        public double ψ { get; set; }

        /// <summary>
        /// Коэффициент, учитывающий ограниченное развитие пластических
        /// деформаций в конструкциях
        /// </summary>
        [OrderID(300)]
        [Description("Коэффициент, учитывающий ограниченное развитие пластических деформаций")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(1, 1.3)]
        public double Kappa { get; set; }

        #endregion Данные о материале


        /// <summary>
        /// Свойство подбора исполнения конструкции
        /// </summary>
        [OrderID(500)]
        [Description("Исполнение конструкции")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.SimpleList)]
        public ais7Ortho_mValue mVal { get; set; }

        /// <summary>
        /// Ребра жескости установленые
        /// В сварных конструкциях через 4 b
        /// В клееных: 
        /// - вариант 1: В клеефанерных конструкциях через 0,25 пролета, но не
        /// более чем 375 мм (в том числе прслед поперечного расположения досок с
        /// односторонним креплением пластинки прибитыми гвоздями)
        ///  - вариант 2: - продолжение досок с односторонним креплением пластинки
        /// прибитыми гвоздями
        ///  - вариант 3: В клеефанерных конструкциях через 0,3--0,35 м, но не более
        /// чем 375 мм (в том числе при раскладке по к каждому четверному продольному
        /// ребру)
        /// </summary>
        [OrderID(510)]
        [Description("Вид соединения ребер жескости")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.SimpleList)]
        public RibJoinType RibJoin { get; set; }


        #region Данные для определения критических напряжений

        /// <summary>
        /// Максимальное напряжение по продольным границам ('+' при сжатии)
        /// </summary>
        [OrderID(1010)]
        [Description("Макс. напряжения по продольным границам пластинки ('+' при сжатии) (σx,max), МПа")]
        [Category("Данные для вычисления 'α'")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(0)]
        public double σx_max { get; set; }

        /// <summary>
        /// Минимальное напряжение по продольным границам ('+' при сжатии)
        /// </summary>
        [OrderID(1011)]
        [Description("Мин. напряжения по продольным границам пластинки ('+' при сжатии) (σx,min), МПа")]
        [Category("Данные для вычисления 'α'")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(0)]
        public double σx_min { get; set; }

        #endregion


        #region Критические напряжения

        /// <summary>
        /// Крит. Продольные (нормальные) напряжения
        /// </summary>
        [OrderID(10)]
        [Description("Продольные критические напряжения (σ_xcr), МПа")]
        [Category("Критические напряжения")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(0)]
        public double σxcr { get; set; }

        /// <summary>
        /// Крит. Поперечные (нормальные) напряжения
        /// </summary>
        [OrderID(11)]
        [Description("Поперечные критические напряжения (σ_ycr), МПа")]
        [Category("Критические напряжения")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(0)]
        public double σycr { get; set; }

        /// <summary>
        /// Касательные критические напряжения
        /// </summary>
        [OrderID(12)]
        [Description("Касательные критические напряжения (τ_xycr), МПа")]
        [Category("Критические напряжения")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(0)]
        public double τxycr { get; set; }

        #endregion


        #region Коэффициенты ω1 и ω2

        /// <summary>
        /// Коэффициент ω1
        /// </summary>
        [OrderID(400)]
        [Description("Коэффициент ω1")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(1, 1.4)]
        public double ω1 { get; set; }

        /// <summary>
        /// Коэффициент ω2
        /// </summary>
        [OrderID(410)]
        [Description("Коэффициент ω2")]
        [Category("Расширенные параметры")]
        [EditorType(EditorTypeAttribute.EType.Double, "F3")]
        [ValueEdges(1, 2d)]
        public double ω2 { get; set; }

        #endregion


        protected delegate double CalculateCase(Dictionary<ais7SfUse, double> Sigma, bool IsPedestrianExist = true);

        /// <summary>
        /// Params : 
        /// (
        ///  Ряд Ϭ расчетных напряжени для проектируемого элемента
        ///  Ряд Ϭ расчетных напряжени ВСЕХ ЭЛЕМЕНТОВ
        ///  ЭФФЕКТИВНАЯ РАСЧЕТНАЯ ШИРИНА НАСТИЛА ДЛЯ ОТНОВСИТЕЛЬНО ОБЩЕГО ИЗГИБА
        ///  ПРОДЕЛЬНАЯ ШИРИНА НАСТИЛА
        /// )
        /// 
        /// Если величина B > 1 то увеличиваем масштаб приложенной нагрузки
        /// Если величина B&lt;1 то уменьшаем масштаб приложенной нагрузки
        /// </summary>
        /// <returns></returns>
        protected double GetStressCoefficient(Dictionary<ais7SfUse, double> Sigma, bool IsPedestrianExist = true)
        {
            var CaseDelegate = new CalculateCase(CalculateCaseCValue);

            double UpBinary = 10000;
            int delenie = 8; //На сколько делим итератор
            double err = 0.04;

            var qSigma = new Dictionary<ais7SfUse, double>(Sigma.Count);
            foreach (var Key in Sigma.Keys) qSigma.Add(Key, 0);

            if (CaseDelegate(qSigma, IsPedestrianExist) < 1)
                return 0;

            foreach (var Key in Sigma.Keys) qSigma[Key] = Sigma[Key] * UpBinary;
            if (CaseDelegate(qSigma, IsPedestrianExist) >= 1)
                return UpBinary;

            double LeftBinary = UpBinary;
            double RightBinary = 0;
            double MiddleLeftBinary = 0;
            double MiddleRightBinary = CaseDelegate(Sigma, IsPedestrianExist);
            double Value = MiddleRightBinary;

            while (LeftBinary - RightBinary > err)
            {
                foreach (var Key in Sigma.Keys) qSigma[Key] = Sigma[Key] * MiddleLeftBinary;
                var CalcResMiddleLeftBinary = CaseDelegate(qSigma, IsPedestrianExist);

                foreach (var Key in Sigma.Keys) qSigma[Key] = Sigma[Key] * MiddleRightBinary;
                var CalcResMiddleRightBinary = CaseDelegate(qSigma, IsPedestrianExist);

                if (CalcResMiddleRightBinary < 1)
                {
                    Value /= delenie;
                    RightBinary = MiddleLeftBinary;
                    LeftBinary = MiddleRightBinary;
                    MiddleRightBinary = MiddleLeftBinary + Value;
                }
                else
                {
                    MiddleLeftBinary += Value;
                    MiddleRightBinary = MiddleLeftBinary + Value;
                }
            }

            return (MiddleLeftBinary + MiddleRightBinary) / 2d;
        }


        #region Нагрузка

        /// <summary>
        /// 7.3.6 ugolok!!!
        /// </summary>
        public string Relem { get; set; }

        /// <summary>
        /// Тип КС
        /// </summary>
        internal CpSubType cpSubType
        {
            get { return CpTypeId; }
        }

        #endregion

        #region IAisch_7

        public override ais7CpCheckData CheckData()
        {
            var baseRes = base.CheckData();
            // Нет поверхности, или значение распределения
            foreach (var sfuse in AvailableSfTypes)
                if (!SfData[sfuse].Valid)
                    baseRes.Add(new ais7CpCheckDataItem(this,
                        $"Отсутствует данные поверхности влияния \"{sfuse.GetEnumDescription()}\"",
                        aisLogItemType.Error));

            return baseRes;
        }

        #endregion

        protected abstract double CalculateCaseCValue(Dictionary<ais7SfUse, double> Sigma, bool IsPedestrianExist = true);

        protected abstract double Get_μ();

        protected abstract double Get_γ();

        protected abstract double Get_t1();

        protected abstract double Get_b1();

        protected ais7SfUse[] SfListType_Common
        {
            get
            {
                return new[]
                {
                    ais7SfUse.Sxc, ais7SfUse.Syc, ais7SfUse.Txyc
                };
            }
        }

        protected ais7SfUse[] SfListType_Local
        {
            get
            {
                return new[]
                {
                    ais7SfUse.Sxp, ais7SfUse.Syp, ais7SfUse.Txyp
                };
            }
        }

        protected ais7PcNType CurrentNagrType;

        /// <summary>
        /// Returns a value from a known columns
        /// </summary>
        /// <param name="values">The values.</param>
        internal override CnValue ControlValue(Dictionary<ais7SfUse, double> values,
            ais7PassTypeEnum restriction)
        {
            return new CnValue(CalculateCaseCValue(values, restriction != ais7PassTypeEnum.WoPedestian));
        }

        protected Dictionary<ais7SfUse, double> GetLocalStresses(ais7PassTypeEnum restriction, ais7Nagruzka nagr,
            ais7PcSnip snip,
            ais7DriveDirection direction = ais7DriveDirection.None)
        {
            var retSurfaces = new Dictionary<ais7SfUse, double>();
            foreach (var sfuse in AvailableSfTypes)
                if (SfListType_Local.Contains(sfuse))
                {
                    var sign = GetSurfaceSignLocal(sfuse);
                    var columnsP = CalculateSurface(sfuse, nagr, snip, direction, sign);
                    var vColumns = sign > 0
                        ? columnsP.Where(item =>
                            item.FullStrain(restriction) == columnsP.Max(ii => ii.FullStrain(restriction)))
                            .FirstOrDefault()
                        : columnsP.Where(item =>
                            item.FullStrain(restriction) == columnsP.Min(ii => ii.FullStrain(restriction)))
                            .FirstOrDefault();
                    if (vColumns != null && vColumns.Count > 0)
                        retSurfaces.Add(sfuse, vColumns.FullStrain(restriction));
                    else retSurfaces.Add(sfuse, 0);
                }

            return retSurfaces;
        }

        public override ais7PassType Execute(ais7PassTypeEnum restriction, ais7Nagruzka nagr, ais7PcSnip snip,
            ais7DriveDirection direction = ais7DriveDirection.None)
        {
            double b = 1, b2 = 1;
            var B = new List<double>();
            var B2 = new List<double>();

            var whichGropsUse = GetLocalStresses(restriction, nagr, snip, direction);

            var isLocalUsed = false;

            #region Совместность

            foreach (var sfuse in AvailableSfTypes)
            {
                if (!SfListType_Common.Contains(sfuse)) continue;

                isLocalUsed = true;
                var sign = GetSurfaceSignCommon(sfuse);
                var columns = CalculateSurface(sfuse, nagr, snip, direction, sign);

                var vColumns = sign > 0
                    ? columns.Where(item => item.FullStrain(restriction) == columns.Max(ii => ii.FullStrain(restriction)))
                        .FirstOrDefault()
                    : columns.Where(item => item.FullStrain(restriction) == columns.Min(ii => ii.FullStrain(restriction)))
                        .FirstOrDefault();

                if (vColumns == null || vColumns.Count == 0)
                {
                    if (whichGropsUse.ContainsKey(sfuse)) whichGropsUse[sfuse] = 0;
                    else whichGropsUse.Add(sfuse, 0);
                }
                else if (whichGropsUse.ContainsKey(sfuse)) whichGropsUse[sfuse] = vColumns.FullStrain(restriction);
                else whichGropsUse.Add(sfuse, vColumns.FullStrain(restriction));


                var otherSfType =
                    AvailableSfTypes.Where(
                        sf => !SfListType_Local.Contains(sf) && sf != sfuse)
                        .ToArray();
                if (vColumns != null)
                    foreach (var sfuseOther in otherSfType)
                    {
                        var commonValue = vColumns.GetCStrain(SfData[sfuseOther], restriction);
                        var deltaValue = nagr.ItemType == ais7PcNType.AClass
                            ? vColumns.GetDStrain(SfData[sfuse], SfData[sfuseOther], Sign, restriction)
                            : 0;
                        var plusValue = commonValue + deltaValue;

                        if (whichGropsUse.ContainsKey(sfuseOther))
                            whichGropsUse[sfuseOther] = plusValue;
                        else whichGropsUse.Add(sfuseOther, plusValue);
                    }

                CurrentNagrType = nagr.ItemType;
                if (IsClassCalculateFlag)
                {
                    b2 = GetStressCoefficient(whichGropsUse, true);
                    B2.Add(b2);
                }
                else
                {
                    b = CalculateCaseCValue(whichGropsUse, restriction != ais7PassTypeEnum.WoPedestian);
                    B.Add(b);
                }
            }
            

            #endregion

            if (!isLocalUsed)
            {
                CurrentNagrType = nagr.ItemType;

                if (IsClassCalculateFlag)
                    B2.Add(GetStressCoefficient(whichGropsUse, true));
                else
                    B.Add(CalculateCaseCValue(whichGropsUse, restriction != ais7PassTypeEnum.WoPedestian));
            }

            var passtype = new ais7PassType(this, nagr, snip, direction, restriction);
            if (IsClassCalculateFlag)
                passtype.PassValueMovingLoad = B2.Min();
            else
                passtype.PassValue = B.Min();

            return passtype;
        }


        bool IsClassCalculateFlag = false;
        
        public override cpClassData Class(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            IsClassCalculateFlag = true;
            try
            {
                var passtype = Execute(ais7PassTypeEnum.NoLimit, nagr, snip);
                var nagClass = passtype.PassValueMovingLoad*nagr.Class;
                return new cpClassData() {Class = nagClass < 999 ? nagClass : 999};
            }
            finally
            {
                IsClassCalculateFlag = false;
            }
        }

        public override double NagruzkaForce(ais7Nagruzka nagr, ais7PcSnip snip)
        {
            return nagr.Class/Class(nagr, snip).Class;
        }

        #region Методы

        protected double Get_zetta()
        {
            if (
                cpSubType >= CpSubType.Snip_I_Otvorot_Sqr &&
                cpSubType <= CpSubType.Snip_IV_Otvorot_Sqr
                )
            {
                if (σx_min > 0.001 && σx_max > 0.001) return 1 - σx_min/σx_max;
                return 0.6;
            }

            return !TallaRel.Extensions.IsZero(σx_max) ? 1 - σx_min/σx_max : 0;
        }


        /// <summary>
        /// m = 1.(для клеефанерных конструкций на основе бакелизированной фанеры 
        /// — по таблице 7.20)
        /// </summary>
        /// <returns></returns>
        protected double Get_m()
        {
            return mVal == ais7Ortho_mValue.m085 ? 0.85 : 1;
        }

        /// <summary>
        /// возможное смещение края листа или стенки обшивки из своей плоскости
        /// ξ не принимается ≤ 0,3
        /// </summary>
        /// <returns></returns>
        protected double Get_ε(double ξ_value)
        {
            return X_factor.Get_ε(Get_μ(), ξ_value);
        }

        /// <summary>
        /// Коэффициент зависимости вогнутости от условных гибкостей и KΨ
        /// </summary>
        /// <returns></returns>
        protected double Get_χ_X7()
        {
            return X_factor.Get_χ7(Get_μ(), Get_γ());
        }

        /// <summary>
        /// Коэффициент зависимости прогиба от условной гибкости и вида соединения
        /// </summary>
        /// <returns></returns>
        protected double Get_χ_X9()
        {
            return X_factor.Get_χ9(Get_μ(), Get_γ(), RibJoin);
        }

        /// <summary>
        /// Здесь b1 должно быть соразмерно с h1
        /// </summary>
        /// <returns></returns>
        protected double Get_z()
        {
            return X_factor.Get_z(Get_μ());
        }

        protected double Get_Stress_cr(double stress_cr_ef)
        {
            return X_factor.Get_σ_cr(steelClass, stress_cr_ef, E, Get_m());
        }

        /// <summary>
        /// ω1 — коэффициент, вычисляемый по формуле 7.4 в зависимости от величины α
        /// </summary>
        /// <returns></returns>
        protected double Get_ω1()
        {
            return X_factor.Get_ω1(Get_zetta());
        }

        #endregion
    }
}
