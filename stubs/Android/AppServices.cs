// Stands in for the Android platform: Android.App system services (search).
using System;
using Android.Content;

namespace Android.App
{
	public class SearchableInfo : Java.Lang.Object
	{
		internal SearchableInfo(ComponentName activity) { SearchActivity = activity; }
		public ComponentName SearchActivity { get; }
	}

	public class SearchManager : Java.Lang.Object
	{
		public const string Query = "query";
		public const string SuggestColumnText1 = "suggest_text_1";
		public const string SuggestColumnIntentQuery = "suggest_intent_query";

		public SearchableInfo GetSearchableInfo(ComponentName componentName) => new SearchableInfo(componentName);
	}
}
