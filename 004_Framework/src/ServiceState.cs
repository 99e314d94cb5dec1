/*
 * Five service states numbered 0 to 4; initialized is the zero default.
 */
namespace Framework
{
    public enum ServiceState
    {
        initialized,
        enabled,
        disabled,
        unavailable,
        terminated,
    }
}
