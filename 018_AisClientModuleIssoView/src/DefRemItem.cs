using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using AisClientModuleIssoView.Forms;

namespace AisClientModuleIssoView {
  /// <summary>
  /// Связь ремонтной работы и дефектов
  /// </summary>
  internal class DefRemLink {
    /// <summary>
    /// Дефект в связи
    /// </summary>
    public DefRemItem defect = null;

    /// <summary>
    /// Ремонт в связи
    /// </summary>
    public DefRemItem remont = null;


    /// <summary>
    /// Выбрана ли связь
    /// </summary>
    public bool Selected { get; protected set; }


    /// <summary>
    /// Когда линия уже отрисована - она хранится тут
    /// </summary>
    protected Line paintedLine = null;


    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="defect">Дефект в связи</param>
    /// <param name="remont">Ремонт в связи</param>
    public DefRemLink (DefRemItem defect, DefRemItem remont) {
      this.defect = defect;
      this.remont = remont;
    }


    /// <summary>
    /// Выделение связи
    /// </summary>
    public virtual void Select () {
      Selected = defect != null && !defect.isClosed && remont != null && !remont.isClosed;
    }

    /// <summary>
    /// Снятие выделения
    /// </summary>
    public void Deselect () {
      Selected = false;
    }


    /// <summary>
    /// Отрисовка линии
    /// </summary>
    /// <param name="g">Экземпляр класса, который отрисовывает графику</param>
    /// <param name="clipRectangle">Грани элемента, в котором рисуется графика</param>
    public void Paint (Graphics g, Rectangle clipRectangle) {
      paintedLine = null;
      if (defect == null || !defect.Visible || remont == null || !remont.Visible)
        return;
      double pt1Y = defect.ConnectPoint;
      double pt2Y = remont.ConnectPoint;

      Brush br = Selected ? new SolidBrush(DefRemItem.SelectedColor) : new SolidBrush(DefRemItemsPanel.ItemColor);
      Pen p = Selected ? new Pen(br, 3) : new Pen(br, 2);

      if (defect.isClosed || remont.isClosed) {
        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        p.DashPattern = new float[] { 8, 3 };
      }
        
      g.DrawLine(p, 0, (int) pt1Y, clipRectangle.Width, (int) pt2Y);
      paintedLine = new Line(new Point(0, (int) pt1Y), new Point(clipRectangle.Width, (int) pt2Y));

      int radius = 20;
      g.FillEllipse(br, new RectangleF(-radius / 2, (int) (pt1Y - radius / 2), radius, radius));
      g.FillEllipse(br, new RectangleF(clipRectangle.Width - radius / 2, (int) (pt2Y - radius / 2), radius, radius));
      p.Dispose();
      br.Dispose();
    }


    /// <summary>
    /// Проверка, попала ли точка на линию. Полезно при реализации функционала выделения линии
    /// </summary>
    /// <param name="point">Точка</param>
    /// <returns>True, если точка попала на линию</returns>
    public bool CheckPoint (Point point) {
      return paintedLine != null && paintedLine.IsOnLine(point);
    }


    /// <summary>
    /// Compare this to obj.
    /// </summary>
    /// <param name="obj">Object to compare to this.</param>
    /// <returns>Returns true if this is equal to obj. False otherwise.</returns>
    public override bool Equals (object obj) {
      return obj is DefRemLink && (obj as DefRemLink).remont.itemN == remont.itemN && (obj as DefRemLink).defect.itemN == defect.itemN;
    }

    /// <summary>
    /// Return the hashcode of this.
    /// </summary>
    /// <returns>The calculated hash as an int.</returns>
    public override int GetHashCode () {
      return base.GetHashCode();
    }


    public bool Equals (int nDef, int nRem) => defect != null && defect.itemN == nDef && remont != null && remont.itemN == nRem;
  }


