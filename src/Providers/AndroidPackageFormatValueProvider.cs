/*
 * Intercepts writes of the package format property. Choosing the bundle format also sets two
 * related build settings before the format itself is stored.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;

using static Xamarin.VisualStudio.Android.DotNetProperties.Constants;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
    [ExportInterceptingPropertyValueProvider(PropertyNames.AndroidPackageFormat, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal sealed class AndroidPackageFormatValueProvider : InterceptingPropertyValueProviderBase
    {

        #pragma warning disable RS0030 // Do not used banned APIs
        public override async Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
        #pragma warning restore RS0030 // Do not used banned APIs

        {
            // The match is exact and case-sensitive. "AAB" or any other format sets nothing, and
            // the two settings written earlier are not reverted when the format is switched away.
            if (unevaluatedPropertyValue == AndroidPackageFormatEnumGenerator.Options.Aab)
            {
                await defaultProperties.SetPropertyValueAsync(PropertyNames.AndroidUseAapt2, bool.TrueString, dimensionalConditions).ConfigureAwait(true);
                await defaultProperties.SetPropertyValueAsync(PropertyNames.AndroidCreatePackagePerAbi, bool.FalseString, dimensionalConditions).ConfigureAwait(true);
            }

            // Returning the value unchanged lets the platform write the format property itself,
            // after the related settings above.
            return unevaluatedPropertyValue;
        }
    }
}
