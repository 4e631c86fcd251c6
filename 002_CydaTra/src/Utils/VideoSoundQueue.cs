/*
 * Specializes the frame queue for FrameInfo items by trimming its head so the queue starts at its
 * last independent frame. Everything before that frame is dropped, and the method reports whether
 * anything was removed.
 */
using System.Linq;
using CydaTra.BrirarelManagerFiles;

namespace CydaTra.Utils
{
    public class VideoSoundQueue : FrameQueue<FrameInfo>
    {
        private int CountIndependentFrames()
        {
            return Queue.Count(fi => fi.IsIndependentFrame());
        }

        protected override bool ShrinkQueue()
        {
            bool res = false;
            var itemsCount = CountIndependentFrames();
            // With zero or one independent frame, nothing is removed. For example, D1 I1 D2 I2 D3
            // drops D1, I1 and D2 and leaves I2 D3.
            var enoughFramesInQueue = itemsCount > 1;
            while (enoughFramesInQueue)
            {
                FrameInfo fi = Queue.Peek();
                if (!fi.IsIndependentFrame())
                {
                    Queue.Dequeue();
                    res = true;
                }
                else
                {
                    itemsCount = itemsCount - 1;
                    // The count reaches zero only at the last independent frame, which stops the
                    // loop before that frame is dequeued, so the queue never empties here.
                    if (itemsCount < 1)
                    {
                        enoughFramesInQueue = false;
                    }
                    else
                    {
                        Queue.Dequeue();
                        res = true;
                    }
                }
            }
            return res;
        }
    }
}
