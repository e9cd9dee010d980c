// Stands in for the Android device, the host's part and no more: it starts the app the way
// Android does (the [Application] class, then the activity marked MainLauncher), runs the UI
// looper, and takes one command a line, printing after each what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

namespace Device
{
	public sealed class AndroidDevice
	{
		// How long the app is left to answer an input before the screen is shown.
		const int QUIET_MS = 300, SETTLE_MS = 5000;

		readonly HashSet<string> m_shownNotifications = new HashSet<string>();

		public static Assembly AppAssembly => typeof(PlayChess.PlayChessApp).Assembly;

		// Starts the app with its data in dataDir (preferences, databases and files live there
		// and survive a restart), on the calling thread, which pumps the UI looper from now on.
		public static AndroidDevice Start(string dataDir)
		{
			Looper.MainLooper.Clear();
			Platform.DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(Platform.DataDir);
			string dir = AppContext.BaseDirectory;
			if (!s_resourcesAdded)
			{
				Platform.AddResources(typeof(PlayChess.Resource), Path.Combine(dir, "006_PlayChess", "Resources"));
				Platform.AddResources(typeof(FlagsRes.Resource), Path.Combine(dir, "004_A", "Resources"));
				Platform.AddResources(typeof(ChessUI.Resource), null);
				s_resourcesAdded = true;
			}
			var types = AppAssembly.GetTypes();
			Platform.Start(types.Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null));
			Platform.StartActivity(types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
			var device = new AndroidDevice();
			device.Settle();
			return device;
		}

		static bool s_resourcesAdded;

		// Lets the app do what it does in answer, up to a time limit.
		public void Settle() => Looper.MainLooper.RunUntilQuiet(QUIET_MS, SETTLE_MS);

		// Carries out one command and returns what the screen then shows. An exception of the app
		// comes out of here, as it ends the app on Android.
		public string Run(string line)
		{
			Execute(line.Trim());
			Settle();
			return Screen();
		}

		void Execute(string line)
		{
			string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			string arg = w.Length > 1 ? w[1].Trim() : "";
			string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (w[0])
			{
				case "screen":
				case "notify":
					break;
				case "tap":
					Post(() => Click(Find(arg)));
					break;
				case "longtap":
					Post(() => Find(arg).PerformLongClick());
					break;
				case "type":
					{
						string[] t = arg.Split(' ', 2);
						var view = Find(t[0]);
						// Unlike typing on a device, which enters keys one by one at the cursor,
						// this sets the field's whole text in one step and replaces what was
						// there; "type ID" with no text clears the field.
						Post(() => ((TextView) view).Text = t.Length > 1 ? t[1] : "");
						break;
					}
				case "check":
					Post(() => ((ICheckable) Find(arg)).Toggle());
					break;
				case "item":
					Item(Find(a[0]), int.Parse(a[1]));
					break;
				case "menu":
					if (!Platform.SelectMenuItem(MenuId(arg)))
						throw new ArgumentException("no such menu item: " + arg);
					break;
				case "dialog":
					Dialog(arg);
					break;
				case "back":
					Platform.Back();
					break;
				case "touch":
					// On a device a touch reaches whatever view lies under the point, but here the
					// Down and Up events go straight to the named view, with coordinates read
					// against its fixed 800 x 800 size.
					Touch(Find(a[0]), (MotionEventActions.Down, a[1], a[2]), (MotionEventActions.Up, a[1], a[2]));
					break;
				case "drag":
					// A real drag sends many Move events along the path, but this sends only one,
					// straight from the start point to the end point, between Down and Up.
					Touch(Find(a[0]), (MotionEventActions.Down, a[1], a[2]), (MotionEventActions.Move, a[3], a[4]), (MotionEventActions.Up, a[3], a[4]));
					break;
				case "pick":
					if (!Platform.AnswerOutside(Path.GetFullPath(arg)))
						throw new ArgumentException("no other app is waiting for a file");
					break;
				case "wait":
					Looper.MainLooper.RunUntil(() => false, (int) (double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 1000));
					break;
				default:
					throw new ArgumentException("unknown command: " + w[0]);
			}
		}

