// Typed DataSets of the reports, in their plainest form: the tables and columns that the reports fill and read.
using System;
using System.Data;
using Ais7ClientModuleReportCommon;

namespace Ais7ClientModuleReportCommon.Passport
{
  public class ais7ReportDataSetPasport : DataSet
  {
    public ais7ReportDataSetPasport() { DataSetName = "ais7ReportDataSetPasport"; Tables.AddRange(new DataTable[] { Antiseysmic, Approach, Automatics, BPDriveways, BPFlush, BPSafe, BPSideWalk, BPSlopes, BPSpan, BasicTube, BridgePainting, BridgeRailway, CommonData, Communications, ConcreteSpan, DefectJoint, Docs, DrivewayCloth, DrivewayGeometry, DrivewayRestriction, DrivewaySafe, DrivewaySlope, Driveways, Energy, Excavation, Fire, Fixed, Flush, FootSlope, GallerySite, GroundStuff, HighwaBridgeWay, ISSObook, IceCut, LOS, LOSSite, Light, MovableSpan, NormWorks, Obstacle, ObstacleConstFlow, ObstaclePeriodicFlow, ObstacleRailRoad, ObstacleRoad, OperatingStuff, Overplate, PS, Pedestrian, PedestrianBridge, RegConstr, ServiceOrg, SpecCond, SpecialBridge, Strength, Support, SupportNode, TubeSector, Tunnel, TunnelDefJoint, TunnelSite, Underground, UndergroundCommon, Vents, Wall, WallSite }); }

    public AntiseysmicDataTable Antiseysmic { get; } = new AntiseysmicDataTable();
    public class AntiseysmicDataTable : ais7TypedTable<AntiseysmicRow>
    {
      public AntiseysmicDataTable() : base("Antiseysmic", b => new AntiseysmicRow(b), "N", typeof(string), "AType", typeof(string), "AExtra", typeof(string)) { }
      public AntiseysmicRow NewAntiseysmicRow() => (AntiseysmicRow)NewRow();
      public void AddAntiseysmicRow(AntiseysmicRow row) => Rows.Add(row);
    }
    public class AntiseysmicRow : DataRow
    {
      internal AntiseysmicRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string AType { get => this.Value<string>("AType"); set => this["AType"] = value; }
      public string AExtra { get => this.Value<string>("AExtra"); set => this["AExtra"] = value; }
    }

    public ApproachDataTable Approach { get; } = new ApproachDataTable();
    public class ApproachDataTable : ais7TypedTable<ApproachRow>
    {
      public ApproachDataTable() : base("Approach", b => new ApproachRow(b), "A22Pos", typeof(string), "A23NLines", typeof(string), "A25Mat", typeof(string), "A26Slope", typeof(string), "A27Left", typeof(string), "A28Right", typeof(string), "A24Width", typeof(object), "A41N", typeof(string), "A42Type", typeof(string), "A43Extra", typeof(string), "A1Type", typeof(string), "A3ConstrType", typeof(string), "A4SizeType", typeof(string), "A6HasFlush", typeof(string), "A7HasSign", typeof(string), "A8Extra", typeof(string), "A2FillHeight", typeof(object), "A51N", typeof(string), "A52Sign", typeof(string), "A53SignInfo", typeof(string)) { }
      public ApproachRow NewApproachRow() => (ApproachRow)NewRow();
      public void AddApproachRow(ApproachRow row) => Rows.Add(row);
    }
    public class ApproachRow : DataRow
    {
      internal ApproachRow(DataRowBuilder builder) : base(builder) { }
      public string A22Pos { get => this.Value<string>("A22Pos"); set => this["A22Pos"] = value; }
      public string A23NLines { get => this.Value<string>("A23NLines"); set => this["A23NLines"] = value; }
      public string A25Mat { get => this.Value<string>("A25Mat"); set => this["A25Mat"] = value; }
      public string A26Slope { get => this.Value<string>("A26Slope"); set => this["A26Slope"] = value; }
      public string A27Left { get => this.Value<string>("A27Left"); set => this["A27Left"] = value; }
      public string A28Right { get => this.Value<string>("A28Right"); set => this["A28Right"] = value; }
      public object A24Width { get => this.Value<object>("A24Width"); set => this["A24Width"] = value; }
      public string A41N { get => this.Value<string>("A41N"); set => this["A41N"] = value; }
      public string A42Type { get => this.Value<string>("A42Type"); set => this["A42Type"] = value; }
      public string A43Extra { get => this.Value<string>("A43Extra"); set => this["A43Extra"] = value; }
      public string A1Type { get => this.Value<string>("A1Type"); set => this["A1Type"] = value; }
      public string A3ConstrType { get => this.Value<string>("A3ConstrType"); set => this["A3ConstrType"] = value; }
      public string A4SizeType { get => this.Value<string>("A4SizeType"); set => this["A4SizeType"] = value; }
      public string A6HasFlush { get => this.Value<string>("A6HasFlush"); set => this["A6HasFlush"] = value; }
      public string A7HasSign { get => this.Value<string>("A7HasSign"); set => this["A7HasSign"] = value; }
      public string A8Extra { get => this.Value<string>("A8Extra"); set => this["A8Extra"] = value; }
      public object A2FillHeight { get => this.Value<object>("A2FillHeight"); set => this["A2FillHeight"] = value; }
      public string A51N { get => this.Value<string>("A51N"); set => this["A51N"] = value; }
      public string A52Sign { get => this.Value<string>("A52Sign"); set => this["A52Sign"] = value; }
      public string A53SignInfo { get => this.Value<string>("A53SignInfo"); set => this["A53SignInfo"] = value; }
    }

    public AutomaticsDataTable Automatics { get; } = new AutomaticsDataTable();
    public class AutomaticsDataTable : ais7TypedTable<AutomaticsRow>
    {
      public AutomaticsDataTable() : base("Automatics", b => new AutomaticsRow(b), "N", typeof(string), "AType", typeof(string), "AExtra", typeof(string)) { }
      public AutomaticsRow NewAutomaticsRow() => (AutomaticsRow)NewRow();
      public void AddAutomaticsRow(AutomaticsRow row) => Rows.Add(row);
    }
    public class AutomaticsRow : DataRow
    {
      internal AutomaticsRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string AType { get => this.Value<string>("AType"); set => this["AType"] = value; }
      public string AExtra { get => this.Value<string>("AExtra"); set => this["AExtra"] = value; }
    }

    public BPDrivewaysDataTable BPDriveways { get; } = new BPDrivewaysDataTable();
    public class BPDrivewaysDataTable : ais7TypedTable<BPDrivewaysRow>
    {
      public BPDrivewaysDataTable() : base("BPDriveways", b => new BPDrivewaysRow(b), "BPDN", typeof(short), "BPDDrivePos", typeof(string), "BPDExtra", typeof(string), "BPDdriveWdth", typeof(object), "BPDleftWdth", typeof(object), "BPDrightWdth", typeof(object), "BPDAreaWidth", typeof(object)) { }
      public BPDrivewaysRow NewBPDrivewaysRow() => (BPDrivewaysRow)NewRow();
      public void AddBPDrivewaysRow(BPDrivewaysRow row) => Rows.Add(row);
    }
    public class BPDrivewaysRow : DataRow
    {
      internal BPDrivewaysRow(DataRowBuilder builder) : base(builder) { }
      public short BPDN { get => this.Value<short>("BPDN"); set => this["BPDN"] = value; }
      public string BPDDrivePos { get => this.Value<string>("BPDDrivePos"); set => this["BPDDrivePos"] = value; }
      public string BPDExtra { get => this.Value<string>("BPDExtra"); set => this["BPDExtra"] = value; }
      public object BPDdriveWdth { get => this.Value<object>("BPDdriveWdth"); set => this["BPDdriveWdth"] = value; }
      public object BPDleftWdth { get => this.Value<object>("BPDleftWdth"); set => this["BPDleftWdth"] = value; }
      public object BPDrightWdth { get => this.Value<object>("BPDrightWdth"); set => this["BPDrightWdth"] = value; }
      public object BPDAreaWidth { get => this.Value<object>("BPDAreaWidth"); set => this["BPDAreaWidth"] = value; }
    }

    public BPFlushDataTable BPFlush { get; } = new BPFlushDataTable();
    public class BPFlushDataTable : ais7TypedTable<BPFlushRow>
    {
      public BPFlushDataTable() : base("BPFlush", b => new BPFlushRow(b), "N", typeof(short), "Type", typeof(string), "Extra", typeof(string)) { }
      public BPFlushRow NewBPFlushRow() => (BPFlushRow)NewRow();
      public void AddBPFlushRow(BPFlushRow row) => Rows.Add(row);
    }
    public class BPFlushRow : DataRow
    {
      internal BPFlushRow(DataRowBuilder builder) : base(builder) { }
      public short N { get => this.Value<short>("N"); set => this["N"] = value; }
      public string Type { get => this.Value<string>("Type"); set => this["Type"] = value; }
      public string Extra { get => this.Value<string>("Extra"); set => this["Extra"] = value; }
    }

    public BPSafeDataTable BPSafe { get; } = new BPSafeDataTable();
    public class BPSafeDataTable : ais7TypedTable<BPSafeRow>
    {
      public BPSafeDataTable() : base("BPSafe", b => new BPSafeRow(b), "BPSN", typeof(short), "BPSpos", typeof(string), "BPSleftConstr", typeof(string), "BPSLeftEnergy", typeof(string), "BPSRightConstr", typeof(string), "BPSRightEnergy", typeof(string), "BPSLeftWidth", typeof(object), "BPSLeftHeight", typeof(object), "BPSRightWidth", typeof(object), "BPSRightHeight", typeof(object)) { }
      public BPSafeRow NewBPSafeRow() => (BPSafeRow)NewRow();
      public void AddBPSafeRow(BPSafeRow row) => Rows.Add(row);
    }
    public class BPSafeRow : DataRow
    {
      internal BPSafeRow(DataRowBuilder builder) : base(builder) { }
      public short BPSN { get => this.Value<short>("BPSN"); set => this["BPSN"] = value; }
      public string BPSpos { get => this.Value<string>("BPSpos"); set => this["BPSpos"] = value; }
      public string BPSleftConstr { get => this.Value<string>("BPSleftConstr"); set => this["BPSleftConstr"] = value; }
      public string BPSLeftEnergy { get => this.Value<string>("BPSLeftEnergy"); set => this["BPSLeftEnergy"] = value; }
      public string BPSRightConstr { get => this.Value<string>("BPSRightConstr"); set => this["BPSRightConstr"] = value; }
      public string BPSRightEnergy { get => this.Value<string>("BPSRightEnergy"); set => this["BPSRightEnergy"] = value; }
      public object BPSLeftWidth { get => this.Value<object>("BPSLeftWidth"); set => this["BPSLeftWidth"] = value; }
      public object BPSLeftHeight { get => this.Value<object>("BPSLeftHeight"); set => this["BPSLeftHeight"] = value; }
      public object BPSRightWidth { get => this.Value<object>("BPSRightWidth"); set => this["BPSRightWidth"] = value; }
      public object BPSRightHeight { get => this.Value<object>("BPSRightHeight"); set => this["BPSRightHeight"] = value; }
    }

    public BPSideWalkDataTable BPSideWalk { get; } = new BPSideWalkDataTable();
    public class BPSideWalkDataTable : ais7TypedTable<BPSideWalkRow>
    {
      public BPSideWalkDataTable() : base("BPSideWalk", b => new BPSideWalkRow(b), "N", typeof(short), "BPSPos", typeof(string), "BPSType", typeof(string), "BPSMat", typeof(string), "BPSRailingType", typeof(string), "BPSProtect", typeof(string), "BPSExtra", typeof(string), "BPSWidth", typeof(object), "BPSRailingHeight", typeof(object)) { }
      public BPSideWalkRow NewBPSideWalkRow() => (BPSideWalkRow)NewRow();
      public void AddBPSideWalkRow(BPSideWalkRow row) => Rows.Add(row);
    }
    public class BPSideWalkRow : DataRow
    {
      internal BPSideWalkRow(DataRowBuilder builder) : base(builder) { }
      public short N { get => this.Value<short>("N"); set => this["N"] = value; }
      public string BPSPos { get => this.Value<string>("BPSPos"); set => this["BPSPos"] = value; }
      public string BPSType { get => this.Value<string>("BPSType"); set => this["BPSType"] = value; }
      public string BPSMat { get => this.Value<string>("BPSMat"); set => this["BPSMat"] = value; }
      public string BPSRailingType { get => this.Value<string>("BPSRailingType"); set => this["BPSRailingType"] = value; }
      public string BPSProtect { get => this.Value<string>("BPSProtect"); set => this["BPSProtect"] = value; }
      public string BPSExtra { get => this.Value<string>("BPSExtra"); set => this["BPSExtra"] = value; }
      public object BPSWidth { get => this.Value<object>("BPSWidth"); set => this["BPSWidth"] = value; }
      public object BPSRailingHeight { get => this.Value<object>("BPSRailingHeight"); set => this["BPSRailingHeight"] = value; }
    }

    public BPSlopesDataTable BPSlopes { get; } = new BPSlopesDataTable();
    public class BPSlopesDataTable : ais7TypedTable<BPSlopesRow>
    {
      public BPSlopesDataTable() : base("BPSlopes", b => new BPSlopesRow(b), "N", typeof(short), "Ncur", typeof(short), "BPSHasLongSlope", typeof(string), "BPSWideSlopeType", typeof(string), "Extra", typeof(string), "BPSLongSlope", typeof(object), "BPSWideSlope", typeof(object)) { }
      public BPSlopesRow NewBPSlopesRow() => (BPSlopesRow)NewRow();
      public void AddBPSlopesRow(BPSlopesRow row) => Rows.Add(row);
    }
    public class BPSlopesRow : DataRow
    {
      internal BPSlopesRow(DataRowBuilder builder) : base(builder) { }
      public short N { get => this.Value<short>("N"); set => this["N"] = value; }
      public short Ncur { get => this.Value<short>("Ncur"); set => this["Ncur"] = value; }
      public string BPSHasLongSlope { get => this.Value<string>("BPSHasLongSlope"); set => this["BPSHasLongSlope"] = value; }
      public string BPSWideSlopeType { get => this.Value<string>("BPSWideSlopeType"); set => this["BPSWideSlopeType"] = value; }
      public string Extra { get => this.Value<string>("Extra"); set => this["Extra"] = value; }
      public object BPSLongSlope { get => this.Value<object>("BPSLongSlope"); set => this["BPSLongSlope"] = value; }
      public object BPSWideSlope { get => this.Value<object>("BPSWideSlope"); set => this["BPSWideSlope"] = value; }
    }

    public BPSpanDataTable BPSpan { get; } = new BPSpanDataTable();
    public class BPSpanDataTable : ais7TypedTable<BPSpanRow>
    {
      public BPSpanDataTable() : base("BPSpan", b => new BPSpanRow(b), "Info", typeof(string), "PS1N", typeof(string), "PS2Static", typeof(string), "PS3TypeMain", typeof(string), "PS4Mat", typeof(string), "PS5ConstrType", typeof(string), "PS6DriveLevel", typeof(string), "PS7TypeProj", typeof(string), "PS8CalcLoad", typeof(string), "PS9YearMade", typeof(string), "PS10YearSet", typeof(string), "PS11LongScheme", typeof(string), "PS14WideUnite", typeof(string), "PS15LongUnite", typeof(string), "PS16NMainConstr", typeof(string), "PS18Extra", typeof(string), "N", typeof(int), "PS20RailType", typeof(string), "PS22ClothType", typeof(string), "PS24Mat", typeof(string), "PS25HydroType", typeof(string), "PS26HydroMat", typeof(string), "PS27HasSafe", typeof(object), "PS28Extra", typeof(string), "PS12FullLength", typeof(object), "PS13FullWidth", typeof(object), "PS17HMainConstr", typeof(object), "PS19WalkWidth", typeof(object), "PS21RailHeight", typeof(object), "PS23ClothWidth", typeof(object)) { }
      public BPSpanRow NewBPSpanRow() => (BPSpanRow)NewRow();
      public void AddBPSpanRow(BPSpanRow row) => Rows.Add(row);
    }
    public class BPSpanRow : DataRow
    {
      internal BPSpanRow(DataRowBuilder builder) : base(builder) { }
      public string Info { get => this.Value<string>("Info"); set => this["Info"] = value; }
      public string PS1N { get => this.Value<string>("PS1N"); set => this["PS1N"] = value; }
      public string PS2Static { get => this.Value<string>("PS2Static"); set => this["PS2Static"] = value; }
      public string PS3TypeMain { get => this.Value<string>("PS3TypeMain"); set => this["PS3TypeMain"] = value; }
      public string PS4Mat { get => this.Value<string>("PS4Mat"); set => this["PS4Mat"] = value; }
      public string PS5ConstrType { get => this.Value<string>("PS5ConstrType"); set => this["PS5ConstrType"] = value; }
      public string PS6DriveLevel { get => this.Value<string>("PS6DriveLevel"); set => this["PS6DriveLevel"] = value; }
      public string PS7TypeProj { get => this.Value<string>("PS7TypeProj"); set => this["PS7TypeProj"] = value; }
      public string PS8CalcLoad { get => this.Value<string>("PS8CalcLoad"); set => this["PS8CalcLoad"] = value; }
      public string PS9YearMade { get => this.Value<string>("PS9YearMade"); set => this["PS9YearMade"] = value; }
      public string PS10YearSet { get => this.Value<string>("PS10YearSet"); set => this["PS10YearSet"] = value; }
      public string PS11LongScheme { get => this.Value<string>("PS11LongScheme"); set => this["PS11LongScheme"] = value; }
      public string PS14WideUnite { get => this.Value<string>("PS14WideUnite"); set => this["PS14WideUnite"] = value; }
      public string PS15LongUnite { get => this.Value<string>("PS15LongUnite"); set => this["PS15LongUnite"] = value; }
      public string PS16NMainConstr { get => this.Value<string>("PS16NMainConstr"); set => this["PS16NMainConstr"] = value; }
      public string PS18Extra { get => this.Value<string>("PS18Extra"); set => this["PS18Extra"] = value; }
      public int N { get => this.Value<int>("N"); set => this["N"] = value; }
      public string PS20RailType { get => this.Value<string>("PS20RailType"); set => this["PS20RailType"] = value; }
      public string PS22ClothType { get => this.Value<string>("PS22ClothType"); set => this["PS22ClothType"] = value; }
      public string PS24Mat { get => this.Value<string>("PS24Mat"); set => this["PS24Mat"] = value; }
      public string PS25HydroType { get => this.Value<string>("PS25HydroType"); set => this["PS25HydroType"] = value; }
      public string PS26HydroMat { get => this.Value<string>("PS26HydroMat"); set => this["PS26HydroMat"] = value; }
      public object PS27HasSafe { get => this.Value<object>("PS27HasSafe"); set => this["PS27HasSafe"] = value; }
      public string PS28Extra { get => this.Value<string>("PS28Extra"); set => this["PS28Extra"] = value; }
      public object PS12FullLength { get => this.Value<object>("PS12FullLength"); set => this["PS12FullLength"] = value; }
      public object PS13FullWidth { get => this.Value<object>("PS13FullWidth"); set => this["PS13FullWidth"] = value; }
      public object PS17HMainConstr { get => this.Value<object>("PS17HMainConstr"); set => this["PS17HMainConstr"] = value; }
      public object PS19WalkWidth { get => this.Value<object>("PS19WalkWidth"); set => this["PS19WalkWidth"] = value; }
      public object PS21RailHeight { get => this.Value<object>("PS21RailHeight"); set => this["PS21RailHeight"] = value; }
      public object PS23ClothWidth { get => this.Value<object>("PS23ClothWidth"); set => this["PS23ClothWidth"] = value; }
    }

