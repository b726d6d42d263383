/*
 * Decides whether a settings editor entry may be shown; OUDXController allows it only when the
 * application's start arguments contain "OYDX".
 */
using AisModuleCore;
using System.Linq;

namespace Ais7UserConfig
{
    public abstract class DisplayController
    {
        public abstract bool CanShow();
    }

    public class OUDXController:DisplayController
    {
        public override bool CanShow()
        {
            return aisAppCoordinator.Instance.AppArgs != null &&
                   aisAppCoordinator.Instance.AppArgs.Contains("OYDX");
        }
    }
}
