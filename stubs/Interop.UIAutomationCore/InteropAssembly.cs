// Stand-in for Interop.UIAutomationCore.dll (the tlbimp interop assembly of Windows' UIAutomationCore.dll, type library
// UIAutomationClient). The declarations are 007's COMInterop.cs; here they are the interop assembly's own types.
using System;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("UIAutomationClient")]
[assembly: Guid("944de083-8fb8-45cf-bcb7-c477acb2f897")]

namespace interop.UIAutomationCore
{
    /// <summary>
    /// COMInterop.cs marks its types [TypeIdentifier], as a compiler embeds them in an assembly that uses them. In the
    /// interop assembly itself they are not embedded copies: this attribute, found first in the namespace, takes the name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Delegate)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        /// <summary>
        /// The scope and identifier are ignored here, unlike .NET's TypeIdentifierAttribute, which
        /// keeps them as Scope and Identifier.
        /// </summary>
        public TypeIdentifierAttribute(string scope, string identifier)
        {
        }
    }
}
