#pragma warning disable 1591

namespace PlayChess {
	
	
	/// <summary>
	///  Automatically generated class containing application resources.
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			// aapt resource value: 2131427328
			public const int Action_Brdcsts = 2131427328;
			
			// aapt resource value: 2131427329
			public const int Action_Play = 2131427329;
			
			// aapt resource value: 2131427535
			public const int board = 2131427535;
			
			// aapt resource value: 2131427330
			public const int bottom_toolbar = 2131427330;
			
			// aapt resource value: 2131427331
			public const int BTN_ACCOUNT_INFO = 2131427331;
			
			// aapt resource value: 2131427332
			public const int BTN_ACCOUNT_PAYMENT = 2131427332;
			
			// aapt resource value: 2131427333
			public const int BTN_BLITZ = 2131427333;
			
			// aapt resource value: 2131427334
			public const int BTN_BLITZ_INC = 2131427334;
			
			// aapt resource value: 2131427335
			public const int BTN_BULLET = 2131427335;
			
			// aapt resource value: 2131427336
			public const int btn_camera = 2131427336;
			
			// aapt resource value: 2131427337
			public const int BTN_CANCEL = 2131427337;
			
			// aapt resource value: 2131427338
			public const int btn_clear = 2131427338;
			
			// aapt resource value: 2131427339
			public const int btn_edit = 2131427339;
			
			// aapt resource value: 2131427340
			public const int BTN_ELO_DATA = 2131427340;
			
			// aapt resource value: 2131427341
			public const int BTN_FAST_BLITZ = 2131427341;
			
			// aapt resource value: 2131427342
			public const int btn_revert = 2131427342;
			
			// aapt resource value: 2131427343
			public const int BTN_SAVE = 2131427343;
			
			// aapt resource value: 2131427344
			public const int BTN_SLOW = 2131427344;
			
			// aapt resource value: 2131427345
			public const int but_blitz = 2131427345;
			
			// aapt resource value: 2131427346
			public const int but_bullet = 2131427346;
			
			// aapt resource value: 2131427347
			public const int but_challenge = 2131427347;
			
			// aapt resource value: 2131427348
			public const int but_followServer = 2131427348;
			
			// aapt resource value: 2131427349
			public const int but_formula = 2131427349;
			
			// aapt resource value: 2131427350
			public const int but_newChlng = 2131427350;
			
			// aapt resource value: 2131427351
			public const int but_rapid = 2131427351;
			
			// aapt resource value: 2131427352
			public const int chatList = 2131427352;
			
			// aapt resource value: 2131427353
			public const int chatMsg = 2131427353;
			
			// aapt resource value: 2131427354
			public const int chatSend = 2131427354;
			
			// aapt resource value: 2131427355
			public const int CHK_RATED = 2131427355;
			
			// aapt resource value: 2131427537
			public const int clock = 2131427537;
			
			// aapt resource value: 2131427356
			public const int editEMailAddress = 2131427356;
			
			// aapt resource value: 2131427357
			public const int editFirstName = 2131427357;
			
			// aapt resource value: 2131427358
			public const int editLastName = 2131427358;
			
			// aapt resource value: 2131427359
			public const int editPWD1 = 2131427359;
			
			// aapt resource value: 2131427360
			public const int editPWD2 = 2131427360;
			
			// aapt resource value: 2131427361
			public const int editShortDescription = 2131427361;
			
			// aapt resource value: 2131427362
			public const int editUID = 2131427362;
			
			// aapt resource value: 2131427363
			public const int EDT_MAX_MINS = 2131427363;
			
			// aapt resource value: 2131427364
			public const int EDT_MAX_SEC = 2131427364;
			
			// aapt resource value: 2131427365
			public const int EDT_MIN_MINS = 2131427365;
			
			// aapt resource value: 2131427366
			public const int EDT_MIN_SEC = 2131427366;
			
			// aapt resource value: 2131427367
			public const int formulaReset = 2131427367;
			
			// aapt resource value: 2131427368
			public const int ID_CMD_CLEAR_BROADCAST_FILTER = 2131427368;
			
			// aapt resource value: 2131427369
			public const int ID_CMD_FILTER = 2131427369;
			
			// aapt resource value: 2131427370
			public const int ID_CMD_QUICK_SEARCH = 2131427370;
			
			// aapt resource value: 2131427371
			public const int ID_CMD_WATCH = 2131427371;
			
			// aapt resource value: 2131427372
			public const int ID_CMD_WATCH_B = 2131427372;
			
			// aapt resource value: 2131427373
			public const int ID_CMD_WATCH_BLACK = 2131427373;
			
			// aapt resource value: 2131427374
			public const int ID_CMD_WATCH_W = 2131427374;
			
			// aapt resource value: 2131427375
			public const int ID_IMG_RATED = 2131427375;
			
			// aapt resource value: 2131427376
			public const int ID_TXT_DESCR = 2131427376;
			
			// aapt resource value: 2131427377
			public const int ID_TXT_TIME = 2131427377;
			
			// aapt resource value: 2131427378
			public const int idivActionIndicator = 2131427378;
			
			// aapt resource value: 2131427379
			public const int idmiLogin = 2131427379;
			
			// aapt resource value: 2131427380
			public const int idmiRemove = 2131427380;
			
			// aapt resource value: 2131427381
			public const int idviwAcctNo = 2131427381;
			
			// aapt resource value: 2131427382
			public const int idviwAdd = 2131427382;
			
			// aapt resource value: 2131427383
			public const int idviwClock1 = 2131427383;
			
