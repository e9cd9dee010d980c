#pragma warning disable 1591

namespace PlayChess {
	
	
	public partial class Resource {
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Boolean {
			
			public const int DEFAULT_ALWAYS_QUEEN = 2131558409;
			
			public const int DEFAULT_PRE_MOVE = 2131558408;
			
			public const int HAS_DRAWER = 2131558407;
			
			public const int SHOW_BARS = 2131558405;
			
			public const int SHOW_WEIGHT = 2131558406;
			
			public const int abc_action_bar_embed_tabs = 2131558400;
			
			public const int abc_allow_stacked_button_bar = 2131558401;
			
			public const int abc_config_actionMenuItemAllCaps = 2131558402;
			
			public const int abc_config_closeDialogWhenTouchOutside = 2131558403;
			
			public const int abc_config_showMenuShortcutsWhenKeyboardPresent = 2131558404;
			
			public const int ga_autoActivityTracking = 2131558412;
			
			public const int ga_debug = 2131558414;
			
			public const int ga_reportUncaughtExceptions = 2131558413;
			
			public const int labelsAllCaps = 2131558411;
			
			public const int singlePane = 2131558410;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			public const int abc_background_cache_hint_selector_material_dark = 2131624400;
			
			public const int abc_background_cache_hint_selector_material_light = 2131624401;
			
			public const int abc_btn_colored_borderless_text_material = 2131624402;
			
			public const int abc_btn_colored_text_material = 2131624403;
			
			public const int abc_color_highlight_material = 2131624404;
			
			public const int abc_hint_foreground_material_dark = 2131624405;
			
			public const int abc_hint_foreground_material_light = 2131624406;
			
			public const int abc_input_method_navigation_guard = 2131623937;
			
			public const int abc_primary_text_disable_only_material_dark = 2131624407;
			
			public const int abc_primary_text_disable_only_material_light = 2131624408;
			
			public const int abc_primary_text_material_dark = 2131624409;
			
			public const int abc_primary_text_material_light = 2131624410;
			
			public const int abc_search_url_text = 2131624411;
			
			public const int abc_search_url_text_normal = 2131623938;
			
			public const int abc_search_url_text_pressed = 2131623939;
			
			public const int abc_search_url_text_selected = 2131623940;
			
			public const int abc_secondary_text_material_dark = 2131624412;
			
			public const int abc_secondary_text_material_light = 2131624413;
			
			public const int abc_tint_btn_checkable = 2131624414;
			
			public const int abc_tint_default = 2131624415;
			
			public const int abc_tint_edittext = 2131624416;
			
			public const int abc_tint_seek_thumb = 2131624417;
			
			public const int abc_tint_spinner = 2131624418;
			
			public const int abc_tint_switch_thumb = 2131624419;
			
			public const int abc_tint_switch_track = 2131624420;
			
			public const int accent = 2131624063;
			
			public const int accent_material_dark = 2131623941;
			
			public const int accent_material_light = 2131623942;
			
			public const int active_clock_background = 2131624385;
			
			public const int active_clock_foreground = 2131624387;
			
			public const int background_floating_material_dark = 2131623943;
			
			public const int background_floating_material_light = 2131623944;
			
			public const int background_material_dark = 2131623945;
			
			public const int background_material_light = 2131623946;
			
			public const int bright_foreground_disabled_material_dark = 2131623947;
			
			public const int bright_foreground_disabled_material_light = 2131623948;
			
			public const int bright_foreground_inverse_material_dark = 2131623949;
			
			public const int bright_foreground_inverse_material_light = 2131623950;
			
			public const int bright_foreground_material_dark = 2131623951;
			
			public const int bright_foreground_material_light = 2131623952;
			
			public const int button_material_dark = 2131623953;
			
			public const int button_material_light = 2131623954;
			
			public const int cb_background = 2131624376;
			
			public const int cb_divider = 2131624379;
			
			public const int cb_file_selected = 2131624382;
			
			public const int cb_game_selected = 2131624381;
			
			public const int cb_main = 2131624378;
			
			public const int cb_move_selected = 2131624380;
			
			public const int cb_secondary = 2131624377;
			
			public const int colorAccent = 2131624064;
			
			public const int colorPrimary = 2131624065;
			
			public const int colorPrimaryDark = 2131624066;
			
			public const int colorPrimaryLight = 2131624067;
			
			public const int critical_clock_foreground = 2131624389;
			
			public const int design_bottom_navigation_shadow_color = 2131624052;
			
			public const int design_error = 2131624421;
			
			public const int design_fab_shadow_end_color = 2131624053;
			
			public const int design_fab_shadow_mid_color = 2131624054;
			
			public const int design_fab_shadow_start_color = 2131624055;
			
			public const int design_fab_stroke_end_inner_color = 2131624056;
			
			public const int design_fab_stroke_end_outer_color = 2131624057;
			
			public const int design_fab_stroke_top_inner_color = 2131624058;
			
			public const int design_fab_stroke_top_outer_color = 2131624059;
			
			public const int design_snackbar_background_color = 2131624060;
			
			public const int design_textinput_error_color_dark = 2131624061;
			
			public const int design_textinput_error_color_light = 2131624062;
			
			public const int design_tint_password_toggle = 2131624422;
			
			public const int dim_foreground_disabled_material_dark = 2131623955;
			
			public const int dim_foreground_disabled_material_light = 2131623956;
			
			public const int dim_foreground_material_dark = 2131623957;
			
			public const int dim_foreground_material_light = 2131623958;
			
			public const int engine_pv = 2131624390;
			
			public const int engine_pv_prev_depth = 2131624391;
			
			public const int engine_pv_threat = 2131624393;
			
			public const int engine_pv_threat_prev_depth = 2131624392;
			
			public const int foreground_material_dark = 2131623959;
			
			public const int foreground_material_light = 2131623960;
			
			public const int form_background = 2131624383;
			
			public const int form_screen_background = 2131624384;
			
			public const int highlighted_text_material_dark = 2131623961;
			
			public const int highlighted_text_material_light = 2131623962;
			
			public const int inactive_clock_background = 2131624386;
			
			public const int inactive_clock_foreground = 2131624388;
			
			public const int lb_action_text_color = 2131624000;
			
			public const int lb_background_protection = 2131624001;
			
			public const int lb_basic_card_bg_color = 2131624002;
			
			public const int lb_basic_card_content_text_color = 2131624003;
			
			public const int lb_basic_card_info_bg_color = 2131624004;
			
			public const int lb_basic_card_title_text_color = 2131624005;
			
			public const int lb_browse_header_color = 2131624006;
			
			public const int lb_browse_header_description_color = 2131624007;
			
			public const int lb_browse_title_color = 2131624008;
			
			public const int lb_control_button_color = 2131624009;
			
			public const int lb_control_button_text = 2131624010;
			
			public const int lb_default_brand_color = 2131624011;
			
			public const int lb_default_brand_color_dark = 2131624012;
			
			public const int lb_default_search_color = 2131624013;
			
			public const int lb_default_search_icon_color = 2131624014;
			
			public const int lb_details_description_body_color = 2131624015;
			
			public const int lb_details_description_color = 2131624016;
			
			public const int lb_details_overview_bg_color = 2131624017;
			
			public const int lb_error_background_color_opaque = 2131624018;
			
			public const int lb_error_background_color_translucent = 2131624019;
			
			public const int lb_error_message = 2131624020;
			
			public const int lb_grey = 2131624021;
			
			public const int lb_guidedactions_background = 2131624022;
			
			public const int lb_guidedactions_background_dark = 2131624023;
			
			public const int lb_guidedactions_item_unselected_text_color = 2131624024;
			
			public const int lb_list_item_unselected_text_color = 2131624025;
			
			public const int lb_media_background_color = 2131624026;
			
			public const int lb_page_indicator_arrow_background = 2131624027;
			
			public const int lb_page_indicator_arrow_shadow = 2131624028;
			
			public const int lb_page_indicator_dot = 2131624029;
			
			public const int lb_playback_background_progress_color = 2131624030;
			
			public const int lb_playback_controls_background_dark = 2131624031;
			
			public const int lb_playback_controls_background_light = 2131624032;
			
			public const int lb_playback_controls_time_text_color = 2131624033;
			
			public const int lb_playback_icon_highlight_no_theme = 2131624034;
			
			public const int lb_playback_media_row_highlight_color = 2131624035;
			
			public const int lb_playback_media_row_separator_highlight_color = 2131624036;
			
			public const int lb_playback_now_playing_bar_color = 2131624037;
			
			public const int lb_playback_progress_color_no_theme = 2131624038;
			
			public const int lb_playback_secondary_progress_color = 2131624039;
			
			public const int lb_preference_decor_list_background = 2131623995;
			
			public const int lb_preference_item_primary_text_color = 2131624423;
			
			public const int lb_preference_item_primary_text_color_default = 2131623996;
			
			public const int lb_preference_item_primary_text_color_disabled = 2131623997;
			
			public const int lb_preference_item_secondary_text_color = 2131624424;
			
			public const int lb_preference_item_secondary_text_color_default = 2131623998;
			
			public const int lb_preference_item_secondary_text_color_disabled = 2131623999;
			
			public const int lb_search_bar_hint = 2131624040;
			
			public const int lb_search_bar_hint_speech_mode = 2131624041;
			
			public const int lb_search_bar_text = 2131624042;
			
			public const int lb_search_bar_text_speech_mode = 2131624043;
			
			public const int lb_search_plate_hint_text_color = 2131624044;
			
			public const int lb_speech_orb_not_recording = 2131624045;
			
			public const int lb_speech_orb_not_recording_icon = 2131624046;
			
			public const int lb_speech_orb_not_recording_pulsed = 2131624047;
			
			public const int lb_speech_orb_recording = 2131624048;
			
			public const int lb_tv_white = 2131624049;
			
			public const int lb_view_dim_mask_color = 2131624050;
			
			public const int material_blue_grey_800 = 2131623963;
			
			public const int material_blue_grey_900 = 2131623964;
			
			public const int material_blue_grey_950 = 2131623965;
			
			public const int material_deep_teal_200 = 2131623966;
			
			public const int material_deep_teal_500 = 2131623967;
			
			public const int material_drawer_accent = 2131624352;
			
			public const int material_drawer_background = 2131624353;
			
			public const int material_drawer_dark_background = 2131624354;
			
			public const int material_drawer_dark_divider = 2131624355;
			
			public const int material_drawer_dark_header_selection_text = 2131624356;
			
			public const int material_drawer_dark_hint_icon = 2131624357;
			
			public const int material_drawer_dark_hint_text = 2131624358;
			
			public const int material_drawer_dark_primary_icon = 2131624359;
			
			public const int material_drawer_dark_primary_text = 2131624360;
			
			public const int material_drawer_dark_secondary_text = 2131624361;
			
			public const int material_drawer_dark_selected = 2131624362;
			
			public const int material_drawer_dark_selected_text = 2131624363;
			
			public const int material_drawer_divider = 2131624364;
			
			public const int material_drawer_header_selection_text = 2131624365;
			
			public const int material_drawer_hint_icon = 2131624366;
			
			public const int material_drawer_hint_text = 2131624367;
			
			public const int material_drawer_primary = 2131624368;
			
			public const int material_drawer_primary_dark = 2131624369;
			
			public const int material_drawer_primary_icon = 2131624370;
			
			public const int material_drawer_primary_light = 2131624371;
			
			public const int material_drawer_primary_text = 2131624372;
			
			public const int material_drawer_secondary_text = 2131624373;
			
			public const int material_drawer_selected = 2131624374;
			
			public const int material_drawer_selected_text = 2131624375;
			
			public const int material_grey_100 = 2131623968;
			
			public const int material_grey_300 = 2131623969;
			
			public const int material_grey_50 = 2131623970;
			
			public const int material_grey_600 = 2131623971;
			
			public const int material_grey_800 = 2131623972;
			
			public const int material_grey_850 = 2131623973;
			
			public const int material_grey_900 = 2131623974;
			
			public const int materialize_accent = 2131624068;
			
			public const int materialize_primary = 2131624069;
			
			public const int materialize_primary_dark = 2131624070;
			
			public const int materialize_primary_light = 2131624071;
			
			public const int md_amber_100 = 2131624072;
			
			public const int md_amber_200 = 2131624073;
			
			public const int md_amber_300 = 2131624074;
			
			public const int md_amber_400 = 2131624075;
			
			public const int md_amber_50 = 2131624076;
			
			public const int md_amber_500 = 2131624077;
			
			public const int md_amber_600 = 2131624078;
			
			public const int md_amber_700 = 2131624079;
			
			public const int md_amber_800 = 2131624080;
			
			public const int md_amber_900 = 2131624081;
			
			public const int md_amber_A100 = 2131624082;
			
			public const int md_amber_A200 = 2131624083;
			
			public const int md_amber_A400 = 2131624084;
			
			public const int md_amber_A700 = 2131624085;
			
			public const int md_black_1000 = 2131624086;
			
			public const int md_blue_100 = 2131624087;
			
			public const int md_blue_200 = 2131624088;
			
			public const int md_blue_300 = 2131624089;
			
			public const int md_blue_400 = 2131624090;
			
			public const int md_blue_50 = 2131624091;
			
			public const int md_blue_500 = 2131624092;
			
			public const int md_blue_600 = 2131624093;
			
			public const int md_blue_700 = 2131624094;
			
			public const int md_blue_800 = 2131624095;
			
			public const int md_blue_900 = 2131624096;
			
			public const int md_blue_A100 = 2131624097;
			
			public const int md_blue_A200 = 2131624098;
			
			public const int md_blue_A400 = 2131624099;
			
			public const int md_blue_A700 = 2131624100;
			
			public const int md_blue_grey_100 = 2131624101;
			
			public const int md_blue_grey_200 = 2131624102;
			
			public const int md_blue_grey_300 = 2131624103;
			
			public const int md_blue_grey_400 = 2131624104;
			
			public const int md_blue_grey_50 = 2131624105;
			
			public const int md_blue_grey_500 = 2131624106;
			
			public const int md_blue_grey_600 = 2131624107;
			
			public const int md_blue_grey_700 = 2131624108;
			
			public const int md_blue_grey_800 = 2131624109;
			
			public const int md_blue_grey_900 = 2131624110;
			
			public const int md_brown_100 = 2131624111;
			
			public const int md_brown_200 = 2131624112;
			
			public const int md_brown_300 = 2131624113;
			
			public const int md_brown_400 = 2131624114;
			
			public const int md_brown_50 = 2131624115;
			
			public const int md_brown_500 = 2131624116;
			
			public const int md_brown_600 = 2131624117;
			
			public const int md_brown_700 = 2131624118;
			
			public const int md_brown_800 = 2131624119;
			
			public const int md_brown_900 = 2131624120;
			
			public const int md_cyan_100 = 2131624121;
			
			public const int md_cyan_200 = 2131624122;
			
			public const int md_cyan_300 = 2131624123;
			
			public const int md_cyan_400 = 2131624124;
			
			public const int md_cyan_50 = 2131624125;
			
			public const int md_cyan_500 = 2131624126;
			
			public const int md_cyan_600 = 2131624127;
			
			public const int md_cyan_700 = 2131624128;
			
			public const int md_cyan_800 = 2131624129;
			
			public const int md_cyan_900 = 2131624130;
			
			public const int md_cyan_A100 = 2131624131;
			
			public const int md_cyan_A200 = 2131624132;
			
			public const int md_cyan_A400 = 2131624133;
			
			public const int md_cyan_A700 = 2131624134;
			
			public const int md_dark_appbar = 2131624135;
			
			public const int md_dark_background = 2131624136;
			
			public const int md_dark_cards = 2131624137;
			
			public const int md_dark_dialogs = 2131624138;
			
			public const int md_dark_disabled = 2131624139;
			
			public const int md_dark_dividers = 2131624140;
			
			public const int md_dark_primary_icon = 2131624141;
			
			public const int md_dark_primary_text = 2131624142;
			
			public const int md_dark_secondary = 2131624143;
			
			public const int md_dark_statusbar = 2131624144;
			
			public const int md_deep_orange_100 = 2131624145;
			
			public const int md_deep_orange_200 = 2131624146;
			
			public const int md_deep_orange_300 = 2131624147;
			
			public const int md_deep_orange_400 = 2131624148;
			
			public const int md_deep_orange_50 = 2131624149;
			
			public const int md_deep_orange_500 = 2131624150;
			
			public const int md_deep_orange_600 = 2131624151;
			
			public const int md_deep_orange_700 = 2131624152;
			
			public const int md_deep_orange_800 = 2131624153;
			
			public const int md_deep_orange_900 = 2131624154;
			
			public const int md_deep_orange_A100 = 2131624155;
			
			public const int md_deep_orange_A200 = 2131624156;
			
			public const int md_deep_orange_A400 = 2131624157;
			
			public const int md_deep_orange_A700 = 2131624158;
			
			public const int md_deep_purple_100 = 2131624159;
			
			public const int md_deep_purple_200 = 2131624160;
			
			public const int md_deep_purple_300 = 2131624161;
			
			public const int md_deep_purple_400 = 2131624162;
			
			public const int md_deep_purple_50 = 2131624163;
			
			public const int md_deep_purple_500 = 2131624164;
			
			public const int md_deep_purple_600 = 2131624165;
			
			public const int md_deep_purple_700 = 2131624166;
			
			public const int md_deep_purple_800 = 2131624167;
			
			public const int md_deep_purple_900 = 2131624168;
			
			public const int md_deep_purple_A100 = 2131624169;
			
			public const int md_deep_purple_A200 = 2131624170;
			
			public const int md_deep_purple_A400 = 2131624171;
			
			public const int md_deep_purple_A700 = 2131624172;
			
			public const int md_green_100 = 2131624173;
			
			public const int md_green_200 = 2131624174;
			
			public const int md_green_300 = 2131624175;
			
			public const int md_green_400 = 2131624176;
			
			public const int md_green_50 = 2131624177;
			
			public const int md_green_500 = 2131624178;
			
			public const int md_green_600 = 2131624179;
			
			public const int md_green_700 = 2131624180;
			
			public const int md_green_800 = 2131624181;
			
			public const int md_green_900 = 2131624182;
			
			public const int md_green_A100 = 2131624183;
			
			public const int md_green_A200 = 2131624184;
			
			public const int md_green_A400 = 2131624185;
			
			public const int md_green_A700 = 2131624186;
			
			public const int md_grey_100 = 2131624187;
			
			public const int md_grey_200 = 2131624188;
			
			public const int md_grey_300 = 2131624189;
			
			public const int md_grey_400 = 2131624190;
			
			public const int md_grey_50 = 2131624191;
			
			public const int md_grey_500 = 2131624192;
			
			public const int md_grey_600 = 2131624193;
			
			public const int md_grey_700 = 2131624194;
			
			public const int md_grey_800 = 2131624195;
			
			public const int md_grey_850 = 2131624196;
			
			public const int md_grey_900 = 2131624197;
			
			public const int md_indigo_100 = 2131624198;
			
			public const int md_indigo_200 = 2131624199;
			
			public const int md_indigo_300 = 2131624200;
			
			public const int md_indigo_400 = 2131624201;
			
			public const int md_indigo_50 = 2131624202;
			
			public const int md_indigo_500 = 2131624203;
			
			public const int md_indigo_600 = 2131624204;
			
			public const int md_indigo_700 = 2131624205;
			
			public const int md_indigo_800 = 2131624206;
			
			public const int md_indigo_900 = 2131624207;
			
			public const int md_indigo_A100 = 2131624208;
			
			public const int md_indigo_A200 = 2131624209;
			
			public const int md_indigo_A400 = 2131624210;
			
			public const int md_indigo_A700 = 2131624211;
			
			public const int md_light_appbar = 2131624212;
			
			public const int md_light_background = 2131624213;
			
			public const int md_light_blue_100 = 2131624214;
			
			public const int md_light_blue_200 = 2131624215;
			
			public const int md_light_blue_300 = 2131624216;
			
			public const int md_light_blue_400 = 2131624217;
			
			public const int md_light_blue_50 = 2131624218;
			
			public const int md_light_blue_500 = 2131624219;
			
			public const int md_light_blue_600 = 2131624220;
			
			public const int md_light_blue_700 = 2131624221;
			
			public const int md_light_blue_800 = 2131624222;
			
			public const int md_light_blue_900 = 2131624223;
			
			public const int md_light_blue_A100 = 2131624224;
			
			public const int md_light_blue_A200 = 2131624225;
			
			public const int md_light_blue_A400 = 2131624226;
			
			public const int md_light_blue_A700 = 2131624227;
			
			public const int md_light_cards = 2131624228;
			
			public const int md_light_dialogs = 2131624229;
			
			public const int md_light_disabled = 2131624230;
			
			public const int md_light_dividers = 2131624231;
			
			public const int md_light_green_100 = 2131624232;
			
			public const int md_light_green_200 = 2131624233;
			
			public const int md_light_green_300 = 2131624234;
			
			public const int md_light_green_400 = 2131624235;
			
			public const int md_light_green_50 = 2131624236;
			
			public const int md_light_green_500 = 2131624237;
			
			public const int md_light_green_600 = 2131624238;
			
			public const int md_light_green_700 = 2131624239;
			
			public const int md_light_green_800 = 2131624240;
			
			public const int md_light_green_900 = 2131624241;
			
			public const int md_light_green_A100 = 2131624242;
			
			public const int md_light_green_A200 = 2131624243;
			
			public const int md_light_green_A400 = 2131624244;
			
			public const int md_light_green_A700 = 2131624245;
			
			public const int md_light_primary_icon = 2131624246;
			
			public const int md_light_primary_text = 2131624247;
			
			public const int md_light_secondary = 2131624248;
			
			public const int md_light_statusbar = 2131624249;
			
			public const int md_lime_100 = 2131624250;
			
			public const int md_lime_200 = 2131624251;
			
			public const int md_lime_300 = 2131624252;
			
			public const int md_lime_400 = 2131624253;
			
			public const int md_lime_50 = 2131624254;
			
			public const int md_lime_500 = 2131624255;
			
			public const int md_lime_600 = 2131624256;
			
			public const int md_lime_700 = 2131624257;
			
			public const int md_lime_800 = 2131624258;
			
			public const int md_lime_900 = 2131624259;
			
			public const int md_lime_A100 = 2131624260;
			
			public const int md_lime_A200 = 2131624261;
			
			public const int md_lime_A400 = 2131624262;
			
			public const int md_lime_A700 = 2131624263;
			
			public const int md_orange_100 = 2131624264;
			
			public const int md_orange_200 = 2131624265;
			
			public const int md_orange_300 = 2131624266;
			
			public const int md_orange_400 = 2131624267;
			
			public const int md_orange_50 = 2131624268;
			
			public const int md_orange_500 = 2131624269;
			
			public const int md_orange_600 = 2131624270;
			
			public const int md_orange_700 = 2131624271;
			
			public const int md_orange_800 = 2131624272;
			
			public const int md_orange_900 = 2131624273;
			
			public const int md_orange_A100 = 2131624274;
			
			public const int md_orange_A200 = 2131624275;
			
			public const int md_orange_A400 = 2131624276;
			
			public const int md_orange_A700 = 2131624277;
			
			public const int md_pink_100 = 2131624278;
			
			public const int md_pink_200 = 2131624279;
			
			public const int md_pink_300 = 2131624280;
			
			public const int md_pink_400 = 2131624281;
			
			public const int md_pink_50 = 2131624282;
			
			public const int md_pink_500 = 2131624283;
			
			public const int md_pink_600 = 2131624284;
			
			public const int md_pink_700 = 2131624285;
			
			public const int md_pink_800 = 2131624286;
			
			public const int md_pink_900 = 2131624287;
			
			public const int md_pink_A100 = 2131624288;
			
			public const int md_pink_A200 = 2131624289;
			
			public const int md_pink_A400 = 2131624290;
			
			public const int md_pink_A700 = 2131624291;
			
			public const int md_purple_100 = 2131624292;
			
			public const int md_purple_200 = 2131624293;
			
			public const int md_purple_300 = 2131624294;
			
			public const int md_purple_400 = 2131624295;
			
			public const int md_purple_50 = 2131624296;
			
			public const int md_purple_500 = 2131624297;
			
			public const int md_purple_600 = 2131624298;
			
			public const int md_purple_700 = 2131624299;
			
			public const int md_purple_800 = 2131624300;
			
			public const int md_purple_900 = 2131624301;
			
			public const int md_purple_A100 = 2131624302;
			
			public const int md_purple_A200 = 2131624303;
			
			public const int md_purple_A400 = 2131624304;
			
			public const int md_purple_A700 = 2131624305;
			
			public const int md_red_100 = 2131624306;
			
			public const int md_red_200 = 2131624307;
			
			public const int md_red_300 = 2131624308;
			
			public const int md_red_400 = 2131624309;
			
			public const int md_red_50 = 2131624310;
			
			public const int md_red_500 = 2131624311;
			
			public const int md_red_600 = 2131624312;
			
			public const int md_red_700 = 2131624313;
			
			public const int md_red_800 = 2131624314;
			
			public const int md_red_900 = 2131624315;
			
			public const int md_red_A100 = 2131624316;
			
			public const int md_red_A200 = 2131624317;
			
			public const int md_red_A400 = 2131624318;
			
			public const int md_red_A700 = 2131624319;
			
			public const int md_teal_100 = 2131624320;
			
			public const int md_teal_200 = 2131624321;
			
			public const int md_teal_300 = 2131624322;
			
			public const int md_teal_400 = 2131624323;
			
			public const int md_teal_50 = 2131624324;
			
			public const int md_teal_500 = 2131624325;
			
			public const int md_teal_600 = 2131624326;
			
			public const int md_teal_700 = 2131624327;
			
			public const int md_teal_800 = 2131624328;
			
			public const int md_teal_900 = 2131624329;
			
			public const int md_teal_A100 = 2131624330;
			
			public const int md_teal_A200 = 2131624331;
			
			public const int md_teal_A400 = 2131624332;
			
			public const int md_teal_A700 = 2131624333;
			
			public const int md_white_1000 = 2131624334;
			
			public const int md_yellow_100 = 2131624335;
			
			public const int md_yellow_200 = 2131624336;
			
			public const int md_yellow_300 = 2131624337;
			
			public const int md_yellow_400 = 2131624338;
			
			public const int md_yellow_50 = 2131624339;
			
			public const int md_yellow_500 = 2131624340;
			
			public const int md_yellow_600 = 2131624341;
			
			public const int md_yellow_700 = 2131624342;
			
			public const int md_yellow_800 = 2131624343;
			
			public const int md_yellow_900 = 2131624344;
			
			public const int md_yellow_A100 = 2131624345;
			
			public const int md_yellow_A200 = 2131624346;
			
			public const int md_yellow_A400 = 2131624347;
			
			public const int md_yellow_A700 = 2131624348;
			
			public const int nota_background = 2131624394;
			
			public const int nota_comment = 2131624396;
			
			public const int nota_eval = 2131624397;
			
			public const int nota_mainline = 2131624395;
			
			public const int nota_selected_move = 2131624399;
			
			public const int nota_selected_move_background = 2131624398;
			
			public const int notification_action_color_filter = 2131623936;
			
			public const int notification_icon_bg_color = 2131623975;
			
			public const int notification_material_background_media_default_color = 2131623976;
			
			public const int preference_fallback_accent_color = 2131624051;
			
			public const int primary = 2131624349;
			
			public const int primary_dark = 2131624350;
			
			public const int primary_dark_material_dark = 2131623977;
			
			public const int primary_dark_material_light = 2131623978;
			
			public const int primary_light = 2131624351;
			
			public const int primary_material_dark = 2131623979;
			
			public const int primary_material_light = 2131623980;
			
			public const int primary_text_default_material_dark = 2131623981;
			
			public const int primary_text_default_material_light = 2131623982;
			
			public const int primary_text_disabled_material_dark = 2131623983;
			
			public const int primary_text_disabled_material_light = 2131623984;
			
			public const int pv_color = 2131624425;
			
			public const int ripple_material_dark = 2131623985;
			
			public const int ripple_material_light = 2131623986;
			
			public const int secondary_text_default_material_dark = 2131623987;
			
			public const int secondary_text_default_material_light = 2131623988;
			
			public const int secondary_text_disabled_material_dark = 2131623989;
			
			public const int secondary_text_disabled_material_light = 2131623990;
			
			public const int switch_thumb_disabled_material_dark = 2131623991;
			
			public const int switch_thumb_disabled_material_light = 2131623992;
			
			public const int switch_thumb_material_dark = 2131624426;
			
			public const int switch_thumb_material_light = 2131624427;
			
			public const int switch_thumb_normal_material_dark = 2131623993;
			
			public const int switch_thumb_normal_material_light = 2131623994;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
	}
}
#pragma warning restore 1591
