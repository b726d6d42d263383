using System;
using System.Collections.Generic;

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
    }
}
