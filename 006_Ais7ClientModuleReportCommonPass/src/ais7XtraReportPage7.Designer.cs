namespace Ais7ClientModuleReportCommon.Passport
{
    partial class ais7XtraReportPage7
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            Support = new DevExpress.XtraReports.UI.XRSubreport();
            ais7XtraReportSupport1 = new ais7XtraReportSupport();
            FootSlope = new DevExpress.XtraReports.UI.XRSubreport();
            ais7XtraReportFootSlope1 = new ais7XtraReportFootSlope();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            IssoInfo = new DevExpress.XtraReports.UI.XRPageInfo();
            xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(ais7XtraReportSupport1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ais7XtraReportFootSlope1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { Support, FootSlope });
            Detail.Dpi = 254F;
            Detail.HeightF = 180F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // Support
            // 
            Support.Dpi = 254F;
            Support.LocationFloat = new DevExpress.Utils.PointFloat(0F, 120F);
            Support.Name = "Support";
            Support.ReportSource = ais7XtraReportSupport1;
            Support.SizeF = new System.Drawing.SizeF(1801F, 60F);
            // 
            // FootSlope
            // 
            FootSlope.Dpi = 254F;
            FootSlope.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            FootSlope.Name = "FootSlope";
            FootSlope.ReportSource = ais7XtraReportFootSlope1;
            FootSlope.SizeF = new System.Drawing.SizeF(1801F, 60F);
            // 
            // TopMargin
            // 
            TopMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { IssoInfo });
            TopMargin.Dpi = 254F;
            TopMargin.HeightF = 150F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // IssoInfo
            // 
            IssoInfo.Dpi = 254F;
            IssoInfo.LocationFloat = new DevExpress.Utils.PointFloat(0F, 97.08334F);
            IssoInfo.Name = "IssoInfo";
            IssoInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            IssoInfo.PageInfo = DevExpress.XtraPrinting.PageInfo.None;
            IssoInfo.SizeF = new System.Drawing.SizeF(891.6459F, 52.91667F);
            // 
            // xrPageInfo1
            // 
            xrPageInfo1.Dpi = 254F;
            xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(1721.625F, 0F);
            xrPageInfo1.Name = "xrPageInfo1";
            xrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            xrPageInfo1.PageInfo = DevExpress.XtraPrinting.PageInfo.Number;
            xrPageInfo1.SizeF = new System.Drawing.SizeF(79.375F, 50.27083F);
            xrPageInfo1.StylePriority.UseTextAlignment = false;
            xrPageInfo1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // BottomMargin
            // 
            BottomMargin.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPageInfo1 });
            BottomMargin.Dpi = 254F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // ais7XtraReportPage7
            // 
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, TopMargin, BottomMargin });
            Dpi = 254F;
            Margins = new System.Drawing.Printing.Margins(200, 100, 150, 100);
            PageHeight = 2969;
            PageWidth = 2101;
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            RequestParameters = false;
            SnapGridSize = 31.75F;
            Version = "10.2";
            ((System.ComponentModel.ISupportInitialize)(ais7XtraReportSupport1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ais7XtraReportFootSlope1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        public DevExpress.XtraReports.UI.XRSubreport FootSlope;
        private ais7XtraReportFootSlope ais7XtraReportFootSlope1;
        public DevExpress.XtraReports.UI.XRSubreport Support;
        private ais7XtraReportSupport ais7XtraReportSupport1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        public DevExpress.XtraReports.UI.XRPageInfo IssoInfo;
    }
}
