#pragma warning disable 1591

namespace SentronA {
	
	
	public partial class Resource {
		
		public class Id {
			
			public const int accessibility_action_clickable_span = 2131361807;
			
			public const int accessibility_custom_action_0 = 2131361808;
			
			public const int accessibility_custom_action_1 = 2131361809;
			
			public const int accessibility_custom_action_10 = 2131361810;
			
			public const int accessibility_custom_action_11 = 2131361811;
			
			public const int accessibility_custom_action_12 = 2131361812;
			
			public const int accessibility_custom_action_13 = 2131361813;
			
			public const int accessibility_custom_action_14 = 2131361814;
			
			public const int accessibility_custom_action_15 = 2131361815;
			
			public const int accessibility_custom_action_16 = 2131361816;
			
			public const int accessibility_custom_action_17 = 2131361817;
			
			public const int accessibility_custom_action_18 = 2131361818;
			
			public const int accessibility_custom_action_19 = 2131361819;
			
			public const int accessibility_custom_action_2 = 2131361820;
			
			public const int accessibility_custom_action_20 = 2131361821;
			
			public const int accessibility_custom_action_21 = 2131361822;
			
			public const int accessibility_custom_action_22 = 2131361823;
			
			public const int accessibility_custom_action_23 = 2131361824;
			
			public const int accessibility_custom_action_24 = 2131361825;
			
			public const int accessibility_custom_action_25 = 2131361826;
			
			public const int accessibility_custom_action_26 = 2131361827;
			
			public const int accessibility_custom_action_27 = 2131361828;
			
			public const int accessibility_custom_action_28 = 2131361829;
			
			public const int accessibility_custom_action_29 = 2131361830;
			
			public const int accessibility_custom_action_3 = 2131361831;
			
			public const int accessibility_custom_action_30 = 2131361832;
			
			public const int accessibility_custom_action_31 = 2131361833;
			
			public const int accessibility_custom_action_4 = 2131361834;
			
			public const int accessibility_custom_action_5 = 2131361835;
			
			public const int accessibility_custom_action_6 = 2131361836;
			
			public const int accessibility_custom_action_7 = 2131361837;
			
			public const int accessibility_custom_action_8 = 2131361838;
			
			public const int accessibility_custom_action_9 = 2131361839;
			
			public const int actions = 2131361857;
			
			public const int action_bar = 2131361840;
			
			public const int action_bar_activity_content = 2131361841;
			
			public const int action_bar_container = 2131361842;
			
			public const int action_bar_root = 2131361843;
			
			public const int action_bar_spinner = 2131361844;
			
			public const int action_bar_subtitle = 2131361845;
			
			public const int action_bar_title = 2131361846;
			
			public const int action_container = 2131361847;
			
			public const int action_context_bar = 2131361848;
			
			public const int action_divider = 2131361849;
			
			public const int action_image = 2131361850;
			
			public const int action_menu_divider = 2131361851;
			
			public const int action_menu_presenter = 2131361852;
			
			public const int action_mode_bar = 2131361853;
			
			public const int action_mode_bar_stub = 2131361854;
			
			public const int action_mode_close_button = 2131361855;
			
			public const int action_text = 2131361856;
			
			public const int activepowerchart = 2131361858;
			
			public const int activity_chooser_view_content = 2131361859;
			
			public const int add = 2131361860;
			
			public const int addcontainer = 2131361861;
			
			public const int addenddevice = 2131361862;
			
			public const int AddText = 2131361793;
			
			public const int alertTitle = 2131361863;
			
			public const int all = 2131361864;
			
			public const int ALT = 2131361792;
			
			public const int always = 2131361865;
			
			public const int appbar = 2131361866;
			
			public const int async = 2131361867;
			
			public const int auto = 2131361868;
			
			public const int batteryStatus = 2131361869;
			
			public const int batterystatustext = 2131361870;
			
			public const int batterystatusview = 2131361871;
			
			public const int beginning = 2131361872;
			
			public const int blocking = 2131361873;
			
			public const int bluetooth_connection = 2131361874;
			
			public const int bluetooth_connection_message = 2131361875;
			
			public const int bluetooth_fragment_already_paired_list = 2131361876;
			
			public const int bluetooth_fragment_linear = 2131361877;
			
			public const int bluetooth_fragment_not_paired_list = 2131361878;
			
			public const int bluetooth_fragment_refresher = 2131361879;
			
			public const int bottom = 2131361880;
			
			public const int breadcrumb = 2131361881;
			
			public const int breadcrumbLayout = 2131361882;
			
			public const int breadcrumbRoot = 2131361883;
			
			public const int breadcrumbScrollView = 2131361884;
			
			public const int breakerStatus = 2131361885;
			
			public const int button = 2131361886;
			
			public const int buttonLayout = 2131361887;
			
			public const int buttonPanel = 2131361888;
			
			public const int button_Ok = 2131361889;
			
			public const int cameraView = 2131361890;
			
			public const int cancelConnecting = 2131361891;
			
			public const int card = 2131361892;
			
			public const int card1 = 2131361893;

			public const int card_address = 2131361901;

			public const int card_BreakerState = 2131361894;

			public const int card_ContactHealth = 2131361895;

			public const int card_EnergyCounter = 2131361896;

