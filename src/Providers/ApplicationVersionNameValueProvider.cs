/*
 * Connects the AndroidManifestApplicationVersionName project property to the manifest's
 * VersionName, so edits land in the manifest rather than the project file. Setting copies the
 * entered text into VersionName and saves the manifest immediately. Both get paths go through one
 * helper that reads VersionName back, so the evaluated and unevaluated forms are identical. A
 * missing manifest makes a set a no-op and a get return an empty string.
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
	// Interceptor for the "android:versionName" attribute on the https://developer.android.com/guide/topics/manifest/manifest-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationVersionName.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationVersionName, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationVersionNameValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationVersionNameValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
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
				// The version name is stored exactly as typed, for example 1.2-beta, with nothing
				// here checking its form.
				manifest.VersionName = unevaluatedPropertyValue;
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
			return await GetApplicationVersionNameAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			return await GetApplicationVersionNameAsync ().ConfigureAwait (true);
		}

		/// <summary>
		/// Returns the manifest's VersionName, or an empty string when no manifest is available.
		/// </summary>
		async Task<string> GetApplicationVersionNameAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				return manifest.VersionName;
			}

			return String.Empty;
		}
	}
}