    public BasicTubeDataTable BasicTube { get; } = new BasicTubeDataTable();
    public class BasicTubeDataTable : ais7TypedTable<BasicTubeRow>
    {
      public BasicTubeDataTable() : base("BasicTube", b => new BasicTubeRow(b), "BT1Type", typeof(string), "BT7Timing", typeof(string), "BT8ProjLoad", typeof(string), "BT9TechLift", typeof(string), "BT10InputConstr", typeof(string), "BT11InputMat", typeof(string), "BT12InputBaseConstr", typeof(string), "BT13InputBaseMat", typeof(string), "BT14InputType", typeof(string), "BT15OutputConstr", typeof(string), "BT16OutputMat", typeof(string), "BT17OutputBaseConstr", typeof(string), "BT18OutputBaseMat", typeof(string), "BT19OutputType", typeof(string), "BT20HasAntiseysmic", typeof(string), "BT21HasOperating", typeof(string), "BT22HasComm", typeof(string), "BT23HasRegConstr", typeof(string), "BT24HasStrength", typeof(string), "BT25HasTechDocs", typeof(string), "BT26Extra", typeof(string), "BT2Cos", typeof(object), "BT3FullLength", typeof(object), "BT4FillHeight", typeof(object), "BT5FillingHeight", typeof(object), "BT6MainAngle", typeof(object)) { }
      public BasicTubeRow NewBasicTubeRow() => (BasicTubeRow)NewRow();
      public void AddBasicTubeRow(BasicTubeRow row) => Rows.Add(row);
    }
    public class BasicTubeRow : DataRow
    {
      internal BasicTubeRow(DataRowBuilder builder) : base(builder) { }
      public string BT1Type { get => this.Value<string>("BT1Type"); set => this["BT1Type"] = value; }
      public string BT7Timing { get => this.Value<string>("BT7Timing"); set => this["BT7Timing"] = value; }
      public string BT8ProjLoad { get => this.Value<string>("BT8ProjLoad"); set => this["BT8ProjLoad"] = value; }
      public string BT9TechLift { get => this.Value<string>("BT9TechLift"); set => this["BT9TechLift"] = value; }
      public string BT10InputConstr { get => this.Value<string>("BT10InputConstr"); set => this["BT10InputConstr"] = value; }
      public string BT11InputMat { get => this.Value<string>("BT11InputMat"); set => this["BT11InputMat"] = value; }
      public string BT12InputBaseConstr { get => this.Value<string>("BT12InputBaseConstr"); set => this["BT12InputBaseConstr"] = value; }
      public string BT13InputBaseMat { get => this.Value<string>("BT13InputBaseMat"); set => this["BT13InputBaseMat"] = value; }
      public string BT14InputType { get => this.Value<string>("BT14InputType"); set => this["BT14InputType"] = value; }
      public string BT15OutputConstr { get => this.Value<string>("BT15OutputConstr"); set => this["BT15OutputConstr"] = value; }
      public string BT16OutputMat { get => this.Value<string>("BT16OutputMat"); set => this["BT16OutputMat"] = value; }
      public string BT17OutputBaseConstr { get => this.Value<string>("BT17OutputBaseConstr"); set => this["BT17OutputBaseConstr"] = value; }
      public string BT18OutputBaseMat { get => this.Value<string>("BT18OutputBaseMat"); set => this["BT18OutputBaseMat"] = value; }
      public string BT19OutputType { get => this.Value<string>("BT19OutputType"); set => this["BT19OutputType"] = value; }
      public string BT20HasAntiseysmic { get => this.Value<string>("BT20HasAntiseysmic"); set => this["BT20HasAntiseysmic"] = value; }
      public string BT21HasOperating { get => this.Value<string>("BT21HasOperating"); set => this["BT21HasOperating"] = value; }
      public string BT22HasComm { get => this.Value<string>("BT22HasComm"); set => this["BT22HasComm"] = value; }
      public string BT23HasRegConstr { get => this.Value<string>("BT23HasRegConstr"); set => this["BT23HasRegConstr"] = value; }
      public string BT24HasStrength { get => this.Value<string>("BT24HasStrength"); set => this["BT24HasStrength"] = value; }
      public string BT25HasTechDocs { get => this.Value<string>("BT25HasTechDocs"); set => this["BT25HasTechDocs"] = value; }
      public string BT26Extra { get => this.Value<string>("BT26Extra"); set => this["BT26Extra"] = value; }
      public object BT2Cos { get => this.Value<object>("BT2Cos"); set => this["BT2Cos"] = value; }
      public object BT3FullLength { get => this.Value<object>("BT3FullLength"); set => this["BT3FullLength"] = value; }
      public object BT4FillHeight { get => this.Value<object>("BT4FillHeight"); set => this["BT4FillHeight"] = value; }
      public object BT5FillingHeight { get => this.Value<object>("BT5FillingHeight"); set => this["BT5FillingHeight"] = value; }
      public object BT6MainAngle { get => this.Value<object>("BT6MainAngle"); set => this["BT6MainAngle"] = value; }
    }

    public BridgePaintingDataTable BridgePainting { get; } = new BridgePaintingDataTable();
    public class BridgePaintingDataTable : ais7TypedTable<BridgePaintingRow>
    {
      public BridgePaintingDataTable() : base("BridgePainting", b => new BridgePaintingRow(b), "BPN", typeof(short), "BPClothType", typeof(string), "BPRoadMat", typeof(string), "BPHydroType", typeof(string), "BPHydroMat", typeof(string), "BPHasPath", typeof(string), "BPHasHydro", typeof(string), "BPExtra", typeof(string), "BPWidth", typeof(object), "BPClothWidth", typeof(object), "BPExtraWidth", typeof(object)) { }
      public BridgePaintingRow NewBridgePaintingRow() => (BridgePaintingRow)NewRow();
      public void AddBridgePaintingRow(BridgePaintingRow row) => Rows.Add(row);
    }
    public class BridgePaintingRow : DataRow
    {
      internal BridgePaintingRow(DataRowBuilder builder) : base(builder) { }
      public short BPN { get => this.Value<short>("BPN"); set => this["BPN"] = value; }
      public string BPClothType { get => this.Value<string>("BPClothType"); set => this["BPClothType"] = value; }
      public string BPRoadMat { get => this.Value<string>("BPRoadMat"); set => this["BPRoadMat"] = value; }
      public string BPHydroType { get => this.Value<string>("BPHydroType"); set => this["BPHydroType"] = value; }
      public string BPHydroMat { get => this.Value<string>("BPHydroMat"); set => this["BPHydroMat"] = value; }
      public string BPHasPath { get => this.Value<string>("BPHasPath"); set => this["BPHasPath"] = value; }
      public string BPHasHydro { get => this.Value<string>("BPHasHydro"); set => this["BPHasHydro"] = value; }
      public string BPExtra { get => this.Value<string>("BPExtra"); set => this["BPExtra"] = value; }
      public object BPWidth { get => this.Value<object>("BPWidth"); set => this["BPWidth"] = value; }
      public object BPClothWidth { get => this.Value<object>("BPClothWidth"); set => this["BPClothWidth"] = value; }
      public object BPExtraWidth { get => this.Value<object>("BPExtraWidth"); set => this["BPExtraWidth"] = value; }
    }

    public BridgeRailwayDataTable BridgeRailway { get; } = new BridgeRailwayDataTable();
    public class BridgeRailwayDataTable : ais7TypedTable<BridgeRailwayRow>
    {
      public BridgeRailwayDataTable() : base("BridgeRailway", b => new BridgeRailwayRow(b), "BRN", typeof(int), "BRrailN", typeof(short), "BRType", typeof(string), "BRLine", typeof(string), "BRHasElectr", typeof(string), "BRpos", typeof(string), "BRHasUnsize", typeof(string), "BRSupportType", typeof(string), "BRExtra", typeof(string), "BRWaysN", typeof(object)) { }
      public BridgeRailwayRow NewBridgeRailwayRow() => (BridgeRailwayRow)NewRow();
      public void AddBridgeRailwayRow(BridgeRailwayRow row) => Rows.Add(row);
    }
    public class BridgeRailwayRow : DataRow
    {
      internal BridgeRailwayRow(DataRowBuilder builder) : base(builder) { }
      public int BRN { get => this.Value<int>("BRN"); set => this["BRN"] = value; }
      public short BRrailN { get => this.Value<short>("BRrailN"); set => this["BRrailN"] = value; }
      public string BRType { get => this.Value<string>("BRType"); set => this["BRType"] = value; }
      public string BRLine { get => this.Value<string>("BRLine"); set => this["BRLine"] = value; }
      public string BRHasElectr { get => this.Value<string>("BRHasElectr"); set => this["BRHasElectr"] = value; }
      public string BRpos { get => this.Value<string>("BRpos"); set => this["BRpos"] = value; }
      public string BRHasUnsize { get => this.Value<string>("BRHasUnsize"); set => this["BRHasUnsize"] = value; }
      public string BRSupportType { get => this.Value<string>("BRSupportType"); set => this["BRSupportType"] = value; }
      public string BRExtra { get => this.Value<string>("BRExtra"); set => this["BRExtra"] = value; }
      public object BRWaysN { get => this.Value<object>("BRWaysN"); set => this["BRWaysN"] = value; }
    }

    public CommonDataDataTable CommonData { get; } = new CommonDataDataTable();
    public class CommonDataDataTable : ais7TypedTable<CommonDataRow>
    {
      public CommonDataDataTable() : base("CommonData", b => new CommonDataRow(b), "Direct", typeof(string), "SuperType", typeof(string), "IssoType", typeof(string), "ExtraId", typeof(string), "Temporary", typeof(string), "Region", typeof(string), "RoadName", typeof(string), "Place", typeof(string), "CrossType", typeof(string), "Category", typeof(string), "Nearest", typeof(string), "ProjectOrg", typeof(string), "BuildOrg", typeof(string), "OperOrg", typeof(string), "ExamOrg", typeof(string), "Extra", typeof(string), "StartLat", typeof(object), "StartLong", typeof(object), "EndLat", typeof(object), "EndLong", typeof(object), "Length", typeof(double), "NearestDist", typeof(object), "YearBegin", typeof(object), "YearEnd", typeof(object), "PrepType", typeof(object), "PrepName", typeof(object)) { }
      public CommonDataRow NewCommonDataRow() => (CommonDataRow)NewRow();
      public void AddCommonDataRow(CommonDataRow row) => Rows.Add(row);
    }
    public class CommonDataRow : DataRow
    {
      internal CommonDataRow(DataRowBuilder builder) : base(builder) { }
      public string Direct { get => this.Value<string>("Direct"); set => this["Direct"] = value; }
      public string SuperType { get => this.Value<string>("SuperType"); set => this["SuperType"] = value; }
      public string IssoType { get => this.Value<string>("IssoType"); set => this["IssoType"] = value; }
      public string ExtraId { get => this.Value<string>("ExtraId"); set => this["ExtraId"] = value; }
      public string Temporary { get => this.Value<string>("Temporary"); set => this["Temporary"] = value; }
      public string Region { get => this.Value<string>("Region"); set => this["Region"] = value; }
      public string RoadName { get => this.Value<string>("RoadName"); set => this["RoadName"] = value; }
      public string Place { get => this.Value<string>("Place"); set => this["Place"] = value; }
      public string CrossType { get => this.Value<string>("CrossType"); set => this["CrossType"] = value; }
      public string Category { get => this.Value<string>("Category"); set => this["Category"] = value; }
      public string Nearest { get => this.Value<string>("Nearest"); set => this["Nearest"] = value; }
      public string ProjectOrg { get => this.Value<string>("ProjectOrg"); set => this["ProjectOrg"] = value; }
      public string BuildOrg { get => this.Value<string>("BuildOrg"); set => this["BuildOrg"] = value; }
      public string OperOrg { get => this.Value<string>("OperOrg"); set => this["OperOrg"] = value; }
      public string ExamOrg { get => this.Value<string>("ExamOrg"); set => this["ExamOrg"] = value; }
      public string Extra { get => this.Value<string>("Extra"); set => this["Extra"] = value; }
      public object StartLat { get => this.Value<object>("StartLat"); set => this["StartLat"] = value; }
      public object StartLong { get => this.Value<object>("StartLong"); set => this["StartLong"] = value; }
      public object EndLat { get => this.Value<object>("EndLat"); set => this["EndLat"] = value; }
      public object EndLong { get => this.Value<object>("EndLong"); set => this["EndLong"] = value; }
      public double Length { get => this.Value<double>("Length"); set => this["Length"] = value; }
      public object NearestDist { get => this.Value<object>("NearestDist"); set => this["NearestDist"] = value; }
      public object YearBegin { get => this.Value<object>("YearBegin"); set => this["YearBegin"] = value; }
      public object YearEnd { get => this.Value<object>("YearEnd"); set => this["YearEnd"] = value; }
      public object PrepType { get => this.Value<object>("PrepType"); set => this["PrepType"] = value; }
      public object PrepName { get => this.Value<object>("PrepName"); set => this["PrepName"] = value; }
    }

    public CommunicationsDataTable Communications { get; } = new CommunicationsDataTable();
    public class CommunicationsDataTable : ais7TypedTable<CommunicationsRow>
    {
      public CommunicationsDataTable() : base("Communications", b => new CommunicationsRow(b), "N", typeof(string), "CommType", typeof(string), "CommExtra", typeof(string)) { }
      public CommunicationsRow NewCommunicationsRow() => (CommunicationsRow)NewRow();
      public void AddCommunicationsRow(CommunicationsRow row) => Rows.Add(row);
    }
    public class CommunicationsRow : DataRow
    {
      internal CommunicationsRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string CommType { get => this.Value<string>("CommType"); set => this["CommType"] = value; }
      public string CommExtra { get => this.Value<string>("CommExtra"); set => this["CommExtra"] = value; }
    }

    public ConcreteSpanDataTable ConcreteSpan { get; } = new ConcreteSpanDataTable();
    public class ConcreteSpanDataTable : ais7TypedTable<ConcreteSpanRow>
    {
      public ConcreteSpanDataTable() : base("ConcreteSpan", b => new ConcreteSpanRow(b), "N", typeof(int), "CS20WideScheme", typeof(string), "CS23NWide", typeof(string), "CS19Calc", typeof(object), "CS21PlateWidth", typeof(object), "CS22EdgeWidth", typeof(object), "CS24HWide", typeof(object), "CS25WWide", typeof(object)) { }
      public ConcreteSpanRow NewConcreteSpanRow() => (ConcreteSpanRow)NewRow();
      public void AddConcreteSpanRow(ConcreteSpanRow row) => Rows.Add(row);
    }
    public class ConcreteSpanRow : DataRow
    {
      internal ConcreteSpanRow(DataRowBuilder builder) : base(builder) { }
      public int N { get => this.Value<int>("N"); set => this["N"] = value; }
      public string CS20WideScheme { get => this.Value<string>("CS20WideScheme"); set => this["CS20WideScheme"] = value; }
      public string CS23NWide { get => this.Value<string>("CS23NWide"); set => this["CS23NWide"] = value; }
      public object CS19Calc { get => this.Value<object>("CS19Calc"); set => this["CS19Calc"] = value; }
      public object CS21PlateWidth { get => this.Value<object>("CS21PlateWidth"); set => this["CS21PlateWidth"] = value; }
      public object CS22EdgeWidth { get => this.Value<object>("CS22EdgeWidth"); set => this["CS22EdgeWidth"] = value; }
      public object CS24HWide { get => this.Value<object>("CS24HWide"); set => this["CS24HWide"] = value; }
      public object CS25WWide { get => this.Value<object>("CS25WWide"); set => this["CS25WWide"] = value; }
    }

    public DefectJointDataTable DefectJoint { get; } = new DefectJointDataTable();
    public class DefectJointDataTable : ais7TypedTable<DefectJointRow>
    {
      public DefectJointDataTable() : base("DefectJoint", b => new DefectJointRow(b), "DefN", typeof(short), "DefConstrType", typeof(string), "DefPos", typeof(string), "DefExtra", typeof(string)) { }
      public DefectJointRow NewDefectJointRow() => (DefectJointRow)NewRow();
      public void AddDefectJointRow(DefectJointRow row) => Rows.Add(row);
    }
    public class DefectJointRow : DataRow
    {
      internal DefectJointRow(DataRowBuilder builder) : base(builder) { }
      public short DefN { get => this.Value<short>("DefN"); set => this["DefN"] = value; }
      public string DefConstrType { get => this.Value<string>("DefConstrType"); set => this["DefConstrType"] = value; }
      public string DefPos { get => this.Value<string>("DefPos"); set => this["DefPos"] = value; }
      public string DefExtra { get => this.Value<string>("DefExtra"); set => this["DefExtra"] = value; }
    }