			public const int card_MaxCurrentPhase = 2131361897;

			public const int card_Power = 2131361898;

			public const int card_PowerChart = 2131361899;

			public const int card_type = 2131361902;

			public const int card_Voltage = 2131361900;

			public const int category_abbreviation = 2131361903;

			public const int category_text = 2131361904;

			public const int category_value = 2131361905;

			public const int center = 2131361906;

			public const int center_horizontal = 2131361907;

			public const int center_vertical = 2131361908;

			public const int change_Name = 2131361909;

			public const int change_Pin = 2131361910;

			public const int checkbox = 2131361911;

			public const int @checked = 2131361912;

			public const int chronometer = 2131361913;

			public const int circleView_BreakerLoad = 2131361914;

			public const int clip_horizontal = 2131361915;

			public const int clip_vertical = 2131361916;

			public const int CloseButton = 2131361795;

			public const int cockpits_tabLayout = 2131361918;

			public const int cockpits_Toolbar = 2131361917;

			public const int cockpits_toolbar_layout = 2131361919;

			public const int cockpits_viewPager = 2131361920;

			public const int collapseActionView = 2131361921;

			public const int configurationValueSpinner = 2131361922;

			public const int connect = 2131361923;

			public const int connectdesc = 2131361924;

			public const int connectedvia = 2131361925;

			public const int connectedviaframe = 2131361926;

			public const int connectedviaimage = 2131361927;

			public const int connectedviatext = 2131361928;

			public const int connectedviatextview = 2131361929;

			public const int connectimage = 2131361930;

			public const int connectionTypeTitle = 2131361931;

			public const int connection_divider = 2131361932;

			public const int connection_status = 2131361933;

			public const int connection_status_image = 2131361934;

			public const int connection_status_title = 2131361935;

			public const int connection_type_spinner = 2131361936;

			public const int connecttd400 = 2131361937;

			public const int container = 2131361938;

			public const int content = 2131361939;

			public const int contentPanel = 2131361940;

			public const int content_frame = 2131361941;

			public const int coordinator = 2131361942;

			public const int CTRL = 2131361794;

			public const int custom = 2131361943;

			public const int customPanel = 2131361944;

			public const int dataPoint_ActivePower = 2131361945;

			public const int dataPoint_ApparentPower = 2131361946;

			public const int dataPoint_ContactHealth = 2131361947;

			public const int dataPoint_HighTariff = 2131361948;

			public const int dataPoint_LowTariff = 2131361949;

			public const int dataPoint_PlantIdentifier = 2131361950;

			public const int dataPoint_PowerFactor = 2131361951;

			public const int datapoint_text = 2131361954;

			public const int datapoint_value = 2131361955;

			public const int dataPoint_VoltageInstLL = 2131361952;

			public const int dataPoint_VoltageInstLN = 2131361953;

			public const int daylayout = 2131361957;

			public const int dayOfWeek = 2131361956;

			public const int decor_content_parent = 2131361958;

			public const int default_activity_button = 2131361959;

			public const int description = 2131361960;

			public const int description_value = 2131361961;

			public const int design_bottom_sheet = 2131361962;

			public const int design_menu_item_action_area = 2131361963;

			public const int design_menu_item_action_area_stub = 2131361964;

			public const int design_menu_item_text = 2131361965;

			public const int design_navigation_view = 2131361966;

			public const int detailsButton = 2131361967;

			public const int details_cockpit_header = 2131361968;

			public const int deviceActivity_DeviceTypeImage = 2131361969;

			public const int DeviceInfo1 = 2131361796;

			public const int DeviceInfo2 = 2131361797;

			public const int DeviceInfo3 = 2131361798;

			public const int deviceofflinetext = 2131361970;

			public const int devicetype = 2131361971;

			public const int devicetype_value = 2131361972;

			public const int dialog_button = 2131361973;

			public const int disableHome = 2131361974;

			public const int display_text = 2131361975;

			public const int display_text_full = 2131361976;

			public const int divider1 = 2131361977;

			public const int divider2 = 2131361978;

			public const int dots = 2131361979;

			public const int down = 2131361980;

			public const int drawer_layout = 2131361981;

			public const int editText_IpAddress = 2131361982;

			public const int edit_query = 2131361983;

			public const int end = 2131361984;

			public const int endDeviceName = 2131361985;

			public const int end_deviceImage = 2131361986;

			public const int energy = 2131361987;

			public const int enterAlways = 2131361988;

			public const int enterAlwaysCollapsed = 2131361989;

			public const int exitUntilCollapsed = 2131361990;

			public const int expanded_menu = 2131361992;

			public const int expand_activities_button = 2131361991;

			public const int fab = 2131361993;

			public const int fabAddBlueToothDevice = 2131361994;

			public const int fabAddManually = 2131361995;

			public const int fabAddViaSearch = 2131361996;

			public const int fabImportDevices = 2131361997;

			public const int fab_label = 2131361998;

			public const int featureToggleCheck = 2131361999;

			public const int featureToggleItemList = 2131362000;

			public const int featureToggleText = 2131362001;

			public const int fill = 2131362002;

			public const int filled = 2131362005;

			public const int fill_horizontal = 2131362003;

			public const int fill_vertical = 2131362004;

			public const int @fixed = 2131362006;

