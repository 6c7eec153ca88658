// Stand-in for the Visual Studio project system API (not served by any registry): the members
// that the extension calls, with the plain behaviour its callers expect.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Microsoft.Build.Framework.XamlTypes;

namespace Microsoft.VisualStudio.ProjectSystem
{
	/// <summary>An item of the project, such as an AndroidResource file.</summary>
	public interface IProjectItem
	{
		string ItemType { get; }
		string EvaluatedInclude { get; }
		string EvaluatedIncludeAsFullPath { get; }
	}

	/// <summary>Lists the project's items, all of them or those of one item type.</summary>
	public interface IProjectItemProvider
	{
		Task<IEnumerable<IProjectItem>> GetItemsAsync ();
		Task<IEnumerable<IProjectItem>> GetItemsAsync (string itemType);
	}

	/// <summary>The capability expression a part applies to, kept as export metadata.</summary>
	[MetadataAttribute, AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AppliesToAttribute : Attribute
	{
		public AppliesToAttribute (string appliesTo) => AppliesTo = appliesTo;

		public string AppliesTo { get; }
	}
}

namespace Microsoft.VisualStudio.ProjectSystem.Properties
{
	/// <summary>The project's MSBuild properties.</summary>
	public interface IProjectProperties
	{
		Task<string> GetUnevaluatedPropertyValueAsync (string propertyName);
		Task SetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IReadOnlyDictionary<string, string> dimensionalConditions = null);
	}

	public interface IEnumValue
	{
		string Name { get; }
		string DisplayName { get; }
	}

	/// <summary>An enum value of a property page, over the rule's EnumValue.</summary>
	public class PageEnumValue : IEnumValue
	{
		readonly EnumValue value;

		public PageEnumValue (EnumValue value) => this.value = value;

		public string Name => value.Name;
		public string DisplayName => value.DisplayName;
	}

	public interface IDynamicEnumValuesGenerator
	{
		bool AllowCustomValues { get; }
		Task<ICollection<IEnumValue>> GetListedValuesAsync ();
		Task<IEnumValue> TryCreateEnumValueAsync (string userSuppliedValue);
	}

	public interface IDynamicEnumValuesProvider
	{
		Task<IDynamicEnumValuesGenerator> GetProviderAsync (IList<NameValuePair> options);
	}

	/// <summary>Exports a dynamic enum provider under the name that a page rule refers to.</summary>
	[MetadataAttribute, AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ExportDynamicEnumValuesProviderAttribute : ExportAttribute
	{
		public ExportDynamicEnumValuesProviderAttribute (string dynamicEnumValuesProviderName)
			: base (typeof (IDynamicEnumValuesProvider)) => Name = dynamicEnumValuesProviderName;

		public string Name { get; }
	}

	/// <summary>
	/// Stands between the page and the project's properties: a get may replace the value read,
	/// a set returns the value to write, or null to write nothing.
	/// </summary>
	public interface IInterceptingPropertyValueProvider
	{
		Task<string> OnGetEvaluatedPropertyValueAsync (string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties);
		Task<string> OnGetUnevaluatedPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties);
		Task<string> OnSetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null);
	}

	/// <summary>Passes every value through unchanged.</summary>
	public abstract class InterceptingPropertyValueProviderBase : IInterceptingPropertyValueProvider
	{
		public virtual Task<string> OnGetEvaluatedPropertyValueAsync (string propertyName, string evaluatedPropertyValue, IProjectProperties defaultProperties)
			=> Task.FromResult (evaluatedPropertyValue);

		public virtual Task<string> OnGetUnevaluatedPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties)
			=> Task.FromResult (unevaluatedPropertyValue);

		public virtual Task<string> OnSetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IProjectProperties defaultProperties, IReadOnlyDictionary<string, string> dimensionalConditions = null)
			=> Task.FromResult (unevaluatedPropertyValue);
	}

	public enum ExportInterceptingPropertyValueProviderFile
	{
		ProjectFile,
	}

	/// <summary>Exports an interceptor for the named properties of one file.</summary>
	[MetadataAttribute, AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
	public sealed class ExportInterceptingPropertyValueProviderAttribute : ExportAttribute
	{
		public ExportInterceptingPropertyValueProviderAttribute (string propertyName, ExportInterceptingPropertyValueProviderFile file)
			: this (new[] { propertyName }, file)
		{
		}

		public ExportInterceptingPropertyValueProviderAttribute (string[] propertyNames, ExportInterceptingPropertyValueProviderFile file)
			: base (typeof (IInterceptingPropertyValueProvider))
		{
			PropertyNames = propertyNames;
			File = file;
		}

		public string[] PropertyNames { get; }
		public ExportInterceptingPropertyValueProviderFile File { get; }
	}
}
