/*
 * Serializable video window layouts; Docked, value 0, is the default.
 */
using System;

namespace Framework
{
    [Serializable]
    public enum VideoWindowForm
    {
        Docked,
        Undocked,
        FullScreen
    }
}
