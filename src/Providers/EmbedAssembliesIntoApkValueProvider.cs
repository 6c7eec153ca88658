/*
 * Stores the embed-assemblies checkbox inverted. Both the write and the unevaluated read flip True
 * and False, so the page shows the opposite of the project value. A round trip therefore returns
 * what the user chose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;

using static Xamarin.VisualStudio.Android.DotNetProperties.Constants;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
    [ExportInterceptingPropertyValueProvider(PropertyNames.EmbedAssembliesIntoApk, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal sealed class EmbedAssembliesIntoApkValueProvider : InterceptingPropertyValueProviderBase
    {
        public override Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
        {
            // Only "true", in any case, maps to False; every other input, including "false" or
            // empty, maps to True.
            if (unevaluatedPropertyValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(bool.FalseString);
            }
            return Task.FromResult(bool.TrueString);
        }

        #pragma warning disable RS0030 // Do not used banned APIs
        public override Task<string> OnGetUnevaluatedPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
        #pragma warning restore RS0030 // Do not used banned APIs
        {
            // The read uses the same mapping: a stored False shows as True, so a checkbox set to
            // True is written as False and read back as True.
            if (unevaluatedPropertyValue.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                return Task.FromResult(bool.FalseString);
            }
            return Task.FromResult(bool.TrueString);
        }
    }
}
