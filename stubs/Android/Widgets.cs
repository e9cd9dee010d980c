// Stands in for the Android platform: Android.Widget (the widgets, adapters, toasts) and Android.Database.DataSetObserver.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Database
{
	public abstract class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged() { }
	}
}

namespace Android.Widget
{
	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyle) : base(context) { }
	}

	public class TextView : View
	{
		string m_text = "";

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context) { }
		public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

		public string Text
		{
			get => m_text;
			set
			{
				// As on Android, changed text hides the error it was shown with.
				if (m_text != (value ?? ""))
					Error = null;
				m_text = value ?? "";
				TextFormatted = null;
				m_textChanged?.Invoke();
			}
		}

		// A stand-in widget that holds this view watches its text.
		internal Action m_textChanged;

		// The text with its spans as SetText had it (null after Text is set); the spans are not drawn.
		public Java.Lang.ICharSequence TextFormatted { get; private set; }

		public void SetText(Java.Lang.ICharSequence text, BufferType type)
		{
			Text = text?.ToString();
			TextFormatted = text;
		}

		public string Error { get; set; }

		internal override void Apply(XmlAttributes a)
		{
			base.Apply(a);
			if (a["text"] is string t)
				Text = ResTable.Text(t);
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }
		public EditText(Context context, IAttributeSet attrs) : base(context) { }
		public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }
		public Button(Context context, IAttributeSet attrs) : base(context) { }
		public Button(Context context, IAttributeSet attrs, int defStyle) : base(context) { }
	}

	public interface ICheckable : IJavaObject
	{
		bool Checked { get; set; }
		void Toggle();
	}

	public class CheckedTextView : TextView, ICheckable
	{
		public CheckedTextView(Context context) : base(context) { }
		public CheckedTextView(Context context, IAttributeSet attrs) : base(context) { }
		public CheckedTextView(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public bool Checked { get; set; }
		public void Toggle() => Checked = !Checked;

		internal override void Apply(XmlAttributes a)
		{
			base.Apply(a);
			if (a["checked"] is string c)
				Checked = bool.Parse(c);
		}
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public Drawable Drawable { get; private set; }
		public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
		public void SetImageBitmap(Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable(bm);
		public void SetImageResource(int resId) => Drawable = resId == 0 ? null : new BitmapDrawable(BitmapFactory.DecodeResource(Resources, resId));

		internal override void Apply(XmlAttributes a)
		{
			base.Apply(a);
			SetImageResource(ResTable.IdOfRef(a["src"]));
		}

		public ColorFilter ColorFilter { get; private set; }
		public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ImageButton(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public class CheckBox : Button, ICheckable
	{
		public CheckBox(Context context) : base(context) { }
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public CheckBox(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		/// <summary>
		/// Only this property or Toggle changes the check in this stub: PerformClick just fires
		/// Click, whereas Android's CompoundButton toggles the check on a click before its
		/// listeners run.
		/// </summary>
		public bool Checked { get; set; }
		public void Toggle() => Checked = !Checked;

		internal override void Apply(XmlAttributes a)
		{
			base.Apply(a);
			if (a["checked"] is string c)
				Checked = bool.Parse(c);
		}
	}

	// Zoom in and out buttons; the host presses them with PerformZoomIn / PerformZoomOut.
	public class ZoomControls : LinearLayout
	{
		public ZoomControls(Context context) : base(context) { }
		public ZoomControls(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public event EventHandler ZoomInClick;
		public event EventHandler ZoomOutClick;
		public bool IsZoomInEnabled { get; private set; } = true;
		public bool IsZoomOutEnabled { get; private set; } = true;

		public void SetIsZoomInEnabled(bool isEnabled) => IsZoomInEnabled = isEnabled;
		public void SetIsZoomOutEnabled(bool isEnabled) => IsZoomOutEnabled = isEnabled;

		public bool PerformZoomIn()
		{
			if (!IsZoomInEnabled)
				return false;
			ZoomInClick?.Invoke(this, EventArgs.Empty);
			return true;
		}

		public bool PerformZoomOut()
		{
			if (!IsZoomOutEnabled)
				return false;
			ZoomOutClick?.Invoke(this, EventArgs.Empty);
			return true;
		}
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		int ViewTypeCount { get; }
		int GetItemViewType(int position);
		void RegisterDataSetObserver(DataSetObserver observer);
		void UnregisterDataSetObserver(DataSetObserver observer);
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<DataSetObserver> m_observers = new List<DataSetObserver>();

		public abstract int Count { get; }
		/// <summary>
		/// Gives null for every position unless overridden, and ArrayAdapter here does not override
		/// it; Android's ArrayAdapter returns the item at that position.
		/// </summary>
		public virtual Java.Lang.Object GetItem(int position) => null;
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public virtual int ViewTypeCount => 1;
		public virtual int GetItemViewType(int position) => 0;
		public void RegisterDataSetObserver(DataSetObserver observer) => m_observers.Add(observer);
		public void UnregisterDataSetObserver(DataSetObserver observer) => m_observers.Remove(observer);

		public void NotifyDataSetChanged()
		{
			foreach (var o in m_observers.ToList())
				o.OnChanged();
		}
	}

	// Its children are the adapter's item views, made on the looper's next turn after the adapter
	// or its data changes (as Android lays out on the next frame).
	public abstract class AdapterView : ViewGroup
	{
		public const int InvalidPosition = -1;
		public const long InvalidRowId = long.MinValue;

		sealed class Observer : DataSetObserver
		{
			readonly AdapterView m_view;
			public Observer(AdapterView view) { m_view = view; }
			public override void OnChanged() => m_view.DataChanged();
		}

		readonly Observer m_observer;
		readonly List<int> m_viewTypes = new List<int>();
		bool m_layoutPosted;
		internal IAdapter m_adapter;

		protected AdapterView(Context context) : base(context) { m_observer = new Observer(this); }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public bool PerformItemClick(View view, int position, long id)
		{
			ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
			return ItemClick != null;
		}

		public int Count => m_adapter?.Count ?? 0;
		public int SelectedItemPosition { get; internal set; } = InvalidPosition;
		public long SelectedItemId => SelectedItemPosition >= 0 && SelectedItemPosition < Count ? m_adapter.GetItemId(SelectedItemPosition) : InvalidRowId;

		internal void SetAdapter(IAdapter adapter)
		{
			m_adapter?.UnregisterDataSetObserver(m_observer);
			m_adapter = adapter;
			adapter?.RegisterDataSetObserver(m_observer);
			DataChanged();
		}

		internal void DataChanged()
		{
			if (m_layoutPosted)
				return;
			m_layoutPosted = true;
			Post(() =>
			{
				m_layoutPosted = false;
				// A stopped activity's window is not laid out: its lists catch up when it starts.
				if (Context is Android.App.Activity { m_state: < 2 } a)
					a.m_onStart += DataChanged;
				else
					Layout();
			});
		}

		// The views of the given positions, each reusing the old view there if of the same type.
		internal void Layout(IEnumerable<int> positions)
		{
			var old = Enumerable.Range(0, ChildCount).Select(GetChildAt).ToList();
			var oldTypes = m_viewTypes.ToList();
			RemoveAllViews();
			m_viewTypes.Clear();
			int i = 0;
			foreach (int pos in positions)
			{
				int type = m_adapter.GetItemViewType(pos);
				var reuse = i < old.Count && oldTypes[i] == type ? old[i] : null;
				AddView(m_adapter.GetView(pos, reuse, this));
				m_viewTypes.Add(type);
				i++;
			}
		}

		internal abstract void Layout();
	}

	public class ListView : AdapterView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context) { }
		public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public IListAdapter Adapter
		{
			get => (IListAdapter) m_adapter;
			set => SetAdapter(value);
		}

		// Scrolls there on Android; every item view is here already.
		public void SetSelection(int position) { }

		internal override void Layout() => Layout(Enumerable.Range(0, Count));
	}

	// Shows the selected item's view; the first item is selected when an adapter with items is set.
	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs) : base(context) { }
		public Spinner(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

		public ISpinnerAdapter Adapter
		{
			get => (ISpinnerAdapter) m_adapter;
			set
			{
				SetAdapter(value);
				SelectedItemPosition = Count > 0 ? 0 : InvalidPosition;
			}
		}

		public void SetSelection(int position) => SetSelection(position, false);
		public void SetSelection(int position, bool animate)
		{
			SelectedItemPosition = position;
			DataChanged();
		}

		internal override void Layout()
		{
			SelectedItemPosition = Count == 0 ? InvalidPosition : Math.Clamp(SelectedItemPosition, 0, Count - 1);
			Layout(SelectedItemPosition < 0 ? Enumerable.Empty<int>() : new[] { SelectedItemPosition });
		}
	}

	// Each item's view is the layout's text1 TextView (or the layout itself) showing the item's text.
	public class ArrayAdapter<T> : BaseAdapter
	{
		readonly Context m_context;
		readonly int m_resource;
		readonly IList<T> m_objects;

		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
		{
			m_context = context;
			m_resource = textViewResourceId;
			m_objects = objects;
		}

		public override int Count => m_objects.Count;
		public override long GetItemId(int position) => position;

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.From(m_context).Inflate(m_resource, parent, false);
			// Android's ArrayAdapter built with only a layout resource requires that layout to be
			// a TextView and throws otherwise; this stub instead falls back to a child with the id
			// text1.
			var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
			// A null item shows as empty text here, since the Text setter turns null into "";
			// Android's ArrayAdapter calls toString on the item and fails on null.
			text.Text = m_objects[position]?.ToString();
			return view;
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	// Shown toasts are recorded in Platform.Toasts.
	public class Toast : Java.Lang.Object
	{
		readonly string m_text;
		Toast(string text) { m_text = text; }

		/// <summary>
		/// The context and duration are ignored here; on Android the duration sets how long the
		/// toast stays on screen.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.Resources.GetString(resId));
		public void Show() => Platform.Toasts.Add(m_text);
	}
}
