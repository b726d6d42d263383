/*
 * Axis-aligned 3D box held as a min and max per axis, built from extents, two corner points, a
 * rectangle or another box. Merge grows a box over another. The parameterless constructor starts
 * inverted, with each min at double.MaxValue and each max at double.MinValue, so merging any real
 * box into it yields that box's bounds.
 */
using System;


namespace TallaRel
{
    public class aisBox
    {
        public double minX { get; protected set; }
        public double maxX { get; protected set; }
        public double minY { get; protected set; }
        public double maxY { get; protected set; }
        public double minZ { get; protected set; }
        public double maxZ { get; protected set; }
        public double SizeX { get { return maxX - minX; } }
        public double SizeY { get { return maxY - minY; } }
        public aisBox()
        {
            minX = double.MaxValue;
            maxX = double.MinValue;
            minY = double.MaxValue;
            maxY = double.MinValue;
            minZ = double.MaxValue;
            maxZ = double.MinValue;
        }
        public aisBox(ais7Rectangle rect)
        {
            // The rectangle's Top becomes minY and its Bottom maxY, and the box is flat at Z 0.
            minX = rect.Left;
            maxX = rect.Right;
            minY = rect.Top;
            maxY = rect.Bottom;
            minZ = 0;
            maxZ = 0;
        }
        public aisBox(double minX, double maxX, double minY, double maxY, double minZ, double maxZ)
        {
            this.minX = minX;
            this.maxX = maxX;
            this.minY = minY;
            this.maxY = maxY;
            this.minZ = minZ;
            this.maxZ = maxZ;
        }

        public aisBox(aisBox source)
        {
            minX = source.minX;
            maxX = source.maxX;
            minY = source.minY;
            maxY = source.maxY;
            minZ = source.minZ;
            maxZ = source.maxZ;
        }
        /// <summary>
        /// The corners may be given in any order, since each axis is sorted with Min and Max.
        /// </summary>
        public aisBox(aisVector3D v1, aisVector3D v2)
        {
            minX = Math.Min(v1.X, v2.X);
            minY = Math.Min(v1.Y, v2.Y);
            minZ = Math.Min(v1.Z, v2.Z);

            maxX = Math.Max(v1.X, v2.X);
            maxY = Math.Max(v1.Y, v2.Y);
            maxZ = Math.Max(v1.Z, v2.Z);

        }
        /// <summary>
        /// Returns a new box covering both; neither this box nor mergeObject is changed.
        /// </summary>
        public aisBox Merge(aisBox mergeObject)
        {
            aisBox result = new aisBox(this);
            result.minX = Math.Min(minX, mergeObject.minX);
            result.minY = Math.Min(minY, mergeObject.minY);
            result.minZ = Math.Min(minZ, mergeObject.minZ);

            result.maxX = Math.Max(maxX, mergeObject.maxX);
            result.maxY = Math.Max(maxY, mergeObject.maxY);
            result.maxZ = Math.Max(maxZ, mergeObject.maxZ);

            return result;
        }
        public aisVector3D Center { get { return new aisVector3D((maxX + minX) / 2, (maxY + minY) / 2, (maxZ + minZ) / 2); } }
      /// <summary>
      /// Half the space diagonal, which is the radius of a sphere around Center that reaches every
      /// corner; a 2×2×1 box gives 1.5.
      /// </summary>
      public   double Radius { get { return (Math.Sqrt((maxX - minX) * (maxX - minX) + (maxY - minY) * (maxY - minY) + (maxZ - minZ) * (maxZ - minZ))) / 2; } }

        /// <summary>
        /// Eight corners with X changing fastest, then Y, then Z: bit 0 of the index picks maxX,
        /// bit 1 maxY and bit 2 maxZ.
        /// </summary>
        public aisVector3D[] Vertices
        {
            get {
                return new aisVector3D[] { new aisVector3D(minX, minY, minZ),
                    new aisVector3D(maxX,minY,minZ),
                    new aisVector3D(minX,maxY,minZ),
                    new aisVector3D(maxX,maxY,minZ),
                    new aisVector3D(minX,minY,maxZ),
                    new aisVector3D(maxX,minY,maxZ),
                    new aisVector3D(minX,maxY,maxZ),
                    new aisVector3D(maxX,maxY,maxZ)
                };
            }
        }
    }
}