			public const int footer_navigation_menu = 2131362007;

			public const int forever = 2131362008;

			public const int frameLayout3 = 2131362009;

			public const int frameLayoutBreakerStatus = 2131362010;

			public const int FUNCTION = 2131361799;

			public const int generalsection = 2131362011;

			public const int ghost_view = 2131362012;

			public const int ghost_view_holder = 2131362013;

			public const int group_divider = 2131362014;

			public const int header_image = 2131362015;

			public const int health_card_title = 2131362016;

			public const int health_indicator = 2131362017;

			public const int health_indicator_cardview = 2131362018;

			public const int health_progressbar = 2131362019;

			public const int home = 2131362020;

			public const int homeAsUp = 2131362021;

			public const int icon = 2131362022;

			public const int icon_group = 2131362023;

			public const int ifRoom = 2131362024;

			public const int image = 2131362025;

			public const int imageViewConnectionType = 2131362026;

			public const int imageView_2 = 2131362027;

			public const int imageView_BreakerState = 2131362028;

			public const int imageView_L1 = 2131362029;

			public const int imageView_L1Top = 2131362030;

			public const int imageView_L2 = 2131362031;

			public const int imageView_L2Top = 2131362032;

			public const int imageView_L3 = 2131362033;

			public const int imageView_L3Top = 2131362034;

			public const int imageView_Sum = 2131362035;

			public const int imageView_SumTop = 2131362036;

			public const int import_header = 2131362037;

			public const int import_text = 2131362038;

			public const int indicator = 2131362039;

			public const int info = 2131362040;

			public const int input_breaker_address = 2131362041;

			public const int input_ip = 2131362042;

			public const int input_layout_breaker_address = 2131362043;

			public const int input_layout_connection_type = 2131362044;

			public const int input_layout_ip = 2131362045;

			public const int input_layout_name = 2131362046;

			public const int input_layout_paired_devices = 2131362047;

			public const int input_layout_port = 2131362048;

			public const int input_layout_projectValue_Text = 2131362049;

			public const int input_name = 2131362050;

			public const int input_port = 2131362051;

			public const int instantaneous = 2131362052;

			public const int italic = 2131362053;

			public const int item_touch_helper_previous_elevation = 2131362054;

			public const int labeled = 2131362055;

			public const int largeLabel = 2131362056;

			public const int lastModified = 2131362057;

			public const int lastUnacknowledgeMessage = 2131362058;

			public const int layout = 2131362059;

			public const int layoutOnlineValues = 2131362060;

			public const int layoutValues = 2131362061;

			public const int layout_about = 2131362062;

			public const int layout_featureToggle = 2131362063;

			public const int layout_imprint = 2131362064;

			public const int layout_oss_licenses = 2131362065;

			public const int layout_privacy_policy = 2131362066;

			public const int layout_supportedDevices = 2131362067;

			public const int layout_terms = 2131362068;

			public const int layout_whats_new = 2131362069;

			public const int left = 2131362070;

			public const int lifetime_card_title = 2131362071;

			public const int line1 = 2131362072;

			public const int line3 = 2131362073;

			public const int linearLayout = 2131362074;

			public const int linearLayout1 = 2131362075;

			public const int linearLayout11 = 2131362076;

			public const int linearLayout12 = 2131362077;

			public const int linearLayout13 = 2131362078;

			public const int linearLayout17 = 2131362079;

			public const int linearLayout19 = 2131362080;

			public const int linearLayoutBreakerStatus = 2131362081;

			public const int linearLayout_L1 = 2131362082;

			public const int linearLayout_L2 = 2131362083;

			public const int linearLayout_L3 = 2131362084;

			public const int linearLayout_Sum = 2131362085;

			public const int listMode = 2131362086;

			public const int listOfMessages = 2131362087;

			public const int listView = 2131362088;

			public const int list_item = 2131362089;

			public const int MainLayout = 2131361801;

			public const int main_content = 2131362090;

			public const int marquee = 2131362091;

			public const int masked = 2131362092;

			public const int maxCurrentPhaseCircle = 2131362093;

			public const int maxCurrentPhaseIr = 2131362094;

			public const int menu_done = 2131362095;

			public const int menu_search = 2131362096;

			public const int message = 2131362097;

			public const int messagecountlayout = 2131362101;

			public const int messageText = 2131362098;

			public const int messageTypeImage = 2131362099;

			public const int message_header = 2131362100;

			public const int META = 2131361800;

			public const int middle = 2131362102;

			public const int mini = 2131362103;

			public const int moreDetails = 2131362104;

			public const int more_details = 2131362105;

			public const int mtrl_child_content_container = 2131362106;

			public const int mtrl_internal_children_alpha_tag = 2131362107;

			public const int multiply = 2131362108;

			public const int name = 2131362109;

			public const int name_value = 2131362110;

			public const int navigation_header_container = 2131362123;

			public const int navToArea = 2131362111;

			public const int navToChildCount = 2131362112;

			public const int navToImage = 2131362113;

			public const int navToLayout = 2131362114;

			public const int nav_about = 2131362115;

			public const int nav_featureToggle = 2131362116;

			public const int nav_imprint = 2131362117;

			public const int nav_privacyPolicy = 2131362118;

			public const int nav_project = 2131362119;

			public const int nav_termsOfUse = 2131362120;

