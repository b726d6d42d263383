/*
 * Turns an influence surface into ordinates and profile areas under the mode set in the global
 * ais7PcGlobal.OrdinatCalculateMethod. SingleStrength hands each query to the base surface
 * unchanged. DistributedStrength averages over a wheel footprint instead: volume over area for a
 * point, or cross-section area summed over narrow strips across the wheel width for a profile. Any
 * other mode value gives 0.
 */
using System;
using TallaRel;
using TorvoTra.CheckPoint;

namespace TorvoTra.SfData
{
        public class ais7Surface3D : ais7Surface
        {
            /// <summary>
            /// Estimated wheel footprint, 0.3 by 0.2. ais7SurfaceLL uses it to place its adaptive
            /// points and to size the area it averages over.
            /// </summary>
            protected aisSize estWheel = new aisSize(0.3f, 0.2f);

            public override double GetOrdinat(aisVector2D point, aisSize wheelSize)
            {
                switch (ais7PcGlobal.OrdinatCalculateMethod)
                {
                    case ais7PcGlobal.OCMethod.SingleStrength:
                        return base.GetOrdinat(new aisVector2D(point.X, point.Y), wheelSize);

                    case ais7PcGlobal.OCMethod.DistributedStrength:
                        // The footprint grows by the cover height on every side. For example, a
                        // 0.6 x 0.2 wheel under 0.1 of cover becomes 0.8 x 0.4. The volume under
                        // the surface over that rectangle, divided by its area of 0.32, is the
                        // mean ordinate. Zero or negative cover keeps the bare wheel size.
                        aisSize size = CoverHeight > 0 ? new aisSize((float)(wheelSize.Width + CoverHeight * 2), (float)(wheelSize.Height + CoverHeight * 2)) : wheelSize;
                        return getVolume2(new aisVector2D(point.X, point.Y), size , 0.1) / (size.Width * size.Height);
                }

                // Reached only for a mode value other than the two handled above.
                return 0d;
            }

            public override double GetProfileS(double X, double yStart, double yEnd, double wx)
            {
                switch (ais7PcGlobal.OrdinatCalculateMethod)
                {
                    case ais7PcGlobal.OCMethod.SingleStrength:
                        return base.GetProfileS(X, yStart, yEnd, wx);

                    case ais7PcGlobal.OCMethod.DistributedStrength:
                        #region 
                        {
                            double sumvolume = 0d;
                            double xStartWheel = X - wx / 2d;
                            double xEndWheel = X + wx / 2d;
                            // The wheel width wx is cut into strips whose count is wx / 0.02
                            // truncated to an integer. Each step is therefore about 0.02, or a
                            // little wider when wx is not a whole multiple.
                            double stepX = (xEndWheel - xStartWheel) / (int)Math.Truncate((xEndWheel - xStartWheel) / 0.02);

                            while (xStartWheel < xEndWheel)
                            {
                                aisPoints2D points = GetProfileY(xStartWheel, yStart, yEnd);
                                double independentSurface = points.Surface;
                                // Each strip adds its cross-section area times its width, giving a
                                // rectangle-rule sum of the volume under the band.
                                sumvolume += independentSurface * stepX;
                                xStartWheel += stepX;
                            }

                            // Dividing the volume by wx gives the mean cross-section area across
                            // the wheel.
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
                        return base.GetPositiveProfileS(X, sign, yStart, yEnd, wx);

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
                                // With sign > 0 the positive part of the profile is measured.
                                // Otherwise the profile is inverted first, so the lobes of the
                                // opposite sign are measured instead.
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
          
        }

  
}
