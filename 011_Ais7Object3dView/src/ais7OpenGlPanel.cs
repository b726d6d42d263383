/*
 * Hosts an OpenGL control that keeps a list of drawable objects, frames them with a camera and
 * redraws them on demand. The constructor creates the GL context and loads one texture per
 * ais7EnumTexture value from resources. It also wires mouse, keyboard, resize and focus events
 * that feed the camera or mark it invalid. A 41 ms timer calls Invalidate while camera.Invalid is
 * set, and the Paint handler then runs paint(). paint fits the view once the control has an area,
 * then draws every visible object with a fresh ais7OpenGlViewSettings, draws an origin arrow,
 * raises OnPaintObject and swaps buffers. Blend and layer visibility are stored per panel name in
 * a user config section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Tao.Platform.Windows;
using Tao.OpenGl;
using Tao.FreeGlut;
using TallaRel;
using AisDatabaseCore;
using AisIssoEnum;
using System.Diagnostics;
using AisConfig;
using AisSysUtils;
using AisModuleCore;

namespace Ais7Object3dView
{
    public class ais7OpenGlPanel : SimpleOpenGlControl
    {
        /// <summary>
        /// Small 13x13 icon in the top-left corner; a mouse press on it opens a drop-down hosting
        /// ais7OpenGlPanelSettings for this panel.
        /// </summary>
        private PictureBox pbVisible = new PictureBox();
        /// <summary>
        /// Alpha copied into the render settings on every paint; it starts at 1 and is restored by
        /// LoadConfig and written by SaveConfig.
        /// </summary>
        private float blend = 1;
        /// <summary>
        /// Определяет коэфф. для масштабирования по оси Z в ВПН
        /// </summary>
        public double kZglobal { get; protected set; }
        /// <summary>
        /// Supports removal by instance and by Type; null entries are skipped by GetObjectSize and
        /// paint.
        /// </summary>
        internal Iais7OpenGlObjects DrawingObjects { get; set; }
        /// <summary>
        /// Очищает вьюпорт
        /// </summary>
        public void ClearObjects()
        {
            // Each object releases what AddObject made it allocate before the list is emptied.
            foreach (Iais7OpenGlObject item in DrawingObjects) item.DeAllocateResources();
            DrawingObjects.Clear();
            // No Invalidate here; the timer redraws because Invalid is set, but only while it is
            // running.
            camera.Invalid = true;
        }
        /// <summary>
        /// Добавляет объект в вьюпорт
        /// </summary>
        /// <param name="newObject"></param>
        public void AddObject(Iais7OpenGlObject newObject)
        {
            newObject.AllocateResources();
            DrawingObjects.Add(newObject);
            camera.Invalid = true;
            Invalidate();
        }
        /// <summary>
        /// With objects already present the list is replaced but the camera is left as it is. Only
        /// the first object added to an empty panel triggers FitToScreen.
        /// </summary>
        public void SetObject(Iais7OpenGlObject newObject)
        {
            if (DrawingObjects.Count > 0) 
            {
                ClearObjects();
                AddObject(newObject);
            }
            else 
            {
                AddObject(newObject);
                FitToScreen();
            }
            camera.Invalid = true;
            Invalidate();
        }
        /// <summary>
        /// Removes entries by the new object's runtime type before adding it.
        /// </summary>
        public void ReplaceObject(Iais7OpenGlObject newObject)
        {
            RemoveObject(newObject.GetType());
            AddObject(newObject);
        }
        public void RemoveObject(Iais7OpenGlObject objectToRemove)
        {
            DrawingObjects.Remove(objectToRemove);
        }
        public void RemoveObject(Type objectType)
        {
            DrawingObjects.Remove(objectType);
        }
        /// <summary>
        /// Отображение всех объектов в окне
        /// </summary>
        public void FitToScreen()
        {
            var box = GetObjectSize(new ais7OpenGlViewSettings(this, DrawingObjects, null));
            if (Width * Height>0)
            {
                Camera.SetView(box);
                this.fit = true;
            }
            else
                this.fit = false;
            Invalidate();
        }
        public event ais7OpenGlPaintHandler OnPaintObject;
        public ais7Camera Camera
        {
            get { return camera; }
            // The setter links the camera back to this panel through camera.owner.
            set { camera = value; camera.owner = this; }
        }
        private ais7Camera camera;
        private int prevWidth, prevHeight;
        /// <summary>
        /// Indexed by ais7EnumTexture value. A slot holds the GL texture name when a bitmap was
        /// loaded, otherwise the enum's own integer.
        /// </summary>
        public int[] Textures;
        public float Blend
        {
            get { return blend; }
            set { blend = value; Invalidate(); }
        }

        /// <summary>
        /// Each read builds a new settings object whose ObjectSize is an empty aisBox, not the
        /// computed bounds.
        /// </summary>
        public ais7OpenGlViewSettings Settings 
        {
            get { return new ais7OpenGlViewSettings(this, DrawingObjects, new aisBox()); }
        }

        /// <summary>
        /// Keyed by object type; a type with no entry counts as visible. LoadConfig replaces the
        /// whole dictionary.
        /// </summary>
        internal Dictionary<Type, bool> LayerVisibility = new Dictionary<Type, bool>();
        public bool IsVisible(Type objType)
        {
            return LayerVisibility.ContainsKey(objType) ? LayerVisibility[objType] : true;
        }

        public ais7OpenGlPanel(ais7Camera cam)
            : base()
        {
            Camera = cam;
            // The 4:3 aspect matches the viewport correction done in the Resize handler.
            cam.SetFOV(45.0f, 4.0f / 3, 0.1f, 5000.0f);
            
            pbVisible.Image = Ais7Object3dView.Properties.Resources.layers2;
            pbVisible.Size = new System.Drawing.Size(13, 13);
            pbVisible.Location = new System.Drawing.Point(5, 5);
            Controls.Add(pbVisible);
            pbVisible.BringToFront();
            pbVisible.Parent = this;
            pbVisible.BackColor = System.Drawing.Color.White;
            pbVisible.MouseDown += (sender, e) => 
            {
                var c = new ToolStripDropDown();
                // Disposal is queued with BeginInvoke so it runs after the Closed event has
                // finished rather than inside it.
                c.Closed += (s2, e2) => BeginInvoke((Action)c.Dispose);
                c.Margin = Padding.Empty;
                c.Padding = Padding.Empty;
                var host = new ToolStripControlHost(new ais7OpenGlPanelSettings(this));
                host.Margin = Padding.Empty;
                host.Padding = Padding.Empty;
                c.Items.Add(host);
                c.Show(pbVisible, 0, pbVisible.Height);
            };

            DrawingObjects = new Iais7OpenGlObjects();
            // The Auto* flags are off, so this code calls MakeCurrent and SwapBuffers itself.
            // DepthBits is assigned twice; 32 is the value in effect when InitializeContexts runs.
            AccumBits = 0;
            AutoCheckErrors = false;
            AutoFinish = false;
            AutoMakeCurrent = false;
            AutoSwapBuffers = false;
            BackColor = System.Drawing.Color.Black;
            ColorBits = 32;
            DepthBits = 16;
            kZglobal = 1;
            Size = new System.Drawing.Size(389, 173);
            StencilBits = 0;
            DepthBits = 32;
            // The context must exist and be current before any Gl call below, including the
            // texture uploads.
            this.InitializeContexts();
            MakeCurrent();

            // Slots are indexed by Convert.ToInt32 of each member, which stays in range only while
            // the enum values run from 0 to count-1.
            Textures = new int[Enum.GetValues(typeof(ais7EnumTexture)).Length];

            //Создаем текстуры
            foreach (Enum item in Enum.GetValues(typeof(ais7EnumTexture))) 
            {
                // The description of each enum member is the bitmap's resource name.
                var textureName = aisEnum.GetEnumDescription(item); // для ресурсов
                
                var image = ((System.Drawing.Bitmap)(Ais7Object3dView.Properties.Resources.ResourceManager.GetObject(textureName)));
                // Default slot value is the enum integer; LoadGLTexture overwrites it with a
                // generated name when the bitmap exists.
                Textures[Convert.ToInt32(item)] = Convert.ToInt32(item);
                if (image!=null)
                    this.LoadGLTexture(image, (ais7EnumTexture)item, false);
                
            }
            // The GL clear colour is white regardless of the control's black BackColor, and it is
            // what shows behind the scene.
            Gl.glClearColor(1.0f, 1.0f, 1.0f, 1.0f);
            Glut.glutInitDisplayMode(Glut.GLUT_DOUBLE | Glut.GLUT_RGB | Glut.GLUT_DEPTH);
            Gl.glViewport(0, 0, Width, Height);
            prevWidth = Width;
            prevHeight = Height;
            // обработчик изменения размера окна.
            this.Resize += (sender, e) =>
            {
                this.MakeCurrent();

                //Коррекция размера для вывода фигур с аспектом 4/3.
                int size = Math.Max(Width, Height);

                // The viewport is stretched to a 4:3 area. At 400x300: newWidth = 533, viewport
                // (0, -116, 400, 533). At 300x400: newHeight = 300, viewport (0, 0, 300, 400).
                if (Height > Width)
                {
                    int newHeight = 3 * Height / 4;
                    Gl.glViewport((Width - newHeight) / 2, 0, newHeight, Height);
                }
                else
                {
                    int newWidth = 4 * Width / 3;
                    Gl.glViewport(0, (Height - newWidth) / 2, Width, newWidth);
                }
                // No Invalidate here; the timer redraws because Invalid is set.
                camera.Invalid = true;
            };

            // Both matrices start as identity; SetProjectionMatrix later loads a projection and
            // returns to modelview mode.
            Gl.glMatrixMode(Gl.GL_PROJECTION);			// выбор  матрицы проекции
            Gl.glLoadIdentity();						// сброс матрицы проекции
            Gl.glMatrixMode(Gl.GL_MODELVIEW);			// выбор матрицы вида модели	
            Gl.glLoadIdentity();						// сброс матрицы вида модели

            Gl.glEnable(Gl.GL_DEPTH_TEST);                  // разрешить тест глубины
            Gl.glEnable(Gl.GL_BLEND);                    // Включаем смешение

            // Standard alpha blending, so colours with alpha below 1, such as those using Blend,
            // appear translucent.
            Gl.glBlendFunc(Gl.GL_SRC_ALPHA, Gl.GL_ONE_MINUS_SRC_ALPHA);   // Функция смешения

            Gl.glEnable(Gl.GL_LIGHTING);					// включить освещение
            // A 0.6 grey ambient term keeps faces that point away from LIGHT0 visible.
            Gl.glLightModelfv(Gl.GL_LIGHT_MODEL_AMBIENT, new float[] { 0.60f, 0.60f, 0.60f, 1.00f });

            Gl.glEnable(Gl.GL_LIGHT0);                // Включаем источник света 0

            MouseDown += (s, e) =>
            {
                prevClick = e.Location;
            };
            KeyDown += (s, e) =>
            {
                Camera.Process(e.KeyCode);
            };
            MouseMove += (sender, e) =>
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The offset passed is previous minus current: dragging from (100,50) to
                    // (110,45) passes (-10, 5). prevClick is reset each time, so offsets are
                    // incremental.
                    camera.Process((float)(prevClick.X - e.X), (float)(prevClick.Y - e.Y));
                    prevClick = e.Location;
                }
            };
            MouseWheel += (sender, e) =>
            {
                // Alt+wheel changes kZglobal only when the pointer is inside the client area, but
                // camera.wheel receives every wheel event, Alt or not. One 120 notch adds 0.06;
                // from 0.05 one notch down gives -0.01, clamped to 0.001.
                if (ClientRectangle.IntersectsWith(new System.Drawing.Rectangle(e.Location, new System.Drawing.Size(1,1)))) 
                {
                    if ((ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        kZglobal += e.Delta/2000.0;
                        if (kZglobal <= 0) kZglobal = 0.001;
                    }
                }
                camera.wheel(e.Delta);
            };
            MouseDoubleClick += (sender, e) =>
            {
                if (e.Button == MouseButtons.Middle)
                {
                    FitToScreen();
                }
            };

            this.Paint += (s, e) =>
            {
                // Exceptions are swallowed. A frame that fails before SwapBuffers is simply not
                // shown.
                try
                {
                    this.MakeCurrent();
                    camera.Invalid = true;
                    paint();

                }
                catch
                { }
            };

            // 41 ms gives about 24 ticks per second.
            timer.Interval = 41;
            timer.Tick += (s, e) =>
            {
                if (camera.Invalid)
                    Invalidate();
            };
            timer.Start();
            // After LostFocus stops the timer, only focus restarts it; GotFocus also forces a
            // redraw.
            this.GotFocus += (s, e) =>
            {
                this.MakeCurrent();
                timer.Start();
                camera.Invalid = true;
            };
            this.LostFocus += (s, e) => { timer.Stop(); };
        }

        System.Drawing.Point prevClick = new System.Drawing.Point();
        Timer timer = new Timer();

        #region OpenGL

        /// <summary>
        /// Загрузка текстуры
        /// </summary>
        /// <param name="textureImage"></param>
        /// <param name="text"></param>
        /// <param name="flip">Требуется переворот</param>
        protected void LoadGLTexture(
                                        System.Drawing.Bitmap textureImage,
                                        ais7EnumTexture text,
                                        bool flip
                                    )
        {//загрузка текстур
            // The flip rotates the caller's bitmap in place.
            if (flip)
                textureImage.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);

            System.Drawing.Rectangle rectangle =
                new System.Drawing.Rectangle(0, 0, textureImage.Width, textureImage.Height);
            // GDI+ stores 24bpp pixels as B,G,R in memory, which is why the upload uses
            // GL_BGR_EXT.
            System.Drawing.Imaging.BitmapData textureData =
                textureImage.LockBits(rectangle,
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Gl.glEnable(Gl.GL_TEXTURE_2D);

            int tempTexture;

            Gl.glGenTextures(1, out tempTexture);
            // The generated texture name replaces the default value in this enum slot.
            Textures[(int)text] = tempTexture;

            Gl.glBindTexture(Gl.GL_TEXTURE_2D, Textures[(int)text]);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_S, Gl.GL_REPEAT);
            Gl.glTexParameteri(Gl.GL_TEXTURE_2D, Gl.GL_TEXTURE_WRAP_T, Gl.GL_REPEAT);
            //создаем MipMap
            Glu.gluBuild2DMipmaps(Gl.GL_TEXTURE_2D, 3, textureImage.Width,
                                     textureImage.Height, Gl.GL_BGR_EXT,
                                     Gl.GL_UNSIGNED_BYTE, textureData.Scan0);

            // Unlocked only after gluBuild2DMipmaps has read the pixels from Scan0.
            if (textureData != null)
                textureImage.UnlockBits(textureData);
        }
        #endregion
        /// <summary>
        /// Starts from a new aisBox and merges each non-null object's own size; with no objects it
        /// returns that default box.
        /// </summary>
        protected aisBox GetObjectSize(ais7OpenGlViewSettings settings)
        {
            var box = new aisBox();
            // Вычисляем габарит всех объектов
            foreach (var item in DrawingObjects.Where(item => item != null))
            {
                box = box.Merge(item.GetObjectSize(settings));
            }
            return box;
        }

        /// <summary>
        /// Walks the Parent chain to the nearest Form, or returns null if there is none.
        /// </summary>
        private System.Windows.Forms.Form myForm
        {
            get 
            {
                Control parent = this.Parent;
                while (!(parent is System.Windows.Forms.Form) && (parent != null))
                {
                    parent = parent.Parent;
                }
                return (parent is System.Windows.Forms.Form) ? (System.Windows.Forms.Form)parent : null;
            }
        }
        public void LoadConfig()
        {
            // The key is the calling assembly name + ".GlPanel." + Name, e.g. "App.GlPanel.gl1".
            // The same panel therefore reads different sections depending on which assembly calls
            // LoadConfig.
            string section = System.Reflection.Assembly.GetCallingAssembly().GetName().Name + ".GlPanel." + this.Name;
            var config = (ais7OpenGlConfig)AisConfig.aisConfig.GetUserSection(section);
            // A missing section leaves the current Blend and layer settings unchanged.
            if (config != null) 
            {
                Blend = config.Blend;
                LayerVisibility = config.Layers;
                Invalidate();
            }
        }

        internal void SaveConfig()
        {
            string section = System.Reflection.Assembly.GetCallingAssembly().GetName().Name + ".GlPanel." + this.Name;
            var config = new ais7OpenGlConfig();
            config.Blend = Blend;
            config.Layers = LayerVisibility;
            AisConfig.aisConfig.SetUserSection(section, config);
        }

        /// <summary>
        /// Config is loaded at layout time rather than in the constructor, because Name, part of
        /// the section key, is still empty during construction.
        /// </summary>
        protected override void InitLayout()
        {
            base.InitLayout();
            LoadConfig();
        }

        /// <summary>
        /// Leaves modelview mode selected, which the drawing calls that follow expect.
        /// </summary>
        internal void SetProjectionMatrix(float[] projMatrix)
        {
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadMatrixf(projMatrix);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);

        }
        /// <summary>
        /// Set true only by FitToScreen on a non-empty control; paint uses it to frame the scene
        /// once.
        /// </summary>
        private bool fit = false;
        #region Drawing
        private void paint()
        {
            if (camera == null) return;
            if (Width * Height > 0 && !fit)
            {
                this.FitToScreen();
            }

            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);		// очистка экрана и буфера глубины
            Camera.Update();
            // Bounds are recomputed each frame so objects can read current extents from
            // renderSettings.ObjectSize.
            var objectSize = GetObjectSize(new ais7OpenGlViewSettings(this, DrawingObjects, null));

            var renderSettings = new ais7OpenGlViewSettings(this, DrawingObjects, objectSize) { Blend = blend };
            foreach (var item in DrawingObjects.Where(item => item != null))
                if (item.IsVisible())
                    item.Draw3D(new aisVector3D(), renderSettings);

            // Green arrow at the origin with kL 1 and scale 1.
            PaintArrow(0, 0, 0, System.Drawing.Color.Green, 1.0, 1.0, renderSettings);

            if (OnPaintObject != null)
            {
                OnPaintObject(this, new ais7OpenGlPaintArgs(renderSettings));
            }

            SwapBuffers();
        }

        //Отображает плоскость z=0
        public void PaintZ0plane(ais7OpenGlViewSettings s)
        {
            Gl.glDisable(Gl.GL_LIGHTING);
            Gl.glEnable(Gl.GL_BLEND);

            Gl.glBegin(Gl.GL_QUADS);

                Gl.glColor4f(0.85098039f, 0.82352941f, 0.68235294f, 0.6f);
                Gl.glNormal3f(0, 0, 0);
                var box = GetObjectSize(s);
                Gl.glVertex3d(box.minX, box.minY, 0);
                Gl.glVertex3d(box.minX, box.maxY, 0);

                Gl.glVertex3d(box.maxX, box.maxY, 0);
                Gl.glVertex3d(box.maxX, box.minY, 0);
            Gl.glEnd();

            Gl.glDisable(Gl.GL_BLEND);
            Gl.glEnable(Gl.GL_LIGHTING);
        }

        // Отображает стрелку заданного цвета и размера в указанном месте
        public void PaintArrow(double x, double y, double z, Color color, double kL, double scale, ais7OpenGlViewSettings s)
        {
            var kLim = scale;

            var e = 0.2f * (float)kL;
            var kk = (float)(0.05f * kL * kZglobal);


            Gl.glEnable(Gl.GL_LIGHTING);

            Gl.glPushMatrix();
            Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_SPECULAR, new float[] { color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, 1.0f });
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[] { color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, 1.0f });
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, new float[] { 0.0f, 0.0f, 0.0f, s.Blend });
            Gl.glTranslated(x, y, z + e*(float)kZglobal);
            Glut.glutSolidCylinder(kk / 5f * kLim/*линия*/, 0.5 /*Длина линии*/ * kL*(float)kZglobal*kLim, 10, 2);
            Gl.glRotated(180, 1, 1, 0);
            Glut.glutSolidCone(kk * kLim, e*(float)kZglobal*kLim, 10, 2);
            Gl.glPopMatrix();

            Gl.glDisable(Gl.GL_LIGHTING);
        }

        /// <summary>
        /// Fixed radius 0.05; only the diffuse material is set, so the other material terms keep
        /// earlier values.
        /// </summary>
        public void PaintSphere(double x, double y, double z, Color color, float kL, ais7OpenGlViewSettings s)
        {
            Gl.glPushMatrix();
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_DIFFUSE, new float[] { color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, 1 });

            Gl.glTranslated(x, y, z);
            Glut.glutSolidSphere(0.05, 100, 100);
            Gl.glPopMatrix();
        }

        /// <summary>
        /// Fixed radius 0.1; only front specular is set, so diffuse keeps whatever material was
        /// last applied.
        /// </summary>
        public void PaintMarker(double x, double y, double z, Color color, ais7OpenGlViewSettings s)
        {
            Gl.glPushMatrix();
            Gl.glMaterialfv(Gl.GL_FRONT, Gl.GL_SPECULAR, new float[] { color.R / 255.0f, color.G / 255.0f, color.B / 255.0f });


            Gl.glTranslated(x, y, z);
            Glut.glutSolidSphere(0.1, 10, 2);
            Gl.glPopMatrix();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped first so a Tick cannot Invalidate a disposed control;
            // DestroyContexts runs whether or not disposing.
            if (disposing)
            {
                timer.Stop();
                timer.Dispose();
            }
            this.DestroyContexts();
            base.Dispose(disposing);
        }

    }
    /// <summary>
    /// Gives OnPaintObject subscribers the same frame settings (ObjectSize, Blend) the objects were
    /// drawn with.
    /// </summary>
    public class ais7OpenGlPaintArgs : EventArgs
    {
        public ais7OpenGlViewSettings settings { get; protected set; }
        public ais7OpenGlPaintArgs(ais7OpenGlViewSettings settings)
        {
            this.settings = settings;
        }
    }
}
