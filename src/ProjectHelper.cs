/*
 * Finds project items by file name through the project system's item provider.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.VisualStudio.ProjectSystem;

namespace Xamarin.VisualStudio.DotNetProperties;

internal static class ProjectHelper
{
	/// <summary>
	/// Gives the full path of the first project item whose file name is <paramref name="fileName"/>,
	/// ignoring case, or null when the project has none.
	/// </summary>
	internal static async Task<string> FindItemPathAsync (IProjectItemProvider projectItemProvider, string fileName)
	{
		var items = await projectItemProvider.GetItemsAsync ().ConfigureAwait (true);
		return items.FirstOrDefault (item => string.Equals (Path.GetFileName (item.EvaluatedInclude), fileName, StringComparison.OrdinalIgnoreCase))
			?.EvaluatedIncludeAsFullPath;
	}
}