		static void Post(Action act) => new Handler().Post(act);

		// A tap goes to the view, or, where the view has no listener, to the first view inside it
		// that has one (list rows wrap the view they listen on).
		static bool Click(View view)
		{
			if (view.PerformClick())
				return true;
			// On Android a tap reaches the deepest view under the finger; here it goes to the
			// named view first and falls back to its children, depth first, stopping at the first
			// that takes the click.
			return view is ViewGroup g && Enumerable.Range(0, g.ChildCount).Any(i => Click(g.GetChildAt(i)));
		}

		static void Item(View view, int n)
		{
			switch (view)
			{
				case Spinner spinner:
					Post(() => spinner.SetSelection(n));
					break;
				case ListView list:
					Post(() =>
					{
						var row = list.GetChildAt(n) ?? throw new ArgumentException($"no item {n}");
						if (!list.PerformItemClick(row, n, list.Adapter.GetItemId(n)))
							Click(row);
					});
					break;
				default:
					throw new ArgumentException("not a list or spinner");
			}
		}

		static void Touch(View view, params (MotionEventActions action, string x, string y)[] events)
		{
			long t = Environment.TickCount64;
			Post(() =>
			{
				foreach (var e in events)
					view.DispatchTouchEvent(MotionEvent.Obtain(t, Environment.TickCount64, e.action, float.Parse(e.x), float.Parse(e.y), 0));
			});
		}

		static int MenuId(string name)
			=> name == "home" ? Android.Resource.Id.Home : Platform.App.Resources.GetIdentifier(name, "id", Platform.PackageName);

		static void Dialog(string arg)
		{
			var dlg = Platform.Dialogs.LastOrDefault() as AlertDialog ?? throw new ArgumentException("no dialog with buttons or items");
			int which = arg.ToLowerInvariant() switch
			{
				"ok" or "yes" or "positive" => (int) DialogButtonType.Positive,
				"no" or "cancel" or "negative" => (int) DialogButtonType.Negative,
				"neutral" => (int) DialogButtonType.Neutral,
				_ => int.TryParse(arg, out int n) ? n
					: Enum.GetValues<DialogButtonType>().Where(b => string.Equals(dlg.GetButtonText(b), arg, StringComparison.OrdinalIgnoreCase))
						.Select(b => (int?) b).FirstOrDefault() ?? throw new ArgumentException("no such button: " + arg),
			};
			Post(() => dlg.PerformClick(which));
		}

		// The windows a person sees, the topmost first: the dialogs, then the top activity, with
		// an action view expanded in its action bar.
		static IEnumerable<View> Windows()
		{
			foreach (var d in Enumerable.Reverse(Platform.Dialogs))
				yield return d.Window.DecorView;
			if (Platform.OptionsMenu is IMenu menu)
				for (int i = 0; i < menu.Size(); i++)
					if (menu.GetItem(i).IsActionViewExpanded)
						yield return menu.GetItem(i).ActionView;
			if (Platform.Top != null)
				yield return Platform.Top.Window.DecorView;
		}

		static IEnumerable<View> Tree(View view)
		{
			if (view.Visibility == ViewStates.Gone)
				yield break;
			yield return view;
			if (view is ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var v in Tree(g.GetChildAt(i)))
						yield return v;
		}

		// "ID" or "ID:N" (the N-th view of that id, from 0), else a view showing that text.
		static View Find(string name)
		{
			string[] p = name.Split(':');
			int n = p.Length > 1 && int.TryParse(p[^1], out int k) ? k : 0;
			string id = n > 0 || p.Length > 1 && int.TryParse(p[^1], out _) ? string.Join(":", p[..^1]) : name;
			foreach (var root in Windows())
			{
				var all = Tree(root).ToList();
				var byId = all.Where(v => IdName(v) == id).ToList();
				if (byId.Count > n)
					return byId[n];
				var byText = all.OfType<TextView>().Where(v => string.Equals(v.Text, name, StringComparison.OrdinalIgnoreCase)).ToList();
				if (byText.Count > 0)
					return byText[0];
			}
			throw new ArgumentException("no such view on the screen: " + name);
		}

