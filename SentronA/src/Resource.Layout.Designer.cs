#pragma warning disable 1591

namespace SentronA {
	
	
	/// <summary>
	///  Represents a compile-time reference to an embedded android resource.
	/// </summary>
	public partial class Resource {
		
		public class Layout {
			
			public const int abc_action_bar_title_item = 2131558400;
			
			public const int abc_action_bar_up_container = 2131558401;
			
			public const int abc_action_menu_item_layout = 2131558402;
			
			public const int abc_action_menu_layout = 2131558403;
			
			public const int abc_action_mode_bar = 2131558404;
			
			public const int abc_action_mode_close_item_material = 2131558405;
			
			public const int abc_activity_chooser_view = 2131558406;
			
			public const int abc_activity_chooser_view_list_item = 2131558407;
			
			public const int abc_alert_dialog_button_bar_material = 2131558408;
			
			public const int abc_alert_dialog_material = 2131558409;
			
			public const int abc_alert_dialog_title_material = 2131558410;
			
			public const int abc_cascading_menu_item_layout = 2131558411;
			
			public const int abc_dialog_title_material = 2131558412;
			
			public const int abc_expanded_menu_layout = 2131558413;
			
			public const int abc_list_menu_item_checkbox = 2131558414;
			
			public const int abc_list_menu_item_icon = 2131558415;
			
			public const int abc_list_menu_item_layout = 2131558416;
			
			public const int abc_list_menu_item_radio = 2131558417;
			
			public const int abc_popup_menu_header_item_layout = 2131558418;
			
			public const int abc_popup_menu_item_layout = 2131558419;
			
			public const int abc_screen_content_include = 2131558420;
			
			public const int abc_screen_simple = 2131558421;
			
			public const int abc_screen_simple_overlay_action_mode = 2131558422;
			
			public const int abc_screen_toolbar = 2131558423;
			
			public const int abc_search_dropdown_item_icons_2line = 2131558424;
			
			public const int abc_search_view = 2131558425;
			
			public const int abc_select_dialog_material = 2131558426;
			
			public const int abc_tooltip = 2131558427;
			
			public const int about_details_activity = 2131558428;
			
			public const int about_fragment = 2131558429;
			
			public const int bluetooth_fragment_view = 2131558430;
			
			public const int bluetooth_item_advanced_view = 2131558431;
			
			public const int Bluetooth_item_basic_view = 2131558432;
			
			public const int breadcrumb_button = 2131558433;
			
			public const int breaker_overview_cockpit_fragment = 2131558434;
			
			public const int breaker_parameter_cockpit_category_view = 2131558435;
			
			public const int breaker_parameter_cockpit_fragment = 2131558436;
			
			public const int breaker_parameter_cockpit_item_view = 2131558437;
			
			public const int camera_preview_layout = 2131558438;
			
			public const int change_name_dialog = 2131558439;
			
			public const int cloud_projects_fragment = 2131558440;
			
			public const int cloud_projects_item_view = 2131558441;
			
			public const int cockpits_activity = 2131558442;
			
			public const int comx00_overview_cockpit_fragment = 2131558443;
			
			public const int comx00_overview_cockpit_item_view = 2131558444;
			
			public const int custom_dialog = 2131558445;
			
			public const int datapoint_item_view = 2131558446;
			
			public const int design_bottom_navigation_item = 2131558447;
			
			public const int design_bottom_sheet_dialog = 2131558448;
			
			public const int design_layout_snackbar = 2131558449;
			
			public const int design_layout_snackbar_include = 2131558450;
			
			public const int design_layout_tab_icon = 2131558451;
			
			public const int design_layout_tab_text = 2131558452;
			
			public const int design_menu_item_action_area = 2131558453;
			
			public const int design_navigation_item = 2131558454;
			
			public const int design_navigation_item_header = 2131558455;
			
			public const int design_navigation_item_separator = 2131558456;
			
			public const int design_navigation_item_subheader = 2131558457;
			
			public const int design_navigation_menu = 2131558458;
			
			public const int design_navigation_menu_item = 2131558459;
			
			public const int design_text_input_password_icon = 2131558460;
			
			public const int details_cockpit_category_view = 2131558461;
			
			public const int details_cockpit_fragment = 2131558462;
			
			public const int details_cockpit_item_view = 2131558463;
			
			public const int device_activity = 2131558464;
			
