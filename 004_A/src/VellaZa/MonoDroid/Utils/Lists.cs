using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Database;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// A listener of taps on the items of a list.
	/// </summary>
	public interface IItemListener<T>
	{
		void OnItemClicked( T _itm);
	}

	/// <summary>
	/// Names as search suggestions: one row a name, with the columns _id, suggest_text_1 and
	/// suggest_intent_query.
	/// </summary>
	public class NameCursor : MemoryCursor
	{
		public NameCursor( IEnumerable<string> _names)
			: base( new[] { "_id", SearchManager.SuggestColumnText1, SearchManager.SuggestColumnIntentQuery },
				_names.Select( ( s, i) => new object[] { (long) i, s, s }).ToList())
		{
		}
	}

	/// <summary>
	/// Named by the app's imports; nothing of it is used.
	/// </summary>
	public static class Debug
	{
	}
}
