/*
 * Builds WPF element lists, either for one contact with a menu template or for a set of bridge
 * lines.
 */
using System.Collections.Generic;
using Framework;
using System.Windows;
using System.Windows.Controls;

namespace LyncAddin
{
    public interface IContactCardHandler
    {
        List<FrameworkElement> BuildContactList(IContact con, ControlTemplate menuTemplate);        
        List<FrameworkElement> BuildBridgeContactList(List<Line> bridgeLineSet);
    }    
}
