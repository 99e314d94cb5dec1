// The namespaces of the old Microsoft.Practices ServiceLocation and Unity packages, which the files still name in their
// `using` lines. Their types now come from CommonServiceLocator 2.0.5 and Unity 5.11.10 through global usings.
namespace Microsoft.Practices.ServiceLocation { }
namespace Microsoft.Practices.Unity { }
