/*
 * Hands MAPI messages from a producer to an uploading worker across threads. Enqueue adds under a
 * lock and signals an auto-reset event. Dequeue takes an item under the same lock or waits on the
 * event. It returns false when the queue is empty after adding has finished or the queue is
 * disposed, or when a wait times out.
 */
using Aspose.Email.Mapi;
using System;
using System.Collections.Generic;
using System.Threading;

namespace PstToOffice365Implementation
{
    public class CMapiQueue
    {
        // create queue for emails to be upload
        private volatile bool m_IsDispose = false;
        private volatile bool m_IsCompleteAdding = false;
        object m_lockforMapi = new object();

        AutoResetEvent m_AutoResetEvent = new AutoResetEvent(false);
        Queue<MapiMessage> m_MapiMessageQueue = new Queue<MapiMessage>();
        public void EnqueueMessage(MapiMessage mapiMessage)
        {
            try
            {
                // Messages that arrive after completion or disposal are dropped without notice.
                if (m_IsDispose || m_IsCompleteAdding)
                    return;

                lock (m_lockforMapi)
                {
                    m_MapiMessageQueue.Enqueue(mapiMessage);
                }

                // Signalled outside the lock. One waiting consumer wakes and checks the queue
                // again; if no consumer is waiting, the event stays set for the next wait.
                m_AutoResetEvent.Set();
            }
            catch (Exception _Exception)
            {
                var strMsg = _Exception.Message;
            }
        }
        //timeoutMs set to -1 infinite wait, until it has an item in the queue
        public bool DequeueMessage(out MapiMessage mapiMessage, int timeoutMs = -1)
        {
            mapiMessage = null;
            try
            {
                while (true)
                {
                    try
                    {
                        lock (m_lockforMapi)
                        {
                            // Items still queued are handed out even after completion, so the
                            // worker drains the queue before it sees false.
                            if (m_MapiMessageQueue.Count > 0)
                            {
                                mapiMessage = m_MapiMessageQueue.Dequeue();
                                return true;
                            }
                            else
                            {
                                if (m_IsCompleteAdding || m_IsDispose)
                                    return false;
                            }
                        }
                        // With the default of -1 this waits without limit; a positive timeout
                        // returns false when no signal comes in time. An exception here, such as
                        // waiting on a disposed event, is caught and the loop goes round again,
                        // where the flags now end it.
                        if (!m_AutoResetEvent.WaitOne(timeoutMs))
                            return false;
                    }
                    catch (Exception _Exception)
                    {
                        string strMsg = _Exception.Message;
                    }
                }
            }
            catch (Exception _Exception)
            {
                string strMsg = _Exception.Message;
            }
            return false;
        }
        public void SetCompleteAdding()
        {
            try
            {
                m_IsCompleteAdding = true;
                m_AutoResetEvent.Set();
                // Completion also disposes the queue, so after this call the event is gone and
                // consumers depend on the flags checked under the lock.
                this.Dispose();
            }
            catch (Exception _Exception)
            {
                string strMsg = _Exception.Message;
            }
        }
        public void Dispose()
        {
            try
            {

                m_IsDispose = true;
                m_AutoResetEvent.Set();
                m_AutoResetEvent.Dispose();
            }
            catch (Exception _Exception)
            {
                string strMsg = _Exception.Message;
            }
        }
    }
}