    public DocsDataTable Docs { get; } = new DocsDataTable();
    public class DocsDataTable : ais7TypedTable<DocsRow>
    {
      public DocsDataTable() : base("Docs", b => new DocsRow(b), "DocsN", typeof(string), "DocsType", typeof(string), "DocsName", typeof(string), "DocsYear", typeof(string), "DocsOrg", typeof(string), "DocsPlace", typeof(string)) { }
      public DocsRow NewDocsRow() => (DocsRow)NewRow();
      public void AddDocsRow(DocsRow row) => Rows.Add(row);
    }
    public class DocsRow : DataRow
    {
      internal DocsRow(DataRowBuilder builder) : base(builder) { }
      public string DocsN { get => this.Value<string>("DocsN"); set => this["DocsN"] = value; }
      public string DocsType { get => this.Value<string>("DocsType"); set => this["DocsType"] = value; }
      public string DocsName { get => this.Value<string>("DocsName"); set => this["DocsName"] = value; }
      public string DocsYear { get => this.Value<string>("DocsYear"); set => this["DocsYear"] = value; }
      public string DocsOrg { get => this.Value<string>("DocsOrg"); set => this["DocsOrg"] = value; }
      public string DocsPlace { get => this.Value<string>("DocsPlace"); set => this["DocsPlace"] = value; }
    }

    public DrivewayClothDataTable DrivewayCloth { get; } = new DrivewayClothDataTable();
    public class DrivewayClothDataTable : ais7TypedTable<DrivewayClothRow>
    {
      public DrivewayClothDataTable() : base("DrivewayCloth", b => new DrivewayClothRow(b), "DC01Pos", typeof(string), "DC02N", typeof(short), "DC03BaseType", typeof(string), "DC04ClothType", typeof(string), "DC06CoverMat", typeof(string), "DC08HydroType", typeof(string), "DC09HydroMat", typeof(string), "DC05Width", typeof(object), "DC07ExtraWidth", typeof(object)) { }
      public DrivewayClothRow NewDrivewayClothRow() => (DrivewayClothRow)NewRow();
      public void AddDrivewayClothRow(DrivewayClothRow row) => Rows.Add(row);
    }
    public class DrivewayClothRow : DataRow
    {
      internal DrivewayClothRow(DataRowBuilder builder) : base(builder) { }
      public string DC01Pos { get => this.Value<string>("DC01Pos"); set => this["DC01Pos"] = value; }
      public short DC02N { get => this.Value<short>("DC02N"); set => this["DC02N"] = value; }
      public string DC03BaseType { get => this.Value<string>("DC03BaseType"); set => this["DC03BaseType"] = value; }
      public string DC04ClothType { get => this.Value<string>("DC04ClothType"); set => this["DC04ClothType"] = value; }
      public string DC06CoverMat { get => this.Value<string>("DC06CoverMat"); set => this["DC06CoverMat"] = value; }
      public string DC08HydroType { get => this.Value<string>("DC08HydroType"); set => this["DC08HydroType"] = value; }
      public string DC09HydroMat { get => this.Value<string>("DC09HydroMat"); set => this["DC09HydroMat"] = value; }
      public object DC05Width { get => this.Value<object>("DC05Width"); set => this["DC05Width"] = value; }
      public object DC07ExtraWidth { get => this.Value<object>("DC07ExtraWidth"); set => this["DC07ExtraWidth"] = value; }
    }

    public DrivewayGeometryDataTable DrivewayGeometry { get; } = new DrivewayGeometryDataTable();
    public class DrivewayGeometryDataTable : ais7TypedTable<DrivewayGeometryRow>
    {
      public DrivewayGeometryDataTable() : base("DrivewayGeometry", b => new DrivewayGeometryRow(b), "DG01Pos", typeof(string), "DG02N", typeof(short), "DG07HasPedestrian", typeof(string), "DG08Extra", typeof(string), "DG03Length", typeof(object), "DG04Width", typeof(object), "DG05LeftWidth", typeof(object), "DG06RightWidth", typeof(object)) { }
      public DrivewayGeometryRow NewDrivewayGeometryRow() => (DrivewayGeometryRow)NewRow();
      public void AddDrivewayGeometryRow(DrivewayGeometryRow row) => Rows.Add(row);
    }
    public class DrivewayGeometryRow : DataRow
    {
      internal DrivewayGeometryRow(DataRowBuilder builder) : base(builder) { }
      public string DG01Pos { get => this.Value<string>("DG01Pos"); set => this["DG01Pos"] = value; }
      public short DG02N { get => this.Value<short>("DG02N"); set => this["DG02N"] = value; }
      public string DG07HasPedestrian { get => this.Value<string>("DG07HasPedestrian"); set => this["DG07HasPedestrian"] = value; }
      public string DG08Extra { get => this.Value<string>("DG08Extra"); set => this["DG08Extra"] = value; }
      public object DG03Length { get => this.Value<object>("DG03Length"); set => this["DG03Length"] = value; }
      public object DG04Width { get => this.Value<object>("DG04Width"); set => this["DG04Width"] = value; }
      public object DG05LeftWidth { get => this.Value<object>("DG05LeftWidth"); set => this["DG05LeftWidth"] = value; }
      public object DG06RightWidth { get => this.Value<object>("DG06RightWidth"); set => this["DG06RightWidth"] = value; }
    }

    public DrivewayRestrictionDataTable DrivewayRestriction { get; } = new DrivewayRestrictionDataTable();
    public class DrivewayRestrictionDataTable : ais7TypedTable<DrivewayRestrictionRow>
    {
      public DrivewayRestrictionDataTable() : base("DrivewayRestriction", b => new DrivewayRestrictionRow(b), "Placement", typeof(string), "Extra", typeof(string), "DateBegin", typeof(object), "DateEnd", typeof(object)) { }
      public DrivewayRestrictionRow NewDrivewayRestrictionRow() => (DrivewayRestrictionRow)NewRow();
      public void AddDrivewayRestrictionRow(DrivewayRestrictionRow row) => Rows.Add(row);
    }
    public class DrivewayRestrictionRow : DataRow
    {
      internal DrivewayRestrictionRow(DataRowBuilder builder) : base(builder) { }
      public string Placement { get => this.Value<string>("Placement"); set => this["Placement"] = value; }
      public string Extra { get => this.Value<string>("Extra"); set => this["Extra"] = value; }
      public object DateBegin { get => this.Value<object>("DateBegin"); set => this["DateBegin"] = value; }
      public object DateEnd { get => this.Value<object>("DateEnd"); set => this["DateEnd"] = value; }
    }

    public DrivewaySafeDataTable DrivewaySafe { get; } = new DrivewaySafeDataTable();
    public class DrivewaySafeDataTable : ais7TypedTable<DrivewaySafeRow>
    {
      public DrivewaySafeDataTable() : base("DrivewaySafe", b => new DrivewaySafeRow(b), "DS01Pos", typeof(string), "DS02N", typeof(short), "DS03LeftConstr", typeof(string), "DS07RightConstr", typeof(string), "DS04LeftWidth", typeof(object), "DS05LeftHeight", typeof(object), "DS06LeftEnergy", typeof(object), "DS08RightWidth", typeof(object), "DS09RightHeight", typeof(object), "DS10RightEnergy", typeof(object)) { }
      public DrivewaySafeRow NewDrivewaySafeRow() => (DrivewaySafeRow)NewRow();
      public void AddDrivewaySafeRow(DrivewaySafeRow row) => Rows.Add(row);
    }
    public class DrivewaySafeRow : DataRow
    {
      internal DrivewaySafeRow(DataRowBuilder builder) : base(builder) { }
      public string DS01Pos { get => this.Value<string>("DS01Pos"); set => this["DS01Pos"] = value; }
      public short DS02N { get => this.Value<short>("DS02N"); set => this["DS02N"] = value; }
      public string DS03LeftConstr { get => this.Value<string>("DS03LeftConstr"); set => this["DS03LeftConstr"] = value; }
      public string DS07RightConstr { get => this.Value<string>("DS07RightConstr"); set => this["DS07RightConstr"] = value; }
      public object DS04LeftWidth { get => this.Value<object>("DS04LeftWidth"); set => this["DS04LeftWidth"] = value; }
      public object DS05LeftHeight { get => this.Value<object>("DS05LeftHeight"); set => this["DS05LeftHeight"] = value; }
      public object DS06LeftEnergy { get => this.Value<object>("DS06LeftEnergy"); set => this["DS06LeftEnergy"] = value; }
      public object DS08RightWidth { get => this.Value<object>("DS08RightWidth"); set => this["DS08RightWidth"] = value; }
      public object DS09RightHeight { get => this.Value<object>("DS09RightHeight"); set => this["DS09RightHeight"] = value; }
      public object DS10RightEnergy { get => this.Value<object>("DS10RightEnergy"); set => this["DS10RightEnergy"] = value; }
    }

    public DrivewaySlopeDataTable DrivewaySlope { get; } = new DrivewaySlopeDataTable();
    public class DrivewaySlopeDataTable : ais7TypedTable<DrivewaySlopeRow>
    {
      public DrivewaySlopeDataTable() : base("DrivewaySlope", b => new DrivewaySlopeRow(b), "DS01N", typeof(short), "DS05SlopeType", typeof(string), "DS07Extra", typeof(string), "DS02Length", typeof(object), "DS03MainSlope", typeof(object), "DS04MaxSlope", typeof(object), "DS06CrossSlope", typeof(object)) { }
      public DrivewaySlopeRow NewDrivewaySlopeRow() => (DrivewaySlopeRow)NewRow();
      public void AddDrivewaySlopeRow(DrivewaySlopeRow row) => Rows.Add(row);
    }
    public class DrivewaySlopeRow : DataRow
    {
      internal DrivewaySlopeRow(DataRowBuilder builder) : base(builder) { }
      public short DS01N { get => this.Value<short>("DS01N"); set => this["DS01N"] = value; }
      public string DS05SlopeType { get => this.Value<string>("DS05SlopeType"); set => this["DS05SlopeType"] = value; }
      public string DS07Extra { get => this.Value<string>("DS07Extra"); set => this["DS07Extra"] = value; }
      public object DS02Length { get => this.Value<object>("DS02Length"); set => this["DS02Length"] = value; }
      public object DS03MainSlope { get => this.Value<object>("DS03MainSlope"); set => this["DS03MainSlope"] = value; }
      public object DS04MaxSlope { get => this.Value<object>("DS04MaxSlope"); set => this["DS04MaxSlope"] = value; }
      public object DS06CrossSlope { get => this.Value<object>("DS06CrossSlope"); set => this["DS06CrossSlope"] = value; }
    }

    public DrivewaysDataTable Driveways { get; } = new DrivewaysDataTable();
    public class DrivewaysDataTable : ais7TypedTable<DrivewaysRow>
    {
      public DrivewaysDataTable() : base("Driveways", b => new DrivewaysRow(b), "D1N", typeof(int), "D2Pos", typeof(string), "D3Direction", typeof(string), "D7HasSpeed", typeof(string), "D6Extra", typeof(string), "D4Intense", typeof(object), "D5Intense", typeof(object)) { }
      public DrivewaysRow NewDrivewaysRow() => (DrivewaysRow)NewRow();
      public void AddDrivewaysRow(DrivewaysRow row) => Rows.Add(row);
    }
    public class DrivewaysRow : DataRow
    {
      internal DrivewaysRow(DataRowBuilder builder) : base(builder) { }
      public int D1N { get => this.Value<int>("D1N"); set => this["D1N"] = value; }
      public string D2Pos { get => this.Value<string>("D2Pos"); set => this["D2Pos"] = value; }
      public string D3Direction { get => this.Value<string>("D3Direction"); set => this["D3Direction"] = value; }
      public string D7HasSpeed { get => this.Value<string>("D7HasSpeed"); set => this["D7HasSpeed"] = value; }
      public string D6Extra { get => this.Value<string>("D6Extra"); set => this["D6Extra"] = value; }
      public object D4Intense { get => this.Value<object>("D4Intense"); set => this["D4Intense"] = value; }
      public object D5Intense { get => this.Value<object>("D5Intense"); set => this["D5Intense"] = value; }
    }

    public EnergyDataTable Energy { get; } = new EnergyDataTable();
    public class EnergyDataTable : ais7TypedTable<EnergyRow>
    {
      public EnergyDataTable() : base("Energy", b => new EnergyRow(b), "N", typeof(string), "EType", typeof(string), "EExtra", typeof(string)) { }
      public EnergyRow NewEnergyRow() => (EnergyRow)NewRow();
      public void AddEnergyRow(EnergyRow row) => Rows.Add(row);
    }
    public class EnergyRow : DataRow
    {
      internal EnergyRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string EType { get => this.Value<string>("EType"); set => this["EType"] = value; }
      public string EExtra { get => this.Value<string>("EExtra"); set => this["EExtra"] = value; }
    }

    public ExcavationDataTable Excavation { get; } = new ExcavationDataTable();
    public class ExcavationDataTable : ais7TypedTable<ExcavationRow>
    {
      public ExcavationDataTable() : base("Excavation", b => new ExcavationRow(b), "EInfo", typeof(string), "E01Type", typeof(string), "E02Purpose", typeof(string), "E03Pos", typeof(string), "E05CutForm", typeof(string), "E08HasLining", typeof(string), "E09LiningType", typeof(string), "E10LiningMat", typeof(string), "E11HydroType", typeof(string), "E12HydroMat", typeof(string), "E13Extra", typeof(string), "E04Length", typeof(object), "E06Height", typeof(object), "E07Width", typeof(object)) { }
      public ExcavationRow NewExcavationRow() => (ExcavationRow)NewRow();
      public void AddExcavationRow(ExcavationRow row) => Rows.Add(row);
    }
    public class ExcavationRow : DataRow
    {
      internal ExcavationRow(DataRowBuilder builder) : base(builder) { }
      public string EInfo { get => this.Value<string>("EInfo"); set => this["EInfo"] = value; }
      public string E01Type { get => this.Value<string>("E01Type"); set => this["E01Type"] = value; }
      public string E02Purpose { get => this.Value<string>("E02Purpose"); set => this["E02Purpose"] = value; }
      public string E03Pos { get => this.Value<string>("E03Pos"); set => this["E03Pos"] = value; }
      public string E05CutForm { get => this.Value<string>("E05CutForm"); set => this["E05CutForm"] = value; }
      public string E08HasLining { get => this.Value<string>("E08HasLining"); set => this["E08HasLining"] = value; }
      public string E09LiningType { get => this.Value<string>("E09LiningType"); set => this["E09LiningType"] = value; }
      public string E10LiningMat { get => this.Value<string>("E10LiningMat"); set => this["E10LiningMat"] = value; }
      public string E11HydroType { get => this.Value<string>("E11HydroType"); set => this["E11HydroType"] = value; }
      public string E12HydroMat { get => this.Value<string>("E12HydroMat"); set => this["E12HydroMat"] = value; }
      public string E13Extra { get => this.Value<string>("E13Extra"); set => this["E13Extra"] = value; }
      public object E04Length { get => this.Value<object>("E04Length"); set => this["E04Length"] = value; }
      public object E06Height { get => this.Value<object>("E06Height"); set => this["E06Height"] = value; }
      public object E07Width { get => this.Value<object>("E07Width"); set => this["E07Width"] = value; }
    }

    public FireDataTable Fire { get; } = new FireDataTable();
    public class FireDataTable : ais7TypedTable<FireRow>
    {
      public FireDataTable() : base("Fire", b => new FireRow(b), "N", typeof(string), "FType", typeof(string), "FExtra", typeof(string)) { }
      public FireRow NewFireRow() => (FireRow)NewRow();
      public void AddFireRow(FireRow row) => Rows.Add(row);
    }
    public class FireRow : DataRow
    {
      internal FireRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string FType { get => this.Value<string>("FType"); set => this["FType"] = value; }
      public string FExtra { get => this.Value<string>("FExtra"); set => this["FExtra"] = value; }
    }

    public FixedDataTable Fixed { get; } = new FixedDataTable();
    public class FixedDataTable : ais7TypedTable<FixedRow>
    {
      public FixedDataTable() : base("Fixed", b => new FixedRow(b), "N", typeof(string), "FixYear", typeof(string), "FixType", typeof(string), "FixDescr", typeof(string), "FixProjOrg", typeof(string), "FixOrg", typeof(string)) { }
      public FixedRow NewFixedRow() => (FixedRow)NewRow();
      public void AddFixedRow(FixedRow row) => Rows.Add(row);
    }
    public class FixedRow : DataRow
    {
      internal FixedRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string FixYear { get => this.Value<string>("FixYear"); set => this["FixYear"] = value; }
      public string FixType { get => this.Value<string>("FixType"); set => this["FixType"] = value; }
      public string FixDescr { get => this.Value<string>("FixDescr"); set => this["FixDescr"] = value; }
      public string FixProjOrg { get => this.Value<string>("FixProjOrg"); set => this["FixProjOrg"] = value; }
      public string FixOrg { get => this.Value<string>("FixOrg"); set => this["FixOrg"] = value; }
    }

    public FlushDataTable Flush { get; } = new FlushDataTable();
    public class FlushDataTable : ais7TypedTable<FlushRow>
    {
      public FlushDataTable() : base("Flush", b => new FlushRow(b), "N", typeof(string), "FType", typeof(string), "FExtra", typeof(string)) { }
      public FlushRow NewFlushRow() => (FlushRow)NewRow();
      public void AddFlushRow(FlushRow row) => Rows.Add(row);
    }
    public class FlushRow : DataRow
    {
      internal FlushRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string FType { get => this.Value<string>("FType"); set => this["FType"] = value; }
      public string FExtra { get => this.Value<string>("FExtra"); set => this["FExtra"] = value; }
    }

    public FootSlopeDataTable FootSlope { get; } = new FootSlopeDataTable();
    public class FootSlopeDataTable : ais7TypedTable<FootSlopeRow>
    {
      public FootSlopeDataTable() : base("FootSlope", b => new FootSlopeRow(b), "SlopeN", typeof(short), "SlopeConstr", typeof(string), "SlopeConstrMat", typeof(string), "SlopeStepsMat", typeof(string), "SlopeSpecial", typeof(object), "SlopeLength", typeof(object), "SlopeWidth", typeof(object)) { }
      public FootSlopeRow NewFootSlopeRow() => (FootSlopeRow)NewRow();
      public void AddFootSlopeRow(FootSlopeRow row) => Rows.Add(row);
    }
    public class FootSlopeRow : DataRow
    {
      internal FootSlopeRow(DataRowBuilder builder) : base(builder) { }
      public short SlopeN { get => this.Value<short>("SlopeN"); set => this["SlopeN"] = value; }
      public string SlopeConstr { get => this.Value<string>("SlopeConstr"); set => this["SlopeConstr"] = value; }
      public string SlopeConstrMat { get => this.Value<string>("SlopeConstrMat"); set => this["SlopeConstrMat"] = value; }
      public string SlopeStepsMat { get => this.Value<string>("SlopeStepsMat"); set => this["SlopeStepsMat"] = value; }
      public object SlopeSpecial { get => this.Value<object>("SlopeSpecial"); set => this["SlopeSpecial"] = value; }
      public object SlopeLength { get => this.Value<object>("SlopeLength"); set => this["SlopeLength"] = value; }
      public object SlopeWidth { get => this.Value<object>("SlopeWidth"); set => this["SlopeWidth"] = value; }
    }

