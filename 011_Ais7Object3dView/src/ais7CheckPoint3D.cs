/*
 * Точка проверки в 3D- и 2D-виде: общая основа объектов, которыми AisPcUI рисует точки проверки
 * (поверхность влияния, сечение); хранит точку и называется по ней.
 */
namespace Ais7Object3dView
{
    public abstract class ais7CheckPoint3D : ais7IssoObject3D
    {
        /// <summary> Точка проверки (TorvoTra.CheckPoint.ais7CheckPoint) </summary>
        public object CheckPoint { get; protected set; }

        protected ais7CheckPoint3D(object checkPoint) : base(-1, 0)
        {
            CheckPoint = checkPoint;
        }

        public override string ObjectName() { return CheckPoint == null ? "" : CheckPoint.ToString(); }
    }
}
