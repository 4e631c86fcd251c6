/*
 * Thread-safe frame queue that drops its oldest items when it grows too large. A ManualResetEvent
 * is set by Enqueue and reset when Dequeue empties the queue or Clear runs, so a consumer can wait
 * on GetWaitHandle and then drain.
 */
using System.Collections.Generic;
using System.Threading;

namespace CydaTra.Utils
{
	public class FrameQueue<T>
	{
        protected readonly Queue<T> Queue = new Queue<T>();
        private readonly ManualResetEvent _wh = new ManualResetEvent(false);
        protected const int MaxItemsNumber = 10;

	    public WaitHandle GetWaitHandle()
	    {
	        return _wh;
	    }

        public void Enqueue(T frame)
        {
            lock (Queue)
            {
                // Trimming happens before the add, so the queue can reach 11 items: with 11
                // queued, one is dropped to 10, then the new frame makes 11.
                ShrinkQueue();
                Queue.Enqueue(frame);
                _wh.Set();
            }
        }

        public T Dequeue()
	    {
	        lock (Queue)
	        {
	            // An empty queue yields default(T), which is null for reference types.
	            T frame = default(T);

	            if (Queue.Count > 0)
	            {
	                frame = Queue.Dequeue();
	            }
	            if (Queue.Count == 0)
	            {
	                _wh.Reset();
	            }

	            return frame;
	        }
	    }

        /// <summary>
        /// Drops from the head down to MaxItemsNumber and reports whether anything was dropped;
        /// derived classes may change this.
        /// </summary>
        protected virtual bool ShrinkQueue()
        {
            var result = false;
            while (Queue.Count > MaxItemsNumber)
            {
                Queue.Dequeue();
                result = true;
            }
            return result;
        }

        public int Count 
        {
            get { return Queue.Count; }
        }

        public void Clear()
        {
            lock (Queue)
            {
                Queue.Clear();
                _wh.Reset();
            }
        }
	}
}
