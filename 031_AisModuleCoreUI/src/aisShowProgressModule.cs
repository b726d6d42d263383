using System;
using AisModuleCore;

namespace AisModuleCoreUI
{
    /// <summary>
    /// Модуль отображения состояния процесса для модулей, не знающих о UI: панель ожидания главного окна
    /// </summary>
    public class aisShowProgressModule : aisModule, IaisShowProgressModule
    {
        public IDisposable StartWait(string fText = null) => aisProgressPanel.StartWait(fText);

        public IDisposable Start(string caption, string text, bool canCancel, int maxValue = -1, int delay = 0) =>
            aisProgressPanel.Start(caption, text, canCancel, maxValue, delay);
    }
}