  /// <summary>
  /// Элемент дефектов/ремонтов
  /// </summary>
  public class DefRemItem : Panel {
    /// <summary>
    /// Цвет, если элемент выбран
    /// </summary>
    internal static Color SelectedColor = Color.FromArgb(0xFF, 0xBD, 0x69);

    /// <summary>
    /// Цвет, если элемент не выбран
    /// </summary>
    internal static Color UnselectedColor = Color.FromArgb(0xBF, 0xDB, 0xFF);

    /// <summary>
    /// Номер элемента
    /// </summary>
    public int itemN { get; protected set; }

    /// <summary>
    /// Дата (устранения дефекта/выполнения ремонта)
    /// </summary>
    public DateTime dateF { get; protected set; }

    /// <summary>
    /// True, если дефект уже устранен или ремонт выполнен, false - если нет
    /// </summary>
    public bool isClosed { get { return dateF != DateTime.MinValue; } }

    /// <summary>
    /// Порядковый номер элемента
    /// </summary>
    /// <remarks>Если дефект не закрыт, будет отрисован в порядке номерации. Если закрыт - после всех остальных</remarks>
    public int orderN { get; set; }

    /// <summary>
    /// Тип элемнта - дефект/ремонт
    /// </summary>
    public DefRemItemType itemType { get; protected set; }


    private static int baseFontSize = 7;

    //Компоненты элемента дефект/ремонт
    protected Panel headerPanel = new Panel { Cursor = Cursors.Hand };
    protected Label headerLabel = new Label { Cursor = Cursors.Hand };
    protected Label itemText = new Label { Cursor = Cursors.Hand };

    /// <summary>
    /// Точка захвата элемента при перетаскивании
    /// </summary>
    private Point dragPoint = Point.Empty;


    /// <summary>
    /// Получить список элементов, с которыми есть связь
    /// </summary>
    /// <param name="links">Список всех связей дефектов/ремонтов</param>
    /// <returns>Список с номерами элементов, с которыми есть связь</returns>
    internal List<int> LinkedItems (List<DefRemLink> links) {
      List<int> res = new List<int>();
      foreach (DefRemLink l in links) {
        if (itemType == DefRemItemType.Remont && l.remont == this) res.Add(l.defect.itemN);
        if (itemType == DefRemItemType.Defect && l.defect == this) res.Add(l.remont.itemN);
      }
      return res;
    }


    /// <summary>
    /// Ширина элемента дефект/ремонт
    /// </summary>
    /// <param name="scale">Масштаб экрана</param>
    /// <returns>Ширина</returns>
    public static int itemWidth (double scale) {
      int width = Convert.ToInt32(250 * scale);
      if (width < 250)
        width = 250;
      return width;
    }

    /// <summary>
    /// Высота элемента дефект/ремонт
    /// </summary>
    /// <param name="scale">Масштаб экрана</param>
    /// <returns>Высота</returns>
    public static int itemHeight (double scale) {
      int height = Convert.ToInt32(70 * scale);
      int minHeight;
      using (Label l = new Label())
      using (Font f = new Font(l.Font.Name, baseFontSize)) {
        l.Font = f;
        using (Graphics g = Graphics.FromHwnd(l.Handle))
          minHeight = Convert.ToInt32(g.MeasureString("N", l.Font).Height) + 9;
      }

      return height < minHeight ? minHeight : height;
    }

    /// <summary>
    /// Элемент, над которым отображается ToolTip
    /// </summary>
    public System.Windows.Forms.Control ToolTipControl {
      get { return headerLabel; }
    }

    /// <summary>
    /// Событие - выбор дефекта/ремонта
    /// </summary>
    public event AisClientModuleIssoView.SelectHandler OnSelect;


    /// <summary>
    /// Выбран ли элемент
    /// </summary>
    public bool Selected {
      get { return headerPanel.BackColor == SelectedColor; }
    }

    /// <summary>
    /// Сделать элемент выбранным
    /// </summary>
    public void Select () {
      headerPanel.BackColor = SelectedColor;
    }

