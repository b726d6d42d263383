// The report templates: plainest views of the tables their reports fill (see ais7XtraReportPlain).
using DevExpress.XtraReports.UI;
using Ais7ClientModuleReportCommon;

namespace Ais7ClientModuleReportCommon.Passport
{
  public class ais7XtraReportAntiseysmic : ais7XtraReportPlain
  {
    public ais7XtraReportAntiseysmic() : base("Antiseysmic", "N", "AType", "AExtra") { }
  }

  public class ais7XtraReportApproach : ais7XtraReportPlain
  {
    public ais7XtraReportApproach() : base("Approach", "A22Pos", "A23NLines", "A25Mat", "A26Slope", "A27Left", "A28Right", "A24Width", "A41N", "A42Type", "A43Extra", "A1Type", "A3ConstrType", "A4SizeType", "A6HasFlush", "A7HasSign", "A8Extra", "A2FillHeight", "A51N", "A52Sign", "A53SignInfo") { Params("ApproachN"); }
  }

  public class ais7XtraReportApproachDriveway : ais7XtraReportPlain
  {
    public ais7XtraReportApproachDriveway() : base("Approach", "A22Pos", "A23NLines", "A25Mat", "A26Slope", "A27Left", "A28Right", "A24Width", "A41N", "A42Type", "A43Extra", "A1Type", "A3ConstrType", "A4SizeType", "A6HasFlush", "A7HasSign", "A8Extra", "A2FillHeight", "A51N", "A52Sign", "A53SignInfo") { Params("ApproachN"); }
  }

  public class ais7XtraReportApproachFlush : ais7XtraReportPlain
  {
    public ais7XtraReportApproachFlush() : base("Approach", "A22Pos", "A23NLines", "A25Mat", "A26Slope", "A27Left", "A28Right", "A24Width", "A41N", "A42Type", "A43Extra", "A1Type", "A3ConstrType", "A4SizeType", "A6HasFlush", "A7HasSign", "A8Extra", "A2FillHeight", "A51N", "A52Sign", "A53SignInfo") { Params("ApproachN"); }
  }

  public class ais7XtraReportApproachSign : ais7XtraReportPlain
  {
    public ais7XtraReportApproachSign() : base("Approach", "A22Pos", "A23NLines", "A25Mat", "A26Slope", "A27Left", "A28Right", "A24Width", "A41N", "A42Type", "A43Extra", "A1Type", "A3ConstrType", "A4SizeType", "A6HasFlush", "A7HasSign", "A8Extra", "A2FillHeight", "A51N", "A52Sign", "A53SignInfo") { Params("ApproachN"); }
  }

  public class ais7XtraReportAutomatics : ais7XtraReportPlain
  {
    public ais7XtraReportAutomatics() : base("Automatics", "N", "AType", "AExtra") { }
  }

  public class ais7XtraReportBPDriveways : ais7XtraReportPlain
  {
    public ais7XtraReportBPDriveways() : base("BPDriveways", "BPDN", "BPDDrivePos", "BPDExtra", "BPDdriveWdth", "BPDleftWdth", "BPDrightWdth", "BPDAreaWidth") { }
  }

  public class ais7XtraReportBPFlush : ais7XtraReportPlain
  {
    public ais7XtraReportBPFlush() : base("BPFlush", "N", "Type", "Extra") { }
  }

  public class ais7XtraReportBPSafe : ais7XtraReportPlain
  {
    public ais7XtraReportBPSafe() : base("BPSafe", "BPSN", "BPSpos", "BPSleftConstr", "BPSLeftEnergy", "BPSRightConstr", "BPSRightEnergy", "BPSLeftWidth", "BPSLeftHeight", "BPSRightWidth", "BPSRightHeight") { }
  }

  public class ais7XtraReportBPSideWalk : ais7XtraReportPlain
  {
    public ais7XtraReportBPSideWalk() : base("BPSideWalk", "N", "BPSPos", "BPSType", "BPSMat", "BPSRailingType", "BPSProtect", "BPSExtra", "BPSWidth", "BPSRailingHeight") { }
  }

  public class ais7XtraReportBPSlopes : ais7XtraReportPlain
  {
    public ais7XtraReportBPSlopes() : base("BPSlopes", "N", "Ncur", "BPSHasLongSlope", "BPSWideSlopeType", "Extra", "BPSLongSlope", "BPSWideSlope") { }
  }

  public class ais7XtraReportBPSpan : ais7XtraReportPlain
  {
    public ais7XtraReportBPSpan() : base("BPSpan", "Info", "PS1N", "PS2Static", "PS3TypeMain", "PS4Mat", "PS5ConstrType", "PS6DriveLevel", "PS7TypeProj", "PS8CalcLoad", "PS9YearMade", "PS10YearSet", "PS11LongScheme", "PS14WideUnite", "PS15LongUnite", "PS16NMainConstr", "PS18Extra", "N", "PS20RailType", "PS22ClothType", "PS24Mat", "PS25HydroType", "PS26HydroMat", "PS27HasSafe", "PS28Extra", "PS12FullLength", "PS13FullWidth", "PS17HMainConstr", "PS19WalkWidth", "PS21RailHeight", "PS23ClothWidth") { }
  }

