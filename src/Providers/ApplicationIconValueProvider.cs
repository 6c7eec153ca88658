/*
 * Redirects the AndroidManifestApplicationIcon project property to the manifest's ApplicationIcon
 * value rather than the project file. A set writes the entered text unchanged into the manifest
 * obtained from the base class and saves it at once. Both get paths read the same value back, so
 * the evaluated and unevaluated forms never differ. When no manifest is available, a set does
 * nothing and a get yields an empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.Android.Services;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	// Interceptor for the "android:icon" attribute on the https://developer.android.com/guide/topics/manifest/application-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationIcon.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationIcon, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationIconValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationIconValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base (projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync (
			string propertyName,
			string unevaluatedPropertyValue,
			IProjectProperties defaultProperties,
			IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			// propertyName, defaultProperties and dimensionalConditions are not used, so every
			// configuration changes the same manifest.
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				manifest.ApplicationIcon = unevaluatedPropertyValue;
				manifest.Save ();
			}
			// Returning null since our underlying manifest has already been updated
			return null;
		}

		public override async Task<string> OnGetUnevaluatedPropertyValueAsync (
			string propertyName,
			string unevaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			// The value passed in from the project is ignored; the manifest's icon is returned
			// instead.
			return await GetApplicationIconAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			return await GetApplicationIconAsync ().ConfigureAwait (true);
		}

		async Task<string> GetApplicationIconAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				return manifest.ApplicationIcon;
			}

			return String.Empty;
		}
	}
}
