/*
 * Binds the AndroidManifestApplicationInstallLocation project property to the manifest's
 * InstallLocation rather than the project file. A set copies the chosen value into the manifest
 * and saves it immediately. Both get paths read InstallLocation back through one helper, so
 * evaluated and unevaluated results match. Without a manifest, a set changes nothing and a get
 * yields an empty string.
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
	// Interceptor for the "android:installLocation" attribute on the https://developer.android.com/guide/topics/manifest/manifest-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationInstallLocation.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationInstallLocation, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationInstallLocationValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationInstallLocationValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base (projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync (
			string propertyName,
			string unevaluatedPropertyValue,
			IProjectProperties defaultProperties,
			IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				// Stored as given; ApplicationInstallLocationEnumGenerator uses internalOnly, auto
				// and preferExternal as its option names, and nothing here rejects other text.
				manifest.InstallLocation = unevaluatedPropertyValue;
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
			return await GetInstallLocationAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			return await GetInstallLocationAsync ().ConfigureAwait (true);
		}

		async Task<string> GetInstallLocationAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				// Whatever the manifest holds is returned, even a value outside those three
				// options.
				return manifest.InstallLocation;
			}

			return String.Empty;
		}
	}
}
