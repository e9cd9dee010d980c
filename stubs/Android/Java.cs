// Stands in for the Android platform: Java.Lang, Java.IO and the Android.Runtime glue.
using System;
using System.Threading;

namespace Java.Lang
{
	public interface ICharSequence : Android.Runtime.IJavaObject
	{
		int Length();
		char CharAt(int index);
	}

	public interface IAppendable : Android.Runtime.IJavaObject
	{
		IAppendable Append(char c);
		IAppendable Append(ICharSequence s);
	}

	public class Object : Android.Runtime.IJavaObject
	{
		static long s_next;
		IntPtr m_handle = (IntPtr) Interlocked.Increment(ref s_next);
		// The .NET value carried as a Java object (string, byte[]).
		internal object m_value;

		public Object() { }
		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

		// Zero once disposed, as with a released Java peer.
		public IntPtr Handle => m_handle;

		public void Dispose() { Dispose(true); m_handle = IntPtr.Zero; }
		protected virtual void Dispose(bool disposing) { }

		public override string ToString() => m_value != null ? m_value.ToString() : base.ToString();

		public static implicit operator Object(string s) => s == null ? null : new String(s);
		public static implicit operator Object(byte[] a) => a == null ? null : new Object { m_value = a };
		public static explicit operator string(Object o) => o?.ToString();
		public static explicit operator byte[](Object o) => (byte[]) o?.m_value;
	}

	public sealed class String : Object, ICharSequence
	{
		public String(string s) { m_value = s ?? ""; }
		public int Length() => ((string) m_value).Length;
		public char CharAt(int index) => ((string) m_value)[index];
	}

	public sealed class Class : Object
	{
		internal readonly Type m_type;
		Class(Type t) { m_type = t; }
		public static Class FromType(Type type) => new Class(type);
		public bool IsInstance(Object o) => m_type.IsInstanceOfType(o);
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
		public override string ToString() => Path;
	}
}

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public static class Extensions
	{
		// Android's JavaCast fails on a wrong type the same way a .NET cast does.
		public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => (T) instance;
	}

	public static class ResourceIdManager
	{
		// The Resource classes' ids are final as compiled: nothing to update.
		public static void UpdateIdValues() { }
	}

	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public sealed class PreserveAttribute : Attribute { }

	public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Java.Util
{
	// Imported by the app, nothing of it used.
	internal static class Placeholder { }
}
