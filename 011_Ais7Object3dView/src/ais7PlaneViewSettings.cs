/*
 * Holds 2D view state (centre, scale k, Graphics and clip rectangle) and routes visibility and
 * client-size queries to an ais72DViewPanel. The OpenGL subclass overrides these to use its own
 * panel.
 */
using System;
using System.Drawing;

namespace Ais7Object3dView
{
    public class ais7PlaneViewSettings
    {
        public double centerX { get; set; }
        public double centerY { get; set; }
        public double k { get; set; }
        public Graphics PaintGraphics;
        public Rectangle ClipRectangle;
        public Iais7OpenGlObjects DrawingObjects { get; protected set; }
        private ais72DViewPanel viewPanel;
        protected ais7PlaneViewSettings() { }
        public ais7PlaneViewSettings(ais72DViewPanel viewPanel, Graphics PaintGraphics, Rectangle ClipRectangle, Iais7OpenGlObjects DrawingObjects)
            : this()
        {
            this.PaintGraphics = PaintGraphics;
            this.ClipRectangle = ClipRectangle;
            this.DrawingObjects = DrawingObjects;
            this.viewPanel = viewPanel;
        }
        /// <summary>
        /// Copies every field, including centre and scale, sharing the same Graphics and object
        /// list.
        /// </summary>
        public ais7PlaneViewSettings(ais7PlaneViewSettings source)
        {
            PaintGraphics = source.PaintGraphics;
            ClipRectangle = source.ClipRectangle;
            DrawingObjects = source.DrawingObjects;
            viewPanel = source.viewPanel;
            centerX = source.centerX;
            centerY = source.centerY;
            k = source.k;
        }
        /// <summary>
        /// viewPanel is null after the protected constructor, so these base members need a subclass
        /// override or the public constructor.
        /// </summary>
        public virtual bool IsVisible(Type objType)
        {
            return viewPanel.IsVisible(objType);
        }

        public virtual bool IsVisible(Iais7OpenGlObject obj)
        {
            return viewPanel.IsVisible(obj.GetType());
        }

        public virtual Size ClientSize { get { return viewPanel.ClientSize; } }
    }
}
