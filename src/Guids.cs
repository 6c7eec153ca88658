/*
 * Holds the package and command-set GUIDs both as constant strings, for attribute use, and as
 * parsed Guid values.
 */
using System;

namespace Xamarin.VisualStudio.Android.DotNetProperties
{
	static class Guids
	{
		public const string guidPackageString = "455963C5-B5C5-4534-A39B-9428CCB64F90";
		public static readonly Guid guidPackage = new Guid (guidPackageString);

		public const string guidCommandSetString = "2FAEA943-0F5D-4C6E-8B14-B27B75FEFB6D";
		public static readonly Guid guidCommandSet = new Guid (guidCommandSetString);
	};
}
