using System;
using System.Windows.Forms;

using Tao.OpenGl;

using TallaRel;

namespace Ais7Object3dView
{
    #region ais7Camera

    /// <summary>
    ///  конкретизирует работу камеры наблюдателя в сцене
    /// </summary>
    public class ais7Camera
    {
        /// <summary>
        /// получить или установить положение камеры наблюдатея в сцене
        /// </summary>
        public aisVector3D Position
        {
            get { return position; }
            set
            {
                position = value;
                Invalid = true;
            }
        }

        /// <summary>
        /// вектор вправо от камеры
        /// </summary>
        public aisVector3D right { get { return look.crossProduct(up).GetNormalized(); } }

        /// <summary>
        /// искусственный интеллект камеры 
        /// </summary>
        protected ais7CameraBehaviour behavoiour { get; set; }

        /// <summary>
        /// угол поворота камеры
        /// </summary>
        public float yaw
        {
            get
            {
                aisVector3D p = look.crossProduct(up);
                return (float)(Math.Atan2(p.Y, p.X) * 180.0 / Math.PI + 90);
            }
        }

        /// <summary>
        /// угол наклона камеры
        /// </summary>
        public float pitch
        {
            get
            {
                return (float)(Math.Acos(up.DotProduct(Z) / (up.Length + 1e-60)) * 180.0 / Math.PI) * Math.Sign(look.DotProduct(Z));
            }
        }

        // положение и направление камеры, а также скорость перемещения
        protected aisVector3D position = new aisVector3D();
        // точка наблюдения
        public aisVector3D look = new aisVector3D();
        // направление вектора вверх
        public aisVector3D up = new aisVector3D();
        // скорость перемещения камеры
        protected aisVector3D velocity = new aisVector3D();

        protected float fov;
        protected float aspect;
        protected float near;
        protected float far;
        private aisMatrix44 projMatrix = new aisMatrix44();
        internal ais7OpenGlPanel owner;

        public ais7Camera()
        {
            behavoiour = ais7CameraBehaviour.FULLMOVEMENT;
        }

        /// <summary>
        /// обновить параметры камеры на отображающей поверхности
        /// </summary>
        public virtual void Update()
        {
            // соотношение сторон:
            owner.SetProjectionMatrix(projMatrix.m);

            // задаём положение и направление камеры
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glLoadIdentity();
            Glu.gluLookAt(
                position.X, position.Y, position.Z,
                position.X + look.X, position.Y + look.Y, position.Z + look.Z,
                up.X, up.Y, up.Z
            );

            // переносим камеру
            position += velocity;
            // устанавливаем силу трения (камера будет передвигаться по инерции)
            velocity *= 0.7;
            if (velocity.Length < 0.1)
                velocity.Nullify();
        }

        /// <summary>
        ///  задаёт соотношения сторон и видимости камеры для ортогональной проекции
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="znear"></param>
        /// <param name="zfar"></param>
        public void SetOrtho(float width, float height, float znear, float zfar)
        {
            aspect = width / height;
            near = znear;
            far = zfar;
            fov = ((float)Math.Atan(height / 2 / znear)) * 2 * 57.29578F;
            projMatrix = projMatrix.orthoProjection(width, height, znear, zfar);
        }

        /// <summary>
        /// задаёт соотношения сторон и видимости камеры для перспективной проекции
        /// </summary>
        /// <param name="_fov">Угол оркытия камеры</param>
        /// <param name="_aspect">Коэффициент сжатия изображения;</param>
        /// <param name="znear">Расстояние до ближней плоскости отсечения.</param>
        /// <param name="zfar">Расстояние до дальней плоскости отсечения.</param>
        public void SetFOV(float _fov, float _aspect, float znear, float zfar)
        {
            fov = _fov;
            aspect = _aspect;
            near = znear;
            far = zfar;
            projMatrix = projMatrix.fovProjection(fov, 1 / aspect, znear, zfar);
        }
        
        /// <summary>
        /// устанавливает точку наблюдения
        /// </summary>
        /// <param name="bbox"></param>
        public virtual void SetView(aisBox bbox)
        {
            double alfa = Math.Sin(fov * 0.5 * Math.PI / 180) ;
            double d = bbox.Radius / alfa;
            position = bbox.Center - look * (d);
        }

        /// <summary>
        /// обрабатывает прокрутку колёсика "мышки"
        /// </summary>
        /// <param name="p"></param>
        internal virtual void wheel(int p)
        {
            // перемещает камеру наблюдателя вперёд или назад по текущему направлению
            position += 0.01 * p * look;
        }

