using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Interop;

namespace Framework
{
}