			// aapt resource value: 2131427384
			public const int idviwClock2 = 2131427384;
			
			// aapt resource value: 2131427385
			public const int idviwDetails = 2131427385;
			
			// aapt resource value: 2131427386
			public const int idviwPopup = 2131427386;
			
			// aapt resource value: 2131427387
			public const int idviwPortrait = 2131427387;
			
			// aapt resource value: 2131427388
			public const int idviwUrgency = 2131427388;
			
			// aapt resource value: 2131427389
			public const int image = 2131427389;
			
			// aapt resource value: 2131427390
			public const int imgPlayer_Png = 2131427390;
			
			// aapt resource value: 2131427391
			public const int ITM_ACCOUNT_INFO = 2131427391;
			
			// aapt resource value: 2131427392
			public const int ITM_ACCOUNT_PAYMENT = 2131427392;
			
			// aapt resource value: 2131427393
			public const int ITM_DUCATES = 2131427393;
			
			// aapt resource value: 2131427394
			public const int ITM_ELO = 2131427394;
			
			// aapt resource value: 2131427395
			public const int ITM_ELO_BLITZ = 2131427395;
			
			// aapt resource value: 2131427396
			public const int ITM_ELO_RAPID = 2131427396;
			
			// aapt resource value: 2131427397
			public const int ITM_ELO_STD = 2131427397;
			
			// aapt resource value: 2131427398
			public const int ITM_EXPIRY = 2131427398;
			
			// aapt resource value: 2131427399
			public const int ITM_EXPIRY_MOBILE = 2131427399;
			
			// aapt resource value: 2131427400
			public const int ITM_EXPIRY_PREMIUM = 2131427400;
			
			// aapt resource value: 2131427401
			public const int m_applause = 2131427401;
			
			// aapt resource value: 2131427402
			public const int m_draw_offer = 2131427402;
			
			// aapt resource value: 2131427403
			public const int m_rematch = 2131427403;
			
			// aapt resource value: 2131427404
			public const int m_resign_in = 2131427404;
			
			// aapt resource value: 2131427405
			public const int MI_SELECT_SUB_DURATION = 2131427405;
			
			// aapt resource value: 2131427406
			public const int nationSelector = 2131427406;
			
			// aapt resource value: 2131427934
			public const int notation = 2131427934;
			
			// aapt resource value: 2131427407
			public const int play_chat = 2131427407;
			
			// aapt resource value: 2131427408
			public const int plN = 2131427408;
			
			// aapt resource value: 2131427409
			public const int plViewName = 2131427409;
			
			// aapt resource value: 2131427580
			public const int toolbar = 2131427580;
			
			// aapt resource value: 2131427410
			public const int txt_cancel = 2131427410;
			
			// aapt resource value: 2131427411
			public const int txt_ok = 2131427411;
			
			// aapt resource value: 2131427412
			public const int editBlackMask = 2131427412;
			
			// aapt resource value: 2131427413
			public const int editEventMask = 2131427413;
			
			// aapt resource value: 2131427414
			public const int editWhiteMask = 2131427414;
			
			// aapt resource value: 2131427415
			public const int spnClock = 2131427415;
			
			// aapt resource value: 2131427416
			public const int spnStrength = 2131427416;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			// aapt resource value: 2131689472
			public const int abc_config_activityDefaultDur = 2131689472;
			
			// aapt resource value: 2131689473
			public const int abc_config_activityShortDur = 2131689473;
			
			// aapt resource value: 2131689474
			public const int cancel_button_image_alpha = 2131689474;
			
			// aapt resource value: 2131689478
			public const int lb_browse_headers_transition_delay = 2131689478;
			
			// aapt resource value: 2131689479
			public const int lb_browse_headers_transition_duration = 2131689479;
			
			// aapt resource value: 2131689480
			public const int lb_browse_rows_anim_duration = 2131689480;
			
			// aapt resource value: 2131689481
			public const int lb_card_activated_animation_duration = 2131689481;
			
			// aapt resource value: 2131689482
			public const int lb_card_selected_animation_delay = 2131689482;
			
			// aapt resource value: 2131689483
			public const int lb_card_selected_animation_duration = 2131689483;
			
			// aapt resource value: 2131689484
			public const int lb_details_description_body_max_lines = 2131689484;
			
			// aapt resource value: 2131689485
			public const int lb_details_description_body_min_lines = 2131689485;
			
			// aapt resource value: 2131689486
			public const int lb_details_description_subtitle_max_lines = 2131689486;
			
			// aapt resource value: 2131689487
			public const int lb_details_description_title_max_lines = 2131689487;
			
			// aapt resource value: 2131689488
			public const int lb_error_message_max_lines = 2131689488;
			
			// aapt resource value: 2131689489
			public const int lb_guidedactions_item_animation_duration = 2131689489;
			
			// aapt resource value: 2131689490
			public const int lb_guidedactions_item_description_min_lines = 2131689490;
			
			// aapt resource value: 2131689491
			public const int lb_guidedactions_item_title_max_lines = 2131689491;
			
			// aapt resource value: 2131689492
			public const int lb_guidedactions_item_title_min_lines = 2131689492;
			
			// aapt resource value: 2131689493
			public const int lb_guidedstep_activity_background_fade_duration_ms = 2131689493;
			
			// aapt resource value: 2131689494
			public const int lb_playback_bg_fade_in_ms = 2131689494;
			
			// aapt resource value: 2131689495
			public const int lb_playback_bg_fade_out_ms = 2131689495;
			
