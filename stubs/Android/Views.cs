// Stands in for the Android platform: Android.Views (the view tree, windows, the layout inflater).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Util
{
	public interface IAttributeSet
	{
		int AttributeCount { get; }
		string GetAttributeName(int index);
		string GetAttributeValue(int index);
		// namespace null matches any.
		string GetAttributeValue(string namespaceURI, string name);
	}
}

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public interface IViewParent { }

	public class InflateException : Exception
	{
		public InflateException(string message, Exception inner = null) : base(message, inner) { }
	}

	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyle) : this(context) { }

		static int s_nextGeneratedId;

		// An id for a view made in code, below the ids of resources, as Android gives.
		public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref s_nextGeneratedId);

		public Context Context { get; }
		public Resources Resources => Context.Resources;
		public int Id { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public IViewParent Parent { get; internal set; }

		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;

		public class LongClickEventArgs : EventArgs
		{
			public LongClickEventArgs(bool handled) { Handled = handled; }
			public bool Handled { get; set; }
		}

		// For the device (tap, longtap) and callers; true when a listener took it.
		public bool PerformClick()
		{
			Click?.Invoke(this, EventArgs.Empty);
			return Click != null;
		}

		public bool PerformLongClick()
		{
			if (LongClick == null)
				return false;
			var e = new LongClickEventArgs(true);
			LongClick(this, e);
			return e.Handled;
		}

		public T FindViewById<T>(int id) where T : View => (T) FindViewById(id);
		public View FindViewById(int id) => id == 0 ? null : Find(id);
		internal virtual View Find(int id) => Id == id ? this : null;

		public bool Post(Action action) => PostDelayed(action, 0);
		public bool PostDelayed(Action action, long delayMillis)
		{
			Looper.MainLooper.Post(action, delayMillis, this);
			return true;
		}

		// The attributes a layout file gives this view.
		internal virtual void Apply(XmlAttributes a)
		{
			int id = ResTable.IdOfRef(a["id"]);
			if (id != 0)
				Id = id;
			if (a["visibility"] is string v)
				Visibility = Enum.Parse<ViewStates>(v, true);
			if (a["enabled"] is string e)
				Enabled = bool.Parse(e);
		}

		// What the view shows, for a reader that cannot see it (the device prints it).
		public string ContentDescription { get; set; }

		// The stand-in lays nothing out: every view is 800 x 800 pixels, and touch coordinates
		// are read against that.
		public int Width { get; } = 800;
		public int Height { get; } = 800;

		// A touch reaches the view here (the device's touch and drag); true when it was taken.
		public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);
		public virtual bool OnTouchEvent(MotionEvent e) => false;
	}

	public class ViewGroup : View, IViewParent
	{
		readonly List<View> m_children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public int ChildCount => m_children.Count;
		public View GetChildAt(int index) => index >= 0 && index < m_children.Count ? m_children[index] : null;

		public void AddView(View child) => AddView(child, -1);
		public void AddView(View child, int index)
		{
			if (child.Parent != null)
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			m_children.Insert(index < 0 ? m_children.Count : index, child);
			child.Parent = this;
		}

		public void RemoveView(View child)
		{
			if (m_children.Remove(child))
				child.Parent = null;
		}

		public void RemoveAllViews()
		{
			foreach (var c in m_children)
				c.Parent = null;
			m_children.Clear();
		}

		internal override View Find(int id) => base.Find(id) ?? m_children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
	}

	// An activity's or dialog's window; the content goes into DecorView (id android:id/content).
	public class Window : Java.Lang.Object
	{
		internal readonly FrameLayout Content;
		internal Window(Context context) { Content = new FrameLayout(context) { Id = Android.Resource.Id.Content }; }
		public View DecorView => Content;
	}

	// Builds views from layout files (see ResTable for where they are found). A tag names a
	// stand-in widget (TextView, Android.Widget.TextView) or any view class by its full name
	// (PlayChess.AcctView), case aside; the view is made with its (Context, IAttributeSet)
	// constructor, else (Context). <merge> and <include layout="@layout/x"> work as on Android.
	public class LayoutInflater : Java.Lang.Object
	{
		static Dictionary<string, Type> s_types;

		internal LayoutInflater(Context context) { Context = context; }

		public Context Context { get; }
		public static LayoutInflater From(Context context) => (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var xml = Load(resource);
			if (xml.Name.LocalName == "merge")
			{
				if (root == null || !attachToRoot)
					throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(xml, root);
				return root;
			}
			var view = Build(xml);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		static XElement Load(int resource)
		{
			string platform = Android.Resource.LayoutXml(resource);
			if (platform != null)
				return XElement.Parse(platform);
			string file = ResTable.File("layout", resource) ?? throw new Resources.NotFoundException($"layout resource ID #0x{resource:x}");
			return XElement.Load(file);
		}

		void AddChildren(XElement xml, ViewGroup parent)
		{
			foreach (var e in xml.Elements())
			{
				if (e.Name.LocalName == "include")
				{
					var included = Load(ResTable.IdOfRef((string) e.Attribute("layout")));
					if (included.Name.LocalName == "merge")
					{
						AddChildren(included, parent);
						continue;
					}
					var view = Build(included);
					int newId = ResTable.IdOfRef(new XmlAttributes(e)["id"]);
					if (newId != 0)
						view.Id = newId;
					parent.AddView(view);
				}
				else if (e.Name.LocalName != "requestFocus")
					parent.AddView(Build(e));
			}
		}

		View Build(XElement e)
		{
			var attrs = new XmlAttributes(e);
			var type = ViewType(e.Name.LocalName);
			View view;
			try
			{
				var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				var ctor = type.GetConstructor(flags, null, new[] { typeof(Context), typeof(IAttributeSet) }, null);
				view = ctor != null ? (View) ctor.Invoke(new object[] { Context, attrs })
					: (View) type.GetConstructor(flags, null, new[] { typeof(Context) }, null).Invoke(new object[] { Context });
			}
			catch (TargetInvocationException x)
			{
				ExceptionDispatchInfo.Capture(x.InnerException).Throw();
				throw;
			}
			view.Apply(attrs);
			if (e.HasElements)
				AddChildren(e, view as ViewGroup ?? throw new InflateException($"<{e.Name.LocalName}> cannot hold child views"));
			return view;
		}

		// A view of the given tag, made as from a layout element with no attributes.
		internal View Create(string tag) => Build(new XElement(tag));

		static Type ViewType(string tag)
		{
			lock (typeof(LayoutInflater))
			{
				for (int pass = 0; pass < 2; pass++)
				{
					if (s_types == null || pass == 1)
						s_types = Types(pass == 1);
					foreach (var name in tag.Contains('.') ? new[] { tag } : new[] { "Android.Widget." + tag, "Android.Views." + tag })
						if (s_types.TryGetValue(name, out var t))
							return t;
				}
			}
			throw new InflateException($"Error inflating class {tag}");
		}

		// The view classes of the loaded assemblies and, if asked, of the assemblies they reference.
		static Dictionary<string, Type> Types(bool loadReferenced)
		{
			var asms = AppDomain.CurrentDomain.GetAssemblies().ToList();
			if (loadReferenced)
			{
				foreach (var name in asms.ToList().SelectMany(a => a.GetReferencedAssemblies()).Where(n => !n.Name.StartsWith("System") && !n.Name.StartsWith("Microsoft")))
				{
					try { asms.Add(Assembly.Load(name)); }
					catch (Exception) { }
				}
			}
			var types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
			foreach (var asm in asms.Distinct())
			{
				Type[] all;
				try { all = asm.GetTypes(); }
				catch (ReflectionTypeLoadException x) { all = x.Types.Where(t => t != null).ToArray(); }
				foreach (var t in all.Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract))
					types.TryAdd(t.FullName.Replace('+', '.'), t);
			}
			return types;
		}
	}

	// A layout element's attributes; the indexer reads an android: (or unprefixed) attribute.
	sealed class XmlAttributes : IAttributeSet
	{
		readonly XAttribute[] m_attrs;
		public XmlAttributes(XElement e) { m_attrs = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }

		public string this[string name] => GetAttributeValue("http://schemas.android.com/apk/res/android", name) ?? GetAttributeValue("", name);

		public int AttributeCount => m_attrs.Length;
		public string GetAttributeName(int index) => m_attrs[index].Name.LocalName;
		public string GetAttributeValue(int index) => m_attrs[index].Value;
		public string GetAttributeValue(string namespaceURI, string name)
			=> m_attrs.FirstOrDefault(a => a.Name.LocalName == name && (namespaceURI == null || a.Name.NamespaceName == namespaceURI))?.Value;
	}
}
