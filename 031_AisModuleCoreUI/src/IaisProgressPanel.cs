/*
 * Contract for a progress display that callers show with a caption, set or step, stop, and poll
 * for termination.
 */
namespace AisModuleCoreUI
{
    public interface IaisProgressPanel
    {
        void ShowProgressBar(string caption, string text, bool canCancel, int maxValue = -1);
        void StopProgressBar();
        void SetProgressBar(int value);
        void IncProgressBar(int step = 1);
        bool IsTerminated();
    }
}