			// aapt resource value: 2131689496
			public const int lb_playback_controls_fade_in_ms = 2131689496;
			
			// aapt resource value: 2131689497
			public const int lb_playback_controls_fade_out_ms = 2131689497;
			
			// aapt resource value: 2131689498
			public const int lb_playback_controls_show_time_ms = 2131689498;
			
			// aapt resource value: 2131689499
			public const int lb_playback_description_fade_in_ms = 2131689499;
			
			// aapt resource value: 2131689500
			public const int lb_playback_description_fade_out_ms = 2131689500;
			
			// aapt resource value: 2131689501
			public const int lb_playback_rows_fade_delay_ms = 2131689501;
			
			// aapt resource value: 2131689502
			public const int lb_playback_rows_fade_in_ms = 2131689502;
			
			// aapt resource value: 2131689503
			public const int lb_playback_rows_fade_out_ms = 2131689503;
			
			// aapt resource value: 2131689504
			public const int lb_search_bar_speech_mode_background_alpha = 2131689504;
			
			// aapt resource value: 2131689505
			public const int lb_search_bar_text_mode_background_alpha = 2131689505;
			
			// aapt resource value: 2131689506
			public const int lb_search_orb_pulse_duration_ms = 2131689506;
			
			// aapt resource value: 2131689507
			public const int lb_search_orb_scale_duration_ms = 2131689507;
			
			// aapt resource value: 2131689512
			public const int show_password_duration = 2131689512;
			
			// aapt resource value: 2131689475
			public const int status_bar_notification_info_maxnum = 2131689475;
			
			// aapt resource value: 2131689508
			public const int design_snackbar_text_max_lines = 2131689508;
			
			// aapt resource value: 2131689509
			public const int app_bar_elevation_anim_duration = 2131689509;
			
			// aapt resource value: 2131689510
			public const int bottom_sheet_slide_duration = 2131689510;
			
			// aapt resource value: 2131689513
			public const int GLYPHS_COLUMNS = 2131689513;
			
			// aapt resource value: 2131689514
			public const int MAX_ELO_LENGTH = 2131689514;
			
			// aapt resource value: 2131689515
			public const int MAX_YEAR_LENGTH = 2131689515;
			
			// aapt resource value: 2131689511
			public const int hide_password_duration = 2131689511;
			
			// aapt resource value: 2131689516
			public const int ga_dispatchPeriod = 2131689516;
			
			// aapt resource value: 2131689476
			public const int slideEdgeEnd = 2131689476;
			
			// aapt resource value: 2131689477
			public const int slideEdgeStart = 2131689477;
			
			// aapt resource value: 2131689517
			public const int upic_max_dim = 2131689517;
			
			// aapt resource value: 2131689518
			public const int IMAGE_MAX_SIZE = 2131689518;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			// aapt resource value: 2130903040
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 2130903041
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 2130903042
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			
			// aapt resource value: 2130903043
			public const int abc_action_menu_item_layout = 2130903043;
			
			// aapt resource value: 2130903044
			public const int abc_action_menu_layout = 2130903044;
			
			// aapt resource value: 2130903045
			public const int abc_action_mode_bar = 2130903045;
			
			// aapt resource value: 2130903046
			public const int abc_action_mode_close_item_material = 2130903046;
			
			// aapt resource value: 2130903047
			public const int abc_activity_chooser_view = 2130903047;
			
			// aapt resource value: 2130903048
			public const int abc_activity_chooser_view_list_item = 2130903048;
			
			// aapt resource value: 2130903049
			public const int abc_alert_dialog_button_bar_material = 2130903049;
			
			// aapt resource value: 2130903050
			public const int abc_alert_dialog_material = 2130903050;
			
			// aapt resource value: 2130903051
			public const int abc_alert_dialog_title_material = 2130903051;
			
			// aapt resource value: 2130903052
			public const int abc_dialog_title_material = 2130903052;
			
			// aapt resource value: 2130903053
			public const int abc_expanded_menu_layout = 2130903053;
			
			// aapt resource value: 2130903054
			public const int abc_list_menu_item_checkbox = 2130903054;
			
			// aapt resource value: 2130903055
			public const int abc_list_menu_item_icon = 2130903055;
			
			// aapt resource value: 2130903056
			public const int abc_list_menu_item_layout = 2130903056;
			
			// aapt resource value: 2130903057
			public const int abc_list_menu_item_radio = 2130903057;
			
			// aapt resource value: 2130903058
			public const int abc_popup_menu_header_item_layout = 2130903058;
			
			// aapt resource value: 2130903059
			public const int abc_popup_menu_item_layout = 2130903059;
			
			// aapt resource value: 2130903060
			public const int abc_screen_content_include = 2130903060;
			
			// aapt resource value: 2130903061
			public const int abc_screen_simple = 2130903061;
			
			// aapt resource value: 2130903062
			public const int abc_screen_simple_overlay_action_mode = 2130903062;
			
			// aapt resource value: 2130903063
			public const int abc_screen_toolbar = 2130903063;
			
			// aapt resource value: 2130903064
			public const int abc_search_dropdown_item_icons_2line = 2130903064;
			
			// aapt resource value: 2130903065
			public const int abc_search_view = 2130903065;
			
			// aapt resource value: 2130903066
			public const int abc_select_dialog_material = 2130903066;
			
			// aapt resource value: 2130903067
			public const int account_data = 2130903067;
			
			// aapt resource value: 2130903068
			public const int account_item = 2130903068;
			
			// aapt resource value: 2130903069
			public const int activity_one_pane = 2130903069;
			