    public GallerySiteDataTable GallerySite { get; } = new GallerySiteDataTable();
    public class GallerySiteDataTable : ais7TypedTable<GallerySiteRow>
    {
      public GallerySiteDataTable() : base("GallerySite", b => new GallerySiteRow(b), "GS01N", typeof(short), "GS06MatSlope", typeof(string), "GS07MatFence", typeof(string), "GS08MatOverlap", typeof(string), "GS09HydroType", typeof(string), "GS10HydroMat", typeof(string), "GS11Extra", typeof(string), "GS02Year", typeof(object), "GS03Length", typeof(object), "GS04Height", typeof(object), "GS05Width", typeof(object)) { }
      public GallerySiteRow NewGallerySiteRow() => (GallerySiteRow)NewRow();
      public void AddGallerySiteRow(GallerySiteRow row) => Rows.Add(row);
    }
    public class GallerySiteRow : DataRow
    {
      internal GallerySiteRow(DataRowBuilder builder) : base(builder) { }
      public short GS01N { get => this.Value<short>("GS01N"); set => this["GS01N"] = value; }
      public string GS06MatSlope { get => this.Value<string>("GS06MatSlope"); set => this["GS06MatSlope"] = value; }
      public string GS07MatFence { get => this.Value<string>("GS07MatFence"); set => this["GS07MatFence"] = value; }
      public string GS08MatOverlap { get => this.Value<string>("GS08MatOverlap"); set => this["GS08MatOverlap"] = value; }
      public string GS09HydroType { get => this.Value<string>("GS09HydroType"); set => this["GS09HydroType"] = value; }
      public string GS10HydroMat { get => this.Value<string>("GS10HydroMat"); set => this["GS10HydroMat"] = value; }
      public string GS11Extra { get => this.Value<string>("GS11Extra"); set => this["GS11Extra"] = value; }
      public object GS02Year { get => this.Value<object>("GS02Year"); set => this["GS02Year"] = value; }
      public object GS03Length { get => this.Value<object>("GS03Length"); set => this["GS03Length"] = value; }
      public object GS04Height { get => this.Value<object>("GS04Height"); set => this["GS04Height"] = value; }
      public object GS05Width { get => this.Value<object>("GS05Width"); set => this["GS05Width"] = value; }
    }

    public GroundStuffDataTable GroundStuff { get; } = new GroundStuffDataTable();
    public class GroundStuffDataTable : ais7TypedTable<GroundStuffRow>
    {
      public GroundStuffDataTable() : base("GroundStuff", b => new GroundStuffRow(b), "N", typeof(string), "GSType", typeof(string), "GSExtra", typeof(string)) { }
      public GroundStuffRow NewGroundStuffRow() => (GroundStuffRow)NewRow();
      public void AddGroundStuffRow(GroundStuffRow row) => Rows.Add(row);
    }
    public class GroundStuffRow : DataRow
    {
      internal GroundStuffRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string GSType { get => this.Value<string>("GSType"); set => this["GSType"] = value; }
      public string GSExtra { get => this.Value<string>("GSExtra"); set => this["GSExtra"] = value; }
    }

    public HighwaBridgeWayDataTable HighwaBridgeWay { get; } = new HighwaBridgeWayDataTable();
    public class HighwaBridgeWayDataTable : ais7TypedTable<HighwaBridgeWayRow>
    {
      public HighwaBridgeWayDataTable() : base("HighwaBridgeWay", b => new HighwaBridgeWayRow(b), "HB1LongScheme", typeof(string), "HB4PlanPos", typeof(string), "HB5ProfilePos", typeof(string), "HB8HasHeightLimit", typeof(string), "HB10ProjLoad", typeof(string), "HB11IssoAboveRoad", typeof(string), "HB12RoadCond", typeof(string), "HB14DefJoint", typeof(string), "HB14StepSlope", typeof(string), "HB15HoldConstr", typeof(string), "HB16OperatingStuff", typeof(string), "HB17Strengthening", typeof(string), "HB18Communication", typeof(string), "HB19AntiSeysmic", typeof(string), "HB20IceCrack", typeof(string), "HB21RailWays", typeof(string), "HB22Movable", typeof(string), "HB23ElectroLight", typeof(string), "HB24TechDocs", typeof(string), "HB25Extra", typeof(string), "HB2FullLength", typeof(object), "HB3UnderBridge", typeof(object), "HB6BridgeCos", typeof(object), "HB7TrafficLane", typeof(object), "HB9HeightLimit", typeof(object), "HB13CalcSpeed", typeof(object), "HB26CalcSpeedLim", typeof(object), "HB26ExpSpeedLim", typeof(object), "HB28CalcAK", typeof(object), "HB28ExpAK", typeof(object), "HB29CalcHK", typeof(object), "HB29ExpHK", typeof(object), "HB30CalcCat", typeof(object), "HB30ExpCat", typeof(object), "HB31CalcFlowKoef", typeof(object), "HB31ExpFlowKoef", typeof(object)) { }
      public HighwaBridgeWayRow NewHighwaBridgeWayRow() => (HighwaBridgeWayRow)NewRow();
      public void AddHighwaBridgeWayRow(HighwaBridgeWayRow row) => Rows.Add(row);
    }
    public class HighwaBridgeWayRow : DataRow
    {
      internal HighwaBridgeWayRow(DataRowBuilder builder) : base(builder) { }
      public string HB1LongScheme { get => this.Value<string>("HB1LongScheme"); set => this["HB1LongScheme"] = value; }
      public string HB4PlanPos { get => this.Value<string>("HB4PlanPos"); set => this["HB4PlanPos"] = value; }
      public string HB5ProfilePos { get => this.Value<string>("HB5ProfilePos"); set => this["HB5ProfilePos"] = value; }
      public string HB8HasHeightLimit { get => this.Value<string>("HB8HasHeightLimit"); set => this["HB8HasHeightLimit"] = value; }
      public string HB10ProjLoad { get => this.Value<string>("HB10ProjLoad"); set => this["HB10ProjLoad"] = value; }
      public string HB11IssoAboveRoad { get => this.Value<string>("HB11IssoAboveRoad"); set => this["HB11IssoAboveRoad"] = value; }
      public string HB12RoadCond { get => this.Value<string>("HB12RoadCond"); set => this["HB12RoadCond"] = value; }
      public string HB14DefJoint { get => this.Value<string>("HB14DefJoint"); set => this["HB14DefJoint"] = value; }
      public string HB14StepSlope { get => this.Value<string>("HB14StepSlope"); set => this["HB14StepSlope"] = value; }
      public string HB15HoldConstr { get => this.Value<string>("HB15HoldConstr"); set => this["HB15HoldConstr"] = value; }
      public string HB16OperatingStuff { get => this.Value<string>("HB16OperatingStuff"); set => this["HB16OperatingStuff"] = value; }
      public string HB17Strengthening { get => this.Value<string>("HB17Strengthening"); set => this["HB17Strengthening"] = value; }
      public string HB18Communication { get => this.Value<string>("HB18Communication"); set => this["HB18Communication"] = value; }
      public string HB19AntiSeysmic { get => this.Value<string>("HB19AntiSeysmic"); set => this["HB19AntiSeysmic"] = value; }
      public string HB20IceCrack { get => this.Value<string>("HB20IceCrack"); set => this["HB20IceCrack"] = value; }
      public string HB21RailWays { get => this.Value<string>("HB21RailWays"); set => this["HB21RailWays"] = value; }
      public string HB22Movable { get => this.Value<string>("HB22Movable"); set => this["HB22Movable"] = value; }
      public string HB23ElectroLight { get => this.Value<string>("HB23ElectroLight"); set => this["HB23ElectroLight"] = value; }
      public string HB24TechDocs { get => this.Value<string>("HB24TechDocs"); set => this["HB24TechDocs"] = value; }
      public string HB25Extra { get => this.Value<string>("HB25Extra"); set => this["HB25Extra"] = value; }
      public object HB2FullLength { get => this.Value<object>("HB2FullLength"); set => this["HB2FullLength"] = value; }
      public object HB3UnderBridge { get => this.Value<object>("HB3UnderBridge"); set => this["HB3UnderBridge"] = value; }
      public object HB6BridgeCos { get => this.Value<object>("HB6BridgeCos"); set => this["HB6BridgeCos"] = value; }
      public object HB7TrafficLane { get => this.Value<object>("HB7TrafficLane"); set => this["HB7TrafficLane"] = value; }
      public object HB9HeightLimit { get => this.Value<object>("HB9HeightLimit"); set => this["HB9HeightLimit"] = value; }
      public object HB13CalcSpeed { get => this.Value<object>("HB13CalcSpeed"); set => this["HB13CalcSpeed"] = value; }
      public object HB26CalcSpeedLim { get => this.Value<object>("HB26CalcSpeedLim"); set => this["HB26CalcSpeedLim"] = value; }
      public object HB26ExpSpeedLim { get => this.Value<object>("HB26ExpSpeedLim"); set => this["HB26ExpSpeedLim"] = value; }
      public object HB28CalcAK { get => this.Value<object>("HB28CalcAK"); set => this["HB28CalcAK"] = value; }
      public object HB28ExpAK { get => this.Value<object>("HB28ExpAK"); set => this["HB28ExpAK"] = value; }
      public object HB29CalcHK { get => this.Value<object>("HB29CalcHK"); set => this["HB29CalcHK"] = value; }
      public object HB29ExpHK { get => this.Value<object>("HB29ExpHK"); set => this["HB29ExpHK"] = value; }
      public object HB30CalcCat { get => this.Value<object>("HB30CalcCat"); set => this["HB30CalcCat"] = value; }
      public object HB30ExpCat { get => this.Value<object>("HB30ExpCat"); set => this["HB30ExpCat"] = value; }
      public object HB31CalcFlowKoef { get => this.Value<object>("HB31CalcFlowKoef"); set => this["HB31CalcFlowKoef"] = value; }
      public object HB31ExpFlowKoef { get => this.Value<object>("HB31ExpFlowKoef"); set => this["HB31ExpFlowKoef"] = value; }
    }

    public ISSObookDataTable ISSObook { get; } = new ISSObookDataTable();
    public class ISSObookDataTable : ais7TypedTable<ISSObookRow>
    {
      public ISSObookDataTable() : base("ISSObook", b => new ISSObookRow(b), "N", typeof(string), "Chapter", typeof(object), "Descr", typeof(string), "Created", typeof(object)) { }
      public ISSObookRow NewISSObookRow() => (ISSObookRow)NewRow();
      public void AddISSObookRow(ISSObookRow row) => Rows.Add(row);
    }
    public class ISSObookRow : DataRow
    {
      internal ISSObookRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public object Chapter { get => this.Value<object>("Chapter"); set => this["Chapter"] = value; }
      public string Descr { get => this.Value<string>("Descr"); set => this["Descr"] = value; }
      public object Created { get => this.Value<object>("Created"); set => this["Created"] = value; }
    }

    public IceCutDataTable IceCut { get; } = new IceCutDataTable();
    public class IceCutDataTable : ais7TypedTable<IceCutRow>
    {
      public IceCutDataTable() : base("IceCut", b => new IceCutRow(b), "N", typeof(object), "ICType", typeof(string), "ICMat", typeof(string), "ICExtra", typeof(string)) { }
      public IceCutRow NewIceCutRow() => (IceCutRow)NewRow();
      public void AddIceCutRow(IceCutRow row) => Rows.Add(row);
    }
    public class IceCutRow : DataRow
    {
      internal IceCutRow(DataRowBuilder builder) : base(builder) { }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
      public string ICType { get => this.Value<string>("ICType"); set => this["ICType"] = value; }
      public string ICMat { get => this.Value<string>("ICMat"); set => this["ICMat"] = value; }
      public string ICExtra { get => this.Value<string>("ICExtra"); set => this["ICExtra"] = value; }
    }

    public LOSDataTable LOS { get; } = new LOSDataTable();
    public class LOSDataTable : ais7TypedTable<LOSRow>
    {
      public LOSDataTable() : base("LOS", b => new LOSRow(b), "L01LosIsso", typeof(string), "L02Location", typeof(string), "L03HasReg", typeof(string), "L04HasYkr", typeof(string), "L05HasDocs", typeof(string), "L06Extra", typeof(string)) { }
      public LOSRow NewLOSRow() => (LOSRow)NewRow();
      public void AddLOSRow(LOSRow row) => Rows.Add(row);
    }
    public class LOSRow : DataRow
    {
      internal LOSRow(DataRowBuilder builder) : base(builder) { }
      public string L01LosIsso { get => this.Value<string>("L01LosIsso"); set => this["L01LosIsso"] = value; }
      public string L02Location { get => this.Value<string>("L02Location"); set => this["L02Location"] = value; }
      public string L03HasReg { get => this.Value<string>("L03HasReg"); set => this["L03HasReg"] = value; }
      public string L04HasYkr { get => this.Value<string>("L04HasYkr"); set => this["L04HasYkr"] = value; }
      public string L05HasDocs { get => this.Value<string>("L05HasDocs"); set => this["L05HasDocs"] = value; }
      public string L06Extra { get => this.Value<string>("L06Extra"); set => this["L06Extra"] = value; }
    }

    public LOSSiteDataTable LOSSite { get; } = new LOSSiteDataTable();
    public class LOSSiteDataTable : ais7TypedTable<LOSSiteRow>
    {
      public LOSSiteDataTable() : base("LOSSite", b => new LOSSiteRow(b), "LSN", typeof(string), "LS02Elem", typeof(string), "LS03Matizd", typeof(string), "LS04DopInf", typeof(string), "LS01God", typeof(object)) { }
      public LOSSiteRow NewLOSSiteRow() => (LOSSiteRow)NewRow();
      public void AddLOSSiteRow(LOSSiteRow row) => Rows.Add(row);
    }
    public class LOSSiteRow : DataRow
    {
      internal LOSSiteRow(DataRowBuilder builder) : base(builder) { }
      public string LSN { get => this.Value<string>("LSN"); set => this["LSN"] = value; }
      public string LS02Elem { get => this.Value<string>("LS02Elem"); set => this["LS02Elem"] = value; }
      public string LS03Matizd { get => this.Value<string>("LS03Matizd"); set => this["LS03Matizd"] = value; }
      public string LS04DopInf { get => this.Value<string>("LS04DopInf"); set => this["LS04DopInf"] = value; }
      public object LS01God { get => this.Value<object>("LS01God"); set => this["LS01God"] = value; }
    }

    public LightDataTable Light { get; } = new LightDataTable();
    public class LightDataTable : ais7TypedTable<LightRow>
    {
      public LightDataTable() : base("Light", b => new LightRow(b), "N", typeof(string), "LType", typeof(string), "LExtra", typeof(string)) { }
      public LightRow NewLightRow() => (LightRow)NewRow();
      public void AddLightRow(LightRow row) => Rows.Add(row);
    }
    public class LightRow : DataRow
    {
      internal LightRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string LType { get => this.Value<string>("LType"); set => this["LType"] = value; }
      public string LExtra { get => this.Value<string>("LExtra"); set => this["LExtra"] = value; }
    }

    public MovableSpanDataTable MovableSpan { get; } = new MovableSpanDataTable();
    public class MovableSpanDataTable : ais7TypedTable<MovableSpanRow>
    {
      public MovableSpanDataTable() : base("MovableSpan", b => new MovableSpanRow(b), "N", typeof(int), "MS26N", typeof(string), "MS27Constr", typeof(string), "MS28Mech", typeof(string), "MS29Extra", typeof(string), "Span1", typeof(string), "Span2", typeof(string), "Span3", typeof(string), "Span4", typeof(string)) { }
      public MovableSpanRow NewMovableSpanRow() => (MovableSpanRow)NewRow();
      public void AddMovableSpanRow(MovableSpanRow row) => Rows.Add(row);
    }
    public class MovableSpanRow : DataRow
    {
      internal MovableSpanRow(DataRowBuilder builder) : base(builder) { }
      public int N { get => this.Value<int>("N"); set => this["N"] = value; }
      public string MS26N { get => this.Value<string>("MS26N"); set => this["MS26N"] = value; }
      public string MS27Constr { get => this.Value<string>("MS27Constr"); set => this["MS27Constr"] = value; }
      public string MS28Mech { get => this.Value<string>("MS28Mech"); set => this["MS28Mech"] = value; }
      public string MS29Extra { get => this.Value<string>("MS29Extra"); set => this["MS29Extra"] = value; }
      public string Span1 { get => this.Value<string>("Span1"); set => this["Span1"] = value; }
      public string Span2 { get => this.Value<string>("Span2"); set => this["Span2"] = value; }
      public string Span3 { get => this.Value<string>("Span3"); set => this["Span3"] = value; }
      public string Span4 { get => this.Value<string>("Span4"); set => this["Span4"] = value; }
    }