			public const int device_spinner_item = 2131558465;
			
			public const int empty = 2131558466;
			
			public const int featureToggle_activity = 2131558467;
			
			public const int featureToggle_item = 2131558468;
			
			public const int footer_navigation_menu = 2131558469;
			
			public const int gettingstarted = 2131558470;
			
			public const int gettingstarted_add_fragment = 2131558471;
			
			public const int gettingstarted_import_fragment = 2131558472;
			
			public const int gettingstarted_parameter_fragment = 2131558473;
			
			public const int gettingstarted_search_fragment = 2131558474;
			
			public const int gettingstarted_share_fragment = 2131558475;
			
			public const int gettingstarted_td400_fragment = 2131558476;
			
			public const int health_indicator_layout = 2131558477;
			
			public const int ipaddress_dialog_fragment = 2131558478;
			
			public const int main_activity = 2131558479;
			
			public const int messages_cockpit_category_view = 2131558480;
			
			public const int messages_cockpit_fragment = 2131558481;
			
			public const int messages_cockpit_item_view = 2131558482;
			
			public const int mtrl_layout_snackbar = 2131558483;
			
			public const int mtrl_layout_snackbar_include = 2131558484;
			
			public const int nav_header = 2131558485;
			
			public const int notification_action = 2131558486;
			
			public const int notification_action_tombstone = 2131558487;
			
			public const int notification_template_custom_big = 2131558488;
			
			public const int notification_template_icon_group = 2131558489;
			
			public const int notification_template_part_chronometer = 2131558490;
			
			public const int notification_template_part_time = 2131558491;
			
			public const int offline_cockpit_view = 2131558492;
			
			public const int offline_end_devices_layout = 2131558493;
			
			public const int overview_cockpit_fragment = 2131558494;
			
			public const int parameter_details = 2131558495;
			
			public const int powercenter1000_childitem = 2131558496;
			
			public const int powercenter1000_devices_fragment = 2131558498;
			
			public const int powercenter1000_device_layout = 2131558497;
			
			public const int powercenter1000_notavailable_layout = 2131558499;
			
			public const int project_fragment = 2131558500;
			
			public const int project_item_view = 2131558501;
			
			public const int quick_installation_details_fragment = 2131558502;
			
			public const int quick_installation_details_item_view = 2131558503;
			
			public const int quick_installation_fragment = 2131558504;
			
			public const int quick_installation_item_view = 2131558505;
			
			public const int select_dialog_item_material = 2131558506;
			
			public const int select_dialog_multichoice_material = 2131558507;
			
			public const int select_dialog_singlechoice_material = 2131558508;
			
			public const int set_password_dialog = 2131558509;
			
			public const int support_simple_spinner_dropdown_item = 2131558510;
			
			public const int TD400_CircuitBreaker_cockpit_fragment = 2131558511;
			
			public const int TD400_overview_cockpit_fragment = 2131558512;
			
			public const int toolbar = 2131558513;
			
			public const int toolbar_fragment_activity = 2131558514;
			
			public const int about = 2131558515;
			
			public const int about_details = 2131558516;
			
			public const int activity_cockpit = 2131558517;
			
			public const int activity_main = 2131558518;
			
			public const int activity_search = 2131558519;
			
			public const int addnewdevice_activity = 2131558520;
			
			public const int BluetoothItemOptionRow = 2131558521;
			
			public const int BluetoothItemRow = 2131558522;
			
			public const int bluetoothsearch_layout = 2131558523;
			
			public const int BreakerParameterFragment = 2131558524;
			
			public const int Cockpit_Messages = 2131558525;
			
			public const int cockpit_messages_child = 2131558526;
			
			public const int cockpit_messages_group = 2131558527;
			
			public const int CockpitDetailsItem = 2131558528;
			
			public const int COMx00OverviewOverviewItem = 2131558529;
			
			public const int ContainerActivity = 2131558530;
			
			public const int ContentSwipeRefreshHeaderListView = 2131558531;
			
			public const int ContentSwipeRefreshListView = 2131558532;
			
			public const int DeviceTypeSelectionItem = 2131558533;
			
			public const int dialog_edit_device_name = 2131558534;
			
			public const int dialog_edit_device_pin = 2131558535;
			
			public const int Dialog_IpLess_Configure = 2131558536;
			
			public const int feature_toggle_activity = 2131558537;
			
			public const int fragment_3VA_parameter = 2131558538;
			
