/*
 * Composes the capability expression "CPS & (Managed & Android)" that the providers' AppliesTo
 * attributes require.
 */
namespace Xamarin.VisualStudio.Android.DotNetProperties
{
    internal static class ProjectCapability
    {
        internal const string Android = "(Managed & Android)";

        internal const string CPS = "CPS";

        internal const string AndroidCPS = CPS + " & " + Android;
    }
}