    /// <summary>
    /// Перестать выбирать элемент
    /// </summary>
    public void Deselect () {
      headerPanel.BackColor = UnselectedColor;
    }


    /// <summary>
    /// Координата Y точки, из которой идёт связка на графике
    /// </summary>
    public double ConnectPoint {
      get {
        //В зависимости от масштаба, связка может не выходить из центра элемента - если у элемента высота не "стандартная"
        return Location.Y + itemHeight((Parent as DefRemItemsPanel).Scale) / 2;
      }
    }

    /// <summary>
    /// Границы элемента (4 линии)
    /// </summary>
    public Line[] Borders {
      get {
        Point[] corners = Corners;
        return new Line[] { new Line(corners[0], corners[1]),
          new Line(corners[1], corners[2]),
          new Line(corners[2], corners[3]),
          new Line(corners[3], corners[0])
        };
      }
    }

    /// <summary>
    /// Получить 4 угла элемента
    /// </summary>
    public Point[] Corners {
      get {
        double scale = (Parent as DefRemItemsPanel).Scale;
        return new Point[] { new Point(Location.X, Location.Y),
          new Point(Location.X + itemWidth(scale), Location.Y),
          new Point(Location.X + itemWidth(scale), Location.Y + itemHeight(scale)),
          new Point(Location.X, Location.Y + itemHeight(scale))
        };
      }
    }


    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="n">Номер элемента</param>
    public DefRemItem (int n) {
      Cursor = Cursors.Hand;
      itemN = n;
      orderN = n;
      dateF = DateTime.MinValue;
      Padding = new System.Windows.Forms.Padding(2);

      //Если элемент уже находится в родителе, масштаб берётся из него
      double scale = 1;
      if (Parent != null)
        scale = (Parent as DefRemItemsPanel).Scale;
      
      //Панелька, отображающаяся всегда
      Size = new Size(itemWidth(scale), itemHeight(scale));
      BackColor = DefRemItemsPanel.ItemColor;

      //Дефекты/ремонты сами по себе
      Panel mainPanel = new Panel();
      mainPanel.Padding = new System.Windows.Forms.Padding(2);
      mainPanel.BackColor = SystemColors.Window;
      mainPanel.Dock = DockStyle.Fill;

      Controls.Add(mainPanel);

      //Текст дефекта/ремонта
      itemText.BackColor = Color.Transparent;
      itemText.BorderStyle = BorderStyle.None;
      itemText.Dock = DockStyle.Fill;
      itemText.Font = new Font(itemText.Font.Name, (float) (baseFontSize * scale));
      itemText.TabStop = false;
      itemText.Margin = new Padding(2);

      mainPanel.Controls.Add(itemText);


      //Номер дефекта/ремонта

      //Плашка, в которую заключён заголовок - обеспечивает его прямоугольную и требуемую высоту
      headerPanel.Padding = new System.Windows.Forms.Padding(2);
      headerPanel.Controls.Add(headerLabel);

      headerLabel.Font = new Font(headerLabel.Font.Name, baseFontSize * (float) scale);
      using (Graphics g = Graphics.FromHwnd(headerPanel.Handle))
        headerPanel.Height = Convert.ToInt32(g.MeasureString("N", headerLabel.Font).Height) + headerPanel.Padding.All + 4;

      headerLabel.Dock = DockStyle.Fill;
      headerPanel.Padding = new System.Windows.Forms.Padding(headerPanel.Padding.All);
      headerPanel.BackColor = UnselectedColor;
      headerPanel.Dock = DockStyle.Top;

      mainPanel.Controls.Add(headerPanel);
      headerLabel.TextAlign = ContentAlignment.MiddleLeft;

      //Обработчики событий
      //Нажатие мыши - выделение элемента
      headerLabel.MouseDown += (sender, e) => {
        if (e.Button == MouseButtons.Left) {
          BringToFront();
          int addLocalX = Padding.All + headerPanel.Padding.All; // заголовок имеет отдуп Padding и это надо учитывать
          dragPoint = new Point(e.X + addLocalX, e.Y + addLocalX);
          if (OnSelect != null)
            OnSelect(this, new SelectArgs(ModifierKeys & Keys.Modifiers));
        }
      };
      itemText.MouseDown += (sender, e) => {
        if (e.Button == MouseButtons.Left) {
          BringToFront();
          if (OnSelect != null)
            OnSelect(this, new SelectArgs(ModifierKeys & Keys.Modifiers));
        }
      };

      //Движение мыши - перетаскивание элемента
      headerLabel.MouseMove += (sender, e) => {
        if (e.Button == MouseButtons.Left && Math.Abs(dragPoint.X - e.X) + Math.Abs(dragPoint.Y - e.Y) > 2)
          DoDragDrop(this, DragDropEffects.Move);
      };
    }

