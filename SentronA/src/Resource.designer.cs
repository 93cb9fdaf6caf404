#pragma warning disable 1591

namespace SentronA {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public class Drawable {
			
			public const int abc_ab_share_pack_mtrl_alpha = 2131230727;
			
			public const int abc_action_bar_item_background_material = 2131230728;
			
			public const int abc_btn_borderless_material = 2131230729;
			
			public const int abc_btn_check_material = 2131230730;
			
			public const int abc_btn_check_material_anim = 2131230731;
			
			public const int abc_btn_check_to_on_mtrl_000 = 2131230732;
			
			public const int abc_btn_check_to_on_mtrl_015 = 2131230733;
			
			public const int abc_btn_colored_material = 2131230734;
			
			public const int abc_btn_default_mtrl_shape = 2131230735;
			
			public const int abc_btn_radio_material = 2131230736;
			
			public const int abc_btn_radio_material_anim = 2131230737;
			
			public const int abc_btn_radio_to_on_mtrl_000 = 2131230738;
			
			public const int abc_btn_radio_to_on_mtrl_015 = 2131230739;
			
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131230740;
			
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131230741;
			
			public const int abc_cab_background_internal_bg = 2131230742;
			
			public const int abc_cab_background_top_material = 2131230743;
			
			public const int abc_cab_background_top_mtrl_alpha = 2131230744;
			
			public const int abc_control_background_material = 2131230745;
			
			public const int abc_dialog_material_background = 2131230746;
			
			public const int abc_edit_text_material = 2131230747;
			
			public const int abc_ic_ab_back_material = 2131230748;
			
			public const int abc_ic_arrow_drop_right_black_24dp = 2131230749;
			
			public const int abc_ic_clear_material = 2131230750;
			
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131230751;
			
			public const int abc_ic_go_search_api_material = 2131230752;
			
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131230753;
			
			public const int abc_ic_menu_cut_mtrl_alpha = 2131230754;
			
			public const int abc_ic_menu_overflow_material = 2131230755;
			
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131230756;
			
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131230757;
			
			public const int abc_ic_menu_share_mtrl_alpha = 2131230758;
			
			public const int abc_ic_search_api_material = 2131230759;
			
			public const int abc_ic_star_black_16dp = 2131230760;
			
			public const int abc_ic_star_black_36dp = 2131230761;
			
			public const int abc_ic_star_black_48dp = 2131230762;
			
			public const int abc_ic_star_half_black_16dp = 2131230763;
			
			public const int abc_ic_star_half_black_36dp = 2131230764;
			
			public const int abc_ic_star_half_black_48dp = 2131230765;
			
			public const int abc_ic_voice_search_api_material = 2131230766;
			
			public const int abc_item_background_holo_dark = 2131230767;
			
			public const int abc_item_background_holo_light = 2131230768;
			
			public const int abc_list_divider_material = 2131230769;
			
			public const int abc_list_divider_mtrl_alpha = 2131230770;
			
			public const int abc_list_focused_holo = 2131230771;
			
			public const int abc_list_longpressed_holo = 2131230772;
			
			public const int abc_list_pressed_holo_dark = 2131230773;
			
			public const int abc_list_pressed_holo_light = 2131230774;
			
			public const int abc_list_selector_background_transition_holo_dark = 2131230775;
			
			public const int abc_list_selector_background_transition_holo_light = 2131230776;
			
			public const int abc_list_selector_disabled_holo_dark = 2131230777;
			
			public const int abc_list_selector_disabled_holo_light = 2131230778;
			
			public const int abc_list_selector_holo_dark = 2131230779;
			
			public const int abc_list_selector_holo_light = 2131230780;
			
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131230781;
			
			public const int abc_popup_background_mtrl_mult = 2131230782;
			
			public const int abc_ratingbar_indicator_material = 2131230783;
			
			public const int abc_ratingbar_material = 2131230784;
			
			public const int abc_ratingbar_small_material = 2131230785;
			
			public const int abc_scrubber_control_off_mtrl_alpha = 2131230786;
			
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131230787;
			
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131230788;
			
			public const int abc_scrubber_primary_mtrl_alpha = 2131230789;
			
			public const int abc_scrubber_track_mtrl_alpha = 2131230790;
			
			public const int abc_seekbar_thumb_material = 2131230791;
			
			public const int abc_seekbar_tick_mark_material = 2131230792;
			
			public const int abc_seekbar_track_material = 2131230793;
			
			public const int abc_spinner_mtrl_am_alpha = 2131230794;
			
			public const int abc_spinner_textfield_background_material = 2131230795;
			