			// aapt resource value: 2130903070
			public const int activity_template = 2130903070;
			
			// aapt resource value: 2130903071
			public const int activity_three_panes = 2130903071;
			
			// aapt resource value: 2130903072
			public const int all_elo_data = 2130903072;
			
			// aapt resource value: 2130903073
			public const int auto_book = 2130903073;
			
			// aapt resource value: 2130903074
			public const int board_frag_view = 2130903074;
			
			// aapt resource value: 2130903075
			public const int book = 2130903075;
			
			// aapt resource value: 2130903076
			public const int book_move_item = 2130903076;
			
			// aapt resource value: 2130903077
			public const int broadcast_item = 2130903077;
			
			// aapt resource value: 2130903078
			public const int broadcasts = 2130903078;
			
			// aapt resource value: 2130903079
			public const int cbpay_frag = 2130903079;
			
			// aapt resource value: 2130903080
			public const int challenge = 2130903080;
			
			// aapt resource value: 2130903081
			public const int challenge_item = 2130903081;
			
			// aapt resource value: 2130903082
			public const int challenges_frag = 2130903082;
			
			// aapt resource value: 2130903083
			public const int challenges_list = 2130903083;
			
			// aapt resource value: 2130903084
			public const int chat_item = 2130903084;
			
			// aapt resource value: 2130903085
			public const int chat_view = 2130903085;
			
			// aapt resource value: 2130903086
			public const int clock = 2130903086;
			
			// aapt resource value: 2130903087
			public const int crossfader_base = 2130903087;
			
			// aapt resource value: 2130903088
			public const int crossfader_custom_base = 2130903088;
			
			// aapt resource value: 2130903089
			public const int crossfader_gmail_style = 2130903089;
			
			// aapt resource value: 2130903090
			public const int custom_title = 2130903090;
			
			// aapt resource value: 2130903091
			public const int custom_toast = 2130903091;
			
			// aapt resource value: 2130903092
			public const int dashboard = 2130903092;
			
			// aapt resource value: 2130903093
			public const int dashboard_item = 2130903093;
			
			// aapt resource value: 2130903094
			public const int dashboard_main = 2130903094;
			
			// aapt resource value: 2130903095
			public const int db_frag_view = 2130903095;
			
			// aapt resource value: 2130903096
			public const int dbgame_item = 2130903096;
			
			// aapt resource value: 2130903097
			public const int design_bottom_navigation_item = 2130903097;
			
			// aapt resource value: 2130903098
			public const int design_bottom_sheet_dialog = 2130903098;
			
			// aapt resource value: 2130903099
			public const int design_layout_snackbar = 2130903099;
			
			// aapt resource value: 2130903100
			public const int design_layout_snackbar_include = 2130903100;
			
			// aapt resource value: 2130903101
			public const int design_layout_tab_icon = 2130903101;
			
			// aapt resource value: 2130903102
			public const int design_layout_tab_text = 2130903102;
			
			// aapt resource value: 2130903103
			public const int design_menu_item_action_area = 2130903103;
			
			// aapt resource value: 2130903104
			public const int design_navigation_item = 2130903104;
			
			// aapt resource value: 2130903105
			public const int design_navigation_item_header = 2130903105;
			
			// aapt resource value: 2130903106
			public const int design_navigation_item_separator = 2130903106;
			
			// aapt resource value: 2130903107
			public const int design_navigation_item_subheader = 2130903107;
			
			// aapt resource value: 2130903108
			public const int design_navigation_menu = 2130903108;
			
			// aapt resource value: 2130903109
			public const int design_navigation_menu_item = 2130903109;
			
			// aapt resource value: 2130903110
			public const int design_text_input_password_icon = 2130903110;
			
			// aapt resource value: 2130903111
			public const int edit_comment_frag = 2130903111;
			
			// aapt resource value: 2130903112
			public const int edit_header_frag = 2130903112;
			
			// aapt resource value: 2130903113
			public const int edit_pos_frag = 2130903113;
			
			// aapt resource value: 2130903114
			public const int edit_text = 2130903114;
			
			// aapt resource value: 2130903115
			public const int elo_data = 2130903115;
			
			// aapt resource value: 2130903116
			public const int elo_data_short = 2130903116;
			
			// aapt resource value: 2130903117
			public const int elo_frag_view = 2130903117;
			
			// aapt resource value: 2130903118
			public const int elo_rating_data = 2130903118;
			
			// aapt resource value: 2130903119
			public const int eng = 2130903119;
			
			// aapt resource value: 2130903120
			public const int engine_view = 2130903120;
			
			// aapt resource value: 2130903121
			public const int equal_split = 2130903121;
			
			// aapt resource value: 2130903122
			public const int file_item = 2130903122;
			
			// aapt resource value: 2130903123
			public const int files_frag_view = 2130903123;
			
			// aapt resource value: 2130903124
			public const int filter_frag_view = 2130903124;
			
			// aapt resource value: 2130903125
			public const int folder_item = 2130903125;
			
			// aapt resource value: 2130903126
			public const int formula_frag = 2130903126;
			
			// aapt resource value: 2130903127
			public const int generic_item = 2130903127;
			
			// aapt resource value: 2130903128
			public const int generic_list = 2130903128;
			
			// aapt resource value: 2130903129
			public const int icon_preference_item = 2130903129;
			
			// aapt resource value: 2130903130
			public const int lb_action_1_line = 2130903130;
			
			// aapt resource value: 2130903131
			public const int lb_action_2_lines = 2130903131;
			