			public const int nav_view = 2131362121;

			public const int nav_view_container = 2131362122;

			public const int never = 2131362124;

			public const int nodevice_available_layout = 2131362126;

			public const int nodevice_available_text = 2131362127;

			public const int nodevice_image = 2131362128;

			public const int nodevice_msg = 2131362129;

			public const int nodevice_txt = 2131362130;

			public const int none = 2131362131;

			public const int normal = 2131362132;

			public const int notification_background = 2131362133;

			public const int notification_main_column = 2131362134;

			public const int notification_main_column_container = 2131362135;

			public const int no_device_imageview = 2131362125;

			public const int numberOfMessages = 2131362136;

			public const int off = 2131362137;

			public const int on = 2131362138;

			public const int onlinevalue_text = 2131362139;

			public const int oss_licenses_arrow_right = 2131362140;

			public const int oss_name = 2131362141;

			public const int outline = 2131362142;

			public const int overwriteDevice = 2131362143;

			public const int overwriteProject = 2131362144;

			public const int parallax = 2131362145;

			public const int parameter_header = 2131362146;

			public const int parameter_layout = 2131362147;

			public const int parentPanel = 2131362148;

			public const int parent_matrix = 2131362149;

			public const int pin = 2131362150;

			public const int powercenter1000_notavailable = 2131362152;

			public const int powercenter1000_not_available = 2131362151;

			public const int progressBar = 2131362153;

			public const int progressBarFrame = 2131362154;

			public const int progressBarFrame_LoadingParameters = 2131362155;

			public const int progressBar_DetailsCategory_Loading = 2131362156;

			public const int progressBar_Details_Loading = 2131362157;

			public const int progressbar_layout = 2131362163;

			public const int progressBar_Loading = 2131362158;

			public const int progressBar_LoadingParameters = 2131362159;

			public const int progress_circular = 2131362160;

			public const int progress_horizontal = 2131362161;

			public const int progress_text = 2131362162;

			public const int projectContextMenu_Remove = 2131362164;

			public const int projectContextMenu_Share = 2131362165;

			public const int projectItemView_DeviceImage = 2131362166;

			public const int projectItemView_OverlayImage = 2131362167;

			public const int projectValue_Ddl = 2131362168;

			public const int projectvalue_text = 2131362172;

			public const int projectValue_Text = 2131362169;

			public const int project_ListView = 2131362170;

			public const int project_Refresher = 2131362171;

			public const int quickInstallationContextMenu_Add = 2131362173;

			public const int quickInstallationDetails_DeviceTypeImageView = 2131362174;

			public const int quickInstallationDetails_DeviceTypeName = 2131362175;

			public const int quickInstallationDetails_EditImage = 2131362176;

			public const int quickInstallationDetails_ListView = 2131362177;

			public const int quickInstallationDetails_Name = 2131362178;

			public const int quickInstallationDetails_OrderNumber = 2131362179;

			public const int quickInstallationDetails_Refresher = 2131362180;

			public const int quickInstallationDetails_Value = 2131362181;

			public const int quickInstallationMenu_Refresh = 2131362182;

			public const int quickInstallation_ChildCount = 2131362183;

			public const int quickInstallation_DeviceImage = 2131362184;

			public const int quickInstallation_IpAddress = 2131362185;

			public const int quickInstallation_ListView = 2131362186;

			public const int quickInstallation_NavTo = 2131362187;

			public const int quickInstallation_NavToArea = 2131362188;

			public const int quickInstallation_NavToLayout = 2131362189;

			public const int quickInstallation_OverlayImage = 2131362190;

			public const int quickInstallation_PlantId = 2131362191;

			public const int quickInstallation_Refresher = 2131362192;

			public const int quickInstallation_TypeName = 2131362193;

			public const int radio = 2131362194;

			public const int refresher = 2131362197;

			public const int refreshImage = 2131362195;

			public const int refreshParameters = 2131362196;

			public const int relativeLayout1 = 2131362198;

			public const int remaining_lifetime_cardview = 2131362203;

			public const int remaining_life_time = 2131362199;

			public const int remaining_life_time_indicator = 2131362201;

			public const int remaining_life_time_indicator_border = 2131362202;

			public const int remaining_life_time_Layout = 2131362200;

			public const int right = 2131362204;

			public const int right_icon = 2131362205;

			public const int right_side = 2131362206;

			public const int save_non_transition_alpha = 2131362207;

			public const int save_overlay_view = 2131362208;

			public const int scan_device_text = 2131362209;

			public const int screen = 2131362210;

			public const int scroll = 2131362211;

			public const int scrollable = 2131362217;

			public const int scrollIndicatorDown = 2131362212;

			public const int scrollIndicatorUp = 2131362213;

			public const int scrollView = 2131362214;

			public const int scrollView1 = 2131362215;

			public const int scroll_view = 2131362216;

			public const int SearchHeader = 2131361804;

			public const int search_badge = 2131362218;

			public const int search_bar = 2131362219;

			public const int search_button = 2131362220;

			public const int search_close_btn = 2131362221;

			public const int search_edit_frame = 2131362222;

			public const int search_go_btn = 2131362223;

			public const int search_mag_icon = 2131362224;

			public const int search_plate = 2131362225;

			public const int search_src_text = 2131362226;

