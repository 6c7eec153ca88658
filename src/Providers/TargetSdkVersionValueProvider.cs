/*
 * Backs the AndroidManifestTargetSdkVersion project property on Android CPS projects with the
 * target SDK version stored in the app manifest. It never uses the project file for this value.
 * Getting and setting both await the single cached manifest from AndroidManifestValueProviderBase,
 * and setting saves that manifest at once.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.Android.Services;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	[ExportInterceptingPropertyValueProvider(Constants.PropertyNames.AndroidManifestTargetSdkVersion, ExportInterceptingPropertyValueProviderFile.ProjectFile)]
	[AppliesTo(ProjectCapability.AndroidCPS)]
    internal sealed class TargetSdkVersionValueProvider : AndroidManifestValueProviderBase
	{
		[ImportingConstructor]
		internal TargetSdkVersionValueProvider([Import("Microsoft.VisualStudio.ProjectSystem.Sources")]IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
			: base(projectItemProvider, androidManifestService)
		{
		}

		public override async Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				// int.Parse accepts only whole-number text. "34" sets 34, while "" or "34x" throws
				// before Save runs, so the file keeps its old value.
				androidManifest.TargetSdkVersion = int.Parse(unevaluatedPropertyValue);
				androidManifest.Save();
			}

			// A null result tells the project system not to persist anything in the project file.
			return null;
		}

		/// <summary>
		/// The value passed in is ignored, and the manifest is read on every call. The evaluated
		/// getter below behaves the same way.
		/// </summary>
		public override async Task<string> OnGetUnevaluatedPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetTargetSdkVersionAsync().ConfigureAwait(true);
		}

		public override async Task<string> OnGetEvaluatedPropertyValueAsync(string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
		{
			return await GetTargetSdkVersionAsync().ConfigureAwait(true);
		}

		private async Task<string> GetTargetSdkVersionAsync()
		{
			var androidManifest = await AndroidManifest.ConfigureAwait(true);
			if (androidManifest != null)
			{
				return androidManifest.TargetSdkVersion.ToString();
			}

			// No manifest means an empty string rather than null.
			return string.Empty;
		}
	}
}
