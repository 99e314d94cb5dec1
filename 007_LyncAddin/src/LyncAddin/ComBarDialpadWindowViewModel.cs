/*
 * Dialpad view model whose call actions do nothing until a subclass overrides them, and whose
 * close request is passed to subscribers as an event.
 */
namespace LyncAddin
{
    public class ComBarDialpadWindowViewModel
    {
        private const string LOGTAG = "ComBarDialpadViewModel: ";

        public delegate void DpCloseEventHandler(object sender);
        public event DpCloseEventHandler CloseEventHandler;

        public virtual void MakeCall() { }

        public virtual void MakeVideoCall() { }

        public virtual void RedialCall() { }

        public virtual void CloseDialpad()
        {
            // Without this check, closing with no subscribers would throw a
            // NullReferenceException.
            if (CloseEventHandler != null)
            {
                CloseEventHandler(this);
            }
        }
    }
}
