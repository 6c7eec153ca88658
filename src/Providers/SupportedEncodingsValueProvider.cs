/*
 * Maps five encoding checkboxes onto tokens in the single MandroidI18n build property, which holds
 * a semicolon-separated list. The export attribute routes reads and writes of all five page
 * properties through this one class. The constructor's map turns each page property name into its
 * token. Setting a checkbox rewrites the whole list and returns null. Reading one reports True or
 * False by whether its token is in the list.
 */
namespace Xamarin.VisualStudio.Android.DotNetProperties.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Microsoft.VisualStudio.ProjectSystem;
    using Microsoft.VisualStudio.ProjectSystem.Properties;

    [ExportInterceptingPropertyValueProvider(
        new[]
        {
            CjkPropertyName,
            MideastPropertyName,
            RarePropertyName,
            WestPropertyName,
            OtherPropertyName,
        },
        ExportInterceptingPropertyValueProviderFile.ProjectFile)]
    [AppliesTo(ProjectCapability.AndroidCPS)]
    internal sealed class SupportedEncodingsValueProvider : InterceptingPropertyValueProviderBase
    {
        private const string MSBuildPropertyName = "MandroidI18n";

        private const string CjkPropertyName = "SupportedEncodingsCjk";

        private const string CjkPropertyValue = "CJK";

        private const string MideastPropertyName = "SupportedEncodingsMideast";

        private const string MideastPropertyValue = "Mideast";

        private const string RarePropertyName = "SupportedEncodingsRare";

        private const string RarePropertyValue = "Rare";

        private const string WestPropertyName = "SupportedEncodingsWest";

        private const string WestPropertyValue = "West";

        private const string OtherPropertyName = "SupportedEncodingsOther";

        private const string OtherPropertyValue = "Other";

        private const char ListSeparator = ';';

        // Keyed by page property name; the indexer throws KeyNotFoundException for any name
        // outside the five exported ones.
        private readonly Dictionary<string, string> SupportedEncodingsMap;

        internal SupportedEncodingsValueProvider()
        {
            this.SupportedEncodingsMap = new Dictionary<string, string>
            {
                { CjkPropertyName, CjkPropertyValue },
                { MideastPropertyName, MideastPropertyValue },
                { RarePropertyName, RarePropertyValue },
                { WestPropertyName, WestPropertyValue },
                { OtherPropertyName, OtherPropertyValue },
            };
        }

        #pragma warning disable RS0030 // Do not used banned APIs
        public override async Task<string> OnSetPropertyValueAsync(string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
        #pragma warning restore RS0030 // Do not used banned APIs
        {
            // A null value (property absent) becomes empty so Split and concatenation work;
            // splitting an empty string yields one empty entry, which never matches a token.
            var unevaluatedMSBuildPropertyValue = (await defaultProperties.GetUnevaluatedPropertyValueAsync(MSBuildPropertyName).ConfigureAwait(true)) ?? string.Empty;
            var propertyValues = unevaluatedMSBuildPropertyValue.Split(ListSeparator);
            var valueToModify = this.SupportedEncodingsMap[propertyName];
            var setValue = unevaluatedMSBuildPropertyValue;

            // The comparison ignores case, so "true" and "True" both count; any other value, such
            // as empty, keeps the list as read but still writes it back below.
            if (string.Equals(unevaluatedPropertyValue, bool.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                if (!propertyValues.Contains(valueToModify))
                {
                    // Example: with the list "West;" or "West" and the CJK checkbox turned on, the
                    // result is "West;CJK;". A last token without its separator gets one first, and
                    // each appended token carries its own trailing separator.
                    var separator = unevaluatedMSBuildPropertyValue.Length == 0 || unevaluatedMSBuildPropertyValue.EndsWith(ListSeparator.ToString()) ? string.Empty : ListSeparator.ToString();
                    setValue = $"{unevaluatedMSBuildPropertyValue}{separator}{valueToModify}{ListSeparator}";
                }
            }
            else if (string.Equals(unevaluatedPropertyValue, bool.FalseString, StringComparison.OrdinalIgnoreCase))
            {
                if (propertyValues.Contains(valueToModify))
                {
                    // The token is removed together with its separator, so "West;CJK;" with CJK
                    // turned off becomes "West;", and "West;CJK" becomes "West".
                    setValue = string.Join(ListSeparator.ToString(), propertyValues.Where(value => value != valueToModify));
                }
            }

            // The whole list is written under the caller's dimensional conditions, the same ones
            // the checkbox edit came with.
            await defaultProperties.SetPropertyValueAsync(
                MSBuildPropertyName,
                setValue,
                dimensionalConditions).ConfigureAwait(true);

            // We update the MSBuild property ourselves, so return null meaning
            // the platform shouldn't do anything with this value.
            return null;
        }

        public override async Task<string> OnGetEvaluatedPropertyValueAsync(string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
        {
            var unevaluatedMSBuildPropertyValue = await defaultProperties.GetUnevaluatedPropertyValueAsync(MSBuildPropertyName).ConfigureAwait(true);
            var propertyValues = (unevaluatedMSBuildPropertyValue ?? string.Empty).Split(ListSeparator);
            var valueToModify = this.SupportedEncodingsMap[propertyName];

            // Contains matches strings ordinally and case-sensitively, so a token stored as "cjk"
            // reads back as False.
            return propertyValues.Contains(valueToModify) ? bool.TrueString : bool.FalseString;
        }
    }
}
