/*
 * Offers the two package formats, apk and aab, as fixed choices for the page enum bound to
 * AndroidPackageFormatEnumProvider. Every call to GetProviderAsync builds a new generator with its
 * own list, and the options argument is not read.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Build.Framework.XamlTypes;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	using Properties;

	[ExportDynamicEnumValuesProvider("AndroidPackageFormatEnumProvider")]
	[AppliesTo(ProjectCapability.AndroidCPS)]
	internal class AndroidPackageFormatEnumProvider : IDynamicEnumValuesProvider
	{
		public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator>(new AndroidPackageFormatEnumGenerator());
		}
	}

	internal class AndroidPackageFormatEnumGenerator : IDynamicEnumValuesGenerator
	{
		internal static class Options
		{
			/// <summary>
			/// The lowercase names are the stored values. Matching is ordinal, so "APK" is not
			/// accepted.
			/// </summary>
			internal const string Apk = "apk";
			internal const string Aab = "aab";
		}

		private readonly List<IEnumValue> enums;

		internal AndroidPackageFormatEnumGenerator() {
			enums = new List<IEnumValue>
			{
				new PageEnumValue(new EnumValue { Name = Options.Apk, DisplayName = Resources.AndroidPackageFormat_OptionDisplayNameApk }),
				new PageEnumValue(new EnumValue { Name = Options.Aab, DisplayName = Resources.AndroidPackageFormat_OptionDisplayNameAab })
			};
		}

		public bool AllowCustomValues => false;

		public Task<ICollection<IEnumValue>> GetListedValuesAsync()
		{
			return Task.FromResult<ICollection<IEnumValue>>(enums);
		}

		public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue)
		{
			// Returns null for any text not in the list, and "aab" yields the second entry.
			return Task.FromResult(enums.FirstOrDefault(o => o.Name == userSuppliedValue));
		}
	}
}
