// Resource ids of MideNex.Droid/Resources, written in the form the Android build generates.
// Layout ids keep the numbers AddFriendActivity (2131427359) and AddPlayerView (2131427367) load.

namespace MideNex.Droid
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int abc_slide_in_bottom = 2130771968;
            public const int _null = 2130771969;
        }

        public partial class Attribute
        {
            public const int default_divider = 2130837504;
            public const int hide_divider = 2130837505;
            public const int isBold = 2130837506;
            public const int isSubtext = 2130837507;
            public const int showOptionalWhenValue = 2130837508;
            public const int valueFontSize = 2130837509;
        }

        public partial class Color
        {
            public const int colorAccent = 2130903040;
            public const int colorPrimary = 2130903041;
            public const int colorPrimaryDark = 2130903042;
        }

        public partial class Drawable
        {
            public const int friendsTab = 2130968576;
            public const int ic_arrow = 2130968577;
            public const int ic_check = 2130968578;
            public const int ic_info = 2130968579;
            public const int ic_no_notifications = 2130968580;
            public const int ic_password_hide = 2130968581;
            public const int ic_password_show = 2130968582;
            public const int ic_stat_name = 2130968583;
            public const int list_divider = 2130968584;
            public const int list_divider_dark = 2130968585;
            public const int playTab = 2130968586;
            public const int profileTab = 2130968587;
            public const int scorecardicon = 2130968588;
            public const int splash_logo = 2130968589;
        }

        public partial class Id
        {
            public const int action_search = 2131034112;
            public const int addcourse_overview = 2131034113;
            public const int addcourse_title = 2131034114;
            public const int appBar = 2131034115;
            public const int AreaImage = 2131034116;
            public const int backgroundexpose = 2131034117;
            public const int bottomSheetProfileEditNickName = 2131034118;
            public const int btnLogin = 2131034119;
            public const int btnLogout = 2131034120;
            public const int btnRegister = 2131034121;
            public const int buttonNavigation = 2131034122;
            public const int buttonRight = 2131034123;
            public const int cl = 2131034124;
            public const int content = 2131034125;
            public const int dateButton = 2131034126;
            public const int edit_password = 2131034127;
            public const int edit_passwordRepeat = 2131034128;
            public const int edt_new_password = 2131034129;
            public const int edt_new_password_repeat = 2131034130;
            public const int edt_old_password = 2131034131;
            public const int field_et_motivation = 2131034132;
            public const int holes_blackout_overlay = 2131034133;
            public const int holes_blackout_overlay_sheet_button = 2131034134;
            public const int imageInfo = 2131034135;
            public const int imageViewButton = 2131034136;
            public const int img_new_pass_button = 2131034137;
            public const int img_new_pass_repeat_button = 2131034138;
            public const int img_old_pass_button = 2131034139;
            public const int infoContent = 2131034140;
            public const int list = 2131034141;
            public const int main_relativelayout = 2131034142;
            public const int mainContent = 2131034143;
            public const int mainScrollView = 2131034144;
            public const int mycourses_overview = 2131034145;
            public const int myDaysRanking = 2131034146;
            public const int myHandicap = 2131034147;
            public const int myhandicap_overview = 2131034148;
            public const int myRanking = 2131034149;
            public const int nonPlayedScores = 2131034150;
            public const int Optional = 2131034151;
            public const int options_sheet_close_button = 2131034152;
            public const int optionsSheetLayout = 2131034153;
            public const int overlay = 2131034154;
            public const int overlaybutton = 2131034155;
            public const int overview = 2131034156;
            public const int pager = 2131034157;
            public const int passContainer = 2131034158;
            public const int passwordFieldHelp = 2131034159;
            public const int pickerRecyclerView = 2131034160;
            public const int profileGroup = 2131034161;
            public const int profileOptionsGroup = 2131034162;
            public const int profileviewgroup = 2131034163;
            public const int progressBar = 2131034164;
            public const int recyclerView = 2131034165;
            public const int recyclerview = 2131034166;
            public const int recyclerViewPlayers = 2131034167;
            public const int scorecardrejected_scores = 2131034168;
            public const int scores = 2131034169;
            public const int search_close_btn = 2131034170;
            public const int searchResults = 2131034171;
            public const int searchResultsMarkers = 2131034172;
            public const int segmentController = 2131034173;
            public const int segmentedcontrol_layout = 2131034174;
            public const int segmentedcontrol_segment1 = 2131034175;
            public const int segmentedcontrol_segment2 = 2131034176;
            public const int SwitchButton = 2131034177;
            public const int tabimage = 2131034178;
            public const int tabs = 2131034179;
            public const int tabtext = 2131034180;
            public const int temp_swipe_foreground = 2131034181;
            public const int Title = 2131034182;
            public const int titleTextView = 2131034183;
            public const int togglePasswordButton = 2131034184;
            public const int togglePasswordRepeatButton = 2131034185;
            public const int toolbar = 2131034186;
            public const int toolbarPlaceholder = 2131034187;
            public const int toolbarShadow = 2131034188;
            public const int toolbarTitle = 2131034189;
            public const int txtTitle = 2131034190;
            public const int usernameField = 2131034191;
            public const int Value = 2131034192;
            public const int viewNotificationList = 2131034193;
            public const int viewPager = 2131034194;
            public const int viewpager = 2131034195;
        }

        public partial class Layout
        {
            public const int activity_change_password = 2131427328;
            public const int activity_clubs_detail = 2131427329;
            public const int activity_menu = 2131427330;
            public const int activity_notifications = 2131427331;
            public const int activity_validate_scorecard = 2131427332;
            public const int addcourse = 2131427333;
            public const int ChangeUsernameActivity = 2131427334;
            public const int CustomEditTextLayout = 2131427335;
            public const int foreign_country_activity = 2131427336;
            public const int foreign_scorecard_activity = 2131427337;
            public const int foreign_scorecard_result_activity = 2131427338;
            public const int ForeignScoreCardAddMarkerView = 2131427339;
            public const int friends_fragment = 2131427340;
            public const int friends_host_fragment = 2131427341;
            public const int golf_go_search_city_cell = 2131427342;
            public const int golf_go_search_course_cell = 2131427343;
            public const int golf_go_search_course_with_distance_cell = 2131427344;
            public const int golf_go_search_header_cell = 2131427345;
            public const int golf_go_tee_times_cell = 2131427346;
            public const int item_add_course = 2131427347;
            public const int item_add_friend = 2131427348;
            public const int item_award_badge = 2131427349;
            public const int item_country = 2131427350;
            public const int item_course = 2131427351;
            public const int item_friend = 2131427352;
            public const int item_handicap_score = 2131427353;
            public const int item_list_row = 2131427354;
            public const int item_loop = 2131427355;
            public const int item_member = 2131427356;
            public const int item_my_course = 2131427357;
            public const int item_my_scorecard = 2131427358;
            public const int add_friend_activity = 2131427359;
            public const int item_picker_option = 2131427360;
            public const int item_player = 2131427361;
            public const int item_profile = 2131427362;
            public const int item_ranking = 2131427363;
            public const int item_ranking_friend = 2131427364;
            public const int item_result = 2131427365;
            public const int item_score = 2131427366;
            public const int add_player_view = 2131427367;
            public const int item_score_readonly = 2131427368;
            public const int item_tee = 2131427369;
            public const int item_timeline = 2131427370;
            public const int item_timeline_comment = 2131427371;
            public const int layout_data_row_switch = 2131427372;
            public const int listitemaward = 2131427373;
            public const int listitemprogress = 2131427374;
            public const int listitemsubstitute = 2131427375;
            public const int my_scorecards_activity = 2131427376;
            public const int mycourses = 2131427377;
            public const int MyGameFragment = 2131427378;
            public const int myhandicap = 2131427379;
            public const int non_editable_scorecard_activity = 2131427380;
            public const int notification_item = 2131427381;
            public const int notification_item_double_action = 2131427382;
            public const int notification_item_with_action = 2131427383;
            public const int onboarding_page = 2131427384;
            public const int scorecard_start_fragment = 2131427385;
            public const int scorecardrejected = 2131427386;
            public const int segmentedcontrol = 2131427387;
            public const int SelectCourseActivity = 2131427388;
            public const int SelectLoopActivity = 2131427389;
            public const int SelectMarkingForActivity = 2131427390;
            public const int SelectTeeActivity = 2131427391;
            public const int splash_screen = 2131427392;
            public const int tabview = 2131427393;
            public const int TimeLineFragment = 2131427394;
            public const int TimeLineReactionActivity = 2131427395;
            public const int toolbar = 2131427396;
            public const int view_achievements = 2131427397;
            public const int view_award = 2131427398;
            public const int view_awards = 2131427399;
            public const int view_birdie_ranking = 2131427400;
            public const int view_choose_password = 2131427401;
            public const int view_content = 2131427402;
            public const int view_course_detail = 2131427403;
            public const int view_cynelix_pass = 2131427404;
            public const int view_decline_scorecard = 2131427405;
            public const int view_forgot_password = 2131427406;
            public const int view_friend = 2131427407;
            public const int view_friends_ranking = 2131427408;
            public const int view_golfgo_booking_summary = 2131427409;
            public const int view_golfgo_check_booking = 2131427410;
            public const int view_golfgo_search_city = 2131427411;
            public const int view_golfgo_searchcourses_city = 2131427412;
            public const int view_golfgo_searchtime = 2131427413;
            public const int view_handicap_ranking = 2131427414;
            public const int view_login = 2131427415;
            public const int View_Onboarding = 2131427416;
            public const int view_onboarding_pages = 2131427417;
            public const int view_profile_settings = 2131427418;
            public const int view_progress_indicator = 2131427419;
            public const int view_progress_indicator_old = 2131427420;
            public const int view_registration = 2131427421;
            public const int view_remove_profile = 2131427422;
            public const int view_scorecard = 2131427423;
            public const int view_scorecard_create = 2131427424;
            public const int view_scorecard_details = 2131427425;
            public const int view_scorecard_overview = 2131427426;
            public const int view_scorecard_result = 2131427427;
            public const int view_share_friend = 2131427428;
            public const int view_td = 2131427429;
            public const int view_td_clickable = 2131427430;
            public const int golf_go_loop_cell = 2131427431;
            public const int golf_go_player_cell = 2131427432;
        }

        public partial class Menu
        {
            public const int menu_search = 2131492864;
        }

        public partial class Mipmap
        {
            public const int ic_launcher_round = 2131558400;
        }

        public partial class String
        {
            public const int add_friend = 2131623936;
            public const int app_name = 2131623937;
            public const int AppEnvironment = 2131623938;
            public const int awards = 2131623939;
            public const int close = 2131623940;
            public const int default_font_file_bold = 2131623941;
            public const int default_font_file_regular = 2131623942;
            public const int default_fonts_path = 2131623943;
            public const int default_notification_channel_id = 2131623944;
            public const int minus = 2131623945;
            public const int next = 2131623946;
            public const int plus = 2131623947;
            public const int previous = 2131623948;
            public const int proceed = 2131623949;
            public const int reactions = 2131623950;
            public const int search = 2131623951;
        }

        public partial class Style
        {
            public const int BaseTheme = 2131689472;
            public const int BaseTheme_Splash = 2131689473;
            public const int CYNELIXTheme_Transparent = 2131689474;
            public const int TransparentBackgroundProgressDialog = 2131689475;
        }

        public partial class Styleable
        {
            public static int[] CustomRow = new int[] { 2130837508, 2130837509 };
            public const int CustomRow_showOptionalWhenValue = 0;
            public const int CustomRow_valueFontSize = 1;
            public static int[] CustomTextView = new int[] { 2130837506, 2130837507 };
            public const int CustomTextView_isBold = 0;
            public const int CustomTextView_isSubtext = 1;
            public static int[] CustomRecyclerView = new int[] { 2130837504, 2130837505 };
            public const int CustomRecyclerView_default_divider = 0;
            public const int CustomRecyclerView_hide_divider = 1;
        }
    }
}
