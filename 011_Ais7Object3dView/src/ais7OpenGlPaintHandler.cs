/*
 * Signature for handlers of an OpenGL paint event, receiving the sender and the paint arguments.
 */
using System.Windows.Forms;

using TallaRel;

namespace Ais7Object3dView
{
    public delegate void ais7OpenGlPaintHandler(object sender, ais7OpenGlPaintArgs e);
}
