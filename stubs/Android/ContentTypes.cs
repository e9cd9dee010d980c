// Stands in for the Android platform: Android.Content types beside Context and Intent.
using System;

namespace Android.Content
{
	public sealed class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public string PackageName { get; }
		public string ClassName { get; }
	}
}