			public const int abc_switch_thumb_material = 2131230796;
			
			public const int abc_switch_track_mtrl_alpha = 2131230797;
			
			public const int abc_tab_indicator_material = 2131230798;
			
			public const int abc_tab_indicator_mtrl_alpha = 2131230799;
			
			public const int abc_textfield_activated_mtrl_alpha = 2131230807;
			
			public const int abc_textfield_default_mtrl_alpha = 2131230808;
			
			public const int abc_textfield_search_activated_mtrl_alpha = 2131230809;
			
			public const int abc_textfield_search_default_mtrl_alpha = 2131230810;
			
			public const int abc_textfield_search_material = 2131230811;
			
			public const int abc_text_cursor_material = 2131230800;
			
			public const int abc_text_select_handle_left_mtrl_dark = 2131230801;
			
			public const int abc_text_select_handle_left_mtrl_light = 2131230802;
			
			public const int abc_text_select_handle_middle_mtrl_dark = 2131230803;
			
			public const int abc_text_select_handle_middle_mtrl_light = 2131230804;
			
			public const int abc_text_select_handle_right_mtrl_dark = 2131230805;
			
			public const int abc_text_select_handle_right_mtrl_light = 2131230806;
			
			public const int abc_vector_test = 2131230812;
			
			public const int about = 2131230813;
			
			public const int about_72 = 2131230814;
			
			public const int add = 2131230815;
			
			public const int Add_Icon = 2131230816;
			
			public const int akz_72 = 2131230817;
			
			public const int avd_hide_password = 2131230818;
			
			public const int avd_show_password = 2131230819;
			
			public const int ble = 2131230820;
			
			public const int ble_blue = 2131230821;
			
			public const int breadcrumb_separator = 2131230822;
			
			public const int breaker_state_011 = 2131230823;
			
			public const int breaker_state_012 = 2131230824;
			
			public const int breaker_state_013 = 2131230825;
			
			public const int breaker_state_031 = 2131230826;
			
			public const int breaker_state_032 = 2131230827;
			
			public const int breaker_state_033 = 2131230828;
			
			public const int breaker_state_0__ = 2131230829;
			
			public const int breaker_state_100 = 2131230830;
			
			public const int breaker_state_101 = 2131230831;
			
			public const int breaker_state_102 = 2131230832;
			
			public const int breaker_state_103 = 2131230833;
			
			public const int breaker_state_111 = 2131230834;
			
			public const int breaker_state_112 = 2131230835;
			
			public const int breaker_state_113 = 2131230836;
			
			public const int breaker_state_120 = 2131230837;
			
			public const int breaker_state_121 = 2131230838;
			
			public const int breaker_state_122 = 2131230839;
			
			public const int breaker_state_123 = 2131230840;
			
			public const int breaker_state_12_ = 2131230841;
			
			public const int breaker_state_131 = 2131230842;
			
			public const int breaker_state_132 = 2131230843;
			
			public const int breaker_state_133 = 2131230844;
			
			public const int breaker_state_1__ = 2131230845;
			
			public const int breaker_state___ = 2131230846;
			
			public const int btn_checkbox_checked_mtrl = 2131230847;
			
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230848;
			
			public const int btn_checkbox_unchecked_mtrl = 2131230849;
			
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230850;
			
			public const int btn_radio_off_mtrl = 2131230851;
			
			public const int btn_radio_off_to_on_mtrl_animation = 2131230852;
			
			public const int btn_radio_on_mtrl = 2131230853;
			
			public const int btn_radio_on_to_off_mtrl_animation = 2131230854;
			
			public const int check = 2131230855;
			
			public const int cloud = 2131230856;
			
			public const int cloud_download_24 = 2131230857;
			
			public const int cloud_projects_72 = 2131230858;
			
			public const int connect = 2131230859;
			
			public const int cross = 2131230860;
			
			public const int design_bottom_navigation_item_background = 2131230861;
			
			public const int design_fab_background = 2131230862;
			
			public const int design_ic_visibility = 2131230863;
			
			public const int design_ic_visibility_off = 2131230864;
			
			public const int design_password_eye = 2131230865;
			
			public const int design_snackbar_background = 2131230866;
			
			public const int device_type_03 = 2131230867;
			
			public const int device_type_04 = 2131230868;
			
			public const int device_type_04_0 = 2131230869;
			
			public const int device_type_04_1 = 2131230870;
			
			public const int device_type_05 = 2131230871;
			
			public const int device_type_05_0 = 2131230872;
			
