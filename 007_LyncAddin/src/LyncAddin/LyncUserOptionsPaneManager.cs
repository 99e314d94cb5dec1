/*
 * Sets up the Lync options pane on Enable: it creates a new pane, attaches a native window monitor
 * from the automation factory, and then runs the base Enable. ContactCardClosed also uses that
 * pane, so it needs Enable to have run first.
 */
using LyncAutomation;

namespace LyncAddin 
{
    public class LyncUserOptionsPaneManager : Framework.UserOptionsPaneManager
    {
        public LyncUserOptionsPaneManager(Framework.IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;            
        }

        public override bool Enable()
        {
            optionSettingPane = new LyncUserOptionsPane(myBootstrapper);
            setNativeWindowMonitor();            
            return base.Enable();
        }

        public virtual void setNativeWindowMonitor()
        {
            optionSettingPane.SetNativeWindowMonitor(AutomationFactory.GetNativeWindowMonitor(optionSettingPane, myBootstrapper));
        }

        public virtual void ContactCardClosed()
        {
            optionSettingPane.ContactCardClosed();
        }

        public bool IsContactButtonActive()
        {
            // Casts the stored bootstrapper to LyncBootstrapper, so an InvalidCastException is
            // thrown if any other bootstrapper type was passed in.
            return ((LyncBootstrapper)myBootstrapper).ContactButtonHandler.IsActive;
        }
    }
}