			public const int search_voice_btn = 2131362227;

			public const int selected = 2131362229;

			public const int selecttd400 = 2131362230;

			public const int selecttd400Layout = 2131362231;

			public const int select_dialog_listview = 2131362228;

			public const int setname = 2131362232;

			public const int setname_layout = 2131362233;

			public const int setname_title = 2131362234;

			public const int setpassword_password = 2131362235;

			public const int setpassword_password_layout = 2131362236;

			public const int setpassword_title = 2131362237;

			public const int share_header = 2131362238;

			public const int share_project = 2131362239;

			public const int SHIFT = 2131361802;

			public const int shortcut = 2131362241;

			public const int shortDate = 2131362240;

			public const int showCustom = 2131362242;

			public const int showHome = 2131362243;

			public const int showTitle = 2131362244;

			public const int smallLabel = 2131362245;

			public const int snackbar_action = 2131362246;

			public const int snackbar_text = 2131362247;

			public const int snap = 2131362248;

			public const int snapMargins = 2131362249;

			public const int spacer = 2131362250;

			public const int spacer_to_bottom = 2131362251;

			public const int Splash_Circle = 2131361805;

			public const int split_action_bar = 2131362252;

			public const int src_atop = 2131362253;

			public const int src_in = 2131362254;

			public const int src_over = 2131362255;

			public const int start = 2131362256;

			public const int stretch = 2131362257;

			public const int submenuarrow = 2131362258;

			public const int submit_area = 2131362259;

			public const int supportedDevices_name = 2131362260;

			public const int supported_devices_arrow_right = 2131362261;

			public const int SYM = 2131361803;

			public const int tabMode = 2131362262;

			public const int tag_accessibility_actions = 2131362263;

			public const int tag_accessibility_clickable_spans = 2131362264;

			public const int tag_accessibility_heading = 2131362265;

			public const int tag_accessibility_pane_title = 2131362266;

			public const int tag_screen_reader_focusable = 2131362267;

			public const int tag_transition_group = 2131362268;

			public const int tag_unhandled_key_event_manager = 2131362269;

			public const int tag_unhandled_key_listeners = 2131362270;

			public const int td400Layout = 2131362271;

			public const int TD400_header = 2131361806;

			public const int td400_layout = 2131362272;

			public const int text = 2131362273;

			public const int text2 = 2131362274;

			public const int textBluetoothItemName = 2131362275;

			public const int textinput_counter = 2131362302;

			public const int textinput_error = 2131362303;

			public const int textinput_helper_text = 2131362304;

			public const int textMacAddress = 2131362276;

			public const int textSpacerNoButtons = 2131362277;

			public const int textSpacerNoTitle = 2131362278;

			public const int textStart = 2131362279;

			public const int textViewDescription = 2131362280;

			public const int textView_BreakerAddress = 2131362281;

			public const int textView_BreakerStateText = 2131362282;

			public const int textView_BreakerType = 2131362283;

			public const int textView_Copyright = 2131362284;

			public const int textView_ILMax = 2131362285;

			public const int textView_ILMaxPhaseName = 2131362286;

			public const int textView_ILMaxText = 2131362287;

			public const int textView_Ir = 2131362288;

			public const int textView_L1Abb = 2131362289;

			public const int textView_L1Value = 2131362290;

			public const int textView_L2Abb = 2131362291;

			public const int textView_L2Value = 2131362292;

			public const int textView_L3Abb = 2131362293;

			public const int textView_L3Value = 2131362294;

			public const int textView_MaxCurrentText = 2131362295;

			public const int textView_MaxCurrentValue = 2131362296;

			public const int textview_parameterloading = 2131362305;

			public const int textView_SumAbb = 2131362297;

			public const int textView_SumValue = 2131362298;

			public const int textView_Title = 2131362299;

			public const int textView_Version = 2131362300;

			public const int text_input_password_toggle = 2131362301;

			public const int time = 2131362306;

			public const int title = 2131362307;

			public const int titleDividerNoCustom = 2131362308;

			public const int title_template = 2131362309;

			public const int toolbar = 2131362310;

			public const int toolbar_layout = 2131362311;

			public const int top = 2131362312;

			public const int topPanel = 2131362313;

			public const int touch_outside = 2131362314;

			public const int transition_current_scene = 2131362315;

			public const int transition_layout_save = 2131362316;

			public const int transition_position = 2131362317;

			public const int transition_scene_layoutid_cache = 2131362318;

			public const int transition_transform = 2131362319;

			public const int tripReasonImage = 2131362320;

			public const int tripReasonText = 2131362321;

			public const int txtResult = 2131362322;

			public const int types_paired_devices_spinner = 2131362323;

			public const int types_spinner = 2131362324;

			public const int @unchecked = 2131362325;

			public const int uniform = 2131362326;

			public const int unlabeled = 2131362327;

			public const int up = 2131362328;

			public const int useLogo = 2131362329;

			public const int value = 2131362330;

			public const int valueOnDevice = 2131362331;

			public const int valueOnDeviceLabel = 2131362332;

			public const int valueOnDeviceReadonly = 2131362333;

			public const int valueText = 2131362334;

			public const int version = 2131362335;

			public const int view1 = 2131362336;

			public const int view_offset_helper = 2131362337;

