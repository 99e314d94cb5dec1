using System.Runtime.CompilerServices;

// TemplateOperations is internal; its tests read it directly.
[assembly: InternalsVisibleTo("Galdevia.UCA.ExchangeWebServices.Tests")]
