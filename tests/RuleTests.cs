/*
 * These tests check the rules the jobs depend on: how icons and SDK folders are chosen and sorted,
 * how encoding tokens are added and removed, which package format counts as a bundle, and what
 * happens on bad input or with no manifest. Tests that need their own state build an empty or
 * hand-made folder through ProjectFixture.NewFolder and compose a separate host over it with
 * NewHost. Tests that read the shared sample use the fixture's host, and the SDK test puts
 * ANDROID_HOME back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using HostStubs;
using Xunit;

namespace Tests;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
[Collection ("Project")]
public sealed class RuleTests
{
	readonly ProjectFixture project;

	public RuleTests (ProjectFixture project) => this.project = project;

	static async Task<string[]> ListedNamesAsync (ProjectHost host, string provider)
		=> (await (await host.GetEnumGeneratorAsync (provider)).GetListedValuesAsync ()).Select (v => v.Name).ToArray ();

	[Fact]
	public async Task IconsAreDrawableOrMipmapPngsOneFolderDeepListedOnce ()
	{
		// Expected: icon.png is listed once although it sits in both drawable and drawable-hdpi,
		// and Launcher.PNG counts despite its upper-case extension. deep.png is two folders down,
		// main.png is under layout, notes.txt is not a png, and round.png sits directly under
		// Resources, so all four are left out.
		var folder = ProjectFixture.NewFolder (null,
			"Resources/drawable/icon.png", "Resources/drawable-hdpi/icon.png", "Resources/mipmap-xhdpi/Launcher.PNG",
			"Resources/drawable/sub/deep.png", "Resources/layout/main.png", "Resources/drawable/notes.txt", "Resources/round.png");
		using var host = ProjectFixture.NewHost (folder);

		Assert.Equal (new[] { "icon.png", "Launcher.PNG" }, await ListedNamesAsync (host, "ApplicationIconEnumProvider"));
		var generator = await host.GetEnumGeneratorAsync ("ApplicationIconEnumProvider");
		Assert.NotNull (await generator.TryCreateEnumValueAsync ("icon.png"));
		// Accepting a typed name is case-sensitive, unlike the extension check.
		Assert.Null (await generator.TryCreateEnumValueAsync ("Icon.png"));
	}

	[Fact]
	public async Task SdkVersionsSortByApiLevelAsNumbers ()
	{
		var sdk = ProjectFixture.NewFolder (null, "platforms/android-9/x", "platforms/android-33/x", "platforms/android-10/x", "platforms/android-preview/x");
		try {
			Environment.SetEnvironmentVariable ("ANDROID_HOME", sdk);
			// The order is numeric and descending, giving 33, 10, 9 rather than a string order;
			// android-preview does not parse and is dropped.
			Assert.Equal (new[] { "33", "10", "9" }, await ListedNamesAsync (project.Host, "SdkVersionEnumProvider"));
			var generator = await project.Host.GetEnumGeneratorAsync ("SdkVersionEnumProvider");
			Assert.Equal ("API 10", (await generator.TryCreateEnumValueAsync ("10")).DisplayName);
			Assert.Null (await generator.TryCreateEnumValueAsync ("API 10"));
		} finally {
			// The variable is put back in finally because it is process-wide and the shared host
			// reads it on every listing.
			Environment.SetEnvironmentVariable ("ANDROID_HOME", ProjectFixture.SampleSdk);
		}
	}

	[Fact]
	public async Task SupportedEncodingsAddAndRemoveOnlyTheirOwnToken ()
	{
		using var host = ProjectFixture.NewHost (ProjectFixture.NewFolder ());
		async Task<string> SetAsync (string name, string value)
		{
			await host.SetPropertyValueAsync (name, value);
			return await host.Properties.GetUnevaluatedPropertyValueAsync ("MandroidI18n");
		}

		// Trace: an empty property becomes "CJK;". Setting CJK again adds nothing, "TRUE" adds
		// West, "false" for an absent token and "maybe" both leave the value as it is, and "False"
		// removes only CJK.
		Assert.Equal ("CJK;", await SetAsync ("SupportedEncodingsCjk", "true"));
		Assert.Equal ("CJK;", await SetAsync ("SupportedEncodingsCjk", "True"));
		Assert.Equal ("CJK;West;", await SetAsync ("SupportedEncodingsWest", "TRUE"));
		Assert.Equal ("CJK;West;", await SetAsync ("SupportedEncodingsRare", "false"));
		Assert.Equal ("CJK;West;", await SetAsync ("SupportedEncodingsOther", "maybe"));
		Assert.Equal ("West;", await SetAsync ("SupportedEncodingsCjk", "False"));

		await host.Properties.SetPropertyValueAsync ("MandroidI18n", "West");
		// An existing token without a trailing semicolon is kept, and the new one is appended
		// after it.
		Assert.Equal ("West;CJK;", await SetAsync ("SupportedEncodingsCjk", "True"));
		Assert.Equal ("True", await host.GetEvaluatedPropertyValueAsync ("SupportedEncodingsWest"));

		await host.Properties.SetPropertyValueAsync ("MandroidI18n", "cjk;Mideast");
		// Token matching is case-sensitive, so "cjk" does not count as CJK, while Mideast counts
		// even with no trailing semicolon.
		Assert.Equal ("False", await host.GetEvaluatedPropertyValueAsync ("SupportedEncodingsCjk"));
		Assert.Equal ("True", await host.GetEvaluatedPropertyValueAsync ("SupportedEncodingsMideast"));
	}

	[Theory]
	[InlineData ("apk")]
	[InlineData ("AAB")]
	public async Task OnlyTheExactBundleFormatSetsTheRelatedProperties (string format)
	{
		using var host = ProjectFixture.NewHost (ProjectFixture.NewFolder ());

		// "apk" is not a bundle, and "AAB" differs from "aab" only in case, so neither adds the
		// related properties; the format itself is still stored exactly as given.
		await host.SetPropertyValueAsync ("AndroidPackageFormat", format);

		Assert.Equal (format, await host.Properties.GetUnevaluatedPropertyValueAsync ("AndroidPackageFormat"));
		Assert.Null (await host.Properties.GetUnevaluatedPropertyValueAsync ("AndroidUseAapt2"));
		Assert.Null (await host.Properties.GetUnevaluatedPropertyValueAsync ("AndroidCreatePackagePerAbi"));
	}

	[Theory]
	[InlineData ("AndroidManifestMinimumSdkVersion")]
	[InlineData ("AndroidManifestTargetSdkVersion")]
	public async Task NonNumericSdkVersionFaultsWithoutSaving (string name)
	{
		var manifest = Path.Combine (project.Folder, "AndroidManifest.xml");
		var before = File.ReadAllText (manifest);
		// The value is read before the set so the test can show that a failed set changes neither
		// the file nor later reads.
		var value = await project.Host.GetEvaluatedPropertyValueAsync (name);

		await Assert.ThrowsAsync<FormatException> (() => project.Host.SetPropertyValueAsync (name, "34x"));

		Assert.Equal (before, File.ReadAllText (manifest));
		Assert.Equal (value, await project.Host.GetEvaluatedPropertyValueAsync (name));
	}

	// A project composed after another's manifest was read gets none of it, and finds its own once added.
	[Fact]
	public async Task WithoutManifestReadsAreEmptyAndSetsWriteNothingUntilOneIsAdded ()
	{
		// Reading the shared sample first means another project's manifest has already been
		// loaded; the new host must still show none of it.
		await project.Host.GetEvaluatedPropertyValueAsync ("AndroidManifestApplicationName");
		var folder = ProjectFixture.NewFolder ();
		using var host = ProjectFixture.NewHost (folder);
		// The RequiredPermissions description and help link are excluded because they hold no
		// value; nine manifest properties remain.
		var names = host.InterceptedPropertyNames.Where (n => n.StartsWith ("AndroidManifest") && !n.StartsWith ("AndroidManifestRequired")).ToArray ();
		foreach (var name in names)
			await host.SetPropertyValueAsync (name, "x");
		var values = await Task.WhenAll (names.Select (host.GetEvaluatedPropertyValueAsync));

		Assert.Equal (9, values.Length);
		Assert.All (values, value => Assert.Equal ("", value));
		// The folder stays empty: with no manifest every set hands back null, so not even a
		// project file is created.
		Assert.Empty (Directory.GetFileSystemEntries (folder));

		// The same host finds a manifest added later, on its very next read.
		File.Copy (Path.Combine (ProjectFixture.Root, "example", "sample", "AndroidManifest.xml"), Path.Combine (folder, "AndroidManifest.xml"));
		Assert.Equal ("com.example.sample", await host.GetEvaluatedPropertyValueAsync ("AndroidManifestApplicationPackageName"));
	}
}