    /// <summary>
    /// Полный текст
    /// </summary>
    public override string Text {
      get {
        return headerLabel.Text + Environment.NewLine + itemText.Text;
      }
    }

    /// <summary>
    /// Установка положения
    /// </summary>
    /// <param name="Y">Вертикальная позиция курсора. Горизонтальная фиксированная</param>
    public void SetDragPos (int Y) {
      Location = new Point(Location.X, Y - dragPoint.Y);
    }



    /// <summary>
    /// Создание нового экземпляра класса, реализующего дефект
    /// </summary>
    /// <param name="n">Номер элемента</param>
    /// <param name="text">Текст дефекта</param>
    /// <param name="dateF">Дата устранения дефекта</param>
    /// <returns>Экземпляр класса</returns>
    public static DefRemItem NewDefectItem (int n, string text, System.DateTime dateF) {
      var res = new DefRemItem(n);

      res.dateF = dateF;

      res.headerLabel.Text = "Дефект №" + n;
      if (res.isClosed) {
        res.headerLabel.Text += $" (устранен {dateF.ToShortDateString()})";
        res.headerPanel.BackColor = Color.LightGray;
       }

      res.itemType = DefRemItemType.Defect;
      res.itemText.Text = text;

      return res;
    }


    /// <summary>
    /// Создание нового экземпляра класса, реализующего ремонт
    /// </summary>
    /// <param name="n">Номер элемента</param>
    /// <param name="text">Текст ремонта</param>
    /// <param name="dateF">Дата выполнения ремонта</param>
    /// <returns>Экземпляр класса</returns>
    public static DefRemItem NewRemontItem (int n, string text, System.DateTime dateF) {
      var res = new DefRemItem(n);

      res.dateF = dateF;

      res.headerLabel.Text = "Рем. работа №" + n;
      if (res.isClosed) {
        res.headerLabel.Text += $" (выполнена {dateF.ToShortDateString()})";
        res.headerPanel.BackColor = Color.LightGray;
      }

      res.itemType = DefRemItemType.Remont;
      res.itemText.Text = text;

      return res;
    }


    /// <summary>
    /// Установка масштаба
    /// </summary>
    /// <param name="scale">Масштаб</param>
    public void SetScale (double scale) {
      try {
        int font = baseFontSize;
        if (font < 6) font = 6;
        if (font > 8) font = 8;
        headerLabel.Font = new Font(headerLabel.Font.Name, font);
        itemText.Font = new Font(itemText.Font.Name, font);
        Size = new Size(itemWidth(scale), itemHeight(scale));
        using (Graphics g = Graphics.FromHwnd(headerPanel.Handle))
          headerPanel.Height = Convert.ToInt32(g.MeasureString("N", headerLabel.Font).Height) + headerPanel.Padding.All + 4;
      }
      catch { }
    }


    /// <summary>
    /// Отступ между элементами
    /// </summary>
    public static int delta = 8;
  }

  /// <summary>
  /// Аргументы события Select
  /// </summary>
  public class SelectArgs : EventArgs {
    public Keys keys { get; protected set; }

    public SelectArgs (Keys keys) {
      this.keys = keys;
    }
  }
}
