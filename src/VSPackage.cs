using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.Shell;

namespace Xamarin.VisualStudio.Android.DotNetProperties
{
	/// <summary>
	/// This is the class that implements the package exposed by this assembly.
	///
	/// The minimum requirement for a class to be considered a valid package for Visual Studio
	/// is to implement the IVsPackage interface and register itself with the shell.
	/// This package uses the helper classes defined inside the Managed Package Framework (MPF) to do it:
	/// it derives from the Package class that provides the implementation of the IVsPackage
	/// interface and uses the registration attributes defined in the framework to register itself and its
	/// components with the shell. These attributes tell the pkgdef creation utility what data to put into
	/// .pkgdef file.
	/// </summary>
	[PackageRegistration (UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
	// This attribute exists so VS shows the extension in installed products
	[InstalledProductRegistration ("#110", "#112", "1.0", IconResourceID = 400)]
	[Guid (Guids.guidPackageString)]
	public sealed class VSPackage : AsyncPackage
	{
	}
}