		static string IdName(View v)
		{
			if (v.Id == 0 || v.Id == Android.Resource.Id.Content)
				return null;
			try { return v.Resources.GetResourceEntryName(v.Id); }
			catch (Android.Content.Res.Resources.NotFoundException) { return null; }
		}

		// What the screen shows, and the toasts, snackbars and notifications since the last time.
		public string Screen()
		{
			var sb = new StringBuilder();
			var top = Platform.Top;
			// The title bar shows the action bar's title where the app set one.
			sb.AppendLine(top == null ? "== (no activity)" : $"== {top.GetType().Name} \"{(top as Android.Support.V7.App.AppCompatActivity)?.SupportActionBar.Title ?? top.Title}\"");
			if (top != null)
				Print(sb, top.Window.DecorView, 1);
			if (Platform.OptionsMenu is IMenu menu)
				PrintMenu(sb, "menu", menu);
			foreach (var d in Platform.Dialogs)
			{
				var alert = d as AlertDialog;
				sb.AppendLine($"dialog: \"{alert?.Title}\" \"{alert?.Message}\"");
				Print(sb, d.Window.DecorView, 1);
				if (alert?.ListAdapter is IListAdapter items)
					for (int i = 0; i < items.Count; i++)
						sb.AppendLine($"  item {i}: {Texts(items.GetView(i, null, null))}");
				if (alert != null)
					foreach (var b in Enum.GetValues<DialogButtonType>().Where(b => alert.GetButtonText(b) != null))
						sb.AppendLine($"  button {b.ToString().ToLowerInvariant()}: \"{alert.GetButtonText(b)}\"");
			}
			if (Platform.Popup != null)
				PrintMenu(sb, "popup", Platform.Popup.Menu);
			foreach (var t in Platform.Toasts)
				sb.AppendLine($"toast: {t}");
			Platform.Toasts.Clear();
			foreach (var s in Platform.Snackbars)
				sb.AppendLine($"snackbar: {s.Text}" + (s.ActionText != null ? $" [{s.ActionText}]" : ""));
			Platform.Snackbars.Clear();
			// A notification stays in a device's shade until it is dismissed, but here its text is
			// printed only once; the IntersectWith below forgets texts whose notifications are
			// gone, so the same text prints again if it comes back.
			foreach (var n in Platform.Notifications.Values.Select(NotificationText).Where(m_shownNotifications.Add))
				sb.AppendLine($"notification: {n}");
			m_shownNotifications.IntersectWith(Platform.Notifications.Values.Select(NotificationText));
			foreach (var s in Platform.Spoken)
				sb.AppendLine($"spoken: {s}");
			Platform.Spoken.Clear();
			foreach (var r in Platform.OutsideRequests)
				sb.AppendLine($"waiting for another app: {r.Intent.Action} (pick FILE or back)");
			return sb.ToString();
		}

		public static string Notifications()
			=> string.Concat(Platform.Notifications.Values.Select(n => $"notification: {NotificationText(n)}\n"));

		static string NotificationText(Notification n) => $"{n.Title}: {n.Text}";

		static void PrintMenu(StringBuilder sb, string kind, IMenu menu)
		{
			for (int i = 0; i < menu.Size(); i++)
			{
				var item = menu.GetItem(i);
				if (item.IsVisible)
					sb.AppendLine($"{kind}: {IdName(item.ItemId)} \"{item.Title}\"{(item.IsEnabled ? "" : " disabled")}{(item.IsChecked ? " checked" : "")}{(item.IsActionViewExpanded ? " expanded" : "")}");
				if (item.IsActionViewExpanded)
					Print(sb, item.ActionView, 1);
			}
		}

		static string IdName(int id)
		{
			try { return Platform.App.Resources.GetResourceEntryName(id); }
			catch (Android.Content.Res.Resources.NotFoundException) { return id.ToString(); }
		}

