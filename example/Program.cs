/*
 * The start: does Visual Studio's part for this extension over one project folder. It composes the
 * extension through MEF, applies each Name=Value given after the folder through the interceptor of
 * that property, then prints every intercepted property and every enum provider's listed values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using HostStubs;
using Xamarin.VisualStudio.Android.DotNetProperties;

namespace Example;

static class Program
{
	static async Task<int> Main (string[] args)
	{
		if (args.Length == 0) {
			Console.Error.WriteLine ("usage: Example.exe PROJECT-FOLDER [Name=Value ...]");
			return 2;
		}

		using var host = new ProjectHost (typeof (VSPackage).Assembly, args [0]);
		foreach (var set in args.Skip (1)) {
			var equals = set.IndexOf ('=');
			await host.SetPropertyValueAsync (set.Substring (0, equals), set.Substring (equals + 1));
		}

		Console.WriteLine ("Properties (evaluated | unevaluated):");
		foreach (var name in host.InterceptedPropertyNames.OrderBy (n => n, StringComparer.Ordinal))
			Console.WriteLine ($"  {name} = {await host.GetEvaluatedPropertyValueAsync (name)} | {await host.GetUnevaluatedPropertyValueAsync (name)}");

		Console.WriteLine ("Enum providers:");
		foreach (var name in host.EnumProviderNames.OrderBy (n => n, StringComparer.Ordinal)) {
			var values = await (await host.GetEnumGeneratorAsync (name)).GetListedValuesAsync ();
			Console.WriteLine ($"  {name}: {string.Join (", ", values.Select (v => $"{v.Name} ({v.DisplayName})"))}");
		}
		return 0;
	}
}