        /// <summary>
        /// обрабатывает нажатия кнопок клавиатуры
        /// </summary>
        /// <param name="keys"></param>
        internal virtual void Process(Keys keys)
        {
            if ((behavoiour == ais7CameraBehaviour.STATIC) || (behavoiour == ais7CameraBehaviour.ROTATION))
                return;
            
            switch (keys)
            {
                // перемещение вперед	
                case Keys.Up:
                case Keys.W:
                    velocity += 0.5 * look;
                    break;

                // перемещение назад
                case Keys.Down:
                case Keys.S:
                    velocity += -0.5 * look;
                    break;

                // перемещение влево
                case Keys.Left:
                case Keys.A:
                    velocity += -look.crossProduct(up).GetNormalized();
                    break;

                // перемещение вправо
                case Keys.Right:
                case Keys.D:
                    velocity += look.crossProduct(up).GetNormalized();
                    break;

                default:
                    return;
            }
            velocity.Normalize();
        }

        /// <summary>
        /// обрабатывает перемещение "мышки"; dx,dy - сдвиг "мышки" вправо,влево,вни, вверх
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        internal virtual void Process(float dx, float dy)
        {
            if ((behavoiour == ais7CameraBehaviour.STATIC) || (behavoiour == ais7CameraBehaviour.MOVEMENT))
                return;

            float pitch_ = pitch;
            float yaw_ = yaw;

            // обработка перемещения мыши
            if (dx != 0)
            {
                yaw_ += dx / 5;
            }
            if (dy != 0)
            {
                pitch_ += dy / 5;

                // угол поворота по горизонтали не должен выходить
                // за пределы от -90 до 90 градусов
                if (pitch_ >= 90)
                    pitch_ = 90;
                if (pitch_ <= -90)
                    pitch_ = -90;
            }

            // переводим углы yair и pitch в радианы
            yaw_ = (float)(yaw_ * Math.PI / 180);
            pitch_ = (float)(pitch_ * Math.PI / 180);
            // вычисляем направление камеры по сферическим координатам
            look = new aisVector3D(Math.Cos(yaw_) * Math.Cos(pitch_), Math.Sin(yaw_) * Math.Cos(pitch_), Math.Sin(pitch_));
            up = new aisVector3D(Math.Cos(yaw_) * Math.Cos(pitch_ + Math.PI / 2), Math.Sin(yaw_) * Math.Cos(pitch_ + Math.PI / 2), Math.Sin(pitch_ + Math.PI / 2));
        }

        internal aisVector3D calcHit(double x, double y)
        {
            double fov_ = fov / 2.0;
            double height = Math.Tan(fov_ * Math.PI / 180.0)*near;
            double width = height * aspect;

            x *= width;
            y *= height;

            return position + look.GetNormalized() * (double)near + up.GetNormalized() * y + look.crossProduct(up).GetNormalized() * x;
        }

        /// <summary>
        /// единичный вектор оси Z
        /// </summary>
        protected static aisVector3D Z
        {
            get { return new aisVector3D(0, 0, 1); }
        }

        /// <summary>
        /// признак необходимости перерисовки
        /// </summary>
        public bool Invalid { get; set; }
    }
    #endregion


    #region ais7RotatingCamera
    /// <summary>
    ///  вращающийся вокруг точки наблюдения, наблюдатель
    /// </summary>
    public class ais7RotatingCamera : ais7Camera
    {
        /// <summary>
        ///  точки наблюдения;
        /// </summary>
        public aisVector3D center = new aisVector3D();


        /// <summary>
        ///  создаёт камеру у которой поведение устанавливается на ROTATION
        /// </summary>
        public ais7RotatingCamera()
        {
            behavoiour = ais7CameraBehaviour.ROTATION;
            Invalid = true;
        }

        /// <summary>
        /// обрабатывает клавиши нажатые пользователем
        /// </summary>
        /// <param name="keys"></param>
        internal override void Process(Keys keys)
        {
        }

