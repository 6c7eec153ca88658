/*
 * Supplies the fixed choice list for a trim mode dropdown. The exported provider ignores its
 * options and builds a fresh generator each time. The generator exposes two lowercase-named
 * entries with display text taken from localized resources. No value outside those two is
 * accepted.
 */
namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using DevPropResources = Xamarin.VisualStudio.Android.DotNetProperties.Properties.Resources;

    using Microsoft.Build.Framework.XamlTypes;
    using Microsoft.VisualStudio.ProjectSystem;
    using Microsoft.VisualStudio.ProjectSystem.Properties;

    [ExportDynamicEnumValuesProvider("TrimModeEnumProvider")]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal class TrimModeEnumProvider : IDynamicEnumValuesProvider
    {
        /// <summary>
        ///     Creates a new TrimMode generator.
        /// </summary>
        public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options) => Task.FromResult<IDynamicEnumValuesGenerator>(new TrimModeEnumGenerator());
    }

    internal class TrimModeEnumGenerator : IDynamicEnumValuesGenerator
    {
        /// <summary>
        /// Created in the constructor and returned unchanged by GetListedValuesAsync, so the
        /// entries keep the order written here.
        /// </summary>
        private readonly List<IEnumValue> enums;

        internal TrimModeEnumGenerator()
        {
            this.enums = new List<IEnumValue>
            {
                new PageEnumValue(new EnumValue { Name = Options.Link, DisplayName = DevPropResources.TrimMode_OptionDisplayNameLink }),
                new PageEnumValue(new EnumValue { Name = Options.CopyUsed, DisplayName = DevPropResources.TrimMode_OptionDisplayNameCopyUsed })
            };
        }

        public bool AllowCustomValues => false;

        public Task<ICollection<IEnumValue>> GetListedValuesAsync() => Task.FromResult<ICollection<IEnumValue>>(this.enums);

        /// <summary>
        /// Compares Name exactly and case-sensitively: "copyused" resolves, while "CopyUsed" or any
        /// unlisted text yields null, because AllowCustomValues is false.
        /// </summary>
        public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue) => Task.FromResult(this.enums.FirstOrDefault(o => o.Name == userSuppliedValue));

        internal static class Options
        {
            internal const string Link = "link";

            internal const string CopyUsed = "copyused";
        }
    }
}
