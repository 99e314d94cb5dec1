/*
 * Two shutdown choices with explicit values: EXIT is 0 and RESTART is 1.
 */
namespace Framework
{
    public enum LyncShutDownMode
    {
        EXIT = 0,
        RESTART = 1
    }
}