  public class ais7XtraReportBasicPTT : ais7XtraReportPlain
  {
    public ais7XtraReportBasicPTT() : base("BasicTube", "BT1Type", "BT7Timing", "BT8ProjLoad", "BT9TechLift", "BT10InputConstr", "BT11InputMat", "BT12InputBaseConstr", "BT13InputBaseMat", "BT14InputType", "BT15OutputConstr", "BT16OutputMat", "BT17OutputBaseConstr", "BT18OutputBaseMat", "BT19OutputType", "BT20HasAntiseysmic", "BT21HasOperating", "BT22HasComm", "BT23HasRegConstr", "BT24HasStrength", "BT25HasTechDocs", "BT26Extra", "BT2Cos", "BT3FullLength", "BT4FillHeight", "BT5FillingHeight", "BT6MainAngle") { }
  }

  public class ais7XtraReportBasicTube : ais7XtraReportPlain
  {
    public ais7XtraReportBasicTube() : base("BasicTube", "BT1Type", "BT7Timing", "BT8ProjLoad", "BT9TechLift", "BT10InputConstr", "BT11InputMat", "BT12InputBaseConstr", "BT13InputBaseMat", "BT14InputType", "BT15OutputConstr", "BT16OutputMat", "BT17OutputBaseConstr", "BT18OutputBaseMat", "BT19OutputType", "BT20HasAntiseysmic", "BT21HasOperating", "BT22HasComm", "BT23HasRegConstr", "BT24HasStrength", "BT25HasTechDocs", "BT26Extra", "BT2Cos", "BT3FullLength", "BT4FillHeight", "BT5FillingHeight", "BT6MainAngle") { }
  }

  public class ais7XtraReportBridgePainting : ais7XtraReportPlain
  {
    public ais7XtraReportBridgePainting() : base("BridgePainting", "BPN", "BPClothType", "BPRoadMat", "BPHydroType", "BPHydroMat", "BPHasPath", "BPHasHydro", "BPExtra", "BPWidth", "BPClothWidth", "BPExtraWidth") { }
  }

  public class ais7XtraReportBridgeRailway : ais7XtraReportPlain
  {
    public ais7XtraReportBridgeRailway() : base("BridgeRailway", "BRN", "BRrailN", "BRType", "BRLine", "BRHasElectr", "BRpos", "BRHasUnsize", "BRSupportType", "BRExtra", "BRWaysN") { }
  }

  public class ais7XtraReportCommonData : ais7XtraReportPlain
  {
    public XRTable xrTable1 = new XRTable { Name = "xrTable1" };
    public XRTableCell xrTableCell17 = new XRTableCell { Name = "xrTableCell17" }, xrTableCell14 = new XRTableCell { Name = "xrTableCell14" }, xrTableCell62 = new XRTableCell { Name = "xrTableCell62" }, xrTableCell65 = new XRTableCell { Name = "xrTableCell65" }, xrTableCell22 = new XRTableCell { Name = "xrTableCell22" }, xrTableCell77 = new XRTableCell { Name = "xrTableCell77" }, xrTableCell25 = new XRTableCell { Name = "xrTableCell25" }, xrTableCell28 = new XRTableCell { Name = "xrTableCell28" }, xrTableCell31 = new XRTableCell { Name = "xrTableCell31" }, xrTableCell34 = new XRTableCell { Name = "xrTableCell34" }, xrTableCell37 = new XRTableCell { Name = "xrTableCell37" }, xrTableCell55 = new XRTableCell { Name = "xrTableCell55" }, xrTableCell58 = new XRTableCell { Name = "xrTableCell58" }, xrTableCell40 = new XRTableCell { Name = "xrTableCell40" }, xrTableCell43 = new XRTableCell { Name = "xrTableCell43" }, xrTableCell61 = new XRTableCell { Name = "xrTableCell61" }, xrTableCell64 = new XRTableCell { Name = "xrTableCell64" };
    public XRTableRow xrTableRow17 = new XRTableRow { Name = "xrTableRow17" }, xrTableRow18 = new XRTableRow { Name = "xrTableRow18" }, xrTableRow23 = new XRTableRow { Name = "xrTableRow23" }, xrTableRow24 = new XRTableRow { Name = "xrTableRow24" }, xrTableRow26 = new XRTableRow { Name = "xrTableRow26" }, xrTableRow16 = new XRTableRow { Name = "xrTableRow16" };
    public ais7XtraReportCommonData() : base("CommonData", "Direct", "SuperType", "IssoType", "ExtraId", "Temporary", "Region", "RoadName", "Place", "CrossType", "Category", "Nearest", "ProjectOrg", "BuildOrg", "OperOrg", "ExamOrg", "Extra", "StartLat", "StartLong", "EndLat", "EndLong", "Length", "NearestDist", "YearBegin", "YearEnd", "PrepType", "PrepName") { }
  }

  public class ais7XtraReportCommunications : ais7XtraReportPlain
  {
    public ais7XtraReportCommunications() : base("Communications", "N", "CommType", "CommExtra") { }
  }

  public class ais7XtraReportDefectJoint : ais7XtraReportPlain
  {
    public ais7XtraReportDefectJoint() : base("DefectJoint", "DefN", "DefConstrType", "DefPos", "DefExtra") { }
  }

  public class ais7XtraReportDocs : ais7XtraReportPlain
  {
    public ais7XtraReportDocs() : base("Docs", "DocsN", "DocsType", "DocsName", "DocsYear", "DocsOrg", "DocsPlace") { }
  }

