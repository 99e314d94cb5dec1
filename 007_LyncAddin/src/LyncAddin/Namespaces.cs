// Namespaces that 007's files name only in leftover `using` lines; nothing of them is used.
// An empty declaration here satisfies those lines.
namespace LyncAddin.Contacts { }
namespace LyncAddin.Collaboration { }
namespace LyncAddin.CallHistoryTracker { }
namespace LyncAddin.Common.Notification { }
namespace LyncAddin.Resources.DllImport { }
namespace Framework.SDK { }
namespace Framework.DependencyInjection { }
namespace OneXSip { }
namespace OneXAddinUtils { }
namespace LyncEventsListener { }
namespace LyncClientAutomation { }
