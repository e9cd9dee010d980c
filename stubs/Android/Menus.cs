// Stands in for the Android platform: menus (IMenu, IMenuItem, MenuInflater from Resources/menu).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Views
{
	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string Title { get; }
		bool IsEnabled { get; }
		bool IsChecked { get; }
		bool IsVisible { get; }
		View ActionView { get; }
		bool IsActionViewExpanded { get; }
		bool ExpandActionView();
		bool CollapseActionView();
		IMenuItem SetEnabled(bool enabled);
		IMenuItem SetChecked(bool @checked);
		IMenuItem SetVisible(bool visible);
		IMenuItem SetTitle(string title);
	}

	public interface IMenu : IJavaObject
	{
		int Size();
		IMenuItem GetItem(int index);
		// Null when no item has the id.
		IMenuItem FindItem(int id);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		void Clear();
	}

	// The items in order of adding; a submenu's or group's items are kept in the same list.
	sealed class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItem> m_items = new List<MenuItem>();

		public int Size() => m_items.Count;
		public IMenuItem GetItem(int index) => m_items[index];
		public IMenuItem FindItem(int id) => m_items.FirstOrDefault(i => i.ItemId == id);
		public void Clear() => m_items.Clear();

		/// <summary>
		/// The group and order are ignored, and items stay in order of adding. Android sorts items
		/// by their order value.
		/// </summary>
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem(itemId) { Title = title };
			m_items.Add(item);
			return item;
		}
	}

	sealed class MenuItem : Java.Lang.Object, IMenuItem
	{
		public MenuItem(int id) { ItemId = id; }

		public int ItemId { get; }
		public string Title { get; internal set; }
		public bool IsEnabled { get; private set; } = true;
		public bool IsChecked { get; private set; }
		public bool IsVisible { get; private set; } = true;
		public View ActionView { get; internal set; }
		internal Support.V4.View.MenuItemCompat.IOnActionExpandListener ExpandListener;
		public bool IsActionViewExpanded { get; private set; }

		// The action view shows in the action bar while expanded; the listener may refuse either.
		public bool ExpandActionView()
		{
			// Only an action view is needed here. Android also needs the item's showAsAction to
			// include collapseActionView.
			if (ActionView == null || IsActionViewExpanded || ExpandListener?.OnMenuItemActionExpand(this) == false)
				return false;
			return IsActionViewExpanded = true;
		}

		public bool CollapseActionView()
		{
			if (!IsActionViewExpanded || ExpandListener?.OnMenuItemActionCollapse(this) == false)
				return false;
			IsActionViewExpanded = false;
			return true;
		}

		public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
		public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
		public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
		public IMenuItem SetTitle(string title) { Title = title; return this; }
	}

	// Reads <menu> files: <item android:id android:title android:visible android:enabled
	// android:checked app:actionViewClass>, items inside <group> and an item's own <menu>.
	public class MenuInflater : Java.Lang.Object
	{
		readonly Context m_context;

		public MenuInflater(Context context) { m_context = context; }

		public void Inflate(int menuRes, IMenu menu)
		{
			string file = ResTable.File("menu", menuRes) ?? throw new Resources.NotFoundException($"menu resource ID #0x{menuRes:x}");
			AddItems(XElement.Load(file), (Menu) menu);
		}

		void AddItems(XElement xml, Menu menu)
		{
			foreach (var e in xml.Elements())
			{
				var a = new XmlAttributes(e);
				if (e.Name.LocalName == "group")
				{
					AddItems(e, menu);
					continue;
				}
				if (e.Name.LocalName != "item")
					continue;
				var item = new MenuItem(ResTable.IdOfRef(a["id"])) { Title = a["title"] is string t ? ResTable.Text(t) : null };
				item.SetVisible(a["visible"] != "false").SetEnabled(a["enabled"] != "false").SetChecked(a["checked"] == "true");
				if (a.GetAttributeValue(null, "actionViewClass") is string cls)
					item.ActionView = LayoutInflater.From(m_context).Create(cls);
				menu.m_items.Add(item);
				foreach (var sub in e.Elements().Where(s => s.Name.LocalName == "menu"))
					AddItems(sub, menu);
			}
		}
	}
}
