/*
 * Pairs a plain source surface with an adaptive point surface derived from it. Loading goes into a
 * fresh SourceSurface; createVsurface then lays three points across each source point and sets
 * each Z to the source's mean over the estimated wheel footprint widened by the cover. Saving
 * writes only SourceSurface, so the adaptive points are rebuilt on every load. SingleStrength
 * queries and LeftObLocation go straight to the source. Drawing shows the adaptive points only
 * when some exist and the global show mode is Adaptive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TallaRel;
using TorvoTra.CheckPoint;
using MimeBex;
using AisLog;
using AisSysUtils;

using System.Runtime.Serialization;

namespace TorvoTra.SfData
{
    [DataContractAttribute]
    public class ais7SurfaceLL : ais7Surface3D
    {
        public ais7Surface SourceSurface { get; set; }

        

        public override bool MN
        {
            get { return true; }
        }

        public override void SetCoverHight(double value)
        {
            base.SetCoverHight(value);
            // Every adaptive Z depends on the cover height, so each one is recomputed after the
            // base stores the new value.
            if (updatePointsListV()){
            
            }
        }

        public ais7SurfaceLL() : base()
        {
            // Starts with a new ais7Surface so the delegating members have a target before
            // anything is loaded.
            SourceSurface = new ais7Surface();
        }

        private bool wheelEqual(aisSize wheelSize)
        {
            // True when both sides of the given wheel lie within 0.001 of the estimated footprint.
            return Math.Abs(estWheel.Width - wheelSize.Width) < 0.001 && Math.Abs(estWheel.Height - wheelSize.Height) < 0.001;
        }

        public override double GetOrdinat(aisVector2D point, aisSize wheelSize)
        {
            switch (ais7PcGlobal.OrdinatCalculateMethod)
            {
                case ais7PcGlobal.OCMethod.SingleStrength:
                    return SourceSurface.GetOrdinat(new aisVector2D(point.X, point.Y), wheelSize);

                case ais7PcGlobal.OCMethod.DistributedStrength:
                    aisSize size =  CoverHeight > 0 ? new aisSize((float)(wheelSize.Width + CoverHeight * 2), (float)(wheelSize.Height + CoverHeight * 2)) : wheelSize; 
                    // Unlike the base class, the distributed mean here comes from the source
                    // surface's GetVolume over the cover-widened footprint.
                    return SourceSurface.GetVolume(new aisVector2D(point.X, point.Y), size) / (size.Width * size.Height);
            }

            return 0d;
        }

        public override double GetProfileS(double X, double yStart, double yEnd, double wx)
        {
            switch (ais7PcGlobal.OrdinatCalculateMethod)
            {
                case ais7PcGlobal.OCMethod.SingleStrength:
                    return SourceSurface.GetProfileS(X, yStart, yEnd, wx);

                case ais7PcGlobal.OCMethod.DistributedStrength:
                    #region 
                    {
                        double sumvolume = 0d;
                        double xStartWheel = X - wx / 2d;
                        double xEndWheel = X + wx / 2d;
                        double stepX = (xEndWheel - xStartWheel) / (int)Math.Truncate((xEndWheel - xStartWheel) / 0.02);
                        
                        while (xStartWheel < xEndWheel)
                        {
                            // GetProfileY is called on this object rather than on SourceSurface.
                            aisPoints2D points = GetProfileY(xStartWheel, yStart, yEnd);
                            double independentSurface = points.Surface;
                            sumvolume += independentSurface * stepX;
                            xStartWheel += stepX;
                        }

                        return sumvolume / wx;
                    }
                    #endregion
            }

            return 0d;
        }

        public override double GetPositiveProfileS(double X, short sign, double yStart, double yEnd, double wx)
        {
            switch (ais7PcGlobal.OrdinatCalculateMethod)
            {
                case ais7PcGlobal.OCMethod.SingleStrength:
                    return SourceSurface.GetPositiveProfileS(X, sign, yStart, yEnd, wx);

                case ais7PcGlobal.OCMethod.DistributedStrength:
                    #region 
                    {
                        double sumvolume = 0d;
                        double xStartWheel = X - wx / 2d;
                        double xEndWheel = X + wx / 2d;
                        double stepX = (xEndWheel - xStartWheel) / (int)Math.Truncate((xEndWheel - xStartWheel) / 0.02);

                        while (xStartWheel < xEndWheel)
                        {
                            aisPoints2D points = GetProfileY(xStartWheel, yStart, yEnd);
                            double independentSurface = sign > 0 ? points.PositiveSurface : new aisPoints2D(points.Invert()).PositiveSurface;
                            sumvolume += independentSurface * stepX;
                            xStartWheel += stepX;
                        }

                        return sumvolume / wx;
                    }
                    #endregion
            }

            return 0d;
        }

        public override aisPolygon<aisVector3D> PointsToDraw
        {
            get
            {
                // Falls back to the source points when no adaptive points were built, for example
                // after an empty load.
                return PointsList.Count > 0 && ais7PcGlobal.SurfaceShowMethod == ais7PcGlobal.SSMethod.Adaptive ?
                    PointsList : SourceSurface.PointsList;
            }
        }

        public override aisPolygon<ais7Triang3D> TriangToDraw
        {
            get
            {
                return TriangList.Count > 0 && ais7PcGlobal.SurfaceShowMethod == ais7PcGlobal.SSMethod.Adaptive ? 
                    TriangList : SourceSurface.TriangList;
            }
        }

        /// <summary>
        /// When the load is locked in a lane, scheme building goes to the base class. Otherwise a
        /// single local-load scheme is built over this surface.
        /// </summary>
        internal override ais7PcSxema[] GetSxemaList(ais7Nagruzka nagr, bool lockInProezd, ais7PcSnip snip, int cIsso)
        {
            if (lockInProezd)
            {
                return base.GetSxemaList(nagr, lockInProezd, snip, cIsso);
            }
            else
            {
                return new ais7PcSxema[] { new ais7PcSxema_LocalLoad(this, nagr, snip, cIsso) };
            }

        }

        /// <summary>
        /// Cover height last used to compute the adaptive ordinates. It is written by
        /// updatePointsListV.
        /// </summary>
        [DataMember]
        public double CHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Wheel width for each load class: AClass 0.6, NClass 0.8, Single 0.3. Any other class
        /// also gets 0.3.
        /// </summary>
        private double nWheelWidth(ais7Nagruzka n)
        {
            switch (n.ItemType)
            {
                case ais7PcNType.AClass: return 0.6;
                case ais7PcNType.Single: return 0.3;
                case ais7PcNType.NClass: return 0.8;
            }
            return 0.3;
        }

        public override double[] DistinctX(ais7Nagruzka n)
        {
            var ret = new List<double>();

            double wWidth = nWheelWidth(n);

            foreach(double x in SourceSurface.DistinctX(n))
            {
                // Each source X gives three values, shifted by LeftObLocation and widened by half
                // a wheel plus the cover. Example: x 5, offset 1, NClass width 0.8, cover 0.1
                // gives 4, 3.5 and 4.5.
                ret.AddRange(new double[] { x - LeftObLocation, x - LeftObLocation - wWidth / 2 - this.CoverHeight, x - LeftObLocation + wWidth / 2 + this.CoverHeight});
            }

            // The values are sorted ascending, but equal values from neighbouring source positions
            // are kept.
            ret.Sort();

             

            return ret.ToArray();
        }

        protected bool updatePointsListV() 
        {
            // The cover-widened estimated footprint: with cover 0.1 it is 0.5 x 0.4, an area of
            // 0.2.
            aisSize size = new aisSize((float)(estWheel.Width + CoverHeight * 2), (float)(estWheel.Height + CoverHeight * 2)); 
            double wheelSquare = size.Width * size.Height; 
            foreach (var p in PointsList)
                p.Z = SourceSurface.getVolume2(p, size,0.01) / wheelSquare;
            
            CHeight = CoverHeight;
            // Always reports true.
            return true;
        }

        protected void createVsurface()
        {
            PointsList.Clear();
            // With no source points the adaptive list stays empty, and drawing then shows the
            // source surface.
            if (SourceSurface == null || SourceSurface.PointsList.Count == 0)
                return;
            double[] stepX = new double[] { -estWheel.Width/2f, 0, estWheel.Width/2f };
            double[] stepY = new double[] { -estWheel.Height / 2f, 0, estWheel.Height / 2f};
            // Each source point yields three points at the same X, offset in Y by half the
            // estimated wheel height (-0.1, 0, +0.1). The middle point shares the source's X and
            // Y, so it keeps no SourcePoint.
            foreach (var p in SourceSurface.PointsList ) {
                foreach (var y in stepY)
                    PointsList.Add(new ais7Vector3D_adaptive(p.X, p.Y + y, 0, p));
            }
            // Z values must be filled before triangulating, and the old triangles cleared, so that
            // the mesh matches the new points.
            updatePointsListV(); 
            TriangList.Clear();
            Triangulate();
        }

        public override double LeftObLocation
        {
            get
            {
                return SourceSurface.LeftObLocation;
            }
            set
            {
                SourceSurface.LeftObLocation = value;
            }
        }

        public override IEnumerable<Tuple<string, aisLogItemType>> LoadFromPoints(aisVector3D[] points, bool normalize = true)
        {
            // A fresh source keeps points from an earlier load from mixing in. The adaptive
            // surface is then rebuilt from it.
            SourceSurface = new ais7Surface();
            var ret = SourceSurface.LoadFromPoints(points, normalize);
            createVsurface();
            return ret;
        }

        public override bool SaveToStream(aisBinaryOStream writer)
        {
            // Only the source surface is written. The adaptive points are recreated by
            // LoadFromStream.
            return SourceSurface.SaveToStream(writer);
        }

        public override bool LoadFromStream(aisBinaryIStream reader)
        {
            SourceSurface = new ais7Surface();
            bool b1 = SourceSurface.LoadFromStream(reader);
            createVsurface();
            return b1;
        }

        public override IEnumerable<Tuple<string, aisLogItemType>> LoadFromCSV(string fileName)
        {
            SourceSurface = new ais7Surface();
            var ret = SourceSurface.LoadFromCSV(fileName);
            createVsurface();

            return ret;
        }

        public override void SaveToCSV(string fileName)
        {
            SourceSurface.SaveToCSV(fileName);
        }
    }
}