			public const int viewpager = 2131362338;

			public const int visible = 2131362339;

			public const int voltage = 2131362340;

			public const int webView = 2131362341;

			public const int webViewLegend = 2131362342;

			public const int week = 2131362343;

			public const int whatisnew_arrow_right = 2131362344;

			public const int whats_new = 2131362345;

			public const int withText = 2131362346;

			public const int wrap_content = 2131362347;
			
			public const int about_layout = 2131362348;
			
			public const int absolutOffPeakActiveEnergy = 2131362349;
			
			public const int absolutOnPeakActiveEnergy = 2131362350;
			
			public const int action_save = 2131362351;
			
			public const int action_search = 2131362352;
			
			public const int action_share_project_main = 2131362353;
			
			public const int active_power = 2131362354;
			
			public const int AddToProject = 2131362355;
			
			public const int apparent_power = 2131362356;
			
			public const int arrow = 2131362357;
			
			public const int back_max_current_phase_circle = 2131362358;
			
			public const int back_max_current_phase_ir_textview = 2131362359;
			
			public const int back_max_current_phase_name_textview = 2131362360;
			
			public const int back_max_current_textview = 2131362361;
			
			public const int back_max_current_value_textview = 2131362362;
			
			public const int back_separator_layout = 2131362363;
			
			public const int back_state_header_textview = 2131362364;
			
			public const int back_state_textview = 2131362365;
			
			public const int back_trip_reason_header_textview = 2131362366;
			
			public const int back_trip_reason_image_view = 2131362367;
			
			public const int back_trip_reason_textview = 2131362368;
			
			public const int back_type_textView = 2131362369;
			
			public const int BluetoothItem_Address = 2131362370;
			
			public const int BluetoothItem_Name = 2131362371;
			
			public const int bluetoothsearch_layout_toolbar = 2131362372;
			
			public const int bluetoothsearchlayout_fragmentContainer = 2131362373;
			
			public const int brakerAddress_EditText = 2131362374;
			
			public const int breadcrumbText = 2131362375;
			
			public const int breaker_address = 2131362376;
			
			public const int breaker_address_layout = 2131362377;
			
			public const int breaker_address_value = 2131362378;
			
			public const int breaker_current_txtview = 2131362379;
			
			public const int breaker_load_circle = 2131362380;
			
			public const int breaker_state = 2131362381;
			
			public const int breaker_state_image = 2131362382;
			
			public const int breaker_state_imageview = 2131362383;
			
			public const int breaker_state_maxcurr_value = 2131362384;
			
			public const int breaker_status = 2131362385;
			
			public const int breaker_status_and_icon = 2131362386;
			
			public const int button_cancel_cockpit = 2131362387;
			
			public const int card_BottomBar = 2131362388;
			
			public const int category = 2131362389;
			
			public const int category_progress = 2131362390;
			
			public const int categoryValue = 2131362391;
			
			public const int changeName = 2131362392;
			
			public const int changePin = 2131362393;
			
			public const int checkBox11 = 2131362394;
			
			public const int cockpit_frame_progress = 2131362395;
			
			public const int cockpit_progress_bar = 2131362396;
			
			public const int cockpitHeader = 2131362397;
			
			public const int cockpitIndicatorView = 2131362398;
			
			public const int connectedViaFrameLayout = 2131362399;
			
			public const int connectedViaImage = 2131362400;
			
			public const int connectedViaTextview = 2131362401;
			
			public const int ConnectTD400 = 2131362402;
			
			public const int contact_health_data = 2131362403;
			
			public const int contact_health_progress = 2131362404;
			
			public const int contact_health_txt = 2131362405;
			
			public const int contactHealthCard = 2131362406;
			
			public const int contactHealthLayout = 2131362407;
			
			public const int ContentFrameId = 2131362408;
			
			public const int details = 2131362409;
			
			public const int device_type_image = 2131362410;
			
			public const int deviceAid = 2131362411;
			
			public const int deviceAndBreakerType = 2131362412;
			
			public const int deviceAvailability = 2131362413;
			
			public const int deviceDetailsListView = 2131362414;
			
			public const int deviceDetailsRefresher = 2131362415;
			
			public const int DeviceImage = 2131362416;
			
			public const int deviceInfoList = 2131362417;
			
			public const int deviceInfoTypeImage = 2131362418;
			
			public const int deviceInfoTypeName = 2131362419;
			
			public const int DeviceText = 2131362420;
			
			public const int deviceTypeImage = 2131362421;
			
			public const int disposable = 2131362422;
			
			public const int div_AVE = 2131362423;
			
			public const int div_AVES = 2131362424;
			
			public const int dynamicLink = 2131362425;
			
			public const int editText = 2131362426;
			
			public const int expandableListView = 2131362427;
			
			public const int explvDetails = 2131362428;
			
			public const int fab_add_container = 2131362429;
			
			public const int fab_add_end_device = 2131362430;
			
			public const int fb_menu_device_cockpit = 2131362431;
			
			public const int feature_layout = 2131362432;
			
			public const int feature_toggle_list_view = 2131362433;
			
			public const int files = 2131362434;
			
			public const int fonBluetooth = 2131362435;
			
			public const int fonImport = 2131362436;
			
			public const int fonOnline = 2131362437;
			
