using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using TallaRel;
using AisConfig;

namespace Ais7Object3dView
{
    /// <summary>
    /// Панель 2D-вида (GDI+), двойник ais7OpenGlPanel: рисует объекты в плоскости, вписывая их габарит в окно
    /// </summary>
    public class ais72DViewPanel : Panel, ISupportInitialize
    {
        private PictureBox pbVisible = new PictureBox();
        private double zoom = 1;
        internal Iais7OpenGlObjects DrawingObjects { get; set; } = new Iais7OpenGlObjects();
        internal Dictionary<Type, bool> LayerVisibility = new Dictionary<Type, bool>();
        /// <summary>
        /// Начало координат (в точках окна) и настройки последней отрисовки: по ним щелчок мыши переводится в координаты объекта
        /// </summary>
        public aisVector2D LastDrawLocation { get; private set; } = new aisVector2D(0, 0);
        public ais7PlaneViewSettings LastDrawSettings { get; private set; }

        public ais72DViewPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
            pbVisible.Image = Ais7Object3dView.Properties.Resources.layers2;
            pbVisible.Size = new Size(13, 13);
            pbVisible.Location = new Point(5, 5);
            pbVisible.BackColor = Color.White;
            Controls.Add(pbVisible);
            pbVisible.MouseDown += (sender, e) =>
            {
                var c = new ToolStripDropDown { Margin = Padding.Empty, Padding = Padding.Empty };
                c.Closed += (s2, e2) => BeginInvoke((Action)c.Dispose);
                c.Items.Add(new ToolStripControlHost(new ais72DViewPanelSettings(this)) { Margin = Padding.Empty, Padding = Padding.Empty });
                c.Show(pbVisible, 0, pbVisible.Height);
            };
        }

        public bool IsVisible(Type objType)
        {
            return LayerVisibility.ContainsKey(objType) ? LayerVisibility[objType] : true;
        }

        public void AddObject(Iais7OpenGlObject newObject)
        {
            DrawingObjects.Add(newObject);
            Invalidate();
        }

        public void SetObject(Iais7OpenGlObject newObject)
        {
            DrawingObjects.Clear();
            AddObject(newObject);
            FitToScreen();
        }

        public void ClearObjects()
        {
            DrawingObjects.Clear();
            Invalidate();
        }

        public void RemoveObject(Type objectType)
        {
            DrawingObjects.Remove(objectType);
            Invalidate();
        }

        /// <summary>
        /// Отображение всех объектов в окне
        /// </summary>
        public void FitToScreen()
        {
            zoom = 1;
            Invalidate();
        }

        private void Zoom(double factor)
        {
            zoom *= factor;
            Invalidate();
        }

        /// <summary>
        /// Добавляет в меню команды масштаба панели, над которой меню открыто
        /// </summary>
        public static void AddZoomButtons(ContextMenuStrip cMenu)
        {
            if (cMenu.Items.Count > 0)
                cMenu.Items.Add(new ToolStripSeparator());
            cMenu.Items.Add("Увеличить масштаб").Click += (s, e) => (cMenu.SourceControl as ais72DViewPanel)?.Zoom(1.25);
            cMenu.Items.Add("Уменьшить масштаб").Click += (s, e) => (cMenu.SourceControl as ais72DViewPanel)?.Zoom(0.8);
            cMenu.Items.Add("Вписать в окно").Click += (s, e) => (cMenu.SourceControl as ais72DViewPanel)?.FitToScreen();
        }

        /// <summary>
        /// Габарит объектов вписывается (с полями объектов Margins2D и Padding панели) в центр окна;
        /// экранная ось Y направлена вниз, поэтому начало координат объекта - внизу габарита
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var s = new ais7PlaneViewSettings(this, e.Graphics, ClientRectangle, DrawingObjects);
            var box = new aisBox();
            var m = new Padding();
            foreach (var item in DrawingObjects.Where(item => item != null))
            {
                box = box.Merge(item.GetObjectSize(s));
                var p = item.Margins2D(e.Graphics);
                m = new Padding(Math.Max(m.Left, p.Left), Math.Max(m.Top, p.Top), Math.Max(m.Right, p.Right), Math.Max(m.Bottom, p.Bottom));
            }
            if (box.SizeX < 0 || box.SizeY < 0) return;
            m += Padding;
            double w = ClientSize.Width - m.Horizontal, h = ClientSize.Height - m.Vertical;
            double k = Math.Min(box.SizeX > 0 ? w / box.SizeX : double.MaxValue, box.SizeY > 0 ? h / box.SizeY : double.MaxValue);
            s.k = (k == double.MaxValue ? 1 : k) * zoom;
            var location = new aisVector2D(m.Left + w / 2 - s.k * (box.minX + box.maxX) / 2, m.Top + h / 2 + s.k * (box.minY + box.maxY) / 2);
            foreach (var item in DrawingObjects.Where(item => item != null))
                if (item.IsVisible())
                    item.Draw2D(location, s);
            LastDrawLocation = location;
            LastDrawSettings = s;
        }

        private string ConfigSection { get { return GetType().Assembly.GetName().Name + ".2DPanel." + Name; } }

        public void LoadConfig()
        {
            var config = aisConfig.GetUserSection(ConfigSection) as ais72DViewPanelConfig;
            if (config != null)
            {
                LayerVisibility = config.Layers;
                Invalidate();
            }
        }

        internal void SaveConfig()
        {
            aisConfig.SetUserSection(ConfigSection, new ais72DViewPanelConfig { Layers = LayerVisibility });
        }

        protected override void InitLayout()
        {
            base.InitLayout();
            LoadConfig();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
