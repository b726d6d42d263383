/*
 * Lays out and draws a span cross-section whose beams come from the scheme's beam list. Each beam
 * sits at the running sum of the C spacings of the beams before it. GetObjectSize merges every
 * beam type's box, shifted by that running offset, with the scheme's own horizontal extent. Draw2D
 * walks the same list and hands each ais7GbBeam to an ais7GbBeamGrid at its offset below the
 * overlay and driveway. It then lets ais7BeamSchemeMeshProvider add the overplate, the MP and the
 * section markers.
 */
using System.Drawing;
using AisIssoCore.IssoShema;
using TallaRel;
using TorvoTra.PsModels;
using TorvoTra.PsModels.BeamTypes;
using Ais7Object3dView;
namespace AisPcUI
{
    internal class ais7GbBeamSxemaMesh : Iais7OpenGlObject
    {
        internal ais7GbBeamSxema sxema = null;
        /// <summary>
        /// Check-section points passed unchanged to the marker drawing; null unless the owner
        /// assigns them.
        /// </summary>
        internal ais7CheckPointPlateVisual[] checks = null;

        internal ais7GbBeamSxemaMesh(ais7GbBeamSxema s)
        {
            sxema = s;
        }
        #region IObject3dView Members

        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            double dx = 0;
            // Horizontal bounds start from the scheme itself: the left edge is the further left of
            // -LeftArm and the shifted scheme minimum, and the right edge is MaxX less dX, so
            // beams can only widen them.
            double minX = System.Math.Min(-sxema.LeftArm, sxema.dX + sxema.psSxema.MinX - sxema.LeftArm);
            double minY = double.MaxValue;
            double maxX = sxema.psSxema.MaxX - sxema.dX;
            double maxY = double.MinValue;

            foreach (TorvoTra.PsModels.ais7BeamInfo b in sxema.Балки)
            {
                // A box made from a rectangle takes its top as minY and its bottom as maxY.
                aisBox box = new aisBox(sxema.Типы[b.Код].GetObjectSize());
                minX = System.Math.Min(minX, box.minX + dx);
                minY = System.Math.Min(minY, box.maxY);
                maxX = System.Math.Max(maxX, box.maxX + dx);
                maxY = System.Math.Max(maxY, box.minY);

                // Offsets here are in model units, while Draw2D scales the same sums by
                // settings.k; with C values 1.5 and 1.5 the beams sit at 0, 1.5 and 3.0.
                dx += b.C;
            }

            // Draw2D hangs the beams below the overlay and driveway, downward from location, so
            // vertically the box runs from the lowest beam bottom up to 0 or a higher beam top.
            double top = (sxema.HasOverplate ? sxema.OverplateWidth : 0) + sxema.psSxema.DriveWayHeight;
            return new aisBox(minX, maxX, minY - top, System.Math.Max(0, maxY - top), 0, 0);
        }

        public void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings)
        {
        }

        public void Draw2D(aisVector2D location, ais7PlaneViewSettings settings)
        {
            Graphics g = settings.PaintGraphics;
            var old_matrix = g.Transform.Clone();
            double dx = 0;
            short counter = 0;
            bool firstLoc = true;
            float overlay = 0;
            if (sxema.HasOverplate) overlay = (float)sxema.OverplateWidth;
            double driveWayHeight = sxema.psSxema.DriveWayHeight;

            foreach (TorvoTra.PsModels.ais7BeamInfo beam in sxema.Балки)
            {
                // Beams whose type is not ais7GbBeam are not drawn, yet they still advance dx,
                // counter and firstLoc, so SelectedBeamId indexes the full beam list.
                if (sxema.Типы[beam.Код] is ais7GbBeam)
                {
                    ais7GbBeamGrid msh = new ais7GbBeamGrid((ais7GbBeam)(sxema.Типы[beam.Код]));
                    msh.Draw2D(new aisVector2D(location.X + dx, location.Y + (overlay + driveWayHeight) * settings.k), settings,
                        counter == sxema.SelectedBeamId, firstLoc);
                }
                // firstLoc alternates per beam, starting true for the first one.
                firstLoc = !firstLoc;
                dx += beam.C * settings.k;
                counter++;

            }
            ais7BeamSchemeMeshProvider.DrawOverplate(location, settings, sxema, driveWayHeight, overlay);
            ais7BeamSchemeMeshProvider.DrawMP(location, settings, sxema, driveWayHeight);
            // The section markers are drawn after the transform saved on entry has been restored.
            g.Transform = old_matrix.Clone();
            ais7BeamSchemeMeshProvider.DrawSectionsMarkers(location, settings, checks, sxema);
        }

        public bool IsVisible()
        {
            return true;
        }

        public string ObjectName()
        {
            return "Схема пролетного строения";
        }

        public Iais7OpenGlObject[] SubObjects(ais7SubObjectType type)
        {
            return null;
        }

        public void AllocateResources()
        {
        }

        public void DeAllocateResources()
        {
        }

        #endregion





        public System.Windows.Forms.Padding Margins2D(Graphics gr)
        {
            return new System.Windows.Forms.Padding();
        }

        void paintOb2D()
        {
        }
    }
}
