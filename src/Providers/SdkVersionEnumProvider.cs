/*
 * Supplies the list of Android API levels reported by the SDK service for any page enum bound to
 * SdkVersionEnumProvider. The provider hands each request a new generator. That generator queries
 * the service only on first use, sorts the versions highest API level first, and keeps the list
 * for its own lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.Build.Framework.XamlTypes;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Xamarin.VisualStudio.Android.Services;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{

	[ExportDynamicEnumValuesProvider ("SdkVersionEnumProvider")]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	class SdkVersionEnumProvider : IDynamicEnumValuesProvider
	{
		readonly IAndroidSdk androidSdkService;

		[ImportingConstructor]
		internal SdkVersionEnumProvider (IAndroidSdk androidSdkService)
		{
			this.androidSdkService = androidSdkService;
		}

		public Task<IDynamicEnumValuesGenerator> GetProviderAsync (IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator> (new SdkVersionEnumGenerator (androidSdkService));
		}
	}

	class SdkVersionEnumGenerator : IDynamicEnumValuesGenerator
	{
		readonly IAndroidSdk androidSdkService;
		/// <summary>
		/// Lazy delays the SDK query until a list or a lookup is first needed, and shares one
		/// result between both methods.
		/// </summary>
		readonly Lazy<List<IEnumValue>> enums;

		internal SdkVersionEnumGenerator (IAndroidSdk androidSdkService)
		{
			this.androidSdkService = androidSdkService;
			enums = new Lazy<List<IEnumValue>>(() => GetSdkVersionEnums());
		}

		public bool AllowCustomValues => false;

		public Task<ICollection<IEnumValue>> GetListedValuesAsync ()
		{
			return Task.FromResult<ICollection<IEnumValue>> (enums.Value);
		}

		public Task<IEnumValue> TryCreateEnumValueAsync (string userSuppliedValue)
		{
			// Only an exact, case-sensitive match on the API level text succeeds. Any other text
			// yields null, which with AllowCustomValues false means the value is rejected.
			return Task.FromResult (enums.Value.FirstOrDefault (o => o.Name == userSuppliedValue));
		}

		List<IEnumValue> GetSdkVersionEnums ()
		{
			var list = new List<IEnumValue> ();
			var androidSdkVersions = GetSdkVersions ();

			foreach (var version in androidSdkVersions)
			{
				// Name holds the API level as text and is the enum value itself, while DisplayName
				// is only the label shown for it.
				list.Add (new PageEnumValue (new EnumValue { Name = version.ApiLevel.ToString(), DisplayName = version.DisplayName }));
			}

			return list;
		}

		IEnumerable<IAndroidVersion> GetSdkVersions()
		{
			// ToArray takes a snapshot, so the sort runs once instead of on every enumeration.
			return androidSdkService.GetAllAndroidVersions ()
				.OrderByDescending(x => x.ApiLevel)
				.ToArray();
		}
	}
}
