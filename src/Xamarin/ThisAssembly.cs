/*
 * Build and source-control metadata for this assembly, grouped into nested classes of constants.
 * Because they are const, their values are copied into any code that references them at compile
 * time.
 */
namespace Xamarin
{
	/// <summary>
	/// Automatically generated class with assembly and NuGet info.
	/// </summary>
	class ThisAssembly
	{
		public const string SimpleVersion = "17.0.0";
		public const string Version = "17.0.0.343";
		public const string InformationalVersion = "17.0.0.343-d17-0+fb07a17";

		/// <summary>
		/// Target framework and platform settings, given both as separate parts and as combined
		/// monikers.
		/// </summary>
		public static class Project
		{
			public const string RootNamespace = "Xamarin.VisualStudio.Android.DotNetProperties";
			public const string AssemblyName = "Xamarin.VisualStudio.Android.DotNetProperties";
			public const string ProjectGuid = "{97E360B5-38D6-4771-9C2B-EDBDB6D88F2D}";
			public const string RootSuffix = "";
			public const string TargetFrameworkVersion = "v4.7.2";
			public const string TargetFrameworkIdentifier = ".NETFramework";
			public const string TargetFrameworkMoniker = ".NETFramework,Version=v4.7.2";
			public const string TargetPlatformVersion = "7.0";
			public const string TargetPlatformIdentifier = "Windows";
			public const string TargetPlatformMoniker = "Windows,Version=7.0";
		}

		/// <summary>
		/// Source-control state; IsDirtyString holds the same value as IsDirty, as text.
		/// </summary>
		public class Git
		{
			public const bool IsDirty = true;
			public const string IsDirtyString = "true";
			public const string Branch = "d17-0";
			public const string Commit = "fb07a17";
			public const string Sha = "fb07a17eff3f01eff0c558d97a6d9224ddde4b37";
			public const string Commits = "343";
			public const string Tag = "";
			public const string BaseTag = "";

			public class BaseVersion
			{
				public const string Major = "17";
				public const string Minor = "0";
				public const string Patch = "0";
			}

			/// <summary>
			/// SemVer Patch carries the commit count from Commits, while BaseVersion keeps Patch at
			/// zero.
			/// </summary>
			public class SemVer
			{
				public const string Major = "17";
				public const string Minor = "0";
				public const string Patch = "343";
				public const string Label = "";
				public const string DashLabel = "";
				public const string Source = "File";
			}
		}

		/// <summary>
		/// PackageGuid and CommandSetGuid repeat the strings held in the Guids class.
		/// </summary>
		public static class Vsix
		{
			public const string PackageGuid = "455963C5-B5C5-4534-A39B-9428CCB64F90";
			public const string CommandSetGuid = "2FAEA943-0F5D-4C6E-8B14-B27B75FEFB6D";
			public const string Identifier = "Xamarin.VisualStudio.Android.DotNetProperties";
			public const string Name = "Xamarin.VisualStudio.Android.DotNetProperties";
			public const string Description = "Xamarin.VisualStudio.Android.DotNetProperties";
			public const string Author = "Xamarin";
		}
	}
}