			// aapt resource value: 2130903132
			public const int lb_background_window = 2130903132;
			
			// aapt resource value: 2130903133
			public const int lb_browse_fragment = 2130903133;
			
			// aapt resource value: 2130903134
			public const int lb_browse_title = 2130903134;
			
			// aapt resource value: 2130903135
			public const int lb_control_bar = 2130903135;
			
			// aapt resource value: 2130903136
			public const int lb_control_button_primary = 2130903136;
			
			// aapt resource value: 2130903137
			public const int lb_control_button_secondary = 2130903137;
			
			// aapt resource value: 2130903138
			public const int lb_details_description = 2130903138;
			
			// aapt resource value: 2130903139
			public const int lb_details_fragment = 2130903139;
			
			// aapt resource value: 2130903140
			public const int lb_details_overview = 2130903140;
			
			// aapt resource value: 2130903141
			public const int lb_divider = 2130903141;
			
			// aapt resource value: 2130903142
			public const int lb_error_fragment = 2130903142;
			
			// aapt resource value: 2130903143
			public const int lb_fullwidth_details_overview = 2130903143;
			
			// aapt resource value: 2130903144
			public const int lb_fullwidth_details_overview_logo = 2130903144;
			
			// aapt resource value: 2130903145
			public const int lb_guidance = 2130903145;
			
			// aapt resource value: 2130903146
			public const int lb_guidedactions = 2130903146;
			
			// aapt resource value: 2130903147
			public const int lb_guidedactions_datepicker_item = 2130903147;
			
			// aapt resource value: 2130903148
			public const int lb_guidedactions_item = 2130903148;
			
			// aapt resource value: 2130903149
			public const int lb_guidedbuttonactions = 2130903149;
			
			// aapt resource value: 2130903150
			public const int lb_guidedstep_background = 2130903150;
			
			// aapt resource value: 2130903151
			public const int lb_guidedstep_fragment = 2130903151;
			
			// aapt resource value: 2130903152
			public const int lb_header = 2130903152;
			
			// aapt resource value: 2130903153
			public const int lb_headers_fragment = 2130903153;
			
			// aapt resource value: 2130903154
			public const int lb_image_card_view = 2130903154;
			
			// aapt resource value: 2130903155
			public const int lb_image_card_view_themed_badge_left = 2130903155;
			
			// aapt resource value: 2130903156
			public const int lb_image_card_view_themed_badge_right = 2130903156;
			
			// aapt resource value: 2130903157
			public const int lb_image_card_view_themed_content = 2130903157;
			
			// aapt resource value: 2130903158
			public const int lb_image_card_view_themed_title = 2130903158;
			
			// aapt resource value: 2130903159
			public const int lb_list_row = 2130903159;
			
			// aapt resource value: 2130903160
			public const int lb_list_row_hovercard = 2130903160;
			
			// aapt resource value: 2130903161
			public const int lb_media_item_number_view_flipper = 2130903161;
			
			// aapt resource value: 2130903162
			public const int lb_media_list_header = 2130903162;
			
			// aapt resource value: 2130903163
			public const int lb_onboarding_fragment = 2130903163;
			
			// aapt resource value: 2130903164
			public const int lb_picker = 2130903164;
			
			// aapt resource value: 2130903165
			public const int lb_picker_column = 2130903165;
			
			// aapt resource value: 2130903166
			public const int lb_picker_item = 2130903166;
			
			// aapt resource value: 2130903167
			public const int lb_picker_separator = 2130903167;
			
			// aapt resource value: 2130903168
			public const int lb_playback_controls = 2130903168;
			
			// aapt resource value: 2130903169
			public const int lb_playback_controls_row = 2130903169;
			
			// aapt resource value: 2130903170
			public const int lb_playback_fragment = 2130903170;
			
			// aapt resource value: 2130903171
			public const int lb_playback_now_playing_bars = 2130903171;
			
			// aapt resource value: 2130903172
			public const int lb_row_container = 2130903172;
			
			// aapt resource value: 2130903173
			public const int lb_row_header = 2130903173;
			
			// aapt resource value: 2130903174
			public const int lb_row_media_item = 2130903174;
			
			// aapt resource value: 2130903175
			public const int lb_row_media_item_action = 2130903175;
			
			// aapt resource value: 2130903176
			public const int lb_rows_fragment = 2130903176;
			
			// aapt resource value: 2130903177
			public const int lb_search_bar = 2130903177;
			
			// aapt resource value: 2130903178
			public const int lb_search_fragment = 2130903178;
			
			// aapt resource value: 2130903179
			public const int lb_search_orb = 2130903179;
			
			// aapt resource value: 2130903180
			public const int lb_section_header = 2130903180;
			
			// aapt resource value: 2130903181
			public const int lb_shadow = 2130903181;
			
			// aapt resource value: 2130903182
			public const int lb_speech_orb = 2130903182;
			
			// aapt resource value: 2130903183
			public const int lb_title_view = 2130903183;
			
			// aapt resource value: 2130903184
			public const int lb_vertical_grid = 2130903184;
			
			// aapt resource value: 2130903185
			public const int lb_vertical_grid_fragment = 2130903185;
			
			// aapt resource value: 2130903186
			public const int lb_video_surface = 2130903186;
			
			// aapt resource value: 2130903187
			public const int leanback_list_preference_fragment = 2130903187;
			
			// aapt resource value: 2130903188
			public const int leanback_list_preference_item_multi = 2130903188;
			
			// aapt resource value: 2130903189
			public const int leanback_list_preference_item_single = 2130903189;
			
