/*
 * Camera behaviour modes, where STATIC is an alias with FIXED's value.
 */
using System.Drawing.Drawing2D;

using TallaRel;

namespace Ais7Object3dView
{
    public enum ais7CameraBehaviour
    {
      FIXED,
      FULLMOVEMENT,
      MOVEMENT,
      ROTATION,
      STATIC = FIXED
    }
}