			public const int fragment_breaker_overview_cockpit = 2131558539;
			
			public const int fragment_breakeraddress_configure = 2131558540;
			
			public const int fragment_cockpit_device_info = 2131558541;
			
			public const int fragment_COMx00_overview_cockpit = 2131558542;
			
			public const int fragment_messages_cockpit_details = 2131558543;
			
			public const int fragment_pc1000_devices_cockpit = 2131558544;
			
			public const int fragment_project = 2131558545;
			
			public const int fragment_quickInstallation = 2131558546;
			
			public const int fragment_td400_overview = 2131558547;
			
			public const int gettingstruct_layout = 2131558548;
			
			public const int IpLess_DeviceDetails = 2131558549;
			
			public const int ipless_search_pattern = 2131558550;
			
			public const int list_group = 2131558551;
			
			public const int list_item = 2131558552;
			
			public const int offline_cockpit = 2131558553;
			
			public const int PageSearch = 2131558554;
			
			public const int ParameterListGroup = 2131558555;
			
			public const int ParameterListItem = 2131558556;
			
			public const int ParametersFooterView = 2131558557;
			
			public const int PasswordInputDialog = 2131558558;
			
			public const int projectitem_layout = 2131558559;
			
			public const int QuickInstallationBreakerItemInsert = 2131558560;
			
			public const int quickinstallationitem_layout = 2131558561;
			
			public const int RowFeature = 2131558562;
			
			public const int spinner_breaker_parameter_item = 2131558563;
			
			public const int SplashScreen = 2131558564;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			public const int device_edit_menu = 2131623936;
			
			public const int integers = 2131623937;
			
			public const int nav_menu = 2131623938;
			
			public const int project_context_menu = 2131623939;
			
			public const int project_menu = 2131623940;
			
			public const int quick_installation_context_menu = 2131623941;
			
			public const int quick_installation_menu = 2131623942;
			
			public const int quick_installation_refresh = 2131623943;
			
			public const int ConfigInterface = 2131623944;
			
			public const int options = 2131623945;
			
			public const int project_contextual = 2131623946;
			
			public const int qi_action_bar = 2131623947;
			
			public const int save_layout_menu = 2131623948;
			
