using TallaRel;
using TorvoTra;
using TorvoTra.CheckPoint;
using TorvoTra.PsModels;
using TorvoTra.SfData;
using AisIssoEnum;
using System;
using System.Collections.Generic;

namespace AisGenCore
{
    /// <summary>
    /// Информация о создании расчетной точки (параметры, которые AisPcGenerator'у будут переданы для генерации и
    /// в которой сохранится результат работы - расчетная точка)
    /// </summary>
    [Serializable()]
    public class ais7CheckPointGen
    {
        /// <summary>
        /// Тип расчетной точки
        /// </summary>
        public ais7EnumCpTypePs Type { get; set; }

        /// <summary>
        /// Номер сечения главной балки 
        /// </summary>
        public int BeamNumber { get; set; }

        /// <summary>
        /// Порядковый номер в оборке главной балки или индекс массива, относящийся к объектам (Оборка, Массив) коллекции 
        /// </summary>
        public int GirderNumber { get; set; }

        /// <summary>
        /// Положение точки вдоль пролетного строения (в долях, 0..1)
        /// </summary>
        public double RelativePosition { get; set; }

        /// <summary>
        /// Положение точки вдоль пролетного строения (в долях)
        /// Расстояние до центра тяжести над поперечной балкой для опор
        /// </summary>
        public double RelativePositionCross { get; set; }

        /// <summary>
        /// Коэффициент умножения размеров ортотропной плиты на задаваемый
        /// </summary>
        public double MultiplyKoef { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="type">Тип расчетной точки</param>
        /// <param name="beamNumber">Номер сечения главной балки </param>
        /// <param name="relativePosition">Расстояние до ближайшей поперечины стенки </param>
        public ais7CheckPointGen(ais7EnumCpTypePs type, int beamNumber, double relativePosition)
        {
            this.Type = type;
            this.BeamNumber = beamNumber;
            this.RelativePosition = relativePosition;
            this.MultiplyKoef = 1;
        }

        public static double DefLocation(ais7EnumCpTypePs cpType, ais7BeamSxema sxema)
        {
            switch (cpType)
            {
                case ais7EnumCpTypePs.ConsLocation:
                    return sxema.Lrps / 2.0;

                case ais7EnumCpTypePs.SectionBySxema:
                    if (Math.Abs(sxema.Obliquity) < 10)
                    {
                        if (sxema is ais7GbBeamSxema gbSxema) return gbSxema.MaxBeamHeight;
                        else return 0.0;
                    }

                    return 0.0;
            }

            return 0.0;
        }
    }

    [Serializable()]
    public class ais7CheckPointList : List<ais7CheckPointGen>
    {
        public void UpdateLocation(double Lp)
        {
            // Учитываем положение точек вдоль пролетного строения
            foreach (var item in this)
            {
                item.RelativePosition /= Lp;
            }
        }
    }

    // Вспомогательные переходные классы, для формирования структуры CheckPoint'a
    public class ais7PassConditionData
    {
        // Параметры, которые AisPcGenerator'у будут переданы для генерации и
        // в которой сохранится результат работы (c минимальной инфо, табл. расчетных точек)
        public int PositionIndex { get; set; }

        // Исходные данные для генерации
        public string ElemName { get; set; }
        public ais7EnumCpTypePs CpTypePs { get; set; }
        public bool Symmetric { get; set; }
        public double lambda { get; set; } = 0;

        // Внутр. усилия
        public aisVector3D[] surfaceData;

        // Конструктор для условия сопротивления
        public ais7PassConditionData(ais7EnumCpTypePs cpTypePs)
        {
            this.CpTypePs = cpTypePs;
            switch (cpTypePs)
            {
                case ais7EnumCpTypePs.OrthoPlatePoint:
                case ais7EnumCpTypePs.SteelOrthoPlatePoint:
                    {
                        this.surfaceData = new aisVector3D[0];
                        break;
                    }
                default:
                    this.surfaceData = new aisVector3D[0];
                    break;
            }
        }

