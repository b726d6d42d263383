/*
 * Links one defect card to one repair card, draws the connector between their ConnectPoint stubs,
 * and remembers the drawn main segment so that clicks can be hit-tested against it. Selection
 * works only when both ends exist and are open. ais7LinkEventArgs carries a repair number and a
 * defect number as shorts.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using AisClientModuleIssoView;

namespace AisClientModuleIssoView.IDefRem
{
    public class ais7DefRemLink
    {
        public ais7DefRemItem defect = null;
        public ais7DefRemItem remont = null;
        public bool Selected { get; protected set; }
        /// <summary>
        /// Main segment from the latest Paint; it is null when nothing was drawn, which makes
        /// CheckPoint return false.
        /// </summary>
        protected Line paintedLine = null;

        public ais7DefRemLink(ais7DefRemItem defect, ais7DefRemItem remont)
        {
            this.defect = defect;
            this.remont = remont;
        }
        
        public void Paint(ais7DefRemContainer container, PaintEventArgs e)
        {
            // Cleared first, so that a link whose card is hidden or missing can't be hit by a
            // stale segment.
            paintedLine = null;
            if (!(defect != null && defect.Visible && remont != null && remont.Visible))
                return;

            Line borderDefect = defect.ConnectPoint;
            Line borderRemont = remont.ConnectPoint;
            // A selected link uses a 2-pixel pen in the selection colour; if either card is
            // closed, the line is dashed 8 on and 3 off.
            Pen pen = Selected ? new Pen(ais7DefRemContainer.ItemSelectedColor, 2) : new Pen(ais7DefRemContainer.ItemColor);
            if (defect.isClosed || remont.isClosed)
            {
                pen.DashStyle = DashStyle.Dash;
                pen.DashPattern = new float[] { 8, 3 };
            }
            // The main line joins the two outer stub ends (pt1), and this segment is kept for
            // hit-testing.
            e.Graphics.DrawLine(pen, borderDefect.pt1, borderRemont.pt1);
            paintedLine = new Line(borderDefect.pt1, borderRemont.pt1);
            e.Graphics.DrawLine(pen, borderDefect.pt1, borderDefect.pt2);
            // Draws a tick across the stub's outer end, delta/2 = 4 pixels each way; the stubs
            // from ConnectPoint are horizontal, so the tick is vertical.
            if (borderDefect.pt1.X == borderDefect.pt2.X)
                e.Graphics.DrawLine(pen, new Point(borderDefect.pt1.X - ais7DefRemItem.delta / 2, borderDefect.pt1.Y), new Point(borderDefect.pt1.X + ais7DefRemItem.delta / 2, borderDefect.pt1.Y));
            else
                e.Graphics.DrawLine(pen, new Point(borderDefect.pt1.X, borderDefect.pt1.Y - ais7DefRemItem.delta / 2), new Point(borderDefect.pt1.X, borderDefect.pt1.Y + ais7DefRemItem.delta / 2));
            e.Graphics.DrawLine(pen, borderRemont.pt1, borderRemont.pt2);
            if (borderRemont.pt1.X == borderRemont.pt2.X)
                e.Graphics.DrawLine(pen, new Point(borderRemont.pt1.X - ais7DefRemItem.delta / 2, borderRemont.pt1.Y), new Point(borderRemont.pt1.X + ais7DefRemItem.delta / 2, borderRemont.pt1.Y));
            else
                e.Graphics.DrawLine(pen, new Point(borderRemont.pt1.X, borderRemont.pt1.Y - ais7DefRemItem.delta / 2), new Point(borderRemont.pt1.X, borderRemont.pt1.Y + ais7DefRemItem.delta / 2));
            pen.Dispose();
        }
        public bool CheckPoint(Point point)
        {
            return paintedLine != null && paintedLine.IsOnLine(point);
        }

        /// <summary>
        /// Two links are equal when both ends carry the same item numbers, even if the card
        /// instances differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ais7DefRemLink && (obj as ais7DefRemLink).remont.itemN == remont.itemN && (obj as ais7DefRemLink).defect.itemN == defect.itemN;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A link can't be selected if either end is missing or closed; in that case it stays
        /// unselected.
        /// </summary>
        public virtual void Select()
        {
            Selected = defect != null && !defect.isClosed && remont != null && !remont.isClosed;
        }
        public void Deselect()
        {
            Selected = false;
        }
    }

    public class ais7LinkEventArgs : EventArgs
    {
        public short nRem { get; protected set; }
        public short nDef { get; protected set; }

        public ais7LinkEventArgs(short nRem, short nDef)
        {
            this.nRem = nRem;
            this.nDef = nDef;

        }
    }
}