    public NormWorksDataTable NormWorks { get; } = new NormWorksDataTable();
    public class NormWorksDataTable : ais7TypedTable<NormWorksRow>
    {
      public NormWorksDataTable() : base("NormWorks", b => new NormWorksRow(b), "NWN", typeof(string), "NWWorkType", typeof(string), "NWUnits", typeof(string), "NWVol", typeof(object), "NW1", typeof(object), "NW2", typeof(object), "NW3", typeof(object), "NW4", typeof(object), "NW5", typeof(object), "NW6", typeof(object), "NW7", typeof(object), "NW8", typeof(object), "NW9", typeof(object), "NW10", typeof(object), "NW11", typeof(object), "NW12", typeof(object)) { }
      public NormWorksRow NewNormWorksRow() => (NormWorksRow)NewRow();
      public void AddNormWorksRow(NormWorksRow row) => Rows.Add(row);
    }
    public class NormWorksRow : DataRow
    {
      internal NormWorksRow(DataRowBuilder builder) : base(builder) { }
      public string NWN { get => this.Value<string>("NWN"); set => this["NWN"] = value; }
      public string NWWorkType { get => this.Value<string>("NWWorkType"); set => this["NWWorkType"] = value; }
      public string NWUnits { get => this.Value<string>("NWUnits"); set => this["NWUnits"] = value; }
      public object NWVol { get => this.Value<object>("NWVol"); set => this["NWVol"] = value; }
      public object NW1 { get => this.Value<object>("NW1"); set => this["NW1"] = value; }
      public object NW2 { get => this.Value<object>("NW2"); set => this["NW2"] = value; }
      public object NW3 { get => this.Value<object>("NW3"); set => this["NW3"] = value; }
      public object NW4 { get => this.Value<object>("NW4"); set => this["NW4"] = value; }
      public object NW5 { get => this.Value<object>("NW5"); set => this["NW5"] = value; }
      public object NW6 { get => this.Value<object>("NW6"); set => this["NW6"] = value; }
      public object NW7 { get => this.Value<object>("NW7"); set => this["NW7"] = value; }
      public object NW8 { get => this.Value<object>("NW8"); set => this["NW8"] = value; }
      public object NW9 { get => this.Value<object>("NW9"); set => this["NW9"] = value; }
      public object NW10 { get => this.Value<object>("NW10"); set => this["NW10"] = value; }
      public object NW11 { get => this.Value<object>("NW11"); set => this["NW11"] = value; }
      public object NW12 { get => this.Value<object>("NW12"); set => this["NW12"] = value; }
    }

    public ObstacleDataTable Obstacle { get; } = new ObstacleDataTable();
    public class ObstacleDataTable : ais7TypedTable<ObstacleRow>
    {
      public ObstacleDataTable() : base("Obstacle", b => new ObstacleRow(b), "O1Type", typeof(object), "O2Name", typeof(object), "O26Extra", typeof(object), "N", typeof(object), "Info", typeof(object), "O26N", typeof(object)) { }
      public ObstacleRow NewObstacleRow() => (ObstacleRow)NewRow();
      public void AddObstacleRow(ObstacleRow row) => Rows.Add(row);
    }
    public class ObstacleRow : DataRow
    {
      internal ObstacleRow(DataRowBuilder builder) : base(builder) { }
      public object O1Type { get => this.Value<object>("O1Type"); set => this["O1Type"] = value; }
      public object O2Name { get => this.Value<object>("O2Name"); set => this["O2Name"] = value; }
      public object O26Extra { get => this.Value<object>("O26Extra"); set => this["O26Extra"] = value; }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
      public object Info { get => this.Value<object>("Info"); set => this["Info"] = value; }
      public object O26N { get => this.Value<object>("O26N"); set => this["O26N"] = value; }
    }

    public ObstacleConstFlowDataTable ObstacleConstFlow { get; } = new ObstacleConstFlowDataTable();
    public class ObstacleConstFlowDataTable : ais7TypedTable<ObstacleConstFlowRow>
    {
      public ObstacleConstFlowDataTable() : base("ObstacleConstFlow", b => new ObstacleConstFlowRow(b), "O3MirrorWidth", typeof(object), "O4Depth", typeof(object), "O5FlowSpeed", typeof(object), "O6FlowDir", typeof(object), "O7HasShipping", typeof(object), "O8HasIceflow", typeof(object), "O9HasIce", typeof(object), "O10BottomType", typeof(object), "O11Cat", typeof(object), "N", typeof(object)) { }
      public ObstacleConstFlowRow NewObstacleConstFlowRow() => (ObstacleConstFlowRow)NewRow();
      public void AddObstacleConstFlowRow(ObstacleConstFlowRow row) => Rows.Add(row);
    }
    public class ObstacleConstFlowRow : DataRow
    {
      internal ObstacleConstFlowRow(DataRowBuilder builder) : base(builder) { }
      public object O3MirrorWidth { get => this.Value<object>("O3MirrorWidth"); set => this["O3MirrorWidth"] = value; }
      public object O4Depth { get => this.Value<object>("O4Depth"); set => this["O4Depth"] = value; }
      public object O5FlowSpeed { get => this.Value<object>("O5FlowSpeed"); set => this["O5FlowSpeed"] = value; }
      public object O6FlowDir { get => this.Value<object>("O6FlowDir"); set => this["O6FlowDir"] = value; }
      public object O7HasShipping { get => this.Value<object>("O7HasShipping"); set => this["O7HasShipping"] = value; }
      public object O8HasIceflow { get => this.Value<object>("O8HasIceflow"); set => this["O8HasIceflow"] = value; }
      public object O9HasIce { get => this.Value<object>("O9HasIce"); set => this["O9HasIce"] = value; }
      public object O10BottomType { get => this.Value<object>("O10BottomType"); set => this["O10BottomType"] = value; }
      public object O11Cat { get => this.Value<object>("O11Cat"); set => this["O11Cat"] = value; }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
    }

    public ObstaclePeriodicFlowDataTable ObstaclePeriodicFlow { get; } = new ObstaclePeriodicFlowDataTable();
    public class ObstaclePeriodicFlowDataTable : ais7TypedTable<ObstaclePeriodicFlowRow>
    {
      public ObstaclePeriodicFlowDataTable() : base("ObstaclePeriodicFlow", b => new ObstaclePeriodicFlowRow(b), "O12FlowDir", typeof(object), "O13HasIce", typeof(object), "O14BottomType", typeof(object), "O15Cat", typeof(object), "N", typeof(object)) { }
      public ObstaclePeriodicFlowRow NewObstaclePeriodicFlowRow() => (ObstaclePeriodicFlowRow)NewRow();
      public void AddObstaclePeriodicFlowRow(ObstaclePeriodicFlowRow row) => Rows.Add(row);
    }
    public class ObstaclePeriodicFlowRow : DataRow
    {
      internal ObstaclePeriodicFlowRow(DataRowBuilder builder) : base(builder) { }
      public object O12FlowDir { get => this.Value<object>("O12FlowDir"); set => this["O12FlowDir"] = value; }
      public object O13HasIce { get => this.Value<object>("O13HasIce"); set => this["O13HasIce"] = value; }
      public object O14BottomType { get => this.Value<object>("O14BottomType"); set => this["O14BottomType"] = value; }
      public object O15Cat { get => this.Value<object>("O15Cat"); set => this["O15Cat"] = value; }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
    }

    public ObstacleRailRoadDataTable ObstacleRailRoad { get; } = new ObstacleRailRoadDataTable();
    public class ObstacleRailRoadDataTable : ais7TypedTable<ObstacleRailRoadRow>
    {
      public ObstacleRailRoadDataTable() : base("ObstacleRailRoad", b => new ObstacleRailRoadRow(b), "O22NRail", typeof(object), "O23MinDist", typeof(object), "O24HasElectr", typeof(object), "O25MinHeight", typeof(object), "N", typeof(object)) { }
      public ObstacleRailRoadRow NewObstacleRailRoadRow() => (ObstacleRailRoadRow)NewRow();
      public void AddObstacleRailRoadRow(ObstacleRailRoadRow row) => Rows.Add(row);
    }
    public class ObstacleRailRoadRow : DataRow
    {
      internal ObstacleRailRoadRow(DataRowBuilder builder) : base(builder) { }
      public object O22NRail { get => this.Value<object>("O22NRail"); set => this["O22NRail"] = value; }
      public object O23MinDist { get => this.Value<object>("O23MinDist"); set => this["O23MinDist"] = value; }
      public object O24HasElectr { get => this.Value<object>("O24HasElectr"); set => this["O24HasElectr"] = value; }
      public object O25MinHeight { get => this.Value<object>("O25MinHeight"); set => this["O25MinHeight"] = value; }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
    }

    public ObstacleRoadDataTable ObstacleRoad { get; } = new ObstacleRoadDataTable();
    public class ObstacleRoadDataTable : ais7TypedTable<ObstacleRoadRow>
    {
      public ObstacleRoadDataTable() : base("ObstacleRoad", b => new ObstacleRoadRow(b), "O16Cat", typeof(object), "O17Width", typeof(object), "O18MinDist", typeof(object), "O19FenceConstr", typeof(object), "O20Control", typeof(object), "O21MinHeight", typeof(object), "N", typeof(object)) { }
      public ObstacleRoadRow NewObstacleRoadRow() => (ObstacleRoadRow)NewRow();
      public void AddObstacleRoadRow(ObstacleRoadRow row) => Rows.Add(row);
    }
    public class ObstacleRoadRow : DataRow
    {
      internal ObstacleRoadRow(DataRowBuilder builder) : base(builder) { }
      public object O16Cat { get => this.Value<object>("O16Cat"); set => this["O16Cat"] = value; }
      public object O17Width { get => this.Value<object>("O17Width"); set => this["O17Width"] = value; }
      public object O18MinDist { get => this.Value<object>("O18MinDist"); set => this["O18MinDist"] = value; }
      public object O19FenceConstr { get => this.Value<object>("O19FenceConstr"); set => this["O19FenceConstr"] = value; }
      public object O20Control { get => this.Value<object>("O20Control"); set => this["O20Control"] = value; }
      public object O21MinHeight { get => this.Value<object>("O21MinHeight"); set => this["O21MinHeight"] = value; }
      public object N { get => this.Value<object>("N"); set => this["N"] = value; }
    }

    public OperatingStuffDataTable OperatingStuff { get; } = new OperatingStuffDataTable();
    public class OperatingStuffDataTable : ais7TypedTable<OperatingStuffRow>
    {
      public OperatingStuffDataTable() : base("OperatingStuff", b => new OperatingStuffRow(b), "N", typeof(string), "OType", typeof(string), "OExtra", typeof(string)) { }
      public OperatingStuffRow NewOperatingStuffRow() => (OperatingStuffRow)NewRow();
      public void AddOperatingStuffRow(OperatingStuffRow row) => Rows.Add(row);
    }
    public class OperatingStuffRow : DataRow
    {
      internal OperatingStuffRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string OType { get => this.Value<string>("OType"); set => this["OType"] = value; }
      public string OExtra { get => this.Value<string>("OExtra"); set => this["OExtra"] = value; }
    }

    public OverplateDataTable Overplate { get; } = new OverplateDataTable();
    public class OverplateDataTable : ais7TypedTable<OverplateRow>
    {
      public OverplateDataTable() : base("Overplate", b => new OverplateRow(b), "ID1", typeof(string), "ID2", typeof(string), "ID3", typeof(string), "Include", typeof(string), "HasOverplate", typeof(string), "Width", typeof(double), "N", typeof(int)) { }
      public OverplateRow NewOverplateRow() => (OverplateRow)NewRow();
      public void AddOverplateRow(OverplateRow row) => Rows.Add(row);
    }
    public class OverplateRow : DataRow
    {
      internal OverplateRow(DataRowBuilder builder) : base(builder) { }
      public string ID1 { get => this.Value<string>("ID1"); set => this["ID1"] = value; }
      public string ID2 { get => this.Value<string>("ID2"); set => this["ID2"] = value; }
      public string ID3 { get => this.Value<string>("ID3"); set => this["ID3"] = value; }
      public string Include { get => this.Value<string>("Include"); set => this["Include"] = value; }
      public string HasOverplate { get => this.Value<string>("HasOverplate"); set => this["HasOverplate"] = value; }
      public double Width { get => this.Value<double>("Width"); set => this["Width"] = value; }
      public int N { get => this.Value<int>("N"); set => this["N"] = value; }
    }

    public PSDataTable PS { get; } = new PSDataTable();
    public class PSDataTable : ais7TypedTable<PSRow>
    {
      public PSDataTable() : base("PS", b => new PSRow(b), "Info", typeof(string), "PS1N", typeof(string), "PS2Static", typeof(string), "PS3TypeMain", typeof(string), "PS4Mat", typeof(string), "PS5ConstrType", typeof(string), "PS6DriveLevel", typeof(string), "PS7TypeProj", typeof(string), "PS8CalcLoad", typeof(string), "PS9YearMade", typeof(string), "PS10YearSet", typeof(string), "PS11LongScheme", typeof(string), "PS14WideUnite", typeof(string), "PS15LongUnite", typeof(string), "PS16NMainConstr", typeof(string), "PS18Extra", typeof(string), "N", typeof(int), "PS12FullLength", typeof(object), "PS13FullWidth", typeof(object), "PS17HMainConstr", typeof(object)) { }
      public PSRow NewPSRow() => (PSRow)NewRow();
      public void AddPSRow(PSRow row) => Rows.Add(row);
    }
    public class PSRow : DataRow
    {
      internal PSRow(DataRowBuilder builder) : base(builder) { }
      public string Info { get => this.Value<string>("Info"); set => this["Info"] = value; }
      public string PS1N { get => this.Value<string>("PS1N"); set => this["PS1N"] = value; }
      public string PS2Static { get => this.Value<string>("PS2Static"); set => this["PS2Static"] = value; }
      public string PS3TypeMain { get => this.Value<string>("PS3TypeMain"); set => this["PS3TypeMain"] = value; }
      public string PS4Mat { get => this.Value<string>("PS4Mat"); set => this["PS4Mat"] = value; }
      public string PS5ConstrType { get => this.Value<string>("PS5ConstrType"); set => this["PS5ConstrType"] = value; }
      public string PS6DriveLevel { get => this.Value<string>("PS6DriveLevel"); set => this["PS6DriveLevel"] = value; }
      public string PS7TypeProj { get => this.Value<string>("PS7TypeProj"); set => this["PS7TypeProj"] = value; }
      public string PS8CalcLoad { get => this.Value<string>("PS8CalcLoad"); set => this["PS8CalcLoad"] = value; }
      public string PS9YearMade { get => this.Value<string>("PS9YearMade"); set => this["PS9YearMade"] = value; }
      public string PS10YearSet { get => this.Value<string>("PS10YearSet"); set => this["PS10YearSet"] = value; }
      public string PS11LongScheme { get => this.Value<string>("PS11LongScheme"); set => this["PS11LongScheme"] = value; }
      public string PS14WideUnite { get => this.Value<string>("PS14WideUnite"); set => this["PS14WideUnite"] = value; }
      public string PS15LongUnite { get => this.Value<string>("PS15LongUnite"); set => this["PS15LongUnite"] = value; }
      public string PS16NMainConstr { get => this.Value<string>("PS16NMainConstr"); set => this["PS16NMainConstr"] = value; }
      public string PS18Extra { get => this.Value<string>("PS18Extra"); set => this["PS18Extra"] = value; }
      public int N { get => this.Value<int>("N"); set => this["N"] = value; }
      public object PS12FullLength { get => this.Value<object>("PS12FullLength"); set => this["PS12FullLength"] = value; }
      public object PS13FullWidth { get => this.Value<object>("PS13FullWidth"); set => this["PS13FullWidth"] = value; }
      public object PS17HMainConstr { get => this.Value<object>("PS17HMainConstr"); set => this["PS17HMainConstr"] = value; }
    }

    public PedestrianDataTable Pedestrian { get; } = new PedestrianDataTable();
    public class PedestrianDataTable : ais7TypedTable<PedestrianRow>
    {
      public PedestrianDataTable() : base("Pedestrian", b => new PedestrianRow(b), "P01N", typeof(short), "P02Pos", typeof(string), "P05Mat", typeof(string), "P06Extra", typeof(string), "P03Length", typeof(object), "P04Width", typeof(object)) { }
      public PedestrianRow NewPedestrianRow() => (PedestrianRow)NewRow();
      public void AddPedestrianRow(PedestrianRow row) => Rows.Add(row);
    }
    public class PedestrianRow : DataRow
    {
      internal PedestrianRow(DataRowBuilder builder) : base(builder) { }
      public short P01N { get => this.Value<short>("P01N"); set => this["P01N"] = value; }
      public string P02Pos { get => this.Value<string>("P02Pos"); set => this["P02Pos"] = value; }
      public string P05Mat { get => this.Value<string>("P05Mat"); set => this["P05Mat"] = value; }
      public string P06Extra { get => this.Value<string>("P06Extra"); set => this["P06Extra"] = value; }
      public object P03Length { get => this.Value<object>("P03Length"); set => this["P03Length"] = value; }
      public object P04Width { get => this.Value<object>("P04Width"); set => this["P04Width"] = value; }
    }

    public PedestrianBridgeDataTable PedestrianBridge { get; } = new PedestrianBridgeDataTable();
    public class PedestrianBridgeDataTable : ais7TypedTable<PedestrianBridgeRow>
    {
      public PedestrianBridgeDataTable() : base("PedestrianBridge", b => new PedestrianBridgeRow(b), "PB1WideScheme", typeof(string), "PB4Cos", typeof(string), "PB6HasLimit", typeof(string), "PB8Load", typeof(string), "PB10Stairs", typeof(string), "PB11Flush", typeof(string), "PB12RegConstr", typeof(string), "PB13Oper", typeof(string), "PB14Strength", typeof(string), "PB15Communications", typeof(string), "PB16Antiseysmic", typeof(string), "PB17Light", typeof(string), "PB18Vents", typeof(string), "PB19Fire", typeof(string), "PB20Extra", typeof(string), "PB19Docs", typeof(string), "PB2FullLength", typeof(object), "PB3UnderBridge", typeof(object), "PB7Limit", typeof(object), "PB9TechCond", typeof(object)) { }
      public PedestrianBridgeRow NewPedestrianBridgeRow() => (PedestrianBridgeRow)NewRow();
      public void AddPedestrianBridgeRow(PedestrianBridgeRow row) => Rows.Add(row);
    }
    public class PedestrianBridgeRow : DataRow
    {
      internal PedestrianBridgeRow(DataRowBuilder builder) : base(builder) { }
      public string PB1WideScheme { get => this.Value<string>("PB1WideScheme"); set => this["PB1WideScheme"] = value; }
      public string PB4Cos { get => this.Value<string>("PB4Cos"); set => this["PB4Cos"] = value; }
      public string PB6HasLimit { get => this.Value<string>("PB6HasLimit"); set => this["PB6HasLimit"] = value; }
      public string PB8Load { get => this.Value<string>("PB8Load"); set => this["PB8Load"] = value; }
      public string PB10Stairs { get => this.Value<string>("PB10Stairs"); set => this["PB10Stairs"] = value; }
      public string PB11Flush { get => this.Value<string>("PB11Flush"); set => this["PB11Flush"] = value; }
      public string PB12RegConstr { get => this.Value<string>("PB12RegConstr"); set => this["PB12RegConstr"] = value; }
      public string PB13Oper { get => this.Value<string>("PB13Oper"); set => this["PB13Oper"] = value; }
      public string PB14Strength { get => this.Value<string>("PB14Strength"); set => this["PB14Strength"] = value; }
      public string PB15Communications { get => this.Value<string>("PB15Communications"); set => this["PB15Communications"] = value; }
      public string PB16Antiseysmic { get => this.Value<string>("PB16Antiseysmic"); set => this["PB16Antiseysmic"] = value; }
      public string PB17Light { get => this.Value<string>("PB17Light"); set => this["PB17Light"] = value; }
      public string PB18Vents { get => this.Value<string>("PB18Vents"); set => this["PB18Vents"] = value; }
      public string PB19Fire { get => this.Value<string>("PB19Fire"); set => this["PB19Fire"] = value; }
      public string PB20Extra { get => this.Value<string>("PB20Extra"); set => this["PB20Extra"] = value; }
      public string PB19Docs { get => this.Value<string>("PB19Docs"); set => this["PB19Docs"] = value; }
      public object PB2FullLength { get => this.Value<object>("PB2FullLength"); set => this["PB2FullLength"] = value; }
      public object PB3UnderBridge { get => this.Value<object>("PB3UnderBridge"); set => this["PB3UnderBridge"] = value; }
      public object PB7Limit { get => this.Value<object>("PB7Limit"); set => this["PB7Limit"] = value; }
      public object PB9TechCond { get => this.Value<object>("PB9TechCond"); set => this["PB9TechCond"] = value; }
    }

