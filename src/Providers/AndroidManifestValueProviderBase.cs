/*
 * Gives the manifest-backed property providers one shared IAndroidApplicationManifest. On first
 * access, AndroidManifest looks up the AndroidManifest.xml item path through the project item
 * provider and then has the manifest service load that file. Both steps run once through AsyncLazy
 * on the Visual Studio JoinableTaskFactory, and every later caller gets that same result, null
 * included.
 */
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Microsoft.VisualStudio.Threading;
using Xamarin.VisualStudio.Android.Services;
using Xamarin.VisualStudio.DotNetProperties;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	using Microsoft.VisualStudio.Shell;

	internal abstract class AndroidManifestValueProviderBase : InterceptingPropertyValueProviderBase
    {
		/// <summary>
		/// These fields are static, so every subclass constructor overwrites them. The lazy loaders
		/// read whatever values were set before their first run.
		/// </summary>
		private static IProjectItemProvider _projectItemProvider;
		private static IAndroidManifestService _androidManifestService;

		protected AndroidManifestValueProviderBase(IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
		{
			_projectItemProvider = projectItemProvider;
			_androidManifestService = androidManifestService;
		}

		/// <summary>
		/// Each access awaits the same cached task, so a null from the first load is returned to
		/// every later caller.
		/// </summary>
		protected Task<IAndroidApplicationManifest> AndroidManifest => AndroidManifestLazy.GetValueAsync();

		static readonly AsyncLazy<string> AndroidManifestFilePathLazy = new AsyncLazy<string>(async () =>
		{
			return await GetAndroidManifestFilePathAsync().ConfigureAwait (true);
		}, ThreadHelper.JoinableTaskFactory);


		static readonly AsyncLazy<IAndroidApplicationManifest> AndroidManifestLazy = new AsyncLazy<IAndroidApplicationManifest>(async () =>
		{
			return await GetAndroidManifestAsync().ConfigureAwait (true);
		}, ThreadHelper.JoinableTaskFactory);

		private async static Task<string> GetAndroidManifestFilePathAsync()
		{
			if (_projectItemProvider != null)
			{
				return await ProjectHelper.FindItemPathAsync(_projectItemProvider, "AndroidManifest.xml").ConfigureAwait (true);
			}

			return null;
		}

		private async static Task<IAndroidApplicationManifest> GetAndroidManifestAsync()
		{
			var androidManifestFilePath = await AndroidManifestFilePathLazy.GetValueAsync().ConfigureAwait (true);
			// The manifest is loaded only when both the file path and the service are present;
			// otherwise the result is null.
			if (androidManifestFilePath != null && _androidManifestService != null)
			{
				return _androidManifestService.GetAndroidAppManifest(androidManifestFilePath);
			}

			return null;
		}
	}
}
