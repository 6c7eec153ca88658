/*
 * Collects the shared string names: a manifest file name, a build action, and the page-schema
 * property names. The providers' export attributes and cross-property writes refer to these names.
 * The nested static classes only group the constants.
 */
namespace Xamarin.VisualStudio.Android.DotNetProperties
{
    internal static class Constants
    {
        // Android project constants.
        internal static class Android
        {
            internal const string ManifestFileName = "AndroidManifest.xml";
        }

        // Custom build actions we need.
        internal static class BuildActions
        {
            public const string AndroidResource = "AndroidResource";
        }

        // Property names specific to the Android VS.NET property page schema.
        internal static class PropertyNames
        {
            /// <summary>
            /// The package-format provider writes False to this property whenever the bundle format
            /// "aab" is chosen.
            /// </summary>
            internal const string AndroidCreatePackagePerAbi = "AndroidCreatePackagePerAbi";

            // common
            internal const string AndroidLinkTool = "AndroidLinkTool";

            // Application
            internal const string AndroidManifestApplicationName = "AndroidManifestApplicationName";

            internal const string AndroidManifestApplicationPackageName = "AndroidManifestApplicationPackageName";

            internal const string AndroidManifestApplicationIcon = "AndroidManifestApplicationIcon";

            internal const string AndroidManifestApplicationTheme = "AndroidManifestApplicationTheme";

            internal const string AndroidManifestApplicationVersionNumber = "AndroidManifestApplicationVersionNumber";

            internal const string AndroidManifestApplicationVersionName = "AndroidManifestApplicationVersionName";

            internal const string AndroidManifestApplicationInstallLocation = "AndroidManifestApplicationInstallLocation";

            internal const string AndroidManifestMinimumSdkVersion = "AndroidManifestMinimumSdkVersion";

            internal const string AndroidManifestTargetSdkVersion = "AndroidManifestTargetSdkVersion";

            internal const string AndroidManifestRequiredPermissionsDescription = "AndroidManifestRequiredPermissionsDescription";

            /// <summary>
            /// Export key for the help-link provider, which carries no capability restriction.
            /// </summary>
            internal const string AndroidManifestRequiredPermissionsHelpLink = "AndroidManifestRequiredPermissionsHelpLink";

            /// <summary>
            /// Export key of the package-format interceptor; a write to this property name triggers
            /// the two related settings.
            /// </summary>
            internal const string AndroidPackageFormat = "AndroidPackageFormat";

            /// <summary>
            /// The package-format provider writes True to this property alongside the bundle
            /// format.
            /// </summary>
            internal const string AndroidUseAapt2 = "AndroidUseAapt2";

            // Advanced
            internal const string EmbedAssembliesIntoApk = "EmbedAssembliesIntoApk";
        }
    }
}
