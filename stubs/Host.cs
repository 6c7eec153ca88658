// Stand-in for the part of Visual Studio that loads this extension: it composes the extension's
// parts through MEF over one project folder, the way the host does, and routes property reads,
// writes and enum listings through the exported providers.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Build.Framework.XamlTypes;
using Microsoft.VisualStudio.ProjectSystem;
using Microsoft.VisualStudio.ProjectSystem.Properties;

namespace HostStubs
{
	/// <summary>A file of the project folder; files under Resources/ are AndroidResource items.</summary>
	sealed class FolderItem : IProjectItem
	{
		public FolderItem (string folder, string fullPath)
		{
			EvaluatedIncludeAsFullPath = fullPath;
			EvaluatedInclude = fullPath.Substring (folder.Length).TrimStart (Path.DirectorySeparatorChar);
			ItemType = EvaluatedInclude.StartsWith ("Resources" + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) ? "AndroidResource" : "None";
		}

		public string ItemType { get; }
		public string EvaluatedInclude { get; }
		public string EvaluatedIncludeAsFullPath { get; }
	}

	/// <summary>Lists the files of the project folder as the project's items.</summary>
	[Export ("Microsoft.VisualStudio.ProjectSystem.Sources", typeof (IProjectItemProvider))]
	sealed class FolderItemProvider : IProjectItemProvider
	{
		internal const string FolderContract = "HostStubs.ProjectFolder";
		readonly string folder;

		[ImportingConstructor]
		public FolderItemProvider ([Import (FolderContract)] string folder) => this.folder = Path.GetFullPath (folder);

		public Task<IEnumerable<IProjectItem>> GetItemsAsync ()
			=> Task.FromResult<IEnumerable<IProjectItem>> (Directory.GetFiles (folder, "*", SearchOption.AllDirectories)
				.OrderBy (f => f, StringComparer.Ordinal).Select (f => new FolderItem (folder, f)).ToList ());

		public async Task<IEnumerable<IProjectItem>> GetItemsAsync (string itemType)
			=> (await GetItemsAsync ().ConfigureAwait (false)).Where (i => i.ItemType == itemType).ToList ();
	}

	/// <summary>The MSBuild properties of a project file; a set writes the file back.</summary>
	public sealed class ProjectFileProperties : IProjectProperties
	{
		readonly string path;
		readonly XDocument project;

		public ProjectFileProperties (string path)
		{
			this.path = path;
			project = File.Exists (path) ? XDocument.Load (path) : new XDocument (new XElement ("Project"));
		}

		XElement Find (string propertyName)
			=> project.Root.Elements ().Where (e => e.Name.LocalName == "PropertyGroup").Elements ().LastOrDefault (e => e.Name.LocalName == propertyName);

		public Task<string> GetUnevaluatedPropertyValueAsync (string propertyName) => Task.FromResult (Find (propertyName)?.Value);

		/// <summary>
		/// The dimensionalConditions argument is ignored here, so a set always lands in the last
		/// matching element or the first PropertyGroup; the real project system uses those
		/// conditions to choose a configuration-specific place to write.
		/// </summary>
		public Task SetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue, IReadOnlyDictionary<string, string> dimensionalConditions = null)
		{
			var property = Find (propertyName);
			if (property == null) {
				var group = project.Root.Elements ().FirstOrDefault (e => e.Name.LocalName == "PropertyGroup");
				if (group == null)
					project.Root.Add (group = new XElement (project.Root.Name.Namespace + "PropertyGroup"));
				group.Add (property = new XElement (project.Root.Name.Namespace + propertyName));
			}
			property.Value = unevaluatedPropertyValue;
			// Each set saves the project file at once, where the real project system edits the
			// project in memory.
			project.Save (path);
			return Task.CompletedTask;
		}
	}

	/// <summary>Composes an extension over one project folder and uses its providers as the host does.</summary>
	public sealed class ProjectHost : IDisposable
	{
		readonly CompositionContainer container;

		public ProjectHost (Assembly extension, string projectFolder)
		{
			var catalog = new AggregateCatalog (new AssemblyCatalog (extension), new TypeCatalog (typeof (FolderItemProvider)));
			container = new CompositionContainer (catalog, CompositionOptions.DisableSilentRejection);
			container.ComposeExportedValue (FolderItemProvider.FolderContract, projectFolder);
			var projectFile = Directory.GetFiles (projectFolder, "*.csproj").FirstOrDefault () ?? Path.Combine (projectFolder, "Project.csproj");
			Properties = new ProjectFileProperties (projectFile);
		}

		public IProjectProperties Properties { get; }

		IEnumerable<Lazy<IInterceptingPropertyValueProvider, IDictionary<string, object>>> Interceptors
			=> container.GetExports<IInterceptingPropertyValueProvider, IDictionary<string, object>> ();

		public IEnumerable<string> InterceptedPropertyNames => Interceptors.SelectMany (e => (string[]) e.Metadata ["PropertyNames"]);

		public IEnumerable<string> EnumProviderNames
			=> container.GetExports<IDynamicEnumValuesProvider, IDictionary<string, object>> ().Select (e => (string) e.Metadata ["Name"]);

		IInterceptingPropertyValueProvider Interceptor (string propertyName)
			=> Interceptors.Single (e => ((string[]) e.Metadata ["PropertyNames"]).Contains (propertyName)).Value;

		/// <summary>This host does no MSBuild evaluation: the evaluated value is the written one.</summary>
		public async Task<string> GetEvaluatedPropertyValueAsync (string propertyName)
		{
			// No MSBuild evaluation is done here, so a property that is only defined through other
			// properties or imports reads as empty, where the real host would give its evaluated
			// value.
			var value = await Properties.GetUnevaluatedPropertyValueAsync (propertyName).ConfigureAwait (false) ?? string.Empty;
			return await Interceptor (propertyName).OnGetEvaluatedPropertyValueAsync (propertyName, value, Properties).ConfigureAwait (false);
		}

		public async Task<string> GetUnevaluatedPropertyValueAsync (string propertyName)
		{
			var value = await Properties.GetUnevaluatedPropertyValueAsync (propertyName).ConfigureAwait (false) ?? string.Empty;
			return await Interceptor (propertyName).OnGetUnevaluatedPropertyValueAsync (propertyName, value, Properties).ConfigureAwait (false);
		}

		/// <summary>A value that the interceptor hands back is written to the project; null writes nothing.</summary>
		public async Task SetPropertyValueAsync (string propertyName, string unevaluatedPropertyValue)
		{
			var value = await Interceptor (propertyName).OnSetPropertyValueAsync (propertyName, unevaluatedPropertyValue, Properties).ConfigureAwait (false);
			if (value != null)
				await Properties.SetPropertyValueAsync (propertyName, value).ConfigureAwait (false);
		}

		public Task<IDynamicEnumValuesGenerator> GetEnumGeneratorAsync (string providerName)
			=> container.GetExports<IDynamicEnumValuesProvider, IDictionary<string, object>> ()
				.Single (e => (string) e.Metadata ["Name"] == providerName).Value.GetProviderAsync (new List<NameValuePair> ());

		public void Dispose () => container.Dispose ();
	}
}
