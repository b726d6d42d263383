using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using TallaRel;
using AisModuleCore;

using AisLog;
using Ais7UI;


namespace Ais7Object3dView
{
    /// <summary>
    /// Object3d View object
    /// </summary>
    public interface Iais7OpenGlObject
    {
        aisBox GetObjectSize(ais7PlaneViewSettings settings);

        void Draw3D(aisVector3D location, ais7OpenGlViewSettings settings);
        void Draw2D(aisVector2D location, ais7PlaneViewSettings settings);

        bool IsVisible();
        string ObjectName();

        Iais7OpenGlObject[] SubObjects(ais7SubObjectType type);

        Padding Margins2D(Graphics gr);

        void AllocateResources();
        void DeAllocateResources();
    }

    public enum ais7SubObjectType { SubObject2D, SubObject3D }
}
