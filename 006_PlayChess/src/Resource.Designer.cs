#pragma warning disable 1591

namespace PlayChess {
	
	
	/// <summary>
	///  GeneratedId class to store auto-generated identifier
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable {
			// aapt resource value: 0x7f020358
			public const int ACTION_ACCOUNTS = 2130838360;
			
			// aapt resource value: 0x7f020359
			public const int Action_Start = 2130838361;
			
			// aapt resource value: 0x7f02035a
			public const int Action_Watch = 2130838362;
			
			// aapt resource value: 0x7f02035b
			public const int blitz = 2130838363;
			
			// aapt resource value: 0x7f02035c
			public const int dot_b_red = 2130838364;
			
			// aapt resource value: 0x7f02035d
			public const int dot_b_white = 2130838365;
			
			// aapt resource value: 0x7f02035e
			public const int Empty = 2130838366;
			
			// aapt resource value: 0x7f02035f
			public const int ic_menu_gallery = 2130838367;
			
			// aapt resource value: 0x7f020360
			public const int ic_stat_vellaza = 2130838368;
			
			// aapt resource value: 0x7f020361
			public const int lwscup = 2130838369;
			
			// aapt resource value: 0x7f020362
			public const int pymt_sblr1 = 2130838370;
			
			// aapt resource value: 0x7f020363
			public const int pymt_sblr2 = 2130838371;
			
			// aapt resource value: 0x7f020364
			public const int pymt_sblr3 = 2130838372;
			
			// aapt resource value: 0x7f020365
			public const int rapid = 2130838373;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Fraction {
			
			// aapt resource value: 0x7f100000
			public const int lb_browse_header_unselect_alpha = 2131755008;
			
			// aapt resource value: 0x7f100001
			public const int lb_browse_rows_scale = 2131755009;
			
			// aapt resource value: 0x7f100002
			public const int lb_focus_zoom_factor_large = 2131755010;
			
			// aapt resource value: 0x7f100003
			public const int lb_focus_zoom_factor_medium = 2131755011;
			
			// aapt resource value: 0x7f100004
			public const int lb_focus_zoom_factor_small = 2131755012;
			
			// aapt resource value: 0x7f100005
			public const int lb_focus_zoom_factor_xsmall = 2131755013;
			
			// aapt resource value: 0x7f100006
			public const int lb_search_bar_speech_orb_max_level_zoom = 2131755014;
			
			// aapt resource value: 0x7f100007
			public const int lb_search_orb_focused_zoom = 2131755015;
			
			// aapt resource value: 0x7f100008
			public const int lb_view_active_level = 2131755016;
			
			// aapt resource value: 0x7f100009
			public const int lb_view_dimmed_level = 2131755017;
			
			static Fraction() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Fraction() {
			}
		}
	}
}
#pragma warning restore 1591
