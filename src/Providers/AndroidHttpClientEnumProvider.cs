/*
 * Offers three fixed HTTP handler type names for the page enum bound to
 * AndroidHttpClientEnumProvider. Each request gets a new generator whose list is built in its
 * constructor. Only values whose name exactly matches one of these strings are accepted.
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

	[ExportDynamicEnumValuesProvider("AndroidHttpClientEnumProvider")]
	[AppliesTo(ProjectCapability.AndroidCPS)]
	internal class AndroidHttpClientEnumProvider : IDynamicEnumValuesProvider
	{
		public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator>(new AndroidHttpClientEnumGenerator());
		}
	}

	internal class AndroidHttpClientEnumGenerator : IDynamicEnumValuesGenerator
	{
		internal static class Options
		{
			/// <summary>
			/// The names are full type names, and the third also carries an assembly name after a
			/// comma. These exact strings are what is matched and stored.
			/// </summary>
			internal const string Managed = "System.Net.Http.HttpClientHandler";
			internal const string Android = "Xamarin.Android.Net.AndroidClientHandler";
			internal const string Legacy = "System.Net.Http.MonoWebRequestHandler, System.Net.Http";
		}

		private readonly List<IEnumValue> enums;

		internal AndroidHttpClientEnumGenerator() {
			enums = new List<IEnumValue>
			{
				new PageEnumValue(new EnumValue { Name = Options.Managed, DisplayName = Resources.AndroidHttpClient_OptionDisplayNameManaged }),
				new PageEnumValue(new EnumValue { Name = Options.Android, DisplayName = Resources.AndroidHttpClient_OptionDisplayNameAndroid }),
				new PageEnumValue(new EnumValue { Name = Options.Legacy, DisplayName = Resources.AndroidHttpClient_OptionDisplayNameLegacy })
			};
		}

		/// <summary>
		/// False leaves TryCreateEnumValueAsync as the only way in, so any text outside the list
		/// comes back null.
		/// </summary>
		public bool AllowCustomValues => false;

		public Task<ICollection<IEnumValue>> GetListedValuesAsync()
		{
			return Task.FromResult<ICollection<IEnumValue>>(enums);
		}

		public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue)
		{
			// The comparison is ordinal, so a type name that differs only in case is not found.
			return Task.FromResult(enums.FirstOrDefault(o => o.Name == userSuppliedValue));
		}
	}
}
