/*
 * Resize kinds numbered 0 through 4, marked with the Flags attribute.
 */
using System;

namespace Framework
{
    [Flags]
    public enum ResizeType
    {
        Width = 0,
        WidthLeft = 1,
        Height = 2,
        HeightTop = 3,
        Grip = 4
    }
}
