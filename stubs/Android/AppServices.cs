// Stands in for the Android platform: services (started, stopped, in the foreground), the
// system services the app asks for (search, notifications, connectivity, packages) and
// text-to-speech (recorded as text in Platform.Spoken).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
	public sealed class ServiceAttribute : Attribute { }

	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
		public string[] Categories { get; set; }
	}

	public sealed class MetaDataAttribute : Attribute
	{
		public MetaDataAttribute(string name) { Name = name; }
		public string Name { get; }
		public string Resource { get; set; }
		public string Value { get; set; }
	}

	public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
	public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

	// Context.StartService makes the service (OnCreate) if it is not running, then hands it the
	// intent (OnStartCommand); StopService and StopSelf end it (OnDestroy). Both are posted to the
	// looper, as Android delivers them on the main thread. Running services: Platform.Services.
	public abstract class Service : ContextWrapper
	{
		int m_startId;
		int? m_foregroundId;

		protected Service() : base((Context) null) { }

		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public abstract IBinder OnBind(Intent intent);
		public virtual void OnDestroy() { }

		// The notification shows while the service runs in the foreground.
		public void StartForeground(int id, Notification notification)
		{
			m_foregroundId = id;
			Platform.Notifications[id] = notification;
		}

		public void StopForeground(bool removeNotification)
		{
			if (removeNotification && m_foregroundId != null)
				Platform.Notifications.Remove(m_foregroundId.Value);
			m_foregroundId = null;
		}

		public void StopSelf() => Stop(GetType());

		internal static ComponentName Start(Intent intent)
		{
			var type = intent.m_component;
			Looper.MainLooper.Post(() =>
			{
				if (!Platform.s_services.TryGetValue(type, out var svc))
				{
					svc = (Service) Activator.CreateInstance(type, true);
					Platform.s_services[type] = svc;
					svc.OnCreate();
				}
				svc.OnStartCommand(intent, 0, ++svc.m_startId);
			}, 0, null);
			return new ComponentName(Platform.PackageName, type.FullName);
		}

		internal static bool Stop(Type type)
		{
			bool running = Platform.s_services.ContainsKey(type);
			Looper.MainLooper.Post(() =>
			{
				if (Platform.s_services.Remove(type, out var svc))
					svc.OnDestroy();
			}, 0, null);
			return running;
		}
	}

	[Flags]
	public enum PendingIntentFlags { UpdateCurrent = 0x08000000, CancelCurrent = 0x10000000 }

	public sealed class PendingIntent : Java.Lang.Object
	{
		readonly Context m_context;
		PendingIntent(Context context, Intent intent) { m_context = context; Intent = intent; }

		public Intent Intent { get; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, intent);

		// For the host (a tap on the notification): starts the activity.
		public void Send() => m_context.StartActivity(Intent);
	}

	public class Notification : Java.Lang.Object
	{
		public string Title { get; private set; }
		public string Text { get; private set; }
		public int SmallIcon { get; private set; }
		public bool Ongoing { get; private set; }
		public PendingIntent ContentIntent { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly Notification m_n = new Notification();

			public Builder(Context context) { }

			public Builder SetContentTitle(string title) { m_n.Title = title; return this; }
			public Builder SetContentText(string text) { m_n.Text = text; return this; }
			public Builder SetSmallIcon(int icon) { m_n.SmallIcon = icon; return this; }
			public Builder SetOngoing(bool ongoing) { m_n.Ongoing = ongoing; return this; }
			public Builder SetContentIntent(PendingIntent intent) { m_n.ContentIntent = intent; return this; }
			public Notification Build() => m_n;
		}
	}

	// The showing notifications are Platform.Notifications, by id.
	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) => Platform.Notifications[id] = notification;
		public void Cancel(int id) => Platform.Notifications.Remove(id);
	}

	// An activity's searchable configuration: the provider of its suggestions.
	public class SearchableInfo : Java.Lang.Object
	{
		internal SearchableInfo(ComponentName activity, Type type) { SearchActivity = activity; m_activity = type; }
		internal readonly Type m_activity;
		public ComponentName SearchActivity { get; }
		public string SuggestAuthority { get; internal set; }
		public string SuggestSelection { get; internal set; }
	}

	public class SearchManager : Java.Lang.Object
	{
		public const string Query = "query";
		public const string SuggestColumnText1 = "suggest_text_1";
		public const string SuggestColumnIntentQuery = "suggest_intent_query";

		// What the activity's "android.app.searchable" meta-data (an xml resource) says, or null.
		public SearchableInfo GetSearchableInfo(ComponentName componentName)
		{
			var type = Platform.App.GetType().Assembly.GetType(componentName.ClassName);
			var meta = type?.GetCustomAttributes<MetaDataAttribute>().FirstOrDefault(m => m.Name == "android.app.searchable");
			string file = meta == null ? null : Content.Res.ResTable.File("xml", Content.Res.ResTable.IdOfRef(meta.Resource));
			if (file == null)
				return null;
			var a = new Views.XmlAttributes(XElement.Load(file));
			return new SearchableInfo(componentName, type) { SuggestAuthority = a["searchSuggestAuthority"], SuggestSelection = a["searchSuggestSelection"] };
		}
	}
}

namespace Android.Net
{
	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected => Platform.NetworkConnected;
	}

	// The device's network: connected unless Platform.NetworkConnected is set false.
	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => Platform.NetworkConnected ? new NetworkInfo() : null;
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum PackageInfoFlags { Activities = 1, MetaData = 128 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }
		public string VersionName { get; internal set; }
		public int VersionCode { get; internal set; }
	}

	public class ResolveInfo : Java.Lang.Object { }

	// Knows the app's own package only (Platform.PackageName, VersionName, VersionCode).
	public class PackageManager : Java.Lang.Object
	{
		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
			=> packageName == Platform.PackageName
				? new PackageInfo { PackageName = packageName, VersionName = Platform.VersionName, VersionCode = Platform.VersionCode }
				: throw new NameNotFoundException(packageName);

		// An app activity (an intent with a component) or, for an intent for another app (an
		// action and no component), the device that answers it (Platform.OutsideRequests).
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
			=> intent.m_component != null || intent.Action != null ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();
	}
}

namespace Android.Speech.Tts
{
	public enum OperationResult { Error = -1, Success = 0 }
	public enum QueueMode { Flush = 0, Add = 1 }

	// Spoken text goes to Platform.Spoken; the listener hears Success on the looper's next turn.
	public class TextToSpeech : Java.Lang.Object
	{
		public interface IOnInitListener : IJavaObject
		{
			void OnInit(OperationResult status);
		}

		bool m_shutdown;

		public TextToSpeech(Context context, IOnInitListener listener)
		{
			Looper.MainLooper.Post(() => listener.OnInit(OperationResult.Success), 0, this);
		}

		public OperationResult Speak(string text, QueueMode queueMode, Bundle @params, string utteranceId)
		{
			if (m_shutdown)
				return OperationResult.Error;
			Platform.Spoken.Add(text);
			return OperationResult.Success;
		}

		public void Shutdown() => m_shutdown = true;
	}
}
