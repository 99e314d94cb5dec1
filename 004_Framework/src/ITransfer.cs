/*
 * Lets an object be told of a disconnected conversation and be cleaned up.
 */
using Galdevia.UCA.Delegates;
namespace Framework
{
    public interface ITransfer
    {
        void callDisconnected(IConversation disconnectedConversation);
        void CleanUp();
    }
}