		// A line a view that shows something or can be named; containers only indent.
		static void Print(StringBuilder sb, View view, int depth)
		{
			if (view.Visibility == ViewStates.Gone)
				return;
			string line = Describe(view);
			if (line != null)
			{
				sb.Append(' ', depth * 2).AppendLine(line);
				depth++;
			}
			if (view is ActionMenuView bar)
				PrintMenu(sb, new string(' ', depth * 2) + "toolbar", bar.Menu);
			if (view is ViewGroup g && !(view is Spinner))
				for (int i = 0; i < g.ChildCount; i++)
				{
					if (view is ListView)
						sb.Append(' ', depth * 2).AppendLine($"[{i}]");
					Print(sb, g.GetChildAt(i), depth + (view is ListView ? 1 : 0));
				}
		}

		static string Describe(View v)
		{
			var parts = new List<string>();
			string id = IdName(v);
			if (id != null)
				parts.Add("#" + id);
			if (v is TextView t && (t.Text.Length > 0 || v is EditText))
				parts.Add($"\"{WithImages(t)}\"");
			if (v is ImageView iv && Platform.PictureSize((iv.Drawable as BitmapDrawable)?.Bitmap) is string size)
				parts.Add("picture " + size);
			if (v is ICheckable c)
				parts.Add(c.Checked ? "checked" : "unchecked");
			if (v is Spinner s)
				parts.Add(s.SelectedItemPosition < 0 ? "(none)" : $"[{s.SelectedItemPosition}] {Texts(s.Adapter.GetView(s.SelectedItemPosition, null, s))}");
			if (v is ListView l)
				parts.Add($"({l.Count} items)");
			if (!string.IsNullOrEmpty(v.ContentDescription))
				parts.Add($"<{v.ContentDescription}>");
			if (v is TextView e && e.Error != null)
				parts.Add($"error: {e.Error}");
			if (!v.Enabled)
				parts.Add("disabled");
			if (v.Visibility == ViewStates.Invisible)
				parts.Add("invisible");
			if (parts.Count == 0 && !(v is Button || v is ImageButton))
				return null;
			return v.GetType().Name + " " + string.Join(" ", parts);
		}

		// The text with each image in it (a flag) as [drawable name].
		static string WithImages(TextView t)
		{
			string text = t.Text;
			if (t.TextFormatted is Android.Text.ISpanned spanned)
				foreach (var img in spanned.GetSpans(0, text.Length, null).OfType<Android.Text.Style.ImageSpan>().OrderByDescending(spanned.GetSpanStart))
				{
					int start = spanned.GetSpanStart(img);
					text = text[..start] + $"[{Platform.DrawableName((img.Drawable as BitmapDrawable)?.Bitmap) ?? "image"}]" + text[spanned.GetSpanEnd(img)..];
				}
			return text;
		}

		static string Texts(View v) => string.Join(" ", Tree(v).OfType<TextView>().Select(t => t.Text).Where(s => s.Length > 0));

		// dotnet run --project stubs/Device -- DATADIR
		public static int Main(string[] args)
		{
			if (args.Length != 1)
			{
				Console.Error.WriteLine("usage: Device DATADIR");
				return 2;
			}
			var lines = new BlockingCollection<string>();
			new Thread(() =>
			{
				string l;
				while ((l = Console.In.ReadLine()) != null)
					lines.Add(l);
				lines.CompleteAdding();
			}) { IsBackground = true }.Start();
			try
			{
				var device = Start(args[0]);
				Console.Write(device.Screen());
				while (true)
				{
					if (lines.TryTake(out string line))
					{
						line = line.Trim();
						if (line == "quit")
							return 0;
						try
						{
							Console.Write(line == "notify" ? Notifications() : device.Run(line));
						}
						catch (ArgumentException x)
						{
							Console.WriteLine("? " + x.Message);
						}
					}
					else if (lines.IsCompleted)
						return 0;
					else
						Looper.MainLooper.RunUntil(() => lines.Count > 0 || lines.IsCompleted, 100);
				}
			}
			catch (Exception x)
			{
				Console.WriteLine("FATAL EXCEPTION: main");
				Console.WriteLine(x);
				return 1;
			}
		}
	}
}
