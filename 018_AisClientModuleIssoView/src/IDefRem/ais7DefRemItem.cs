/*
 * Shows one defect or repair-work card as a WinForms panel, with a coloured header label over a
 * read-only multiline text, for a diagram held in an ais7DefRemContainer. The static factory
 * methods create each card and set its number, type and closure date. The geometry members
 * ConnectPoint, Corners and Borders read the parent container's Scale, so they work only after the
 * card is placed in such a container. A left press on the header stores a grab offset and raises
 * OnSelect with the modifier keys held at that moment. Moving the mouse with the button still down
 * starts a drag-drop of the card itself, and SetDragPos later uses the stored offset to place it.
 * Line does the segment geometry and hit-testing, and SelectArgs carries the modifier keys.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using AisClientModuleIssoView;
namespace AisClientModuleIssoView.IDefRem
{
    public class ais7DefRemItem : Panel
    {
        protected Panel headerPanel = new Panel() { Cursor = Cursors.Hand };
        /// <summary>
        /// Base font size in points: itemHeight measures with it, the constructor multiplies it by
        /// scale, and SetScale clamps it to 6–8.
        /// </summary>
        private static int baseFontSize = 7;
        protected Label headerLabel = new Label() { Cursor = Cursors.Hand };
        protected TextBox itemText = new TextBox() { ScrollBars = ScrollBars.Vertical, Cursor = Cursors.Hand };
        /// <summary>
        /// Length in pixels of the connector stub that sticks out from a card's edge; link painting
        /// also uses half of it for the tick mark.
        /// </summary>
        public static int delta = 8;

        /// <summary>
        /// Identity number of the card, read by LinkedItems and by ais7DefRemLink.Equals.
        /// </summary>
        public int itemN { get; protected set; }
        public DateTime dateF { get; protected set; }
        /// <summary>
        /// A card counts as open while dateF is DateTime.MinValue, which the constructor sets; any
        /// other date marks it closed.
        /// </summary>
        public bool isClosed { get { return dateF != DateTime.MinValue; } }
        public int orderN { get; set; }
        public ais7DefRemItemType itemType { get; protected set; }


        /// <summary>
        /// Collects the numbers of the cards on the other side of each link whose defect or remont
        /// end is this exact instance (compared by reference). An empty list gives an empty result,
        /// and duplicate links give duplicate numbers.
        /// </summary>
        public List<int> LinkedItems(List<ais7DefRemLink> links)
        {
            List<int> _eqs = new List<int>();
            foreach (ais7DefRemLink _link in links)
            {
                if (itemType == ais7DefRemItemType.Remont && _link.remont == this)
                    _eqs.Add(_link.defect.itemN);

                if (itemType == ais7DefRemItemType.Defect && _link.defect == this)
                    _eqs.Add(_link.remont.itemN);
            }
            return _eqs;
        }
        /// <summary>
        /// Width is 250 * scale rounded, but never less than 250; for example scale 0.8 gives 200,
        /// which is raised to 250, and scale 1.5 gives 375.
        /// </summary>
        public static int itemWidth(double scale)
        {
            int _width = Convert.ToInt32(250 * scale);
            if (_width < 250)
                _width = 250;

            return _width;
        }
        /// <summary>
        /// Returns the larger of 70 * scale and the height of "N" in the base font plus 9, so a
        /// small scale can't make the card shorter than one line of text; scale 2 gives 140 when
        /// the glyph is shorter than that.
        /// </summary>
        public static int itemHeight(double scale)
        {
            //базовая высота
            int _height = Convert.ToInt32(70 * scale);

            //реальная минимальная высота
            int _font_height;
            // A temporary Label supplies a window handle for Graphics.FromHwnd and is disposed
            // together with it.
            using (Label _label = new Label())
            {
                _label.Font = new Font(_label.Font.Name, baseFontSize);
                using (Graphics _g = Graphics.FromHwnd(_label.Handle))
                    _font_height = Convert.ToInt32(_g.MeasureString("N", _label.Font).Height) + 9;
            }

            if (_height < _font_height)
                return _font_height;
            else
                return _height;
        }
        public Control ToolTipControl
        {
            get { return headerLabel; }
        }
        public event SelectHandler OnSelect;
        /// <summary>
        /// Selection state is kept only in BackColor, so any other code that sets BackColor to the
        /// selected colour also makes Selected true.
        /// </summary>
        public bool Selected { get { return this.BackColor == ais7DefRemContainer.ItemSelectedColor; } }
        public void Select() { this.BackColor = ais7DefRemContainer.ItemSelectedColor; }
        public void Deselect() { this.BackColor = ais7DefRemContainer.ItemColor; }
        /// <summary>
        /// Returns the connector stub at the card's vertical middle: pt1 lies delta pixels outside
        /// the edge and pt2 on the edge, on the right side for defects and on the left side
        /// otherwise. For example, a defect at (10,20) with scale 1 and height 70 gives pt1
        /// (268,55) and pt2 (260,55). The parent must be an ais7DefRemContainer, otherwise reading
        /// Scale throws.
        /// </summary>
        public Line ConnectPoint
        {
            get
            {
                int _left = this.Location.X;
                int _top = this.Location.Y;
                if (itemType == ais7DefRemItemType.Defect)
                    return new Line(
                        new Point(_left + itemWidth(((Parent as ais7DefRemContainer).Scale)) + delta, _top + itemHeight(((Parent as ais7DefRemContainer).Scale)) / 2),
                        new Point(_left + itemWidth(((Parent as ais7DefRemContainer).Scale)), _top + itemHeight(((Parent as ais7DefRemContainer).Scale)) / 2)
                        );
                else
                    return new Line(
                        new Point(_left - delta, _top + itemHeight(((Parent as ais7DefRemContainer).Scale)) / 2),
                        new Point(_left, _top + itemHeight(((Parent as ais7DefRemContainer).Scale)) / 2)
                        );
            }
        }
        /// <summary>
        /// Four edges that go clockwise from the top-left corner, the last one closing back to
        /// corner 0.
        /// </summary>
        public Line[] Borders
        {
            get
            {
                Point[] _corners = Corners;
                return new Line[]
            {
                new Line(_corners[0],_corners[1]),
                new Line(_corners[1],_corners[2]),
                new Line(_corners[2],_corners[3]),
                new Line(_corners[3],_corners[0]),
            };
            }
        }
        /// <summary>
        /// Top-left, top-right, bottom-right and bottom-left corners, computed from
        /// itemWidth/itemHeight rather than from the control's current Size.
        /// </summary>
        public Point[] Corners
        {
            get
            {
                double scale = ((Parent as ais7DefRemContainer).Scale);
                return new Point[]
                {
                    new Point(this.Location.X,this.Location.Y),
                    new Point(this.Location.X+itemWidth(scale), this.Location.Y),
                    new Point(this.Location.X+ itemWidth(scale),this.Location.Y+itemHeight(scale)),
                    new Point(this.Location.X,this.Location.Y+itemHeight(scale)),
                };
            }
        }

        /// <summary>
        /// Offset inside the card where the header was grabbed; it stays Empty until the first left
        /// press on the header.
        /// </summary>
        Point dragPoint = Point.Empty;
        /// <summary>
        /// The outer panel's 1-pixel padding lets its BackColor show as a frame, which Select and
        /// Deselect recolour. Because WinForms docks the last-added control first, the header takes
        /// the very top, the 2-pixel spacer sits under it and the text fills the rest.
        /// </summary>
        public ais7DefRemItem(int n)
        {
            this.Cursor = Cursors.Hand;
            itemN = n;
            orderN = n;
            dateF = DateTime.MinValue;
            this.Padding = new Padding(1);
            double scale = 1;
            if (Parent != null)
                scale = (Parent as ais7DefRemContainer).Scale;

            this.Size = new Size(itemWidth(scale), itemHeight(scale));
            this.BackColor = ais7DefRemContainer.ItemColor;

            Panel _internalPanel = new Panel();
            _internalPanel.Padding = new Padding(1);
            _internalPanel.BackColor = SystemColors.Window;
            _internalPanel.Dock = DockStyle.Fill;
            this.Controls.Add(_internalPanel);

            itemText.Multiline = true;
            itemText.ReadOnly = true;
            itemText.BackColor = Color.White;
            itemText.BorderStyle = BorderStyle.None;
            itemText.Dock = DockStyle.Fill;
            itemText.Font = new Font(itemText.Font.Name, (float)(baseFontSize * scale));
            itemText.TabStop = false;
            _internalPanel.Controls.Add(itemText);

            Panel _spacePanel = new Panel();
            _spacePanel.Height = 2;
            _spacePanel.Dock = DockStyle.Top;
            _internalPanel.Controls.Add(_spacePanel);

            headerPanel.Padding = new Padding(1);
            headerPanel.Controls.Add(headerLabel);

            headerLabel.Font = new Font(headerLabel.Font.Name, (float)(baseFontSize * scale));
            // Header height is the measured height of "N" in the header font plus the padding plus
            // 4 pixels.
            using (Graphics _g = Graphics.FromHwnd(headerPanel.Handle))
                headerPanel.Height = Convert.ToInt32(_g.MeasureString("N", headerLabel.Font).Height) + headerPanel.Padding.All + 4;

            headerLabel.Dock = DockStyle.Fill;
            headerPanel.Padding = new Padding(headerPanel.Padding.All);
            // Open cards get a light blue header; the factories turn it LightGray for closed
            // cards.
            headerPanel.BackColor = Color.FromArgb(191, 219, 255);
            headerPanel.Dock = DockStyle.Top;
            _internalPanel.Controls.Add(headerPanel);
            headerLabel.TextAlign = ContentAlignment.MiddleLeft;

            // Raises the card, stores the press position shifted by the outer and header padding
            // (1 + 1 = 2 pixels), and raises OnSelect so the handler can use the modifier keys to
            // decide how to select.
            headerLabel.MouseDown += new MouseEventHandler((sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    BringToFront();
                    int delta = this.Padding.All + headerPanel.Padding.All;
                    dragPoint = new Point(e.X + delta, e.Y + delta);
                    if (OnSelect != null)
                        OnSelect(this, new SelectArgs(ModifierKeys & Keys.Modifiers));
                }
            });

            // Pressing on the body text selects the card but doesn't set dragPoint, so a drag can
            // start only from the header.
            itemText.MouseDown += new MouseEventHandler((sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    BringToFront();
                    if (OnSelect != null)
                        OnSelect(this, new SelectArgs(ModifierKeys & Keys.Modifiers));
                }
            });

            // Starts a Move drag-drop with the card as its data once the Manhattan distance from
            // dragPoint passes 2 pixels while the left button is down.
            headerLabel.MouseMove += new MouseEventHandler((sender, e) =>
            {
                if (e.Button == MouseButtons.Left && Math.Abs(dragPoint.X - e.X) + Math.Abs(dragPoint.Y - e.Y) > 2)
                    this.DoDragDrop(this, DragDropEffects.Move);
            });
        }
        /// <summary>
        /// Joins the header and the body with a newline; only the getter is overridden.
        /// </summary>
        public override string Text
        {
            get
            {
                return headerLabel.Text + Environment.NewLine + itemText.Text;
            }
        }
        /// <summary>
        /// Moves the card only vertically, so that the grabbed point stays under cursor Y; with
        /// dragPoint.Y 7 and Y 107, the top goes to 100.
        /// </summary>
        public void SetDragPos(Int32 Y)
        {
            this.Location = new Point(this.Location.X, Y - dragPoint.Y);
        }
        /// <summary>
        /// Sets dateF before the header text is built, because isClosed depends on it; a closed
        /// defect gets its closure date appended and a gray header.
        /// </summary>
        public static ais7DefRemItem NewDefectItem(int n, string text, DateTime dateF)
        {
            ais7DefRemItem item = new ais7DefRemItem(n);
            item.dateF = dateF;
            item.headerLabel.Text = "Дефект №" + n.ToString();
            if (item.isClosed)
            {
                item.headerLabel.Text += string.Format(" (устранен {0})", dateF.ToShortDateString());
                item.headerPanel.BackColor = Color.LightGray;
            }
            item.itemType = ais7DefRemItemType.Defect;
            item.itemText.Text = text;
            return item;
        }
        /// <summary>
        /// Same as NewDefectItem, but for repair work: Remont type, its own header wording, and the
        /// completion date when closed.
        /// </summary>
        public static ais7DefRemItem NewRemontItem(int n, string text, DateTime dateF)
        {
            ais7DefRemItem item = new ais7DefRemItem(n);
            item.dateF = dateF;
            item.headerLabel.Text = "Рем. работа №" + n.ToString();
            if (item.isClosed)
            {
                item.headerLabel.Text += string.Format(" (выполнена {0})", dateF.ToShortDateString());
                item.headerPanel.BackColor = Color.LightGray;
            }
            item.itemType = ais7DefRemItemType.Remont;
            item.itemText.Text = text;
            return item;
        }
        /// <summary>
        /// The font size is baseFontSize clamped to 6–8 points and doesn't follow scale; only the
        /// card size and the header height are recomputed. Any exception is swallowed, which leaves
        /// whatever was set before the failing step.
        /// </summary>
        public void SetScale(double scale)
        {
            try
            {
                int _fontSize = baseFontSize;
                if (_fontSize < 6)
                    _fontSize = 6;
                if (_fontSize > 8)
                    _fontSize = 8;

                headerLabel.Font = new Font(headerLabel.Font.Name, _fontSize);
                itemText.Font = new Font(itemText.Font.Name, _fontSize);
                this.Size = new Size(itemWidth(scale), itemHeight(scale));
                using (Graphics _g = Graphics.FromHwnd(headerPanel.Handle))
                    headerPanel.Height = Convert.ToInt32(_g.MeasureString("N", headerLabel.Font).Height) + headerPanel.Padding.All + 4;
            }
            catch { }

        }

    }

    /// <summary>
    /// Segment between two points, used for connector geometry and click hit-testing.
    /// </summary>
    public class Line
    {
        public Point pt1 = Point.Empty;
        public Point pt2 = Point.Empty;
        public Line(Point pt1, Point pt2)
        {
            this.pt1 = pt1;
            this.pt2 = pt2;
        }
        public double Length
        {
            get
            {
                return Math.Sqrt(Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2));
            }
        }
        /// <summary>
        /// Tries every point in the 5×5 square around the given point, so a click within 2 pixels
        /// on each axis counts as a hit.
        /// </summary>
        public bool IsOnLine(Point point)
        {
            int range = 2;
            for (int x = point.X - range; x <= point.X + range; x++)
            {
                for (int y = point.Y - range; y <= point.Y + range; y++)
                    if (isOnLineInt(new Point(x, y)))
                        return true;
            }
            return false;
        }
        /// <summary>
        /// A, B and C form the line equation Ax + By + C = 0. An exact fit is accepted only inside
        /// the segment's bounding box; otherwise the parametric ratios along X and Y must agree
        /// within 0.1, with lamX in [0,1]. For segment (0,0)–(10,5), point (4,2) gives 0 and hits.
        /// Point (5,3) gives lamX 0.5 and lamY 0.4, a difference not below 0.1, so it misses. For
        /// horizontal or vertical segments, a zero denominator yields infinity or NaN, which fails
        /// the comparison, so only the exact test can accept them.
        /// </summary>
        private bool isOnLineInt(Point point)
        {
            double A = pt2.Y - pt1.Y;
            double B = pt1.X - pt2.X;
            double C = -A * pt1.X - B * pt1.Y;

            if (Math.Abs(A * point.X + B * point.Y + C) < 0.001)
                return point.X >= Math.Min(pt1.X, pt2.X) && point.X <= Math.Max(pt1.X, pt2.X)
                    && point.Y >= Math.Min(pt1.Y, pt2.Y) && point.Y <= Math.Max(pt1.Y, pt2.Y);

            double lamX = (double)(point.X - pt2.X) / (double)(pt1.X - pt2.X);
            double lamY = (double)(point.Y - pt2.Y) / (double)(pt1.Y - pt2.Y);

            return Math.Abs(lamX - lamY) < 0.1 && lamX >= 0 && lamX <= 1;

        }
    }
    /// <summary>
    /// Carries the modifier keys held when a card was pressed.
    /// </summary>
    public class SelectArgs : EventArgs
    {
        public Keys keys { get; protected set; }
        public SelectArgs(Keys keys)
        {
            this.keys = keys;
        }
    }
}