			public const int device_type_05_1 = 2131230873;
			
			public const int device_type_05_promotion = 2131230874;
			
			public const int device_type_06 = 2131230875;
			
			public const int device_type_06_0 = 2131230876;
			
			public const int device_type_08 = 2131230877;
			
			public const int device_type_08_1 = 2131230878;
			
			public const int device_type_08_promotion = 2131230879;
			
			public const int device_type_09 = 2131230880;
			
			public const int device_type_09_1 = 2131230881;
			
			public const int device_type_10 = 2131230882;
			
			public const int device_type_10_1 = 2131230883;
			
			public const int device_type_18 = 2131230884;
			
			public const int device_type_18_1 = 2131230885;
			
			public const int device_type_20 = 2131230886;
			
			public const int device_type_20_1 = 2131230887;
			
			public const int device_type_26 = 2131230888;
			
			public const int device_type_30 = 2131230889;
			
			public const int device_type_30_1 = 2131230890;
			
			public const int device_type_31 = 2131230891;
			
			public const int device_type_31_1 = 2131230892;
			
			public const int diagnose = 2131230893;
			
			public const int drawer_item = 2131230894;
			
			public const int edit = 2131230895;
			
			public const int edit_24 = 2131230896;
			
			public const int electricity = 2131230897;
			
			public const int error_72 = 2131230898;
			
			public const int fab_add = 2131230899;
			
			public const int factory = 2131230900;
			
			public const int factory_blur = 2131230901;
			
			public const int FeatureToggleIcon = 2131230902;
			
			public const int Full = 2131230903;
			
			public const int gauge_body = 2131230904;
			
			public const int gauge_needle = 2131230905;
			
			public const int GettingStarted01 = 2131230907;
			
			public const int GettingStarted02 = 2131230908;
			
			public const int Getting_Started_BG = 2131230906;
			
			public const int gradient_progress_bar = 2131230909;
			
			public const int GS_Circle_01 = 2131230910;
			
			public const int GS_Circle_02 = 2131230911;
			
			public const int health_progress = 2131230912;
			
			public const int high_tariff = 2131230913;
			
			public const int home = 2131230914;
			
			public const int home_72 = 2131230915;
			
			public const int Icon = 2131230951;
			
			public const int ic_arrow_right = 2131230916;
			
			public const int ic_bluetooth = 2131230918;
			
			public const int ic_bl_search_black_24dp = 2131230917;
			
			public const int ic_build_white_24dp = 2131230919;
			
			public const int ic_chevron_right_white_48dp_1 = 2131230920;
			
			public const int ic_clear_black_24dp = 2131230921;
			
			public const int ic_cloud_download_white_24dp = 2131230922;
			
			public const int ic_delete_white_24dp = 2131230923;
			
			public const int ic_done_black_24dp = 2131230924;
			
			public const int ic_edit_white_24dp = 2131230925;
			
			public const int ic_event_note_48dp = 2131230926;
			
			public const int ic_factory_black = 2131230927;
			
			public const int ic_factory_white_24dp = 2131230928;
			
			public const int ic_import = 2131230929;
			
			public const int ic_import_ob = 2131230930;
			
			public const int ic_information_outline_white_24dp = 2131230931;
			
			public const int ic_keyboard_arrow_down_36dp = 2131230932;
			
			public const int ic_keyboard_arrow_right_white_1 = 2131230933;
			
			public const int ic_keyboard_arrow_right_white_18dp = 2131230934;
			
			public const int ic_keyboard_arrow_right_white_48dp = 2131230935;
			
			public const int ic_keyboard_arrow_up_36dp = 2131230936;
			
			public const int ic_menu = 2131230937;
			
			public const int ic_mtrl_chip_checked_black = 2131230938;
			
			public const int ic_mtrl_chip_checked_circle = 2131230939;
			
			public const int ic_mtrl_chip_close_circle = 2131230940;
			
			public const int ic_nfc_variant_white_24dp = 2131230941;
			
			public const int ic_no_device = 2131230942;
			
			public const int ic_parameter = 2131230943;
			
			public const int ic_project2 = 2131230944;
			
			public const int ic_scan_dmc = 2131230945;
			
			public const int ic_search_black_24dp = 2131230946;
			
			public const int ic_search_white_24dp = 2131230947;
			
			public const int ic_settings_white_24dp = 2131230948;
			
			public const int ic_share = 2131230949;
			
			public const int ic_siemens_logo = 2131230950;
			
			public const int Imprint_Icon = 2131230952;
			
			public const int info_72 = 2131230953;
			
			public const int install_72 = 2131230954;
			
