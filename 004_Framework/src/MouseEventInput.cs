/*
 * Three mouse states numbered 0 to 2, with Idle as the default.
 */
namespace Framework
{
    public enum MouseEventInput
    {
        Idle,
        MouseOver,
        MousePressed
    }
}
