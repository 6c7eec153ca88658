/*
 * The base of the page's label-only properties (descriptions and help links): they have no value
 * of their own, so reads give an empty string and a set writes nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem.Properties;

namespace Xamarin.VisualStudio.DotNetProperties.Providers;

internal abstract class NoOpInterceptingPropertyValueProvider : InterceptingPropertyValueProviderBase
{
	public override Task<string> OnGetEvaluatedPropertyValueAsync (string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
		=> Task.FromResult (string.Empty);

	public override Task<string> OnGetUnevaluatedPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
		=> Task.FromResult (string.Empty);

	public override Task<string> OnSetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
		=> Task.FromResult<string> (null);
}
