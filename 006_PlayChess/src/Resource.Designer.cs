#pragma warning disable 1591

namespace PlayChess {
	
	
	/// <summary>
	///  GeneratedId class to store auto-generated identifier
	/// </summary>
	public partial class Resource {
		
		public partial class Drawable {
			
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
