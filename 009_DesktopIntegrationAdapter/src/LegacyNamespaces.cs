// Namespaces that the files name in leftover usings only; nothing from them is used.
namespace Galdevia.CSTA { }
namespace Galdevia.ClientAdapter.NativePhone { }
namespace Galdevia.UCA.Logger { }
namespace Galdevia.UCA.uca_autoGenWrapper.UID { }
namespace Galdevia.CMAPI { }
namespace Brirera { }
namespace DesktopIntegration.Event { }
namespace DesktopIntegration.Core.Enum { }
namespace DesktopIntegration.CommunicationSStatus.SystemStatus { }
namespace DesktopIntegration.CommunicationDeviceStatus { }
namespace DesktopIntegration.BusinessProxy { }
namespace DesktopIntegration.AvDist { }
namespace DesktopIntegration.Adapter.Model { }
namespace DesktopIntegration.Adapter.Acm { }
