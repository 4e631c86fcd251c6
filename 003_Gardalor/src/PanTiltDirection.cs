/*
 * Combinable direction flags: Diagonal is the four corner bits (16+32+64+128 = 240), and Any is
 * all eight bits (255).
 */
using System;

namespace Gardalor
{
   [Flags]
    public enum PanTiltDirection
    {
        None = 0, 
        Any = 255, 
        Left = 1, 
        Top = 2, 
        Right = 4, 
        Bottom = 8, 
        LeftTop = 16, 
        RightTop = 32, 
        RightBottom = 64, 
        LeftBottom = 128, 
        Diagonal = LeftTop | RightTop | RightBottom | LeftBottom, 
    }
}
