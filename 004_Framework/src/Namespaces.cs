// Namespaces that the Framework files name only in leftover `using` lines; nothing of them is used.
// An empty declaration in this project satisfies those lines.
namespace Galdevia.UCA.CoreBusiness { }
namespace Galdevia.UCA.CoreBusiness.App { }
namespace Galdevia.UCA.Controls { }
namespace Galdevia.UCA.Controls.Notifications { }
namespace Galdevia.UCA.CommonUtilities { }
namespace Galdevia.UCA.Delegates { }
namespace CommonInterface { }
namespace ClientFramework { }
namespace Ionic.Zip { }
