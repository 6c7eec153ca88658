/*
 * Backs the AndroidManifestApplicationPackageName project property on Android CPS projects with
 * the package name stored in the app manifest. Reads and writes go through the manifest object
 * that the base class loads once and caches. A second class registers
 * AndroidManifestRequiredPermissionsDescription against NoOpInterceptingPropertyValueProvider and
 * adds nothing of its own.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.Android.Services;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	using VisualStudio.DotNetProperties.Providers;

	[ExportInterceptingPropertyValueProvider(Constants.PropertyNames.AndroidManifestApplicationPackageName, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo(ProjectCapability.AndroidCPS)]
	internal sealed class ApplicationPackageNameValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationPackageNameValueProvider([Import("Microsoft.VisualStudio.ProjectSystem.Sources")]IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base(projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				// The text is stored as given, with no parsing. Unlike the SDK version providers,
				// an empty or malformed name does not throw here.
				androidManifest.PackageName = unevaluatedPropertyValue;
				androidManifest.Save();
			}

			// Null keeps the value out of the project file and leaves the manifest as its only
			// store.
			return null;
		}

		/// <summary>
		/// Both getters ignore the value passed in from the project file and return what the
		/// manifest holds, so the evaluated and unevaluated views report the same source.
		/// </summary>
		public override async Task<string> OnGetUnevaluatedPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetApplicationPackageNameAsync().ConfigureAwait(true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync(string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetApplicationPackageNameAsync().ConfigureAwait(true);
		}

		private async Task<string> GetApplicationPackageNameAsync()
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				return androidManifest.PackageName;
			}

			// Empty when the base class found no manifest file or has no manifest service to load
			// one.
			return string.Empty;
		}
	}

	[ExportInterceptingPropertyValueProvider(PropertyName, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	internal sealed class RequiredPermissionsDescriptionValueProvider : NoOpInterceptingPropertyValueProvider
	{
		private const string PropertyName = "AndroidManifestRequiredPermissionsDescription";
	}
}
