/*
 * Reacts to messages pushed to the client module by choosing an action from the message id. A
 * close request asks the user whether to close now, and a close notice closes after a short pause.
 * Information messages are shown as text, and delayed-close notices are ignored. Every close goes
 * through CloseMainForm, moved onto the main form's thread when called from another thread.
 */
using System.Windows.Forms;

using AisModuleCore;
using AisModuleCoreUI;
using IAis7Connect;
using Ais7Utils;

using System.Threading;

namespace Ais7ClientModuleCallback
{
    public class ais7ClientModuleCallback : aisClientModule
    {
        private delegate void CloseMainFormDelegate();

        /// <summary>
        /// Ids matching no case fall out of the switch with no effect.
        /// </summary>
        public void doMessage(aisMessage4User message)
        {
            switch ((ais7ModuleMessageId)message.MessageId)
            {
                case ais7ModuleMessageId.ClosingClientRequest:

                    if (MessageBoxEx.Show("Администратор системы завершает работу Вашего клиента. Нажмите \"Ok\" для автоматического завершения или \"Отмена\" для самостоятельного завершения работы клиента.", "Сообщение с сервера", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, 30000) == DialogResult.OK)
                    {
                        // BeginInvoke queues the close on the form's own thread and returns
                        // without waiting, since Windows Forms controls must be touched only from
                        // the thread that created them.
                        if (aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
                            aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new CloseMainFormDelegate(CloseMainForm));
                        else
                            CloseMainForm();
                    }
                    else
                    {
                        MessageBox.Show("Пожалуйста не забудьте завершить работу Вашего клиента в ближайшее время.", "Сообщение с сервера", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    break;
                case ais7ModuleMessageId.ClosingClientMessage:

                    // Blocks the calling thread for two seconds before closing.
                    Thread.Sleep(2000);

                    if (aisUICoordinator.Instance.ApplicationForm.InvokeRequired)
                        aisUICoordinator.Instance.ApplicationForm.BeginInvoke(new CloseMainFormDelegate(CloseMainForm));
                    else
                        CloseMainForm();

                    break;
                case ais7ModuleMessageId.Information:

                    MessageBox.Show(message.Message.ToString(), "Сообщение с сервера", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    break;
                case ais7ModuleMessageId.ClosingClientMessageDelayed:

                    // Do nothing

                    break;
            }
        }

        /// <summary>
        /// Callers must run this on the main form's thread.
        /// </summary>
        private void CloseMainForm()
        {
            aisUICoordinator.Instance.ApplicationForm.Close();
        }
    }
}
