/*
 * These tests cover each job of the extension end to end through the ProjectHost of the one shared
 * ProjectFixture, so every test reads and writes the same copy of the sample project. Reads go
 * through the interceptors and enum providers exactly as the example program uses them. Checks on
 * stored values read the csproj or AndroidManifest.xml back from disk rather than trusting the
 * host. The manifest write test sets properties other than those the read test expects, so the two
 * can run in either order.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests;

/// <summary>One test a job, through the composed extension.</summary>
[Collection ("Project")]
public sealed class JobTests
{
	readonly ProjectFixture project;

	public JobTests (ProjectFixture project) => this.project = project;

	/// <summary>
	/// Each listed value is flattened to "Name=DisplayName", so a whole list, and its order,
	/// compares as one string array.
	/// </summary>
	async Task<string[]> ListedAsync (string provider)
		=> (await (await project.Host.GetEnumGeneratorAsync (provider)).GetListedValuesAsync ()).Select (v => $"{v.Name}={v.DisplayName}").ToArray ();

	// Each fixed list in its order; a listed name is accepted as typed, other casing is not.
	[Theory]
	[InlineData ("AndroidHttpClientEnumProvider", "System.Net.Http.HttpClientHandler=Managed", "Xamarin.Android.Net.AndroidClientHandler=Android", "System.Net.Http.MonoWebRequestHandler, System.Net.Http=Legacy")]
	[InlineData ("AndroidPackageFormatEnumProvider", "apk=APK", "aab=Android Bundle (AAB)")]
	[InlineData ("AndroidTlsEnumProvider", "legacy=Legacy", "btls=BTLS")]
	[InlineData ("ApplicationInstallLocationEnumProvider", "internalOnly=Internal only", "auto=Prefer internal", "preferExternal=Prefer external")]
	[InlineData ("CodeShrinkerEnumProvider", "proguard=ProGuard", "r8=R8")]
	[InlineData ("DebuggerEnumProvider", "Xamarin=Xamarin", "Native=Native")]
	[InlineData ("TrimModeEnumProvider", "link=Link", "copyused=Copy used")]
	public async Task FixedOptionListsAcceptOnlyTheirNames (string provider, params string[] expected)
	{
		Assert.Equal (expected, await ListedAsync (provider));

		var generator = await project.Host.GetEnumGeneratorAsync (provider);
		Assert.False (generator.AllowCustomValues);
		// The name is the text before the last '=': "apk=APK" gives "apk".
		foreach (var name in expected.Select (e => e.Substring (0, e.LastIndexOf ('=')))) {
			Assert.Equal (name, (await generator.TryCreateEnumValueAsync (name))?.Name);
			// The probe flips the case, so "apk" is tried as "APK"; it must give null because
			// matching is exact, while the unchanged name must give back a value with that same
			// name.
			Assert.Null (await generator.TryCreateEnumValueAsync (name.ToUpperInvariant () == name ? name.ToLowerInvariant () : name.ToUpperInvariant ()));
		}
	}

	[Fact]
	public async Task ApplicationIconsListThePngFilesOfDrawableAndMipmapFolders ()
	{
		// For these icons the name and the display name are the same file name, and the list keeps
		// this order.
		Assert.Equal (new[] { "icon.png=icon.png", "appicon.png=appicon.png" }, await ListedAsync ("ApplicationIconEnumProvider"));
	}

	[Fact]
	public async Task SdkVersionsListTheSdkPlatformsHighestFirst ()
	{
		// This relies on the fixture pointing ANDROID_HOME at example/sdk, whose platform folders
		// carry the Platform.Version values shown in the display names.
		Assert.Equal (new[] { "35=Android 15 (API 35)", "34=Android 14 (API 34)", "33=Android 13 (API 33)" }, await ListedAsync ("SdkVersionEnumProvider"));
	}

	[Fact]
	public async Task ManifestPropertiesReadTheManifest ()
	{
		// Both evaluated and unevaluated reads are answered from the manifest, whatever the
		// project file holds.
		Assert.Equal ("com.example.sample", await project.Host.GetEvaluatedPropertyValueAsync ("AndroidManifestApplicationPackageName"));
		Assert.Equal ("Sample", await project.Host.GetUnevaluatedPropertyValueAsync ("AndroidManifestApplicationName"));
		Assert.Equal ("@style/AppTheme", await project.Host.GetEvaluatedPropertyValueAsync ("AndroidManifestApplicationTheme"));
		// The minimum SDK is stored as an int in the manifest object and read back as the text
		// "21".
		Assert.Equal ("21", await project.Host.GetEvaluatedPropertyValueAsync ("AndroidManifestMinimumSdkVersion"));
	}

	[Fact]
	public async Task ManifestPropertiesWriteTheManifestFileAndNotTheProject ()
	{
		var android = (System.Xml.Linq.XNamespace) "http://schemas.android.com/apk/res/android";
		// The project text is captured first so that the last assertion can show no manifest
		// property touched Sample.csproj.
		var project = File.ReadAllText (Path.Combine (this.project.Folder, "Sample.csproj"));
		var sets = new[] {
			("AndroidManifestApplicationIcon", "@drawable/icon"),
			("AndroidManifestApplicationInstallLocation", "preferExternal"),
			("AndroidManifestApplicationVersionName", "2.0"),
			("AndroidManifestApplicationVersionNumber", "7"),
			("AndroidManifestTargetSdkVersion", "35"),
		};
		foreach (var (name, value) in sets) {
			await this.project.Host.SetPropertyValueAsync (name, value);
			// The read right after each set shows it sees the manifest that the set saved.
			Assert.Equal (value, await this.project.Host.GetEvaluatedPropertyValueAsync (name));
		}

		var manifest = this.project.Manifest;
		// The icon sits on the application element and targetSdkVersion on uses-sdk, while the
		// other three are attributes of the root element.
		Assert.Equal ("@drawable/icon", (string) manifest.Element ("application").Attribute (android + "icon"));
		Assert.Equal ("preferExternal", (string) manifest.Attribute (android + "installLocation"));
		Assert.Equal ("2.0", (string) manifest.Attribute (android + "versionName"));
		Assert.Equal ("7", (string) manifest.Attribute (android + "versionCode"));
		Assert.Equal ("35", (string) manifest.Element ("uses-sdk").Attribute (android + "targetSdkVersion"));
		Assert.Equal (project, File.ReadAllText (Path.Combine (this.project.Folder, "Sample.csproj")));
	}

	[Fact]
	public async Task BundleFormatAlsoSetsAapt2AndOnePackage ()
	{
		await project.Host.SetPropertyValueAsync ("AndroidPackageFormat", "aab");

		// ProjectProperty reads Sample.csproj from disk, so these assertions check what was saved,
		// not what the host caches.
		Assert.Equal ("aab", project.ProjectProperty ("AndroidPackageFormat"));
		Assert.Equal ("True", project.ProjectProperty ("AndroidUseAapt2"));
		Assert.Equal ("False", project.ProjectProperty ("AndroidCreatePackagePerAbi"));
	}

	[Fact]
	public async Task EmbedAssembliesIsStoredInverted ()
	{
		await project.Host.SetPropertyValueAsync ("EmbedAssembliesIntoApk", "true");
		// The stored value is the opposite of the one set: "true" is saved as "False", and a read
		// inverts it back to "True", in that casing.
		Assert.Equal ("False", project.ProjectProperty ("EmbedAssembliesIntoApk"));
		Assert.Equal ("True", await project.Host.GetUnevaluatedPropertyValueAsync ("EmbedAssembliesIntoApk"));

		await project.Host.SetPropertyValueAsync ("EmbedAssembliesIntoApk", "False");
		Assert.Equal ("True", project.ProjectProperty ("EmbedAssembliesIntoApk"));
		Assert.Equal ("False", await project.Host.GetUnevaluatedPropertyValueAsync ("EmbedAssembliesIntoApk"));
	}

	[Fact]
	public async Task SupportedEncodingsAreTokensOfMandroidI18n ()
	{
		await project.Host.SetPropertyValueAsync ("SupportedEncodingsCjk", "True");

		// The West token already in the project stays first, and CJK is appended with a trailing
		// semicolon.
		Assert.Equal ("West;CJK;", project.ProjectProperty ("MandroidI18n"));
		Assert.Equal ("True", await project.Host.GetEvaluatedPropertyValueAsync ("SupportedEncodingsCjk"));
		Assert.Equal ("False", await project.Host.GetEvaluatedPropertyValueAsync ("SupportedEncodingsRare"));
	}

	[Theory]
	[InlineData ("SupportedEncodingsDescription")]
	[InlineData ("AndroidManifestRequiredPermissionsDescription")]
	[InlineData ("AndroidManifestRequiredPermissionsHelpLink")]
	public async Task DescriptionsAndHelpLinkHoldNoValue (string name)
	{
		await project.Host.SetPropertyValueAsync (name, "text");

		// Null means no element of that name was written to the csproj at all.
		Assert.Null (project.ProjectProperty (name));
		Assert.Equal ("", await project.Host.GetEvaluatedPropertyValueAsync (name));
	}
}
