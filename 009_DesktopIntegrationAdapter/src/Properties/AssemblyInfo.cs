using System.Runtime.CompilerServices;

// The tests reach the handlers that only the adapter calls (conference, park, presence...).
[assembly: InternalsVisibleTo("DesktopIntegration.Adapter.Tests")]
