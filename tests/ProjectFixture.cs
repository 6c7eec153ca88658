/*
 * Provides the one fixture shared by every test in the "Project" collection: a fresh temporary
 * copy of example/sample and a ProjectHost composed over it, as the example program composes one.
 * The constructor points ANDROID_HOME at example/sdk before composing, and tests that need their
 * own state build further folders and hosts through NewFolder and NewHost. All folders sit under
 * one temporary root that Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using HostStubs;
using Xamarin.VisualStudio.Android.DotNetProperties;
using Xunit;

namespace Tests;

/// <summary>A copy of the example's sample project, composed as the example composes it.</summary>
public sealed class ProjectFixture : IDisposable
{
	/// <summary>
	/// The walk climbs from the test output folder until a folder holding "example" is found; if no
	/// ancestor has one, the parent becomes null and Path.Combine throws.
	/// </summary>
	public static readonly string Root = FindRoot (AppDomain.CurrentDomain.BaseDirectory);
	public static readonly string SampleSdk = Path.Combine (Root, "example", "sdk");
	/// <summary>
	/// One root per process holds every folder this fixture and the tests create, so Dispose
	/// removes them all with one delete.
	/// </summary>
	static readonly string TempRoot = Path.Combine (Path.GetTempPath (), "dotnetproperties-" + Guid.NewGuid ().ToString ("N"));

	public ProjectFixture ()
	{
		// The variable is set before the host is composed, and because it is process-wide the SDK
		// listing of every later read comes from example/sdk.
		Environment.SetEnvironmentVariable ("ANDROID_HOME", SampleSdk);
		Folder = NewFolder (Path.Combine (Root, "example", "sample"));
		Host = NewHost (Folder);
	}

	public string Folder { get; }
	public ProjectHost Host { get; }

	public XElement Manifest => XDocument.Load (Path.Combine (Folder, "AndroidManifest.xml")).Root;

	public string ProjectProperty (string name)
		=> XDocument.Load (Path.Combine (Folder, "Sample.csproj")).Descendants (name).SingleOrDefault ()?.Value;

	public static ProjectHost NewHost (string folder) => new ProjectHost (typeof (VSPackage).Assembly, folder);

	/// <summary>A new temporary folder, with a copy of <paramref name="from"/> when given.</summary>
	public static string NewFolder (string from = null, params string[] files)
	{
		var folder = Path.Combine (TempRoot, Guid.NewGuid ().ToString ("N"));
		Directory.CreateDirectory (folder);
		if (from != null)
			foreach (var file in Directory.GetFiles (from, "*", SearchOption.AllDirectories))
				files = files.Append (file.Substring (from.Length + 1)).ToArray ();
		foreach (var file in files) {
			var target = Path.Combine (folder, file);
			Directory.CreateDirectory (Path.GetDirectoryName (target));
			// A listed file that does not exist in the source folder, or any file when no source
			// folder is given, is created empty.
			if (from != null && File.Exists (Path.Combine (from, file)))
				File.Copy (Path.Combine (from, file), target);
			else
				File.WriteAllText (target, "");
		}
		return folder;
	}

	static string FindRoot (string folder)
		=> Directory.Exists (Path.Combine (folder, "example")) ? folder : FindRoot (Path.GetDirectoryName (folder.TrimEnd (Path.DirectorySeparatorChar)));

	public void Dispose ()
	{
		Host.Dispose ();
		Directory.Delete (TempRoot, true);
	}
}

// One collection: ANDROID_HOME is process-wide.
[CollectionDefinition ("Project")]
public sealed class ProjectCollection : ICollectionFixture<ProjectFixture>
{
}
