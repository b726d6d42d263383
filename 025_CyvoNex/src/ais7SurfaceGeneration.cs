/*
 * Builds a beam-grillage finite element model of a bridge span, solves it through the femCore base
 * class and turns influence surfaces at chosen check points into check data. The constructor used
 * picks one of three paths: an orthotropic steel deck path (GetPassConditionDataOrthoPlate, then
 * GeneralWorkOrthoPlate, Calculate and GetPassConditionDataListOrthoPlate); a beam-span path
 * (GetPassConditionData, then GeneralWorkExtendedProps, Calculate and GetPassConditionDataList);
 * and a simplified path whose surfaces are computed analytically in the constructor and handed
 * back as pcdList. The model-building steps share the inherited Nodes, Beams and Sections
 * collections and tell element kinds apart only by substrings of section names, so a name set in
 * one step steers the filters of later steps. Check-point lookups fill BeamResults and
 * NodeResults, which the result builders read after Calculate has run on the finished model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FEMCoreLib;
using TallaRel;
using TorvoTra;
using AisGenCore;
using TorvoTra.CheckPoint;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using TorvoTra.PsModels.Olds;
using TorvoTra.SlData;
using AisIssoEnum;
using FEMCommon;
using TorvoTra.SfData;
namespace CyvoNex
{
    /// <summary>
    /// Алгоритм построения поверхностей влияния
    /// </summary>
    [Serializable]
    public partial class ais7SurfaceGeneration : femCore
    {
        /// <summary>
        /// Состояния зависимости угла девиации в различных положениях
        /// </summary>
        enum ObliquityLogicType
        {
            /// <summary>
            /// Тривиальная
            /// </summary>
            NoObliquity,
            /// <summary>
            /// Косина мала для проверки сечений
            /// </summary>
            ObliquityPlate,
            /// <summary>
            /// Пролет короткий. Косины существенны
            /// </summary>
            OrthogonalPlate,
            /// <summary>
            /// Сложная перпендикулярная
            /// </summary>
            CombineLogic
        }                
        /// <summary>
        /// Информация о проходящих сечениях
        /// </summary>
        [Serializable]
        class BeamResult : CustomResult
        {
            /// <summary>
            /// Position along the chosen element at which the force is read. The values used here
            /// are 0 (the Node1 end), 1 (the Node2 end) or, for plate checks, the fraction koefD
            /// computed in FillCheckPoints. The value is passed unchanged to
            /// AddSurfaceOrderStrength and DriveWayBeamStrength.
            /// </summary>
            public double LocaionX { get; set; }
            /// <summary>
            /// First element of Beams, or null when the list is empty. The orthotropic path works
            /// only with this single element, while plate checks in FillCheckPoints replace Beams
            /// with several elements whose results GetPassConditionDataList averages.
            /// </summary>
            public FEMCoreLib.femBeam Beam
            {
                get
                {
                    return Beams.FirstOrDefault();
                }
            }                 
            /// <summary>
            /// Elements whose responses are combined for one check. GetPassConditionDataList
            /// divides by Beams.Count() and FillCheckPoints reads the first element's Node1 and
            /// Length, so plate checks need at least one element here.
            /// </summary>
            public List<FEMCoreLib.femBeam> Beams { get; set; }
            /// <summary>
            /// "проходит" ли сечение при загружении сх. ОР?
            /// </summary>
            public bool SxFlag = true;
            /// <summary>
            /// Constructor for the beam-span path. It starts Beams with the single element bm,
            /// which may be null and is replaced afterwards for plate checks. CPType keeps its
            /// default value, so orthotropic lookups never match these results.
            /// </summary>
            public BeamResult(TorvoTra.ais7EnumCpTypePs calcType, int beamNumber, FEMCoreLib.femBeam bm, double locationX){
                Beams = new List<FEMCoreLib.femBeam>();
                Type = calcType;
                BeamNumber = beamNumber;
                Beams.Add (bm);
                LocaionX = locationX;
            }
            /// <summary>
            /// Constructor for the orthotropic path. It records the orthotropic check kind instead
            /// of Type and BeamNumber, which keep their default values. bm is null when
            /// FillCheckPointsOrthoplate found no matching element, and the result is stored
            /// anyway.
            /// </summary>
            public BeamResult(AisGenCore.ais7CheckPointGenOrthoPlateType cpType, FEMCoreLib.femBeam bm, double locationX){
                Beams = new List<FEMCoreLib.femBeam>();
                CPType = cpType;
                LocaionX = locationX;
                Beams.Add(bm);
            }
        }
        /// <summary>
        /// Информация о для которых с реакциями
        /// </summary>
        [Serializable]
        class NodeResult : CustomResult
        {
            /// <summary>
            /// Node whose vertical displacement (orthotropic path) or vertical reaction RZ
            /// (beam-span path) is turned into a surface.
            /// </summary>
            public FEMCoreLib.femNode Node;
            /// <summary>
            /// получить информацию о для которых с реакциями для СБПШ (плита)
            /// </summary>
            public NodeResult(TorvoTra.ais7EnumCpTypePs calcType, int beamNumber, FEMCoreLib.femNode nd)
            {
                Type = calcType;               
                BeamNumber = beamNumber;
                Node = nd;
            }
            /// <summary>
            /// получить информацию о для которых с реакциями для ортотропной плиты
            /// </summary>
            public NodeResult(AisGenCore.ais7CheckPointGenOrthoPlateType cpType, FEMCoreLib.femNode nd)
            {                
                CPType = cpType;
                Node = nd;
            }
        }
        /// <summary>
        /// Доп. информация о точке проверки
        /// </summary>
        [Serializable]
        class CustomResult
        {
            /// <summary>
            /// Check kind for the orthotropic path. The beam-span path leaves it at its default
            /// value and uses Type instead. GetPassConditionDataListOrthoPlate finds its results by
            /// comparing this field, together with SxFlag for the shear kinds.
            /// </summary>
            public AisGenCore.ais7CheckPointGenOrthoPlateType CPType;
            /// <summary>
            /// Тип точки
            /// </summary>
            public TorvoTra.ais7EnumCpTypePs Type;            
            /// <summary>
            /// Номер балки к которой относится точка
            /// </summary>
            public int BeamNumber;
            /// <summary>
            /// Расположение в пролетном строении (расстояние от опоры)
            /// </summary>
            public double YPosition { get; set; }
            /// <summary>
            /// строковое значение Type
            /// </summary>
            public string CheckTypeStr
            {
                get
                {
                    // Only the four girder and plate force kinds get a caption. Every other Type
                    // falls through to "неизвестно", including MomentA and ForcePz, which the
                    // simplified constructor accepts.
                    switch (Type)
                    {
                        case ais7EnumCpTypePs.MomentB: 
                            return "по изгибающим моментам";
                        case ais7EnumCpTypePs.ForceQ: 
                            return "по поперечной силе";
                        case ais7EnumCpTypePs.GbPlateMomentX: 
                            return "по изгибающим моментам в плите";
                        case ais7EnumCpTypePs.GbPlateForceQx: 
                            return "по поперечной силе в плите";
                    }
                    return "неизвестно";
                }
            }
            /// <summary>
            /// Suffix appended to the element name in GetPassConditionDataList. It stays empty
            /// except for plate checks, where FillCheckPoints stores a text that describes the
            /// position across the plate.
            /// </summary>
            public string PlatePosition = "";
        }

        /// <summary>
        /// Параметры разбиения консолей плиты
        /// </summary>
        struct ConsoleSettings
        {
            /// <summary>
            /// Number of equal steps into which CreateBeam cuts one plate cantilever across its
            /// width. FillCore_GenerateBeams sets it to 4.
            /// </summary>
            public int ConsoleDivideCount;
            /// <summary>
            /// Start Y offsets (added to cY) of the longitudinal strips. yy2i holds the matching
            /// end offsets and is read with the same index, so both lists must have the same
            /// length.
            /// </summary>
            public List<double> yy1i;
            public List<double> yy2i;
        }


        /// <summary>
        /// Orthotropic deck parameters. Only the orthotropic constructor sets this field, and every
        /// orthotropic method reads it. GetOrthoPlateBeamSection throws when it is null.
        /// </summary>
        TorvoTra.PsModels.ais7OrthoPlate oPlate = null;
        /// <summary>
        /// Check kinds for the orthotropic path. FillCheckPointsOrthoplate and
        /// GetPassConditionDataListOrthoPlate both walk this list, and the second finds each kind's
        /// result by CPType rather than by position.
        /// </summary>
        List<AisGenCore.ais7CheckPointGenOrthoPlateType> ChecksOP;
        /// <summary>
        /// Design code that GetNagruzka uses to choose the two load models for the orthotropic
        /// stress and deflection checks.
        /// </summary>
        AisIssoEnum.ais7EnumSRnnm Norms;
        /// <summary>
        /// Selects the path. Each constructor sets it, and GetPassConditionData,
        /// GetPassConditionDataOrthoPlate, Lp and B branch on it.
        /// </summary>
        public AisGenCore.ais7ConstrType ConstrType;
        /// <summary>
        /// General span data for the orthotropic and simplified paths. The beam-span constructor
        /// leaves it null, and the members used on that path read PS instead.
        /// </summary>
        TorvoTra.PsModels.ais7GeneralBeamSxema PSData;
        /// <summary>
        /// Used only in the orthotropic model geometry: the strip width l_p − nu·L_MB and the right
        /// end xBB + B + nu of the cross beams. GetBeamSection and the other section helpers
        /// declare a local nu = 0.2 that hides this field.
        /// </summary>
        const double nu = 0.2;
        /// <summary>
        /// Check points for the beam-span and simplified paths. IsPlate looks only at its first
        /// element, and GetPassConditionData temporarily replaces its contents with one check at a
        /// time.
        /// </summary>
        AisGenCore.ais7CheckPointList Checks;
        /// <summary>
        /// Beam-span structure. It is null on the other paths, so members that read it, such as
        /// BettaDegrees, StGbPS and the FillCore_ methods, apply only to the beam-span path.
        /// </summary>
        TorvoTra.PsModels.ais7BeamSxema PS;
        /// <summary>
        /// When true, FillCoreExtendedProps does not add the LocalYOnly hinges for the two
        /// dowel-type cross unions.
        /// </summary>
        bool isRigidDowels;
        /// <summary>
        /// Progress callback. A false return from it is turned into a CancelException, which both
        /// public entry points catch and turn into a null result.
        /// </summary>
        femCore.SolveStepPercentDelegate Progress;
        /// <summary>
        /// Result list. The simplified constructor fills it directly, FillCoreOrthoPlate resets it,
        /// and GetPassConditionDataList replaces it on every call. For AxialBeam,
        /// GetPassConditionData returns it unchanged.
        /// </summary>
        ais7PassConditionDataList pcdList;

        /// <summary>
        /// Получить исходные данные для расчета напряжений в ортотроп. плите
        /// </summary>
        public System.Collections.Generic.IEnumerable<TorvoTra.CheckPoint.ais7CheckPoint_OrthoPlate> GetPassConditionDataOrthoPlate()
        {
            // A CancelException raised by any progress check below ends the whole call with null
            // instead of propagating.
            try {
                switch (ConstrType) {
                    // Only the orthotropic constructor sets this value. For any other ConstrType
                    // the method returns null without building anything.
                    case ais7ConstrType.OrthoPlateV:

                        GeneralWorkOrthoPlate();

                        // The callback is attached to the static solver event so that solver steps
                        // are reported during Calculate. FreeProgressDelegate detaches it by
                        // clearing the event.
                        femCore.solveStepPercentEvent += Progress;

                        if (Progress != null)
                            Progress(0);

                        // Calculate must run after GeneralWorkOrthoPlate has built the model and
                        // registered the drive-way nodes and any surface orders, and before the
                        // surfaces are read.
                        Calculate();
                        return GetPassConditionDataListOrthoPlate();
                }
                return null;
            } catch (CancelException) {
                return null;
            }
        }
         

        /// <summary>
        /// Основной метод. Построить расчетную схему и базу данных, выполнить проверки, точки проверки,
        /// вычислиь критерии комбинаторного расчета
        /// </summary>
        public void GeneralWorkOrthoPlate()
        {
            // Elements are built first because FillCheckPointsOrthoplate finds its elements by
            // section name and exact node coordinates in the unskewed model.
            FillCoreOrthoPlate();
            FillCheckPointsOrthoplate();
            // Nodes are then sheared along Y by X·tan(obliquity). For example, a node at X = 2
            // with an obliquity of 0.1 rad moves up by about 0.2. The stored results keep pointing
            // at the same element and node objects, so only their coordinates change.
            foreach (var nd in Nodes)
                nd.Y += nd.X * Math.Tan(PSData.ObliquityRadian);
            // Every node becomes a vertical drive-way point. In the Litvin branch of
            // GetSurfByBeamResult and GetSurfByNodeResult, the surfaces are sampled at these same
            // nodes.
            foreach (var nd in Nodes)
                AddDriveWayNode(nd, femDirection.dirZ);
        } 
         
        /// <summary>
        /// Список проходящих сечений для расчета влияния
        /// </summary>
        List<BeamResult> BeamResults = new List<BeamResult>();
        /// <summary>
        /// Список расчитываемых узлов для расчета влияния
        /// </summary>
        List<NodeResult> NodeResults = new List<NodeResult>();

        /// <summary>
        /// Number of transverse plate strips along the span in FillCore_GeneratePlates. The
        /// beam-span constructor replaces it when PartitionNumber is greater than 1.
        /// </summary>
        int SurfaceZCount = 10;
        /// <summary>
        /// Transverse X positions of the girders, copied from the structure.
        /// GeneralWorkExtendedProps shifts them so that the first girder sits at X = 0. Many
        /// methods index this array by beam number minus one.
        /// </summary>
        double[] PSBeamPos= new double[0];
        /// <summary>
        /// Shear-check mode. With 1, shear is read at the end of an existing girder element.
        /// FillCoreExtendedProps sets 2 when it inserts a 0.01-long element before a shear section,
        /// and FillCheckPoints then looks for that element by its length.
        /// </summary>
        int QLogic = 1;
        /// <summary>
        /// Half-width of the window around a plate check section. FillCheckPoints collects the
        /// elements within it whose results are averaged.
        /// </summary>
        public double PlateAverageDist = 0.5;

        /// <summary>
        /// Конструктор для создания поверхностей для ортотропной плиты
        /// </summary>
        public ais7SurfaceGeneration(TorvoTra.PsModels.ais7GeneralPSDataOrthoplate generalPSData, TorvoTra.PsModels.ais7OrthoPlate orthoPlate, AisIssoEnum.ais7EnumSRnnm cRnnm, List<AisGenCore.ais7CheckPointGenOrthoPlateType> checkPoints, femCore.SolveStepPercentDelegate ProgressFunction = null)
        {
            // The solver's degrees of freedom are set before anything is added to the model.
            femOptions.FreedomDegrees = femFreedom.Ais7Case;
            ConstrType = ais7ConstrType.OrthoPlateV;
            oPlate = orthoPlate;
            PSData = generalPSData;
            Norms = cRnnm;
            ChecksOP = checkPoints;
            // With null check points or span data the constructor returns early, before the
            // progress callback and the validation are set up.
            if (checkPoints == null)
                return;
            if (PSData == null)
                return;
            Progress = ProgressFunction;
            // Model building is given the 0–50 progress range. GetPassConditionDataListOrthoPlate
            // reports its own progress from 50 to 100.
            SetProgressInfo(0, 50);
            ValidateInitialDataOrthoPlate();
        }
         
        void ValidateInitialDataOrthoPlate()
        {
            // A full width under 0.0001 stops generation with an exception before any model is
            // built.
            if(PSData.B < 0.0001)
                throw new Exception("Полная ширина пролетного строения должна быть больше нуля. Продолжение генерации поверхностей невозможно.");
        }
        /// <summary>
        /// Добавить продольные ребра с шагом step между x1 и x2
        /// </summary>
        void AddSL(double x1, double x2, double step, double y1, double y2, femSection SLSection)
        {
            // The sign of the step follows the direction from x1 to x2, so ribs can be laid toward
            // either side. x1 itself gets no rib, and x2 gets one only if the running sum reaches
            // it without passing it. For example, x1 = 0, x2 = 1 and step = 0.3 add ribs near 0.3,
            // 0.6 and 0.9.
            double dx = x2 > x1 ? step : -step;
            bool proceed = true;
            double x = x1;
            while (proceed)
            {
                x += dx;
                if (dx > 0 && x > x2)
                    proceed = false;
                if (dx < 0 && x < x2)
                    proceed = false;
                if (proceed)
                {
                    // Each rib is one element along Y from y1 to y2 at a fixed X, with unsupported
                    // nodes at both ends.
                    femNode nd1 = AddNode(x, y1, 0, femSupport.WithoutSupport, false);
                    femNode nd2 = AddNode(x, y2, 0, femSupport.WithoutSupport, false);
                    AddBeam(nd1, nd2, SLSection, 0);
                }
            }
        }
        /// <summary>
        /// Заполнить информацию о точках проверки для ортотропной плиты
        /// </summary>
        void FillCheckPointsOrthoplate()
        {
            // midX is the middle of the first bay between the girder lines X = 0 and X = b. cY3
            // and cY25 are the rows 3·l_p and 2.5·l_p along the five-panel model. For example, l_p
            // = 4 gives 12 and 10.
            double midX = PSData.b / 2;
            double cY3 = 3 * oPlate.l_p;
            double cY25 = 2.5 * oPlate.l_p;
            foreach (var cp in ChecksOP)
            {
                switch (cp)
                {
                    case ais7CheckPointGenOrthoPlateType.GODSKvrsmP:
                    case ais7CheckPointGenOrthoPlateType.GODQedm:
                    case ais7CheckPointGenOrthoPlateType.GODMedm:
                    case ais7CheckPointGenOrthoPlateType.GODMrm:
                    case ais7CheckPointGenOrthoPlateType.GODMszrm:
                        {
                            // Picks the rib element whose Node2 lies on the 3·l_p row and that
                            // starts below it, nearest in X to the bay middle. The search for
                            // Node2.Y at 3·l_p depends on the ribs, which AddSL adds as single Y =
                            // 0…5·l_p elements, having been split where the cross beams cross
                            // them.
                            femBeam ribBeam = Beams.Where(bm => bm.Section.Name.Contains("Продольное ребро") && (bm.Node2.Y - cY3).IsZero() && bm.Node1.Y < cY3)
                                .OrderBy(bm => Math.Abs(bm.Node1.X - midX)).FirstOrDefault();
                            BeamResults.Add(new BeamResult(cp, ribBeam, 1));
                        }
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODMR:
                    case ais7CheckPointGenOrthoPlateType.GODQszrk:
                    case ais7CheckPointGenOrthoPlateType.GODMrk:
                    case ais7CheckPointGenOrthoPlateType.GODQszrm:
                        {
                            // Same search, but for the rib element ending at 2.5·l_p. A node row
                            // exists there because FillCoreOrthoPlate places deck strips at l_p/6
                            // steps after row k = 2, and the third of them lies at 2·l_p +
                            // 3·l_p/6.
                            femBeam ribBeam = Beams.Where(bm => bm.Section.Name.Contains("Продольное ребро") && (bm.Node2.Y - cY25).IsZero() && bm.Node1.Y < cY25)
                                .OrderBy(bm => Math.Abs(bm.Node1.X - midX)).FirstOrDefault();
                            BeamResults.Add(new BeamResult(cp, ribBeam, 1));
                        }
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODMvr:
                    case ais7CheckPointGenOrthoPlateType.GODMvrp:
                        {
                            // Cross-beam piece on the 3·l_p row whose Node2 is nearest the bay
                            // middle. It is read at Node2 (LocaionX 1).
                            femBeam crossBeam = Beams.Where(bm => bm.Section.Name.Contains("Поперечная балка") && (bm.Node1.Y - cY3).IsZero() && (bm.Node2.Y - cY3).IsZero())
                                .OrderBy(bm => Math.Abs(bm.Node2.X - midX)).FirstOrDefault();
                            BeamResults.Add(new BeamResult(cp, crossBeam, 1));
                        }
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODSATvrsm:
                    case ais7CheckPointGenOrthoPlateType.GODMedk:
                    case ais7CheckPointGenOrthoPlateType.GODMszrk:
                        {
                            // Cross-beam piece on the 3·l_p row whose Node1 is nearest the first
                            // girder line X = 0. It is read at Node1 (LocaionX 0).
                            femBeam crossBeam = Beams.Where(bm => bm.Section.Name.Contains("Поперечная балка") && (bm.Node1.Y - cY3).IsZero() && (bm.Node2.Y - cY3).IsZero())
                                .OrderBy(bm => Math.Abs(bm.Node1.X - 0)).FirstOrDefault();
                            BeamResults.Add(new BeamResult(cp, crossBeam, 0));
                        }
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODQedk:
                        {
                            // First rib to the right of X = 0, that is the one with the smallest
                            // positive Node1.X, among the rib elements ending at 3·l_p.
                            femBeam ribBeam = Beams.Where(bm => bm.Section.Name.Contains("Продольное ребро") && (bm.Node2.Y - cY3).IsZero() && bm.Node1.Y < cY3 && bm.Node1.X > 0)
                                .OrderBy(bm => bm.Node1.X).FirstOrDefault();
                            BeamResults.Add(new BeamResult(cp, ribBeam, 1));
                        }
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODKvrsm:
                        {
                            // Node on the 2.5·l_p row nearest the bay middle. Its vertical
                            // displacement feeds the deflection check, so an empty row throws
                            // instead of storing a null node.
                            femNode node = Nodes.Where(nd => (nd.Y - cY25).IsZero())
                                .OrderBy(nd => Math.Abs(nd.X - midX)).FirstOrDefault();
                            if (node != null)
                                NodeResults.Add(new NodeResult(cp, node));
                            else
                                throw new Exception("Нет узлов для вычисления прогиба в расчете общей устойчивости");
                        }
                        break;
                }
                // These three shear kinds also need a transverse element (cross beam or deck
                // strip). It is stored with SxFlag = false so that
                // GetPassConditionDataListOrthoPlate can tell it apart from the main result of the
                // same kind.
                if (cp == ais7CheckPointGenOrthoPlateType.GODQszrk || cp == ais7CheckPointGenOrthoPlateType.GODQedm || cp == ais7CheckPointGenOrthoPlateType.GODQedk)
                {
                    double nearestX = midX;
                    double nearestY = cY3;
                    if (cp == ais7CheckPointGenOrthoPlateType.GODQszrk)
                        nearestY = cY25;
                    if (cp == ais7CheckPointGenOrthoPlateType.GODQedk)
                        nearestX = 0;
                    // Candidates are sorted by the distance of their Node1 row from nearestY. The
                    // Y of the closest row, cYY, then limits the choice to elements on exactly
                    // that row.
                    var plateBeams = Beams.Where(bm => bm.Section.Name.Contains("Поперечная балка") || bm.Section.Name.Contains("Лист настила"))
                        .OrderBy(bm => Math.Abs(bm.Node1.Y - nearestY));
                    // When no transverse element exists at all, no second result is stored for
                    // this kind.
                    if (plateBeams.Count() > 0)
                    {
                        double cYY = plateBeams.FirstOrDefault().Node1.Y;
                        femBeam plateBeam;
                        double locX = 1;
                        // For GODQedk, the element nearest X = 0 is read at its Node1 end (locX
                        // 0). The other two kinds take the element whose Node2 is nearest nearestX
                        // and read it at Node2 (locX 1).
                        if (cp == ais7CheckPointGenOrthoPlateType.GODQedk)
                        {
                            plateBeam = plateBeams.Where(bm => (bm.Node1.Y - cYY).IsZero())
                                .OrderBy(bm => Math.Abs(bm.Node1.X - nearestX)).FirstOrDefault();
                            locX = 0;
                        }
                        else
                        {
                            plateBeam = plateBeams.Where(bm => (bm.Node1.Y - cYY).IsZero())
                                .OrderBy(bm => Math.Abs(bm.Node2.X - nearestX)).FirstOrDefault();
                        }
                        BeamResults.Add(new BeamResult(cp, plateBeam, locX) { SxFlag = false });
                    }
                }
            }
            // The Savin method needs a surface order registered for every stored element and node
            // before Calculate runs. In the Litvin branch the values are later obtained from
            // drive-way results, so no order is registered.
            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Savin)
            {
                foreach (BeamResult br in BeamResults)
                    AddSurfaceOrderStrength(br.Beam, br.LocaionX, femStrengthType.dirMy);
                foreach (NodeResult nr in NodeResults)
                    AddSurfaceOrderDisplacement(nr.Node, femDisplacementType.dirDZ);
            }
        }
        /// <summary>
        /// Сформировать базу данных для ортотропной плиты
        /// </summary>
        void FillCoreOrthoPlate()
        { 
            // pcdList is reset, so a rebuilt orthotropic model does not carry over data from an
            // earlier build.
            pcdList = new ais7PassConditionDataList();

            double plateNu = 0.3205128205128205; 
            double E = oPlate.E / 9.81 * 100; 

            aisSection mBeamSection = new aisSection();
            aisSection mBeamSectionSl = new aisSection();
            aisSection mBeamSectionSt = new aisSection();

            // Создать сечение для неразрезной балки 
            mBeamSection.Add(new ais7Rectangle(new aisVector2D(-PSData.tb / 2.0, 0), 0, PSData.tb, PSData.hb));
            // The flange rectangle is added only when its area hf1·tf1 exceeds 0.0001. A girder
            // without a flange keeps a single web rectangle.
            if (PSData.hf1 * PSData.tf1 > 0.0001)
                mBeamSection.Add(new ais7Rectangle(new aisVector2D(-PSData.hf1 / 2.0, -PSData.tf1), 0, PSData.hf1, PSData.tf1));

            // Torsion constant of the girder: 0.36 times the sum of t³·h over web and flange. For
            // example, tb = 0.02, hb = 1 and no flange give 0.36·8e-6 = 2.88e-6.
            double beamR = 0.36 * (Math.Pow(PSData.tb, 3) * PSData.hb + Math.Pow(PSData.tf1, 3) * PSData.hf1);        

            // Girder section. Later filters find girder elements by the substring "Балка" in this
            // name.
            femSection beamSection = AddSection(E, plateNu, mBeamSection.A, beamR, mBeamSection.Ix, mBeamSection.Iy, false); beamSection.Nu = plateNu; 
            beamSection.Name = "Балка"; 
             
            // Создаем отдельную балку с расчетной шириной l_p = L_MB + ν*a'
            ais7CheckPoint_OrthoPlate cp_2 = new ais7CheckPoint_OrthoPlate(CpSubType.OrthoPlateMS);
            cp_2.FillDataByOrtoPlate(oPlate);
            mBeamSectionSl = cp_2.GetCrossSection_S();

            // The name "Поперечная балка" is what FillCheckPointsOrthoplate and the trimming loop
            // below search for. Ytop and Ybot are used later to turn moment surfaces into
            // stresses.
            femSection tBeamSectionSl = AddSection(E, plateNu, mBeamSectionSl.A, cp_2.GetIt_s(), mBeamSectionSl.Ix, mBeamSectionSl.Iy, false);
            tBeamSectionSl.Name = "Поперечная балка";
            tBeamSectionSl.Ytop = mBeamSectionSl.Ytop;
            tBeamSectionSl.Ybot = mBeamSectionSl.Ybot; 

            // Создаем отдельную плиту 
            double nJs = oPlate.l_p - nu * oPlate.L_MB;
            int n1 = 6;
            nJs /= (double)(n1 - 1);
            femSection PlateSection = GetPlateSection(E, nJs, oPlate.t_deck);
            PlateSection.Name = "Лист настила";
            PlateSection.Nu = plateNu;
            PlateSection.E = E;
            PlateSection.Ytop = 0.5 * oPlate.t_deck;
            PlateSection.Ybot = 0.5 * oPlate.t_deck;
            PlateSection.Width = nJs;
            PlateSection.Height = oPlate.t_deck;

            int n2 = 2;
            // Division binds before subtraction, so with n2 = 2 the divisor is 1 and nJk equals
            // l_p − nu·L_MB. With the numbers above that is 3.6.
            double nJk = oPlate.l_p - nu * oPlate.L_MB / (n2-1);
            femSection PlateSectionEnd = GetPlateSection(E, nJk, oPlate.t_deck);
            PlateSectionEnd.Name = "Лист настила";
            PlateSectionEnd.Nu = plateNu;
            PlateSectionEnd.E = E;
            PlateSectionEnd.Ytop = 0.5 * oPlate.t_deck;
            PlateSectionEnd.Ybot = 0.5 * oPlate.t_deck;
            PlateSectionEnd.Width = nJk;
            PlateSectionEnd.Height = oPlate.t_deck;

            // Создать сечения для продольных ребер
            mBeamSectionSt = cp_2.GetCrossSection_SL();

            // Создаем стержень                        
            // плита + sl
            femSection oBeamSection = AddSection(E, plateNu, mBeamSectionSt.A, cp_2.GetIt_sl(), mBeamSectionSt.Ix, mBeamSectionSt.Iy, false);
            oBeamSection.Name = "Продольное ребро";
            oBeamSection.Ytop = mBeamSectionSt.Ytop;
            oBeamSection.Ybot = mBeamSectionSt.Ybot;


            // ВОТ ЗДЕСЬ ДОБАВЛЕНИЕ УЗЛОВ!!!!!!!!!
            femOptions.BeamSet.CrossNodes = true;
            femOptions.BeamSet.CrossBeams = true;
            femOptions.BeamSet.CrossTolerance = 0.02;

            // Five panels of length l_p per girder line, so each girder runs from Y = 0 to 5·l_p.
            // The girder lines sit at X = i·b.
            for (int ij = 0; ij < 5; ij++)
            {
                for (int i = 0; i < PSData.BeamCount; i++)
                { 
                    double xtmp = i * PSData.b;
                    double ytmp = ij * oPlate.l_p;

                    femSupport bdsupp1 = new femSupport();
                    bdsupp1.Add(femDirection.dirZ); 
                    femSupport bdsupp2 = new femSupport();
                    bdsupp2.Add(femDirection.dirZ); 

                    if (i == 0)
                    {
                        bdsupp1.Add(femDirection.dirX);
                        bdsupp2.Add(femDirection.dirX); 
                        if (ij == 0)
                        {
                            bdsupp1 = femSupport.RigidFixing;
                        }
                        if (ij == 4)
                        {
                            bdsupp2.Add(femDirection.dirRx);
                            bdsupp2.Add(femDirection.dirRy);
                            bdsupp2.Add(femDirection.dirRz);
                        }
                    }
                    else
                    {
                        if (ij == 0 )
                        {
                                bdsupp1 = femSupport.RotationsFixing;
                                bdsupp1.Add(femDirection.dirY); 
                                bdsupp1.Add(femDirection.dirZ);                               
                        }
                        if (ij == 4)
                        {
                            bdsupp2 = femSupport.RotationsFixing;
                            bdsupp2.Add(femDirection.dirZ);
                        }
                    }
                     
                    femNode nod1 = AddNode(xtmp, ytmp, 0, bdsupp1, false);
                    femNode nod2 = AddNode(xtmp, ytmp + oPlate.l_p, 0, bdsupp2, false);
                    AddBeam(nod1, nod2, beamSection, 0);
                }
            }
             
            // Ribs are laid at spacing a_r. They go outward over cantilever K1 from the first
            // girder, outward over K2 from the last, and toward the next girder from all others.
            // Each rib spans Y = 0 to 5·l_p. A cantilever or bay not wider than a_r gets no rib.
            for (int i = 0; i < PSData.BeamCount; i++)
            {                
                double x1 = i * PSData.b;
                double x2 = (i + 1) * PSData.b;
                double xB = 0;
                double yB = xB + 5 * oPlate.l_p;
                if (i == 0)
                {
                    if (PSData.K1 > oPlate.a_r)
                        AddSL(x1, x1 - PSData.K1, oPlate.a_r, xB, yB, oBeamSection);
                }
                if (i == PSData.BeamCount - 1)
                {
                    if (PSData.K2 > oPlate.a_r)
                        AddSL(x1, x1 + PSData.K2, oPlate.a_r, xB, yB, oBeamSection);
                }
                else
                {
                    if ((x2 - x1) > oPlate.a_r)
                    {
                        AddSL(x1, x2, oPlate.a_r, xB, yB, oBeamSection);
                    }
                }
            }
            // Six transverse rows at Y = k·l_p (k = 0…5). Each is a cross beam from −K1 − 0.1 to
            // that point plus B + nu, which is wider than the deck and is trimmed later. Rows 1 to
            // 3 are followed by five deck strips at l_p/6 steps, rows 0 and 4 by one strip at
            // l_p/2, and row 5 by none.
            for (int k = 0; k < 6; k++)
            {
                double xBB = -PSData.K1 - 0.1;
                double xBBB = xBB + PSData.B + nu;
                double yBB = k * oPlate.l_p;
                femNode ressNoB1 = AddNode(xBB, yBB, 0, femSupport.WithoutSupport, false);
                femNode ressNoB2 = AddNode(xBBB, yBB, 0, femSupport.WithoutSupport, false);
                AddBeam(ressNoB1, ressNoB2, tBeamSectionSl, 0);
                if (k > 0 && k < 4)
                {
                    // Strips are skipped when the deck section has practically no area. In that
                    // case the model instead divides girders and ribs at the 0.25 fractions below.
                    if(PlateSection.F > 1e-8)
                    for (int l = 1; l < n1; l++)
                    {
                        yBB += oPlate.l_p/(n1);
                        ressNoB1 = AddNode(xBB, yBB, 0, femSupport.WithoutSupport, false);
                        ressNoB2 = AddNode(xBBB, yBB, 0, femSupport.WithoutSupport, false);
                        AddBeam(ressNoB1, ressNoB2, PlateSection, 0);
                    }
                }
                if (k == 0 || k == 4)
                {
                    if(PlateSectionEnd.F > 1e-8)
                    for (int l = 1; l < n2; l++)
                    {
                        yBB += oPlate.l_p / n2;
                        ressNoB1 = AddNode(xBB, yBB, 0, femSupport.WithoutSupport, false);
                        ressNoB2 = AddNode(xBBB, yBB, 0, femSupport.WithoutSupport, false);
                        AddBeam(ressNoB1, ressNoB2, PlateSectionEnd, 0);
                    }
                }                    
            }
             
            // The loop walks Beams from the end, because the list changes while elements are
            // divided. Only girder ("Балка") and rib elements are divided.
            if(PlateSection.F < 1e-8)
            { 
                for (int i = Beams.Count - 1; i >= 0; i--)
                {
                    femBeam bm = Beams[i];
                    if (bm.Section.Name.Contains("Продольное ребро") || bm.Section.Name.Contains("Балка"))
                        DivideBeam(bm, new double[] { 0.25, 0.25, 0.25 });
                }
            }
            // Transverse elements whose midpoint lies left of −K1 or right of B − K1 are removed,
            // which cuts the cross beams and strips back to the deck width. For example, K1 = 1
            // and B = 10 keep midpoints between −1 and 9.
            for (int i = Beams.Count - 1; i >= 0; i--)
            {
                femBeam bm = Beams[i];
                if (bm.Section.Name.Contains("Поперечная балка") || bm.Section.Name.Contains("Лист настила"))
                {
                    if(bm.Node1.X * 0.5 + bm.Node2.X * 0.5 < -PSData.K1 || bm.Node1.X * 0.5 + bm.Node2.X * 0.5 > PSData.B- PSData.K1)
                        Beams.Remove(bm);
                }
            }


            // Nodes left without elements by the removals are deleted before Sorting.
            DeleteFreeNodes();
            Sorting();
        }
        /// <summary>
        /// Получить список поверхностей для результата расчета (у балки)
        /// </summary>
        List<aisVector3D> GetSurfByBeamResult(BeamResult beamResult)
        {
            List<aisVector3D> surfPts = new List<aisVector3D>();            
            // Litvin branch: for every node, the moment My at LocaionX along the element under the
            // drive-way load at that node, giving one point (X, Y, My) per node. Savin branch: the
            // surface registered for the element. For any other method the list stays empty.
            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Litvin) {                
                for (int j = 0; j < Nodes.Count; j++)
                {
                    femNode nd = Nodes[j];

                    femStrengthVector strength = DriveWayBeamStrength(beamResult.Beam, beamResult.LocaionX, nd);
                    var value = strength.My;
                    surfPts.Add(new aisVector3D(nd.X, nd.Y, value));
                }
            }
            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Savin)
            {               
                // Takes the first strength order registered for this element. Such an order exists
                // only if the Savin method was already selected when FillCheckPointsOrthoplate
                // ran.
                var surf = SurfaceOrders.Where(or => or is SurfaceOrderOfStrength && (or as SurfaceOrderOfStrength).Beam == beamResult.Beam).FirstOrDefault();
                femPoint[] pts = GetSurface(surf);
                foreach (var pt in pts)
                    surfPts.Add(new aisVector3D(pt.X, pt.Y, pt.Z));
            }
            return surfPts;
        }

        /// <summary>
        /// Получить список поверхностей для результата расчета (у узла)
        /// </summary>
        List<aisVector3D> GetSurfByNodeResult(NodeResult nodeResult)
        {
            // Same two branches as GetSurfByBeamResult, but the value is the vertical displacement
            // DZ of the result node under the drive-way load placed at each node in turn.
            List<aisVector3D> surfPts = new List<aisVector3D>();

            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Litvin)
            {
                var nr = nodeResult;                
                for (int j = 0; j < Nodes.Count; j++)
                {
                    femNode nd = Nodes[j];
                    femDispVector disp = DriveWayNodeDisplacements(nr.Node, nd);
                    surfPts.Add(new aisVector3D(nd.X, nd.Y, disp.DZ));
                }
            }
            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Savin)
            {
                var surf = SurfaceOrders.Where(or => or is SurfaceOrderOfDisplacement && (or as SurfaceOrderOfDisplacement).Node == nodeResult.Node).FirstOrDefault();
                femPoint[] pts = GetSurface(surf);
                foreach (var pt in pts)
                    surfPts.Add(new aisVector3D(pt.X, pt.Y, pt.Z));                
            }
            return surfPts;
        }

        /// <summary>
        /// Получить Тип точки проверки по значению вида проверки ортотропной плиты
        /// </summary>
        TorvoTra.CpSubType GetCpSubTypeOrthoPlate(AisGenCore.ais7CheckPointGenOrthoPlateType cp)
        {
            // Maps each orthotropic check kind to the CpSubType of its check object. Several kinds
            // share a subtype, and a kind not listed throws ArgumentException.
            switch (cp) { 
                case ais7CheckPointGenOrthoPlateType.GODSKvrsmP:
                    return CpSubType.OrthoPlateM;
                case ais7CheckPointGenOrthoPlateType.GODMR:
                    return CpSubType.OrthoPlateMR;
                case ais7CheckPointGenOrthoPlateType.GODMvr:
                case ais7CheckPointGenOrthoPlateType.GODSATvrsm:
                    return CpSubType.OrthoPlateMg;
                case ais7CheckPointGenOrthoPlateType.GODQszrk:
                case ais7CheckPointGenOrthoPlateType.GODQedm:
                case ais7CheckPointGenOrthoPlateType.GODQedk:
                    return CpSubType.OrthoPlateQ;
                case ais7CheckPointGenOrthoPlateType.GODMedm:
                case ais7CheckPointGenOrthoPlateType.GODMedk:
                    return CpSubType.OrthoPlateLTryb;
                case ais7CheckPointGenOrthoPlateType.GODMrm:
                case ais7CheckPointGenOrthoPlateType.GODMrk:
                case ais7CheckPointGenOrthoPlateType.GODMszrm:
                case ais7CheckPointGenOrthoPlateType.GODMszrk:
                case ais7CheckPointGenOrthoPlateType.GODMvrp:
                    return CpSubType.OrthoPlateMS;
                case ais7CheckPointGenOrthoPlateType.GODQszrm:
                    return CpSubType.OrthoPlateSigma;
                case ais7CheckPointGenOrthoPlateType.GODKvrsm:
                    return CpSubType.OrthoPlateMsv;
            }
            throw new ArgumentException("Невозможно получить тип точки проверки по значению вида проверки ортотропной плиты");
        }

        /// <summary>
        /// Базовая симметричная "полуплоскость", задающаяя контур поверхности нагружения
        /// </summary>
        List<aisVector3D> GetSimpleSurfMHalfSpace(){

            // Six points over the full width B and span Lp: zero along both supports (Y = 0 and Y
            // = Lp) and a ridge at mid-span of height Lp/(4·BeamCount). This is the ordinate
            // L·x·(1−x) at x = 0.5 shared among the girders. For example, Lp = 20 and BeamCount =
            // 4 give 1.25. Each call returns new points, which callers then rescale.
            List<aisVector3D> pts = new List<aisVector3D>();
            pts.Add(new aisVector3D(0,0,0));
            pts.Add(new aisVector3D(B, 0, 0));
            pts.Add(new aisVector3D(0, Lp, 0));
            pts.Add(new aisVector3D(B, Lp, 0));
            pts.Add(new aisVector3D(0, Lp/2, Lp/4/PSData.BeamCount ));
            pts.Add(new aisVector3D(B, Lp/2, Lp/4/PSData.BeamCount));
            return pts;            
        }        
        /// <summary>
        /// Получить сечение для балки
        /// </summary>
        aisSection GetOrthoPlateBeamSection(){
            // Builds one girder with its share of deck and ribs for the half-space surface. It
            // combines a web below the deck, a bottom flange, a deck plate from −sbx to b/2, and
            // copies of the rib section shifted to each rib position inside that width.
            if(oPlate == null)
                throw new Exception("Не заданы параметры ортотропной плиты");
            
            // Создать сечение для неразрезной балки 
            aisSection mBeamSection = new aisSection();
            mBeamSection.Add(new ais7Rectangle(new aisVector2D(0, -PSData.hb ), 0, PSData.tb, PSData.hb-0.0)); 
            mBeamSection.Add(new ais7Rectangle(new aisVector2D(-PSData.hf1 / 2.0, -PSData.hb - PSData.tf1 ), 0, PSData.hf1, PSData.tf1));           

            // Left width of the deck share: the smallest of K1, K2 and half the girder spacing.
            // The right share is always b/2. For example, K1 = 1.5, K2 = 2 and b = 2.4 give sbx =
            // 1.2 and a deck width of 2.4.
            double sbx = Math.Min(PSData.K1, PSData.K2);
            sbx = Math.Min(sbx, PSData.b / 2);
            double sbx2 = PSData.b / 2;

            // перекрытие
            mBeamSection.Add(new ais7Rectangle(new aisVector2D(-sbx, 0), 0, sbx + sbx2, oPlate.t_deck));
            
            // поперечная балка
            aisSection mBeamSectionLs = new aisSection();
            ais7CheckPoint_OrthoPlate cp_2 = new ais7CheckPoint_OrthoPlate(CpSubType.OrthoPlateMS);
            cp_2.FillDataByOrtoPlate(oPlate);
            mBeamSectionLs = cp_2.GetCrossSection_SL();            
            // Rib copies go to −a_r, −2·a_r, … while they stay more than half a spacing inside
            // −sbx, then to a_r, 2·a_r, … while below b/2 − a_r/2. The part at index 0 of the rib
            // section is not copied. For example, a_r = 0.6, sbx = 1.2 and b = 2.4 place one copy
            // at −0.6 and one at 0.6.
            double ls = -oPlate.a_r;
            while (ls > -sbx + oPlate.a_r / 2.0) {
                for (int i = 0; i < mBeamSectionLs.Count(); i++){
                    if (mBeamSectionLs[i] != null && i > 0){
                        aisShape shape = new aisShape(mBeamSectionLs[i].Region);
                        shape.Region.Translate(ls, 0);
                        mBeamSection.Add(shape);
                    }
                }
                ls = ls - oPlate.a_r;
            }
            ls = oPlate.a_r;
            while (ls < PSData.b / 2 - oPlate.a_r / 2.0){
                for (int i = 0; i < mBeamSectionLs.Count(); i++){
                    if (mBeamSectionLs[i] != null && i > 0){
                        aisShape shape = new aisShape(mBeamSectionLs[i].Region);
                        shape.Region.Translate(ls, 0);
                        mBeamSection.Add(shape);
                    }
                }
                ls = ls + oPlate.a_r;
            }
             
            return mBeamSection;
        }
        /// <summary>
        /// Получить нагрузки для расчета ортотропной плиты
        /// </summary>        
        void GetNagruzka(out TorvoTra.ais7Nagruzka nagr1, out TorvoTra.ais7Nagruzka nagr2){
            // Both loads start from the pair 20 and 40. Each listed design code replaces one or
            // both, so codes not listed keep both values, and cases that set only nagr1 keep nagr2
            // at 40. The values are passed to ais7Nagruzka.Create as given.
            nagr1 = ais7Nagruzka.Create(20);
            nagr2 = ais7Nagruzka.Create(40);

            switch (Norms){
                case ais7EnumSRnnm.VNTP20_81: case ais7EnumSRnnm.VNTP3_57: case ais7EnumSRnnm.AC_5:
                    nagr1 = ais7Nagruzka.Create(30); 
                    nagr2 = ais7Nagruzka.Create(50); 
                    break;
                case ais7EnumSRnnm.VNTPSRP: 
                    nagr1 = ais7Nagruzka.Create(30); 
                    break;               
                case ais7EnumSRnnm.VNTP301_93: 
                    nagr1 = ais7Nagruzka.Create(10); 
                    nagr2 = ais7Nagruzka.Create(130); 
                    break;
                case ais7EnumSRnnm.USSR_56:
                    nagr1 = ais7Nagruzka.Create(120); 
                    break;
                case ais7EnumSRnnm.SNIP_52_91:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(130); 
                    break;
                case ais7EnumSRnnm.SSK_60:
                    nagr1 = ais7Nagruzka.Create(120);
                    nagr2 = ais7Nagruzka.Create(130); 
                    break;
                case ais7EnumSRnnm.BelSNiP1_95:
                    nagr1 = ais7Nagruzka.Create(110);
                    break;
                case ais7EnumSRnnm.Eurocode1_450:
                    nagr1 = ais7Nagruzka.Create(100);
                    nagr2 = ais7Nagruzka.Create(130);
                    break;
                case ais7EnumSRnnm.EurocodeB_450:
                    nagr1 = ais7Nagruzka.Create(100);
                    nagr2 = ais7Nagruzka.Create(140);
                    break;
                case ais7EnumSRnnm.EurocodeDIN1_600:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(130);
                    break;
                case ais7EnumSRnnm.EurocodeDIN1_300:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(140);
                    break;
                case ais7EnumSRnnm.EurocodeDIN1_450:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(150);
                    break;
                case ais7EnumSRnnm.EurocodeDIN1_750:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(160);
                    break;
                case ais7EnumSRnnm.EurocodeDIN2_400:
                    nagr1 = ais7Nagruzka.Create(100);
                    nagr2 = ais7Nagruzka.Create(150);
                    break;
                case ais7EnumSRnnm.EurocodeDIN3_400:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(150);
                    break;
                case ais7EnumSRnnm.EurocodeDIN3_750:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(160);
                    break;
                case ais7EnumSRnnm.GermanDB:
                    nagr1 = ais7Nagruzka.Create(90);
                    nagr2 = ais7Nagruzka.Create(140);
                    break;
                case ais7EnumSRnnm.KazNiP_33_04:
                    nagr1 = ais7Nagruzka.Create(60);
                    nagr2 = ais7Nagruzka.Create(10);
                    break;
                case ais7EnumSRnnm.TsNTU_TR:
                    nagr1 = ais7Nagruzka.Create(70);
                    nagr2 = ais7Nagruzka.Create(10);
                    break;
                case ais7EnumSRnnm.USSR_86:
                    nagr1 = ais7Nagruzka.Create(80);
                    nagr2 = ais7Nagruzka.Create(10);
                    break;
            }
        }
        /// <summary>
        /// Сформировать список исходных данных для проверки для ортотропной плиты
        /// </summary>
        System.Collections.Generic.IEnumerable<TorvoTra.CheckPoint.ais7CheckPoint_OrthoPlate> GetPassConditionDataListOrthoPlate()
        {
            List<ais7CheckPoint_OrthoPlate> points = new List<ais7CheckPoint_OrthoPlate>();

            int i = 0;

            // Builds one check object per entry of ChecksOP, in list order. Each gets element
            // geometry, a main surface from the FE model and a half-space or zero surface. Some
            // kinds also get stress bounds, a deflection or a transverse surface.
            foreach (var cp in ChecksOP)
            { 
                var cp_2 = new ais7CheckPoint_OrthoPlate(GetCpSubTypeOrthoPlate(cp)); 

                // Element type, part, panel height h and thickness t are set here for the kinds
                // that need them, before FillDataByOrtoPlate is called on the object.
                if (cp == ais7CheckPointGenOrthoPlateType.GODMedm)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.DiaphramPanel;
                    if (oPlate.ribShape == ais7OrthoLongRibShape.Shape_0)
                        cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Support;
                    else
                        cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Flange;
                    cp_2.h = oPlate.hw_r;
                    cp_2.t = oPlate.tw_r;                    
                }
                if (cp == ais7CheckPointGenOrthoPlateType.GODMedk)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.DiaphramRib;
                    cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Flange;
                    cp_2.h = oPlate.bf_p/2 - oPlate.tw_r/2;
                    cp_2.t = oPlate.tf_p;                                        
                }
                if (cp == ais7CheckPointGenOrthoPlateType.GODMrk|| cp == ais7CheckPointGenOrthoPlateType.GODMrm)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.DiaphramPanel;
                    cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Support;
                    cp_2.h = oPlate.hw_r + oPlate.t_deck / 2 + oPlate.tf_p / 2;
                    cp_2.t = oPlate.tw_r;
                }
                if (cp == ais7CheckPointGenOrthoPlateType.GODMvrp || cp == ais7CheckPointGenOrthoPlateType.GODMszrk)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.DiaphramRib;
                    cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Support;
                    cp_2.h = oPlate.hw_p + oPlate.t_deck / 2 + oPlate.tw_p / 2;
                    cp_2.t = oPlate.tw_p;
                }
                if (cp == ais7CheckPointGenOrthoPlateType.GODQszrm)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.Longitudinal;
                    cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Flange;
                    cp_2.h = oPlate.a_r;
                    // For rib shape Shape_3 the panel width is the larger of a1 and a_r − a1. For
                    // example, a_r = 0.6 and a1 = 0.25 give 0.35.
                    if (oPlate.ribShape == ais7OrthoLongRibShape.Shape_3)
                        cp_2.h = Math.Max(oPlate.a1, oPlate.a_r - oPlate.a1);
                    cp_2.t = oPlate.t_deck;
                }
                if (cp == ais7CheckPointGenOrthoPlateType.GODMszrm)
                {
                    cp_2.plateElementType = ais7CheckPoint_OrthoPlate.OrthoPlateElementType.DiaphramPanel;
                    cp_2.plateElementPart = ais7CheckPoint_OrthoPlate.OrthoPlateElementPart.Flange;
                    cp_2.h = oPlate.bf_r - oPlate.tw_r;
                    cp_2.t = oPlate.tf_r;
                }
                
                cp_2.FillDataByOrtoPlate(oPlate);
                cp_2.Relem = AisSysUtils.aisEnum.GetEnumDescription(cp);
                // The default length is 2·l_p. Four kinds use one panel l_p, and the deflection
                // kind GODKvrsm uses the full span Lrps.
                cp_2.Lambda = 2*oPlate.l_p;
                if (cp == ais7CheckPointGenOrthoPlateType.GODMrk || cp == ais7CheckPointGenOrthoPlateType.GODQszrk || cp == ais7CheckPointGenOrthoPlateType.GODMR || cp == ais7CheckPointGenOrthoPlateType.GODQszrm)
                    cp_2.Lambda = oPlate.l_p;
                if (cp == ais7CheckPointGenOrthoPlateType.GODKvrsm)
                    cp_2.Lambda = PSData.Lrps;
                if (cp == ais7CheckPointGenOrthoPlateType.GODQszrk || cp == ais7CheckPointGenOrthoPlateType.GODQszrm)
                    cp_2.m4Val = ais7CheckPoint_OrthoPlate.m4Value.GetFromLikeElement;
                System.Collections.Generic.List<aisVector3D> surfPts = new List<aisVector3D>(); 
                ais7Surface surface = new ais7Surface(); // главная схема                
                double mlt = 1;
                if (cp != ais7CheckPointGenOrthoPlateType.GODKvrsm)
                {
                    // The main element result (SxFlag true) for this kind. Dividing by Iyy and
                    // then multiplying by a fibre distance turns the moment surface into a stress
                    // surface of the form M·y/I.
                    var bResult = BeamResults.Where(br => br.CPType == cp && br.SxFlag).FirstOrDefault();
                    surfPts = GetSurfByBeamResult(bResult);

                    // делим аппликату на  моментом инерции
                    foreach (var pt in surfPts)
                        pt.Z /= bResult.Beam.Section.Iyy;

                    // By default the bottom-fibre distance Ybot is applied. Six kinds apply −Ytop
                    // instead. In both branches mlt works out to Ybot / (−Ytop), and only the
                    // fibre applied to the surface changes. For example, Ytop = 0.1 and Ybot = 0.3
                    // give mlt = −3.
                    double appY = bResult.Beam.Section.Ybot;
                    mlt = appY / -bResult.Beam.Section.Ytop;
                    if (cp == ais7CheckPointGenOrthoPlateType.GODQszrk || cp == ais7CheckPointGenOrthoPlateType.GODQedm || cp == ais7CheckPointGenOrthoPlateType.GODQedk || cp == ais7CheckPointGenOrthoPlateType.GODMrk || cp == ais7CheckPointGenOrthoPlateType.GODMvrp || cp == ais7CheckPointGenOrthoPlateType.GODQszrm)
                    {
                        appY = -bResult.Beam.Section.Ytop;
                        mlt = bResult.Beam.Section.Ybot / appY;
                    }
                     
                    foreach (var pt in surfPts)
                        pt.Z *= appY;

                    surface.LoadFromPoints(surfPts.ToArray(), true);
                } 

                // The half-space points are scaled by −Ytop / Ix of the girder section from
                // GetOrthoPlateBeamSection, which is again the M·y/I form, here for the top fibre.
                ais7Surface surfaceValertst = new ais7Surface(); // схема полупространства
                List<aisVector3D> surfPtsTest = GetSimpleSurfMHalfSpace();
                var beamSec = GetOrthoPlateBeamSection();

                var maxX = beamSec.Ytop;
                var maxMomentInert = beamSec.Ix;
                foreach (var pt in surfPtsTest){
                    pt.Z *= -maxX;
                    pt.Z /= maxMomentInert;
                } 
                surfaceValertst.LoadFromPoints(surfPtsTest.ToArray(), true);

                // Copy with every ordinate set to zero. GODMR and GODMedk get it in slot
                // Additional1, and GODMvrp, GODMszrk and GODMedk use it in the stress step below
                // in place of the scaled half-space surface.
                ais7Surface surfaceValer2 = new ais7Surface(); // схема полупространства на распределение
                List<aisVector3D> surfPtsTest2 = GetSimpleSurfMHalfSpace();
                foreach (var pt in surfPtsTest2)
                    pt.Z = 0;
                surfaceValer2.LoadFromPoints(surfPtsTest2.ToArray(), true);

                // The FE surface goes to Additional2, or to Additional4 for GODMvr and GODSATvrsm.
                // The half-space or zero surface goes to Additional1. GODKvrsm gets only the
                // half-space surface.
                switch (cp){
                    case ais7CheckPointGenOrthoPlateType.GODSKvrsmP:
                    case ais7CheckPointGenOrthoPlateType.GODMedm:
                    case ais7CheckPointGenOrthoPlateType.GODQszrm:
                        cp_2.SetSurface(surface, TorvoTra.SfData.ais7SfUse.Additional2);
                        cp_2.SetSurface(surfaceValertst, TorvoTra.SfData.ais7SfUse.Additional1);
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODMR:
                    case ais7CheckPointGenOrthoPlateType.GODMedk:
                        cp_2.SetSurface(surface, TorvoTra.SfData.ais7SfUse.Additional2);
                        cp_2.SetSurface(surfaceValer2, TorvoTra.SfData.ais7SfUse.Additional1);
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODMvr:
                    case ais7CheckPointGenOrthoPlateType.GODSATvrsm:
                        cp_2.SetSurface(surface, TorvoTra.SfData.ais7SfUse.Additional4); 
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODQszrk:
                    case ais7CheckPointGenOrthoPlateType.GODQedm:
                    case ais7CheckPointGenOrthoPlateType.GODQedk:
                    case ais7CheckPointGenOrthoPlateType.GODMrm:
                    case ais7CheckPointGenOrthoPlateType.GODMrk:
                    case ais7CheckPointGenOrthoPlateType.GODMszrm:
                    case ais7CheckPointGenOrthoPlateType.GODMszrk:
                    case ais7CheckPointGenOrthoPlateType.GODMvrp:
                        cp_2.SetSurface(surfaceValertst, TorvoTra.SfData.ais7SfUse.Additional1);
                        cp_2.SetSurface(surface, TorvoTra.SfData.ais7SfUse.Additional2);
                        break;
                    case ais7CheckPointGenOrthoPlateType.GODKvrsm:
                        cp_2.SetSurface(surfaceValertst, TorvoTra.SfData.ais7SfUse.Additional1);
                        break;
                }
                // Deflection check: the displacement surface is scaled by 1000/9.81 and loaded
                // with both code loads. The larger absolute maximum divided by 1000 becomes f,
                // from which ϕ0 is then computed.
                if(cp == ais7CheckPointGenOrthoPlateType.GODKvrsm)
                {  
                    var lnd = NodeResults.Where(nr => nr.CPType == cp).FirstOrDefault();
                    surfPts = GetSurfByNodeResult(lnd);  
                    foreach (var pt in surfPts){
                        pt.Z *= 1000;
                        pt.Z /= 9.81;
                    }                   
                    ais7Surface surface3D = new ais7Surface3D();
                    surface3D.LoadFromPoints(surfPts.ToArray(), true);                    
                    ais7Nagruzka nagr1, nagr2;
                    GetNagruzka(out nagr1, out nagr2);
                    ais7CheckPoint_SimpleLoad chk = new ais7CheckPoint_SimpleLoad(surface3D);
                    double max1 = chk.GetMaxValue(nagr1, PSData.C_isso, PSData.n_ps, PSData.Lrps);
                    double max2 = chk.GetMaxValue(nagr2, PSData.C_isso, PSData.n_ps, PSData.Lrps);
                    cp_2.f = Math.Max(Math.Abs(max1), Math.Abs(max2)) / 1000;
                    cp_2.ϕ0 = cp_2.Getϕ0();  
                } 
                // For these eight kinds the first code load runs over two surfaces: max1 from the
                // half-space or zero surface and max2 from the FE surface, with NaN counted as 0.
                // σx_max = −max1 − max2 and σx_min = −max1 − mlt·max2. For example, max1 = 10,
                // max2 = 20 and mlt = 2 give −30 and −50.
                if(cp == ais7CheckPointGenOrthoPlateType.GODMvrp || cp == ais7CheckPointGenOrthoPlateType.GODMszrk || cp == ais7CheckPointGenOrthoPlateType.GODMszrm
                    || cp == ais7CheckPointGenOrthoPlateType.GODMrk || cp == ais7CheckPointGenOrthoPlateType.GODMrm || cp == ais7CheckPointGenOrthoPlateType.GODQszrm
                    || cp == ais7CheckPointGenOrthoPlateType.GODMedk || cp == ais7CheckPointGenOrthoPlateType.GODMedm){
                    ais7Nagruzka nagr1, nagr2;
                    GetNagruzka(out nagr1, out nagr2);
                    ais7Surface surfL;
                    if(cp == ais7CheckPointGenOrthoPlateType.GODMvrp || cp == ais7CheckPointGenOrthoPlateType.GODMszrk || cp == ais7CheckPointGenOrthoPlateType.GODMedk)
                        surfL = surfaceValer2;
                    else
                        surfL = surfaceValertst;
                    ais7CheckPoint_SimpleLoad chk = new ais7CheckPoint_SimpleLoad(surfL);
                    ais7CheckPoint_SimpleLoad chk2 = new ais7CheckPoint_SimpleLoad(surface);
                    double max1 = chk.GetMaxValue(nagr1, PSData.C_isso, PSData.n_ps, PSData.Lrps);
                    if (Double.IsNaN(max1))
                        max1 = 0;
                    double max2 = chk2.GetMaxValue(nagr1, PSData.C_isso, PSData.n_ps, PSData.Lrps);
                    if (Double.IsNaN(max2))
                        max2 = 0;
                    double max22 = mlt * max2;
                    double min1 = -max1 + -max2;
                    double min2 = -max1 + -max22;
                    cp_2.σx_min = min2;
                    cp_2.σx_max = min1;
                    cp_2.α = cp_2.GetAlfa();
                } 
                // The three shear kinds also get the surface of their transverse element (SxFlag
                // false), scaled by Ytop / Iyy, in slot Additional4.
                if(cp == ais7CheckPointGenOrthoPlateType.GODQszrk || cp == ais7CheckPointGenOrthoPlateType.GODQedm || cp == ais7CheckPointGenOrthoPlateType.GODQedk){
                    
                    BeamResult result = BeamResults.Where(br => br.CPType == cp && !br.SxFlag).FirstOrDefault();
                    if (result.Beam != null)
                    {
                        surfPts = GetSurfByBeamResult(result);

                        // делим аппликату на  моментом инерции
                        foreach (var pt in surfPts)
                            pt.Z /= result.Beam.Section.Iyy;

                        var appYt = result.Beam.Section.Ytop;
                        foreach (var pt in surfPts)
                            pt.Z *= appYt;

                        ais7Surface sur1 = new ais7Surface();
                        sur1.LoadFromPoints(surfPts.ToArray(), true);
                        cp_2.SetSurface(sur1, TorvoTra.SfData.ais7SfUse.Additional4);
                    }
                }
                points.Add(cp_2);
                // Progress runs from 50 to 100 across the checks. For example, the check at i = 2
                // of 4 reports 75. A false reply throws CancelException, which
                // GetPassConditionDataOrthoPlate turns into null.
                if (Progress != null){
                    if (!Progress((double)i / ChecksOP.Count * 50 + 50))
                        throw new CancelException("Отмена формирования точек проверки для ортотропной плиты");
                }
                i++;
            }
            return points;
        }

        /// <summary>
        /// Исходная схема пролетного строения
        /// </summary>
        ais7StGbBeamSxemaPlate StGbPS
        {
            get
            {
                // Null when PS is null or of another type. IsStGbPs tests exactly this.
                return PS is ais7StGbBeamSxemaPlate ? PS as ais7StGbBeamSxemaPlate : null;
            }
        }
        /// <summary>
        /// Задана ли исходная схема типа ais7StGbBeamSxemaPlate?
        /// </summary>
        public bool IsStGbPs
        {
            get
            {
                return StGbPS != null;
            }
        }
        /// <summary>
        /// Вычисляемое значение пролета
        /// </summary>
        double Lp
        {
            get
            {
                // The Beam path reads the structure's span, and every other ConstrType reads the
                // span from PSData.
                return ConstrType == ais7ConstrType.Beam ? PS.Lrps : PSData.Lrps;
            }
        }
        /// <summary>
        /// Угол девиации в радианах (НЕ "ИЗНАЧАЛЬНЫЙ")
        /// </summary>
        double Betta
        {
            get
            {
                // Built from the absolute obliquity in degrees, so it is never negative.
                // BettaInitialRadian keeps the sign instead.
                return BettaDegrees * Math.PI / 180;
            }
        }
        /// <summary>
        /// Получить диапазон косины. В рассчете под 'Косина'  понимается BettaInitial
        /// Значение для плиты всегда равно 0.
        /// </summary>
        double BettaInitialRadian
        {
            get
            {
                // Keeps the sign of PS.Obliquity. FillCoreExtendedProps mirrors the model in Y
                // when this is negative for the two large-skew modes.
                return IsPlate ? 0 : PS.Obliquity * Math.PI / 180;
            }
        }
        /// <summary>
        /// Значение косины в градусах в рассчете под 'Косина'  понимается BettaInitial
        /// Значение для плиты всегда равно 0.
        /// </summary>
        double BettaDegrees
        {
            get
            {
                return IsPlate ? 0 : Math.Abs(PS.Obliquity);
            }
        }       
        /// <summary>
        /// Смещение пролетного строения по оси x (если не 0, то сдвиг)
        /// </summary>
        double DX { get { return PSBeamPos[0]; } }
        /// <summary>
        /// Полная ширина пролетного строения
        /// </summary>
        double B { get { return ConstrType == ais7ConstrType.Beam ? PSBeamPos[PSBeamPos.Length - 1] : PSData.B; } }
        /// <summary>
        /// Эта схема отвечает за расчет плиты?
        /// </summary>
        bool IsPlate {                
            get{
                // Decided from the first check only: a plate moment or plate shear kind there
                // makes the whole scheme a plate scheme. An empty list gives false.
                if (Checks.Count < 1) return false;
                if (Checks[0].Type == ais7EnumCpTypePs.GbPlateMomentX || Checks[0].Type == ais7EnumCpTypePs.GbPlateForceQx)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Состояние девиации для текущей схемы
        /// </summary>
        ObliquityLogicType ObliquityLogic
        {
            get
            {
                // No skew (within 1e-6°) gives NoObliquity, and under 10° gives ObliquityPlate.
                // Otherwise the skew offset across the width, B·tan β, is compared with the span:
                // CombineLogic when it reaches Lp, OrthogonalPlate when it does not. For example,
                // B = 12, β = 30° and Lp = 6 give 6.93, so CombineLogic. Callers rely on the enum
                // order in comparisons such as > ObliquityPlate.
                if (TallaRel.Extensions.IsZero(BettaDegrees, 0.000001))
                    return ObliquityLogicType.NoObliquity;
                if (BettaDegrees < 10)
                    return ObliquityLogicType.ObliquityPlate;
                if (B * Math.Tan(Betta) >= Lp)
                    return ObliquityLogicType.CombineLogic;
                return ObliquityLogicType.OrthogonalPlate;
            }
        }
        /// <summary>
        /// Получить (создать и записать в БД) новое сечение 
        /// </summary>
        femSection GetBeamSection(TorvoTra.PsModels.BeamTypes.ais7Beam beam)
        {
            // The torsion constant comes from beam.Ikr, or from the section's It when Ikr is under
            // 1e-8. E_beam is multiplied by 10, as in the other helpers. Only an unnamed section
            // gets "Балка №n", where n counts every section whose name contains "Балка",
            // plate-beam names included, plus one.
            double nu = 0.2;
            double A = beam.Section.A;
            double It = beam.Ikr;
            if (It < 0.00000001)
                It = beam.Section.It;
            double I1 = beam.Section.Ix;
            double I2 = beam.Section.Iy;
            femSection section = AddSection(beam.E_beam * 10, nu, A, It, I1, I2, false);
            section.Height = beam.Height();
            section.Width = beam.FullWidth;
            if (section.Name == null || section.Name == "")
            {
                int ct = Sections.Where(sc => sc.Name.Contains("Балка")).Count();
                section.Name = string.Format("Балка №{0}", ct + 1);
            }
            return section;
        }

        /// <summary>
        /// Girder section cut to the top width b_top: a slab of depth h_plate (plus the overlay
        /// when enabled) over a trapezoidal web narrowing from b_top to b at depth h. The area is
        /// h_plate·b_top + (b + b_top)/2·(h − h_plate). For example, b = 0.2, b_top = 0.6, h = 1
        /// and h_plate = 0.2 give 0.12 + 0.32 = 0.44.
        /// </summary>
        femSection GetBeamSectionWithoutConsole(TorvoTra.PsModels.BeamTypes.ais7GbBeam beam)
        {
            double nu = 0.2;
            double b = beam.b; 
            double b_top = beam.Get_b_top();  
            double h = beam.Height();               
            double h_plate = beam.PlateHeight;
            if (PS.HasOverplate && PS.OverplateEnabled)
                h_plate += PS.OverplateWidth;
            
            double A = h_plate * b_top + 0.5 * (b + b_top) * (h - h_plate);
            double It = ais7GbBeam.GetGbPlateIkr(h, 0.5 * (b_top + b));
            
            aisSection ss = new aisSection();
            ss.Add(new ais7Rectangle(new aisVector2D(-b_top / 2, -h_plate), 0, b_top, h_plate));
            
            aisRegion rgn = new aisRegion();
            rgn.AddaisPoint(new aisPoint[]
            {
                new aisPoint((float)-b_top / 2, (float)-h_plate),
                new aisPoint((float)b_top / 2, (float)-h_plate),
                new aisPoint((float)b / 2, (float)-h),
                new aisPoint((float)-b / 2, (float)-h)
            });
            aisShape shape = new aisShape(rgn);
            ss.Add(shape);

            double I1 = ss.Ix;
            double I2 = ss.Iy;
            femSection section = AddSection(beam.E_beam * 10, nu, A, It, I1, I2, false);
            
            section.Height = h;
            section.Width = b_top;

            if (section.Name == null || section.Name == "")
            {
                int ct = Sections.Where(sc => sc.Name.Contains("Балка")).Count();
                section.Name = string.Format("Балка №{0}", ct + 1);
            }
            return section;
        }

        /// <summary>
        /// Same outline, but the slab is only bf/2 wide. The torsion constant adds separate values
        /// for the web part (depth h − h_plate) and for the slab strip. An unnamed section is
        /// called "Балка (половина) №n".
        /// </summary>
        femSection GetBeamSectionCTypeHalf(TorvoTra.PsModels.BeamTypes.ais7GbBeam beam)
        {
            double nu = 0.2;
            double b = beam.b;
            double bf2 = beam.bf / 2;
            double b_top = beam.Get_b_top();
            double h = beam.Height();
            double h_plate = beam.PlateHeight;
            if (PS.HasOverplate && PS.OverplateEnabled)
                h_plate += PS.OverplateWidth;
            
            double A = h_plate * bf2 + 0.5 * (b + b_top) * (h - h_plate);

            double It = ais7GbBeam.GetGbPlateIkr(h - h_plate, 0.5 * (b_top + b));
            It += ais7GbBeam.GetGbPlateIkr(bf2, h_plate);
            aisSection ss = new aisSection();
            ss.Add(new ais7Rectangle(new aisVector2D(-bf2 / 2, -h_plate), 0, bf2, h_plate));

            aisRegion rgn = new aisRegion();
            rgn.AddaisPoint(new aisPoint[]
            {
                new aisPoint((float)-b_top / 2, (float)-h_plate),
                new aisPoint((float)b_top / 2, (float)-h_plate),
                new aisPoint((float)b / 2, (float)-h),
                new aisPoint((float)-b / 2, (float)-h)
            });
            aisShape shape = new aisShape(rgn);
            ss.Add(shape); 

            double I1 = ss.Ix;
            double I2 = ss.Iy;
            femSection section = AddSection(beam.E_beam * 10, nu, A, It, I1, I2, false);
            
            section.Height = h;
            section.Width = b_top;

            if (section.Name == null || section.Name == "")
            {
                int ct = Sections.Where(sc => sc.Name.Contains("Балка")).Count();
                section.Name = string.Format("Балка (половина) №{0}", ct + 1);
            }
            return section;
        }
        

        /// <summary>
        /// Получить (создать и записать в БД) новое сечение для плиты перед балкой
        /// </summary>
        femSection GetBeamPlateSection(TorvoTra.PsModels.BeamTypes.ais7Beam beam, double _width)
        {
            // Rectangle _width wide and PlateHeight deep (plus the overlay when enabled), with I1
            // = a·b³/12 about the horizontal axis. For example, width 0.5 and depth 0.2 give A =
            // 0.1, I1 = 3.33e-4 and I2 = 2.08e-3.
            double nu = 0.2;
            double a = _width;
            double b = beam.PlateHeight;
            if (PS.HasOverplate && PS.OverplateEnabled)
                b += PS.OverplateWidth;
            double A = a * b;
            double R = TorvoTra.PsModels.BeamTypes.ais7Beam.GetRectangleIkr(a, b);
            double I1 = a * Math.Pow(b, 3) / 12;
            double I2 = b * Math.Pow(a, 3) / 12;
            femSection section = AddSection(beam.E_plate * 10, nu, A, R, I1, I2, false);
            // When the returned section already has a non-empty name without "Балка плиты",
            // AddSection is called again with true, and that second section is the one named and
            // returned.
            if (!section.Name.Contains("Балка плиты") && section.Name != "")
            {
                section = AddSection(beam.E_plate * 10, nu, A, R, I1, I2, true);
            }
                     
            
            section.Height = b;
            section.Width = a;
            if (section.Name == null || section.Name == "")
            {
                int ct = Sections.Where(sc => sc.Name.Contains("Балка плиты")).Count();
                section.Name = string.Format("Балка плиты №{0}", ct + 1);
            }
            return section;
        }

        /// <summary>
        /// Получить (создать и записать в БД) новое сечение для плиты
        /// </summary>
        femSection GetPlateSection(double Eb, double PlateWidth, double PlateHeight)
        {
            // PS is null on the orthotropic path, so there the overlay is never added.
            if (PS != null)
            {
                if(PS.HasOverplate && PS.OverplateEnabled)
                    PlateHeight += PS.OverplateWidth;
            }

            double A = PlateWidth * PlateHeight;
            double I1 = PlateWidth * Math.Pow(PlateHeight, 3) / 12;
            double I2 = PlateHeight * Math.Pow(PlateWidth, 3) / 12;
            double R = TorvoTra.PsModels.BeamTypes.ais7Beam.GetRectangleIkr(PlateWidth, PlateHeight);
            // Eb is multiplied by 10 and the second AddSection argument is fixed at 0.2.
            // FillCoreOrthoPlate sets Nu and E on the result afterwards, overwriting these values.
            femSection section = AddSection(Eb * 10, 0.2, A, R, I1, I2, false);
            if (!section.Name.Contains("Плита") && section.Name != "")
            {
                section = AddSection(Eb * 10, 0.2, A, R, I1, I2, true);
            }
            section.Width = PlateWidth;
            section.Height = PlateHeight;

            if (section.Name == null || section.Name == "")
            {
                int ct = Sections.Where(sc => sc.Name.Contains("Плита")).Count();
                section.Name = string.Format("Плита №{0}", ct + 1);
            }
            return section;
        }
        /// <summary>
        /// Получить номера балок перед которыми будут стоять плиты
        /// </summary>
        int[] GetDividingPlateBeams()
        {
            // Collects the 1-based numbers of the girders beside which plate elements are placed:
            // the checked girder, plus the left neighbour when RelativePositionCross < 0.5 and the
            // right one when it is > −0.5, within 1…beam count. For example, girder 3 of 5 at −0.7
            // gives {3, 2}, and at 0.2 it gives {3, 2, 4}.
            List<int> lst = new List<int>();
            var chkPlate = Checks.Where(chk => chk.Type == ais7EnumCpTypePs.GbPlateMomentX ||
               chk.Type == ais7EnumCpTypePs.GbPlateForceQx).Select(chk => chk).ToArray().Distinct();
            foreach(var chk in chkPlate)
            { 
                lst.Add(chk.BeamNumber);
                if (chk.BeamNumber > 1)
                {
                    if (chk.RelativePositionCross < 0.5)
                        lst.Add(chk.BeamNumber - 1);
                }
                if (chk.BeamNumber < PS.Beams.Count){ 
                    if (chk.RelativePositionCross > -0.5)
                        lst.Add(chk.BeamNumber + 1);
                }
            }
            lst.Distinct();
            return lst.ToArray();
        }
        /// <summary>
        /// Получить базу сечений. Пролетное строение: ортогональное, с ортогональной балкой
        /// </summary>
        void FillCore_GenerateBeams(double _alfa = 0)
        {              
            // Adds one girder element per beam from cY to cY + Lp at X = beamPos, where cY =
            // beamPos·tan(_alfa) shears the girder ends. For example, beamPos = 3 and _alfa = 0.2
            // rad give cY ≈ 0.608.
            for (int i = 0; i < PS.Beams.Count; i++)
            {
                TorvoTra.PsModels.BeamTypes.ais7Beam bm = PS.Beams[i];
                double beamPos = PSBeamPos[i];
                
                double cY = beamPos * Math.Tan(_alfa);
                bool IsDivideBeam = false;
                // The array index i is zero-based, hence the i + 1. Girders found here get the
                // half section (SoshBeam girders that are ais7GbBeam) and cantilever strips, but
                // only in plate schemes.
                if (Enumerable.Contains(GetDividingPlateBeams(), i + 1)) { 
                    IsDivideBeam = true;
                }
                bool isHalf = false;
                if (IsDivideBeam && PS.Beams[i].BeamType == TorvoTra.PsModels.BeamTypes.BeamType.SoshBeam){
                    isHalf = true;
                }
                femSection section;
                if (IsPlate && IsDivideBeam)
                {
                    if (isHalf && bm is TorvoTra.PsModels.BeamTypes.ais7GbBeam)
                        section = GetBeamSectionCTypeHalf(bm as ais7GbBeam);
                    else
                        section = GetBeamSection(bm);
                }
                else                
                    section = GetBeamSection(bm);
                

                femSupport supp1, supp2;
                // SoshBeam and StGbBeam girders are restrained in X, Y, Z and Ry at the start and
                // in X, Z and Ry at the end. Other girders are fixed in all displacements at the
                // start and in X and Z at the end.
                if (bm.BeamType == TorvoTra.PsModels.BeamTypes.BeamType.SoshBeam ||
                    bm.BeamType == BeamType.StGbBeam)
                { 
                    supp1 = new femSupport();
                    supp1.Add(femDirection.dirX);
                    supp1.Add(femDirection.dirY);
                    supp1.Add(femDirection.dirZ);
                    supp1.Add(femDirection.dirRy);

                    supp2 = new femSupport();
                    supp2.Add(femDirection.dirX);
                    supp2.Add(femDirection.dirZ);
                    supp2.Add(femDirection.dirRy);
                    femNode nod1 = AddNode(beamPos, cY, 0, supp1, false);
                    femNode nod2 = AddNode(beamPos, cY + Lp, 0, supp2, false);
                    AddBeam(nod1, nod2, section, 0);
                }
                else
                {
                    supp1 = femSupport.DisplacementsFixing;
                    supp2 = new femSupport();
                    supp2.Add(femDirection.dirX);
                    supp2.Add(femDirection.dirZ);
                    femNode nod1 = AddNode(beamPos, cY, 0, supp1, false);
                    femNode nod2 = AddNode(beamPos, cY + Lp, 0, supp2, false);
                    AddBeam(nod1, nod2, section, 0);
                }

                // When the steel-concrete scheme has a middle stringer, an extra element is laid
                // halfway between this girder and the next, with the same cY and this girder's E.
                // It is named "… (прогон)" if it has no name yet.
                if(IsStGbPs && StGbPS.IsMiddleBeamExist == ais7NoYes.yes && i < PS.Beams.Count - 1){
                    
                    double sBeamPos = (PSBeamPos[i] + PSBeamPos[i + 1]) / 2;
                    femNode nod1 = AddNode(sBeamPos, cY, 0, false);
                    femNode nod2 = AddNode(sBeamPos, cY + Lp, 0, false);
                    aisShape ss = StGbPS.GetMiddleBeamShape();
                    double SA = ss.A;
                    double It = ss.It;
                    double I1 = ss.Ix;
                    double I2 = ss.Iy;
                    femSection ss1 = AddSection(PS.Beams[i].E_beam * 10, 0.2, SA, It, I1, I2, false);

                    ss1.Height = ss.Height;
                    ss1.Width = ss.Width;

                    if (ss1.Name == null || ss1.Name == "")
                    {
                        int ct = Sections.Where(sc => sc.Name.Contains("прогон")).Count();
                        ss1.Name = string.Format("Балка №{0} (прогон)", ct + 1);
                    }
                    AddBeam(nod1, nod2, ss1, 0);

                }
                

                // In plate schemes the deck beside each dividing girder is modelled by
                // longitudinal strips. On the left they run from the cantilever edge (first
                // girder) or bay midpoint to the flange edge, and on the right from the flange
                // edge to the bay midpoint or cantilever edge. Half of a middle stringer's flange
                // width, bmSecond/2, is kept clear at the bay side.
                if (IsPlate && IsDivideBeam)
                {                    
                    ConsoleSettings setting;
                    setting.ConsoleDivideCount = 4;
                    setting.yy1i = new List<double>();
                    setting.yy2i = new List<double>();
                    setting.yy1i.Add(0);
                    setting.yy2i.Add(Lp);

                    double xx1L, xx2L;
                    double bmWidth = 0;                    
                    double bmSecond = 0; 
                    if (bm is ais7GbBeam)                    
                         bmWidth = (bm as ais7GbBeam).GetBf_GbPlateSection(); 
                    if (IsStGbPs)
                    {
                        if (bm.BeamType == BeamType.GbBeam)
                            bmWidth = (PS as TorvoTra.PsModels.ais7StGbBeamSxemaPlate).bf1;
                        if (bm.BeamType == BeamType.StGbBoxBeam)
                            bmWidth = (PS as TorvoTra.PsModels.ais7StGbBeamSxemaPlate).BoxWidth_top;
                        if (StGbPS.IsMiddleBeamExist == ais7NoYes.yes)
                        {
                            bmSecond = StGbPS.bf1_m;
                        }
                    }
                    xx2L = beamPos - bmWidth / 2;

                    if (i == 0)
                        xx1L = beamPos - PS.LeftArm;
                    else
                        xx1L = beamPos - 0.5 * (PSBeamPos[i] - PSBeamPos[i - 1]) + bmSecond / 2;

                    CreateBeam(xx1L, xx2L, true);
                    

                    xx1L = beamPos + bmWidth / 2;
                    if (i == PS.Beams.Count - 1)
                        xx2L = beamPos + PS.RightArm;
                    else                        
                        xx2L = beamPos + 0.5 * (PSBeamPos[i + 1] - PSBeamPos[i]) - bmSecond/2;

                    CreateBeam(xx1L, xx2L, false);

                    // Создать балки плиты на консоли между x1 и x2
                    void CreateBeam(double x1, double x2, bool leftConsole)
                    {
                        for (int j = 0; j < setting.yy1i.Count; j++)
                        {
                            // Cuts [x1, x2] into ConsoleDivideCount steps. With a middle stringer,
                            // strips go to x1, x1 + step, …, x2. Otherwise they go to step
                            // midpoints, except that the right console's first strip moves to x1
                            // and the left console's last to x2, so a strip sits on the flange
                            // edge. For example, x1 = 0 and x2 = 2 on the left give 0.25, 0.75,
                            // 1.25 and 2.
                            double step = (x2 - x1) / setting.ConsoleDivideCount;
                            double y1 = cY + setting.yy1i[j];
                            double y2 = cY + setting.yy2i[j];
                            if (IsStGbPs && StGbPS.IsMiddleBeamExist == ais7NoYes.yes)
                            {
                                for (int k = 0; k <= setting.ConsoleDivideCount; k++)
                                {
                                    double dx = k * step;
                                    femNode cNod1 = AddNode(x1 + dx, y1, 0, false);
                                    femNode cNod2 = AddNode(x1 + dx, y2, 0, false);
                                    femSection cSection = GetBeamPlateSection(bm, step);
                                    AddBeam(cNod1, cNod2, cSection, 0);
                                }
                            }
                            else
                            {
                                for (int k = 0; k < setting.ConsoleDivideCount; k++)
                                {
                                    double dx = k * step + 0.5 * step;
                                    if (!leftConsole && k == 0)
                                        dx = 0;
                                    if (leftConsole && k == setting.ConsoleDivideCount - 1)
                                        dx = x2 - x1;
                                    femNode cNod1 = AddNode(x1 + dx, y1, 0, false);
                                    femNode cNod2 = AddNode(x1 + dx, y2, 0, false);
                                    femSection cSection = GetBeamPlateSection(bm, step);
                                    AddBeam(cNod1, cNod2, cSection, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Получить базу сечений. Пролетное строение: обычное, с косой балкой. так же плита - широкая сторона ортогональна
        /// </summary>
        void FillCore_GeneratePlates(double _alfa = 0)
        {
            // Y offset of the last girder's start for the building angle _alfa.
            double dX = PSBeamPos[PS.Beams.Count - 1] * Math.Tan(_alfa);

            double leftArm = PS.LeftArm;
            double rightArm = PS.RightArm;
            
            // For OrthogonalPlate and CombineLogic each girder gets two transverse strips. One
            // lies at its start cY from the left edge to the girder (the last girder: to the right
            // edge), and it is left out for the last girder under CombineLogic. The other lies at
            // cY + Lp from the girder (the first girder: from the left edge) to the right edge.
            // Their width is the girder's share of the skew offset to its neighbours.
            if (ObliquityLogic > ObliquityLogicType.ObliquityPlate)
            {
                for (int i = 0; i < PS.Beams.Count; i++)
                {
                    TorvoTra.PsModels.BeamTypes.ais7Beam bm = PS.Beams[i];
                    double beamPos = PSBeamPos[i];

                    double cY = beamPos * Math.Tan(_alfa);
                    double plateX2;
                    plateX2 = beamPos;

                    if (i == PS.Beams.Count - 1)
                        plateX2 = beamPos + rightArm;


                    double plateWidth = double.NaN;
                    if (i == 0)
                        plateWidth = PSBeamPos[i + 1] * Math.Tan(_alfa) / 2;
                    if (i == PS.Beams.Count - 1)
                        plateWidth = (PSBeamPos[i] - PSBeamPos[i - 1]) * Math.Tan(_alfa);
                    if (i > 0 && i < PS.Beams.Count - 1)
                    {
                        plateWidth = (PSBeamPos[i] - PSBeamPos[i - 1]) * Math.Tan(_alfa) / 2;
                        plateWidth += (PSBeamPos[i + 1] - PSBeamPos[i]) * Math.Tan(_alfa) / 2;
                    }

                    femSection tempSection = GetPlateSection(bm.E_plate, plateWidth, bm.PlateHeight);
                    if (ObliquityLogic != ObliquityLogicType.CombineLogic || i != PS.Beams.Count - 1)
                    {
                        femNode plateNod_3_1 = AddNode(-leftArm, cY, 0, false);
                        femNode plateNod_3_2 = AddNode(plateX2, cY, 0, false);
                        AddBeam(plateNod_3_1, plateNod_3_2, tempSection, 0);
                    }

                    //service for two orthogonal beams                    
                    cY += Lp;
                    beamPos = PSBeamPos[i];

                    plateX2 = PSBeamPos[PSBeamPos.Length - 1] + rightArm;
                    if (i == 0)
                        beamPos -= leftArm;

                    femNode plateNod_2_1 = AddNode(beamPos, cY, 0, false);
                    femNode plateNod_2_2 = AddNode(plateX2, cY, 0, false);
                    AddBeam(plateNod_2_1, plateNod_2_2, tempSection, 0);
                }
            }            

            //plate                                
            int sfZCount = SurfaceZCount;
            // Number of span strips: SurfaceZCount, or outside ObliquityPlate the length Lp − dX
            // divided by the step, rounded and made even. For example, Lp = 20, count 10 and dX =
            // 5 give 15/2 = 7.5, and Convert.ToInt32 rounds that to 8, giving a step of 1.875.
            // With no skew dX is 0, so only an odd count changes, such as 7 becoming 8.
            double nStepAlfa = Lp / (double)sfZCount;
            if (ObliquityLogic != ObliquityLogicType.ObliquityPlate) {
                sfZCount = System.Convert.ToInt32(((Lp - dX) / nStepAlfa));
                double db = Math.DivRem(sfZCount, 2, out int db2);
                if (db2 == 1){
                    sfZCount += 1;
                }
                nStepAlfa = (Lp - dX) / ((double)sfZCount);
            }
            TorvoTra.PsModels.BeamTypes.ais7Beam firstBm = PS.Beams[0];            

            // Under CombineLogic the loop below does not run, because its upper bound is −1, so
            // only the per-girder strips above exist.
            if (ObliquityLogic == ObliquityLogicType.CombineLogic)
                sfZCount = -1; 

            for (int i = 0; i <= sfZCount; i++)
            {
                double plateX1 = -leftArm;
                double plateX2 = PSBeamPos[PS.Beams.Count - 1] + rightArm;

                double plateCY1 = double.NaN;
                // OrthogonalPlate skips the two end strips, whose place the per-girder strips
                // take. In the other modes the end strips get half the step width.
                if (ObliquityLogic == ObliquityLogicType.OrthogonalPlate && (i == 0 || i == sfZCount))
                    continue;
                else{ 
                    plateCY1 = dX + i * nStepAlfa;                    
                }

                double pWidth1 = 0;
                if (i == 0 || i == sfZCount)
                    pWidth1 = nStepAlfa / 2;
                else
                    pWidth1 = nStepAlfa;
                // All span strips use the first girder's plate modulus and thickness.
                // FillCore_PlateSectionCorrection later reassigns both the widths and the girder
                // values.
                femSection tempSection = GetPlateSection(firstBm.E_plate, pWidth1, firstBm.PlateHeight); 

                femNode plateNod_1_1 = AddNode(plateX1, plateCY1, 0, false);
                femNode plateNod_1_2 = AddNode(plateX2, plateCY1, 0, false);
                AddBeam(plateNod_1_1, plateNod_1_2, tempSection, 0);
            }
        }
        /// <summary>
        /// Добавить еще тестовое сечение
        /// </summary>
        /// <param name="platePosition"></param>
        void FillCore_AddOnePlate(double platePosition)
        {
            // Adds a narrow transverse strip (width 0.1) across the full deck at Y =
            // platePosition, using the mean plate modulus of all girders, so that a transverse
            // element passes through that section.
            double PlateE = PS.Beams.Average(bm => bm.E_plate);
            femSection tempSection = GetPlateSection(PlateE, 0.1, PS.Beams[0].PlateHeight);
                        

            double plateX1 = -PS.Beams[0].LeftArm;
            double plateX2 = PSBeamPos[PSBeamPos.Length - 1] + PS.Beams[PS.Beams.Count - 1].RightArm;
            double plateNodCY = platePosition;

            femNode plateNod_1_1 = AddNode(plateX1, plateNodCY, 0, false);
            femNode plateNod_1_2 = AddNode(plateX2, plateNodCY, 0, false);
            AddBeam(plateNod_1_1, plateNod_1_2, tempSection, 0);
        }
        /// <summary>
        /// Добавить точки проверки для пк "плита". для ортогональной плиты
        /// </summary>
        void FillCore_GenaratePlatesChecks()
        {            
            // FillCoreExtendedProps calls this method only for skews up to ObliquityPlate. Larger
            // skews throw here.
            if (ObliquityLogic > ObliquityLogicType.ObliquityPlate)
                throw new Exception("Попытка добавить створ в косое пролетное строение с косиной более 10 градусов!");
            
            var lstBeam = Beams.OrderBy(bm => bm.Node1.Y).Where(bem => bem.Section.Name.Contains("Плита")).Select(bem => bem);
            var yUnique = lstBeam.Select(bem => bem.Node1.Y);
            // Distinct Y rows of the current transverse strips in increasing order.
            // DoubleEqualityComparer treats values within 1e-6 as equal.
            double[] yy = yUnique.Distinct(new DoubleEqualityComparer()).ToArray();

            var posUniq = Checks.Select(chp => chp.RelativePosition).Distinct(new DoubleEqualityComparer());

            // A check section that has no strip row of its own is tested against the band around
            // each inner row, a fraction koefNode of the gap on each side. If it falls inside, all
            // nodes in that band move onto the section; otherwise a new strip is added. For
            // example, rows 4, 6, 8 with factor 0.25 give the band 5.5–6.5, so a check at 6.3
            // pulls those nodes to 6.3.
            double koefNode = IsPlate ? 0.5 : 0.25; // расчетное расстояние между створами
            foreach (var pos in posUniq){
                // Relative positions 0 and 0.5 are not handled here, and neither is a section that
                // already has a strip row.
                if (pos.IsZero() || (pos - 0.5).IsZero())
                    continue;

                double valY = pos * Lp;
                var lst = Beams.Where(bem => bem.Section.Name.Contains("Плита") && (valY - bem.Node1.Y).IsZero()).Select(bem => bem);
                if (lst.Count() < 1){
                    bool isAdd = true;
                    for(int i = 1; i < yy.Count() - 1; i++){
                        double minYY = (yy[i] - (yy[i] - yy[i - 1]) * koefNode);
                        double maxYY = (yy[i] + (yy[i + 1] - yy[i]) * koefNode);
                        if (minYY < valY && valY < maxYY){ 
                            isAdd = false;
                            var ndsFind = Nodes.Where(nd => nd.Y > minYY && nd.Y < maxYY);
                            foreach(var nd in ndsFind)
                            {
                                nd.Y = valY;
                            }
                        }
                    }
                    if(isAdd)
                        FillCore_AddOnePlate(valY);
                }
            }                        

            // The rest applies only to plate schemes. Around each check row, up to six extra
            // strips are added toward each neighbouring row, at a spacing clamped to Lp/100…Lp/80.
            // For example, Lp = 20 with rows at 10 and 12 gives 2/6 ≈ 0.33, clamped to 0.25, so
            // strips go to 10.25 through 11.5.
            if (!IsPlate)
                return;

            var lstBeam3 = Beams.OrderBy(bm => bm.Node1.Y).Where(bem => bem.Section.Name.Contains("Плита")).Select(bem => bem);
            var yUnique3 = lstBeam3.Select(bem => bem.Node1.Y);
            double[] yy3 = yUnique3.Distinct(new DoubleEqualityComparer()).ToArray();

            var posUniq3 = Checks.Select(chp => chp.RelativePosition).Distinct(new DoubleEqualityComparer());
             
            foreach (var pos in posUniq3) {
                double valY = pos * Lp; 
                for (int i = 0; i < yy3.Count(); i++)
                {
                    int k = 6;
                    double hh = yy3[i];
                    if ((valY - hh).IsZero())
                    {
                        if (i > 0)
                        {
                            double hh1 = yy3[i - 1];
                            double dx = (hh - hh1) / k;
                            if (dx > Lp / 80)
                            {
                                dx = Lp / 80;
                            }
                            if (dx < (Lp / 100))
                            {
                                dx = Lp / 100;
                            }
                            double hh2 = hh - dx;   
                            int ii = 1;
                            while (hh2 > hh1 && !(ii > k) )
                            {                                
                                FillCore_AddOnePlate(hh2);
                                hh2 -= dx;
                                ii++;
                            }
                        }
                        if (i < yy3.Count() - 1)
                        {
                            double hh2 = yy3[i + 1];
                            double dx = (hh2 - hh) / k;
                            if (dx > Lp / 80)
                            {
                                dx = Lp / 80;
                            }
                            if (dx < (Lp / 100))
                            {
                                dx = Lp / 100;
                            }
                            double hh1 = hh + dx;                             
                            int ii = 1;
                            while (hh1 < hh2 && !(ii > k))
                            {
                                FillCore_AddOnePlate(hh1);
                                hh1 += dx;
                                ii++;
                            }
                        }
                    }
                }
            }  
        }
        /// <summary>
        /// Балки около плиты получают увеличенные интегриальные характеристики на изгиб
        /// </summary>
        void PlateNearBeamsCorrection()
        {
            // Skipped for steel-concrete schemes. For every dividing girder, plate strips with an
            // end on that girder line get a plate section of the girder's full height h and
            // modulus E_beam, keeping their width. FillCoreExtendedProps calls it after
            // FillCore_PlateSectionCorrection, which would otherwise overwrite these sections.
            if (IsStGbPs) return;

            int[] dBeams = GetDividingPlateBeams();
            for (int i = 0; i < dBeams.Count(); i++)
            {
                int bNm = dBeams[i];
                var lst = Beams.Where(bm => bm.Section.Name.Contains("Плита") &&
                   ((bm.Node1.X - PSBeamPos[bNm - 1]).IsZero() || (bm.Node2.X - PSBeamPos[bNm - 1]).IsZero()));
                foreach (var bm in lst)
                {
                   var sc = PS.Beams[bNm - 1];
                    femSection section = GetPlateSection(sc.E_beam, bm.Section.Width, sc.h);
                   bm.Section = section;
                }
            }             
        }

        /// <summary>
        /// Разделить плиты для коррекции сечений
        /// </summary>
        void FillCore_DividePlates()
        {
            // Each plate strip whose midpoint coincides with a bay midpoint is split there. The
            // split is at the middle when the girders are joined. Without a joint it uses the
            // fractions 0.5 − nJoint and 2·nJoint, which leave a 0.02-long piece centred on the
            // midpoint. For example, length 2 gives nJoint = 0.005.
            var lstBeam = Beams.Where(bem => bem.Section.Name.Contains("Плита")).Select(bem => bem);
            int lstBeamCount = lstBeam.Count();
            for (int sCt = lstBeamCount, i = 0; i < sCt; i++)
            {
                femBeam bm = lstBeam.ToList()[i];
                for (int j = 0; j < PSBeamPos.Length - 1; j++)
                {
                    double ptX = 0.5 * (PSBeamPos[j] + PSBeamPos[j + 1]);
                    double bmX = (bm.Node1.X + bm.Node2.X) / 2;
                    if ((bmX - ptX).IsZero())
                    {   
                        if (PS.CrossUnion == ais7CrossUnionType.noneBetweenBothSides || PS.CrossUnion == ais7CrossUnionType.noneOnlyDiapframes)
                        {
                            // CrossTolerance is reduced 10000-fold just for this split and
                            // multiplied back right after, so later steps see the previous value.
                            femOptions.BeamSet.CrossTolerance *= 0.0001;
                            double nJoint = 0.01 / bm.Length;
                            DivideBeam(bm, new double[] { 0.5 - nJoint, 2*nJoint });
                            femOptions.BeamSet.CrossTolerance *= 10000;
                        }
                        else
                            DivideBeam(bm, 0.5);
                    }
                }
            }
        }
        /// <summary>
        /// Исправить информацию для плиты
        /// </summary>
        void FillCore_PlateSectionCorrection()
        {
            // Each strip's width becomes half the gap to the row below plus half the gap to the
            // row above, with one half only at the end rows. For example, rows 0, 2, 5 give widths
            // 1, 2.5 and 1.5. The outer loop repeats this for every girder, so the last girder's
            // E_plate and PlateHeight remain.
            for (int i = 0; i < PS.Beams.Count; i++)
            {
                var lst = Beams.OrderBy(bm => bm.Node1.Y).Where(bem => bem.Section.Name.Contains("Плита")).Select(bem => bem);
                var yUnique = lst.Select(bem => bem.Node1.Y);
                double[] yy = yUnique.Distinct(new DoubleEqualityComparer()).ToArray();

                double cBmnt = 0;
                var bm = PS.Beams[i];
                foreach (femBeam bem in lst)
                {
                    int lt1 = -1;
                    for (int l = 0; l < yy.Count(); l++)
                    {
                        double v2 = yy[l];
                        if ((v2 - bem.Node1.Y).IsZero())
                        {
                            lt1 = l;
                            break;
                        }
                    }
                    if (lt1 > -1)
                    {
                        double n1 = 0;
                        if (lt1 < yy.Count() - 1)
                            n1 = yy[lt1 + 1] - yy[lt1];
                        double n2 = 0;
                        if (lt1 > 0)
                            n2 = yy[lt1] - yy[lt1 - 1];
 
                        cBmnt = n1 / 2 + n2 / 2;

                        femSection section = GetPlateSection(bm.E_plate, cBmnt, bm.PlateHeight); 
                        bem.Section = section;
                    }
                }
            }

            // Необходимо, чтобы не было плит значительно шире, чем определено пролетным строением
            for (int i = 0; i < PS.Beams.Count; i++)
            {
                // Each girder's zone runs from bay midpoint to bay midpoint, with the cantilever
                // edges at the ends, and strips whose midpoint lies in it get that girder's plate
                // values. A midpoint exactly on a zone border matches both zones and keeps the
                // later girder's values.
                double xx1, xx2;
                if (i == 0)
                    xx1 = -PS.LeftArm;
                else
                    xx1 = 0.5 * (PSBeamPos[i - 1] + PSBeamPos[i]);
                if (i == PS.Beams.Count - 1)
                    xx2 = PSBeamPos[i] + PS.RightArm;
                else
                    xx2 = 0.5 * (PSBeamPos[i] + PSBeamPos[i + 1]);

                var lst2 = Beams.Where(bem => bem.Section.Name.Contains("Плита") &&
                0.5 * (bem.Node1.X + bem.Node2.X) >= xx1 && 0.5 * (bem.Node1.X + bem.Node2.X) <= xx2).Select(bem => bem);
                var bm = PS.Beams[i];
                foreach (femBeam bem in lst2)
                {
                    femSection section = GetPlateSection(bm.E_plate, bem.Section.Width, bm.PlateHeight); 
                    bem.Section = section;
                }
            }
        }
        /// <summary>
        /// Исправить информацию для плиты
        /// </summary>
        void FillCore_BeamPlateSectionCorrection()
        {             
            // The same correction across the width for longitudinal plate beams. Each X column
            // gets a width of half the gap to the left column plus half the gap to the right. The
            // girder properties come from the girder whose position is nearest that column.
            var lst = Beams.OrderBy(bm => bm.Node1.X).Where(bem => bem.Section.Name.Contains("Балка плиты")).Select(bem => bem);
            var xUnique = lst.Select(bem => bem.Node1.X);
            double[] posArray = xUnique.Distinct(new DoubleEqualityComparer()).ToArray();

            for (int i = 0; i < posArray.Count(); i++)
            {
                double AA = 0;
                if (i > 0){
                    AA = posArray[i] - posArray[i - 1];
                }
                double BB = 0;
                if (i < posArray.Count() - 1){
                    BB = posArray[i + 1] - posArray[i];
                }

                var bemLst = lst.Where(bm => (bm.Node1.X - posArray[i]).IsZero());
                double xx3 = AA / 2 + BB / 2;
                var pxs = PSBeamPos.ToList();
                var closestDouble = pxs.OrderBy(bp => Math.Abs(bp - posArray[i])).FirstOrDefault();
                int beamIndex = pxs.IndexOf(closestDouble);

                var bm = PS.Beams[beamIndex];

                femSection section = GetBeamPlateSection(bm, xx3);
                foreach (femBeam bem in bemLst)
                {
                    bem.Section = section; 
                }                                 
            }

            // Необходимо, чтобы не было плит значительно шире, чем определено пролетным строением
            for (int i = 0; i < PS.Beams.Count; i++)
            {

                // As in FillCore_PlateSectionCorrection, each girder's zone then reassigns its own
                // girder values, keeping the widths just computed.
                double xx1, xx2;
                if (i == 0)
                    xx1 = -PS.LeftArm;
                else
                    xx1 = 0.5 * (PSBeamPos[i - 1] + PSBeamPos[i]);
                if (i == PS.Beams.Count - 1)
                    xx2 = PSBeamPos[i] + PS.RightArm;
                else
                    xx2 = 0.5 * (PSBeamPos[i] + PSBeamPos[i + 1]);

                var lst2 = Beams.Where(bem => bem.Section.Name.Contains("Балка плиты") &&
                bem.Node1.X >= xx1 && bem.Node1.X <= xx2).Select(bem => bem);
                var bm = PS.Beams[i];
                foreach (femBeam bem in lst2)
                {
                    var section = GetBeamPlateSection(bm, bem.Section.Width); 
                    bem.Section = section;
                }
            }
        }
        /// <summary>
        /// Устанавить шарниры на расчетной схеме нагелей
        /// </summary>
        void FillCore_Dowels()
        {
            // For each bay, plate strips whose midpoint lies between the left girder and the bay
            // midpoint get a LocalYOnly hinge at their end with the larger X, which is the end
            // nearer the bay middle.
            for (int i = 0; i < PSBeamPos.Length - 1; i++)
            {
                double xcc = 0.5 * (PSBeamPos[i] + PSBeamPos[i + 1]);
                var lst = Beams.Where(bm => bm.Section.Name.Contains("Плита") && 
                                      0.5 * (bm.Node1.X + bm.Node2.X) < xcc && 
                                      0.5 * (bm.Node1.X + bm.Node2.X) > PSBeamPos[i])
                               .Select(bm => bm);
                foreach (femBeam bm in lst)
                {
                    if (bm.Node1.X > bm.Node2.X)
                        bm.Hinge1 = femHinge.LocalYOnly;
                    else
                        bm.Hinge2 = femHinge.LocalYOnly;
                }
            }
        }
        /// <summary>
        /// Не соединять поперечные балки!
        /// </summary>
        void FillCore_NoCrossUnion()
        {
            // Strips no longer than 0.03/cos β, which include the 0.02 joint pieces from
            // FillCore_DividePlates, are affected. They either get the near-zero section "Нулевое"
            // or, for diaphragm-only union, are removed. For example, β = 30° gives a limit of
            // about 0.0346.
            var lst = Beams.Where(bem => bem.Section.Name.Contains("Плита") && 
                                  bem.Length <= 0.03/Math.Cos(Betta)).Select(bem => bem);
            int lstCount = lst.Count();
            if (lstCount > 0){

                if(PS.CrossUnion != ais7CrossUnionType.noneOnlyDiapframes) { 
                    // задать "нулевое" значение
                    femSection section = AddSection(0.001, 0.2, 1e-6, 1e-6, 1e-6, 1e-6, true);
                    section.Name = "Нулевое";
                    foreach (femBeam bm in lst)
                        bm.Section = section;
                }
                else{
                    for (int i = lstCount - 1; i >= 0; i--)
                        Beams.Remove(lst.ToList()[i]);
                }
            }
        }
        /// <summary>
        /// Добавить диафрагмы
        /// </summary>
        void FillCore_AddDiaphragms(double HHY)
        {
            // Only for the two diaphragm-based unions: one element per entry of PS.Диафрагмы from
            // (x, pos) to (x2, pos + HHY), so it follows the skew. The ends reach 1e-10 past the
            // outer girders, or out to the cantilevers when the steel-concrete scheme has cross
            // beams. Diaphragm elements whose midpoint is a bay midpoint are then halved.
            double pos = 0;
            
            if (PS.CrossUnion == ais7CrossUnionType.noneOnlyDiapframes || PS.CrossUnion == ais7CrossUnionType.noneOnlyArea)
            {
                double eBt = PS.Beams.Average(bm => bm.E_beam);
                double Aa, Iix, Iiix, lengthA, hA, wA;
                PS.GetDiaphragmParams(out Aa, out Iix, out Iiix, out hA, out lengthA, out wA);
                femSection sect = AddSection(eBt * 10, 0.2, Aa, Iix, Iiix, hA, true);
                sect.Name = "Диафрагма";
                sect.Height = wA;
                sect.Width = lengthA;
                int ct2 = 0;
                double x = -0.0000000001;
                double x2 = PSBeamPos[PSBeamPos.Length - 1] + 0.0000000001;

                if (IsStGbPs && StGbPS.IsCrossBeamExist == ais7NoYes.yes)
                {
                    x -= StGbPS.LeftArm;
                    x2 += StGbPS.RightArm;
                }

                while (ct2 < PS.Диафрагмы.Length)
                {
                    pos = PS.Диафрагмы[ct2];
                    double cnY = pos + HHY;
                    femNode nod1 = AddNode(x, pos, 0, false);
                    femNode nod2 = AddNode(x2, cnY, 0, false);
                    AddBeam(nod1, nod2, sect, 0);
                    ct2++;
                }
                var dps = Beams.Select(bem => bem).Where(bem => bem.Section.Name.Contains("Диафрагма")).Select(bem => bem).ToList();
                int ctD = dps.Select(bem => bem).Count();
                for (int i = 0; i < ctD; i++)
                {
                    femBeam bm = dps[i];
                    for (int j = 0; j < PSBeamPos.Length - 1; j++)
                    {
                        double ptX = 0.5 * (PSBeamPos[j] + PSBeamPos[j + 1]);
                        double bmX = (bm.Node1.X + bm.Node2.X) / 2;
                        if ((bmX - ptX).IsZero())
                        {
                            DivideBeam(bm, 0.5);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// получить набор крайних узлов на опоре
        /// </summary>
        List<femNode> GetSupportDiaphragmNodes(double BeamPosition)
        {
            // Undoes the skew shear (Y − X·tan β) and keeps nodes whose unsheared Y is within
            // 0.001 of BeamPosition. It returns the leftmost and rightmost of them, or an empty
            // list when fewer than two match.
            List<femNode> ndRes = new List<femNode>();
            var nodex = Nodes.Select(nd => new { nd = nd, cY = nd.Y - nd.X * Math.Tan(BettaInitialRadian) })
                   .Where(i => (i.cY - BeamPosition).IsZero(0.001)).OrderBy(i => i.nd.X).Select(i => i.nd);
            if(nodex.Count() > 1){
                ndRes.Add(nodex.FirstOrDefault());
                ndRes.Add(nodex.LastOrDefault());
            }
            return ndRes;
        }
        /// <summary>
        /// Заполнить расч. схему расширенной информацией
        /// </summary>
        void FillCoreExtendedProps()
        {
            // The crossing options are set before the model is cleared and rebuilt.
            // GetPassConditionData may run this whole build once per plate check.
            femOptions.BeamSet.CrossNodes = true;
            femOptions.BeamSet.CrossBeams = true;

            ClearInitialData();
            double alfa = 0;
            // OrthogonalPlate builds the model sheared by β. CombineLogic uses atan(Lp/B), whose
            // tangent makes the last girder start exactly at Y = Lp, because B is the last girder
            // position. For example, Lp = 6 and B = 12 give a tangent of 0.5. Smaller skews are
            // built orthogonal.
            switch (ObliquityLogic){
                case ObliquityLogicType.OrthogonalPlate:
                    alfa = Betta; break;
                case ObliquityLogicType.CombineLogic:
                    alfa = Math.Atan2(Lp, B); break;
                default:
                    alfa = 0; break;
            }
             
            FillCore_GenerateBeams(alfa);
            FillCore_GeneratePlates(alfa);

            // Check rows are fitted into the strip layout only for skews up to ObliquityPlate.
            if (ObliquityLogic <= ObliquityLogicType.ObliquityPlate)
                FillCore_GenaratePlatesChecks();

            // The order matters: plates are split at bay midpoints first, then strip widths and
            // sections are derived from the final geometry, and only after that are the strips
            // beside the girders stiffened.
            FillCore_DividePlates();
            FillCore_PlateSectionCorrection();
            FillCore_BeamPlateSectionCorrection();
            PlateNearBeamsCorrection();

            // Dowel hinges are added only for the two dowel unions, and only when the dowels are
            // not rigid.
            if (PS.CrossUnion == ais7CrossUnionType.rigidAndConcreteDowels || PS.CrossUnion == ais7CrossUnionType.rigidAndSteelDowels)
                if (!isRigidDowels)
                    FillCore_Dowels();

            if (PS.CrossUnion == ais7CrossUnionType.noneBetweenBothSides || PS.CrossUnion == ais7CrossUnionType.noneOnlyDiapframes)
                FillCore_NoCrossUnion();

            // For any nonzero skew outside OrthogonalPlate, the building shear alfa is replaced by
            // the real one: Y −= X·tan(alfa), then Y += X·tan(β), where CombineLogic uses |β|. For
            // example, under ObliquityPlate with β = 5°, alfa is 0, so a node at X = 4 moves up by
            // about 0.35.
            if (!BettaDegrees.IsZero(0.000001) && ObliquityLogic != ObliquityLogicType.OrthogonalPlate)
            {
                foreach (femNode nd in Nodes){
                    nd.Y -= nd.X * Math.Tan(alfa);
                    double am = ObliquityLogic == ObliquityLogicType.CombineLogic ? Math.Abs(BettaInitialRadian) : BettaInitialRadian;
                    nd.Y += nd.X * Math.Tan(am); 
                }
            }
            // For a negative skew in the two large-skew modes, the model is mirrored in Y (Y → Lp
            // − Y). Girder elements, meaning names containing "Балка", are reversed with
            // ChangeDirection.
            if (BettaInitialRadian < 0 && (ObliquityLogic == ObliquityLogicType.OrthogonalPlate || ObliquityLogic == ObliquityLogicType.CombineLogic))
            {
                foreach (femNode nd in Nodes)
                    nd.Y = -nd.Y;
                foreach (femNode nd in Nodes)
                    nd.Y += Lp;
                foreach (femBeam bm in Beams)
                    if (bm.Section.Name.Contains("Балка"))
                        bm.ChangeDirection();
            }

            // Y offset of the last girder caused by the signed skew. Diaphragms and temporary cut
            // lines end this much higher on their right.
            double HHY = PSBeamPos[PS.Beams.Count - 1] * Math.Tan(BettaInitialRadian);

            FillCore_AddDiaphragms(HHY);

            FillCore_AddCrossUnions();
             
            // For large skews the check sections are cut into the girders. Outside
            // OrthogonalPlate, a "Temp" element is first laid along each skewed check line, 1
            // beyond both outer girders, and removed at once; adding it with the crossing options
            // on leaves split points in the elements it crosses. Then each girder check gets nodes
            // at its Y.
            if (ObliquityLogic > ObliquityLogicType.ObliquityPlate) {

                if(ObliquityLogic != ObliquityLogicType.OrthogonalPlate){
                    var yUnique2 = Checks.Select(chp => chp.RelativePosition).Distinct(new DoubleEqualityComparer());
                    foreach (var pos in yUnique2){
                        if (pos.IsZero()){}
                        else{ 
                            femSection temp = GetPlateSection(1, 1, 1);
                            temp.Name = "Temp";
                            double D1 = 0;
                            double A1 = PSBeamPos[PSBeamPos.Length - 1];

                            double cYtemp = pos * Lp;

                            double OO1 = cYtemp + HHY;


                            D1 -= 1;
                            A1 += 1;
                            cYtemp -= 1 * Math.Tan(BettaInitialRadian);
                            OO1 += 1 * Math.Tan(BettaInitialRadian);

                            femNode NodeTemp = AddNode(D1, cYtemp, 0, false);
                            femNode NodeTemp1 = AddNode(A1, OO1, 0, false);

                            AddBeam(NodeTemp, NodeTemp1, temp, 0);

                            var TempBeams = Beams.Where(bem => bem.Section.Name.Contains("Temp")).Select(bem => bem);
                            int xCt = TempBeams.Count() - 1;
                            for (int i = xCt; i >= 0; i--)
                                Beams.Remove(TempBeams.ToList()[i]);
                        }
                    }
                }
                for (int i = 0; i < PSBeamPos.Length; i++)
                {
                    foreach (AisGenCore.ais7CheckPointGen chk in Checks)
                    {
                        if (chk.Type == ais7EnumCpTypePs.GbPlateMomentX ||
                            chk.Type == ais7EnumCpTypePs.GbPlateForceQx || chk.BeamNumber != i + 1)
                            continue;
                        
                        // Check Y on this girder: relative position times Lp, plus the skew offset
                        // of the girder line.
                        double cY = chk.RelativePosition * Lp;
                        cY += PSBeamPos[i] * Math.Tan(BettaInitialRadian);

                        var lst2 = Beams.Where(bm => bm.Section.Name.Contains("Балка") && (bm.Node1.X - PSBeamPos[chk.BeamNumber - 1]).IsZero()
                            && (bm.Node2.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() && Math.Min(bm.Node1.Y, bm.Node2.Y) + 0.0001 < cY
                            && Math.Max(bm.Node1.Y, bm.Node2.Y) - 0.0001 > cY);
                        int ct2 = lst2.Count();
                        // When exactly one girder element spans the section, a moment check
                        // inserts one node there, and a shear check inserts that node plus another
                        // 0.01 before it and sets QLogic = 2. With no spanning element, the
                        // nearest node on the girder line is moved onto the section. With two or
                        // more spanning elements nothing changes.
                        if (ct2 == 1){
                            QLogic = 2;
                            femBeam beme = lst2.First(); 

                            if (chk.Type == ais7EnumCpTypePs.MomentB)
                            {
                                femNode ndse = AddNode(beme.Node1.X, cY, 0, femSupport.WithoutSupport, false);
                                Beams.InsertNode(beme, ndse);
                            }
                            if (chk.Type == ais7EnumCpTypePs.ForceQ)
                            {
                                femNode ndse1 = AddNode(beme.Node1.X, cY - 0.01, 0, femSupport.WithoutSupport, false);
                                femNode ndse = AddNode(beme.Node1.X, cY, 0, femSupport.WithoutSupport, false);
                                femBeam bexx = Beams.InsertNode(beme, ndse1);
                                Beams.InsertNode(bexx, ndse);
                            }
                        }
                        if (ct2 == 0){
                            var lst3 = Nodes.OrderBy(nd1 => Math.Abs(nd1.Y - cY)).Where(nd1 =>
                            (nd1.X - PSBeamPos[chk.BeamNumber - 1]).IsZero()).Select(nd1 => nd1);
                            lst3.FirstOrDefault().Y = cY;

                            if (chk.Type == ais7EnumCpTypePs.ForceQ){
                                femNode nd = lst3.FirstOrDefault();
                                var lst4 = Beams.Where(bm => bm.Section.Name.Contains("Балка")
                                                             && bm.Node2 == nd).Select(bm => bm);
                                if (lst4.Count() > 0){
                                    femNode ndse1 = AddNode(nd.X, nd.Y - 0.01, 0, femSupport.WithoutSupport, false);
                                    femBeam bem = lst4.FirstOrDefault();

                                    femBeam bexx = Beams.InsertNode(bem, ndse1);
                                    Beams.InsertNode(bexx, nd);
                                } 
                            }
                        }
                    }
                }
            }
             
            // Unused sections and nodes are dropped and the model is sorted before FillCheckPoints
            // searches it.
            DeleteFreeSections();
            DeleteFreeNodes();
            Sorting();
        }
        /// <summary>
        /// Заполнить информацию о точках проверки
        /// </summary>
        void FillCheckPoints()
        {
            // Both result lists are rebuilt from scratch, because GetPassConditionData may rebuild
            // the model once per plate check.
            BeamResults.Clear();
            NodeResults.Clear();
            foreach (AisGenCore.ais7CheckPointGen chk in Checks)
            {
                // Y1b is the position along the span used in names, and Y1 adds the girder's skew
                // offset to find the section in the model.
                double Y1b = (chk.RelativePosition) * Lp;
                double Y1 = Y1b;
                Y1 += PSBeamPos[chk.BeamNumber - 1] * Math.Tan(BettaInitialRadian);

                switch (chk.Type){
                    case ais7EnumCpTypePs.MomentB:
                        // Girder elements on the checked girder line that start at Y1. The moment
                        // is read at their Node1 (LocaionX 0).
                        var lst1 = Beams.Where(bm => bm.Section.Name.Contains("Балка") && 
                            (bm.Node1.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() && (bm.Node2.X - PSBeamPos[chk.BeamNumber - 1]).IsZero()
                            && (bm.Node1.Y - Y1).IsZero());

                        foreach (var bm in lst1)
                        {
                            BeamResults.Add(new BeamResult(chk.Type, chk.BeamNumber, bm, 0) { YPosition = Y1b });
                        }
                        break;
                    case ais7EnumCpTypePs.ForceQ:
                        // Shear at the support uses the vertical reaction of the support node.
                        // Elsewhere it is read at Node2 (LocaionX 1) of the girder element ending
                        // at Y1. With QLogic = 2 that element must be the inserted one, 0.01 long.
                        if (Y1b.IsZero()){
                            var lst2 = Nodes.Where(nd => (nd.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() && (nd.Y - Y1).IsZero()); 
                            foreach(femNode node in lst2){
                                NodeResults.Add(new NodeResult(chk.Type, chk.BeamNumber, node) { YPosition = Y1b });                                
                            }
                        }
                        else { 
                            if (QLogic == 1){
                                var lst2 = Beams.Where(bm => bm.Section.Name.Contains("Балка") && (bm.Node1.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() 
                                                       && (bm.Node2.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() && (bm.Node2.Y - Y1).IsZero());

                                foreach (var bm in lst2){
                                    BeamResults.Add(new BeamResult(chk.Type, chk.BeamNumber, bm, 1) { YPosition = Y1b });
                                }
                            }
                            else
                            {
                                var lst2 = Beams.Where(bm => bm.Section.Name.Contains("Балка") 
                                                       && (bm.Length - 0.01).IsZero(0.0001) && (bm.Node1.X - PSBeamPos[chk.BeamNumber - 1]).IsZero()
                                                       && (bm.Node2.X - PSBeamPos[chk.BeamNumber - 1]).IsZero() && (bm.Node2.Y - Y1).IsZero());

                                foreach (var bm in lst2){
                                    BeamResults.Add(new BeamResult(chk.Type, chk.BeamNumber, bm, 1) { YPosition = Y1b });
                                }
                            }
                        }
                        break;
                    case TorvoTra.ais7EnumCpTypePs.GbPlateMomentX:
                    case TorvoTra.ais7EnumCpTypePs.GbPlateForceQx:
                        // Plate checks: the girder's zone runs from the left cantilever edge or
                        // left bay midpoint to the right bay midpoint or right cantilever edge.
                        // RelativePositionCross picks Xsec inside it: −1 is the left end, 0 the
                        // girder, 1 the right end. For example, girder at 3, zone 1.5–4.5 and −0.5
                        // give 1.5 + 0.5·1.5 = 2.25.
                        double xPlateBeam = PSBeamPos[chk.BeamNumber - 1];

                        double leftArm = chk.BeamNumber == 1 ? (xPlateBeam - PS.Beams[0].LeftArm) :
                            0.5 * (PSBeamPos[chk.BeamNumber - 2] + PSBeamPos[chk.BeamNumber - 1]);
                        double rightArm = chk.BeamNumber == PS.Beams.Count ? (xPlateBeam + PS.Beams[chk.BeamNumber - 1].RightArm) :
                            0.5 * (PSBeamPos[chk.BeamNumber - 1] + PSBeamPos[chk.BeamNumber]);

                        double leftArmWidth = (xPlateBeam - leftArm);
                        double rightArmWidth = (rightArm - xPlateBeam);
                        double Xsec = chk.RelativePositionCross < 0 
                            ? leftArm + (chk.RelativePositionCross + 1)*leftArmWidth 
                            : rightArm + (chk.RelativePositionCross - 1)*rightArmWidth;

                        // The orthotropic-plate calculation reads transverse strips ("Плита").
                        // Otherwise longitudinal plate beams ("Балка плиты") are read.
                        string posStr = PS.GetGbPlateCalcType() == ais7GbPlateCalcType.orthotropicPlate ? "Плита" : "Балка плиты";

                        // LL holds elements whose Node1 is in the X column nearest Xsec, RR the
                        // same by Node2, both within PlateAverageDist of Y1. DD holds elements on
                        // the row nearest Y1 within PlateAverageDist of Xsec. Negative cross
                        // positions use RR and others LL, and the halfTypical calculation uses DD.
                        double minX1 = Beams
                                      .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node1.Y - Y1).IsZero(.001))
                                      .OrderBy(bem => Math.Abs((bem.Node1.X - Xsec))).Select(bem => bem.Node1.X).FirstOrDefault();

                        femBeam[] LL_Array = Beams
                            .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node1.X - minX1).IsZero(1e-6) && 
                                bem.Node1.Y < (Y1 + PlateAverageDist) && bem.Node1.Y > (Y1 - PlateAverageDist))
                            .OrderBy(bem => Math.Abs((bem.Node1.Y - Y1))).Select(bem => bem).ToArray();
                        double minX2 = Beams
                                      .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node1.Y - Y1).IsZero(.001))
                                      .OrderBy(bem => Math.Abs((bem.Node2.X - Xsec))).Select(bem => bem.Node2.X).FirstOrDefault();

                        femBeam[] RR_Array = Beams
                        .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node2.X - minX2).IsZero(1e-6) && 
                            bem.Node1.Y < (Y1 + PlateAverageDist) && bem.Node1.Y > (Y1 - PlateAverageDist))
                        .OrderBy(bem => Math.Abs((bem.Node1.Y - Y1))).Select(bem => bem).ToArray();

                        double minY1 = Beams
                            .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node1.X - Xsec).IsZero(0.001))
                            .OrderBy(bem => Math.Abs((bem.Node1.Y - Y1))).Select(bem => bem.Node1.Y).FirstOrDefault();

                        femBeam[] DD_Array = Beams
                            .Where(bem => bem.Section.Name.Contains(posStr) && (bem.Node1.Y - minY1).IsZero(1e-6) 
                            && bem.Node1.X < (Xsec+PlateAverageDist) && bem.Node1.X > (Xsec - PlateAverageDist))
                            .OrderBy(bem => Math.Abs((bem.Node1.X - Xsec))).Select(bem => bem).ToArray();

                        femBeam[] LLRR_Array = chk.RelativePositionCross < 0 ? RR_Array : LL_Array;
                        if (PS.GetGbPlateCalcType() == ais7GbPlateCalcType.halfTypical)
                        {
                            LLRR_Array = DD_Array;
                        }
                        List<femBeam> lstClen = new List<femBeam>();
                        foreach(var bm in LLRR_Array)
                        {
                            lstClen.Add(bm);
                        }
                        
                        // Relative position of Xsec along the first chosen element, used as
                        // LocaionX for all of them. For example, an element starting at 2.0 with
                        // length 0.5 and Xsec = 2.25 give 0.5.
                        double koefD = (Xsec - lstClen.FirstOrDefault().Node1.X) / lstClen.FirstOrDefault().Length;
                        // The name suffix is mid-bay by default. It becomes "near the rib" when
                        // |cross| < 0.4, "near the middle stringer" when |cross| > 0.6 and one
                        // exists, and a spanwise text for halfTypical.
                        string platePosition = chk.RelativePositionCross < 0 ? ", середина пролета плиты, слева от балки" : ", середина пролета плиты, справа от балки";

                        if (Math.Abs(chk.RelativePositionCross) < 0.4)
                        {
                            platePosition = chk.RelativePositionCross < 0
                                ? ", сечение у ребра слева" 
                                : ", сечение у ребра справа";
                        }

                        if (IsStGbPs)
                        {
                            if (Math.Abs(chk.RelativePositionCross) > 0.6 && StGbPS.IsMiddleBeamExist == ais7NoYes.yes)
                            {
                                platePosition = chk.RelativePositionCross > 0
                                    ? ", сечение слева у среднего прогона"
                                    : ", сечение справа у среднего прогона";
                            }
                        }

                        if (PS.GetGbPlateCalcType() == ais7GbPlateCalcType.halfTypical)
                        {                            
                            platePosition = string.Format(", x = {0} м, середина пролета плиты между Б{1} и ", Y1b, chk.BeamNumber);
                            string bn = StGbPS.IsMiddleBeamExist == ais7NoYes.yes ? "средним прогоном" : string.Format("Б{0}", chk.BeamNumber + 1);
                            platePosition += bn;
                        }

                        // The constructor's single element is null and is replaced at once by the
                        // collected element list.
                        var bres = new BeamResult(chk.Type, chk.BeamNumber, null, koefD) { YPosition = Y1b, PlatePosition = platePosition };
                        bres.Beams = lstClen;
                        BeamResults.Add(bres);
                        break; 
                }
            }

            // Any reaction check, or any steel-concrete scheme, switches the whole calculation to
            // the Litvin method. This must happen before the Savin surface orders below would be
            // registered.
            if (NodeResults.Count > 0)
                femOptions.SurfaceCalculateMethod = femInfluenceSurfaceCalculateMethod.Litvin;
            if (IsStGbPs)
                femOptions.SurfaceCalculateMethod = femInfluenceSurfaceCalculateMethod.Litvin;

            // The Savin method needs one surface order per element: Qz for the two shear kinds and
            // My otherwise.
            if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Savin){
                foreach (BeamResult br in BeamResults){
                    femStrengthType st = femStrengthType.dirMy;

                    if (br.Type == TorvoTra.ais7EnumCpTypePs.ForceQ ||
                        br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx)
                    {
                        st = femStrengthType.dirQz;
                    }

                    foreach (var bm in br.Beams)
                    {
                        AddSurfaceOrderStrength(bm, br.LocaionX, st);
                    }                    
                }
            }
        }
        /// <summary>
        /// Получить данные типа Слож.Брус/балка
        /// </summary>
        ais7PassConditionDataList GetPassConditionDataList(int startProgress = 0, int endProgress = 100)
        {
            // Progress step per result, using integer division. For example, the range 80–95 with
            // 4 results gives 15/4 = 3.
            int k = (endProgress - startProgress) / (BeamResults.Count + NodeResults.Count);
            pcdList = new ais7PassConditionDataList();


            // Only nodes in the Z = 0 plane are load positions, matching the drive-way nodes added
            // in GeneralWorkExtendedProps. Surface points are produced in this node order.
            femNode[] planeNodes = Nodes.Where(nd => nd.Z.IsZero()).Select(nd => nd).ToArray();

            for (int i = 0; i < BeamResults.Count; i++)
            {
                var br = BeamResults[i];
                AisGenCore.ais7PassConditionData pcd = new AisGenCore.ais7PassConditionData(br.Type);
                pcd.PositionIndex = i;
                List<aisVector3D> surfPts = new List<aisVector3D>();

                pcd.lambda = Lp;
                double locX = br.LocaionX;
                // The name ends in " у опоры" at Y 0, in " в середине пролета" at Lp/2, and
                // otherwise in ", y = …" with three decimals. PlatePosition is appended after it.
                string appPos = string.Format(", y = {0} м", br.YPosition.ToString("F3"));

                if ((Lp / 2 - br.YPosition).IsZero())
                    appPos = " в середине пролета";
                if (br.YPosition.IsZero())
                    appPos = " у опоры";
                pcd.ElemName = string.Format("Б{0}{1}{2}", br.BeamNumber, appPos, br.PlatePosition);

                // LayonSurface is called once per element with the factor 1/width for plate kinds.
                // I1 is then divided by the element count, so several elements give their average.
                if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Savin){

                    double[] I1 = new double[planeNodes.Count()];

                    for (int k1 = 0; k1 < br.Beams.Count(); k1++) {
                        femBeam bm = br.Beams[k1];
                        double wdt = 1.0;
                        if (!bm.Section.Width.IsZero(0.000001) && (br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx ||
                            br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateMomentX))
                            wdt = bm.Section.Width;

                        femStrengthType fst = femStrengthType.dirMy;
                        if (br.Type == TorvoTra.ais7EnumCpTypePs.ForceQ ||
                            br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx)
                            fst = femStrengthType.dirQz;

                        var sso = SurfaceOrders.Where(or => or is SurfaceOrderOfStrength && (or as SurfaceOrderOfStrength).Beam == bm &&
                        (or as SurfaceOrderOfStrength).StrengthType == fst).FirstOrDefault();

                        LayonSurface(I1, sso, 1 / wdt); 
                    }
                    if (br.Beams.Count() > 1)
                    {
                        for (int k2 = 0; k2 < I1.Count(); k2++)
                        {
                            I1[k2] /= br.Beams.Count();
                        }
                    }
                    for (int k3 = 0; k3 < planeNodes.Count(); k3++)
                    {
                        var nd = planeNodes[k3];
                        surfPts.Add(new aisVector3D(nd.X, nd.Y, I1[k3]));
                    }
                }
                // For each load node, the force at locX in every element (Qz for shear kinds, My
                // otherwise) is taken, divided by the width for plate kinds, and averaged over the
                // elements. Girder shear (ForceQ) is then negated.
                if (femOptions.SurfaceCalculateMethod == femInfluenceSurfaceCalculateMethod.Litvin) { 

                    for (int k2 = 0; k2 < planeNodes.Count(); k2++)
                    {
                        femNode nd = planeNodes[k2];

                        double val = 0;
                        for (int k1 = 0; k1 < br.Beams.Count(); k1++)
                        {
                            femBeam bm = br.Beams[k1];
                            femStrengthVector strength = DriveWayBeamStrength(bm, locX, nd);
                            double dv = br.Type == TorvoTra.ais7EnumCpTypePs.ForceQ || br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx ? strength.Qz : strength.My;
                            if (!bm.Section.Width.IsZero(0.000001) && (br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx ||
                                br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateMomentX))
                                dv = dv / bm.Section.Width;
                            val += dv;
                        }
                        val /= br.Beams.Count();
                        if (br.Type == TorvoTra.ais7EnumCpTypePs.ForceQ)
                        {
                            val *= -1;
                        } 
                        surfPts.Add(new aisVector3D(nd.X, nd.Y, val));
                    } 
                }   

                // With QLogic 1, the point pnt with the largest ordinate on the girder line gives
                // xis = Z/(Z − 1). Every point on the same skewed row gets a copy 0.01 lower with
                // Z/xis, so pnt's copy is Z − 1. For example, Z = 0.6 gives xis = −1.5 and a copy
                // of −0.4.
                if(br.Type == TorvoTra.ais7EnumCpTypePs.ForceQ && QLogic == 1){
                    var srted = surfPts.OrderBy(pt => pt.Z).Where(pt => (pt.X - PSBeamPos[br.BeamNumber - 1]).IsZero());
                    aisVector3D pnt = srted.Last();
                    double xis = pnt.Z / (pnt.Z - 1);
                    double caPtY = pnt.Y - pnt.X * Math.Tan(BettaInitialRadian);

                    var listNew = surfPts.Select(pt => new { pt = pt, cY = pt.Y - pt.X * Math.Tan(BettaInitialRadian) })
                                                    .Where(i => (i.cY - caPtY).IsZero(0.001)).Select(i => i.pt);
                    int listNewCount = listNew.Count();
                    for (int j = 0; j < listNewCount; j++)
                    {
                        aisVector3D pt1 = listNew.ToArray()[j];
                        surfPts.Add(new aisVector3D(pt1.X, pt1.Y - 0.01, pt1.Z / xis));
                    }
                }
                // Plate shear surfaces are flipped when their largest magnitude is negative, so
                // the dominant ordinate comes out positive.
                if (br.Type == TorvoTra.ais7EnumCpTypePs.GbPlateForceQx)
                {
                    var valMax = surfPts.Max(pt => pt.Z);
                    var valMin = surfPts.Min(pt => pt.Z);
                    if (Math.Abs(valMin) > Math.Abs(valMax)){
                        foreach (aisVector3D pt in surfPts)
                            pt.Z *= -1;
                    }
                }
                
                
                pcd.surfaceData = surfPts.ToArray();
                pcdList.Add(pcd);
                if (Progress != null)
                {
                    if (!Progress(startProgress + (i + 1) * k))
                        throw new CancelException("Отмена вычисления результатов для балок");
                }
            }


            // Reaction surfaces take the indices after the beam results. The final sort orders the
            // whole list by PositionIndex.
            int surfId = BeamResults.Count;

            // далее расчет узловых реакций
            for (int i = 0; i < NodeResults.Count; i++)
            {
                var nr = NodeResults[i];
                AisGenCore.ais7PassConditionData pcd = new AisGenCore.ais7PassConditionData(ais7EnumCpTypePs.ForceQ);
                pcd.PositionIndex = surfId + i;
                aisVector3D[] surfPts = new aisVector3D[Nodes.Count];

                pcd.lambda = Lp;
                string appPos = TallaRel.Extensions.IsZero(nr.YPosition) ? " в опорном сечении" : string.Format(", y = {0} м", nr.YPosition.ToString("F3"));
                pcd.ElemName = string.Format("Б{0}{1}", nr.BeamNumber, appPos);
                for (int j = 0; j < planeNodes.Count(); j++)
                {
                    femNode nd = planeNodes[j];
                    // Vertical reaction RZ at the support node under the drive-way load at each
                    // load node.
                    femReactionVector drv = DriveWayNodeReactions(nr.Node, nd);
                    surfPts[j] = new aisVector3D(nd.X, nd.Y, drv.RZ);
                }
                pcd.surfaceData = surfPts;
                pcdList.Add(pcd);
                if (Progress != null)
                {
                    if (!Progress(startProgress + (surfId + i + 1) * k))
                        throw new CancelException("Отмена вычисления результатов для узловых реакций");
                }
            }
             
            // необходимо отсортировать результат 
            pcdList.Sort(new ais7PassConditionDataComparer());
            return pcdList;
        }
        /// <summary>
        /// Сравниватель индексов
        /// </summary>
        private class ais7PassConditionDataComparer : IComparer<AisGenCore.ais7PassConditionData>
        {
            #region IComparer<ais7PassConditionData> Members
            public int Compare(AisGenCore.ais7PassConditionData x, AisGenCore.ais7PassConditionData y)
            {
                // Ascending order of PositionIndex.
                return x.PositionIndex - y.PositionIndex;
            }
            #endregion
        }
        public class DoubleEqualityComparer : IEqualityComparer<double>
        {
            public bool Equals(double x, double y){
                return (x - y).IsZero(0.000001);
            }

            public int GetHashCode(double obj)
            {
                // Equality uses a 1e-6 tolerance, which a hash cannot follow, so every value gets
                // hash 0. All values then share one bucket, and Distinct compares each new value
                // with every value it has kept.
                return 0;
            }
        }
        /// <summary>
        /// Получить данные типа проверки для 
        /// </summary>
        public ais7PassConditionDataList GetPassConditionData()
        {
            try
            { 
                // Beam and BeamOrtho build and solve the model here. AxialBeam returns the list
                // already computed in its constructor, and any other value returns null.
                ais7PassConditionDataList list = new ais7PassConditionDataList();
                switch (ConstrType)
                {
                    case ais7ConstrType.Beam:
                    case ais7ConstrType.BeamOrtho:
                        if (Progress != null)
                            Progress(2);

                        // Plate schemes that are not steel-concrete are solved once per check:
                        // Checks is reduced to that check, the model is rebuilt and solved, and
                        // its results are appended. Checks is restored after the loop. Progress
                        // runs from 10 to 90 in equal shares, for example 20 each for 4 checks.
                        if (IsPlate && !IsStGbPs)
                        {
                            ais7CheckPointList listCheck = new ais7CheckPointList();
                            listCheck.AddRange(Checks);

                            int k1 = 10;
                            int k2 = 90;
                            int calcLenght = (k2 - k1) / listCheck.Count;
                            for (int i = 0; i < listCheck.Count; i++)
                            {
                                AisGenCore.ais7CheckPointGen chk = listCheck[i];
                                Checks.Clear();
                                Checks.Add(chk);
                                GeneralWorkExtendedProps();
                                int k0 = k1 + calcLenght * i;

                                if (Progress != null)
                                    Progress(k0);
                                Calculate();
                                list.AddRange(GetPassConditionDataList(k0, k0+calcLenght));

                            }
                            Checks.Clear();
                            Checks.AddRange(listCheck);
                        }
                        else{ 
                            // Other schemes are built and solved once. Their results are reported
                            // between 80 and 95.
                            femCore.solveStepPercentEvent += Progress;
                            GeneralWorkExtendedProps();
                            if (Progress != null)
                                Progress(5);
                            Calculate();
                            list = GetPassConditionDataList(80, 95);
                        }
                        return list;
                    case ais7ConstrType.AxialBeam:
                        return pcdList;
                }
                return null;
            } catch (CancelException) {
                return null;
            }
        }

        /// <summary>
        /// Дополнительная проверка данных на непротиворечивость
        /// </summary>
        void ValidateInitialDataExtendedProps()
        {
            // One position is needed per girder, and at least two girders. Three union types are
            // refused.
            if (PSBeamPos.Length != PS.Beams.Count)
                throw new Exception("Число балок в пролетном строении не соответствует количеству точек расположения балок.");

            if (PS.Beams.Count < 2)
                throw new Exception("Число балок в пролетном строении менее 2-х. Продолжение генерации модели невозможно.");

            if (PS.CrossUnion == ais7CrossUnionType.unknown ||
                PS.CrossUnion == ais7CrossUnionType.noPlateNoDecarcassForGb ||
                PS.CrossUnion == ais7CrossUnionType.axialEffort)
                throw new Exception(string.Format("Недопустимый способ объединения балок пролетного строения."));

            if (PS.CrossUnion == ais7CrossUnionType.noneOnlyDiapframes ||
                PS.CrossUnion == ais7CrossUnionType.noneOnlyArea)
            {

                double Aa, Iix, Iiix, hA, lengthA, wA;
                PS.GetDiaphragmParams(out Aa, out Iix, out Iiix, out hA, out lengthA, out wA);
                // The product of area, both inertias and hA is tested against a 1e-20 tolerance,
                // so a zero in any of them fails, as does an empty diaphragm list.
                if ((Aa * Iix * Iiix * hA).IsZero(0.00000000000000000001) || PS.Диафрагмы.Length < 1)
                    throw new Exception("Некорректрные размеры диафрагм при наличии объединения балок пролетного строения 'по диафрагмам'.");
            }
        }
        /// <summary>
        /// Beam-span constructor. It stores the structure and checks, selects the Savin method and
        /// copies the girder positions, taking BeamPositions2 for steel-concrete box schemes.
        /// Because the positions are copied, the shift in GeneralWorkExtendedProps leaves the
        /// structure's arrays unchanged. With a null structure or null checks it returns before
        /// setting anything.
        /// </summary>
        public ais7SurfaceGeneration(TorvoTra.PsModels.ais7BeamSxema Structure, int PartitionNumber, AisGenCore.ais7CheckPointList CheckPoints, bool IsRigidDowels, femCore.SolveStepPercentDelegate ProgressFunction = null)
        {            
            if (Structure == null || CheckPoints == null) 
                return;
            
            this.PS = Structure;
            isRigidDowels = IsRigidDowels;
            Checks = CheckPoints;
            femOptions.FreedomDegrees = femFreedom.Ais7Case;
            femOptions.SurfaceCalculateMethod = femInfluenceSurfaceCalculateMethod.Savin;
            ConstrType = ais7ConstrType.Beam;
            Progress = ProgressFunction;
            SetProgressInfo(0, 50);
            
            
            if(IsStGbPs && StGbPS.IsBoxBeam == ais7NoYes.yes){
                
                PSBeamPos = new double[StGbPS.BeamPositions2.Length];
                Array.Copy(StGbPS.BeamPositions2, PSBeamPos, PSBeamPos.Length);
            }
            else{
                PSBeamPos = new double[PS.BeamPositions.Length];
                Array.Copy(PS.BeamPositions, PSBeamPos, PSBeamPos.Length);
            }
            // PartitionNumber replaces the default of 10 strips only when it is greater than 1.
            if (PartitionNumber > 1)
                SurfaceZCount = PartitionNumber;
            
            ValidateInitialDataExtendedProps();
        }




        /// <summary>
        /// Clears this instance's callback and sets the static solver and matrix events to null,
        /// which drops every handler attached to them, not only this one.
        /// </summary>
        public void FreeProgressDelegate()
        {
            Progress = null;
            femCore.solveStepPercentEvent = null;
            femMatrix.matrixDecomposeStepEvent = null;
            femMatrix.rightPartSolveStepEvent = null; 
        }

        /// <summary>
        /// Основной метод. Построить расчетную схему и базу данных, выполнить проверки, точки проверки,
        /// вычислиь критерии комбинаторного расчета
        /// </summary>
        public void GeneralWorkExtendedProps()
        {
            // !!!! Совершаем сдвиг по X !!!!
            double shiftX = DX;
            // Positions are shifted so the first girder sits at X = 0, for example {1, 3, 5}
            // becomes {0, 2, 4}. After one run PSBeamPos[0] is 0, so a repeated call, as in the
            // per-check loop of GetPassConditionData, shifts by zero.
            for (int i = 0; i < PSBeamPos.Length; i++)
                PSBeamPos[i] = PSBeamPos[i] - shiftX;
            FillCoreExtendedProps();
            FillCheckPoints();

            foreach (femNode nd in Nodes)
                nd.X -= DX;
            // Only nodes in the Z = 0 plane become drive-way nodes, the same set
            // GetPassConditionDataList uses as planeNodes.
            foreach (femNode nd in Nodes){
                if (nd.Z.IsZero())
                    AddDriveWayNode(nd, femDirection.dirZ);
            }
        }

        /// <summary>
        /// Конструктор для создания поверхностей для пролетных строений при параметрическом расчете
        /// </summary>
        /// <param name="generalPSData">Схема пролетного строения</param>
        /// <param name="checkPoints">Точки проверки</param>
        public ais7SurfaceGeneration(TorvoTra.PsModels.ais7GeneralBeamSxema generalPSData, ais7CheckPointList checkPoints)
        { 
            // Simplified constructor with no FE model. Each check gets a surface built from a
            // transverse distribution over the girder lines multiplied by a longitudinal influence
            // line.
            ConstrType = ais7ConstrType.AxialBeam;
            PSData = generalPSData;
            Checks = checkPoints;
            if (checkPoints == null || PSData == null) return;
            if(PSData.B < 0.0001)
                throw new Exception("Полная ширина пролетного строения должна быть больше нуля. Продолжение генерации поверхностей невозможно.");
            pcdList = new ais7PassConditionDataList();

            // The original cantilevers are kept in a1 and a2. A near-zero K1 or K2 is set to 1 so
            // the edge lines have width, and both are written back at the end of each check.
            // Points on a zero cantilever are removed later.
            double a1 = PSData.K1;
            double a2 = PSData.K2;
            if (PSData.K1 < 0.0001)
                PSData.K1 = 1;
            if (PSData.K2 < 0.0001)
                PSData.K2 = 1;
            // Transverse coordinates measured from the deck centre (B − K1 − K2)/2: index 0 is the
            // left edge −K1, 1…BeamCount are the girders at (j − 1)·b, and the last index is the
            // right edge B − K1. For example, 3 girders, b = 2, K1 = K2 = 1 and B = 6 give {−3,
            // −2, 0, 2, 3}.
            double[] HH = new double[PSData.BeamCount + 2];
            for (int j = 0; j < PSData.BeamCount + 2; j++)
            {
                double XXD = (j - 1) * PSData.b;
                if (j == 0)
                    XXD = -PSData.K1;
                if (j == PSData.BeamCount + 1)
                    XXD = PSData.B - PSData.K1;
                HH[j] = (XXD - (PSData.B - PSData.K1 - PSData.K2) / 2);
            }

            double[] a4 = new double[PSData.BeamCount + 2];
            double[] a5 = new double[PSData.BeamCount + 2];
            double[] a6 = new double[PSData.BeamCount + 2];

            foreach (AisGenCore.ais7CheckPointGen chk in Checks){
                double ss = 0;

                // Sum of squared girder coordinates, edges excluded. With the example above it is
                // 4 + 0 + 4 = 8.
                for (int i = 1; i < HH.Length - 1; i++)
                    ss += Math.Pow(HH[i], 2);

                // Folded to 0…0.5 by symmetry, for example 0.8 becomes 0.2.
                double xkj = chk.RelativePosition <= 0.5 ? chk.RelativePosition : 1 - chk.RelativePosition;

                if (xkj < 0)
                    xkj = 0;
                if (xkj > 0.5)
                    xkj = 0.5;

                for (int i = 0; i < HH.Length; i++){
                    // a4 is the rigid-cross-section share 1/n + e_i·e_k/Σe². For girder 1 of the
                    // example it is 0.833 at its own line, −0.167 at girder 3 and 1.083 at the
                    // left edge. a5 is 1 at the checked girder, and for an outer girder also 1 +
                    // K/b at the nearby edge, for example 1.5 for K1 = 1 and b = 2.
                    a4[i] = 1.0 / PSData.BeamCount + HH[i] * HH[chk.BeamNumber] / ss;
                    a5[i] = 0;
                    if (i == chk.BeamNumber)
                        a5[i] = 1;
                    if (i == 0 && chk.BeamNumber == 1)
                        a5[i] = 1 + PSData.K1 / PSData.b;
                    if (i == HH.Length - 1 && chk.BeamNumber == PSData.BeamCount)
                        a5[i] = 1 + PSData.K2 / PSData.b;


                    // At a support section (xkj = 0) the value comes from aisMathUtils.Interpol
                    // over a5 and a4. For any xkj > 0 it is replaced by a4.
                    a6[i] = TallaRel.aisMathUtils.Interpol(0, a5[i], 0, a4[i], xkj);
                    if (xkj > 0)
                        a6[i] = a4[i];
                }

                var aisPoints1 = new aisPoints2D();
                // The moment kinds use a triangle peaking at L·x·(1−x) at x·L, for example 3.75 at
                // Y = 5 for L = 20 and x = 0.25. Shear at a support runs from 1 to 0. Elsewhere
                // shear goes 0, then x just before the section (0.05 earlier), then 1 − x at it,
                // then 0 at L. ForcePz is constant 1, and any other kind throws.
                switch (chk.Type)
                {
                    case ais7EnumCpTypePs.MomentB:
                    case ais7EnumCpTypePs.GbPlateMomentZ:
                        aisPoints1.Add(new aisVector2D(0, 0));
                        aisPoints1.Add(new aisVector2D(Lp * xkj, Lp * xkj * (1 - xkj)));
                        aisPoints1.Add(new aisVector2D(Lp, 0));
                        break;
                    case ais7EnumCpTypePs.ForceQ:
                    case ais7EnumCpTypePs.GbPlateForceQz:
                    case ais7EnumCpTypePs.MomentA:
                        if (xkj < 0.001)
                        {
                            aisPoints1.Add(new aisVector2D(0, 1));
                            aisPoints1.Add(new aisVector2D(Lp, 0));
                        }
                        else
                        {
                            aisPoints1.Add(new aisVector2D(0, 0));
                            aisPoints1.Add(new aisVector2D(Lp * xkj - 0.05, xkj));
                            aisPoints1.Add(new aisVector2D(Lp * xkj, 1 - xkj));
                            aisPoints1.Add(new aisVector2D(Lp, 0));
                        }
                        break;
                    case ais7EnumCpTypePs.ForcePz:
                        aisPoints1.Add(new aisVector2D(0, 1));
                        aisPoints1.Add(new aisVector2D(Lp, 1));
                        break;
                    default:
                        throw new Exception("Метод построения поверхности влияния для данной точки проверки не реализован.");
                }

                List<aisVector3D> oPts = new List<aisVector3D>();
                // One point per girder or edge line and per influence-line point, with Z = line
                // ordinate × a6 × MultiplyKoef. Y is then sheared by the skew.
                for (int i = 0; i < HH.Count(); i++)
                    for (int j = 0; j < aisPoints1.Count(); j++)
                        oPts.Add(new aisVector3D(HH[i], aisPoints1[j].X, aisPoints1[j].Y * a6[i] * chk.MultiplyKoef));

                foreach (aisVector3D ao in oPts)
                    ao.Y += ao.X * Math.Tan(generalPSData.ObliquityRadian);

                // When the original cantilever was practically zero, points outside the outer
                // girder lines (with 0.0001 slack) are removed.
                if (a1 < 0.0001)
                {
                    var ats = oPts.Where(vc => vc.X < HH[1] - 0.0001).ToList();
                    foreach (aisVector3D vc in ats)
                        oPts.Remove(vc);
                }
                if (a2 < 0.0001)
                {
                    var ats = oPts.Where(vc => vc.X > HH[HH.Length - 2] + 0.0001).ToList();
                    foreach (aisVector3D vc in ats)
                        oPts.Remove(vc);

                }
                PSData.K1 = a1;
                PSData.K2 = a2;

                AisGenCore.ais7PassConditionData pcd = new AisGenCore.ais7PassConditionData(chk.Type);

                pcd.lambda = Lp;
                // The name ends in " в опорном сечении" at xkj = 0, in " в середине пролета" at
                // 0.5, and otherwise in the folded distance xkj·Lp with three decimals.
                string appPos = string.Format(", y = {0} м", (xkj * Lp).ToString("F3"));
                if (xkj.IsZero())
                    appPos = " в опорном сечении";
                if (Math.Abs(xkj - 0.5).IsZero())
                    appPos = " в середине пролета";
                 
                pcd.ElemName = string.Format("Б{0}{1}", chk.BeamNumber, appPos);
                pcd.surfaceData = oPts.ToArray();

                pcdList.Add(pcd);
            }
        }
    }
}
