/*
 * Registers an intercepting provider for the SupportedEncodingsDescription project-file property
 * whose behaviour comes entirely from NoOpInterceptingPropertyValueProvider.
 */
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.DotNetProperties.Providers;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	[ExportInterceptingPropertyValueProvider(PropertyName, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	internal sealed class CodesetsDescriptionValueProvider : NoOpInterceptingPropertyValueProvider
	{
		private const string PropertyName = "SupportedEncodingsDescription";
	}
}
