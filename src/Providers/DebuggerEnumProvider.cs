/*
 * Supplies the fixed choice list for a debugger dropdown. The exported provider ignores its
 * options and hands out a fresh generator for each request. The generator offers two entries whose
 * display text comes from localized resources. Only the listed names are accepted as values.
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

    [ExportDynamicEnumValuesProvider("DebuggerEnumProvider")]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal class DebuggerEnumProvider : IDynamicEnumValuesProvider
    {
        /// <summary>
        ///     Creates a new debugger generator.
        /// </summary>
        public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options) => Task.FromResult<IDynamicEnumValuesGenerator>(new DebuggerEnumGenerator());
    }

    internal class DebuggerEnumGenerator : IDynamicEnumValuesGenerator
    {
        /// <summary>
        /// Built once per generator and returned as-is by GetListedValuesAsync, so the entries come
        /// back in the order given here.
        /// </summary>
        private readonly List<IEnumValue> enums;

        internal DebuggerEnumGenerator()
        {
            this.enums = new List<IEnumValue>
            {
                new PageEnumValue(new EnumValue { Name = Options.Xamarin, DisplayName = DevPropResources.Debugger_OptionDisplayNameXamarin }),
                new PageEnumValue(new EnumValue { Name = Options.Native, DisplayName = DevPropResources.Debugger_OptionDisplayNameNative }),
            };
        }

        public bool AllowCustomValues => false;

        public Task<ICollection<IEnumValue>> GetListedValuesAsync() => Task.FromResult<ICollection<IEnumValue>>(this.enums);

        /// <summary>
        /// Matches Name exactly and case-sensitively; an unlisted value such as "xamarin" yields
        /// null rather than a new entry, in line with AllowCustomValues being false.
        /// </summary>
        public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue) => Task.FromResult(this.enums.FirstOrDefault(o => o.Name == userSuppliedValue));

        internal static class Options
        {
            internal const string Xamarin = "Xamarin";
            internal const string Native = "Native";
        }
    }
}
