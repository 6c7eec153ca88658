/*
 * Loads an AndroidManifest.xml and exposes the values that the manifest-backed property providers
 * read and write. Save writes the document back to the file it came from.
 */
using System.ComponentModel.Composition;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Xamarin.VisualStudio.Android.Services;

public interface IAndroidManifestService
{
	IAndroidApplicationManifest GetAndroidAppManifest (string path);
}

public interface IAndroidApplicationManifest
{
	string ApplicationLabel { get; set; }
	string ApplicationIcon { get; set; }
	string ApplicationTheme { get; set; }
	string PackageName { get; set; }
	string VersionCode { get; set; }
	string VersionName { get; set; }
	string InstallLocation { get; set; }
	int MinSdkVersion { get; set; }
	int TargetSdkVersion { get; set; }
	void Save ();
}

/// <summary>
/// Each call to GetAndroidAppManifest builds a new AndroidApplicationManifest, which reads the file
/// again, so two results for one path do not see each other's edits until one is saved and the file
/// is loaded anew; a path with no file makes XDocument.Load throw.
/// </summary>
[Export (typeof (IAndroidManifestService))]
sealed class AndroidManifestService : IAndroidManifestService
{
	public IAndroidApplicationManifest GetAndroidAppManifest (string path) => new AndroidApplicationManifest (path);
}

sealed class AndroidApplicationManifest : IAndroidApplicationManifest
{
	static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

	readonly string path;
	readonly XDocument document;

	internal AndroidApplicationManifest (string path)
	{
		this.path = path;
		// PreserveWhitespace keeps the file's own spacing and line breaks, so a Save changes only
		// the attributes that were set.
		document = XDocument.Load (path, LoadOptions.PreserveWhitespace);
	}

	/// <summary>
	/// Setters write to this root element or to its application or uses-sdk child; getters never
	/// create an element.
	/// </summary>
	XElement Manifest => document.Root;

	// <application> and <uses-sdk> are created on the first write when the manifest lacks them.
	XElement Child (string name)
	{
		// The name has no namespace, so only a child without one matches, and a created child gets
		// none either.
		var element = Manifest.Element (name);
		if (element == null)
			Manifest.Add (element = new XElement (name));
		return element;
	}

	/// <summary>
	/// A missing or non-numeric attribute reads as 0: "21" gives 21, while null or "34x" gives 0.
	/// </summary>
	static int ToInt (string value) => int.TryParse (value, out var number) ? number : 0;

	public string ApplicationLabel {
		// With no application element the ?. yields null, so the getter gives null without adding
		// anything; only the setter goes through Child and creates it.
		get => (string) Manifest.Element ("application")?.Attribute (AndroidNs + "label");
		// SetAttributeValue with a null value removes the attribute instead of writing an empty
		// one.
		set => Child ("application").SetAttributeValue (AndroidNs + "label", value);
	}

	public string ApplicationIcon {
		get => (string) Manifest.Element ("application")?.Attribute (AndroidNs + "icon");
		set => Child ("application").SetAttributeValue (AndroidNs + "icon", value);
	}

	public string ApplicationTheme {
		get => (string) Manifest.Element ("application")?.Attribute (AndroidNs + "theme");
		set => Child ("application").SetAttributeValue (AndroidNs + "theme", value);
	}

	public string PackageName {
		// The package attribute has no namespace, unlike the android-prefixed attributes the other
		// properties use.
		get => (string) Manifest.Attribute ("package");
		set => Manifest.SetAttributeValue ("package", value);
	}

	public string VersionCode {
		get => (string) Manifest.Attribute (AndroidNs + "versionCode");
		set => Manifest.SetAttributeValue (AndroidNs + "versionCode", value);
	}

	public string VersionName {
		get => (string) Manifest.Attribute (AndroidNs + "versionName");
		set => Manifest.SetAttributeValue (AndroidNs + "versionName", value);
	}

	public string InstallLocation {
		get => (string) Manifest.Attribute (AndroidNs + "installLocation");
		set => Manifest.SetAttributeValue (AndroidNs + "installLocation", value);
	}

	public int MinSdkVersion {
		get => ToInt ((string) Manifest.Element ("uses-sdk")?.Attribute (AndroidNs + "minSdkVersion"));
		// The int is stored through SetAttributeValue as its text, so 35 becomes "35".
		set => Child ("uses-sdk").SetAttributeValue (AndroidNs + "minSdkVersion", value);
	}

	public int TargetSdkVersion {
		get => ToInt ((string) Manifest.Element ("uses-sdk")?.Attribute (AndroidNs + "targetSdkVersion"));
		set => Child ("uses-sdk").SetAttributeValue (AndroidNs + "targetSdkVersion", value);
	}

	// Written back without a byte-order mark, as the file is read by the Android build tools.
	public void Save ()
	{
		// The false argument truncates the file instead of appending to it.
		using var writer = new StreamWriter (path, false, new UTF8Encoding (false));
		document.Save (writer);
	}
}