    public RegConstrDataTable RegConstr { get; } = new RegConstrDataTable();
    public class RegConstrDataTable : ais7TypedTable<RegConstrRow>
    {
      public RegConstrDataTable() : base("RegConstr", b => new RegConstrRow(b), "N", typeof(string), "RCType", typeof(string), "RCMat", typeof(string), "RCExtra", typeof(string)) { }
      public RegConstrRow NewRegConstrRow() => (RegConstrRow)NewRow();
      public void AddRegConstrRow(RegConstrRow row) => Rows.Add(row);
    }
    public class RegConstrRow : DataRow
    {
      internal RegConstrRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string RCType { get => this.Value<string>("RCType"); set => this["RCType"] = value; }
      public string RCMat { get => this.Value<string>("RCMat"); set => this["RCMat"] = value; }
      public string RCExtra { get => this.Value<string>("RCExtra"); set => this["RCExtra"] = value; }
    }

    public ServiceOrgDataTable ServiceOrg { get; } = new ServiceOrgDataTable();
    public class ServiceOrgDataTable : ais7TypedTable<ServiceOrgRow>
    {
      public ServiceOrgDataTable() : base("ServiceOrg", b => new ServiceOrgRow(b), "N", typeof(string), "OrgName", typeof(string), "OrgType", typeof(string), "OrgPeriod", typeof(object), "OrgExtra", typeof(string)) { }
      public ServiceOrgRow NewServiceOrgRow() => (ServiceOrgRow)NewRow();
      public void AddServiceOrgRow(ServiceOrgRow row) => Rows.Add(row);
    }
    public class ServiceOrgRow : DataRow
    {
      internal ServiceOrgRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string OrgName { get => this.Value<string>("OrgName"); set => this["OrgName"] = value; }
      public string OrgType { get => this.Value<string>("OrgType"); set => this["OrgType"] = value; }
      public object OrgPeriod { get => this.Value<object>("OrgPeriod"); set => this["OrgPeriod"] = value; }
      public string OrgExtra { get => this.Value<string>("OrgExtra"); set => this["OrgExtra"] = value; }
    }

    public SpecCondDataTable SpecCond { get; } = new SpecCondDataTable();
    public class SpecCondDataTable : ais7TypedTable<SpecCondRow>
    {
      public SpecCondDataTable() : base("SpecCond", b => new SpecCondRow(b), "N", typeof(string), "Param", typeof(string), "Extra", typeof(string)) { }
      public SpecCondRow NewSpecCondRow() => (SpecCondRow)NewRow();
      public void AddSpecCondRow(SpecCondRow row) => Rows.Add(row);
    }
    public class SpecCondRow : DataRow
    {
      internal SpecCondRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string Param { get => this.Value<string>("Param"); set => this["Param"] = value; }
      public string Extra { get => this.Value<string>("Extra"); set => this["Extra"] = value; }
    }

    public SpecialBridgeDataTable SpecialBridge { get; } = new SpecialBridgeDataTable();
    public class SpecialBridgeDataTable : ais7TypedTable<SpecialBridgeRow>
    {
      public SpecialBridgeDataTable() : base("SpecialBridge", b => new SpecialBridgeRow(b), "SB01LongScheme", typeof(string), "SB04PlanPos", typeof(string), "SB05ProfilePos", typeof(string), "SB07DefJoints", typeof(string), "SB08Stairs", typeof(string), "SB09Flush", typeof(string), "SB10AntiSeysmic", typeof(string), "SB11Operational", typeof(string), "SB12Comm", typeof(string), "SB13Rails", typeof(string), "SB14IceCrack", typeof(string), "SB15Reg", typeof(string), "SB16Strength", typeof(string), "SB17Lighting", typeof(string), "SB18Fire", typeof(string), "SB19Vents", typeof(string), "SB20Docs", typeof(string), "SB21Extra", typeof(string), "SB02FullLength", typeof(object), "SB03UnderBridge", typeof(object), "SB06BridgeCos", typeof(object)) { }
      public SpecialBridgeRow NewSpecialBridgeRow() => (SpecialBridgeRow)NewRow();
      public void AddSpecialBridgeRow(SpecialBridgeRow row) => Rows.Add(row);
    }
    public class SpecialBridgeRow : DataRow
    {
      internal SpecialBridgeRow(DataRowBuilder builder) : base(builder) { }
      public string SB01LongScheme { get => this.Value<string>("SB01LongScheme"); set => this["SB01LongScheme"] = value; }
      public string SB04PlanPos { get => this.Value<string>("SB04PlanPos"); set => this["SB04PlanPos"] = value; }
      public string SB05ProfilePos { get => this.Value<string>("SB05ProfilePos"); set => this["SB05ProfilePos"] = value; }
      public string SB07DefJoints { get => this.Value<string>("SB07DefJoints"); set => this["SB07DefJoints"] = value; }
      public string SB08Stairs { get => this.Value<string>("SB08Stairs"); set => this["SB08Stairs"] = value; }
      public string SB09Flush { get => this.Value<string>("SB09Flush"); set => this["SB09Flush"] = value; }
      public string SB10AntiSeysmic { get => this.Value<string>("SB10AntiSeysmic"); set => this["SB10AntiSeysmic"] = value; }
      public string SB11Operational { get => this.Value<string>("SB11Operational"); set => this["SB11Operational"] = value; }
      public string SB12Comm { get => this.Value<string>("SB12Comm"); set => this["SB12Comm"] = value; }
      public string SB13Rails { get => this.Value<string>("SB13Rails"); set => this["SB13Rails"] = value; }
      public string SB14IceCrack { get => this.Value<string>("SB14IceCrack"); set => this["SB14IceCrack"] = value; }
      public string SB15Reg { get => this.Value<string>("SB15Reg"); set => this["SB15Reg"] = value; }
      public string SB16Strength { get => this.Value<string>("SB16Strength"); set => this["SB16Strength"] = value; }
      public string SB17Lighting { get => this.Value<string>("SB17Lighting"); set => this["SB17Lighting"] = value; }
      public string SB18Fire { get => this.Value<string>("SB18Fire"); set => this["SB18Fire"] = value; }
      public string SB19Vents { get => this.Value<string>("SB19Vents"); set => this["SB19Vents"] = value; }
      public string SB20Docs { get => this.Value<string>("SB20Docs"); set => this["SB20Docs"] = value; }
      public string SB21Extra { get => this.Value<string>("SB21Extra"); set => this["SB21Extra"] = value; }
      public object SB02FullLength { get => this.Value<object>("SB02FullLength"); set => this["SB02FullLength"] = value; }
      public object SB03UnderBridge { get => this.Value<object>("SB03UnderBridge"); set => this["SB03UnderBridge"] = value; }
      public object SB06BridgeCos { get => this.Value<object>("SB06BridgeCos"); set => this["SB06BridgeCos"] = value; }
    }

    public StrengthDataTable Strength { get; } = new StrengthDataTable();
    public class StrengthDataTable : ais7TypedTable<StrengthRow>
    {
      public StrengthDataTable() : base("Strength", b => new StrengthRow(b), "N", typeof(string), "SType", typeof(string), "SExtra", typeof(string)) { }
      public StrengthRow NewStrengthRow() => (StrengthRow)NewRow();
      public void AddStrengthRow(StrengthRow row) => Rows.Add(row);
    }
    public class StrengthRow : DataRow
    {
      internal StrengthRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string SType { get => this.Value<string>("SType"); set => this["SType"] = value; }
      public string SExtra { get => this.Value<string>("SExtra"); set => this["SExtra"] = value; }
    }

    public SupportDataTable Support { get; } = new SupportDataTable();
    public class SupportDataTable : ais7TypedTable<SupportRow>
    {
      public SupportDataTable() : base("Support", b => new SupportRow(b), "Sinfo", typeof(string), "S1TypeConstr", typeof(string), "S2TypeProj", typeof(string), "S3BodyConstr", typeof(string), "S4BodyMat", typeof(string), "S5FacingType", typeof(string), "S9NStand", typeof(string), "S10NStandLong", typeof(string), "S11SliceType", typeof(string), "S14HeadType", typeof(string), "S15HeadMat", typeof(string), "S18FundConstrType", typeof(string), "S19FundMat", typeof(string), "S21BaseType", typeof(string), "S22BaseClass", typeof(string), "S23Extra", typeof(string), "S6BodyHeight", typeof(object), "S7LongSize", typeof(object), "S8WideSize", typeof(object), "S12SLongSize", typeof(object), "S13SWideSize", typeof(object), "S16LongSize", typeof(object), "S17WideSize", typeof(object), "S20FundDepth", typeof(object)) { }
      public SupportRow NewSupportRow() => (SupportRow)NewRow();
      public void AddSupportRow(SupportRow row) => Rows.Add(row);
    }
    public class SupportRow : DataRow
    {
      internal SupportRow(DataRowBuilder builder) : base(builder) { }
      public string Sinfo { get => this.Value<string>("Sinfo"); set => this["Sinfo"] = value; }
      public string S1TypeConstr { get => this.Value<string>("S1TypeConstr"); set => this["S1TypeConstr"] = value; }
      public string S2TypeProj { get => this.Value<string>("S2TypeProj"); set => this["S2TypeProj"] = value; }
      public string S3BodyConstr { get => this.Value<string>("S3BodyConstr"); set => this["S3BodyConstr"] = value; }
      public string S4BodyMat { get => this.Value<string>("S4BodyMat"); set => this["S4BodyMat"] = value; }
      public string S5FacingType { get => this.Value<string>("S5FacingType"); set => this["S5FacingType"] = value; }
      public string S9NStand { get => this.Value<string>("S9NStand"); set => this["S9NStand"] = value; }
      public string S10NStandLong { get => this.Value<string>("S10NStandLong"); set => this["S10NStandLong"] = value; }
      public string S11SliceType { get => this.Value<string>("S11SliceType"); set => this["S11SliceType"] = value; }
      public string S14HeadType { get => this.Value<string>("S14HeadType"); set => this["S14HeadType"] = value; }
      public string S15HeadMat { get => this.Value<string>("S15HeadMat"); set => this["S15HeadMat"] = value; }
      public string S18FundConstrType { get => this.Value<string>("S18FundConstrType"); set => this["S18FundConstrType"] = value; }
      public string S19FundMat { get => this.Value<string>("S19FundMat"); set => this["S19FundMat"] = value; }
      public string S21BaseType { get => this.Value<string>("S21BaseType"); set => this["S21BaseType"] = value; }
      public string S22BaseClass { get => this.Value<string>("S22BaseClass"); set => this["S22BaseClass"] = value; }
      public string S23Extra { get => this.Value<string>("S23Extra"); set => this["S23Extra"] = value; }
      public object S6BodyHeight { get => this.Value<object>("S6BodyHeight"); set => this["S6BodyHeight"] = value; }
      public object S7LongSize { get => this.Value<object>("S7LongSize"); set => this["S7LongSize"] = value; }
      public object S8WideSize { get => this.Value<object>("S8WideSize"); set => this["S8WideSize"] = value; }
      public object S12SLongSize { get => this.Value<object>("S12SLongSize"); set => this["S12SLongSize"] = value; }
      public object S13SWideSize { get => this.Value<object>("S13SWideSize"); set => this["S13SWideSize"] = value; }
      public object S16LongSize { get => this.Value<object>("S16LongSize"); set => this["S16LongSize"] = value; }
      public object S17WideSize { get => this.Value<object>("S17WideSize"); set => this["S17WideSize"] = value; }
      public object S20FundDepth { get => this.Value<object>("S20FundDepth"); set => this["S20FundDepth"] = value; }
    }

    public SupportNodeDataTable SupportNode { get; } = new SupportNodeDataTable();
    public class SupportNodeDataTable : ais7TypedTable<SupportNodeRow>
    {
      public SupportNodeDataTable() : base("SupportNode", b => new SupportNodeRow(b), "N", typeof(short), "SnNodeType", typeof(string), "SnNodePos", typeof(string), "SnSuppConstr", typeof(string), "SnTypeProj", typeof(string), "SnSuppMark", typeof(string), "SnExtra", typeof(string), "SnNodeTypeCnt", typeof(object)) { }
      public SupportNodeRow NewSupportNodeRow() => (SupportNodeRow)NewRow();
      public void AddSupportNodeRow(SupportNodeRow row) => Rows.Add(row);
    }
    public class SupportNodeRow : DataRow
    {
      internal SupportNodeRow(DataRowBuilder builder) : base(builder) { }
      public short N { get => this.Value<short>("N"); set => this["N"] = value; }
      public string SnNodeType { get => this.Value<string>("SnNodeType"); set => this["SnNodeType"] = value; }
      public string SnNodePos { get => this.Value<string>("SnNodePos"); set => this["SnNodePos"] = value; }
      public string SnSuppConstr { get => this.Value<string>("SnSuppConstr"); set => this["SnSuppConstr"] = value; }
      public string SnTypeProj { get => this.Value<string>("SnTypeProj"); set => this["SnTypeProj"] = value; }
      public string SnSuppMark { get => this.Value<string>("SnSuppMark"); set => this["SnSuppMark"] = value; }
      public string SnExtra { get => this.Value<string>("SnExtra"); set => this["SnExtra"] = value; }
      public object SnNodeTypeCnt { get => this.Value<object>("SnNodeTypeCnt"); set => this["SnNodeTypeCnt"] = value; }
    }

    public TubeSectorDataTable TubeSector { get; } = new TubeSectorDataTable();
    public class TubeSectorDataTable : ais7TypedTable<TubeSectorRow>
    {
      public TubeSectorDataTable() : base("TubeSector", b => new TubeSectorRow(b), "TSN", typeof(string), "TS1TypeProj", typeof(string), "TS4CutType", typeof(string), "TS8Mat", typeof(string), "TS9BaseConstr", typeof(string), "TS10BaseMat", typeof(string), "TS11BaseType", typeof(string), "TS12BaseClass", typeof(string), "TS13Extra", typeof(string), "TS2YearBuilt", typeof(object), "TS3Length", typeof(object), "TS5Holes", typeof(object), "TS6HoleWidth", typeof(object), "TS7HoleHeight", typeof(object)) { }
      public TubeSectorRow NewTubeSectorRow() => (TubeSectorRow)NewRow();
      public void AddTubeSectorRow(TubeSectorRow row) => Rows.Add(row);
    }
    public class TubeSectorRow : DataRow
    {
      internal TubeSectorRow(DataRowBuilder builder) : base(builder) { }
      public string TSN { get => this.Value<string>("TSN"); set => this["TSN"] = value; }
      public string TS1TypeProj { get => this.Value<string>("TS1TypeProj"); set => this["TS1TypeProj"] = value; }
      public string TS4CutType { get => this.Value<string>("TS4CutType"); set => this["TS4CutType"] = value; }
      public string TS8Mat { get => this.Value<string>("TS8Mat"); set => this["TS8Mat"] = value; }
      public string TS9BaseConstr { get => this.Value<string>("TS9BaseConstr"); set => this["TS9BaseConstr"] = value; }
      public string TS10BaseMat { get => this.Value<string>("TS10BaseMat"); set => this["TS10BaseMat"] = value; }
      public string TS11BaseType { get => this.Value<string>("TS11BaseType"); set => this["TS11BaseType"] = value; }
      public string TS12BaseClass { get => this.Value<string>("TS12BaseClass"); set => this["TS12BaseClass"] = value; }
      public string TS13Extra { get => this.Value<string>("TS13Extra"); set => this["TS13Extra"] = value; }
      public object TS2YearBuilt { get => this.Value<object>("TS2YearBuilt"); set => this["TS2YearBuilt"] = value; }
      public object TS3Length { get => this.Value<object>("TS3Length"); set => this["TS3Length"] = value; }
      public object TS5Holes { get => this.Value<object>("TS5Holes"); set => this["TS5Holes"] = value; }
      public object TS6HoleWidth { get => this.Value<object>("TS6HoleWidth"); set => this["TS6HoleWidth"] = value; }
      public object TS7HoleHeight { get => this.Value<object>("TS7HoleHeight"); set => this["TS7HoleHeight"] = value; }
    }

