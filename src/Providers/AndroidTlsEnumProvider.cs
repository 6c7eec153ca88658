/*
 * Offers two TLS provider choices, legacy and btls, as fixed values for the page enum bound to
 * AndroidTlsEnumProvider. A new generator with its own list is created on each GetProviderAsync
 * call, and the options argument is ignored.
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

	[ExportDynamicEnumValuesProvider("AndroidTlsEnumProvider")]
	[AppliesTo(ProjectCapability.AndroidCPS)]
	internal class AndroidTlsEnumProvider : IDynamicEnumValuesProvider
	{
		public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator>(new AndroidTlsEnumGenerator());
		}
	}

	internal class AndroidTlsEnumGenerator : IDynamicEnumValuesGenerator
	{
		internal static class Options
		{
			internal const string Legacy = "legacy";
			internal const string Btls = "btls";
		}

		private readonly List<IEnumValue> enums;

		internal AndroidTlsEnumGenerator() {
			// GetListedValuesAsync returns the choices in this order, legacy before btls.
			enums = new List<IEnumValue>
			{
				new PageEnumValue(new EnumValue { Name = Options.Legacy, DisplayName = Resources.AndroidTls_OptionDisplayNameLegacy }),
				new PageEnumValue(new EnumValue { Name = Options.Btls, DisplayName = Resources.AndroidTls_OptionDisplayNameBtls })
			};
		}

		public bool AllowCustomValues => false;

		public Task<ICollection<IEnumValue>> GetListedValuesAsync()
		{
			return Task.FromResult<ICollection<IEnumValue>>(enums);
		}

		public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue)
		{
			// Ordinal, case-sensitive match on Name: "btls" succeeds, while "BTLS" or an empty
			// string returns null.
			return Task.FromResult(enums.FirstOrDefault(o => o.Name == userSuppliedValue));
		}
	}
}