			public const int listview_item_selector = 2131230955;
			
			public const int Low = 2131230956;
			
			public const int low_tariff = 2131230957;
			
			public const int mtrl_snackbar_background = 2131230958;
			
			public const int mtrl_tabs_default_indicator = 2131230959;
			
			public const int nav_right_01 = 2131230960;
			
			public const int navigation_empty_icon = 2131230961;
			
			public const int nfc_24 = 2131230962;
			
			public const int Normal = 2131230963;
			
			public const int notification_action_background = 2131230964;
			
			public const int notification_bg = 2131230965;
			
			public const int notification_bg_low = 2131230966;
			
			public const int notification_bg_low_normal = 2131230967;
			
			public const int notification_bg_low_pressed = 2131230968;
			
			public const int notification_bg_normal = 2131230969;
			
			public const int notification_bg_normal_pressed = 2131230970;
			
			public const int notification_icon_background = 2131230971;
			
			public const int notification_template_icon_bg = 2131230972;
			
			public const int notification_template_icon_low_bg = 2131230973;
			
			public const int notification_tile_bg = 2131230974;
			
			public const int notify_panel_notification_icon_bg = 2131230975;
			
			public const int okay_72 = 2131230976;
			
			public const int plant_identifier = 2131230977;
			
			public const int Privacy_Policy_Icon = 2131230978;
			
			public const int progressbar_loading = 2131230979;
			
			public const int project_72 = 2131230980;
			
			public const int quick_installation = 2131230981;
			
			public const int refresh = 2131230982;
			
			public const int refresh_anim = 2131230983;
			
			public const int Refresh_Icon = 2131230984;
			
			public const int row_background = 2131230985;
			
			public const int Search_Icon = 2131230986;
			
			public const int settings_72 = 2131230987;
			
			public const int shape_rectangle = 2131230988;
			
			public const int shape_rectangle_checked = 2131230989;
			
			public const int share_icon = 2131230990;
			
			public const int shield = 2131230991;
			
			public const int Splash_Circle = 2131230992;
			
			public const int splashscreen = 2131230993;
			
			public const int splashscreen_land = 2131230994;
			
			public const int tab_indicator_default = 2131230995;
			
			public const int tab_indicator_selected = 2131230996;
			
			public const int tab_selector = 2131230997;
			
			public const int TandC_Icon = 2131230998;
			
			public const int tooltip_frame_dark = 2131230999;
			
			public const int tooltip_frame_light = 2131231000;
			
			public const int Unknown = 2131231001;
			
			public const int Unknown_Device = 2131231002;
			
			public const int warning = 2131231003;
			
			public const int warning_72 = 2131231004;
			
			public const int wifi = 2131231005;
			
			public const int arrow_down = 2131231006;
			
			public const int arrow_up = 2131231007;
			
			public const int Battery_empty = 2131231008;
			
			public const int Battery_full = 2131231009;
			
			public const int Battery_middle = 2131231010;
			
			public const int Battery_unknown = 2131231011;
			
			public const int bluetooth_enabled = 2131231012;
			
			public const int buried_icon_0 = 2131231013;
			
			public const int buried_icon_1 = 2131231014;
			
			public const int communication_connection_failed_l = 2131231015;
			
			public const int device_type_71 = 2131231016;
			
			public const int empty_status_icon = 2131231017;
			
			public const int Error = 2131231018;
			
			public const int error_status_icon = 2131231019;
			
			public const int ic_alert = 2131231020;
			
			public const int ic_arrow_back_black_24dp = 2131231021;
			
			public const int ic_arrow_drop_down_18dp = 2131231022;
			
			public const int ic_arrow_drop_down_black_36dp = 2131231023;
			
			public const int ic_arrow_drop_up_black_36dp = 2131231024;
			
			public const int ic_arrow_right_18dp = 2131231025;
			
			public const int ic_dialog_alert = 2131231026;
			
			public const int ic_round_info_24px = 2131231027;
			
			public const int icon_warning = 2131231028;
			
			public const int info_status_icon = 2131231029;
			
			public const int rotate_animation = 2131231030;
			
			public const int serial_enabled = 2131231031;
			
			public const int tree_page_1 = 2131231032;
			
			public const int tree_page_2 = 2131231033;
			
			public const int warning_status_icon = 2131231034;
			
			public const int WarningBar = 2131231035;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Font {
			
			public const int siemenssans = 2131296256;
			
			public const int siemenssansbold = 2131296257;
			
			static Font() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Font() {
			}
		}
	}
}
#pragma warning restore 1591