    public TunnelDataTable Tunnel { get; } = new TunnelDataTable();
    public class TunnelDataTable : ais7TypedTable<TunnelRow>
    {
      public TunnelDataTable() : base("Tunnel", b => new TunnelRow(b), "THasConstr", typeof(string), "T03ProjLoad", typeof(string), "TAcceptedLoad", typeof(string), "T04PlanPos", typeof(string), "T05ProfilePos", typeof(string), "T06TenterPortal", typeof(string), "T07TExitPortal", typeof(string), "T10HasFlush", typeof(string), "T11HasAntiseysmic", typeof(string), "T12HasOperating", typeof(string), "T13HasComm", typeof(string), "T14HasStrength", typeof(string), "T16HasLight", typeof(string), "T17HasElectr", typeof(string), "T18HasFire", typeof(string), "T20HasAuto", typeof(string), "T21HasDocs", typeof(string), "T22Extra", typeof(string), "T01GalleryLength", typeof(object), "T02Nways", typeof(object), "TChracteristic", typeof(string), "TSeysm", typeof(string), "TEntranceConstr", typeof(string), "TEntranceMat", typeof(string), "TExitConstr", typeof(string), "TExitMat", typeof(string), "T08HasAuxillary", typeof(string), "T09HasDefect", typeof(string), "T15HasGroundStuff", typeof(string), "T19HasVents", typeof(string)) { }
      public TunnelRow NewTunnelRow() => (TunnelRow)NewRow();
      public void AddTunnelRow(TunnelRow row) => Rows.Add(row);
    }
    public class TunnelRow : DataRow
    {
      internal TunnelRow(DataRowBuilder builder) : base(builder) { }
      public string THasConstr { get => this.Value<string>("THasConstr"); set => this["THasConstr"] = value; }
      public string T03ProjLoad { get => this.Value<string>("T03ProjLoad"); set => this["T03ProjLoad"] = value; }
      public string TAcceptedLoad { get => this.Value<string>("TAcceptedLoad"); set => this["TAcceptedLoad"] = value; }
      public string T04PlanPos { get => this.Value<string>("T04PlanPos"); set => this["T04PlanPos"] = value; }
      public string T05ProfilePos { get => this.Value<string>("T05ProfilePos"); set => this["T05ProfilePos"] = value; }
      public string T06TenterPortal { get => this.Value<string>("T06TenterPortal"); set => this["T06TenterPortal"] = value; }
      public string T07TExitPortal { get => this.Value<string>("T07TExitPortal"); set => this["T07TExitPortal"] = value; }
      public string T10HasFlush { get => this.Value<string>("T10HasFlush"); set => this["T10HasFlush"] = value; }
      public string T11HasAntiseysmic { get => this.Value<string>("T11HasAntiseysmic"); set => this["T11HasAntiseysmic"] = value; }
      public string T12HasOperating { get => this.Value<string>("T12HasOperating"); set => this["T12HasOperating"] = value; }
      public string T13HasComm { get => this.Value<string>("T13HasComm"); set => this["T13HasComm"] = value; }
      public string T14HasStrength { get => this.Value<string>("T14HasStrength"); set => this["T14HasStrength"] = value; }
      public string T16HasLight { get => this.Value<string>("T16HasLight"); set => this["T16HasLight"] = value; }
      public string T17HasElectr { get => this.Value<string>("T17HasElectr"); set => this["T17HasElectr"] = value; }
      public string T18HasFire { get => this.Value<string>("T18HasFire"); set => this["T18HasFire"] = value; }
      public string T20HasAuto { get => this.Value<string>("T20HasAuto"); set => this["T20HasAuto"] = value; }
      public string T21HasDocs { get => this.Value<string>("T21HasDocs"); set => this["T21HasDocs"] = value; }
      public string T22Extra { get => this.Value<string>("T22Extra"); set => this["T22Extra"] = value; }
      public object T01GalleryLength { get => this.Value<object>("T01GalleryLength"); set => this["T01GalleryLength"] = value; }
      public object T02Nways { get => this.Value<object>("T02Nways"); set => this["T02Nways"] = value; }
      public string TChracteristic { get => this.Value<string>("TChracteristic"); set => this["TChracteristic"] = value; }
      public string TSeysm { get => this.Value<string>("TSeysm"); set => this["TSeysm"] = value; }
      public string TEntranceConstr { get => this.Value<string>("TEntranceConstr"); set => this["TEntranceConstr"] = value; }
      public string TEntranceMat { get => this.Value<string>("TEntranceMat"); set => this["TEntranceMat"] = value; }
      public string TExitConstr { get => this.Value<string>("TExitConstr"); set => this["TExitConstr"] = value; }
      public string TExitMat { get => this.Value<string>("TExitMat"); set => this["TExitMat"] = value; }
      public string T08HasAuxillary { get => this.Value<string>("T08HasAuxillary"); set => this["T08HasAuxillary"] = value; }
      public string T09HasDefect { get => this.Value<string>("T09HasDefect"); set => this["T09HasDefect"] = value; }
      public string T15HasGroundStuff { get => this.Value<string>("T15HasGroundStuff"); set => this["T15HasGroundStuff"] = value; }
      public string T19HasVents { get => this.Value<string>("T19HasVents"); set => this["T19HasVents"] = value; }
    }

    public TunnelDefJointDataTable TunnelDefJoint { get; } = new TunnelDefJointDataTable();
    public class TunnelDefJointDataTable : ais7TypedTable<TunnelDefJointRow>
    {
      public TunnelDefJointDataTable() : base("TunnelDefJoint", b => new TunnelDefJointRow(b), "N", typeof(string), "TDType", typeof(string), "TDLocation", typeof(string), "TDExtra", typeof(string), "TDN", typeof(object)) { }
      public TunnelDefJointRow NewTunnelDefJointRow() => (TunnelDefJointRow)NewRow();
      public void AddTunnelDefJointRow(TunnelDefJointRow row) => Rows.Add(row);
    }
    public class TunnelDefJointRow : DataRow
    {
      internal TunnelDefJointRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string TDType { get => this.Value<string>("TDType"); set => this["TDType"] = value; }
      public string TDLocation { get => this.Value<string>("TDLocation"); set => this["TDLocation"] = value; }
      public string TDExtra { get => this.Value<string>("TDExtra"); set => this["TDExtra"] = value; }
      public object TDN { get => this.Value<object>("TDN"); set => this["TDN"] = value; }
    }

    public TunnelSiteDataTable TunnelSite { get; } = new TunnelSiteDataTable();
    public class TunnelSiteDataTable : ais7TypedTable<TunnelSiteRow>
    {
      public TunnelSiteDataTable() : base("TunnelSite", b => new TunnelSiteRow(b), "TSInfo", typeof(string), "TS01Grounds", typeof(string), "TS02WaterGrounds", typeof(string), "TS04CutForm", typeof(string), "TS07HasLining", typeof(string), "TS08LiningType", typeof(string), "TS09LiningMat", typeof(string), "TS11HydroType", typeof(string), "TS12HydroMat", typeof(string), "TS13Extra", typeof(string), "TS03Length", typeof(object), "TS05Height", typeof(object), "TS06Width", typeof(object), "TS10NRings", typeof(object)) { }
      public TunnelSiteRow NewTunnelSiteRow() => (TunnelSiteRow)NewRow();
      public void AddTunnelSiteRow(TunnelSiteRow row) => Rows.Add(row);
    }
    public class TunnelSiteRow : DataRow
    {
      internal TunnelSiteRow(DataRowBuilder builder) : base(builder) { }
      public string TSInfo { get => this.Value<string>("TSInfo"); set => this["TSInfo"] = value; }
      public string TS01Grounds { get => this.Value<string>("TS01Grounds"); set => this["TS01Grounds"] = value; }
      public string TS02WaterGrounds { get => this.Value<string>("TS02WaterGrounds"); set => this["TS02WaterGrounds"] = value; }
      public string TS04CutForm { get => this.Value<string>("TS04CutForm"); set => this["TS04CutForm"] = value; }
      public string TS07HasLining { get => this.Value<string>("TS07HasLining"); set => this["TS07HasLining"] = value; }
      public string TS08LiningType { get => this.Value<string>("TS08LiningType"); set => this["TS08LiningType"] = value; }
      public string TS09LiningMat { get => this.Value<string>("TS09LiningMat"); set => this["TS09LiningMat"] = value; }
      public string TS11HydroType { get => this.Value<string>("TS11HydroType"); set => this["TS11HydroType"] = value; }
      public string TS12HydroMat { get => this.Value<string>("TS12HydroMat"); set => this["TS12HydroMat"] = value; }
      public string TS13Extra { get => this.Value<string>("TS13Extra"); set => this["TS13Extra"] = value; }
      public object TS03Length { get => this.Value<object>("TS03Length"); set => this["TS03Length"] = value; }
      public object TS05Height { get => this.Value<object>("TS05Height"); set => this["TS05Height"] = value; }
      public object TS06Width { get => this.Value<object>("TS06Width"); set => this["TS06Width"] = value; }
      public object TS10NRings { get => this.Value<object>("TS10NRings"); set => this["TS10NRings"] = value; }
    }

    public UndergroundDataTable Underground { get; } = new UndergroundDataTable();
    public class UndergroundDataTable : ais7TypedTable<UndergroundRow>
    {
      public UndergroundDataTable() : base("Underground", b => new UndergroundRow(b), "U5HasFlush", typeof(string), "U6HasAntiSeysmic", typeof(string), "U7HasOperating", typeof(string), "U8HasComm", typeof(string), "U9HasStrength", typeof(string), "U10HasLight", typeof(string), "U11HasBattery", typeof(string), "U12HasFire", typeof(string), "U13HasVents", typeof(string), "U14HasEscalator", typeof(string), "U15HasTechDocs", typeof(string), "U16Extra", typeof(string), "U17ProjectLoad", typeof(string), "U18Load", typeof(string), "U1Length", typeof(object), "U2Width", typeof(object), "U3Height", typeof(object), "U4EnterNumber", typeof(object)) { }
      public UndergroundRow NewUndergroundRow() => (UndergroundRow)NewRow();
      public void AddUndergroundRow(UndergroundRow row) => Rows.Add(row);
    }
    public class UndergroundRow : DataRow
    {
      internal UndergroundRow(DataRowBuilder builder) : base(builder) { }
      public string U5HasFlush { get => this.Value<string>("U5HasFlush"); set => this["U5HasFlush"] = value; }
      public string U6HasAntiSeysmic { get => this.Value<string>("U6HasAntiSeysmic"); set => this["U6HasAntiSeysmic"] = value; }
      public string U7HasOperating { get => this.Value<string>("U7HasOperating"); set => this["U7HasOperating"] = value; }
      public string U8HasComm { get => this.Value<string>("U8HasComm"); set => this["U8HasComm"] = value; }
      public string U9HasStrength { get => this.Value<string>("U9HasStrength"); set => this["U9HasStrength"] = value; }
      public string U10HasLight { get => this.Value<string>("U10HasLight"); set => this["U10HasLight"] = value; }
      public string U11HasBattery { get => this.Value<string>("U11HasBattery"); set => this["U11HasBattery"] = value; }
      public string U12HasFire { get => this.Value<string>("U12HasFire"); set => this["U12HasFire"] = value; }
      public string U13HasVents { get => this.Value<string>("U13HasVents"); set => this["U13HasVents"] = value; }
      public string U14HasEscalator { get => this.Value<string>("U14HasEscalator"); set => this["U14HasEscalator"] = value; }
      public string U15HasTechDocs { get => this.Value<string>("U15HasTechDocs"); set => this["U15HasTechDocs"] = value; }
      public string U16Extra { get => this.Value<string>("U16Extra"); set => this["U16Extra"] = value; }
      public string U17ProjectLoad { get => this.Value<string>("U17ProjectLoad"); set => this["U17ProjectLoad"] = value; }
      public string U18Load { get => this.Value<string>("U18Load"); set => this["U18Load"] = value; }
      public object U1Length { get => this.Value<object>("U1Length"); set => this["U1Length"] = value; }
      public object U2Width { get => this.Value<object>("U2Width"); set => this["U2Width"] = value; }
      public object U3Height { get => this.Value<object>("U3Height"); set => this["U3Height"] = value; }
      public object U4EnterNumber { get => this.Value<object>("U4EnterNumber"); set => this["U4EnterNumber"] = value; }
    }

    public UndergroundCommonDataTable UndergroundCommon { get; } = new UndergroundCommonDataTable();
    public class UndergroundCommonDataTable : ais7TypedTable<UndergroundCommonRow>
    {
      public UndergroundCommonDataTable() : base("UndergroundCommon", b => new UndergroundCommonRow(b), "UC1Direct", typeof(string), "UC2IssoType", typeof(string), "UC3ExtraID", typeof(string), "UC4IsTemporary", typeof(string), "UC5Region", typeof(string), "UC6RoadName", typeof(string), "UC7Place", typeof(string), "UC8RoadCat", typeof(string), "UC9NearestTown", typeof(string), "UC11ProjOrg", typeof(string), "UC12BuildOrg", typeof(string), "UC15Extra", typeof(string), "UC10NearestDist", typeof(object), "UC13YearEnter", typeof(object), "UC14YearExit", typeof(object), "UCBeginLat", typeof(object), "UCBeginLong", typeof(object), "UCEndLat", typeof(object), "UCEndLong", typeof(object), "UCLength", typeof(object)) { }
      public UndergroundCommonRow NewUndergroundCommonRow() => (UndergroundCommonRow)NewRow();
      public void AddUndergroundCommonRow(UndergroundCommonRow row) => Rows.Add(row);
    }
    public class UndergroundCommonRow : DataRow
    {
      internal UndergroundCommonRow(DataRowBuilder builder) : base(builder) { }
      public string UC1Direct { get => this.Value<string>("UC1Direct"); set => this["UC1Direct"] = value; }
      public string UC2IssoType { get => this.Value<string>("UC2IssoType"); set => this["UC2IssoType"] = value; }
      public string UC3ExtraID { get => this.Value<string>("UC3ExtraID"); set => this["UC3ExtraID"] = value; }
      public string UC4IsTemporary { get => this.Value<string>("UC4IsTemporary"); set => this["UC4IsTemporary"] = value; }
      public string UC5Region { get => this.Value<string>("UC5Region"); set => this["UC5Region"] = value; }
      public string UC6RoadName { get => this.Value<string>("UC6RoadName"); set => this["UC6RoadName"] = value; }
      public string UC7Place { get => this.Value<string>("UC7Place"); set => this["UC7Place"] = value; }
      public string UC8RoadCat { get => this.Value<string>("UC8RoadCat"); set => this["UC8RoadCat"] = value; }
      public string UC9NearestTown { get => this.Value<string>("UC9NearestTown"); set => this["UC9NearestTown"] = value; }
      public string UC11ProjOrg { get => this.Value<string>("UC11ProjOrg"); set => this["UC11ProjOrg"] = value; }
      public string UC12BuildOrg { get => this.Value<string>("UC12BuildOrg"); set => this["UC12BuildOrg"] = value; }
      public string UC15Extra { get => this.Value<string>("UC15Extra"); set => this["UC15Extra"] = value; }
      public object UC10NearestDist { get => this.Value<object>("UC10NearestDist"); set => this["UC10NearestDist"] = value; }
      public object UC13YearEnter { get => this.Value<object>("UC13YearEnter"); set => this["UC13YearEnter"] = value; }
      public object UC14YearExit { get => this.Value<object>("UC14YearExit"); set => this["UC14YearExit"] = value; }
      public object UCBeginLat { get => this.Value<object>("UCBeginLat"); set => this["UCBeginLat"] = value; }
      public object UCBeginLong { get => this.Value<object>("UCBeginLong"); set => this["UCBeginLong"] = value; }
      public object UCEndLat { get => this.Value<object>("UCEndLat"); set => this["UCEndLat"] = value; }
      public object UCEndLong { get => this.Value<object>("UCEndLong"); set => this["UCEndLong"] = value; }
      public object UCLength { get => this.Value<object>("UCLength"); set => this["UCLength"] = value; }
    }

    public VentsDataTable Vents { get; } = new VentsDataTable();
    public class VentsDataTable : ais7TypedTable<VentsRow>
    {
      public VentsDataTable() : base("Vents", b => new VentsRow(b), "N", typeof(string), "VType", typeof(string), "VExtra", typeof(string)) { }
      public VentsRow NewVentsRow() => (VentsRow)NewRow();
      public void AddVentsRow(VentsRow row) => Rows.Add(row);
    }
    public class VentsRow : DataRow
    {
      internal VentsRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string VType { get => this.Value<string>("VType"); set => this["VType"] = value; }
      public string VExtra { get => this.Value<string>("VExtra"); set => this["VExtra"] = value; }
    }

    public WallDataTable Wall { get; } = new WallDataTable();
    public class WallDataTable : ais7TypedTable<WallRow>
    {
      public WallDataTable() : base("Wall", b => new WallRow(b), "W01LongType", typeof(string), "W02HeightType", typeof(string), "W03HasFlush", typeof(string), "W04HasAntiSeysm", typeof(string), "W05HasOperating", typeof(string), "W06HasComm", typeof(string), "W07HasReg", typeof(string), "W08HasDocs", typeof(string), "W09Extra", typeof(string)) { }
      public WallRow NewWallRow() => (WallRow)NewRow();
      public void AddWallRow(WallRow row) => Rows.Add(row);
    }
    public class WallRow : DataRow
    {
      internal WallRow(DataRowBuilder builder) : base(builder) { }
      public string W01LongType { get => this.Value<string>("W01LongType"); set => this["W01LongType"] = value; }
      public string W02HeightType { get => this.Value<string>("W02HeightType"); set => this["W02HeightType"] = value; }
      public string W03HasFlush { get => this.Value<string>("W03HasFlush"); set => this["W03HasFlush"] = value; }
      public string W04HasAntiSeysm { get => this.Value<string>("W04HasAntiSeysm"); set => this["W04HasAntiSeysm"] = value; }
      public string W05HasOperating { get => this.Value<string>("W05HasOperating"); set => this["W05HasOperating"] = value; }
      public string W06HasComm { get => this.Value<string>("W06HasComm"); set => this["W06HasComm"] = value; }
      public string W07HasReg { get => this.Value<string>("W07HasReg"); set => this["W07HasReg"] = value; }
      public string W08HasDocs { get => this.Value<string>("W08HasDocs"); set => this["W08HasDocs"] = value; }
      public string W09Extra { get => this.Value<string>("W09Extra"); set => this["W09Extra"] = value; }
    }

