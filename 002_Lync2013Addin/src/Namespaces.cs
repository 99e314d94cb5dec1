// Namespaces that 002's and 006's files name only in leftover `using` lines; nothing of them is used.
// An empty declaration here satisfies those lines.

// The dial pad panel stands in its own namespace (ComBarDialpadWindow.xaml names it); CBDialpadHandler names it from Lync2013Addin.
global using DialpadPanel = LyncCommunicatorAddin.DialpadPanel.DialpadPanel;

// The contact card position (ContactButtonHandler) is the one that 008's LyncContactCard takes.
global using Win32Point = LyncAutomation.LyncContactCard.Win32Point;

// LyncBootstrapper names the native API (a static class of LyncAddin) without importing LyncAddin.
global using NativeAPI = LyncAddin.NativeAPI;

namespace Microsoft.Lync.Model.Device { }
namespace Galdevia.UCA.PresenceNotificationService.Server.SubscribeNotify { }
namespace Gme.Video { }
namespace Galdevia.Common { }
namespace Galdevia.IPT.Video { }
namespace Galdevia.Communicator.MessageBindings { }
namespace Galdevia.Communicator.WindowsSystem { }
namespace Galdevia.UCA.Communicator { }
namespace Galdevia.UCA.CallControl.LyncAddInBase { }
namespace PhoneBook { }
namespace OneXSip.Dialogs.RedirectDialogBox { }
namespace OneXSip.Dialogs.SIPP911 { }
namespace Framework.Widgets { }
namespace Framework.Contracts { }
namespace LyncAddinBase { }
namespace LyncAddinControls { }
namespace LyncAddin.UserControls { }
namespace LyncAddin.LyncContactCard { }
namespace LyncCommunicatorAddin.CommunicatorBarDialpad { }