  public class ais7XtraReportDrivewayCloth : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewayCloth() : base("DrivewayCloth", "DC01Pos", "DC02N", "DC03BaseType", "DC04ClothType", "DC06CoverMat", "DC08HydroType", "DC09HydroMat", "DC05Width", "DC07ExtraWidth") { }
  }

  public class ais7XtraReportDrivewayRestrictions : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewayRestrictions() : base("DrivewayRestriction", "Placement", "Extra", "DateBegin", "DateEnd") { }
  }

  public class ais7XtraReportDrivewaySafe : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewaySafe() : base("DrivewaySafe", "DS01Pos", "DS02N", "DS03LeftConstr", "DS07RightConstr", "DS04LeftWidth", "DS05LeftHeight", "DS06LeftEnergy", "DS08RightWidth", "DS09RightHeight", "DS10RightEnergy") { }
  }

  public class ais7XtraReportDrivewaySlope : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewaySlope() : base("DrivewaySlope", "DS01N", "DS05SlopeType", "DS07Extra", "DS02Length", "DS03MainSlope", "DS04MaxSlope", "DS06CrossSlope") { }
  }

  public class ais7XtraReportDriveways : ais7XtraReportPlain
  {
    public ais7XtraReportDriveways() : base("Driveways", "D1N", "D2Pos", "D3Direction", "D7HasSpeed", "D6Extra", "D4Intense", "D5Intense") { }
  }

  public class ais7XtraReportDrivewaysGeometry : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewaysGeometry() : base("DrivewayGeometry", "DG01Pos", "DG02N", "DG07HasPedestrian", "DG08Extra", "DG03Length", "DG04Width", "DG05LeftWidth", "DG06RightWidth") { }
  }

  public class ais7XtraReportDrivewaysHorizontal : ais7XtraReportPlain
  {
    public ais7XtraReportDrivewaysHorizontal() : base("Driveways", "D1N", "D2Pos", "D3Direction", "D7HasSpeed", "D6Extra", "D4Intense", "D5Intense") { }
  }

  public class ais7XtraReportDummy : ais7XtraReportPlain
  {
    public XRLabel xrLabel1 = new XRLabel { Name = "xrLabel1" };
    public ais7XtraReportDummy() : base(null) { }
  }

  public class ais7XtraReportDummyLandscape : ais7XtraReportPlain
  {
    public XRLabel xrLabel1 = new XRLabel { Name = "xrLabel1" };
    public ais7XtraReportDummyLandscape() : base(null) { }
  }

  public class ais7XtraReportEnergy : ais7XtraReportPlain
  {
    public ais7XtraReportEnergy() : base("Energy", "N", "EType", "EExtra") { }
  }

  public class ais7XtraReportExcavation : ais7XtraReportPlain
  {
    public ais7XtraReportExcavation() : base("Excavation", "EInfo", "E01Type", "E02Purpose", "E03Pos", "E05CutForm", "E08HasLining", "E09LiningType", "E10LiningMat", "E11HydroType", "E12HydroMat", "E13Extra", "E04Length", "E06Height", "E07Width") { }
  }

  public class ais7XtraReportFire : ais7XtraReportPlain
  {
    public ais7XtraReportFire() : base("Fire", "N", "FType", "FExtra") { }
  }

  public class ais7XtraReportFixed : ais7XtraReportPlain
  {
    public ais7XtraReportFixed() : base("Fixed", "N", "FixYear", "FixType", "FixDescr", "FixProjOrg", "FixOrg") { }
  }

  public class ais7XtraReportFlush : ais7XtraReportPlain
  {
    public ais7XtraReportFlush() : base("Flush", "N", "FType", "FExtra") { }
  }

  public class ais7XtraReportFootSlope : ais7XtraReportPlain
  {
    public ais7XtraReportFootSlope() : base("FootSlope", "SlopeN", "SlopeConstr", "SlopeConstrMat", "SlopeStepsMat", "SlopeSpecial", "SlopeLength", "SlopeWidth") { Params("Extra"); }
  }

  public class ais7XtraReportGallery : ais7XtraReportPlain
  {
    public ais7XtraReportGallery() : base("Tunnel", "THasConstr", "T03ProjLoad", "TAcceptedLoad", "T04PlanPos", "T05ProfilePos", "T06TenterPortal", "T07TExitPortal", "T10HasFlush", "T11HasAntiseysmic", "T12HasOperating", "T13HasComm", "T14HasStrength", "T16HasLight", "T17HasElectr", "T18HasFire", "T20HasAuto", "T21HasDocs", "T22Extra", "T01GalleryLength", "T02Nways", "TChracteristic", "TSeysm", "TEntranceConstr", "TEntranceMat", "TExitConstr", "TExitMat", "T08HasAuxillary", "T09HasDefect", "T15HasGroundStuff", "T19HasVents") { }
  }

  public class ais7XtraReportGallerySite : ais7XtraReportPlain
  {
    public ais7XtraReportGallerySite() : base("GallerySite", "GS01N", "GS06MatSlope", "GS07MatFence", "GS08MatOverlap", "GS09HydroType", "GS10HydroMat", "GS11Extra", "GS02Year", "GS03Length", "GS04Height", "GS05Width") { }
  }

  public class ais7XtraReportGalleryp3 : ais7XtraReportPlain
  {
    public XRSubreport xrSubreportGallerySite = new XRSubreport { Name = "xrSubreportGallerySite" }, xrSubreportDriveways = new XRSubreport { Name = "xrSubreportDriveways" }, xrSubreportDrivewayGeometry = new XRSubreport { Name = "xrSubreportDrivewayGeometry" }, xrSubreportDrivewayCloth = new XRSubreport { Name = "xrSubreportDrivewayCloth" }, xrSubreportDrivewaySafe = new XRSubreport { Name = "xrSubreportDrivewaySafe" }, xrSubreportDrivewaySlope = new XRSubreport { Name = "xrSubreportDrivewaySlope" }, xrSubreportPedestrian = new XRSubreport { Name = "xrSubreportPedestrian" };
    public ais7XtraReportGalleryp3() : base(null) { Subreports(xrSubreportGallerySite, xrSubreportDriveways, xrSubreportDrivewayGeometry, xrSubreportDrivewayCloth, xrSubreportDrivewaySafe, xrSubreportDrivewaySlope, xrSubreportPedestrian); }
  }

  public class ais7XtraReportGroundStuff : ais7XtraReportPlain
  {
    public ais7XtraReportGroundStuff() : base("GroundStuff", "N", "GSType", "GSExtra") { }
  }

  public class ais7XtraReportHighwayBridgeWay : ais7XtraReportPlain
  {
    public ais7XtraReportHighwayBridgeWay() : base("HighwaBridgeWay", "HB1LongScheme", "HB4PlanPos", "HB5ProfilePos", "HB8HasHeightLimit", "HB10ProjLoad", "HB11IssoAboveRoad", "HB12RoadCond", "HB14DefJoint", "HB14StepSlope", "HB15HoldConstr", "HB16OperatingStuff", "HB17Strengthening", "HB18Communication", "HB19AntiSeysmic", "HB20IceCrack", "HB21RailWays", "HB22Movable", "HB23ElectroLight", "HB24TechDocs", "HB25Extra", "HB2FullLength", "HB3UnderBridge", "HB6BridgeCos", "HB7TrafficLane", "HB9HeightLimit", "HB13CalcSpeed", "HB26CalcSpeedLim", "HB26ExpSpeedLim", "HB28CalcAK", "HB28ExpAK", "HB29CalcHK", "HB29ExpHK", "HB30CalcCat", "HB30ExpCat", "HB31CalcFlowKoef", "HB31ExpFlowKoef") { }
  }

  public class ais7XtraReportISSOBook : ais7XtraReportPlain
  {
    public ais7XtraReportISSOBook() : base("ISSObook", "N", "Chapter", "Descr", "Created") { }
  }

  public class ais7XtraReportIceCut : ais7XtraReportPlain
  {
    public ais7XtraReportIceCut() : base("IceCut", "N", "ICType", "ICMat", "ICExtra") { }
  }

  public class ais7XtraReportLight : ais7XtraReportPlain
  {
    public ais7XtraReportLight() : base("Light", "N", "LType", "LExtra") { }
  }

  public class ais7XtraReportLos : ais7XtraReportPlain
  {
    public ais7XtraReportLos() : base("LOS", "L01LosIsso", "L02Location", "L03HasReg", "L04HasYkr", "L05HasDocs", "L06Extra") { }
  }

  public class ais7XtraReportLosSite : ais7XtraReportPlain
  {
    public ais7XtraReportLosSite() : base("LOSSite", "LSN", "LS02Elem", "LS03Matizd", "LS04DopInf", "LS01God") { }
  }

  public class ais7XtraReportNormWorks : ais7XtraReportPlain
  {
    public ais7XtraReportNormWorks() : base("NormWorks", "NWN", "NWWorkType", "NWUnits", "NWVol", "NW1", "NW2", "NW3", "NW4", "NW5", "NW6", "NW7", "NW8", "NW9", "NW10", "NW11", "NW12") { Params("Period", "pd"); }
  }

  public class ais7XtraReportObstacle : ais7XtraReportPlain
  {
    public ais7XtraReportObstacle() : base("Obstacle", "O1Type", "O2Name", "O26Extra", "N", "Info", "O26N") { Table("ObstaclePeriodicFlow", "O12FlowDir", "O13HasIce", "O14BottomType", "O15Cat", "N"); Table("ObstacleRailRoad", "O22NRail", "O23MinDist", "O24HasElectr", "O25MinHeight", "N"); Table("ObstacleRoad", "O16Cat", "O17Width", "O18MinDist", "O19FenceConstr", "O20Control", "O21MinHeight", "N"); Table("ObstacleConstFlow", "O3MirrorWidth", "O4Depth", "O5FlowSpeed", "O6FlowDir", "O7HasShipping", "O8HasIceflow", "O9HasIce", "O10BottomType", "O11Cat", "N"); }
  }

  public class ais7XtraReportOperatingStuff : ais7XtraReportPlain
  {
    public ais7XtraReportOperatingStuff() : base("OperatingStuff", "N", "OType", "OExtra") { }
  }

  public class ais7XtraReportPage1 : ais7XtraReportPlain
  {
    public XRSubreport CommonData = new XRSubreport { Name = "CommonData" }, SpecCond = new XRSubreport { Name = "SpecCond" }, ServiceOrgs = new XRSubreport { Name = "ServiceOrgs" };
    public ais7XtraReportPage1() : base(null) { Subreports(CommonData, SpecCond, ServiceOrgs); }
  }

  public class ais7XtraReportPage11 : ais7XtraReportPlain
  {
    public XRSubreport Docs = new XRSubreport { Name = "Docs" }, Fixed = new XRSubreport { Name = "Fixed" }, ISSObook = new XRSubreport { Name = "ISSObook" };
    public ais7XtraReportPage11() : base(null) { Subreports(Docs, Fixed, ISSObook); }
  }

  public class ais7XtraReportPage12 : ais7XtraReportPlain
  {
    public XRSubreport Summer = new XRSubreport { Name = "Summer" }, Winter = new XRSubreport { Name = "Winter" };
    public ais7XtraReportPage12() : base(null) { Subreports(Summer, Winter); }
  }

  public class ais7XtraReportPage2 : ais7XtraReportPlain
  {
    public XRSubreport HighwayBridgeWay = new XRSubreport { Name = "HighwayBridgeWay" }, Driveways = new XRSubreport { Name = "Driveways" }, DrivewayRestrictions = new XRSubreport { Name = "DrivewayRestrictions" };
    public ais7XtraReportPage2() : base(null) { Subreports(HighwayBridgeWay, Driveways, DrivewayRestrictions); }
  }

  public class ais7XtraReportPage4 : ais7XtraReportPlain
  {
    public XRSubreport BridgePainting = new XRSubreport { Name = "BridgePainting" }, BPDriveways = new XRSubreport { Name = "BPDriveways" }, BPSafe = new XRSubreport { Name = "BPSafe" }, BPSlopes = new XRSubreport { Name = "BPSlopes" }, BPFlush = new XRSubreport { Name = "BPFlush" }, BPSidewalk = new XRSubreport { Name = "BPSidewalk" };
    public ais7XtraReportPage4() : base(null) { Subreports(BridgePainting, BPDriveways, BPSafe, BPSlopes, BPFlush, BPSidewalk); }
  }

  public class ais7XtraReportPage8 : ais7XtraReportPlain
  {
    public DetailBand Detail8 = new DetailBand { Name = "Detail8" }, Detail9 = new DetailBand { Name = "Detail9" }, Detail1 = new DetailBand { Name = "Detail1" }, Detail2 = new DetailBand { Name = "Detail2" }, Detail3 = new DetailBand { Name = "Detail3" }, Detail4 = new DetailBand { Name = "Detail4" }, Detail5 = new DetailBand { Name = "Detail5" }, Detail6 = new DetailBand { Name = "Detail6" }, Detail7 = new DetailBand { Name = "Detail7" }, Detail10 = new DetailBand { Name = "Detail10" }, Detail11 = new DetailBand { Name = "Detail11" }, Detail12 = new DetailBand { Name = "Detail12" }, Detail13 = new DetailBand { Name = "Detail13" }, Detail14 = new DetailBand { Name = "Detail14" }, Detail15 = new DetailBand { Name = "Detail15" };
    public XRSubreport TunnelDefJoint = new XRSubreport { Name = "TunnelDefJoint" }, AntySeysmic = new XRSubreport { Name = "AntySeysmic" }, Flush = new XRSubreport { Name = "Flush" }, Operating = new XRSubreport { Name = "Operating" }, Communications = new XRSubreport { Name = "Communications" }, BridgeRailway = new XRSubreport { Name = "BridgeRailway" }, Ice = new XRSubreport { Name = "Ice" }, RegConstr = new XRSubreport { Name = "RegConstr" }, Strength = new XRSubreport { Name = "Strength" }, Ground = new XRSubreport { Name = "Ground" }, Light = new XRSubreport { Name = "Light" }, Energy = new XRSubreport { Name = "Energy" }, Fire = new XRSubreport { Name = "Fire" }, Vents = new XRSubreport { Name = "Vents" }, Automatics = new XRSubreport { Name = "Automatics" };
    public ais7XtraReportPage8() : base(null) { Subreports(TunnelDefJoint, AntySeysmic, Flush, Operating, Communications, BridgeRailway, Ice, RegConstr, Strength, Ground, Light, Energy, Fire, Vents, Automatics); }
  }

  public class ais7XtraReportPage9 : ais7XtraReportPlain
  {
    public XRSubreport Approach = new XRSubreport { Name = "Approach" }, ApproachDriveways = new XRSubreport { Name = "ApproachDriveways" }, ApproachFlush = new XRSubreport { Name = "ApproachFlush" }, ApproachSigns = new XRSubreport { Name = "ApproachSigns" }, Approach2 = new XRSubreport { Name = "Approach2" }, ApproachDriveways2 = new XRSubreport { Name = "ApproachDriveways2" }, ApproachFlush2 = new XRSubreport { Name = "ApproachFlush2" }, ApproachSigns2 = new XRSubreport { Name = "ApproachSigns2" };
    public ais7XtraReportPage9() : base(null) { Subreports(Approach, ApproachDriveways, ApproachFlush, ApproachSigns, Approach2, ApproachDriveways2, ApproachFlush2, ApproachSigns2); }
  }

  public class ais7XtraReportPedestrian : ais7XtraReportPlain
  {
    public ais7XtraReportPedestrian() : base("Pedestrian", "P01N", "P02Pos", "P05Mat", "P06Extra", "P03Length", "P04Width") { }
  }

  public class ais7XtraReportPedestrianBridge : ais7XtraReportPlain
  {
    public ais7XtraReportPedestrianBridge() : base("PedestrianBridge", "PB1WideScheme", "PB4Cos", "PB6HasLimit", "PB8Load", "PB10Stairs", "PB11Flush", "PB12RegConstr", "PB13Oper", "PB14Strength", "PB15Communications", "PB16Antiseysmic", "PB17Light", "PB18Vents", "PB19Fire", "PB20Extra", "PB19Docs", "PB2FullLength", "PB3UnderBridge", "PB7Limit", "PB9TechCond") { }
  }

  public class ais7XtraReportRegConstr : ais7XtraReportPlain
  {
    public ais7XtraReportRegConstr() : base("RegConstr", "N", "RCType", "RCMat", "RCExtra") { }
  }

  public class ais7XtraReportServiceOrg : ais7XtraReportPlain
  {
    public ais7XtraReportServiceOrg() : base("ServiceOrg", "N", "OrgName", "OrgType", "OrgPeriod", "OrgExtra") { }
  }

  public class ais7XtraReportSpan : ais7XtraReportPlain
  {
    public ais7XtraReportSpan() : base("PS", "Info", "PS1N", "PS2Static", "PS3TypeMain", "PS4Mat", "PS5ConstrType", "PS6DriveLevel", "PS7TypeProj", "PS8CalcLoad", "PS9YearMade", "PS10YearSet", "PS11LongScheme", "PS14WideUnite", "PS15LongUnite", "PS16NMainConstr", "PS18Extra", "N", "PS12FullLength", "PS13FullWidth", "PS17HMainConstr") { Table("ConcreteSpan", "N", "CS20WideScheme", "CS23NWide", "CS19Calc", "CS21PlateWidth", "CS22EdgeWidth", "CS24HWide", "CS25WWide"); Table("Overplate", "ID1", "ID2", "ID3", "Include", "HasOverplate", "Width", "N"); Table("MovableSpan", "N", "MS26N", "MS27Constr", "MS28Mech", "MS29Extra", "Span1", "Span2", "Span3", "Span4"); }
  }

  public class ais7XtraReportSpecCond : ais7XtraReportPlain
  {
    public ais7XtraReportSpecCond() : base("SpecCond", "N", "Param", "Extra") { }
  }

  public class ais7XtraReportSpecialBridge : ais7XtraReportPlain
  {
    public ais7XtraReportSpecialBridge() : base("SpecialBridge", "SB01LongScheme", "SB04PlanPos", "SB05ProfilePos", "SB07DefJoints", "SB08Stairs", "SB09Flush", "SB10AntiSeysmic", "SB11Operational", "SB12Comm", "SB13Rails", "SB14IceCrack", "SB15Reg", "SB16Strength", "SB17Lighting", "SB18Fire", "SB19Vents", "SB20Docs", "SB21Extra", "SB02FullLength", "SB03UnderBridge", "SB06BridgeCos") { }
  }

  public class ais7XtraReportSpecialSpan : ais7XtraReportPlain
  {
    public ais7XtraReportSpecialSpan() : base(null) { }
  }

  public class ais7XtraReportStrength : ais7XtraReportPlain
  {
    public ais7XtraReportStrength() : base("Strength", "N", "SType", "SExtra") { }
  }

  public class ais7XtraReportSupport : ais7XtraReportPlain
  {
    public ais7XtraReportSupport() : base("Support", "Sinfo", "S1TypeConstr", "S2TypeProj", "S3BodyConstr", "S4BodyMat", "S5FacingType", "S9NStand", "S10NStandLong", "S11SliceType", "S14HeadType", "S15HeadMat", "S18FundConstrType", "S19FundMat", "S21BaseType", "S22BaseClass", "S23Extra", "S6BodyHeight", "S7LongSize", "S8WideSize", "S12SLongSize", "S13SWideSize", "S16LongSize", "S17WideSize", "S20FundDepth") { }
    /// <param name="construction">чьи опоры: слово заголовка («моста»)</param>
    public ais7XtraReportSupport(string construction) : this() { xrLabelTitle.Text = "Опоры " + construction; }
  }

  public class ais7XtraReportSupportNode : ais7XtraReportPlain
  {
    public ais7XtraReportSupportNode() : base("SupportNode", "N", "SnNodeType", "SnNodePos", "SnSuppConstr", "SnTypeProj", "SnSuppMark", "SnExtra", "SnNodeTypeCnt") { }
  }

  public class ais7XtraReportTray : ais7XtraReportPlain
  {
    public ais7XtraReportTray() : base("BasicTube", "BT1Type", "BT7Timing", "BT8ProjLoad", "BT9TechLift", "BT10InputConstr", "BT11InputMat", "BT12InputBaseConstr", "BT13InputBaseMat", "BT14InputType", "BT15OutputConstr", "BT16OutputMat", "BT17OutputBaseConstr", "BT18OutputBaseMat", "BT19OutputType", "BT20HasAntiseysmic", "BT21HasOperating", "BT22HasComm", "BT23HasRegConstr", "BT24HasStrength", "BT25HasTechDocs", "BT26Extra", "BT2Cos", "BT3FullLength", "BT4FillHeight", "BT5FillingHeight", "BT6MainAngle") { }
  }

  public class ais7XtraReportTubeSector : ais7XtraReportPlain
  {
    public ais7XtraReportTubeSector() : base("TubeSector", "TSN", "TS1TypeProj", "TS4CutType", "TS8Mat", "TS9BaseConstr", "TS10BaseMat", "TS11BaseType", "TS12BaseClass", "TS13Extra", "TS2YearBuilt", "TS3Length", "TS5Holes", "TS6HoleWidth", "TS7HoleHeight") { }
  }

  public class ais7XtraReportTunnel : ais7XtraReportPlain
  {
    public ais7XtraReportTunnel() : base("Tunnel", "THasConstr", "T03ProjLoad", "TAcceptedLoad", "T04PlanPos", "T05ProfilePos", "T06TenterPortal", "T07TExitPortal", "T10HasFlush", "T11HasAntiseysmic", "T12HasOperating", "T13HasComm", "T14HasStrength", "T16HasLight", "T17HasElectr", "T18HasFire", "T20HasAuto", "T21HasDocs", "T22Extra", "T01GalleryLength", "T02Nways", "TChracteristic", "TSeysm", "TEntranceConstr", "TEntranceMat", "TExitConstr", "TExitMat", "T08HasAuxillary", "T09HasDefect", "T15HasGroundStuff", "T19HasVents") { }
  }

  public class ais7XtraReportTunnelDefJoint : ais7XtraReportPlain
  {
    public ais7XtraReportTunnelDefJoint() : base("TunnelDefJoint", "N", "TDType", "TDLocation", "TDExtra", "TDN") { }
  }

  public class ais7XtraReportTunnelSite : ais7XtraReportPlain
  {
    public ais7XtraReportTunnelSite() : base("TunnelSite", "TSInfo", "TS01Grounds", "TS02WaterGrounds", "TS04CutForm", "TS07HasLining", "TS08LiningType", "TS09LiningMat", "TS11HydroType", "TS12HydroMat", "TS13Extra", "TS03Length", "TS05Height", "TS06Width", "TS10NRings") { }
  }

  public class ais7XtraReportTunnelp4 : ais7XtraReportPlain
  {
    public XRSubreport xrSubreportDriveways = new XRSubreport { Name = "xrSubreportDriveways" }, xrSubreportDrivewayGeometry = new XRSubreport { Name = "xrSubreportDrivewayGeometry" }, xrSubreportDrivewayCloth = new XRSubreport { Name = "xrSubreportDrivewayCloth" }, xrSubreportDrivewaySafe = new XRSubreport { Name = "xrSubreportDrivewaySafe" }, xrSubreportDrivewaySlope = new XRSubreport { Name = "xrSubreportDrivewaySlope" }, xrSubreportPedestrian = new XRSubreport { Name = "xrSubreportPedestrian" };
    public ais7XtraReportTunnelp4() : base(null) { Subreports(xrSubreportDriveways, xrSubreportDrivewayGeometry, xrSubreportDrivewayCloth, xrSubreportDrivewaySafe, xrSubreportDrivewaySlope, xrSubreportPedestrian); }
  }

  public class ais7XtraReportUnderground : ais7XtraReportPlain
  {
    public ais7XtraReportUnderground() : base("Underground", "U5HasFlush", "U6HasAntiSeysmic", "U7HasOperating", "U8HasComm", "U9HasStrength", "U10HasLight", "U11HasBattery", "U12HasFire", "U13HasVents", "U14HasEscalator", "U15HasTechDocs", "U16Extra", "U17ProjectLoad", "U18Load", "U1Length", "U2Width", "U3Height", "U4EnterNumber") { }
  }

  public class ais7XtraReportUndergroundCommonData : ais7XtraReportPlain
  {
    public ais7XtraReportUndergroundCommonData() : base("UndergroundCommon", "UC1Direct", "UC2IssoType", "UC3ExtraID", "UC4IsTemporary", "UC5Region", "UC6RoadName", "UC7Place", "UC8RoadCat", "UC9NearestTown", "UC11ProjOrg", "UC12BuildOrg", "UC15Extra", "UC10NearestDist", "UC13YearEnter", "UC14YearExit", "UCBeginLat", "UCBeginLong", "UCEndLat", "UCEndLong", "UCLength") { }
  }

  public class ais7XtraReportVents : ais7XtraReportPlain
  {
    public ais7XtraReportVents() : base("Vents", "N", "VType", "VExtra") { }
  }

  public class ais7XtraReportWall : ais7XtraReportPlain
  {
    public ais7XtraReportWall() : base("Wall", "W01LongType", "W02HeightType", "W03HasFlush", "W04HasAntiSeysm", "W05HasOperating", "W06HasComm", "W07HasReg", "W08HasDocs", "W09Extra") { }
  }

  public class ais7XtraReportWallSite : ais7XtraReportPlain
  {
    public ais7XtraReportWallSite() : base("WallSite", "WS01NSite", "WS06Purpose", "WS07ConstrType", "WS08Material", "WS09HasCounterForce", "WS10HasAnchor", "WS11HasDecoration", "WS12BasementType", "WS13BasementMat", "WS14BaseType", "WS15GroundClass", "WS16Extra", "WS02Year", "WS03Length", "WS04MaxHeight", "WS05FrontArea") { }
  }
}