    public WallSiteDataTable WallSite { get; } = new WallSiteDataTable();
    public class WallSiteDataTable : ais7TypedTable<WallSiteRow>
    {
      public WallSiteDataTable() : base("WallSite", b => new WallSiteRow(b), "WS01NSite", typeof(string), "WS06Purpose", typeof(string), "WS07ConstrType", typeof(string), "WS08Material", typeof(string), "WS09HasCounterForce", typeof(string), "WS10HasAnchor", typeof(string), "WS11HasDecoration", typeof(string), "WS12BasementType", typeof(string), "WS13BasementMat", typeof(string), "WS14BaseType", typeof(string), "WS15GroundClass", typeof(string), "WS16Extra", typeof(string), "WS02Year", typeof(object), "WS03Length", typeof(object), "WS04MaxHeight", typeof(object), "WS05FrontArea", typeof(object)) { }
      public WallSiteRow NewWallSiteRow() => (WallSiteRow)NewRow();
      public void AddWallSiteRow(WallSiteRow row) => Rows.Add(row);
    }
    public class WallSiteRow : DataRow
    {
      internal WallSiteRow(DataRowBuilder builder) : base(builder) { }
      public string WS01NSite { get => this.Value<string>("WS01NSite"); set => this["WS01NSite"] = value; }
      public string WS06Purpose { get => this.Value<string>("WS06Purpose"); set => this["WS06Purpose"] = value; }
      public string WS07ConstrType { get => this.Value<string>("WS07ConstrType"); set => this["WS07ConstrType"] = value; }
      public string WS08Material { get => this.Value<string>("WS08Material"); set => this["WS08Material"] = value; }
      public string WS09HasCounterForce { get => this.Value<string>("WS09HasCounterForce"); set => this["WS09HasCounterForce"] = value; }
      public string WS10HasAnchor { get => this.Value<string>("WS10HasAnchor"); set => this["WS10HasAnchor"] = value; }
      public string WS11HasDecoration { get => this.Value<string>("WS11HasDecoration"); set => this["WS11HasDecoration"] = value; }
      public string WS12BasementType { get => this.Value<string>("WS12BasementType"); set => this["WS12BasementType"] = value; }
      public string WS13BasementMat { get => this.Value<string>("WS13BasementMat"); set => this["WS13BasementMat"] = value; }
      public string WS14BaseType { get => this.Value<string>("WS14BaseType"); set => this["WS14BaseType"] = value; }
      public string WS15GroundClass { get => this.Value<string>("WS15GroundClass"); set => this["WS15GroundClass"] = value; }
      public string WS16Extra { get => this.Value<string>("WS16Extra"); set => this["WS16Extra"] = value; }
      public object WS02Year { get => this.Value<object>("WS02Year"); set => this["WS02Year"] = value; }
      public object WS03Length { get => this.Value<object>("WS03Length"); set => this["WS03Length"] = value; }
      public object WS04MaxHeight { get => this.Value<object>("WS04MaxHeight"); set => this["WS04MaxHeight"] = value; }
      public object WS05FrontArea { get => this.Value<object>("WS05FrontArea"); set => this["WS05FrontArea"] = value; }
    }
  }
}

namespace Ais7ClientModuleReport.DataSets
{
  public class ais7DataSetReportNormWorks : DataSet
  {
    public ais7DataSetReportNormWorks() { DataSetName = "ais7DataSetReportNormWorks"; Tables.AddRange(new DataTable[] { Obligatory, Spending, Total, TotalSub }); }

    public ObligatoryDataTable Obligatory { get; } = new ObligatoryDataTable();
    public class ObligatoryDataTable : ais7TypedTable<ObligatoryRow>
    {
      public ObligatoryDataTable() : base("Obligatory", b => new ObligatoryRow(b), "N", typeof(string), "WorkName", typeof(string), "Units", typeof(string), "YearCycle", typeof(int), "YearVolume", typeof(object), "Cost", typeof(object)) { }
      public ObligatoryRow NewObligatoryRow() => (ObligatoryRow)NewRow();
      public void AddObligatoryRow(ObligatoryRow row) => Rows.Add(row);
    }
    public class ObligatoryRow : DataRow
    {
      internal ObligatoryRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public string WorkName { get => this.Value<string>("WorkName"); set => this["WorkName"] = value; }
      public string Units { get => this.Value<string>("Units"); set => this["Units"] = value; }
      public int YearCycle { get => this.Value<int>("YearCycle"); set => this["YearCycle"] = value; }
      public object YearVolume { get => this.Value<object>("YearVolume"); set => this["YearVolume"] = value; }
      public object Cost { get => this.Value<object>("Cost"); set => this["Cost"] = value; }
    }

    public SpendingDataTable Spending { get; } = new SpendingDataTable();
    public class SpendingDataTable : ais7TypedTable<SpendingRow>
    {
      public SpendingDataTable() : base("Spending", b => new SpendingRow(b), "SRoadName", typeof(string), "SOperating", typeof(string), "STotal", typeof(object)) { }
      public SpendingRow NewSpendingRow() => (SpendingRow)NewRow();
      public void AddSpendingRow(SpendingRow row) => Rows.Add(row);
    }
    public class SpendingRow : DataRow
    {
      internal SpendingRow(DataRowBuilder builder) : base(builder) { }
      public string SRoadName { get => this.Value<string>("SRoadName"); set => this["SRoadName"] = value; }
      public string SOperating { get => this.Value<string>("SOperating"); set => this["SOperating"] = value; }
      public object STotal { get => this.Value<object>("STotal"); set => this["STotal"] = value; }
    }

    public TotalDataTable Total { get; } = new TotalDataTable();
    public class TotalDataTable : ais7TypedTable<TotalRow>
    {
      public TotalDataTable() : base("Total", b => new TotalRow(b), "TN", typeof(string), "TReason", typeof(string), "TName", typeof(string), "TUnit", typeof(string), "TCycles", typeof(double), "TWorker", typeof(double), "TDriver", typeof(double), "TMech", typeof(double), "TMat", typeof(double), "TTransport", typeof(double), "TPayments", typeof(double), "TIncome", typeof(double), "TTax", typeof(double), "TSum", typeof(double), "TVolume", typeof(double)) { }
      public TotalRow NewTotalRow() => (TotalRow)NewRow();
      public void AddTotalRow(TotalRow row) => Rows.Add(row);
    }
    public class TotalRow : DataRow
    {
      internal TotalRow(DataRowBuilder builder) : base(builder) { }
      public string TN { get => this.Value<string>("TN"); set => this["TN"] = value; }
      public string TReason { get => this.Value<string>("TReason"); set => this["TReason"] = value; }
      public string TName { get => this.Value<string>("TName"); set => this["TName"] = value; }
      public string TUnit { get => this.Value<string>("TUnit"); set => this["TUnit"] = value; }
      public double TCycles { get => this.Value<double>("TCycles"); set => this["TCycles"] = value; }
      public double TWorker { get => this.Value<double>("TWorker"); set => this["TWorker"] = value; }
      public double TDriver { get => this.Value<double>("TDriver"); set => this["TDriver"] = value; }
      public double TMech { get => this.Value<double>("TMech"); set => this["TMech"] = value; }
      public double TMat { get => this.Value<double>("TMat"); set => this["TMat"] = value; }
      public double TTransport { get => this.Value<double>("TTransport"); set => this["TTransport"] = value; }
      public double TPayments { get => this.Value<double>("TPayments"); set => this["TPayments"] = value; }
      public double TIncome { get => this.Value<double>("TIncome"); set => this["TIncome"] = value; }
      public double TTax { get => this.Value<double>("TTax"); set => this["TTax"] = value; }
      public double TSum { get => this.Value<double>("TSum"); set => this["TSum"] = value; }
      public double TVolume { get => this.Value<double>("TVolume"); set => this["TVolume"] = value; }
    }

    public TotalSubDataTable TotalSub { get; } = new TotalSubDataTable();
    public class TotalSubDataTable : ais7TypedTable<TotalSubRow>
    {
      public TotalSubDataTable() : base("TotalSub", b => new TotalSubRow(b), "TN", typeof(string), "TName", typeof(string), "TUnit", typeof(string), "TVolume", typeof(double), "TWorker", typeof(double), "TDriver", typeof(double), "TMech", typeof(double), "TMat", typeof(double)) { }
      public TotalSubRow NewTotalSubRow() => (TotalSubRow)NewRow();
      public void AddTotalSubRow(TotalSubRow row) => Rows.Add(row);
    }
    public class TotalSubRow : DataRow
    {
      internal TotalSubRow(DataRowBuilder builder) : base(builder) { }
      public string TN { get => this.Value<string>("TN"); set => this["TN"] = value; }
      public string TName { get => this.Value<string>("TName"); set => this["TName"] = value; }
      public string TUnit { get => this.Value<string>("TUnit"); set => this["TUnit"] = value; }
      public double TVolume { get => this.Value<double>("TVolume"); set => this["TVolume"] = value; }
      public double TWorker { get => this.Value<double>("TWorker"); set => this["TWorker"] = value; }
      public double TDriver { get => this.Value<double>("TDriver"); set => this["TDriver"] = value; }
      public double TMech { get => this.Value<double>("TMech"); set => this["TMech"] = value; }
      public double TMat { get => this.Value<double>("TMat"); set => this["TMat"] = value; }
    }
  }
}

namespace Ais7ClientModuleReportCommon.SingleIsso
{
  public class ais7DataSetSingleIsso : DataSet
  {
    public ais7DataSetSingleIsso() { DataSetName = "ais7DataSetSingleIsso"; Tables.AddRange(new DataTable[] { DefectsList, Foto }); }

    public DefectsListDataTable DefectsList { get; } = new DefectsListDataTable();
    public class DefectsListDataTable : ais7TypedTable<DefectsListRow>
    {
      public DefectsListDataTable() : base("DefectsList", b => new DefectsListRow(b), "N", typeof(string), "Location", typeof(object), "DefType", typeof(object), "DefKat", typeof(object), "DefParam", typeof(object), "DefRemVolume", typeof(object)) { }
      public DefectsListRow NewDefectsListRow() => (DefectsListRow)NewRow();
      public void AddDefectsListRow(DefectsListRow row) => Rows.Add(row);
    }
    public class DefectsListRow : DataRow
    {
      internal DefectsListRow(DataRowBuilder builder) : base(builder) { }
      public string N { get => this.Value<string>("N"); set => this["N"] = value; }
      public object Location { get => this.Value<object>("Location"); set => this["Location"] = value; }
      public object DefType { get => this.Value<object>("DefType"); set => this["DefType"] = value; }
      public object DefKat { get => this.Value<object>("DefKat"); set => this["DefKat"] = value; }
      public object DefParam { get => this.Value<object>("DefParam"); set => this["DefParam"] = value; }
      public object DefRemVolume { get => this.Value<object>("DefRemVolume"); set => this["DefRemVolume"] = value; }
    }

    public FotoDataTable Foto { get; } = new FotoDataTable();
    public class FotoDataTable : ais7TypedTable<FotoRow>
    {
      public FotoDataTable() : base("Foto", b => new FotoRow(b), "Foto", typeof(System.Drawing.Image), "LowerString", typeof(string)) { }
      public FotoRow NewFotoRow() => (FotoRow)NewRow();
      public void AddFotoRow(FotoRow row) => Rows.Add(row);
    }
    public class FotoRow : DataRow
    {
      internal FotoRow(DataRowBuilder builder) : base(builder) { }
      public System.Drawing.Image Foto { get => this.Value<System.Drawing.Image>("Foto"); set => this["Foto"] = value; }
      public string LowerString { get => this.Value<string>("LowerString"); set => this["LowerString"] = value; }
    }
  }
}

namespace AisIssoManagementUI.Report
{
  public class ais7DataSetOtc : DataSet
  {
    public ais7DataSetOtc() { DataSetName = "ais7DataSetOtc"; Tables.AddRange(new DataTable[] { DataTableOtcDetail, DataTableOtcMain, Summary_OTC, Summary_OTC_Total }); }

    public DataTableOtcDetailDataTable DataTableOtcDetail { get; } = new DataTableOtcDetailDataTable();
    public class DataTableOtcDetailDataTable : ais7TypedTable<DataTableOtcDetailRow>
    {
      public DataTableOtcDetailDataTable() : base("DataTableOtcDetail", b => new DataTableOtcDetailRow(b), "otcGroup", typeof(string), "id", typeof(string), "param", typeof(string), "value1", typeof(string), "value2", typeof(string), "value3", typeof(string)) { }
      public DataTableOtcDetailRow NewDataTableOtcDetailRow() => (DataTableOtcDetailRow)NewRow();
      public void AddDataTableOtcDetailRow(DataTableOtcDetailRow row) => Rows.Add(row);
    }
    public class DataTableOtcDetailRow : DataRow
    {
      internal DataTableOtcDetailRow(DataRowBuilder builder) : base(builder) { }
      public string otcGroup { get => this.Value<string>("otcGroup"); set => this["otcGroup"] = value; }
      public string id { get => this.Value<string>("id"); set => this["id"] = value; }
      public string param { get => this.Value<string>("param"); set => this["param"] = value; }
      public string value1 { get => this.Value<string>("value1"); set => this["value1"] = value; }
      public string value2 { get => this.Value<string>("value2"); set => this["value2"] = value; }
      public string value3 { get => this.Value<string>("value3"); set => this["value3"] = value; }
    }

    public DataTableOtcMainDataTable DataTableOtcMain { get; } = new DataTableOtcMainDataTable();
    public class DataTableOtcMainDataTable : ais7TypedTable<DataTableOtcMainRow>
    {
      public DataTableOtcMainDataTable() : base("DataTableOtcMain", b => new DataTableOtcMainRow(b), "expert", typeof(string), "c_typobsl", typeof(string), "c_dobsl", typeof(string), "data_otc", typeof(DateTime), "org", typeof(object), "otc_exp", typeof(string), "prim", typeof(string)) { }
      public DataTableOtcMainRow NewDataTableOtcMainRow() => (DataTableOtcMainRow)NewRow();
      public void AddDataTableOtcMainRow(DataTableOtcMainRow row) => Rows.Add(row);
    }
    public class DataTableOtcMainRow : DataRow
    {
      internal DataTableOtcMainRow(DataRowBuilder builder) : base(builder) { }
      public string expert { get => this.Value<string>("expert"); set => this["expert"] = value; }
      public string c_typobsl { get => this.Value<string>("c_typobsl"); set => this["c_typobsl"] = value; }
      public string c_dobsl { get => this.Value<string>("c_dobsl"); set => this["c_dobsl"] = value; }
      public DateTime data_otc { get => this.Value<DateTime>("data_otc"); set => this["data_otc"] = value; }
      public object org { get => this.Value<object>("org"); set => this["org"] = value; }
      public string otc_exp { get => this.Value<string>("otc_exp"); set => this["otc_exp"] = value; }
      public string prim { get => this.Value<string>("prim"); set => this["prim"] = value; }
    }

    public Summary_OTCDataTable Summary_OTC { get; } = new Summary_OTCDataTable();
    public class Summary_OTCDataTable : ais7TypedTable<Summary_OTCRow>
    {
      public Summary_OTCDataTable() : base("Summary_OTC", b => new Summary_OTCRow(b), "DefAll", typeof(string), "DefConstruct", typeof(string), "Direct", typeof(string), "IssoType", typeof(string), "Road", typeof(string), "Pos", typeof(double), "Obstacle", typeof(string)) { }
      public Summary_OTCRow NewSummary_OTCRow() => (Summary_OTCRow)NewRow();
      public void AddSummary_OTCRow(Summary_OTCRow row) => Rows.Add(row);
    }
    public class Summary_OTCRow : DataRow
    {
      internal Summary_OTCRow(DataRowBuilder builder) : base(builder) { }
      public string DefAll { get => this.Value<string>("DefAll"); set => this["DefAll"] = value; }
      public string DefConstruct { get => this.Value<string>("DefConstruct"); set => this["DefConstruct"] = value; }
      public string Direct { get => this.Value<string>("Direct"); set => this["Direct"] = value; }
      public string IssoType { get => this.Value<string>("IssoType"); set => this["IssoType"] = value; }
      public string Road { get => this.Value<string>("Road"); set => this["Road"] = value; }
      public double Pos { get => this.Value<double>("Pos"); set => this["Pos"] = value; }
      public string Obstacle { get => this.Value<string>("Obstacle"); set => this["Obstacle"] = value; }
    }

    public Summary_OTC_TotalDataTable Summary_OTC_Total { get; } = new Summary_OTC_TotalDataTable();
    public class Summary_OTC_TotalDataTable : ais7TypedTable<Summary_OTC_TotalRow>
    {
      public Summary_OTC_TotalDataTable() : base("Summary_OTC_Total", b => new Summary_OTC_TotalRow(b), "DefAll", typeof(object), "DefConstr", typeof(object), "state", typeof(string)) { }
      public Summary_OTC_TotalRow NewSummary_OTC_TotalRow() => (Summary_OTC_TotalRow)NewRow();
      public void AddSummary_OTC_TotalRow(Summary_OTC_TotalRow row) => Rows.Add(row);
    }
    public class Summary_OTC_TotalRow : DataRow
    {
      internal Summary_OTC_TotalRow(DataRowBuilder builder) : base(builder) { }
      public object DefAll { get => this.Value<object>("DefAll"); set => this["DefAll"] = value; }
      public object DefConstr { get => this.Value<object>("DefConstr"); set => this["DefConstr"] = value; }
      public string state { get => this.Value<string>("state"); set => this["state"] = value; }
    }
  }
}

namespace Ais7ClientModuleReportCommon.Passport
{
  public class ais7DataSetCustomize : DataSet
  {
    public ais7DataSetCustomize() { DataSetName = "ais7DataSetCustomize"; Tables.AddRange(new DataTable[] { PhotoDef }); }

    public PhotoDefDataTable PhotoDef { get; } = new PhotoDefDataTable();
    public class PhotoDefDataTable : ais7TypedTable<PhotoDefRow>
    {
      public PhotoDefDataTable() : base("PhotoDef", b => new PhotoDefRow(b), "Date", typeof(DateTime), "Titr", typeof(string), "Enabled", typeof(bool), "Image", typeof(byte[])) { }
      public PhotoDefRow NewPhotoDefRow() => (PhotoDefRow)NewRow();
      public void AddPhotoDefRow(PhotoDefRow row) => Rows.Add(row);
    }
    public class PhotoDefRow : DataRow
    {
      internal PhotoDefRow(DataRowBuilder builder) : base(builder) { }
      public DateTime Date { get => this.Value<DateTime>("Date"); set => this["Date"] = value; }
      public string Titr { get => this.Value<string>("Titr"); set => this["Titr"] = value; }
      public bool Enabled { get => this.Value<bool>("Enabled"); set => this["Enabled"] = value; }
      public byte[] Image { get => this.Value<byte[]>("Image"); set => this["Image"] = value; }
    }
  }
}
