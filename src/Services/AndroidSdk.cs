/*
 * Lists the Android platforms installed in the SDK folder that ANDROID_HOME (or ANDROID_SDK_ROOT)
 * names: one version for each platforms/android-N folder, where N is the API level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace Xamarin.VisualStudio.Android.Services;

public interface IAndroidVersion
{
	int ApiLevel { get; }
	string DisplayName { get; }
}

public interface IAndroidSdk
{
	IEnumerable<IAndroidVersion> GetAllAndroidVersions ();
}

sealed class AndroidVersion : IAndroidVersion
{
	public AndroidVersion (int apiLevel, string displayName)
	{
		ApiLevel = apiLevel;
		DisplayName = displayName;
	}

	public int ApiLevel { get; }
	public string DisplayName { get; }
}

[Export (typeof (IAndroidSdk))]
sealed class AndroidSdk : IAndroidSdk
{
	const string PlatformPrefix = "android-";

	public IEnumerable<IAndroidVersion> GetAllAndroidVersions ()
	{
		// ANDROID_HOME wins when both variables are set; ANDROID_SDK_ROOT is read only when
		// ANDROID_HOME is unset.
		var sdk = Environment.GetEnvironmentVariable ("ANDROID_HOME") ?? Environment.GetEnvironmentVariable ("ANDROID_SDK_ROOT");
		var platforms = sdk == null ? null : Path.Combine (sdk, "platforms");
		// With no variable, or a variable naming a folder without platforms, the list is empty and
		// nothing throws.
		if (platforms == null || !Directory.Exists (platforms))
			return Enumerable.Empty<IAndroidVersion> ();

		var versions = new List<IAndroidVersion> ();
		// Versions come back in the order the directory listing gives them; nothing is sorted
		// here.
		foreach (var folder in Directory.GetDirectories (platforms, PlatformPrefix + "*")) {
			// The text after the prefix must parse as an int: android-33 gives 33, while
			// android-preview is skipped.
			if (!int.TryParse (Path.GetFileName (folder).Substring (PlatformPrefix.Length), out var apiLevel))
				continue;
			var platformVersion = ReadPlatformVersion (Path.Combine (folder, "source.properties"));
			// With source.properties holding Platform.Version=14 under android-34 this gives
			// "Android 14 (API 34)"; without that file or line it gives "API 34".
			var displayName = platformVersion == null ? $"API {apiLevel}" : $"Android {platformVersion} (API {apiLevel})";
			versions.Add (new AndroidVersion (apiLevel, displayName));
		}
		return versions;
	}

	// source.properties holds lines such as "Platform.Version=14".
	static string ReadPlatformVersion (string sourceProperties)
	{
		if (!File.Exists (sourceProperties))
			return null;
		// Splitting into at most two parts keeps any later '=' inside the value; the first
		// matching line wins, and null comes back when none matches.
		return File.ReadLines (sourceProperties)
			.Select (line => line.Split (new[] { '=' }, 2))
			.Where (pair => pair.Length == 2 && pair [0].Trim () == "Platform.Version")
			.Select (pair => pair [1].Trim ())
			.FirstOrDefault ();
	}
}