namespace Ais7ClientModuleReportCommon.SingleIsso
{
  public class ais7XtraReportDefFoto_Pasp : ais7XtraReportPlain
  {
    public ais7XtraReportDefFoto_Pasp() : base("Foto", "LowerString") { Params("Name"); }
  }

  public class ais7XtraReportDefectsList : ais7XtraReportPlain
  {
    public ais7XtraReportDefectsList() : base("DefectsList", "N", "Location", "DefType", "DefKat", "DefParam", "DefRemVolume") { Params("cIsso", "nameIsso"); }
  }

  public class ais7XtraReportDefectsListPasp : ais7XtraReportPlain
  {
    public ais7XtraReportDefectsListPasp() : base("DefectsList", "N", "Location", "DefType", "DefKat", "DefParam", "DefRemVolume") { }
  }

  public class ais7XtraReportFoto : ais7XtraReportPlain
  {
    public ais7XtraReportFoto() : base("Foto", "LowerString") { Params("Name"); }
  }

  public class ais7XtraReportFoto_Pasp : ais7XtraReportPlain
  {
    public ais7XtraReportFoto_Pasp() : base("Foto", "LowerString") { Params("Name"); }
  }
}

namespace Ais7ClientModuleReportCommon.RegulWorks
{
  public class ais7XtraReportCalculation : ais7XtraReportPlain
  {
    public XRSubreport Summer = new XRSubreport { Name = "Summer" }, Winter = new XRSubreport { Name = "Winter" };
    public ais7XtraReportCalculation() : base("Total", "TN", "TReason", "TName", "TUnit", "TCycles", "TWorker", "TDriver", "TMech", "TMat", "TTransport", "TPayments", "TIncome", "TTax", "TSum", "TVolume") { Subreports(Summer, Winter); Table("TotalSub", "TN", "TName", "TUnit", "TVolume", "TWorker", "TDriver", "TMech", "TMat"); Params("Total", "TotalDriver", "TotalIncome", "TotalMat", "TotalMech", "TotalPayment", "TotalStraight", "TotalTax", "TotalTransport", "TotalWorker", "nameIsso"); }
  }

