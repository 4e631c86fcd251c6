/*
 * Checks whether msDuration milliseconds have passed since a TickCount value; a negative elapsed
 * time also counts as over.
 */
using System;

namespace CydaTra
{
    public class Common
    {
        public static bool IsTimeOver(int lastTicks, double msDuration)
        {
            int currTicks = Environment.TickCount - lastTicks;

            return currTicks > msDuration || currTicks < 0;
        }
    }
}
