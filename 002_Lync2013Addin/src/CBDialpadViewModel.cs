/*
 * Adapts the shared dialpad view model by routing its dialpad actions to a CBDialpadHandler that
 * is built in the constructor and given the same button. InvokeDialpad and ActivateDialpad do
 * nothing once CleanUp has run, because CleanUp cleans up the handler and sets it to null before
 * the base class cleans up.
 */
using System.Windows;
using System.Windows.Controls;
using LyncAddin;

namespace Lync2013Addin
{
    public class CBDialpadViewModel : LyncAddin.CBDialpadViewModel
    {
        private const string LOGTAG = "2013DialpadViewModel: ";

        private CBDialpadHandler dpHandler;

        public CBDialpadViewModel(Framework.IBootstrapper bootstrapper, Button dpButton)
            : base(bootstrapper, dpButton)
        {
            dpHandler = new CBDialpadHandler(bootstrapper, this);
            dpHandler.DpButton = dpButton;
        }

        public override void CleanUp()
        {
            if (dpHandler != null)
                dpHandler.CleanUp();

            dpHandler = null;
            base.CleanUp();
        }

        public override void InvokeDialpad()
        {
            if (dpHandler != null)
            {
                dpHandler.ShowDialpad();
            }
        }

        public override void ActivateDialpad()
        {
            if (dpHandler != null)
            {
                dpHandler.ActivateDialpad();
            }
        }
    }
}