  public class ais7XtraReportObligatory : ais7XtraReportPlain
  {
    public XRSubreport Summer = new XRSubreport { Name = "Summer" }, Winter = new XRSubreport { Name = "Winter" };
    public ais7XtraReportObligatory() : base(null) { Subreports(Summer, Winter); Params("nameIsso"); }
  }

  public class ais7XtraReportSpending : ais7XtraReportPlain
  {
    public ais7XtraReportSpending() : base("Spending", "SRoadName", "SOperating", "STotal") { }
  }
}

namespace AisIssoManagementUI.Report
{
  /// <summary>Оценка технического состояния: общие сведения (xrTableMain), по группам (GroupHeader1) параметры и оценки.</summary>
  public class ais7XtraReportIssoOtc : ais7XtraReportPlain
  {
    public GroupHeaderBand GroupHeader1 = new GroupHeaderBand { Name = "GroupHeader1", HeightF = 18 };
    public XRTable xrTableMain = new XRTable { Name = "xrTableMain", LocationF = new System.Drawing.PointF(0, 18), SizeF = new System.Drawing.SizeF(650, 36) };
    public XRTable xrTableDetail = new XRTable { Name = "xrTableDetail", LocationF = new System.Drawing.PointF(0, 54), SizeF = new System.Drawing.SizeF(650, 18) };
    public ais7XtraReportIssoOtc() : base("DataTableOtcDetail", "id", "param", "value1", "value2", "value3")
    {
      var main = new XRTableRow();
      foreach (string column in new[] { "data_otc", "c_typobsl", "c_dobsl", "expert", "otc_exp", "prim" })
      {
        var cell = new XRTableCell();
        cell.DataBindings.Add("Text", null, "DataTableOtcMain." + column);
        main.Cells.Add(cell);
      }
      xrTableMain.Rows.Add(main);
      var captions = new XRTableRow();
      foreach (string caption in new[] { "№", "Параметр", "Расчетная", "Экспертная", "Назначенная" })
        captions.Cells.Add(new XRTableCell { Text = caption });
      xrTableDetail.Rows.Add(captions);
      ReportHeader.Controls.AddRange(new XRControl[] { xrTableMain, xrTableDetail });
      ReportHeader.HeightF = 72;
      var group = new XRLabel { SizeF = new System.Drawing.SizeF(650, 18) };
      group.DataBindings.Add("Text", null, "DataTableOtcDetail.otcGroup");
      GroupHeader1.Controls.Add(group);
      Bands.Add(GroupHeader1);
    }
  }

  public class ais7XtraReportOTCtotal : ais7XtraReportPlain
  {
    public ais7XtraReportOTCtotal() : base("Summary_OTC", "DefAll", "DefConstruct", "Direct", "IssoType", "Road", "Pos", "Obstacle") { Table("Summary_OTC_Total", "DefAll", "DefConstr", "state"); Params("parameterTotalAll", "parameterTotalConstr"); }
  }

  public class ais7XtraReportSummary_OTC : ais7XtraReportPlain
  {
    public XRSubreport xrSubreport1 = new XRSubreport { Name = "xrSubreport1" };
    public ais7XtraReportSummary_OTC() : base("Summary_OTC", "DefAll", "DefConstruct", "Direct", "IssoType", "Road", "Pos", "Obstacle") { Subreports(xrSubreport1); Table("Summary_OTC_Total", "DefAll", "DefConstr", "state"); Params("parameterTotalAll", "parameterTotalConstr"); }
  }
}