			// aapt resource value: 2130903190
			public const int leanback_preference = 2130903190;
			
			// aapt resource value: 2130903191
			public const int leanback_preference_category = 2130903191;
			
			// aapt resource value: 2130903192
			public const int leanback_preference_fragment = 2130903192;
			
			// aapt resource value: 2130903193
			public const int leanback_preference_information = 2130903193;
			
			// aapt resource value: 2130903194
			public const int leanback_preference_widget_seekbar = 2130903194;
			
			// aapt resource value: 2130903195
			public const int leanback_preferences_list = 2130903195;
			
			// aapt resource value: 2130903196
			public const int leanback_settings_fragment = 2130903196;
			
			// aapt resource value: 2130903197
			public const int logon = 2130903197;
			
			// aapt resource value: 2130903198
			public const int logon_cancel_custom_view = 2130903198;
			
			// aapt resource value: 2130903199
			public const int material_drawer = 2130903199;
			
			// aapt resource value: 2130903200
			public const int material_drawer_compact_header = 2130903200;
			
			// aapt resource value: 2130903201
			public const int material_drawer_fits_not = 2130903201;
			
			// aapt resource value: 2130903202
			public const int material_drawer_header = 2130903202;
			
			// aapt resource value: 2130903203
			public const int material_drawer_item_container = 2130903203;
			
			// aapt resource value: 2130903204
			public const int material_drawer_item_divider = 2130903204;
			
			// aapt resource value: 2130903205
			public const int material_drawer_item_expandable = 2130903205;
			
			// aapt resource value: 2130903206
			public const int material_drawer_item_mini = 2130903206;
			
			// aapt resource value: 2130903207
			public const int material_drawer_item_mini_profile = 2130903207;
			
			// aapt resource value: 2130903208
			public const int material_drawer_item_primary = 2130903208;
			
			// aapt resource value: 2130903209
			public const int material_drawer_item_profile = 2130903209;
			
			// aapt resource value: 2130903210
			public const int material_drawer_item_profile_setting = 2130903210;
			
			// aapt resource value: 2130903211
			public const int material_drawer_item_secondary = 2130903211;
			
			// aapt resource value: 2130903212
			public const int material_drawer_item_secondary_switch = 2130903212;
			
			// aapt resource value: 2130903213
			public const int material_drawer_item_secondary_toggle = 2130903213;
			
			// aapt resource value: 2130903214
			public const int material_drawer_item_section = 2130903214;
			
			// aapt resource value: 2130903215
			public const int material_drawer_item_switch = 2130903215;
			
			// aapt resource value: 2130903216
			public const int material_drawer_item_toggle = 2130903216;
			
			// aapt resource value: 2130903217
			public const int material_drawer_recycler_view = 2130903217;
			
			// aapt resource value: 2130903218
			public const int material_drawer_slider = 2130903218;
			
			// aapt resource value: 2130903219
			public const int materialize = 2130903219;
			
			// aapt resource value: 2130903220
			public const int my_chat_item = 2130903220;
			
			// aapt resource value: 2130903221
			public const int nav_header = 2130903221;
			
			// aapt resource value: 2130903222
			public const int no_games_item = 2130903222;
			
			// aapt resource value: 2130903223
			public const int no_moves_item = 2130903223;
			
			// aapt resource value: 2130903224
			public const int nota = 2130903224;
			
			// aapt resource value: 2130903225
			public const int nota_book = 2130903225;
			
			// aapt resource value: 2130903226
			public const int nota_book_layout = 2130903226;
			
			// aapt resource value: 2130903227
			public const int nota_combo_layout = 2130903227;
			
			// aapt resource value: 2130903228
			public const int nota_eng = 2130903228;
			
			// aapt resource value: 2130903229
			public const int nota_eng_layout = 2130903229;
			
			// aapt resource value: 2130903230
			public const int nota_intern = 2130903230;
			
			// aapt resource value: 2130903231
			public const int notification_action = 2130903231;
			
			// aapt resource value: 2130903232
			public const int notification_action_tombstone = 2130903232;
			
			// aapt resource value: 2130903233
			public const int notification_media_action = 2130903233;
			
			// aapt resource value: 2130903234
			public const int notification_media_cancel_action = 2130903234;
			
			// aapt resource value: 2130903235
			public const int notification_template_big_media = 2130903235;
			
			// aapt resource value: 2130903236
			public const int notification_template_big_media_custom = 2130903236;
			
			// aapt resource value: 2130903237
			public const int notification_template_big_media_narrow = 2130903237;
			
			// aapt resource value: 2130903238
			public const int notification_template_big_media_narrow_custom = 2130903238;
			
			// aapt resource value: 2130903239
			public const int notification_template_custom_big = 2130903239;
			
			// aapt resource value: 2130903240
			public const int notification_template_icon_group = 2130903240;
			
			// aapt resource value: 2130903241
			public const int notification_template_lines_media = 2130903241;
			
			// aapt resource value: 2130903242
			public const int notification_template_media = 2130903242;
			
			// aapt resource value: 2130903243
			public const int notification_template_media_custom = 2130903243;
			
			// aapt resource value: 2130903244
			public const int notification_template_part_chronometer = 2130903244;
			
			// aapt resource value: 2130903245
			public const int notification_template_part_time = 2130903245;
			
			// aapt resource value: 2130903246
			public const int pay_data_short = 2130903246;
			
			// aapt resource value: 2130903247
			public const int pending_dbgame_item = 2130903247;
			
			// aapt resource value: 2130903248
			public const int player_data = 2130903248;
			
