using System;
using System.Collections.Generic;
using System.Threading;

namespace Windows10Privacy
{
    /// <summary>
    /// Tracks started threads so that exit can wait for them. The list, lock and flag are static,
    /// so all instances share one pool, but each instance starts its own watcher thread.
    /// </summary>
    public class CThreadPool
    {
        private static List<Thread> threadPool = new List<Thread>();
        private static readonly object threadlock = new object();

        /// <summary>
        /// Once the threadpool is disposed no more threads can be added
        /// </summary>
        private static bool disposed = false;

        /// <summary>
        /// Adds a thread to the ThreadPool and starts it
        /// </summary>
        /// <returns>false once the ThreadPool is disposed; the thread is then not started</returns>
        /// <param name="t">Thread to add</param>
        public bool addThreadAndStart(Thread t)
        {
            lock (threadlock)
            {
                // Once waitForAllThreadsDone has run, a thread is neither added nor started, and
                // the caller gets false.
                if (!disposed)
                {
                    threadPool.Add(t);
                    t.Start();
                    return true;
                }
            }

            return false;
        }

        public bool threadsFinished()
        {
            lock (threadlock)
            {
                for (int i = 0; i < threadPool.Count; i++)
                {
                    if (threadPool[i].IsAlive)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Once all threads within the ThreadPool are stopped your application may exit
        /// </summary>
        public void waitForAllThreadsDone()
        {
            lock (threadlock)
            {
                // Set under the lock before waiting, so no thread can be added during the wait.
                // This also ends the watcher loop.
                disposed = true;
                bool allStopped = true;
                // Joins one live thread at a time and rescans from the start, until a full pass
                // finds none alive.
                do
                {
                    allStopped = true;
                    for (int i = 0; i < threadPool.Count; i++)
                    {
                        if (threadPool[i].IsAlive)
                        {
                            allStopped = false;
                            threadPool[i].Join();
                            break;
                        }
                    }
                } while (!allStopped);

            }
        }

        /// <summary>
        /// Watches the given ThreadPool.
        /// Watches every 100ms
        /// Removes stopped threads from the ThreadPool
        /// </summary>
        private void startWatching()
        {

            // This is a foreground thread, so it keeps running until disposed is set.
            Thread w = new Thread(new ThreadStart(() =>
            {
                try
                {
                    //Watch the ThreadPool as long as it is not disposed
                    while (!disposed)
                    {
                        lock (threadlock)
                        {
                            // At most one dead thread is removed per 100 ms pass. The break avoids
                            // reading past indexes that RemoveAt has shifted.
                            for (int i = 0; i < threadPool.Count; i++)
                            {
                                if (!threadPool[i].IsAlive)
                                {
                                    threadPool.RemoveAt(i);
                                    break;
                                }
                            }

                        }
                        Thread.Sleep(100);
                    }
                }
                catch (Exception)
                {
                }
            }));

            w.Start();
        }

        public CThreadPool()
        {
            this.startWatching();
        }
    }
}
