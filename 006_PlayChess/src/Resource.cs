#pragma warning disable 1591

namespace PlayChess {
	public partial class Resource {
		public partial class Drawable {
			/// <summary>
			/// Base of the main run. From here down to avd_hide_password each constant is one above
			/// the entry before it, so a value equals 2130837504 plus the entry's zero-based
			/// position. For example, _ic_applause_white, eight entries down, holds 2130837512.
			/// Because these are const fields, C# copies the number into each calling assembly when
			/// that caller is compiled, so a changed value reaches a caller only after that caller
			/// is rebuilt.
			/// </summary>
			public const int _blitz_black = 2130837504;
			/// <summary>
			/// Each underscore-prefixed name is an ordinary identifier, and its twin without the
			/// underscore carries a different number rather than acting as an alias. _blitz_black
			/// is 2130837504 and blitz_black is 2130837913, a gap of 409. _bullet_black is
			/// 2130837505 and bullet_black is 2130837916, a gap of 411, because more names fall
			/// between the second pair. Since every value in the class differs, the two spellings
			/// never stand for the same number.
			/// </summary>
			public const int _bullet_black = 2130837505;
			/// <summary>
			/// The six _ds_ entries mirror the six ds_ entries further down, with the same tails in
			/// the same order, so each plain value is the underscore value plus 427. For example,
			/// _ds_accounts_online is 2130837506 and ds_accounts_online is 2130837933. At the other
			/// end, _ds_watch_online is 2130837511 and ds_watch_online is 2130837938.
			/// </summary>
			public const int _ds_accounts_online = 2130837506;
			public const int _ds_history_default = 2130837507;
			public const int _ds_play_online = 2130837508;
			public const int _ds_sdcard_default = 2130837509;
			public const int _ds_settings_default = 2130837510;
			public const int _ds_watch_online = 2130837511;
			/// <summary>
			/// This starts the 62 _ic_ entries, which run from 2130837512 through 2130837573. Their
			/// plain ic_ counterparts number 64, so the gap between twins is not fixed. It is 692
			/// for _ic_applause_white (2130837512) and ic_applause_white (2130838204). It becomes
			/// 693 after ic_lobby_notify and 694 after ic_more_hor_dark, because neither of those
			/// has an underscore twin.
			/// </summary>
			public const int _ic_applause_white = 2130837512;
			public const int _ic_blitz_black = 2130837513;
			public const int _ic_blitz_blitz_black = 2130837514;
			public const int _ic_blitz_plus_black = 2130837515;
			public const int _ic_blitz_white = 2130837516;
			public const int _ic_board_light = 2130837517;
			public const int _ic_book_win_light = 2130837518;
			public const int _ic_book_win_sel_light = 2130837519;
			/// <summary>
			/// _ic_broadcast, 2130837520, still sits at the first gap of 692 from ic_broadcast,
			/// 2130838212, since no plain-only name has yet appeared before it.
			/// </summary>
			public const int _ic_broadcast = 2130837520;
			public const int _ic_bullet_black = 2130837521;
			public const int _ic_bullet_white = 2130837522;
			public const int _ic_challenge_white = 2130837523;
			public const int _ic_check_dark = 2130837524;
			public const int _ic_check_light = 2130837525;
			public const int _ic_clear_board_light = 2130837526;
			public const int _ic_delete_black = 2130837527;
			public const int _ic_delete_light = 2130837528;
			public const int _ic_edit_black = 2130837529;
			/// <summary>
			/// Here the two groups stop sharing tails. This group has _ic_engine_light and
			/// _ic_engine_win_sel_light, while the plain group holds ic_eng_win_light and
			/// ic_eng_win_sel_light at the matching place, so adding or removing the underscore
			/// does not turn one of these names into the other. Because both groups have two
			/// entries here, the twin gap stays 692 on either side of the pair. For example,
			/// _ic_edit_black is 2130837529 against ic_edit_black at 2130838221, and _ic_file is
			/// 2130837532 against ic_file at 2130838224.
			/// </summary>
			public const int _ic_engine_light = 2130837530;
			public const int _ic_engine_win_sel_light = 2130837531;
			public const int _ic_file = 2130837532;
			public const int _ic_filter_pos_light = 2130837533;
			public const int _ic_flip_light = 2130837534;
			public const int _ic_folder = 2130837535;
			public const int _ic_folder_black = 2130837536;
			public const int _ic_formel_white = 2130837537;
			public const int _ic_history_black = 2130837538;
			public const int _ic_image_black = 2130837539;
			public const int _ic_import_broadcast = 2130837540;
			/// <summary>
			/// _ic_long_black, 2130837541, pairs with ic_long_black, 2130838234, a gap of 693. That
			/// is one more than the entries above, because ic_lobby_notify sits just before
			/// ic_long_black in the plain group and has no counterpart here.
			/// </summary>
			public const int _ic_long_black = 2130837541;
			public const int _ic_long_white = 2130837542;
			public const int _ic_minus = 2130837543;
			/// <summary>
			/// From here on the gap is 694. _ic_new_account_white is 2130837544 and
			/// ic_new_account_white is 2130838238, because ic_more_hor_dark also takes a plain-only
			/// slot. The last pair, _ic_watch_white at 2130837573 and ic_watch_white at 2130838267,
			/// keeps the same gap of 694.
			/// </summary>
			public const int _ic_new_account_white = 2130837544;
			public const int _ic_new_database_light = 2130837545;
			public const int _ic_next_db_light = 2130837546;
			public const int _ic_next_light = 2130837547;
			public const int _ic_nota_win_light = 2130837548;
			public const int _ic_nota_win_sel_light = 2130837549;
			public const int _ic_pause_dark = 2130837550;
			public const int _ic_pause_light = 2130837551;
			public const int _ic_photo_camera_black = 2130837552;
			public const int _ic_play_small_black = 2130837553;
			public const int _ic_plus = 2130837554;
			public const int _ic_prev_db_light = 2130837555;
			public const int _ic_prev_light = 2130837556;
			public const int _ic_refresh_white = 2130837557;
			public const int _ic_rematch_white = 2130837558;
			public const int _ic_remise_white = 2130837559;
			public const int _ic_repeat_challenge_white = 2130837560;
			public const int _ic_resign_white = 2130837561;
			public const int _ic_search_light = 2130837562;
			public const int _ic_search_white = 2130837563;
			public const int _ic_send_black = 2130837564;
			public const int _ic_settings_black = 2130837565;
			public const int _ic_share_white = 2130837566;
			public const int _ic_start_dark = 2130837567;
			public const int _ic_start_light = 2130837568;
			public const int _ic_stop_dark = 2130837569;
			public const int _ic_stop_light = 2130837570;
			public const int _ic_up_folder_light = 2130837571;
			public const int _ic_watch_small_black = 2130837572;
			public const int _ic_watch_white = 2130837573;
			/// <summary>
			/// _long_black and _userplaceholder close the underscore names. Their plain twins come
			/// much later: long_black at 2130838323, a gap of 749, and userplaceholder at
			/// 2130838348, a gap of 773. The gaps grow with the number of names that sort between
			/// each pair.
			/// </summary>
			public const int _long_black = 2130837574;
			public const int _userplaceholder = 2130837575;
			/// <summary>
			/// The abc_ group spans 83 entries, from 2130837576 through 2130837658. It follows the
			/// underscore names because the letter a, 97, sorts after the underscore, 95. Within
			/// the group each value is the previous one plus one, so abc_vector_test, the 83rd
			/// entry, is 2130837576 plus 82.
			/// </summary>
			public const int abc_ab_share_pack_mtrl_alpha = 2130837576;
			public const int abc_action_bar_item_background_material = 2130837577;
			public const int abc_btn_borderless_material = 2130837578;
			public const int abc_btn_check_material = 2130837579;
			/// <summary>
			/// Numeric tails such as _000 and _015, or _00001 and _00012, sort as text. That
			/// matches numeric order here only because the digits within each pair have the same
			/// width. The values 2130837580 and 2130837581 follow that order.
			/// </summary>
			public const int abc_btn_check_to_on_mtrl_000 = 2130837580;
			public const int abc_btn_check_to_on_mtrl_015 = 2130837581;
			public const int abc_btn_colored_material = 2130837582;
			public const int abc_btn_default_mtrl_shape = 2130837583;
			public const int abc_btn_radio_material = 2130837584;
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837585;
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837586;
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837587;
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837588;
			public const int abc_cab_background_internal_bg = 2130837589;
			public const int abc_cab_background_top_material = 2130837590;
			public const int abc_cab_background_top_mtrl_alpha = 2130837591;
			public const int abc_control_background_material = 2130837592;
			public const int abc_dialog_material_background = 2130837593;
			public const int abc_edit_text_material = 2130837594;
			public const int abc_ic_ab_back_material = 2130837595;
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837596;
			public const int abc_ic_clear_material = 2130837597;
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837598;
			public const int abc_ic_go_search_api_material = 2130837599;
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837600;
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837601;
			public const int abc_ic_menu_overflow_material = 2130837602;
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837603;
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837604;
			public const int abc_ic_menu_share_mtrl_alpha = 2130837605;
			public const int abc_ic_search_api_material = 2130837606;
			public const int abc_ic_star_black_16dp = 2130837607;
			public const int abc_ic_star_black_36dp = 2130837608;
			public const int abc_ic_star_black_48dp = 2130837609;
			public const int abc_ic_star_half_black_16dp = 2130837610;
			public const int abc_ic_star_half_black_36dp = 2130837611;
			public const int abc_ic_star_half_black_48dp = 2130837612;
			public const int abc_ic_voice_search_api_material = 2130837613;
			public const int abc_item_background_holo_dark = 2130837614;
			public const int abc_item_background_holo_light = 2130837615;
			public const int abc_list_divider_mtrl_alpha = 2130837616;
			public const int abc_list_focused_holo = 2130837617;
			public const int abc_list_longpressed_holo = 2130837618;
			public const int abc_list_pressed_holo_dark = 2130837619;
			public const int abc_list_pressed_holo_light = 2130837620;
			public const int abc_list_selector_background_transition_holo_dark = 2130837621;
			public const int abc_list_selector_background_transition_holo_light = 2130837622;
			public const int abc_list_selector_disabled_holo_dark = 2130837623;
			public const int abc_list_selector_disabled_holo_light = 2130837624;
			public const int abc_list_selector_holo_dark = 2130837625;
			public const int abc_list_selector_holo_light = 2130837626;
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837627;
			public const int abc_popup_background_mtrl_mult = 2130837628;
			public const int abc_ratingbar_indicator_material = 2130837629;
			public const int abc_ratingbar_material = 2130837630;
			public const int abc_ratingbar_small_material = 2130837631;
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837632;
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837633;
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837634;
			public const int abc_scrubber_primary_mtrl_alpha = 2130837635;
			public const int abc_scrubber_track_mtrl_alpha = 2130837636;
			public const int abc_seekbar_thumb_material = 2130837637;
			public const int abc_seekbar_tick_mark_material = 2130837638;
			public const int abc_seekbar_track_material = 2130837639;
			public const int abc_spinner_mtrl_am_alpha = 2130837640;
			public const int abc_spinner_textfield_background_material = 2130837641;
			public const int abc_switch_thumb_material = 2130837642;
			public const int abc_switch_track_mtrl_alpha = 2130837643;
			public const int abc_tab_indicator_material = 2130837644;
			public const int abc_tab_indicator_mtrl_alpha = 2130837645;
			public const int abc_text_cursor_material = 2130837646;
			public const int abc_text_select_handle_left_mtrl_dark = 2130837647;
			public const int abc_text_select_handle_left_mtrl_light = 2130837648;
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837649;
			public const int abc_text_select_handle_middle_mtrl_light = 2130837650;
			public const int abc_text_select_handle_right_mtrl_dark = 2130837651;
			public const int abc_text_select_handle_right_mtrl_light = 2130837652;
			public const int abc_textfield_activated_mtrl_alpha = 2130837653;
			public const int abc_textfield_default_mtrl_alpha = 2130837654;
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837655;
			public const int abc_textfield_search_default_mtrl_alpha = 2130837656;
			public const int abc_textfield_search_material = 2130837657;
			/// <summary>
			/// abc_vector_test, 2130837658, closes the abc_ group. The next name,
			/// avd_hide_password, sorts after it because at the second character v follows b.
			/// </summary>
			public const int abc_vector_test = 2130837658;
			/// <summary>
			/// The main run splits after this entry. avd_hide_password holds 2130837659, but its
			/// three numbered followers, avd_hide_password_1 to _3, take 2130838354 to 2130838356
			/// near the top of the range. The next number in sequence, 2130837660, goes to
			/// avd_show_password instead. Name order and value order part here, so for these
			/// entries a value cannot be worked out from the entry's position in the listing.
			/// </summary>
			public const int avd_hide_password = 2130837659;
			public const int avd_hide_password_1 = 2130838354;
			public const int avd_hide_password_2 = 2130838355;
			public const int avd_hide_password_3 = 2130838356;
			/// <summary>
			/// avd_show_password resumes the main run at 2130837660, one above avd_hide_password.
			/// Its numbered followers take 2130838357 through 2130838359, the three highest values
			/// in the class. The main run then continues with bflag_afg at 2130837661.
			/// </summary>
			public const int avd_show_password = 2130837660;
			public const int avd_show_password_1 = 2130838357;
			public const int avd_show_password_2 = 2130838358;
			public const int avd_show_password_3 = 2130838359;
			/// <summary>
			/// First of 249 bflag_ entries, which run from 2130837661 through 2130837909. The flag_
			/// group further down has the same 249 tails in the same order, so each flag_ value is
			/// its bflag_ value plus 292. For example, bflag_afg is 2130837661 and flag_afg is
			/// 2130837953. If an entry were added to only one of the two groups, that fixed gap
			/// would no longer hold for the entries after it.
			/// </summary>
			public const int bflag_afg = 2130837661;
			public const int bflag_agg = 2130837662;
			public const int bflag_aho = 2130837663;
			public const int bflag_alb = 2130837664;
			public const int bflag_alg = 2130837665;
			public const int bflag_and = 2130837666;
			public const int bflag_ang = 2130837667;
			public const int bflag_ant = 2130837668;
			public const int bflag_arg = 2130837669;
			public const int bflag_arm = 2130837670;
			public const int bflag_arn = 2130837671;
			public const int bflag_asu = 2130837672;
			public const int bflag_aus = 2130837673;
			public const int bflag_aut = 2130837674;
			public const int bflag_aze = 2130837675;
			public const int bflag_bah = 2130837676;
			public const int bflag_ban = 2130837677;
			public const int bflag_bar = 2130837678;
			public const int bflag_bas = 2130837679;
			public const int bflag_bel = 2130837680;
			public const int bflag_ber = 2130837681;
			public const int bflag_bhn = 2130837682;
			public const int bflag_bih = 2130837683;
			public const int bflag_blr = 2130837684;
			public const int bflag_blz = 2130837685;
			public const int bflag_bnn = 2130837686;
			public const int bflag_bol = 2130837687;
			public const int bflag_bot = 2130837688;
			public const int bflag_bra = 2130837689;
			public const int bflag_bri = 2130837690;
			public const int bflag_bru = 2130837691;
			public const int bflag_btn = 2130837692;
			public const int bflag_bul = 2130837693;
			public const int bflag_bur = 2130837694;
			public const int bflag_cam = 2130837695;
			public const int bflag_can = 2130837696;
			public const int bflag_car = 2130837697;
			public const int bflag_cat = 2130837698;
			public const int bflag_cay = 2130837699;
			public const int bflag_chd = 2130837700;
			public const int bflag_chi = 2130837701;
			public const int bflag_chn = 2130837702;
			public const int bflag_cia = 2130837703;
			public const int bflag_cin = 2130837704;
			public const int bflag_cis = 2130837705;
			public const int bflag_cmb = 2130837706;
			public const int bflag_coa = 2130837707;
			public const int bflag_col = 2130837708;
			public const int bflag_com = 2130837709;
			public const int bflag_con = 2130837710;
			public const int bflag_cri = 2130837711;
			public const int bflag_cro = 2130837712;
			public const int bflag_cub = 2130837713;
			public const int bflag_cyp = 2130837714;
			public const int bflag_cze = 2130837715;
			public const int bflag_den = 2130837716;
			public const int bflag_dji = 2130837717;
			public const int bflag_dom = 2130837718;
			public const int bflag_ecu = 2130837719;
			public const int bflag_egy = 2130837720;
			public const int bflag_elg = 2130837721;
			public const int bflag_eng = 2130837722;
			public const int bflag_eri = 2130837723;
			public const int bflag_esa = 2130837724;
			public const int bflag_esp = 2130837725;
			public const int bflag_est = 2130837726;
			public const int bflag_eth = 2130837727;
			public const int bflag_fai = 2130837728;
			public const int bflag_fga = 2130837729;
			public const int bflag_fgb = 2130837730;
			public const int bflag_fij = 2130837731;
			public const int bflag_fin = 2130837732;
			public const int bflag_fra = 2130837733;
			public const int bflag_frg = 2130837734;
			public const int bflag_frm = 2130837735;
			public const int bflag_frp = 2130837736;
			public const int bflag_gab = 2130837737;
			public const int bflag_gam = 2130837738;
			public const int bflag_gbr = 2130837739;
			public const int bflag_gci = 2130837740;
			public const int bflag_geo = 2130837741;
			public const int bflag_ger = 2130837742;
			public const int bflag_ggb = 2130837743;
			public const int bflag_gha = 2130837744;
			public const int bflag_gma = 2130837745;
			public const int bflag_gra = 2130837746;
			public const int bflag_gre = 2130837747;
			public const int bflag_grl = 2130837748;
			public const int bflag_gua = 2130837749;
			public const int bflag_gub = 2130837750;
			public const int bflag_gui = 2130837751;
			public const int bflag_guy = 2130837752;
			public const int bflag_hai = 2130837753;
			public const int bflag_hgb = 2130837754;
			public const int bflag_hkg = 2130837755;
			public const int bflag_hon = 2130837756;
			public const int bflag_hun = 2130837757;
			public const int bflag_ina = 2130837758;
			public const int bflag_ind = 2130837759;
			public const int bflag_iom = 2130837760;
			public const int bflag_iri = 2130837761;
			public const int bflag_irl = 2130837762;
			public const int bflag_irq = 2130837763;
			public const int bflag_isl = 2130837764;
			public const int bflag_isr = 2130837765;
			public const int bflag_iss = 2130837766;
			public const int bflag_isv = 2130837767;
			public const int bflag_ita = 2130837768;
			public const int bflag_ivb = 2130837769;
			public const int bflag_ivo = 2130837770;
			public const int bflag_jam = 2130837771;
			public const int bflag_jci = 2130837772;
			public const int bflag_jmy = 2130837773;
			public const int bflag_jor = 2130837774;
			public const int bflag_jpn = 2130837775;
			public const int bflag_kap = 2130837776;
			public const int bflag_kaz = 2130837777;
			public const int bflag_kba = 2130837778;
			public const int bflag_ken = 2130837779;
			public const int bflag_kor = 2130837780;
			public const int bflag_kos = 2130837781;
			public const int bflag_kuw = 2130837782;
			public const int bflag_kyr = 2130837783;
			public const int bflag_lao = 2130837784;
			public const int bflag_lat = 2130837785;
			public const int bflag_lbn = 2130837786;
			public const int bflag_lbr = 2130837787;
			public const int bflag_lby = 2130837788;
			public const int bflag_les = 2130837789;
			public const int bflag_lie = 2130837790;
			public const int bflag_ltu = 2130837791;
			public const int bflag_lux = 2130837792;
			public const int bflag_mac = 2130837793;
			public const int bflag_mad = 2130837794;
			public const int bflag_mar = 2130837795;
			public const int bflag_mas = 2130837796;
			public const int bflag_mau = 2130837797;
			public const int bflag_mda = 2130837798;
			public const int bflag_mdv = 2130837799;
			public const int bflag_mex = 2130837800;
			public const int bflag_mfr = 2130837801;
			public const int bflag_mic = 2130837802;
			public const int bflag_mli = 2130837803;
			public const int bflag_mlt = 2130837804;
			public const int bflag_mnc = 2130837805;
			public const int bflag_mnt = 2130837806;
			public const int bflag_mon = 2130837807;
			public const int bflag_moz = 2130837808;
			public const int bflag_mri = 2130837809;
			public const int bflag_msg = 2130837810;
			public const int bflag_msh = 2130837811;
			public const int bflag_mwi = 2130837812;
			public const int bflag_mya = 2130837813;
			public const int bflag_myf = 2130837814;
			public const int bflag_nam = 2130837815;
			public const int bflag_nau = 2130837816;
			public const int bflag_nca = 2130837817;
			public const int bflag_ncf = 2130837818;
			public const int bflag_ned = 2130837819;
			public const int bflag_nep = 2130837820;
			public const int bflag_net = 2130837821;
			public const int bflag_ngr = 2130837822;
			public const int bflag_nig = 2130837823;
			public const int bflag_nir = 2130837824;
			public const int bflag_nko = 2130837825;
			public const int bflag_nmi = 2130837826;
			public const int bflag_nna = 2130837827;
			public const int bflag_nnn = 2130837828;
			/// <summary>
			/// bflag_none has a four-letter tail, unlike the three-letter tails around it, yet it
			/// still falls in order between nnn and nor. At the second character, o (111) follows n
			/// (110), and at the third, n (110) precedes r (114). Its value, 2130837829, keeps the
			/// one-per-entry climb.
			/// </summary>
			public const int bflag_none = 2130837829;
			public const int bflag_nor = 2130837830;
			public const int bflag_nzl = 2130837831;
			public const int bflag_omn = 2130837832;
			public const int bflag_otm = 2130837833;
			public const int bflag_pak = 2130837834;
			public const int bflag_pal = 2130837835;
			public const int bflag_pan = 2130837836;
			public const int bflag_pap = 2130837837;
			public const int bflag_par = 2130837838;
			public const int bflag_pau = 2130837839;
			public const int bflag_per = 2130837840;
			public const int bflag_pgb = 2130837841;
			public const int bflag_phi = 2130837842;
			public const int bflag_pig = 2130837843;
			public const int bflag_ple = 2130837844;
			public const int bflag_png = 2130837845;
			public const int bflag_pol = 2130837846;
			public const int bflag_por = 2130837847;
			public const int bflag_pur = 2130837848;
			public const int bflag_qat = 2130837849;
			public const int bflag_rom = 2130837850;
			public const int bflag_rsa = 2130837851;
			public const int bflag_ruf = 2130837852;
			public const int bflag_rus = 2130837853;
			public const int bflag_rwa = 2130837854;
			public const int bflag_sal = 2130837855;
			public const int bflag_sam = 2130837856;
			public const int bflag_sao = 2130837857;
			public const int bflag_sau = 2130837858;
			public const int bflag_sco = 2130837859;
			public const int bflag_sen = 2130837860;
			public const int bflag_ser = 2130837861;
			public const int bflag_sey = 2130837862;
			public const int bflag_sie = 2130837863;
			public const int bflag_sin = 2130837864;
			public const int bflag_ski = 2130837865;
			public const int bflag_slo = 2130837866;
			public const int bflag_slu = 2130837867;
			public const int bflag_smr = 2130837868;
			public const int bflag_som = 2130837869;
			public const int bflag_sri = 2130837870;
			public const int bflag_sud = 2130837871;
			public const int bflag_sui = 2130837872;
			public const int bflag_sur = 2130837873;
			public const int bflag_svi = 2130837874;
			public const int bflag_svk = 2130837875;
			public const int bflag_svn = 2130837876;
			public const int bflag_swa = 2130837877;
			public const int bflag_swe = 2130837878;
			public const int bflag_syr = 2130837879;
			public const int bflag_tan = 2130837880;
			public const int bflag_tci = 2130837881;
			public const int bflag_tha = 2130837882;
			public const int bflag_tjk = 2130837883;
			public const int bflag_tki = 2130837884;
			public const int bflag_tkm = 2130837885;
			public const int bflag_tog = 2130837886;
			public const int bflag_ton = 2130837887;
			public const int bflag_tri = 2130837888;
			public const int bflag_tun = 2130837889;
			public const int bflag_tur = 2130837890;
			public const int bflag_tuv = 2130837891;
			public const int bflag_twn = 2130837892;
			public const int bflag_uae = 2130837893;
			public const int bflag_uga = 2130837894;
			public const int bflag_ukr = 2130837895;
			public const int bflag_uru = 2130837896;
			public const int bflag_usa = 2130837897;
			public const int bflag_uzb = 2130837898;
			public const int bflag_van = 2130837899;
			public const int bflag_vat = 2130837900;
			public const int bflag_ven = 2130837901;
			public const int bflag_vie = 2130837902;
			public const int bflag_wfr = 2130837903;
			public const int bflag_wls = 2130837904;
			public const int bflag_yem = 2130837905;
			public const int bflag_yug = 2130837906;
			public const int bflag_zam = 2130837907;
			public const int bflag_zim = 2130837908;
			/// <summary>
			/// bflag_zre closes the group at 2130837909. Its twin, flag_zre, is 2130838201, again
			/// 292 higher, so the two groups stay aligned to their last entries.
			/// </summary>
			public const int bflag_zre = 2130837909;
			/// <summary>
			/// bg_header, 2130837910, continues one above bflag_zre. It follows the bflag_ names
			/// because at the second character g (103) comes after f (102).
			/// </summary>
			public const int bg_header = 2130837910;
			/// <summary>
			/// bl_wins_back, 2130837911, precedes black_border, 2130837912, because at the third
			/// character the underscore (95) sorts below a (97).
			/// </summary>
			public const int bl_wins_back = 2130837911;
			public const int black_border = 2130837912;
			public const int blitz_black = 2130837913;
			public const int board_border = 2130837914;
			public const int book_item_bg = 2130837915;
			public const int bullet_black = 2130837916;
			public const int col_marker = 2130837917;
			public const int compose_splash = 2130837918;
			/// <summary>
			/// The six dN_M entries come ahead of dark_wood because a digit sorts before a letter:
			/// 2 is 50, against 97 for a. They take 2130837919 through 2130837924, and dark_wood
			/// follows at 2130837925.
			/// </summary>
			public const int d2_0 = 2130837919;
			public const int d2_1 = 2130837920;
			public const int d3_0 = 2130837921;
			public const int d3_1 = 2130837922;
			public const int d4_0 = 2130837923;
			public const int d4_1 = 2130837924;
			public const int dark_wood = 2130837925;
			/// <summary>
			/// The six design_ entries take 2130837926 through 2130837931. draws_back comes next at
			/// 2130837932 because at the second character r follows e.
			/// </summary>
			public const int design_bottom_navigation_item_background = 2130837926;
			public const int design_fab_background = 2130837927;
			public const int design_ic_visibility = 2130837928;
			public const int design_ic_visibility_off = 2130837929;
			public const int design_password_eye = 2130837930;
			public const int design_snackbar_background = 2130837931;
			public const int draws_back = 2130837932;
			/// <summary>
			/// The six ds_ entries, 2130837933 through 2130837938, each sit 427 above the _ds_ twin
			/// with the same tail. They follow draws_back because at the second character s (115)
			/// comes after r (114).
			/// </summary>
			public const int ds_accounts_online = 2130837933;
			public const int ds_history_default = 2130837934;
			public const int ds_play_online = 2130837935;
			public const int ds_sdcard_default = 2130837936;
			public const int ds_settings_default = 2130837937;
			public const int ds_watch_online = 2130837938;
			/// <summary>
			/// The twelve emo_ entries hold 2130837939 through 2130837950 in name order, so
			/// emo_wink, the last, is 2130837939 plus 11. exp_background follows at 2130837951.
			/// </summary>
			public const int emo_angry = 2130837939;
			public const int emo_happy = 2130837940;
			public const int emo_hug = 2130837941;
			public const int emo_kiss = 2130837942;
			public const int emo_lol = 2130837943;
			public const int emo_question = 2130837944;
			public const int emo_slap = 2130837945;
			public const int emo_sleep = 2130837946;
			public const int emo_surprised = 2130837947;
			public const int emo_unfair = 2130837948;
			public const int emo_unhappy = 2130837949;
			public const int emo_wink = 2130837950;
			public const int exp_background = 2130837951;
			public const int file_item_bg = 2130837952;
			/// <summary>
			/// First of the 249 flag_ entries, which run from 2130837953 through 2130838201. Each
			/// is 292 above the bflag_ entry with the same tail, so flag_afg pairs with bflag_afg
			/// at 2130837661. The group follows file_item_bg because at the second character l
			/// comes after i.
			/// </summary>
			public const int flag_afg = 2130837953;
			public const int flag_agg = 2130837954;
			public const int flag_aho = 2130837955;
			public const int flag_alb = 2130837956;
			public const int flag_alg = 2130837957;
			public const int flag_and = 2130837958;
			public const int flag_ang = 2130837959;
			public const int flag_ant = 2130837960;
			public const int flag_arg = 2130837961;
			public const int flag_arm = 2130837962;
			public const int flag_arn = 2130837963;
			public const int flag_asu = 2130837964;
			public const int flag_aus = 2130837965;
			public const int flag_aut = 2130837966;
			public const int flag_aze = 2130837967;
			public const int flag_bah = 2130837968;
			public const int flag_ban = 2130837969;
			public const int flag_bar = 2130837970;
			public const int flag_bas = 2130837971;
			public const int flag_bel = 2130837972;
			public const int flag_ber = 2130837973;
			public const int flag_bhn = 2130837974;
			public const int flag_bih = 2130837975;
			public const int flag_blr = 2130837976;
			public const int flag_blz = 2130837977;
			public const int flag_bnn = 2130837978;
			public const int flag_bol = 2130837979;
			public const int flag_bot = 2130837980;
			public const int flag_bra = 2130837981;
			public const int flag_bri = 2130837982;
			public const int flag_bru = 2130837983;
			public const int flag_btn = 2130837984;
			public const int flag_bul = 2130837985;
			public const int flag_bur = 2130837986;
			public const int flag_cam = 2130837987;
			public const int flag_can = 2130837988;
			public const int flag_car = 2130837989;
			public const int flag_cat = 2130837990;
			public const int flag_cay = 2130837991;
			public const int flag_chd = 2130837992;
			public const int flag_chi = 2130837993;
			public const int flag_chn = 2130837994;
			public const int flag_cia = 2130837995;
			public const int flag_cin = 2130837996;
			public const int flag_cis = 2130837997;
			public const int flag_cmb = 2130837998;
			public const int flag_coa = 2130837999;
			public const int flag_col = 2130838000;
			public const int flag_com = 2130838001;
			public const int flag_con = 2130838002;
			public const int flag_cri = 2130838003;
			public const int flag_cro = 2130838004;
			public const int flag_cub = 2130838005;
			public const int flag_cyp = 2130838006;
			public const int flag_cze = 2130838007;
			public const int flag_den = 2130838008;
			public const int flag_dji = 2130838009;
			public const int flag_dom = 2130838010;
			public const int flag_ecu = 2130838011;
			public const int flag_egy = 2130838012;
			public const int flag_elg = 2130838013;
			public const int flag_eng = 2130838014;
			public const int flag_eri = 2130838015;
			public const int flag_esa = 2130838016;
			public const int flag_esp = 2130838017;
			public const int flag_est = 2130838018;
			public const int flag_eth = 2130838019;
			public const int flag_fai = 2130838020;
			public const int flag_fga = 2130838021;
			public const int flag_fgb = 2130838022;
			public const int flag_fij = 2130838023;
			public const int flag_fin = 2130838024;
			public const int flag_fra = 2130838025;
			public const int flag_frg = 2130838026;
			public const int flag_frm = 2130838027;
			public const int flag_frp = 2130838028;
			public const int flag_gab = 2130838029;
			public const int flag_gam = 2130838030;
			public const int flag_gbr = 2130838031;
			public const int flag_gci = 2130838032;
			public const int flag_geo = 2130838033;
			public const int flag_ger = 2130838034;
			public const int flag_ggb = 2130838035;
			public const int flag_gha = 2130838036;
			public const int flag_gma = 2130838037;
			public const int flag_gra = 2130838038;
			public const int flag_gre = 2130838039;
			public const int flag_grl = 2130838040;
			public const int flag_gua = 2130838041;
			public const int flag_gub = 2130838042;
			public const int flag_gui = 2130838043;
			public const int flag_guy = 2130838044;
			public const int flag_hai = 2130838045;
			public const int flag_hgb = 2130838046;
			public const int flag_hkg = 2130838047;
			public const int flag_hon = 2130838048;
			public const int flag_hun = 2130838049;
			public const int flag_ina = 2130838050;
			public const int flag_ind = 2130838051;
			public const int flag_iom = 2130838052;
			public const int flag_iri = 2130838053;
			public const int flag_irl = 2130838054;
			public const int flag_irq = 2130838055;
			public const int flag_isl = 2130838056;
			public const int flag_isr = 2130838057;
			public const int flag_iss = 2130838058;
			public const int flag_isv = 2130838059;
			public const int flag_ita = 2130838060;
			public const int flag_ivb = 2130838061;
			public const int flag_ivo = 2130838062;
			public const int flag_jam = 2130838063;
			public const int flag_jci = 2130838064;
			public const int flag_jmy = 2130838065;
			public const int flag_jor = 2130838066;
			public const int flag_jpn = 2130838067;
			public const int flag_kap = 2130838068;
			public const int flag_kaz = 2130838069;
			public const int flag_kba = 2130838070;
			public const int flag_ken = 2130838071;
			public const int flag_kor = 2130838072;
			public const int flag_kos = 2130838073;
			public const int flag_kuw = 2130838074;
			public const int flag_kyr = 2130838075;
			public const int flag_lao = 2130838076;
			public const int flag_lat = 2130838077;
			public const int flag_lbn = 2130838078;
			public const int flag_lbr = 2130838079;
			public const int flag_lby = 2130838080;
			public const int flag_les = 2130838081;
			public const int flag_lie = 2130838082;
			public const int flag_ltu = 2130838083;
			public const int flag_lux = 2130838084;
			public const int flag_mac = 2130838085;
			public const int flag_mad = 2130838086;
			public const int flag_mar = 2130838087;
			public const int flag_mas = 2130838088;
			public const int flag_mau = 2130838089;
			public const int flag_mda = 2130838090;
			public const int flag_mdv = 2130838091;
			public const int flag_mex = 2130838092;
			public const int flag_mfr = 2130838093;
			public const int flag_mic = 2130838094;
			public const int flag_mli = 2130838095;
			public const int flag_mlt = 2130838096;
			public const int flag_mnc = 2130838097;
			public const int flag_mnt = 2130838098;
			public const int flag_mon = 2130838099;
			public const int flag_moz = 2130838100;
			public const int flag_mri = 2130838101;
			public const int flag_msg = 2130838102;
			public const int flag_msh = 2130838103;
			public const int flag_mwi = 2130838104;
			public const int flag_mya = 2130838105;
			public const int flag_myf = 2130838106;
			public const int flag_nam = 2130838107;
			public const int flag_nau = 2130838108;
			public const int flag_nca = 2130838109;
			public const int flag_ncf = 2130838110;
			public const int flag_ned = 2130838111;
			public const int flag_nep = 2130838112;
			public const int flag_net = 2130838113;
			public const int flag_ngr = 2130838114;
			public const int flag_nig = 2130838115;
			public const int flag_nir = 2130838116;
			public const int flag_nko = 2130838117;
			public const int flag_nmi = 2130838118;
			public const int flag_nna = 2130838119;
			public const int flag_nnn = 2130838120;
			/// <summary>
			/// flag_none, 2130838121, sits between flag_nnn and flag_nor for the same
			/// character-code reasons as bflag_none. 2130838121 minus 2130837829 gives the usual
			/// gap of 292.
			/// </summary>
			public const int flag_none = 2130838121;
			public const int flag_nor = 2130838122;
			public const int flag_nzl = 2130838123;
			public const int flag_omn = 2130838124;
			public const int flag_otm = 2130838125;
			public const int flag_pak = 2130838126;
			public const int flag_pal = 2130838127;
			public const int flag_pan = 2130838128;
			public const int flag_pap = 2130838129;
			public const int flag_par = 2130838130;
			public const int flag_pau = 2130838131;
			public const int flag_per = 2130838132;
			public const int flag_pgb = 2130838133;
			public const int flag_phi = 2130838134;
			public const int flag_pig = 2130838135;
			public const int flag_ple = 2130838136;
			public const int flag_png = 2130838137;
			public const int flag_pol = 2130838138;
			public const int flag_por = 2130838139;
			public const int flag_pur = 2130838140;
			public const int flag_qat = 2130838141;
			public const int flag_rom = 2130838142;
			public const int flag_rsa = 2130838143;
			public const int flag_ruf = 2130838144;
			public const int flag_rus = 2130838145;
			public const int flag_rwa = 2130838146;
			public const int flag_sal = 2130838147;
			public const int flag_sam = 2130838148;
			public const int flag_sao = 2130838149;
			public const int flag_sau = 2130838150;
			public const int flag_sco = 2130838151;
			public const int flag_sen = 2130838152;
			public const int flag_ser = 2130838153;
			public const int flag_sey = 2130838154;
			public const int flag_sie = 2130838155;
			public const int flag_sin = 2130838156;
			public const int flag_ski = 2130838157;
			public const int flag_slo = 2130838158;
			public const int flag_slu = 2130838159;
			public const int flag_smr = 2130838160;
			public const int flag_som = 2130838161;
			public const int flag_sri = 2130838162;
			public const int flag_sud = 2130838163;
			public const int flag_sui = 2130838164;
			public const int flag_sur = 2130838165;
			public const int flag_svi = 2130838166;
			public const int flag_svk = 2130838167;
			public const int flag_svn = 2130838168;
			public const int flag_swa = 2130838169;
			public const int flag_swe = 2130838170;
			public const int flag_syr = 2130838171;
			public const int flag_tan = 2130838172;
			public const int flag_tci = 2130838173;
			public const int flag_tha = 2130838174;
			public const int flag_tjk = 2130838175;
			public const int flag_tki = 2130838176;
			public const int flag_tkm = 2130838177;
			public const int flag_tog = 2130838178;
			public const int flag_ton = 2130838179;
			public const int flag_tri = 2130838180;
			public const int flag_tun = 2130838181;
			public const int flag_tur = 2130838182;
			public const int flag_tuv = 2130838183;
			public const int flag_twn = 2130838184;
			public const int flag_uae = 2130838185;
			public const int flag_uga = 2130838186;
			public const int flag_ukr = 2130838187;
			public const int flag_uru = 2130838188;
			public const int flag_usa = 2130838189;
			public const int flag_uzb = 2130838190;
			public const int flag_van = 2130838191;
			public const int flag_vat = 2130838192;
			public const int flag_ven = 2130838193;
			public const int flag_vie = 2130838194;
			public const int flag_wfr = 2130838195;
			public const int flag_wls = 2130838196;
			public const int flag_yem = 2130838197;
			public const int flag_yug = 2130838198;
			public const int flag_zam = 2130838199;
			public const int flag_zim = 2130838200;
			/// <summary>
			/// flag_zre closes the group at 2130838201, which is 248 past flag_afg, so the group
			/// holds 249 consecutive values with none skipped.
			/// </summary>
			public const int flag_zre = 2130838201;
			/// <summary>
			/// game_item_bg, 2130838202, and hor_divider, 2130838203, bridge the flag_ group and
			/// the plain ic_ group, keeping the one-per-entry climb.
			/// </summary>
			public const int game_item_bg = 2130838202;
			public const int hor_divider = 2130838203;
			/// <summary>
			/// Start of the 64 ic_ entries, which run from 2130838204 through 2130838267. They come
			/// before icon because the underscore, 95, sorts below o, 111. The gap to each _ic_
			/// twin runs 692 at first, then 693, then 694, as the two plain-only entries below are
			/// passed.
			/// </summary>
			public const int ic_applause_white = 2130838204;
			public const int ic_blitz_black = 2130838205;
			public const int ic_blitz_blitz_black = 2130838206;
			public const int ic_blitz_plus_black = 2130838207;
			public const int ic_blitz_white = 2130838208;
			public const int ic_board_light = 2130838209;
			public const int ic_book_win_light = 2130838210;
			public const int ic_book_win_sel_light = 2130838211;
			public const int ic_broadcast = 2130838212;
			public const int ic_bullet_black = 2130838213;
			public const int ic_bullet_white = 2130838214;
			public const int ic_challenge_white = 2130838215;
			public const int ic_check_dark = 2130838216;
			public const int ic_check_light = 2130838217;
			public const int ic_clear_board_light = 2130838218;
			public const int ic_delete_black = 2130838219;
			public const int ic_delete_light = 2130838220;
			public const int ic_edit_black = 2130838221;
			/// <summary>
			/// ic_eng_win_light and ic_eng_win_sel_light take the places that _ic_engine_light and
			/// _ic_engine_win_sel_light hold in the underscore group. They carry 2130838222 and
			/// 2130838223.
			/// </summary>
			public const int ic_eng_win_light = 2130838222;
			public const int ic_eng_win_sel_light = 2130838223;
			public const int ic_file = 2130838224;
			public const int ic_filter_pos_light = 2130838225;
			public const int ic_flip_light = 2130838226;
			public const int ic_folder = 2130838227;
			public const int ic_folder_black = 2130838228;
			public const int ic_formel_white = 2130838229;
			public const int ic_history_black = 2130838230;
			public const int ic_image_black = 2130838231;
			public const int ic_import_broadcast = 2130838232;
			/// <summary>
			/// ic_lobby_notify, 2130838233, has no _ic_ twin. Taking a slot here pushes every later
			/// ic_ value one step further from its twin, so ic_long_black is 2130838234 against
			/// 2130837541 for _ic_long_black.
			/// </summary>
			public const int ic_lobby_notify = 2130838233;
			public const int ic_long_black = 2130838234;
			public const int ic_long_white = 2130838235;
			public const int ic_minus = 2130838236;
			/// <summary>
			/// ic_more_hor_dark, 2130838237, is the second plain-only entry. It widens the twin gap
			/// to 694 for ic_new_account_white and every ic_ entry after it.
			/// </summary>
			public const int ic_more_hor_dark = 2130838237;
			public const int ic_new_account_white = 2130838238;
			public const int ic_new_database_light = 2130838239;
			public const int ic_next_db_light = 2130838240;
			public const int ic_next_light = 2130838241;
			public const int ic_nota_win_light = 2130838242;
			public const int ic_nota_win_sel_light = 2130838243;
			public const int ic_pause_dark = 2130838244;
			public const int ic_pause_light = 2130838245;
			public const int ic_photo_camera_black = 2130838246;
			public const int ic_play_small_black = 2130838247;
			public const int ic_plus = 2130838248;
			public const int ic_prev_db_light = 2130838249;
			public const int ic_prev_light = 2130838250;
			public const int ic_refresh_white = 2130838251;
			public const int ic_rematch_white = 2130838252;
			public const int ic_remise_white = 2130838253;
			public const int ic_repeat_challenge_white = 2130838254;
			public const int ic_resign_white = 2130838255;
			public const int ic_search_light = 2130838256;
			public const int ic_search_white = 2130838257;
			public const int ic_send_black = 2130838258;
			public const int ic_settings_black = 2130838259;
			public const int ic_share_white = 2130838260;
			public const int ic_start_dark = 2130838261;
			public const int ic_start_light = 2130838262;
			public const int ic_stop_dark = 2130838263;
			public const int ic_stop_light = 2130838264;
			public const int ic_up_folder_light = 2130838265;
			public const int ic_watch_small_black = 2130838266;
			public const int ic_watch_white = 2130838267;
			/// <summary>
			/// icon, icon_3, icon_6, icon_small and iconsmall are five separate constants,
			/// 2130838268 through 2130838272. icon_small precedes iconsmall because the underscore,
			/// 95, sorts below s, 115, so these two similar names carry neighbouring but different
			/// values.
			/// </summary>
			public const int icon = 2130838268;
			public const int icon_3 = 2130838269;
			public const int icon_6 = 2130838270;
			public const int icon_small = 2130838271;
			public const int iconsmall = 2130838272;
			/// <summary>
			/// The 50 lb_ entries take 2130838273 through 2130838322, one per entry, so the last,
			/// lb_text_dot_two_small, is 2130838273 plus 49.
			/// </summary>
			public const int lb_action_bg = 2130838273;
			public const int lb_action_bg_focused = 2130838274;
			public const int lb_background = 2130838275;
			public const int lb_card_foreground = 2130838276;
			public const int lb_card_shadow_focused = 2130838277;
			public const int lb_card_shadow_normal = 2130838278;
			public const int lb_control_button_primary = 2130838279;
			public const int lb_control_button_secondary = 2130838280;
			public const int lb_headers_right_fading = 2130838281;
			public const int lb_ic_actions_right_arrow = 2130838282;
			public const int lb_ic_cc = 2130838283;
			public const int lb_ic_fast_forward = 2130838284;
			public const int lb_ic_fast_rewind = 2130838285;
			public const int lb_ic_guidedactions_item_chevron = 2130838286;
			public const int lb_ic_hq = 2130838287;
			public const int lb_ic_in_app_search = 2130838288;
			public const int lb_ic_loop = 2130838289;
			public const int lb_ic_loop_one = 2130838290;
			public const int lb_ic_more = 2130838291;
			public const int lb_ic_nav_arrow = 2130838292;
			public const int lb_ic_pause = 2130838293;
			public const int lb_ic_pip = 2130838294;
			public const int lb_ic_play = 2130838295;
			public const int lb_ic_play_fit = 2130838296;
			public const int lb_ic_playback_loop = 2130838297;
			public const int lb_ic_replay = 2130838298;
			public const int lb_ic_sad_cloud = 2130838299;
			public const int lb_ic_search_mic = 2130838300;
			public const int lb_ic_search_mic_out = 2130838301;
			public const int lb_ic_shuffle = 2130838302;
			public const int lb_ic_skip_next = 2130838303;
			public const int lb_ic_skip_previous = 2130838304;
			public const int lb_ic_stop = 2130838305;
			public const int lb_ic_thumb_down = 2130838306;
			public const int lb_ic_thumb_down_outline = 2130838307;
			public const int lb_ic_thumb_up = 2130838308;
			public const int lb_ic_thumb_up_outline = 2130838309;
			public const int lb_in_app_search_bg = 2130838310;
			public const int lb_in_app_search_shadow_focused = 2130838311;
			public const int lb_in_app_search_shadow_normal = 2130838312;
			public const int lb_onboarding_start_button_background = 2130838313;
			public const int lb_playback_now_playing_bar = 2130838314;
			public const int lb_playback_progress_bar = 2130838315;
			public const int lb_search_orb = 2130838316;
			public const int lb_selectable_item_rounded_rect = 2130838317;
			public const int lb_speech_orb = 2130838318;
			public const int lb_text_dot_one = 2130838319;
			public const int lb_text_dot_one_small = 2130838320;
			public const int lb_text_dot_two = 2130838321;
			public const int lb_text_dot_two_small = 2130838322;
			/// <summary>
			/// long_black, 2130838323, is 749 above its twin _long_black. It follows the lb_ names
			/// because at the second character o comes after b.
			/// </summary>
			public const int long_black = 2130838323;
			/// <summary>
			/// The six material_drawer_ entries take 2130838324 through 2130838329.
			/// navigation_empty_icon follows at 2130838330.
			/// </summary>
			public const int material_drawer_badge = 2130838324;
			public const int material_drawer_circle_mask = 2130838325;
			public const int material_drawer_shadow_bottom = 2130838326;
			public const int material_drawer_shadow_left = 2130838327;
			public const int material_drawer_shadow_right = 2130838328;
			public const int material_drawer_shadow_top = 2130838329;
			public const int navigation_empty_icon = 2130838330;
			public const int notification_action_background = 2130838331;
			public const int notification_bg = 2130838332;
			public const int notification_bg_low = 2130838333;
			public const int notification_bg_low_normal = 2130838334;
			public const int notification_bg_low_pressed = 2130838335;
			public const int notification_bg_normal = 2130838336;
			public const int notification_bg_normal_pressed = 2130838337;
			/// <summary>
			/// notification_icon_background, at 2130838338, is the last notification entry whose
			/// value follows the main run before the sequence jumps.
			/// </summary>
			public const int notification_icon_background = 2130838338;
			/// <summary>
			/// notification_template_icon_bg and notification_template_icon_low_bg sort here by
			/// name, since te comes before ti, yet they take 2130838352 and 2130838353, above
			/// wood_background. Together with the six numbered avd_ entries, they make up the eight
			/// values that sit above the main run.
			/// </summary>
			public const int notification_template_icon_bg = 2130838352;
			public const int notification_template_icon_low_bg = 2130838353;
			/// <summary>
			/// notification_tile_bg resumes the main run at 2130838339, one above
			/// notification_icon_background. The run therefore has no hole where the two template
			/// entries sit in the listing.
			/// </summary>
			public const int notification_tile_bg = 2130838339;
			public const int notify_panel_notification_icon_bg = 2130838340;
			public const int preference_list_divider_material = 2130838341;
			/// <summary>
			/// splash, splash_bg and splash_globe_text hold 2130838342 through 2130838344. A bare
			/// name sorts ahead of any longer name that begins with it, as splash does before
			/// splash_bg.
			/// </summary>
			public const int splash = 2130838342;
			public const int splash_bg = 2130838343;
			public const int splash_globe_text = 2130838344;
			/// <summary>
			/// upic, upic_mask and upic_small take 2130838345 through 2130838347, ordered by the
			/// same prefix rule as the splash names.
			/// </summary>
			public const int upic = 2130838345;
			public const int upic_mask = 2130838346;
			public const int upic_small = 2130838347;
			/// <summary>
			/// userplaceholder, 2130838348, is 773 above _userplaceholder, which is 2130837575.
			/// These two names share a tail but not a value.
			/// </summary>
			public const int userplaceholder = 2130838348;
			public const int ver_divider = 2130838349;
			public const int wh_wins_back = 2130838350;
			/// <summary>
			/// wood_background, 2130838351, ends both the listing and the main run, but it is not
			/// the largest value. The eight entries placed by name among earlier groups hold
			/// 2130838352 through 2130838359. Because every value in the class differs, any set of
			/// these constants can serve as case labels in one switch statement without a
			/// duplicate-label error, and a lookup from a number back to a name finds exactly one
			/// constant.
			/// </summary>
			public const int wood_background = 2130838351;
		}
	}
}
#pragma warning restore 1591
