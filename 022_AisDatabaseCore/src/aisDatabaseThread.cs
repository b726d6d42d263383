/*
 * Runs queued Thread objects one at a time, in the order they were added, on one worker thread.
 * Before taking any work, the worker waits until the aisDatabase module has started and
 * InitComplete is set. AddThread enqueues and starts a new worker whenever none is alive. The
 * worker starts and joins each queued thread before taking the next, and sleeps one second when
 * the queue is empty. doTerminate lets the worker exit once the queue drains. AddThread sets it,
 * so that worker stops after emptying the queue, while a worker launched by Start keeps polling
 * until Terminate or AddThread sets the flag. The remaining module members return fixed answers.
 */
using AisIssoEnum;
using AisLog;
using AisModuleCore;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace AisDatabaseCore
{
    public class aisDatabaseThread : IaisServerModule
    {
        private class thData
        {
            public Thread tread;
            public string descr;
        }
        
        Queue<thData> thQueue = new Queue<thData>();
        Thread internalThread;
        bool doTerminate = false;
          
        private void internalProcedure()
        {
            while (!aisAppCoordinator.Instance.IsModuleStarted<aisDatabase>(new aisModuleParams(), false))
                Thread.Sleep(100);

            aisDatabase db = aisAppCoordinator.Instance.GetModule<aisDatabase>(new aisModuleParams(), true, true);
            while (!db.InitComplete)
                Thread.Sleep(100);

            while (true)
            {
                thData thSrc = null;
                lock (thQueue)
                {
                    if (thQueue.Count > 0)
                        thSrc = thQueue.Dequeue();
                    else if (doTerminate)
                    {
                        // Clears the field only if it still refers to this worker. Because the
                        // exit decision is taken under the same lock as AddThread, any later
                        // AddThread sees no live worker and starts a fresh one.
                        if (internalThread == Thread.CurrentThread)
                            internalThread = null;
                        break;
                    }
                }
                if (thSrc != null)
                {
                    // Null entries are dequeued and skipped.
                    if (thSrc.tread != null)
                    {
                        aisLogger.Write($"Модуль для последовательного выполнения операций: запуск задачи \"{thSrc.descr}\"");
                        // Start followed by Join keeps tasks sequential; a queued thread must not
                        // already be started, or Start throws ThreadStateException.
                        thSrc.tread.Start();
                        thSrc.tread.Join();
                    }
                }
                else
                    Thread.Sleep(1000);
            }                
        }

        /// <summary>
        /// Returns the worker that will run the task, so a caller can Join it to wait until the
        /// queue, including later additions, is drained.
        /// </summary>
        public Thread AddThread(Thread th, string descr)
        {
            Thread result;
            lock (thQueue)
            {
                thQueue.Enqueue(new thData { tread = th, descr = descr });
                aisLogger.Write($"Модуль для последовательного выполнения операций: добавлена задача \"{descr}\"");
                doTerminate = true;

                if (internalThread == null || !internalThread.IsAlive)
                {
                    internalThread = new Thread(internalProcedure);
                    internalThread.Start();
                }
                result = internalThread;
            }

            return result;
        }
            
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }

        public System.Type getWCFInterface()
        {
            return null;
        }

        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.Success;
        }

        public void SendMessage(int MessageId, object MessageData)
        {

        }

        public bool Start(aisModuleParams mParams)
        {
            internalThread = new Thread(internalProcedure);
            internalThread.Start();
            return true;
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.Custom;
        }

        public bool StoreItInCollection()
        {
            return true;
        }

        public void Terminate()
        {
            doTerminate = true;
        }

        public void UpdateParams(aisModuleParams mParams)
        {

        }
    }
}