        /// <summary>
        /// обрабатывает перемещение "мышки"; dx,dy - сдвиг "мышки" вправо,влево,вни, вверх
        /// </summary>
        /// <param name="fdx"></param>
        /// <param name="fdy"></param>
        internal override void Process(float fdx, float fdy)
        {
            int dx = (int)fdx, dy = (int)fdy;
            double dist;
            float multiplier;

            int angleX, angleY;
            if (Control.ModifierKeys == Keys.Control)
            {
                // перемещение в плоскости просмотра (камера и центр перемещаются одновременно)
                aisVector3D dCenter = new aisVector3D(look.Y, -look.X, 0).GetNormalized() * (dx / (10.0)) +
                    new aisVector3D(look.X, look.Y, 0).GetNormalized() * ((-dy) / (10.0));

                dCenter.Z = 0;
                center += dCenter;
                position += dCenter;

                Invalid = true;
            }
            else
            {
                dist = (center - position).Length;

                position = center;
                look = -look;

                multiplier = 4;
                if (Control.ModifierKeys == Keys.Shift)
                    multiplier = 8;

                angleX = dx != 0 ? (int)(Math.Atan(dx / dist) * 180 / Math.PI) : 0;
                angleY = dy != 0 ? (int)(Math.Atan(-dy / dist) * 180 / Math.PI) : 0;

                if ((dx != 0) && (angleX == 0)) angleX = Math.Sign(dx);
                if ((dy != 0) && (angleY == 0)) angleY = -Math.Sign(dy);

                // вращение вокруг точки наблюдения
                base.Process(angleX / multiplier, angleY / multiplier);
                
                look = -look;
                position = center - look * (dist);
               
                Invalid = true;
            }
        }

        /// <summary>
        /// обновить позицию камеры, точка обзора, её направление и скорость перемешения камеры
        /// </summary>
        public override void Update()
        {
            base.Update();

            Invalid = false;
            if ((position - center).Length < 2.0)
            {
                position -= look * 0.05;
                Invalid = true;
            }
        }

        /// <summary>
        /// Вычисление направлений камеры для заданных координат
        /// </summary>
        /// <param name="_yaw"></param>
        /// <param name="_pitch"></param>
        public void SetPosition(float _yaw, float _pitch)
        {
            double pitch = -_pitch * Math.PI / 180;
            double yaw = (_yaw - 180) * Math.PI / 180;
            position = new aisVector3D(Math.Cos(yaw) * Math.Cos(pitch),
                                         Math.Sin(yaw) * Math.Cos(pitch),
                                         Math.Sin(pitch)
                                         );
            up = new aisVector3D(Math.Cos(yaw) * Math.Cos(pitch + Math.PI / 2),
                                  Math.Sin(yaw) * Math.Cos(pitch + Math.PI / 2),
                                  Math.Sin(pitch + Math.PI / 2));

            center.@set(0, 0, 0);

            look = (center - position).GetNormalized();
            Invalid = true;
        }

        /// <summary>
        ///  задаёт позицию в пространстве: куда и под каким углом смотрит камера
        /// </summary>
        /// <param name="bbox"></param>
        public override void SetView(aisBox bbox)
        {
            float l_fov = fov / aspect;
            if ((float)owner.Width/owner.Height > aspect)
            {
                double w = 2 * near * Math.Tan(fov/aspect * 3.1415926 / 180);
                int l_w = 4 * owner.Width / 3;
                w = w * owner.Height / l_w;
                l_fov = (float)(Math.Atan(w / (2 * near)) * 2 * 180 / 3.1415926);
            }

            double alfa = Math.Sin(l_fov * 0.5 * Math.PI / 180);
            center = bbox.Center;
            double pitch, d_pitch;
            if(bbox.SizeY < 24)
                pitch = 15.0 * Math.PI / 180; 
            else
                if(bbox.SizeY > 200)
                    pitch = 5.0 * Math.PI / 180;
                else
                    pitch = (-(bbox.SizeY - 24) / (200 - 24) * 10 + 15) * Math.PI / 180;

            double yaw = 300.0 * Math.PI / 180;

            look = new aisVector3D(Math.Cos(yaw) * Math.Cos(pitch),
                                    Math.Sin(yaw) * Math.Cos(pitch),
                                    Math.Sin(pitch)
            );

            up = new aisVector3D(Math.Cos(yaw) * Math.Cos(pitch + Math.PI / 2),
                                  Math.Sin(yaw) * Math.Cos(pitch + Math.PI / 2),
                                  Math.Sin(pitch + Math.PI / 2)
            );

            position = center + look;
            look = -look;

            // вектор из центра к углу габаритного бокса
            var p = new aisVector3D(bbox.minX, bbox.minY, bbox.maxZ) - bbox.Center;
            // косинус угла между этим вектором и направлением камеры
            var phi = p.DotProduct(look) / (p.Length * look.Length);
            
            // новый d
            var newAfla = (90 - l_fov * 0.5) * Math.PI / 180;
            double d = (bbox.Radius * Math.Sin(newAfla) / alfa);

            position = center - look * (d);

            Invalid = true;
        }

        /// <summary>
        /// обрабатывает прокрутку колёсика "мышки"
        /// </summary>
        /// <param name="p"></param>
        internal override void wheel(int p)
        {
            // перемещает камеру наблюдателя вперёд или назад по текущему направлению
            var modify = 0.0005;
            position += modify * (center - position).Length * p * look;
            Invalid = true;
        }
    }

    #endregion
}
