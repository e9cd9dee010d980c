// Stands in for the Android platform: Android.Content (Context, Intent, shared preferences).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
	public enum FileCreationMode { Private = 0 }

	public abstract class Context : Java.Lang.Object
	{
		public const string LayoutInflaterService = "layout_inflater";

		protected Context() { }
		protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

		public virtual Resources Resources => Resources.Merged;
		public virtual Context ApplicationContext => (Context) Platform.App ?? this;
		public virtual string PackageName => Platform.PackageName;
		public virtual Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(Platform.DataDir, "files")).FullName);
		public string GetString(int resId) => Resources.GetString(resId);

		/// <summary>
		/// Only these four names give a service in this stub, and any other name gives null;
		/// Android also serves others, such as the audio or vibrator service.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService(string name) => name switch
		{
			LayoutInflaterService => new LayoutInflater(this),
			SearchService => new SearchManager(),
			NotificationService => new NotificationManager(),
			ConnectivityService => new Net.ConnectivityManager(),
			_ => null,
		};

		// Without an activity to return a result to.
		public virtual void StartActivity(Intent intent) => ActivityManager.Start(intent, -1, null, null);

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Open(name);

		public const string SearchService = "search";
		public const string NotificationService = "notification";
		public const string ConnectivityService = "connectivity";

		public PM.PackageManager PackageManager => new PM.PackageManager();
		public ContentResolver ContentResolver => new ContentResolver();
		public ComponentName StartService(Intent service) => Service.Start(service);
		public bool StopService(Intent service) => Service.Stop(service.m_component);
	}

	public class ContextWrapper : Context
	{
		/// <summary>
		/// BaseContext is only stored and no call is forwarded to it, whereas Android's
		/// ContextWrapper delegates its methods to the base context.
		/// </summary>
		public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
		protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
		public Context BaseContext { get; }
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		internal Type m_component;
		Bundle m_extras;

		public Intent() { }
		public Intent(string action) { Action = action; }
		/// <summary>
		/// The context is ignored and the component is kept as the type itself; Android builds a
		/// ComponentName from the context's package and the class.
		/// </summary>
		public Intent(Context packageContext, Type type) { m_component = type; }
		public Intent(Intent o)
		{
			m_component = o.m_component;
			Action = o.Action;
			Data = o.Data;
			Type = o.Type;
			Flags = o.Flags;
			Categories = new List<string>(o.Categories);
			if (o.m_extras != null)
				m_extras = new Bundle(o.m_extras);
		}

		public string Action { get; set; }
		public Intent SetAction(string action) { Action = action; return this; }
		// A copy, as Android hands out.
		public Bundle Extras => m_extras == null ? null : new Bundle(m_extras);

		Intent Put(string name, object value)
		{
			(m_extras ??= new Bundle()).m_map[name] = value;
			return this;
		}
		public Intent PutExtra(string name, int value) => Put(name, value);
		public Intent PutExtra(string name, bool value) => Put(name, value);
		public Intent PutExtra(string name, string value) => Put(name, value);
		public Intent PutExtra(string name, byte[] value) => Put(name, value);

		public int GetIntExtra(string name, int defaultValue) => m_extras == null ? defaultValue : m_extras.GetInt(name, defaultValue);
		public bool GetBooleanExtra(string name, bool defaultValue) => m_extras == null ? defaultValue : m_extras.GetBoolean(name, defaultValue);
		public byte[] GetByteArrayExtra(string name) => m_extras?.GetByteArray(name);

		public const string ActionSearch = "android.intent.action.SEARCH";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		public Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public ActivityFlags Flags { get; private set; }
		public IList<string> Categories { get; private set; } = new List<string>();

		public Intent SetData(Net.Uri data) { Data = data; Type = null; return this; }
		public Intent SetType(string type) { Type = type; Data = null; return this; }
		public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent AddCategory(string category) { Categories.Add(category); return this; }

		public Intent PutExtra(string name, IParcelable value) => Put(name, value);
		public string GetStringExtra(string name) => m_extras?.GetString(name);
		public IParcelable GetParcelableExtra(string name) => m_extras != null && m_extras.m_map.TryGetValue(name, out var o) ? o as IParcelable : null;

		// Lets the user choose the app for the target (another app's intent: see Platform.OutsideRequests).
		public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
	}

	public interface ISharedPreferences : IJavaObject
	{
		bool Contains(string key);
		int GetInt(string key, int defValue);
		bool GetBoolean(string key, bool defValue);
		string GetString(string key, string defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
		bool Commit();
		void Apply();
	}

	// One instance per name, kept in <DataDir>/shared_prefs/<name>.xml in Android's <map> format.
	sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> s_open = new Dictionary<string, SharedPreferences>();
		readonly string m_file;
		readonly Dictionary<string, object> m_map = new Dictionary<string, object>();

		internal static SharedPreferences Open(string name)
		{
			string file = Path.Combine(Platform.DataDir, "shared_prefs", name + ".xml");
			lock (s_open)
			{
				if (!s_open.TryGetValue(file, out var sp))
					s_open[file] = sp = new SharedPreferences(file);
				return sp;
			}
		}

		SharedPreferences(string file)
		{
			m_file = file;
			if (!File.Exists(file))
				return;
			foreach (var e in XDocument.Load(file).Root.Elements())
			{
				string key = (string) e.Attribute("name"), val = (string) e.Attribute("value");
				// Only int and boolean entries come back typed; any other element is kept as the
				// element's text, not its value attribute, so Android's long or float entries come
				// back as strings.
				m_map[key] = e.Name.LocalName switch
				{
					"int" => int.Parse(val),
					"boolean" => bool.Parse(val),
					_ => e.Value,
				};
			}
		}

		/// <summary>
		/// A stored value of another type gives the default here, where Android's getters throw a
		/// ClassCastException.
		/// </summary>
		T Get<T>(string key, T def) { lock (m_map) return m_map.TryGetValue(key, out var o) && o is T t ? t : def; }
		public bool Contains(string key) { lock (m_map) return m_map.ContainsKey(key); }
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences m_sp;
			readonly List<(string key, object value, bool remove)> m_edits = new List<(string, object, bool)>();
			public Editor(SharedPreferences sp) { m_sp = sp; }

			ISharedPreferencesEditor Add(string key, object value, bool remove = false) { m_edits.Add((key, value, remove)); return this; }
			public ISharedPreferencesEditor PutInt(string key, int value) => Add(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Add(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Add(key, value, value == null);
			public ISharedPreferencesEditor Remove(string key) => Add(key, null, true);
			/// <summary>
			/// Apply writes the file at once, as Commit does; Android's Apply updates memory at
			/// once and writes to disk in the background.
			/// </summary>
			public void Apply() => Commit();

			public bool Commit()
			{
				var map = m_sp.m_map;
				lock (map)
				{
					foreach (var (key, value, remove) in m_edits)
					{
						if (remove)
							map.Remove(key);
						else
							map[key] = value;
					}
					m_edits.Clear();
					Directory.CreateDirectory(Path.GetDirectoryName(m_sp.m_file));
					new XElement("map", map.Select(kv => kv.Value switch
					{
						int n => new XElement("int", new XAttribute("name", kv.Key), new XAttribute("value", n)),
						bool b => new XElement("boolean", new XAttribute("name", kv.Key), new XAttribute("value", b ? "true" : "false")),
						_ => new XElement("string", new XAttribute("name", kv.Key), kv.Value),
					})).Save(m_sp.m_file);
				}
				return true;
			}
		}
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
			=> context.GetSharedPreferences(context.PackageName + "_preferences", Android.Content.FileCreationMode.Private);
	}
}
