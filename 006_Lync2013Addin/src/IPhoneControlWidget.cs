/*
 * Declares Enabled and SetActive, each taking a bool, for phone widgets.
 */
using System.Windows.Controls;

namespace Lync2013Addin
{
    public interface IPhoneControlWidget
    {
        void Enabled(bool act);
        void SetActive(bool act);
    }
}