			// aapt resource value: 2130903249
			public const int player_data_short = 2130903249;
			
			// aapt resource value: 2130903250
			public const int preference = 2130903250;
			
			// aapt resource value: 2130903251
			public const int preference_category = 2130903251;
			
			// aapt resource value: 2130903252
			public const int preference_category_material = 2130903252;
			
			// aapt resource value: 2130903253
			public const int preference_dialog_edittext = 2130903253;
			
			// aapt resource value: 2130903254
			public const int preference_dropdown = 2130903254;
			
			// aapt resource value: 2130903255
			public const int preference_dropdown_material = 2130903255;
			
			// aapt resource value: 2130903256
			public const int preference_information = 2130903256;
			
			// aapt resource value: 2130903257
			public const int preference_information_material = 2130903257;
			
			// aapt resource value: 2130903258
			public const int preference_list_fragment = 2130903258;
			
			// aapt resource value: 2130903259
			public const int preference_material = 2130903259;
			
			// aapt resource value: 2130903260
			public const int preference_recyclerview = 2130903260;
			
			// aapt resource value: 2130903261
			public const int preference_widget_checkbox = 2130903261;
			
			// aapt resource value: 2130903262
			public const int preference_widget_seekbar = 2130903262;
			
			// aapt resource value: 2130903263
			public const int preference_widget_switch = 2130903263;
			
			// aapt resource value: 2130903264
			public const int preference_widget_switch_compat = 2130903264;
			
			// aapt resource value: 2130903265
			public const int prom_dialog = 2130903265;
			
			// aapt resource value: 2130903266
			public const int pv_item = 2130903266;
			
			// aapt resource value: 2130903267
			public const int rating_item = 2130903267;
			
			// aapt resource value: 2130903268
			public const int ready_cancel_custom_view = 2130903268;
			
			// aapt resource value: 2130903269
			public const int save_cancel = 2130903269;
			
			// aapt resource value: 2130903270
			public const int search_cancel_custom_view = 2130903270;
			
			// aapt resource value: 2130903271
			public const int select_dialog_item_material = 2130903271;
			
			// aapt resource value: 2130903272
			public const int select_dialog_multichoice_material = 2130903272;
			
			// aapt resource value: 2130903273
			public const int select_dialog_singlechoice_material = 2130903273;
			
			// aapt resource value: 2130903274
			public const int serial_layout = 2130903274;
			
			// aapt resource value: 2130903275
			public const int server_board_frag = 2130903275;
			
			// aapt resource value: 2130903276
			public const int spinnerframe = 2130903276;
			
			// aapt resource value: 2130903277
			public const int spinnerhint = 2130903277;
			
			// aapt resource value: 2130903278
			public const int support_simple_spinner_dropdown_item = 2130903278;
			
			// aapt resource value: 2130903279
			public const int tabs = 2130903279;
			
			// aapt resource value: 2130903280
			public const int toolbar_inc = 2130903280;
			
			// aapt resource value: 2130903281
			public const int user_header = 2130903281;
			
			// aapt resource value: 2130903282
			public const int video_surface_fragment = 2130903282;
			
			// aapt resource value: 2130903283
			public const int server_board_watch_frag = 2130903283;
			
			// aapt resource value: 2130903284
			public const int account_fragment = 2130903284;
			
			// aapt resource value: 2130903285
			public const int acct_4 = 2130903285;
			
			// aapt resource value: 2130903286
			public const int alrt_spinner_itm = 2130903286;
			
			// aapt resource value: 2130903287
			public const int broadcast2 = 2130903287;
			
			// aapt resource value: 2130903288
			public const int challenge_edit_fragment = 2130903288;
			
			// aapt resource value: 2130903289
			public const int ChallengesPanel = 2130903289;
			
			// aapt resource value: 2130903290
			public const int ChatIn = 2130903290;
			
			// aapt resource value: 2130903291
			public const int ChatOut = 2130903291;
			
			// aapt resource value: 2130903292
			public const int ChatPanel = 2130903292;
			
			// aapt resource value: 2130903293
			public const int elo_info_view = 2130903293;
			
			// aapt resource value: 2130903294
			public const int elo_shortinfo_view = 2130903294;
			
			// aapt resource value: 2130903295
			public const int f_serv_watch = 2130903295;
			
			// aapt resource value: 2130903296
			public const int fragment_pymt_acc = 2130903296;
			
			// aapt resource value: 2130903297
			public const int play_activity = 2130903297;
			
			// aapt resource value: 2130903298
			public const int PlayChess_PlayerDataShortView = 2130903298;
			
			// aapt resource value: 2130903299
			public const int PlayChess_SettingsFragment_FavouritesPageView = 2130903299;
			
			// aapt resource value: 2130903300
			public const int PlayChess_SettingsFragment_TableBaseView = 2130903300;
			
			// aapt resource value: 2130903301
			public const int player_data_edit = 2130903301;
			
			// aapt resource value: 2130903302
			public const int viw_pymt_acc_info = 2130903302;
			
			// aapt resource value: 2130903303
			public const int filter_edit = 2130903303;
			
