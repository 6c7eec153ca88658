// Stand-in for Microsoft.VisualStudio.Shell: the served assembly needs WPF, which Mono lacks.
// Only the package base, its registration attributes and the shared JoinableTaskFactory.
using System;
using Microsoft.VisualStudio.Threading;

namespace Microsoft.VisualStudio.Shell
{
	/// <summary>The base of a package that the shell loads in the background.</summary>
	public abstract class AsyncPackage
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
	public sealed class PackageRegistrationAttribute : Attribute
	{
		public bool UseManagedResourcesOnly { get; set; }
		public bool AllowsBackgroundLoading { get; set; }
	}

	/// <summary>Names the resources that the shell shows for an installed product.</summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
	public sealed class InstalledProductRegistrationAttribute : Attribute
	{
		public InstalledProductRegistrationAttribute (string productName, string productDetails, string productId)
		{
			ProductName = productName;
			ProductDetails = productDetails;
			ProductId = productId;
		}

		public string ProductName { get; }
		public string ProductDetails { get; }
		public string ProductId { get; }
		public int IconResourceID { get; set; }
	}

	/// <summary>The shell's one JoinableTaskContext; its main thread is the one that first uses it.</summary>
	public static class ThreadHelper
	{
		public static JoinableTaskFactory JoinableTaskFactory { get; } = new JoinableTaskContext ().Factory;
	}
}