			public const int fonScan = 2131362438;
			
			public const int fragment_back_status_linearLayout = 2131362439;
			
			public const int fragment_center_linearLayout = 2131362440;
			
			public const int gettingstarted_skip = 2131362441;
			
			public const int groupTitle = 2131362442;
			
			public const int HeaderText = 2131362443;
			
			public const int health_indicator_layout = 2131362444;
			
			public const int il_max_text = 2131362445;
			
			public const int image_indicator = 2131362446;
			
			public const int image_type = 2131362447;
			
			public const int imageView_deviceType = 2131362448;
			
			public const int input_text = 2131362449;
			
			public const int inputDialogEditText = 2131362450;
			
			public const int inputLayout = 2131362451;
			
			public const int inputSpinner = 2131362452;
			
			public const int inputTextLayout = 2131362453;
			
			public const int ip_address = 2131362454;
			
			public const int ip_address_layout = 2131362455;
			
			public const int ip_paired_layout = 2131362456;
			
			public const int item_progress = 2131362457;
			
			public const int itemAlarmView = 2131362458;
			
			public const int itemClick = 2131362459;
			
			public const int itemDvHasAlarm = 2131362460;
			
			public const int itemEdit = 2131362461;
			
			public const int itemName = 2131362462;
			
			public const int itemValue = 2131362463;
			
			public const int label = 2131362464;
			
			public const int layout_conn_type = 2131362465;
			
			public const int linearLicence = 2131362466;
			
			public const int linearNewFeatures = 2131362467;
			
			public const int linearPrivacy = 2131362468;
			
			public const int link_dataprotection = 2131362469;
			
			public const int link_legal = 2131362470;
			
			public const int link_suggestion = 2131362471;
			
			public const int list_view = 2131362472;
			
			public const int listDeviceSearch = 2131362473;
			
			public const int listGroup = 2131362474;
			
			public const int listPaired = 2131362475;
			
			public const int ListView = 2131362476;
			
			public const int mainLLOutput = 2131362477;
			
			public const int max_current = 2131362478;
			
			public const int max_phase = 2131362479;
			
			public const int max_phase_circle = 2131362480;
			
			public const int max_phase_ir = 2131362481;
			
			public const int maxcur = 2131362482;
			
			public const int menu = 2131362483;
			
			public const int menu_delete = 2131362484;
			
			public const int menu_share = 2131362485;
			
			public const int more_details_Text_View = 2131362486;
			
			public const int name_layout = 2131362487;
			
			public const int nameEdit = 2131362488;
			
			public const int nav_item_projects = 2131362489;
			
			public const int needleImageView = 2131362490;
			
			public const int onboarding_pager = 2131362491;
			
			public const int onlineValueLayout = 2131362492;
			
			public const int overload_info = 2131362493;
			
			public const int overviewParameterName = 2131362494;
			
			public const int overwriteDeviceButton = 2131362495;
			
			public const int overwriteProjectButton = 2131362496;
			
			public const int parameter_description = 2131362497;
			
			public const int parameter_title = 2131362498;
			
			public const int parameter_value = 2131362499;
			
			public const int parameterProgressText = 2131362500;
			
			public const int plant_identifier = 2131362501;
			
			public const int plant_identifier_value = 2131362502;
			
			public const int pollable = 2131362503;
			
			public const int port = 2131362504;
			
			public const int port_layout = 2131362505;
			
			public const int power_factor = 2131362506;
			
			public const int profinet_shared_searchdevfrag_layout = 2131362507;
			
			public const int progressBarFrameLayout = 2131362508;
			
			public const int project_breadcrumb = 2131362509;
			
			public const int project_breadcrumb_layout = 2131362510;
			
			public const int project_breadcrumb_root = 2131362511;
			
			public const int project_breadcrumb_scroll = 2131362512;
			
			public const int project_listview = 2131362513;
			
			public const int project_refresher = 2131362514;
			
			public const int projectitem_layout_deviceimage = 2131362515;
			
			public const int projectitem_layout_deviceinfo1 = 2131362516;
			
			public const int projectitem_layout_deviceinfo2 = 2131362517;
			
			public const int projectitem_layout_deviceinfo3 = 2131362518;
			
			public const int projectitem_layout_ip_connection_image = 2131362519;
			
			public const int projectitem_layout_nav_to_child = 2131362520;
			
			public const int projectitem_layout_nav_to_child_layout = 2131362521;
			
			public const int projectValueLayout = 2131362522;
			
			public const int pwdEdit = 2131362523;
			
			public const int pwdEditOuter = 2131362524;
			
			public const int quickinstallationitem_layout_detailnavimage = 2131362525;
			
			public const int quickinstallationitem_layout_deviceimage = 2131362526;
			
			public const int quickinstallationitem_layout_devicetype = 2131362527;
			
			public const int quickinstallationitem_layout_ipaddress = 2131362528;
			
			public const int quickinstallationitem_layout_loading_image = 2131362529;
			
			public const int quickinstallationitem_layout_nav_to_child = 2131362530;
			
			public const int quickinstallationitem_layout_nav_to_child_image = 2131362531;
			
			public const int quickinstallationitem_layout_nav_to_child_layout = 2131362532;
			
			public const int quickinstallationitem_layout_nodetaillayout = 2131362533;
			
