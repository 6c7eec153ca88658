/*
 * Supplies the fixed choices for the install location dropdown: three values, each paired with a
 * localized display name from the resource class. A new generator, and with it a new list, is
 * built for each provider request. Listing returns that list in its declared order, and lookup
 * matches a typed value against the option names.
 */
using DevPropResources = Xamarin.VisualStudio.Android.DotNetProperties.Properties.Resources;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;
using Microsoft.Build.Framework.XamlTypes;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
	[ExportDynamicEnumValuesProvider ("ApplicationInstallLocationEnumProvider")]
	[AppliesTo (ProjectCapability.AndroidCPS)]
	class ApplicationInstallLocationEnumProvider : IDynamicEnumValuesProvider
	{
		public Task<IDynamicEnumValuesGenerator> GetProviderAsync (IList<NameValuePair> options)
		{
			return Task.FromResult<IDynamicEnumValuesGenerator> (new ApplicationInstallLocationEnumGenerator ());
		}
	}

	class ApplicationInstallLocationEnumGenerator : IDynamicEnumValuesGenerator
	{
		/// <summary>
		/// The strings stored as each option's Name, which is the value kept when a choice is made;
		/// PreferInternal holds "auto".
		/// </summary>
		internal static class Options
		{
			internal const string InternalOnly = "internalOnly";
			internal const string PreferInternal = "auto";
			internal const string PreferExternal = "preferExternal";
		}

		readonly List<IEnumValue> enums;

		internal ApplicationInstallLocationEnumGenerator ()
		{
			enums = new List<IEnumValue> {
				new PageEnumValue (new EnumValue { Name = Options.InternalOnly, DisplayName = DevPropResources.ApplicationInstallLocation_OptionDisplayName_InternalOnly }),
				new PageEnumValue (new EnumValue { Name = Options.PreferInternal, DisplayName = DevPropResources.ApplicationInstallLocation_OptionDisplayName_PreferInternal }),
				new PageEnumValue (new EnumValue { Name = Options.PreferExternal, DisplayName = DevPropResources.ApplicationInstallLocation_OptionDisplayName_PreferExternal })
			};
		}

		public bool AllowCustomValues => false;

		public Task<ICollection<IEnumValue>> GetListedValuesAsync ()
		{
			return Task.FromResult<ICollection<IEnumValue>> (enums);
		}

		public Task<IEnumValue> TryCreateEnumValueAsync (string userSuppliedValue)
		{
			// An exact, case-sensitive match on Name: "auto" is found, while "Auto" or a display
			// name gives null.
			return Task.FromResult (enums.FirstOrDefault (o => o.Name == userSuppliedValue));
		}
	}
}
