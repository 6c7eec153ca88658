/*
 * Backs the AndroidManifestApplicationName project property with the manifest's ApplicationLabel
 * instead of the project file. Setting stores the entered text as the label and saves the manifest
 * right away, one save per change. Reading returns the current label for both the evaluated and
 * the unevaluated request, so MSBuild evaluation never alters it. If the base class yields no
 * manifest, writes are dropped and reads give an empty string.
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
	// Interceptor for the "android:label" attribute on the https://developer.android.com/guide/topics/manifest/application-element.html element

	// Use ExportInterceptingPropertyValueProvider to declare the property Android.AndroidManifestApplicationName.
	[ExportInterceptingPropertyValueProvider (Constants.PropertyNames.AndroidManifestApplicationName, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	sealed class ApplicationNameValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal ApplicationNameValueProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base (projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync (
			string propertyName,
			string unevaluatedPropertyValue,
			IProjectProperties defaultProperties,
			IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			// Only the value is used; the property name, default properties and dimensional
			// conditions leave the single manifest unaffected.
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				manifest.ApplicationLabel = unevaluatedPropertyValue;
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
			// Ignores the incoming unevaluated value, so a label set in the project file is never
			// what the page shows.
			return await GetApplicationNameAsync ().ConfigureAwait (true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync (
			string propertyName,
			string evaluatedPropertyValue,
			IProjectProperties defaultProperties)
		{
			return await GetApplicationNameAsync ().ConfigureAwait (true);
		}

		async Task<string> GetApplicationNameAsync ()
		{
			var manifest = await AndroidManifest.ConfigureAwait (true);
			if (manifest != null) {
				return manifest.ApplicationLabel;
			}

			return String.Empty;
		}
	}
}
