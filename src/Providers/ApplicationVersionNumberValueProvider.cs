/*
 * Routes the AndroidManifestApplicationVersionNumber project property to the manifest's
 * VersionCode. The entered text is assigned to VersionCode and the manifest is saved at once, so
 * no value is kept in the project file. Both read paths return VersionCode through one helper and
 * ignore the project-supplied value, keeping the evaluated and unevaluated forms identical. When
 * the base class provides no manifest, writes are skipped and reads give an empty string.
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
	// Interceptor for the "android:versionCode" attribute on the https://developer.android.com/guide/topics/manifest/manifest-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationVersionNumber.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationVersionNumber, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationVersionNumberValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationVersionNumberValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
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
				// VersionCode is handled as text here; nothing in this method parses the value as
				// a number, so "12" and "abc" are both written as given.
				manifest.VersionCode = unevaluatedPropertyValue;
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
			return await GetApplicationVersionNumberAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			return await GetApplicationVersionNumberAsync ().ConfigureAwait (true);
		}

		/// <summary>
		/// Reads the current VersionCode from the manifest on every call, or returns an empty
		/// string if there is none.
		/// </summary>
		async Task<string> GetApplicationVersionNumberAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				return manifest.VersionCode;
			}

			return String.Empty;
		}
	}
}
