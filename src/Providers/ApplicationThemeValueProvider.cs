/*
 * Maps the AndroidManifestApplicationTheme project property onto the manifest's ApplicationTheme.
 * A change is written into the manifest as typed and saved immediately, rather than stored in the
 * project file. Both read requests ignore what the project supplies and return the manifest's
 * current theme, so evaluated and unevaluated forms always match. With no manifest, a change is
 * silently skipped and a read returns an empty string.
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
	// Interceptor for the "android:theme" attribute on the https://developer.android.com/guide/topics/manifest/application-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationTheme.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationTheme, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationThemeValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationThemeValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base (projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync (
			string propertyName,
			string unevaluatedPropertyValue,
			IProjectProperties defaultProperties,
			IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			// The theme text is not validated or trimmed, and the same manifest is written
			// whatever configuration dimensions are passed.
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				manifest.ApplicationTheme = unevaluatedPropertyValue;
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
			return await GetApplicationThemeAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			// The evaluated value handed in is discarded; the manifest theme is returned
			// unchanged.
			return await GetApplicationThemeAsync ().ConfigureAwait (true);
		}

		async Task<string> GetApplicationThemeAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				return manifest.ApplicationTheme;
			}

			return String.Empty;
		}
	}
}