			public const int search = 2131623949;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class Plurals {
			
			public const int plural_lifetime_inmonths = 2131689472;
			
			public const int plural_lifetime_inweeks = 2131689473;
			
			public const int plural_lifetime_inyears = 2131689474;
			
			public const int overview_months_plurals = 2131689475;
			
			public const int overview_weeks_plurals = 2131689476;
			
			public const int overview_years_plurals = 2131689477;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public class String {
			
			public const int abc_action_bar_home_description = 2131755017;
			
			public const int abc_action_bar_up_description = 2131755018;
			
			public const int abc_action_menu_overflow_description = 2131755019;
			
			public const int abc_action_mode_done = 2131755020;
			
			public const int abc_activitychooserview_choose_application = 2131755022;
			
			public const int abc_activity_chooser_view_see_all = 2131755021;
			
			public const int abc_capital_off = 2131755023;
			
			public const int abc_capital_on = 2131755024;
			
			public const int abc_menu_alt_shortcut_label = 2131755025;
			
			public const int abc_menu_ctrl_shortcut_label = 2131755026;
			
			public const int abc_menu_delete_shortcut_label = 2131755027;
			
			public const int abc_menu_enter_shortcut_label = 2131755028;
			
			public const int abc_menu_function_shortcut_label = 2131755029;
			
			public const int abc_menu_meta_shortcut_label = 2131755030;
			
			public const int abc_menu_shift_shortcut_label = 2131755031;
			
			public const int abc_menu_space_shortcut_label = 2131755032;
			
			public const int abc_menu_sym_shortcut_label = 2131755033;
			
			public const int abc_prepend_shortcut_label = 2131755034;
			
			public const int abc_searchview_description_clear = 2131755036;
			
			public const int abc_searchview_description_query = 2131755037;
			
			public const int abc_searchview_description_search = 2131755038;
			
			public const int abc_searchview_description_submit = 2131755039;
			
			public const int abc_searchview_description_voice = 2131755040;
			
			public const int abc_search_hint = 2131755035;
			
			public const int abc_shareactionprovider_share_with = 2131755041;
			
			public const int abc_shareactionprovider_share_with_application = 2131755042;
			
			public const int abc_toolbar_collapse_description = 2131755043;
			
			public const int about_menu = 2131755044;
			
			public const int active_power_chart = 2131755045;
			
			public const int address_port = 2131755052;
			
			public const int address_port_modbus = 2131755053;
			
			public const int add_BLE_search = 2131755046;
			
			public const int add_breaker_to_project = 2131755047;
			
			public const int add_container = 2131755048;
			
			public const int add_enddevice = 2131755049;
			
			public const int add_manually = 2131755050;
			
			public const int add_via_search = 2131755051;
			
			public const int appbar_scrolling_view_behavior = 2131755055;
			
			public const int app_name = 2131755054;
			
			public const int availabledevices = 2131755056;
			
			public const int batterystatus = 2131755057;
			
			public const int BleAccessDenied = 2131755008;
			
			public const int BleNotSupported = 2131755009;
			
			public const int BleOff = 2131755010;
			
			public const int bluetooth = 2131755058;
			
			public const int bluetooth_connection_message = 2131755059;
			
			public const int bootloader_version = 2131755060;
			
			public const int bottom_sheet_behavior = 2131755061;
			
			public const int breakeradded = 2131755072;
			
			public const int breaker_address = 2131755062;
			
			public const int breaker_address_placeholder = 2131755063;
			
			public const int breaker_disconnected = 2131755064;
			
			public const int breaker_not_present = 2131755065;
			
			public const int breaker_off = 2131755066;
			
			public const int breaker_on = 2131755067;
			
			public const int breaker_operational = 2131755068;
			
			public const int breaker_status = 2131755069;
			
			public const int breaker_test_position = 2131755070;
			
			public const int breaker_tripped = 2131755071;
			
			public const int cancel = 2131755073;
			
			public const int cancel_dialog = 2131755074;
			
			public const int cannotconnectto = 2131755075;
			
			public const int changename = 2131755076;
			
			public const int changenametitle = 2131755077;
			
			public const int changepin = 2131755078;
			
			public const int character_counter_content_description = 2131755079;
			
			public const int character_counter_pattern = 2131755080;
			
			public const int circuit_breaker = 2131755081;
			
			public const int cockpit_error_message = 2131755082;
			
			public const int communication_error = 2131755083;
			
			public const int connect = 2131755084;
			
			public const int connectble = 2131755086;
			
			public const int connectdescription = 2131755087;
			
			public const int connectedto = 2131755089;
			
			public const int connectedviatext = 2131755090;
			
			public const int connected_via = 2131755088;
			
			public const int connectionbreakerwarning = 2131755092;
			
			public const int ConnectionLostError = 2131755011;
			
			public const int connectionwarning = 2131755093;
			
			public const int connection_type = 2131755091;
			
			public const int connecttd400 = 2131755094;
			
			public const int connecttd400warning = 2131755095;
			
			public const int connect_powercenter1000 = 2131755085;
			
			public const int contact_health_legend = 2131755096;
			
			public const int data_not_available = 2131755097;
			
			public const int delete = 2131755098;
			
			public const int delete_message = 2131755099;
			
			public const int details = 2131755100;
			
			public const int details_cockpit_id_runtimeSubscription = 2131755101;
			
			public const int details_cockpit_id_view_content = 2131755102;
			
			public const int device = 2131755103;
			
			public const int devicedescription = 2131755112;
			
			public const int deviceinfo_blink_indication = 2131755113;
			
			public const int devices = 2131755114;
			
			public const int devices_added = 2131755115;
			
			public const int devicetype = 2131755116;
			
			public const int device_address = 2131755104;
			
			public const int device_blinking = 2131755105;
			
			public const int device_mismatch = 2131755106;
			
			public const int device_not_found = 2131755107;
			
			public const int device_offline = 2131755108;
			
			public const int device_reboot_msg = 2131755109;
			
			public const int device_select_msg = 2131755110;
			
			public const int device_type = 2131755111;
			
			public const int disconnectedto = 2131755118;
			
			public const int disconnecttd400 = 2131755119;
			
			public const int disconnect_cdc = 2131755117;
			
			public const int drawer_close = 2131755120;
			
			public const int drawer_open = 2131755121;
			
			public const int empty = 2131755122;
			
			public const int emptyproject = 2131755123;
			
			public const int emptysplx = 2131755124;
			
			public const int energy = 2131755125;
			
			public const int equipment_identifier = 2131755126;
			
			public const int error = 2131755127;
			
			public const int exit_message = 2131755128;
			
			public const int export = 2131755129;
			
			public const int fab_transformation_scrim_behavior = 2131755130;
			
			public const int fab_transformation_sheet_behavior = 2131755131;
			
			public const int filepermission = 2131755132;
			
			public const int firmware_version = 2131755133;
			
			public const int firmware_version_3WL = 2131755134;
			
			public const int gateway = 2131755135;
			
			public const int gateway_interface = 2131755136;
			
			public const int gateway_ip_address = 2131755137;
			
			public const int gateway_port = 2131755138;
			
			public const int generaltitle = 2131755139;
			
			public const int gettingstarted_add = 2131755140;
			
			public const int gettingstarted_addtext = 2131755141;
			
			public const int gettingstarted_import = 2131755142;
			
			public const int gettingstarted_importtext = 2131755143;
			
			public const int gettingstarted_parameter = 2131755144;
			
			public const int gettingstarted_parametertext = 2131755145;
			
			public const int gettingstarted_search = 2131755146;
			
			public const int gettingstarted_searchtext = 2131755147;
			
			public const int gettingstarted_share = 2131755148;
			
			public const int gettingstarted_sharetext = 2131755149;
			
			public const int gettingstarted_start = 2131755150;
			
			public const int gettingstarted_td400 = 2131755151;
			
			public const int gettingstarted_td400text = 2131755152;
			
			public const int health_indicator = 2131755153;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131755154;
			
			public const int imported = 2131755156;
			
			public const int import_devices = 2131755155;
			
			public const int imprint = 2131755157;
			
			public const int info = 2131755158;
			
			public const int instantaneous_power = 2131755159;
			
			public const int invalidname = 2131755160;
			
			public const int invalidpin = 2131755161;
			
			public const int ipaddressvalidation = 2131755165;
			
			public const int ip_address = 2131755162;
			
			public const int ip_address_mismatch = 2131755163;
			
			public const int ip_notpresent_message = 2131755164;
			
			public const int last_Unacknowledge_Message = 2131755166;
			
			public const int lifetime_inmonths = 2131755167;
			
			public const int lifetime_inweeks = 2131755168;
			
			public const int lifetime_inyears = 2131755169;
			
			public const int lifetime_threeyears = 2131755170;
			
			public const int loading = 2131755171;
			
			public const int LocationAccessDenied = 2131755012;
			
			public const int location_identifier = 2131755172;
			
			public const int low = 2131755173;
			
			public const int mac_address = 2131755174;
			
			public const int max16characters = 2131755175;
			
			public const int menu_refresh = 2131755176;
			
			public const int messages = 2131755178;
			
			public const int message_details = 2131755177;
			
			public const int more_details = 2131755179;
			
			public const int mtrl_chip_close_icon_content_description = 2131755180;
			
			public const int name = 2131755181;
			
			public const int network_error_message = 2131755183;
			
			public const int net_mask = 2131755182;
			
			public const int new_device = 2131755184;
			
			public const int new_title = 2131755185;
			
			public const int noDevicesInNetwork = 2131755186;
			
			public const int nodevice_available = 2131755188;
			
			public const int notsupportedsplxversion = 2131755189;
			
			public const int no_device_msg = 2131755187;
			
			public const int offline_devices = 2131755191;
			
			public const int offline_device_message = 2131755190;
			
			public const int ok = 2131755192;
			
			public const int order_number = 2131755193;
			
			public const int oss_licenses = 2131755194;
			
			public const int OverloadLimit = 2131755015;
			
			public const int overview = 2131755195;
			
			public const int overwriteDeviceValues = 2131755196;
			
			public const int OverWriteMessage = 2131755013;
			
			public const int overwriteMessageInfo = 2131755197;
			
			public const int OverWriteName = 2131755014;
			
			public const int overwriteProjectValues = 2131755198;
			
			public const int overwrite_not_required = 2131755199;
			
			public const int paireddevices = 2131755201;
			
			public const int paired_devices = 2131755200;
			
			public const int parameter = 2131755202;
			
			public const int parametervalueInvalid = 2131755206;
			
			public const int parametervalueLengthExceeded = 2131755207;
			
			public const int parametervalueOutOfRange = 2131755208;
			
			public const int parameter_cockpit_id1 = 2131755203;
			
			public const int parameter_progress = 2131755204;
			
			public const int parameter_writing_progress = 2131755205;
			
			public const int parent_gateway = 2131755209;
			
			public const int passwordLayoutError = 2131755210;
			
			public const int password_toggle_content_description = 2131755211;
			
			public const int path_password_eye = 2131755212;
			
			public const int path_password_eye_mask_strike_through = 2131755213;
			
			public const int path_password_eye_mask_visible = 2131755214;
			
			public const int path_password_strike_through = 2131755215;
			
			public const int plant_identifier = 2131755216;
			
			public const int please_connect = 2131755217;
			
			public const int please_wait = 2131755218;
			
			public const int port = 2131755219;
			
			public const int powercenter1000_connect_message = 2131755220;
			
			public const int powercenter1000_notavailable = 2131755221;
			
			public const int privacy_policy = 2131755222;
			
			public const int proceed = 2131755223;
			
			public const int project = 2131755224;
			
			public const int project_menu = 2131755225;
			
			public const int pwdValidationError = 2131755226;
			
			public const int quick_installation_menu = 2131755227;
			
			public const int readonlyText = 2131755228;
			
			public const int remaining_lifetime = 2131755229;
			
			public const int removed = 2131755230;
			
			public const int retry = 2131755231;
			
			public const int save = 2131755232;
			
			public const int scan_message = 2131755233;
			
			public const int search = 2131755234;
			
			public const int searchplaceholder = 2131755237;
			
			public const int searchtd400 = 2131755238;
			
			public const int search_for_devices = 2131755235;
			
			public const int search_menu_title = 2131755236;
			
			public const int selected = 2131755240;
			
			public const int selecttd400 = 2131755241;
			
			public const int select_a_file = 2131755239;
			
			public const int send_dmc_to_powercenter1000 = 2131755242;
			
			public const int sentron_about = 2131755243;
			
			public const int serial_number = 2131755244;
			
			public const int setNewPassword = 2131755245;
			
			public const int shareproject = 2131755246;
			
			public const int status_bar_notification_info_overflow = 2131755247;
			
			public const int supported_devices = 2131755248;
			
			public const int TD400ConnectionError = 2131755016;
			
			public const int td400Error_AddManually = 2131755249;
			
			public const int terms_of_use = 2131755250;
			
			public const int type_mismatch_message = 2131755251;
			
			public const int unknown = 2131755252;
			
			public const int unselecttd400 = 2131755253;
			
			public const int unsupported = 2131755254;
			
			public const int validatebreaker = 2131755255;
			
			public const int validatedeviceaddress = 2131755256;
			
			public const int validatename = 2131755257;
			
			public const int validateport = 2131755258;
			
			public const int validsplx = 2131755259;
			
			public const int valueInDevice = 2131755260;
			
			public const int valueInProject = 2131755261;
			
			public const int voltage = 2131755262;
			
			public const int warning = 2131755263;
			
			public const int week = 2131755264;
			
			public const int whatsnew = 2131755265;
			
			public const int wifi = 2131755266;
			
			public const int action_counter_headline_configuration_added = 2131755267;
			
			public const int action_counter_headline_configuration_deleted = 2131755268;
			
			public const int action_search_title_hint = 2131755269;
			
			public const int alert_engineer_notpresent = 2131755270;
			
			public const int AlertDialogTitle = 2131755271;
			
			public const int AppName = 2131755272;
			
			public const int AppNeedsBle = 2131755273;
			
			public const int back_button_press_message = 2131755274;
			
			public const int batterystate_empty = 2131755275;
			
			public const int batterystate_half = 2131755276;
			
			public const int batterystate_unknown = 2131755277;
			
			public const int blinked = 2131755278;
			
			public const int BluetoothConnect = 2131755279;
			
			public const int BluetoothPasswordRule = 2131755280;
			
			public const int bluetoothsearchactivity_enable_not_agreed = 2131755281;
			
			public const int bluetoothsearchactivity_no_ble = 2131755282;
			
			public const int bluetoothsearchactivity_no_ble_permissions = 2131755283;
			
			public const int bluetoothsearchactivity_no_location_permission = 2131755284;
			
			public const int BootloaderVersion = 2131755285;
			
			public const int breaker = 2131755286;
			
			public const int breaker_address_failure = 2131755287;
			
			public const int Breaker_Contact_Health = 2131755288;
			
			public const int Breaker_Current = 2131755289;
			
			public const int breaker_details_breakerAddress_text = 2131755290;
			
			public const int breaker_details_settings_title = 2131755291;
			
			public const int breaker_details_status_notReady = 2131755292;
			
			public const int breaker_details_status_notSwitchedOn = 2131755293;
			
			public const int breaker_details_status_test = 2131755294;
			
			public const int breaker_details_status_trip = 2131755295;
			
			public const int breaker_details_status_unknown = 2131755296;
			
			public const int breaker_state = 2131755297;
			
			public const int breaker_state_closed = 2131755298;
			
			public const int breaker_state_multi = 2131755299;
			
			public const int breaker_state_open = 2131755300;
			
			public const int breaker_state_open_overload = 2131755301;
			
			public const int breaker_state_open_shortcircuit = 2131755302;
			
			public const int breaker_state_open_stalled = 2131755303;
			
			public const int breaker_state_undefined = 2131755304;
			
			public const int BreakerAddress = 2131755305;
			
			public const int BreakerBluetoothConnected = 2131755306;
			
			public const int BreakerConnectCockpitButton = 2131755307;
			
			public const int BreakerOverwriteDeviceMessageText = 2131755308;
			
			public const int BreakerOverwriteDeviceMessageTitle = 2131755309;
			
			public const int BreakerSerialConnected = 2131755310;
			
			public const int Cancel = 2131755311;
			
			public const int CancelCaption = 2131755312;
			
			public const int Changevalue = 2131755313;
			
			public const int cockpit_pwd_warn_ok = 2131755314;
			
			public const int cockpit_pwd_warn_title = 2131755315;
			
			public const int common_menu_cancel = 2131755316;
			
			public const int CommunicationError = 2131755317;
			
			public const int CommunicationErrorOccured = 2131755318;
			
			public const int connection_error_pms = 2131755319;
			
			public const int connection_error_td400 = 2131755320;
			
			public const int connection_mode_connecting = 2131755321;
			
			public const int ConnectionToFailed = 2131755322;
			
			public const int contextual_title = 2131755323;
			
			public const int create_breaker = 2131755324;
			
			public const int delete_devices_alert = 2131755325;
			
			public const int device_list = 2131755326;
			
			public const int device_serial_port = 2131755327;
			
			public const int DeviceCount = 2131755328;
			
			public const int DeviceIdentification = 2131755329;
			
			public const int deviceinfolayout_connection_bt = 2131755330;
			
			public const int deviceinfolayout_connection_bt_connected = 2131755331;
			
			public const int deviceinfolayout_default_asyncload = 2131755332;
			
			public const int devices_bus_address_failure = 2131755333;
			
			public const int DeviceSettingsChangePasswordExpert = 2131755334;
			
			public const int DeviceSettingsCouldNotReadParameters = 2131755335;
			
			public const int DeviceSettingsOkButton = 2131755336;
			
			public const int DeviceSettingsParametersUpToDate = 2131755337;
			
			public const int DialogButtonCancel = 2131755338;
			
			public const int digit_input_hint = 2131755339;
			
			public const int disconnect = 2131755340;
			
			public const int DiscoveryDetailsFormTitle = 2131755341;
			
			public const int dismiss = 2131755342;
			
			public const int EnterTheValidPassword = 2131755343;
			
			public const int FIELD_FORMAT_INVALID = 2131755344;
			
			public const int FIELD_HIGHER_THAN_MAX_VALUE = 2131755345;
			
			public const int FIELD_LOWER_THAN_MIN_VALUE = 2131755346;
			
			public const int FirmwareVersion = 2131755347;
			
			public const int FragmentHeaderMessages = 2131755348;
			
			public const int Gateway = 2131755349;
			
			public const int goto_breaker = 2131755350;
			
			public const int Hint_OK = 2131755351;
			
			public const int IfIdentificationLEDOfSentronFlash = 2131755352;
			
			public const int incorrectIpAddress = 2131755353;
			
			public const int incorrectPortNumber = 2131755354;
			
			public const int InformationMessage_DeviceNotFound = 2131755355;
			
			public const int ip_addr = 2131755356;
			
			public const int ip_addr_3va = 2131755357;
			
			public const int IPAddress = 2131755358;
			
			public const int IpLessDiscoveryFailed = 2131755359;
			
			public const int IpLessDiscoveryProgress = 2131755360;
			
			public const int label_hint_modbus_address = 2131755361;
			
			public const int Line = 2131755362;
			
			public const int Location = 2131755363;
			
			public const int MACAddress = 2131755364;
			
			public const int main_action_import_project_from = 2131755365;
			
			public const int main_default_project_name = 2131755366;
			
			public const int main_device_added = 2131755367;
			
			public const int main_dialog_question_import = 2131755368;
			
			public const int main_file_read_store_permission = 2131755369;
			
			public const int main_import_failed_otherissue = 2131755370;
			
			public const int main_import_project_invalid_projectfile = 2131755371;
			
			public const int main_import_succcess = 2131755372;
			
			public const int main_navigation_menu_item_bluetoothsearch = 2131755373;
			
			public const int main_select_application = 2131755374;
			
			public const int main_warning_title = 2131755375;
			
			public const int menu_delete_message = 2131755376;
			
			public const int menu_delete_title = 2131755377;
			
			public const int menu_main_link_about = 2131755378;
			
			public const int menu_main_link_dataprotection = 2131755379;
			
			public const int menu_main_link_legal_notice = 2131755380;
			
			public const int menu_main_link_suggestion = 2131755381;
			
			public const int Message_AddBreakersError = 2131755382;
			
			public const int Message_CommunicationError = 2131755383;
			
			public const int message_device_connection_failed_and_incompatible = 2131755384;
			
			public const int message_device_incompatible = 2131755385;
			
			public const int message_device_not_found = 2131755386;
			
			public const int message_same_ip_address = 2131755387;
			
			public const int name_failure = 2131755388;
			
			public const int navigation_drawer_close = 2131755389;
			
			public const int navigation_drawer_open = 2131755390;
			
			public const int negativeButton = 2131755391;
			
			public const int Netmask = 2131755392;
			
			public const int Networkerror = 2131755393;
			
			public const int Networkerrormessage = 2131755394;
			
			public const int neutralButton = 2131755395;
			
			public const int no_entries = 2131755396;
			
			public const int NoIPLessDevicesFound = 2131755397;
			
			public const int not_available = 2131755398;
			
			public const int offlinecockpit_servicebletext = 2131755399;
			
			public const int offlinecockpit_serviceusbtext = 2131755400;
			
			public const int Ok = 2131755401;
			
			public const int OperationStarted = 2131755402;
			
			public const int OrderNumber = 2131755403;
			
			public const int oss_licence = 2131755404;
			
			public const int overview_good = 2131755405;
			
			public const int overview_months = 2131755406;
			
			public const int overview_reserve = 2131755407;
			
			public const int ParameterProgressStartRead = 2131755408;
			
			public const int ParameterProgressWritingToDevice = 2131755409;
			
			public const int PlantIdentifierIpLess = 2131755410;
			
			public const int plCoreDeviceName = 2131755411;
			
			public const int plswait = 2131755412;
			
			public const int positiveButton = 2131755413;
			
			public const int pref_title_networkType = 2131755414;
			
			public const int Progress_Message = 2131755415;
			
			public const int quick_installation_device = 2131755416;
			
			public const int Retry = 2131755417;
			
			public const int SaveCaption = 2131755418;
			
			public const int SelectedBreakers = 2131755419;
			
			public const int SendledFeedeback = 2131755420;
			
			public const int sentron_a_terms_of_use = 2131755421;
			
			public const int SerialNumber = 2131755422;
			
			public const int service_message = 2131755423;
			
			public const int set_yes_message = 2131755424;
			
			public const int Settingschanged = 2131755425;
			
			public const int snack_bar_breaker_not_found = 2131755426;
			
			public const int snack_bar_connect_to_breaker = 2131755427;
			
			public const int Software = 2131755428;
			
			public const int String_BreakerBlink = 2131755429;
			
			public const int switchToBlinkActionText = 2131755430;
			
			public const int td400_different_breaker = 2131755431;
			
			public const int td400_not_connected = 2131755432;
			
			public const int Title_Error = 2131755433;
			
			public const int trip_reason = 2131755434;
			
			public const int valuesAreNotValid = 2131755435;
			
			public const int WarningUpperCase = 2131755436;
			
			public const int week_syntax = 2131755437;
			
			public const int whats_new = 2131755438;
			
			public const int WrongPassword = 2131755439;
			
			public const int Yes = 2131755440;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
