/*
 * Progress indicator that routes calls either to a caller-supplied IaisProgressPanel or to the
 * application's shared SplashScreenManager wait form. Start stores the settings and shows the wait
 * form when no panel was given. Inc, SetProgress, SetText and Terminated go to whichever target
 * applies; wait-form updates are skipped when that form is not visible. Stop, also called by
 * Dispose so a using block closes it, ends the panel or closes the visible wait form.
 */
using System;
using AisModuleCore;
using System.Threading;

namespace AisModuleCoreUI
{
    public class aisProgressPanel : IDisposable
    {
        private IaisProgressPanel form;

        private string caption;
        private string text;
        private bool canCancel;
        private int maxValue;

        /// <summary>
        /// Show and stop take this lock, so a Stop from another thread cannot run while the wait
        /// form is being opened and set up.
        /// </summary>
        private readonly object doStopLock = new object();

        private bool doStop = false;

        private aisProgressPanel() { }

        private void showPanel(int delay)
        {
            showForm();
        }

        private void showThread(object delay)
        {
            Thread.Sleep((int)delay);
            this.showForm();
        }

        private void showForm() 
        {
            // The wait form is created on the application form's UI thread; calls from other
            // threads are marshalled there and block until done.
            if (aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
            {
                aisUICoordinator.Instance.ApplicationForm.Invoke(new Action(showForm));
            }
            else
            {
                // No wait form is opened when a panel was supplied, when there is no
                // SplashScreenManager, or when a splash or wait form is already visible.
                if ((form == null) && (aisUICoordinator.Instance.SSManager != null) && (!aisUICoordinator.Instance.SSManager.IsSplashFormVisible))
                {
                    lock (doStopLock)
                    {

                        // Clears a cancel flag left over from an earlier wait form.
                        aisWaitFormInt.WaitFormTerminated = false;
                        aisUICoordinator.Instance.SSManager.SplashFormStartPosition = DevExpress.XtraSplashScreen.SplashFormStartPosition.Manual;
                        // Puts the wait form near the bottom-right corner of the application's
                        // client area, scaled for DPI. For example, at 96 DPI with a 1000x700
                        // client area the offsets become 548 and 131, giving (452, 569) before
                        // conversion to screen coordinates.
                        using (System.Drawing.Graphics g = aisUICoordinator.Instance.ApplicationForm.CreateGraphics())
                            aisUICoordinator.Instance.SSManager.SplashFormLocation = new System.Drawing.Point(aisUICoordinator.Instance.ApplicationForm.ClientSize.Width
                                - aisWindowsUI.ConvertWithScale(549, g),
                                aisUICoordinator.Instance.ApplicationForm.ClientSize.Height - aisWindowsUI.ConvertWithScale(132, g));
                        aisUICoordinator.Instance.SSManager.SplashFormLocation = aisUICoordinator.Instance.ApplicationForm.PointToScreen(aisUICoordinator.Instance.SSManager.SplashFormLocation);

                        aisUICoordinator.Instance.SSManager.ShowWaitForm();
                        aisUICoordinator.Instance.SSManager.SetWaitFormCaption(caption == null ? "Выполнение длительной операции" : caption);
                        aisUICoordinator.Instance.SSManager.SetWaitFormDescription(text == null ? "Ожидайте..." : text);
                        aisUICoordinator.Instance.SSManager.SendCommand(aisWaitFormInt.WaitFormCommand.SetMaxValue, maxValue);
                        if (!canCancel)
                            aisUICoordinator.Instance.SSManager.SendCommand(aisWaitFormInt.WaitFormCommand.HideCancelButton, null);
                    }
                }
            }
        }

        public void Inc(int n = 1)
        {
            if (form != null)
                form.IncProgressBar(n);
            else if ((aisUICoordinator.Instance.SSManager != null) && aisUICoordinator.Instance.SSManager.IsSplashFormVisible)
            {
                aisUICoordinator.Instance.SSManager.SendCommand(aisWaitFormInt.WaitFormCommand.IncProgress, n);
            }

        }

        public void SetProgress(int v)
        {
            if (form != null)
                form.SetProgressBar(v);
            else if ((aisUICoordinator.Instance.SSManager != null) && aisUICoordinator.Instance.SSManager.IsSplashFormVisible)
            {
                aisUICoordinator.Instance.SSManager.SendCommand(aisWaitFormInt.WaitFormCommand.SetProgress, v);
            }
        }

        public bool Terminated {
            get {
                // With a panel, its own state is used; otherwise the static flag of the wait form
                // is used.
                return (form != null) ? form.IsTerminated() : aisWaitFormInt.WaitFormTerminated;
            }
        }

        public void Stop()
        {
            lock (doStopLock)
            {
                doStop = true;
                if (form != null)
                    form.StopProgressBar();
                else
                {
                    if ((aisUICoordinator.Instance.SSManager != null) && (aisUICoordinator.Instance.SSManager.IsSplashFormVisible))
                        aisUICoordinator.Instance.SSManager.CloseWaitForm();
                }
            }
        }


        public void Dispose()
        {
            Stop();
        }

        public static aisProgressPanel StartWait(string fText = null)
        {
            // Cannot be cancelled and has no total (-1), so progress is shown as a raw count.
            return Start(null, fText, false, -1, 3000);
        }

        public static aisProgressPanel Start(string caption, string text, bool canCancel, int maxValue = -1, int delay = 0)
        {
            return Start(null, caption, text, canCancel, maxValue, delay);
        }

        public static aisProgressPanel Start(IaisProgressPanel form, string caption, string text, bool canCancel, int maxValue = -1, int delay = 0)
        {
            
            aisProgressPanel ppanel = new aisProgressPanel { form = form, caption = caption, text = text, canCancel = canCancel, maxValue = maxValue };

            ppanel.showPanel(delay);

            return ppanel;
        }

        public void SetText(string newCaption)
        {
            caption = newCaption;
            // With a supplied panel only the stored caption changes; the panel's display is not
            // updated here.
            if (form == null)
            {
                aisUICoordinator.Instance.SSManager?.SetWaitFormCaption(newCaption == null ? "Выполнение длительной операции" : newCaption);
            }
        }
    }
}
