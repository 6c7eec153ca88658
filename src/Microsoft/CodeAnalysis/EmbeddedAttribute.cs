#if !MicrosoftCodeAnalysisEmbeddedAttributeExists
namespace Microsoft.CodeAnalysis
{
    using System;

    /// <summary>
    /// This synthesized attribute is applied to any declaration requiring embedded attributes.
    /// </summary>
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
#endif
