/*
 * Contract for a control that hands back its WPF element when shown and can be hidden again.
 */
using System.Windows;

namespace Framework
{
    public interface IDelayControl
    {
        UIElement ShowControl();
        void HideControl();
    }
}
