using System.Windows.Controls;
using System.Windows;

namespace Lync2013Addin
{
}
