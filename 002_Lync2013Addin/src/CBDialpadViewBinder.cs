/*
 * Gives the shared dialpad view binder this add-in's own image converter, set at construction, and
 * its own view model, built when the base asks for one.
 */
using System.Windows.Controls;
using Framework;

namespace Lync2013Addin
{
    public class CBDialpadViewBinder : LyncAddin.CBDialpadViewBinder
    {
        public CBDialpadViewBinder(IBootstrapper bootstrapper, Button button)
            : base(bootstrapper, button)
        {
            this.ImageConverter = new CBDialpadImageConverter(bootstrapper);
        }


        protected override void CreateViewModel(IBootstrapper bootstrapper)
        {
            this.ViewModel = new CBDialpadViewModel(bootstrapper, this.DpButton);
        }
    }
}
