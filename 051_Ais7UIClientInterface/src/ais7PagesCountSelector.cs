/*
 * Builds a popup grid of maxCol by maxRow selector cells in a DevExpress PopupControlContainer,
 * used to pick a pages layout. Hovering a cell highlights every cell from the top-left corner up
 * to it and writes the size into a label docked at the bottom. Clicking a cell hides the popup,
 * stores its position in ColCount and RowCount and raises OnSelect. The container's size comes
 * from the farthest cell edges plus margins and the label height.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraBars;

namespace Ais7UI.ClientInterface
{
  public class ais7PagesCountSelector
  {
    public PopupControlContainer Container { get; protected set; }
    public event EventHandler OnSelect;
    public short ColCount { get; protected set; }
    public short RowCount { get; protected set; }

    protected const short delta = 4;
    protected const short bDelta = 2;
    protected short maxCol = 4;
    protected short maxRow = 3;
    /// <summary>
    /// Indexed as [column, row], matching the Point(i, j) kept in each cell's Tag.
    /// </summary>
    protected ais7SelectorItem[,] items = null;

    public ais7PagesCountSelector(short maxCol, short maxRow)
    {
      Container = new PopupControlContainer();
      this.maxCol = maxCol;
      this.maxRow = maxRow;
      items = new ais7SelectorItem[maxCol, maxRow];
      short xm = 0;
      short ym = 0;
      System.Windows.Forms.Label labInfo = new Label();
      labInfo.BorderStyle = BorderStyle.FixedSingle;
      labInfo.TextAlign = ContentAlignment.MiddleCenter;
      labInfo.Text = "Тест";
      labInfo.Dock = DockStyle.Bottom;
      labInfo.Padding = new Padding(bDelta);
      Container.Controls.Add(labInfo);
      for (short i = 0; i < maxCol; i++)
        for (short j = 0; j < maxRow; j++)
        {
          items[i, j] = new ais7SelectorItem();
          items[i, j].Tag = new Point(i, j);
          // Each cell is offset by the border margin plus one gap per preceding cell; for i = 2
          // and cell width w, x = 2 + 4 * 3 + 2w = 14 + 2w.
          items[i, j].Location = new Point(bDelta + delta * (i + 1) + items[i, j].Width * i, bDelta + delta * (j + 1) + items[i, j].Height * j);
          Container.Controls.Add(items[i, j]);
          items[i, j].Click += (sender, e) =>
          {
            Container.HidePopup();
            Point p = (Point)(sender as ais7SelectorItem).Tag;
            // Stores the zero-based column and row of the clicked cell, while the label shows them
            // plus one.
            ColCount = (short)p.X;
            RowCount = (short)p.Y;
            if (OnSelect != null)
              OnSelect(this, new EventArgs());
          };
          // xm and ym track the farthest right and bottom cell edges so the container can be sized
          // after the loop.
          xm = Math.Max(xm, (short)(items[i, j].Left + items[i, j].Width));
          ym = Math.Max(ym, (short)(items[i, j].Top + items[i, j].Height));
          items[i, j].MouseEnter += (sender, e) =>
          {
            Point p = (Point)(sender as ais7SelectorItem).Tag;
            labInfo.Text = $"Страниц {p.X + 1}x{p.Y + 1} ";
            // Highlights exactly the rectangle of cells whose column and row do not exceed the
            // hovered cell's and clears all others.
            for (short k = 0; k < maxCol; k++)
              for (short l = 0; l < maxRow; l++)
                if ((l <= p.Y) && (k <= p.X))
                  items[k, l].Select();
                else
                  items[k, l].Deselect();
          };
        }
      // Adds a trailing gap and margin after the last cell and room for the bottom-docked label.
      Container.Size = new System.Drawing.Size(bDelta + xm + delta, bDelta + ym + delta + labInfo.Height);
    }
  }
}
