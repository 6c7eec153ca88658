/*
 * Gives the manifest-backed property providers of one project one shared
 * IAndroidApplicationManifest. On first access, AndroidManifest looks up the AndroidManifest.xml
 * item path through the project item provider and then has the manifest service load that file.
 * Both steps run once per project through AsyncLazy on the Visual Studio JoinableTaskFactory, and
 * every later caller of that project gets that same manifest; a null result is not kept, so the
 * next access looks again.
 */
using System.Runtime.CompilerServices;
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
		private readonly IProjectItemProvider _projectItemProvider;
		private readonly IAndroidManifestService _androidManifestService;

		protected AndroidManifestValueProviderBase(IProjectItemProvider projectItemProvider, IAndroidManifestService androidManifestService)
		{
			_projectItemProvider = projectItemProvider;
			_androidManifestService = androidManifestService;
		}

		/// <summary>
		/// Each access of a project awaits the same cached task until it gives null; then the
		/// project's loaders are dropped and the next access loads again.
		/// </summary>
		protected Task<IAndroidApplicationManifest> AndroidManifest => _projectItemProvider == null
			? Task.FromResult<IAndroidApplicationManifest>(null)
			: AndroidManifestLazies.GetValue(_projectItemProvider, _ => new AndroidManifestLoader(this)).GetAsync(_projectItemProvider);

		// Keyed by the project's item provider, one per project, so projects never share a manifest.
		static readonly ConditionalWeakTable<IProjectItemProvider, AndroidManifestLoader> AndroidManifestLazies = new ConditionalWeakTable<IProjectItemProvider, AndroidManifestLoader>();

		private sealed class AndroidManifestLoader
		{
			internal AndroidManifestLoader(AndroidManifestValueProviderBase provider)
			{
				AndroidManifestFilePathLazy = new AsyncLazy<string>(async () =>
				{
					return await provider.GetAndroidManifestFilePathAsync().ConfigureAwait (true);
				}, ThreadHelper.JoinableTaskFactory);

				AndroidManifestLazy = new AsyncLazy<IAndroidApplicationManifest>(async () =>
				{
					return await provider.GetAndroidManifestAsync(AndroidManifestFilePathLazy).ConfigureAwait (true);
				}, ThreadHelper.JoinableTaskFactory);
			}

			readonly AsyncLazy<string> AndroidManifestFilePathLazy;

			readonly AsyncLazy<IAndroidApplicationManifest> AndroidManifestLazy;

			internal async Task<IAndroidApplicationManifest> GetAsync(IProjectItemProvider project)
			{
				var manifest = await AndroidManifestLazy.GetValueAsync().ConfigureAwait (true);
				if (manifest == null)
				{
					AndroidManifestLazies.Remove(project);
				}
				return manifest;
			}
		}

		private async Task<string> GetAndroidManifestFilePathAsync()
		{
			if (_projectItemProvider != null)
			{
				return await ProjectHelper.FindItemPathAsync(_projectItemProvider, Constants.Android.ManifestFileName).ConfigureAwait (true);
			}

			return null;
		}

		private async Task<IAndroidApplicationManifest> GetAndroidManifestAsync(AsyncLazy<string> androidManifestFilePathLazy)
		{
			var androidManifestFilePath = await androidManifestFilePathLazy.GetValueAsync().ConfigureAwait (true);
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
