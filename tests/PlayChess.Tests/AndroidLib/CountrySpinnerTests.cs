/*
 * Checks the country spinner against the flag resources: its rows follow current-culture order,
 * are unique and non-empty, and leave out two nation codes, and assigning an unlisted code keeps
 * the earlier nation.
 */
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FrameWork;
using VellaZa.MonoDroid;
using Xunit;

namespace PlayChess.Tests.AndroidLib
{
	public class CountrySpinnerTests
	{
		private static string Text(View _viw) => _viw.FindViewById<TextView>(Android.Resource.Id.Text1).Text.Trim();

		[Fact]
		public void CountrySpinnerListsCountriesSortedByNameAndKeepsItsNation()
		{
			// The flag resources are added before the spinner is built, because its adapter is
			// read straight after construction.
			Platform.AddResources(typeof(FlagsRes.Resource), Path.Combine(AppContext.BaseDirectory, "004_A", "Resources"));
			CountrySpinner spinner = new CountrySpinner(new ContextWrapper(null), null);
			ISpinnerAdapter adapter = spinner.Adapter;

			string[] names = Enumerable.Range(0, adapter.Count).Select(i => Text(adapter.GetView(i, null, spinner))).ToArray();
			Assert.Equal(names.OrderBy(n => n, StringComparer.CurrentCulture), names);
			Assert.Contains("Germany", names);
			Assert.Contains("Unknown", names);
			Assert.DoesNotContain("", names);
			Assert.Equal(adapter.Count, names.Distinct().Count());
			long[] ids = Enumerable.Range(0, adapter.Count).Select(i => adapter.GetItemId(i)).ToArray();
			Assert.DoesNotContain((long)CBNCode.CBN_URS, ids);
			Assert.DoesNotContain((long)CBNCode.CBN_DDR, ids);

			spinner.Nation = CBNCode.CBN_GER;
			Assert.Equal(CBNCode.CBN_GER, spinner.Nation);
			// A code not in the list is ignored, so the nation stays Germany.
			spinner.Nation = CBNCode.CBN_URS;
			Assert.Equal(CBNCode.CBN_GER, spinner.Nation);
			// The selected row is drawn through the main looper, so this waits up to 5000 ms for
			// the single child to read Germany.
			Assert.True(Looper.MainLooper.RunUntil(() => spinner.ChildCount == 1 && Text(spinner.GetChildAt(0)) == "Germany", 5000));
			spinner.Nation = CBNCode.CBN_NONE;
			Assert.Equal(CBNCode.CBN_NONE, spinner.Nation);
		}
	}
}
