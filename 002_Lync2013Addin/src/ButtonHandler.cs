using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using Framework;
using Microsoft.Lync.Controls;
using System.Windows;
using Microsoft.Practices.Unity;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
}
