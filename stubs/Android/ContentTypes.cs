// Stands in for the Android platform: Android.Content types beside Context and Intent (content
// providers and resolver), Android.Net.Uri, Android.OS parcels, Android.Manifest,
// Android.Provider.MediaStore and Android.Media (EXIF orientation read through SkiaSharp).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Database;
using Android.Runtime;
using SkiaSharp;

namespace Android.OS
{
	public interface IParcelable : IJavaObject { }
	public interface IBinder : IJavaObject { }
}

namespace Android.Net
{
	// A file:// or content:// address.
	public sealed class Uri : Java.Lang.Object, OS.IParcelable
	{
		readonly System.Uri m_uri;

		Uri(System.Uri uri) { m_uri = uri; }

		public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString));
		public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath));

		public string Scheme => m_uri.Scheme;
		public string Authority => m_uri.Authority;
		// The file's path for a file:// address.
		public string Path => m_uri.IsFile ? m_uri.LocalPath : m_uri.AbsolutePath;
		public override string ToString() => m_uri.AbsoluteUri;
	}
}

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

	[Flags]
	public enum ActivityFlags { GrantReadUriPermission = 1, ClearTop = 0x04000000, NewTask = 0x10000000 }

	public sealed class ContentValues : Java.Lang.Object { }

	public sealed class ContentProviderAttribute : Attribute
	{
		public ContentProviderAttribute(string[] authorities) { Authorities = authorities; }
		public string[] Authorities { get; }
	}

	// The app's providers are made, and OnCreate called, when the platform starts the app, before
	// the application's OnCreate, as on Android.
	public abstract class ContentProvider : Java.Lang.Object
	{
		public Context Context => Platform.App;
		public abstract bool OnCreate();
		public abstract ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);
		public abstract string GetType(Net.Uri uri);
		public abstract Net.Uri Insert(Net.Uri uri, ContentValues values);
		public abstract int Delete(Net.Uri uri, string selection, string[] selectionArgs);
		public abstract int Update(Net.Uri uri, ContentValues values, string selection, string[] selectionArgs);
	}

	// Files by file:// address; queries go to the app's provider of the content:// address.
	public class ContentResolver : Java.Lang.Object
	{
		public Stream OpenInputStream(Net.Uri uri)
			=> uri.Scheme == "file" ? File.OpenRead(uri.Path) : throw new FileNotFoundException("No content provider: " + uri);

		// Null when no provider has the address's authority, as for a file:// address.
		public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
			=> uri.Scheme == "content" && Platform.s_providers.TryGetValue(uri.Authority, out var p) ? p.Query(uri, projection, selection, selectionArgs, sortOrder) : null;
	}
}

namespace Android
{
	public static class Manifest
	{
		public static class Permission
		{
			public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
		public const string ExtraScreenOrientation = "android.intent.extra.screenOrientation";
		public const string ExtraVideoQuality = "android.intent.extra.videoQuality";

		public static class Images
		{
			public static class ImageColumns
			{
				public const string Orientation = "orientation";
			}
		}
	}
}

namespace Android.Media
{
	public enum Orientation { Undefined = 0, Normal = 1, FlipHorizontal = 2, Rotate180 = 3, FlipVertical = 4, Transpose = 5, Rotate90 = 6, Transverse = 7, Rotate270 = 8 }

	public enum Stream { VoiceCall = 0, System = 1, Ring = 2, Music = 3, Alarm = 4, Notification = 5 }

	// Reads the orientation tag of an image file.
	public class ExifInterface : Java.Lang.Object
	{
		public const string TagOrientation = "Orientation";

		readonly int m_orientation;

		public ExifInterface(string filename)
		{
			using var file = File.OpenRead(filename);
			using var codec = SKCodec.Create(file);
			m_orientation = codec == null ? 0 : (int) codec.EncodedOrigin;
		}

		public int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && m_orientation != 0 ? m_orientation : defaultValue;
	}
}

namespace Android.Locations
{
	public class Location : Java.Lang.Object { }
}

namespace Android.Text.Format
{
	public static class DateFormat { }
}
