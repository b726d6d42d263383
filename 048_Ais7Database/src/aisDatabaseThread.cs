/*
 * Runs queued threads one at a time on a single worker thread. The worker waits until the
 * ais7Database module has started and finished initializing. It then takes tasks from the queue
 * under a lock, and starts and joins each one before taking the next. When the queue is empty it
 * sleeps for a second, unless doTerminate is set, in which case it exits. AddThread sets
 * doTerminate itself, so a worker drains the current queue and stops, and AddThread starts a new
 * worker when none is alive.
 */
using AisLog;
using AisModuleCore;

using System;
using System.Collections.Generic;
using System.Threading;

namespace Ais7Database
{
    public class aisDatabaseThread : IaisServerModule
    {
        /// <summary>
        /// A thread that has not been started yet, plus a description used only for logging.
        /// </summary>
        private class thData
        {
            public Thread tread;
            public String descr;
        }
        /// <summary>
        /// Read and replaced under the thQueue lock. The worker clears it only when it still refers
        /// to the worker itself.
        /// </summary>
        Thread internalThread;
        Queue<thData> thQueue = new Queue<thData>();
        /// <summary>
        /// Once true, the worker returns the next time it finds the queue empty.
        /// </summary>
        bool doTerminate = false;
        void internalProcedure()
        {
            while (!aisAppCoordinator.Instance.IsModuleStarted<ais7Database>(new aisModuleParams(), false)) Thread.Sleep(100);
            ais7Database db = aisAppCoordinator.Instance.GetModule<ais7Database>();
            while (!db.InitComplete) Thread.Sleep(100);
            while (true)
            {
                thData data = null;
                lock (thQueue)
                {
                    // The dequeue and the exit decision happen under the same lock as AddThread.
                    // Because internalThread is cleared inside that lock, AddThread will start a
                    // fresh worker for any task queued after this one decided to exit.
                    if (thQueue.Count > 0) data = thQueue.Dequeue();
                    else if (doTerminate)
                    {
                        if (internalThread == Thread.CurrentThread) internalThread = null;
                        return;
                    }
                }
                if (data != null)
                {
                    // Entries with a null thread are dequeued and skipped.
                    if (data.tread != null)
                    {
                        aisLogger.Write(String.Format("Модуль для последовательного выполнения операций: запуск задачи \"{0}\"", data.descr));
                        // Joining before the next dequeue keeps tasks strictly in order. A thread
                        // that was already started would make Thread.Start throw.
                        data.tread.Start();
                        data.tread.Join();
                    }
                }
                else Thread.Sleep(1000);
            }
        }
        public void AddThread(Thread th, String descr)
        {
            lock (thQueue)
            {
                thQueue.Enqueue(new thData() { tread = th, descr = descr });
                aisLogger.Write(String.Format("Модуль для последовательного выполнения операций: добавлена задача \"{0}\"", descr));
                // From now on the worker stops once the queue is drained, and a later AddThread
                // restarts it.
                doTerminate = true;
                if ((internalThread == null) || !internalThread.IsAlive)
                {
                    internalThread = new Thread(internalProcedure);
                    internalThread.Start();
                }
            }
        }
        public bool Equals(aisModuleParams mParams)
        {
            return true;
        }
        public Type getWCFInterface()
        {
            return null;
        }
        public aisModuleInitResult Init()
        {
            return aisModuleInitResult.S_OK;
        }

        public void SendMessage(Int32 MessageId, object MessageData)
        {

        }

        public bool Start(aisModuleParams mParams)
        {
            // Until the first AddThread, this worker keeps polling, because doTerminate is still
            // false.
            internalThread = new Thread(internalProcedure);
            internalThread.Start();
            return true;
        }

        public aisStartOrder StartOrder()
        {
            return aisStartOrder.WORK_IN_OVERALLMODE;
        }

        public bool StoreItInCollection()
        {
            return true;
        }

        /// <summary>
        /// Only sets the flag: queued tasks still run, and the running task is not interrupted.
        /// </summary>
        public void Terminate()
        {
            doTerminate = true;
        }

        public void UpdateParams(aisModuleParams mParams)
        {

        }
    }
}