			// aapt resource value: 2130903304
			public const int formula_edit = 2130903304;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu {
			// aapt resource value: 2131951616
			public const int account_item = 2131951616;
			
			// aapt resource value: 2131951617
			public const int accounts = 2131951617;
			
			// aapt resource value: 2131951618
			public const int board = 2131951618;
			
			// aapt resource value: 2131951619
			public const int board_ext = 2131951619;
			
			// aapt resource value: 2131951620
			public const int board_tb = 2131951620;
			
			// aapt resource value: 2131951621
			public const int broadcast = 2131951621;
			
			// aapt resource value: 2131951622
			public const int broadcast_item = 2131951622;
			
			// aapt resource value: 2131951623
			public const int challenges = 2131951623;
			
			// aapt resource value: 2131951624
			public const int challenges_tb = 2131951624;
			
			// aapt resource value: 2131951625
			public const int comment = 2131951625;
			
			// aapt resource value: 2131951626
			public const int db = 2131951626;
			
			// aapt resource value: 2131951627
			public const int engine = 2131951627;
			
			// aapt resource value: 2131951628
			public const int file_explorer = 2131951628;
			
			// aapt resource value: 2131951629
			public const int file_item = 2131951629;
			
			// aapt resource value: 2131951630
			public const int filter = 2131951630;
			
			// aapt resource value: 2131951631
			public const int formula = 2131951631;
			
			// aapt resource value: 2131951632
			public const int game_item = 2131951632;
			
			// aapt resource value: 2131951633
			public const int main = 2131951633;
			
			// aapt resource value: 2131951634
			public const int main_nav = 2131951634;
			
			// aapt resource value: 2131951635
			public const int nota = 2131951635;
			
			// aapt resource value: 2131951636
			public const int PAY = 2131951636;
			
			// aapt resource value: 2131951637
			public const int play_board = 2131951637;
			
			// aapt resource value: 2131951638
			public const int pos = 2131951638;
			
			// aapt resource value: 2131951639
			public const int server_play = 2131951639;
			
			// aapt resource value: 2131951640
			public const int watch = 2131951640;
			
			// aapt resource value: 2131951641
			public const int watch_tb = 2131951641;
			
			// aapt resource value: 2131951642
			public const int accts_cxt = 2131951642;
			
			// aapt resource value: 2131951643
			public const int accts_opt = 2131951643;
			
			// aapt resource value: 2131951644
			public const int BroadCastListItem = 2131951644;
			
			// aapt resource value: 2131951645
			public const int f_serv_play = 2131951645;
			
			// aapt resource value: 2131951646
			public const int f_serv_watch = 2131951646;
			
			// aapt resource value: 2131951647
			public const int fallFooterMenu = 2131951647;
			
			// aapt resource value: 2131951648
			public const int fallMenuStart = 2131951648;
			
			// aapt resource value: 2131951649
			public const int FRAG_BROAD_CAST = 2131951649;
			
			// aapt resource value: 2131951650
			public const int m_board = 2131951650;
			
			// aapt resource value: 2131951651
			public const int menu_account_view = 2131951651;
			
			// aapt resource value: 2131951652
			public const int playgame = 2131951652;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class Plurals {
			// aapt resource value: 2131886081
			public const int CNT_GAMES = 2131886081;
			
			// aapt resource value: 2131886083
			public const int STR_MONTHS = 2131886083;
			
			// aapt resource value: 2131886082
			public const int STR_SEEK_MATCHES = 2131886082;
			
			// aapt resource value: 2131886080
			public const int SUM_ENGINE_THREADS = 2131886080;
			
			// aapt resource value: 2131886084
			public const int challengesServed = 2131886084;
			
			// aapt resource value: 2131886085
			public const int LS_MONTHS = 2131886085;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public partial class Raw {
			
			// aapt resource value: 2131230720
			public const int applause1 = 2131230720;
			
			// aapt resource value: 2131230721
			public const int applause2 = 2131230721;
			
			// aapt resource value: 2131230722
			public const int applause3 = 2131230722;
			
			// aapt resource value: 2131230723
			public const int applause4 = 2131230723;
			
			// aapt resource value: 2131230724
			public const int applause5 = 2131230724;
			
			// aapt resource value: 2131230725
			public const int capture1 = 2131230725;
			
			// aapt resource value: 2131230726
			public const int capture2 = 2131230726;
			
			// aapt resource value: 2131230727
			public const int capture3 = 2131230727;
			
			// aapt resource value: 2131230728
			public const int capture4 = 2131230728;
			
			// aapt resource value: 2131230729
			public const int capture5 = 2131230729;
			
			// aapt resource value: 2131230730
			public const int castle = 2131230730;
			
			// aapt resource value: 2131230731
			public const int challenge_received = 2131230731;
			
			// aapt resource value: 2131230732
			public const int chat_received = 2131230732;
			
			// aapt resource value: 2131230733
			public const int cult = 2131230733;
			
			// aapt resource value: 2131230734
			public const int illegal = 2131230734;
			
			// aapt resource value: 2131230735
			public const int lb_voice_failure = 2131230735;
			
			// aapt resource value: 2131230736
			public const int lb_voice_no_input = 2131230736;
			
			// aapt resource value: 2131230737
			public const int lb_voice_open = 2131230737;
			
			// aapt resource value: 2131230738
			public const int lb_voice_success = 2131230738;
			
			// aapt resource value: 2131230739
			public const int move1 = 2131230739;
			
			// aapt resource value: 2131230740
			public const int move2 = 2131230740;
			
			// aapt resource value: 2131230741
			public const int move3 = 2131230741;
			
			// aapt resource value: 2131230742
			public const int move4 = 2131230742;
			
			// aapt resource value: 2131230743
			public const int move5 = 2131230743;
			
			// aapt resource value: 2131230744
			public const int move6 = 2131230744;
			
			// aapt resource value: 2131230745
			public const int newgame = 2131230745;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
	}
}
#pragma warning restore 1591
