// Namespaces that the window and control files name only in leftover `using` lines; nothing of them is used.
// (An empty namespace of another assembly does not reach this one, so they are declared here.)
namespace NativeAPI { }
namespace LyncAddin.Properties { }
namespace Galdevia.UCA.PresenceNotificationService.Contract.LocalizationTypes { }
