// Stands in for the Android platform: AlertDialog and its Builder, PopupMenu. A showing dialog is
// in Platform.Dialogs and the open popup in Platform.Popup, for the device to show and press.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
	public enum DialogButtonType { Neutral = -3, Negative = -2, Positive = -1 }

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		// The item's position, or a DialogButtonType.
		public int Which { get; }
	}
}

namespace Android.App
{
	public class AlertDialog : Dialog
	{
		internal readonly Dictionary<int, (string text, EventHandler<DialogClickEventArgs> handler)> m_buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		internal EventHandler<DialogClickEventArgs> m_itemHandler;

		protected AlertDialog(Context context) : base(context) { }

		public string Title { get; private set; }
		public string Message { get; private set; }
		// The items, when the dialog is a list.
		public IListAdapter ListAdapter { get; private set; }

		// The text of a DialogButtonType's button, null when the dialog has none.
		public string GetButtonText(DialogButtonType which) => m_buttons.TryGetValue((int) which, out var b) ? b.text : null;

		// For the host: presses a button (a DialogButtonType) or picks an item (its position);
		// the dialog is dismissed, then the handler runs, as on Android. False when there is none.
		public bool PerformClick(int which)
		{
			EventHandler<DialogClickEventArgs> handler;
			if (which >= 0)
			{
				if (ListAdapter == null || which >= ListAdapter.Count)
					return false;
				handler = m_itemHandler;
			}
			else if (m_buttons.TryGetValue(which, out var b))
				handler = b.handler;
			else
				return false;
			Dismiss();
			handler?.Invoke(this, new DialogClickEventArgs(which));
			return true;
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context m_context;
			readonly AlertDialog m_dialog;
			bool m_cancelable = true;
			View m_view;

			public Builder(Context context)
			{
				m_context = context;
				m_dialog = new AlertDialog(context);
			}

			public Context Context => m_context;

			string Text(int resId) => m_context.Resources.GetString(resId);

			public Builder SetTitle(string title) { m_dialog.Title = title; return this; }
			public Builder SetTitle(int titleId) => SetTitle(Text(titleId));
			public Builder SetMessage(string message) { m_dialog.Message = message; return this; }
			public Builder SetMessage(int messageId) => SetMessage(Text(messageId));
			public Builder SetCancelable(bool cancelable) { m_cancelable = cancelable; return this; }
			public Builder SetView(View view) { m_view = view; return this; }

			Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
			{
				m_dialog.m_buttons[(int) which] = (text, handler);
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
			public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(Text(textId), handler);
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
			public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(Text(textId), handler);

			public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
			{
				m_dialog.ListAdapter = adapter;
				m_dialog.m_itemHandler = handler;
				return this;
			}

			// The list's item views are made as a list view makes them.
			public AlertDialog Create()
			{
				m_dialog.SetCancelable(m_cancelable);
				if (m_view != null)
					m_dialog.SetContentView(m_view);
				else if (m_dialog.ListAdapter != null)
					m_dialog.SetContentView(new ListView(m_context) { Id = Android.Resource.Id.List, Adapter = m_dialog.ListAdapter });
				return m_dialog;
			}

			public AlertDialog Show()
			{
				var dialog = Create();
				dialog.Show();
				return dialog;
			}
		}
	}
}

namespace Android.Widget
{
	// Shown as Platform.Popup until an item is picked or it is dismissed.
	public class PopupMenu : Java.Lang.Object
	{
		readonly Context m_context;
		readonly Menu m_menu = new Menu();

		public PopupMenu(Context context, View anchor)
		{
			m_context = context;
			Anchor = anchor;
		}

		public class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs(bool handled, IMenuItem item)
			{
				Handled = handled;
				Item = item;
			}
			public bool Handled { get; set; }
			public IMenuItem Item { get; }
		}

		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		public View Anchor { get; }
		public IMenu Menu => m_menu;
		public MenuInflater MenuInflater => new MenuInflater(m_context);

		public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, m_menu);
		public void Show() => Runtime.Platform.Popup = this;

		public void Dismiss()
		{
			if (Runtime.Platform.Popup == this)
				Runtime.Platform.Popup = null;
		}

		// For the host: picks the item (closing the popup); false when no visible, enabled item
		// has the id.
		public bool PerformItemClick(int itemId)
		{
			var item = m_menu.FindItem(itemId);
			if (item == null || !item.IsVisible || !item.IsEnabled)
				return false;
			Dismiss();
			MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
			return true;
		}
	}
}
