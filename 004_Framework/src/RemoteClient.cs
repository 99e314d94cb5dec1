/*
 * Remote client kinds numbered 0 to 2; UNDEFINED is the zero default.
 */
namespace Framework
{
    public enum RemoteClient
    {
        UNDEFINED,
        VDI,
        LYNC
    };
}
