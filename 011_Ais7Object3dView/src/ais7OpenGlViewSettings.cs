/*
 * Adapts the plane-view settings to the OpenGL panel: visibility, client size, texture lookup and
 * arrow drawing are forwarded to the owning ais7OpenGlPanel. Blend and ObjectSize carry per-frame
 * render values.
 */
using System;
using System.Drawing;
using TallaRel;

namespace Ais7Object3dView
{
    public class ais7OpenGlViewSettings : ais7PlaneViewSettings
    {
        private ais7OpenGlPanel viewPanel;
        public float Blend { get; set; }
        public aisBox ObjectSize { get; protected set; }
        public int GetTexture(ais7EnumTexture text)
        {
            return viewPanel.Textures[(int)text];
        }
        public override bool IsVisible(Type objType)
        {
            return viewPanel.IsVisible(objType);
        }

        public override bool IsVisible(Iais7OpenGlObject obj)
        {
            return viewPanel.IsVisible(obj.GetType());
        }

        public override Size ClientSize { get { return viewPanel.ClientSize; } }

        public void PaintArrow(double x, double y, double z, Color color, double kL, double scale) 
        {
            viewPanel.PaintArrow(x, y, z, color, kL, scale, this); 
        }

        public ais7OpenGlViewSettings(ais7OpenGlPanel viewPanel, Iais7OpenGlObjects DrawingObjects, aisBox oSize)
            : base()
        {
            this.Blend = 1.0f;
            this.DrawingObjects = DrawingObjects;
            this.viewPanel = viewPanel;
            ObjectSize = oSize;
        }
        
        /// <summary>
        /// Copies the panel, objects, Blend and ObjectSize, but not centerX, centerY or k, which
        /// stay at 0 from the protected base constructor.
        /// </summary>
        public ais7OpenGlViewSettings(ais7OpenGlViewSettings source)
            : base()
        {
            this.Blend = source.Blend;
            this.viewPanel = source.viewPanel;
            this.DrawingObjects = source.DrawingObjects;
            this.ObjectSize = source.ObjectSize;
        }

        /// <summary>
        /// Read-only redeclarations hide the base setters from code that holds this type.
        /// </summary>
        public new double centerX { get { return base.centerX; } }
        public new double centerY { get { return base.centerY; } }
        public new double k { get { return base.k; } }
    }
}