			public const int quickinstallationitem_layout_plantidentifier = 2131362534;
			
			public const int readonly_note = 2131362535;
			
			public const int refreshButton = 2131362536;
			
			public const int RefreshLayout = 2131362537;
			
			public const int refreshView = 2131362538;
			
			public const int remaining_lifetime = 2131362539;
			
			public const int remaining_lifetime_indicator = 2131362540;
			
			public const int reset_button = 2131362541;
			
			public const int service_btn = 2131362542;
			
			public const int severity = 2131362543;
			
			public const int spinner_conn_label = 2131362544;
			
			public const int spinner_conn_type = 2131362545;
			
			public const int spinner_devicetypes = 2131362546;
			
			public const int spinner_paired_devices = 2131362547;
			
			public const int splash_layout = 2131362548;
			
			public const int swipe_refresher = 2131362549;
			
			public const int swipeRefreshDeviceInfo = 2131362550;
			
			public const int tabLayout = 2131362551;
			
			public const int tabPagerIndicator = 2131362552;
			
			public const int tag_parameterViewHolder = 2131362553;
			
			public const int TD400_Layout = 2131362554;
			
			public const int TD400BatteryStateText = 2131362555;
			
			public const int TD400BatteryStateView = 2131362556;
			
			public const int td400MacAddr = 2131362557;
			
			public const int TD400NameView = 2131362558;
			
			public const int text_day_of_week = 2131362559;
			
			public const int text_number_of_messages = 2131362560;
			
			public const int text_sort_date = 2131362561;
			
			public const int text_week = 2131362562;
			
			public const int textView = 2131362563;
			
			public const int textView1 = 2131362564;
			
			public const int textView12 = 2131362565;
			
			public const int textView2 = 2131362566;
			
			public const int textView_deviceTypeName = 2131362567;
			
			public const int textView_identification_label = 2131362568;
			
			public const int textViewCopyright = 2131362569;
			
			public const int textViewName = 2131362570;
			
			public const int textViewOnline = 2131362571;
			
			public const int textViewProject = 2131362572;
			
			public const int textViewVersion = 2131362573;
			
			public const int Toggle = 2131362574;
			
			public const int ToolbarId = 2131362575;
			
			public const int tripreason_imgview = 2131362576;
			
			public const int tripreason_phase_label = 2131362577;
			
			public const int tripreason_txtview = 2131362578;
			
			public const int type_value = 2131362579;
			
			public const int userNameDialog_Txtview = 2131362580;
			
			public const int value_in_device = 2131362581;
			
			public const int value_in_device_label = 2131362582;
			
			public const int voltageLLView = 2131362583;
			
			public const int voltageLNView = 2131362584;
			
			public const int webview = 2131362585;
			
			public const int webView3 = 2131362586;
			
			public const int widgetPhase1 = 2131362587;
			
			public const int widgetPhase1Bottom = 2131362588;
			
			public const int widgetPhase1Top = 2131362589;
			
			public const int widgetPhase2 = 2131362590;
			
			public const int widgetPhase2Bottom = 2131362591;
			
			public const int widgetPhase2Top = 2131362592;
			
			public const int widgetPhase3 = 2131362593;
			
			public const int widgetPhase3Bottom = 2131362594;
			
			public const int widgetPhase3Top = 2131362595;
			
			public const int widgetPhaseSum = 2131362596;
			
			public const int widgetPhaseSumnBottom = 2131362597;
			
			public const int widgetPhaseSumTop = 2131362598;
			
			public const int widgetTitle1 = 2131362599;
			
			public const int widgetTitle2 = 2131362600;
			
			public const int widgetTitle3 = 2131362601;
			
			public const int widgetTitleSum = 2131362602;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public const int abc_config_activityDefaultDur = 2131427328;
			
			public const int abc_config_activityShortDur = 2131427329;
			
			public const int app_bar_elevation_anim_duration = 2131427330;
			
			public const int bottom_sheet_slide_duration = 2131427331;
			
			public const int cancel_button_image_alpha = 2131427332;
			
			public const int config_tooltipAnimTime = 2131427333;
			
			public const int design_snackbar_text_max_lines = 2131427334;
			
			public const int design_tab_indicator_anim_duration_ms = 2131427335;
			
			public const int hide_password_duration = 2131427336;
			
			public const int item_columns = 2131427337;
			
			public const int mtrl_btn_anim_delay_ms = 2131427338;
			
			public const int mtrl_btn_anim_duration_ms = 2131427339;
			
			public const int mtrl_chip_anim_duration = 2131427340;
			
			public const int mtrl_tab_indicator_anim_duration_ms = 2131427341;
			
			public const int show_password_duration = 2131427342;
			
			public const int status_bar_notification_info_maxnum = 2131427343;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Interpolator {
			
			public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131492864;
			
			public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131492865;
			
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131492866;
			
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131492867;
			
			public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131492868;
			
			public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131492869;
			
			public const int fast_out_slow_in = 2131492870;
			
			public const int mtrl_fast_out_linear_in = 2131492871;
			
			public const int mtrl_fast_out_slow_in = 2131492872;
			
			public const int mtrl_linear = 2131492873;
			
			public const int mtrl_linear_out_slow_in = 2131492874;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
	}
}
#pragma warning restore 1591
