using System;
using System.Collections.Generic;
using System.Linq;
using TallaRel;

namespace Ais7Object3dView
{
    /// <summary>
    /// Объекты, отображаемые панелью (3D или 2D)
    /// </summary>
    public class Iais7OpenGlObjects : List<Iais7OpenGlObject>
    {
        /// <summary>
        /// Убирает все объекты заданного типа
        /// </summary>
        public void Remove(Type objectType)
        {
            RemoveAll(item => item != null && item.GetType() == objectType);
        }

        public bool IsObjectExists(Type objectType)
        {
            return this[objectType] != null;
        }

        /// <summary>
        /// Первый объект заданного типа или null
        /// </summary>
        public Iais7OpenGlObject this[Type objectType]
        {
            get { return this.FirstOrDefault(item => item != null && item.GetType() == objectType); }
        }

        /// <summary>
        /// Общий габарит объектов
        /// </summary>
        public aisBox GetObjectSize(ais7PlaneViewSettings settings)
        {
            var box = new aisBox();
            foreach (var item in this.Where(item => item != null))
                box = box.Merge(item.GetObjectSize(settings));
            return box;
        }
    }
}
