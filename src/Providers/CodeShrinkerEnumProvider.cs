/*
 * Supplies the fixed choice list for a code shrinker dropdown. The exported provider ignores its
 * options and creates a new generator per request. The generator lists two entries, named by the
 * lowercase constants below and labelled from localized resources. Values outside that list are
 * refused.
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

    [ExportDynamicEnumValuesProvider("CodeShrinkerEnumProvider")]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal class CodeShrinkerEnumProvider : IDynamicEnumValuesProvider
    {
        /// <summary>
        ///     Creates a new CodeShrinker generator.
        /// </summary>
        public Task<IDynamicEnumValuesGenerator> GetProviderAsync(IList<NameValuePair> options) => Task.FromResult<IDynamicEnumValuesGenerator>(new CodeShrinkerEnumGenerator());
    }

    internal class CodeShrinkerEnumGenerator : IDynamicEnumValuesGenerator
    {
        /// <summary>
        /// Filled in the constructor; GetListedValuesAsync hands back this same list, so its order
        /// is the order the entries are offered in.
        /// </summary>
        private readonly List<IEnumValue> enums;

        internal CodeShrinkerEnumGenerator()
        {
            this.enums = new List<IEnumValue>
            {
                new PageEnumValue(new EnumValue { Name = Options.ProGuard, DisplayName = DevPropResources.CodeShrinker_OptionDisplayNameProGuard }),
                new PageEnumValue(new EnumValue { Name = Options.R8, DisplayName = DevPropResources.CodeShrinker_OptionDisplayNameR8 })
            };
        }

        public bool AllowCustomValues => false;

        public Task<ICollection<IEnumValue>> GetListedValuesAsync() => Task.FromResult<ICollection<IEnumValue>>(this.enums);

        /// <summary>
        /// An exact, case-sensitive match on Name: "r8" resolves to its entry, while "R8" or any
        /// unlisted text yields null, since custom values are not allowed.
        /// </summary>
        public Task<IEnumValue> TryCreateEnumValueAsync(string userSuppliedValue) => Task.FromResult(this.enums.FirstOrDefault(o => o.Name == userSuppliedValue));

        internal static class Options
        {
            internal const string ProGuard = "proguard";

            internal const string R8 = "r8";
        }
    }
}
