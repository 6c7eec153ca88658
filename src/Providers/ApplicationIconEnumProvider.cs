/*
 * Fills the ApplicationIcon dropdown with PNG file names taken from the project's AndroidResource
 * items. The exported provider hands out a new generator for each request. That generator scans
 * the items once, lazily, on the first list or lookup call, and reuses the result afterwards. An
 * item qualifies only when its include path has exactly three segments, the middle one starts with
 * drawable or mipmap, and the last one ends in .png. Each file name is listed once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Build.Framework.XamlTypes;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Threading;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	// Used to populate the ApplicationIcon dropdown.
	[ExportDynamicEnumValuesProvider ("ApplicationIconEnumProvider")]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	class ApplicationIconEnumProvider : IDynamicEnumValuesProvider
	{
		readonly IProjectItemProvider _projectItemProvider;

		[ImportingConstructor]
		internal ApplicationIconEnumProvider ([Import ("Microsoft.VisualStudio.ProjectSystem.Sources")] IProjectItemProvider projectItemProvider)
		{
			_projectItemProvider = projectItemProvider;
		}

		/// <summary>
		/// Each call builds a fresh generator, so a new request rescans the project items instead
		/// of reusing an earlier list; the options are not used.
		/// </summary>
		public Task<IDynamicEnumValuesGenerator> GetProviderAsync (IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator> (new ApplicationIconEnumGenerator (_projectItemProvider));
		}
	}

	class ApplicationIconEnumGenerator : IDynamicEnumValuesGenerator
	{
		const int ExpectedSplitFolderIndex = 1;
		const int ExpectedSplitNameIndex = 2;
		const int ExpectedSplitLength = 3;
		const string IconFileExtension = ".png";
		const string IconDrawableKind = "drawable";
		const string IconMipmapKind = "mipmap";

		readonly IProjectItemProvider _projectItemProvider;
		/// <summary>
		/// Built on first use by GetAndroidIconEnumsAsync and shared by both the listing and the
		/// lookup; the JoinableTaskFactory lets a main-thread caller waiting on it join the work.
		/// </summary>
		readonly AsyncLazy<List<IEnumValue>> _enums;
		readonly char [] splitChars = new char [] { '/', '\\' };

		internal ApplicationIconEnumGenerator (IProjectItemProvider projectItemProvider)
		{
			_projectItemProvider = projectItemProvider;
			_enums = new AsyncLazy<List<IEnumValue>> (() =>
			{
				return GetAndroidIconEnumsAsync ();
			}, ThreadHelper.JoinableTaskFactory);
		}

		public bool AllowCustomValues => false;

		public async Task<ICollection<IEnumValue>> GetListedValuesAsync ()
		{
			return await _enums.GetValueAsync ().ConfigureAwait (true);
		}

		public async Task<IEnumValue> TryCreateEnumValueAsync (string userSuppliedValue)
		{
			var enums = await _enums.GetValueAsync ().ConfigureAwait (true);
			// Ordinal, case-sensitive match on the bare file name, so "Icon.png" yields null when
			// only "icon.png" was found.
			return enums.FirstOrDefault (o => o.Name == userSuppliedValue);
		}

		async Task<List<IEnumValue>> GetAndroidIconEnumsAsync ()
		{
			var androidEnums = new List<IEnumValue> ();
			var androidIcons = await GetAndroidIconsAsync ().ConfigureAwait (true);

			foreach (var icon in androidIcons) {
				// Name and display text are both the bare file name, so the dropdown shows and
				// stores "icon.png" without its folder.
				androidEnums.Add (new PageEnumValue (new EnumValue { Name = icon, DisplayName = icon }));
			}

			return androidEnums;
		}

		async Task<List<string>> GetAndroidIconsAsync ()
		{
			var androidIcons = new List<string> ();
			HashSet<string> alreadyAdded = new HashSet<string> ();

			var androidResources = await _projectItemProvider.GetItemsAsync (Constants.BuildActions.AndroidResource).ConfigureAwait (true);

			foreach (var androidResource in androidResources) {
				var fileInclude = androidResource.EvaluatedInclude;
				if (string.IsNullOrEmpty (fileInclude)) {
					continue;
				}

				// include value " Resources/drawable/icon.png"
				var splitedInclude = fileInclude.Split (splitChars, StringSplitOptions.RemoveEmptyEntries);

				// android icon include must follow "[AndroidResource] Resources/drawable/[icon.png]"
				if (splitedInclude.Length != ExpectedSplitLength) {
					continue;
				}

				// The first segment is never checked, so any top folder passes; a deeper path such
				// as Resources/drawable/sub/icon.png gives four parts and was skipped above.
				var folderName = splitedInclude [ExpectedSplitFolderIndex];
				var fileName = splitedInclude [ExpectedSplitNameIndex];
				if (IsAndroidIcon (folderName, fileName)) {
					// de-duplicate
					if (!alreadyAdded.Add (fileName)) {
						continue;
					}
					androidIcons.Add (fileName);
				}
			}

			return androidIcons;
		}

		bool IsAndroidIcon (string iconFolder, string iconName)
		{
			// icon is located inside of default folder drawable or resized folders under mipmap
			if (!iconFolder.StartsWith (IconDrawableKind, StringComparison.OrdinalIgnoreCase) && !iconFolder.StartsWith (IconMipmapKind, StringComparison.OrdinalIgnoreCase)) {
				return false;
			}

			// icon is png type file
			if (!iconName.EndsWith (IconFileExtension, StringComparison.OrdinalIgnoreCase)) {
				return false;
			}

			return true;
		}
	}
}