        // Переходной конструктор до переделки TorvoTra (см. comment <= 02.04.2020)
        public ais7PassConditionData(TorvoTra.CheckPoint.ais7CheckPoint source, aisPsBase psData)
        {
            this.CheckPoint = source;
            this.CheckPoint.CIsso = psData.CIsso;
            this.CheckPoint.Nps = psData.NPs;
            this.CheckPoint.DateAdd = DateTime.Now;
            this.CheckPoint.TypeNK = ais7EnumS_TYPNK.NKGenerator;
        }


        // В старой версии  - структура расчетной таблицы (см. comment <= 02.04.2020)
        public TorvoTra.CheckPoint.ais7CheckPoint CheckPoint { get; protected set; }

        // Дублирующие свойства (дз вызовы лишних свойств, для первого круга поставки)
        public Int16 Nps => this.CheckPoint.Nps;
        public ais7EnumS_TYPNK TypeNK => this.CheckPoint.TypeNK;
        public Int16 Nnk => this.CheckPoint.Nnk;
        public CpSubType CpType => this.CheckPoint.CpTypeId;
        public string Relem => this.CheckPoint.Relem;
        public bool Mirror => this.CheckPoint.Mirror;
        public double LeftObLocation => this.CheckPoint.LeftObLocation;
        public double Lambda => this.CheckPoint.Lambda;

        public ais7EnumSRnnm CRnnm { get => CheckPoint.CRnnm; set { CheckPoint.CRnnm = value; } }



        // Конвертировать из записи в расчетной таблице в лист сечения
        public void Convert(aisPsBase psBase)
        {
            if (this.CheckPoint != null) return;

            if (this.CpTypePs == ais7EnumCpTypePs.OrthoPlatePoint ||
                this.CpTypePs == ais7EnumCpTypePs.SteelOrthoPlatePoint)
            {
                var checkPoint = new ais7CheckPoint_Plate2();
                CheckPoint = checkPoint;
                // 'cpVid' используется в 'TorvoTra.CheckPoint.ais7CheckPoint_BendMoment' + 'ais7CheckPoint_Plate2',
                // 'CpTypeId' в 'CLS_RNNMG_V8_.CheckPoint_S_Query.UpdataFromTable'
                checkPoint.CanBypass = true;
                checkPoint.SourceCalculateData = psBase.PsSxema;
                checkPoint.cpVid = this.CpTypePs;
                checkPoint.SetSurface(this.surfaceData, ais7SfUse.FromFP1);

                CheckPoint.Lambda = psBase.PsSxema.Lrps;
            }
            else
            {
                var bmPoint = new ais7CheckPoint_BendMoment();
                CheckPoint = bmPoint;
                bmPoint.SourceCalculateData = psBase.PsSxema;
                bmPoint.cpVid = this.CpTypePs;
                bmPoint.SetSurface(this.surfaceData, ais7SfUse.FromFP1);

                CheckPoint.Lambda = psBase.PsSxema.Lrps;
            }

            CheckPoint.CIsso = psBase.CIsso;
            CheckPoint.Nps = psBase.NPs;
            CheckPoint.Relem = this.ElemName;
            CheckPoint.Mirror = psBase.Symmetric;
            CheckPoint.LeftObLocation = psBase.PsSxema.dX;

            // 'DateAdd' - даже не используется
            CheckPoint.DateAdd = DateTime.Now;
            // В процессе расчетной генерации всегда этот тип генератора
            CheckPoint.TypeNK = ais7EnumS_TYPNK.NKGenerator;

            CheckPoint.CpTypeId = (this.CpTypePs == ais7EnumCpTypePs.OrthoPlatePoint ||
                this.CpTypePs == ais7EnumCpTypePs.SteelOrthoPlatePoint)
                ? CpSubType.OrthoPlate : CpSubType.BendMoment;
        }
    }
}
