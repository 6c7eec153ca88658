/*
 * Registers an intercepting provider for the required-permissions help link property in the
 * project file. All of its behavior comes from its base class, and unlike the other providers here
 * it carries no capability restriction.
 */
namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers.AndroidManifestPage
{
    using Microsoft.VisualStudio.ProjectSystem.Properties;

    using static Xamarin.VisualStudio.Android.DotNetProperties.Constants;

    [ExportInterceptingPropertyValueProvider(PropertyNames.AndroidManifestRequiredPermissionsHelpLink, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
    internal sealed class RequiredPermissionsHelpLinkValueProvider : Xamarin.VisualStudio.DotNetProperties.Providers.NoOpInterceptingPropertyValueProvider
    {
    }
}
