/*
 * Backs the AndroidManifestMinimumSdkVersion project property on Android CPS projects with the
 * minimum SDK version stored in the app manifest, not in the project file. Both reads and writes
 * await the manifest object that AndroidManifestValueProviderBase loads once and caches. Edits
 * made here and in the sibling manifest providers therefore all act on the same object.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.Android.Services;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	[ExportInterceptingPropertyValueProvider(Constants.PropertyNames.AndroidManifestMinimumSdkVersion, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo(ProjectCapability.AndroidCPS)]
    internal sealed class MinimumSdkVersionValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal MinimumSdkVersionValueProvider([Import("Microsoft.VisualStudio.ProjectSystem.Sources")]IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base(projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				// int.Parse throws on empty, non-numeric or out-of-range text. So "21" stores 21,
				// while "" faults the task and the manifest is not saved.
				androidManifest.MinSdkVersion = int.Parse(unevaluatedPropertyValue);

				// Each set saves the whole manifest at once, so editing two manifest properties
				// means two saves.
				androidManifest.Save();
			}

			// Returning null keeps the project system from writing the value into the project
			// file, so the manifest is its only store.
			return null;
		}

		public override async Task<string> OnGetUnevaluatedPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetMinimumSdkVersionAsync().ConfigureAwait(true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync(string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetMinimumSdkVersionAsync().ConfigureAwait(true);
		}

		private async Task<string> GetMinimumSdkVersionAsync()
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				return androidManifest.MinSdkVersion.ToString();
			}

			// Blank when no manifest was found.
			return string.Empty;
		}
	}
}
