/*
 * Supplies the options setting pane with a LyncNativeMainWindowMonitor and forwards
 * contact-card-closed notifications to that pane.
 */
using Framework;

namespace Lync2013Addin{
    public class LyncUserOptionsPaneManager : LyncAddin.LyncUserOptionsPaneManager{

        public LyncUserOptionsPaneManager(IBootstrapper myBootstrapper) : base(myBootstrapper){
        }

        public override void setNativeWindowMonitor(){
            this.optionSettingPane.SetNativeWindowMonitor(new LyncNativeMainWindowMonitor(this.optionSettingPane, this.myBootstrapper));
        }

        public override void ContactCardClosed(){
            this.optionSettingPane.ContactCardClosed();
        }
    }
}
