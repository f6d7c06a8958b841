#pragma warning disable 1591

namespace C1.Android.Grid {
	
	
	/// <summary>
	///  Resource definition for the application.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public Resource() {
		}
		
		public class Attribute {
			
			public static int alpha = 2130771977;
			
			public static int c1_allowMerging = 2130772005;
			
			public static int c1_alternatingRowBackgroundColor = 2130772019;
			
			public static int c1_alternatingRowTextColor = 2130772020;
			
			public static int c1_autoGenerateColumns = 2130772014;
			
			public static int c1_autoSizeMode = 2130772006;
			
			public static int c1_backgroundColor = 2130771989;
			
			public static int c1_borderColor = 2130771995;
			
			public static int c1_cellPadding = 2130772017;
			
			public static int c1_columnHeaderBackgroundColor = 2130772033;
			
			public static int c1_columnHeaderGridLinesVisibility = 2130772002;
			
			public static int c1_columnHeaderSelectedBackgroundColor = 2130772032;
			
			public static int c1_columnHeaderTextColor = 2130772034;
			
			public static int c1_cursorBackgroundColor = 2130772021;
			
			public static int c1_cursorTextColor = 2130772022;
			
			public static int c1_defaultColumnHeaderRowHeight = 2130772011;
			
			public static int c1_defaultGroupRowHeight = 2130772010;
			
			public static int c1_defaultRowHeaderColumnWidth = 2130772012;
			
			public static int c1_defaultRowHeight = 2130772009;
			
			public static int c1_editorBackgroundColor = 2130772023;
			
			public static int c1_editorTextColor = 2130772024;
			
			public static int c1_fontFamily = 2130771993;
			
			public static int c1_frozenColumns = 2130772008;
			
			public static int c1_frozenLinesColor = 2130772031;
			
			public static int c1_frozenRows = 2130772007;
			
			public static int c1_gridLinesColor = 2130772029;
			
			public static int c1_gridLinesVisibility = 2130772001;
			
			public static int c1_gridSelectionMode = 2130771999;
			
			public static int c1_groupCollapsedIconTemplate = 2130772046;
			
			public static int c1_groupExpandedIconTemplate = 2130772045;
			
			public static int c1_groupRowBackgroundColor = 2130772041;
			
			public static int c1_groupRowTextColor = 2130772042;
			
			public static int c1_headerGridLinesColor = 2130772030;
			
			public static int c1_headersVisibility = 2130772000;
			
			public static int c1_isReadOnly = 2130772013;
			
			public static int c1_newRowBackgroundColor = 2130772039;
			
			public static int c1_newRowPlaceholder = 2130772037;
			
			public static int c1_newRowPosition = 2130772038;
			
			public static int c1_newRowTextColor = 2130772040;
			
			public static int c1_rowBackgroundColor = 2130772018;
			
			public static int c1_rowHeaderBackgroundColor = 2130772026;
			
			public static int c1_rowHeaderGridLinesVisibility = 2130772003;
			
			public static int c1_rowHeaderSelectedBackgroundColor = 2130772028;
			
			public static int c1_rowHeaderTextColor = 2130772027;
			
			public static int c1_selectedIndex = 2130771998;
			
			public static int c1_selectionAdornerBorderColor = 2130772036;
			
			public static int c1_selectionAdornerColor = 2130772035;
			
			public static int c1_selectionBackgroundColor = 2130771996;
			
			public static int c1_selectionTextColor = 2130771997;
			
			public static int c1_showMarquee = 2130772016;
			
			public static int c1_showOutlineBar = 2130772015;
			
			public static int c1_sortAscendingIconTemplate = 2130772044;
			
			public static int c1_sortIconPosition = 2130772043;
			
			public static int c1_textColor = 2130771990;
			
			public static int c1_textSize = 2130771991;
			
			public static int c1_textStyle = 2130771992;
			
			public static int c1_topLeftCellBackgroundColor = 2130772025;
			
			public static int c1_topLeftHeaderGridLinesVisibility = 2130772004;
			
			public static int c1_typeface = 2130771994;
			
			public static int coordinatorLayoutStyle = 2130771968;
			
			public static int font = 2130771985;
			
			public static int fontProviderAuthority = 2130771978;
			
			public static int fontProviderCerts = 2130771981;
			
			public static int fontProviderFetchStrategy = 2130771982;
			
			public static int fontProviderFetchTimeout = 2130771983;
			
			public static int fontProviderPackage = 2130771979;
			
			public static int fontProviderQuery = 2130771980;
			
			public static int fontStyle = 2130771984;
			
			public static int fontVariationSettings = 2130771987;
			
			public static int fontWeight = 2130771986;
			
			public static int keylines = 2130771969;
			
			public static int layout_anchor = 2130771972;
			
			public static int layout_anchorGravity = 2130771974;
			
			public static int layout_behavior = 2130771971;
			
			public static int layout_dodgeInsetEdges = 2130771976;
			
			public static int layout_insetEdge = 2130771975;
			
			public static int layout_keyline = 2130771973;
			
			public static int statusBarBackground = 2130771970;
			
			public static int ttcIndex = 2130771988;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			public static int notification_action_color_filter = 2131034115;
			
			public static int notification_icon_bg_color = 2131034116;
			
			public static int notification_material_background_media_default_color = 2131034112;
			
			public static int primary_text_default_material_dark = 2131034113;
			
			public static int ripple_material_light = 2131034117;
			
			public static int secondary_text_default_material_dark = 2131034114;
			
			public static int secondary_text_default_material_light = 2131034118;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			public static int compat_button_inset_horizontal_material = 2131099656;
			
			public static int compat_button_inset_vertical_material = 2131099657;
			
			public static int compat_button_padding_horizontal_material = 2131099658;
			
			public static int compat_button_padding_vertical_material = 2131099659;
			
			public static int compat_control_corner_material = 2131099660;
			
			public static int compat_notification_large_icon_max_height = 2131099661;
			
			public static int compat_notification_large_icon_max_width = 2131099662;
			
			public static int notification_action_icon_size = 2131099663;
			
			public static int notification_action_text_size = 2131099664;
			
			public static int notification_big_circle_margin = 2131099665;
			
			public static int notification_content_margin_start = 2131099653;
			
			public static int notification_large_icon_height = 2131099666;
			
			public static int notification_large_icon_width = 2131099667;
			
			public static int notification_main_column_padding_top = 2131099654;
			
			public static int notification_media_narrow_margin = 2131099655;
			
			public static int notification_right_icon_size = 2131099668;
			
			public static int notification_right_side_padding_top = 2131099652;
			
			public static int notification_small_icon_background_padding = 2131099669;
			
			public static int notification_small_icon_size_as_large = 2131099670;
			
			public static int notification_subtext_size = 2131099671;
			
			public static int notification_top_pad = 2131099672;
			
			public static int notification_top_pad_large_text = 2131099673;
			
			public static int subtitle_corner_radius = 2131099648;
			
			public static int subtitle_outline_width = 2131099649;
			
			public static int subtitle_shadow_offset = 2131099650;
			
			public static int subtitle_shadow_radius = 2131099651;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			public static int clear_button = 2130837504;
			
			public static int notification_action_background = 2130837505;
			
			public static int notification_bg = 2130837506;
			
			public static int notification_bg_low = 2130837507;
			
			public static int notification_bg_low_normal = 2130837508;
			
			public static int notification_bg_low_pressed = 2130837509;
			
			public static int notification_bg_normal = 2130837510;
			
			public static int notification_bg_normal_pressed = 2130837511;
			
			public static int notification_icon_background = 2130837512;
			
			public static int notification_template_icon_bg = 2130837515;
			
			public static int notification_template_icon_low_bg = 2130837516;
			
			public static int notification_tile_bg = 2130837513;
			
			public static int notify_panel_notification_icon_bg = 2130837514;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			public static int action0 = 2131296309;
			
			public static int action_container = 2131296306;
			
			public static int action_divider = 2131296313;
			
			public static int action_image = 2131296307;
			
			public static int action_text = 2131296308;
			
			public static int actions = 2131296323;
			
			public static int all = 2131296279;
			
			public static int allHeaders = 2131296296;
			
			public static int arrow = 2131296303;
			
			public static int @async = 2131296280;
			
			public static int blocking = 2131296281;
			
			public static int bold = 2131296285;
			
			public static int both = 2131296300;
			
			public static int bottom = 2131296264;
			
			public static int cancel_action = 2131296310;
			
			public static int cell = 2131296289;
			
			public static int cellRange = 2131296290;
			
			public static int cells = 2131296297;
			
			public static int center = 2131296265;
			
			public static int center_horizontal = 2131296266;
			
			public static int center_vertical = 2131296267;
			
			public static int chevron = 2131296304;
			
			public static int chronometer = 2131296318;
			
			public static int clip_horizontal = 2131296268;
			
			public static int clip_vertical = 2131296269;
			
			public static int column = 2131296293;
			
			public static int columnHeaders = 2131296298;
			
			public static int end = 2131296270;
			
			public static int end_padder = 2131296325;
			
			public static int fill = 2131296271;
			
			public static int fill_horizontal = 2131296272;
			
			public static int fill_vertical = 2131296273;
			
			public static int forever = 2131296282;
			
			public static int headers = 2131296301;
			
			public static int horizontal = 2131296294;
			
			public static int icon = 2131296320;
			
			public static int icon_group = 2131296324;
			
			public static int info = 2131296319;
			
			public static int inline = 2131296302;
			
			public static int italic = 2131296283;
			
			public static int left = 2131296274;
			
			public static int line1 = 2131296256;
			
			public static int line3 = 2131296257;
			
			public static int media_actions = 2131296312;
			
			public static int monospace = 2131296286;
			
			public static int none = 2131296278;
			
			public static int normal = 2131296284;
			
			public static int notification_background = 2131296322;
			
			public static int notification_main_column = 2131296315;
			
			public static int notification_main_column_container = 2131296314;
			
			public static int right = 2131296275;
			
			public static int right_icon = 2131296321;
			
			public static int right_side = 2131296316;
			
			public static int row = 2131296291;
			
			public static int rowHeaders = 2131296299;
			
			public static int rowRange = 2131296292;
			
			public static int sans = 2131296287;
			
			public static int serif = 2131296288;
			
			public static int start = 2131296276;
			
			public static int status_bar_latest_event_content = 2131296311;
			
			public static int tag_transition_group = 2131296258;
			
			public static int tag_unhandled_key_event_manager = 2131296259;
			
			public static int tag_unhandled_key_listeners = 2131296260;
			
			public static int text = 2131296261;
			
			public static int text2 = 2131296262;
			
			public static int time = 2131296317;
			
			public static int title = 2131296263;
			
			public static int top = 2131296277;
			
			public static int triangle = 2131296305;
			
			public static int vertical = 2131296295;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			public static int cancel_button_image_alpha = 2131165184;
			
			public static int status_bar_notification_info_maxnum = 2131165185;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			public static int notification_action = 2130903040;
			
			public static int notification_action_tombstone = 2130903041;
			
			public static int notification_media_action = 2130903042;
			
			public static int notification_media_cancel_action = 2130903043;
			
			public static int notification_template_big_media = 2130903044;
			
			public static int notification_template_big_media_custom = 2130903045;
			
			public static int notification_template_big_media_narrow = 2130903046;
			
			public static int notification_template_big_media_narrow_custom = 2130903047;
			
			public static int notification_template_custom_big = 2130903048;
			
			public static int notification_template_icon_group = 2130903049;
			
			public static int notification_template_lines_media = 2130903050;
			
			public static int notification_template_media = 2130903051;
			
			public static int notification_template_media_custom = 2130903052;
			
			public static int notification_template_part_chronometer = 2130903053;
			
			public static int notification_template_part_time = 2130903054;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class String {
			
			public static int status_bar_notification_info_overflow = 2131230720;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			public static int FlexGridClassicStyle = 2130968589;
			
			public static int TextAppearance_Compat_Notification = 2130968582;
			
			public static int TextAppearance_Compat_Notification_Info = 2130968583;
			
			public static int TextAppearance_Compat_Notification_Info_Media = 2130968576;
			
			public static int TextAppearance_Compat_Notification_Line2 = 2130968588;
			
			public static int TextAppearance_Compat_Notification_Line2_Media = 2130968580;
			
			public static int TextAppearance_Compat_Notification_Media = 2130968577;
			
			public static int TextAppearance_Compat_Notification_Time = 2130968584;
			
			public static int TextAppearance_Compat_Notification_Time_Media = 2130968578;
			
			public static int TextAppearance_Compat_Notification_Title = 2130968585;
			
			public static int TextAppearance_Compat_Notification_Title_Media = 2130968579;
			
			public static int Widget_Compat_NotificationActionContainer = 2130968586;
			
			public static int Widget_Compat_NotificationActionText = 2130968587;
			
			public static int Widget_Support_CoordinatorLayout = 2130968581;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] ColorStateListItem = new int[] {
					16843173,
					16843551,
					2130771977};
			
			public static int ColorStateListItem_alpha = 2;
			
			public static int ColorStateListItem_android_alpha = 1;
			
			public static int ColorStateListItem_android_color = 0;
			
			public static int[] CoordinatorLayout = new int[] {
					2130771969,
					2130771970};
			
			public static int CoordinatorLayout_keylines = 0;
			
			public static int CoordinatorLayout_statusBarBackground = 1;
			
			public static int[] CoordinatorLayout_Layout = new int[] {
					16842931,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976};
			
			public static int CoordinatorLayout_Layout_android_layout_gravity = 0;
			
			public static int CoordinatorLayout_Layout_layout_anchor = 2;
			
			public static int CoordinatorLayout_Layout_layout_anchorGravity = 4;
			
			public static int CoordinatorLayout_Layout_layout_behavior = 1;
			
			public static int CoordinatorLayout_Layout_layout_dodgeInsetEdges = 6;
			
			public static int CoordinatorLayout_Layout_layout_insetEdge = 5;
			
			public static int CoordinatorLayout_Layout_layout_keyline = 3;
			
			public static int[] FlexGrid = new int[] {
					2130771989,
					2130771990,
					2130771991,
					2130771992,
					2130771993,
					2130771994,
					2130771995,
					2130771996,
					2130771997,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003,
					2130772004,
					2130772005,
					2130772006,
					2130772007,
					2130772008,
					2130772009,
					2130772010,
					2130772011,
					2130772012,
					2130772013,
					2130772014,
					2130772015,
					2130772016,
					2130772017,
					2130772018,
					2130772019,
					2130772020,
					2130772021,
					2130772022,
					2130772023,
					2130772024,
					2130772025,
					2130772026,
					2130772027,
					2130772028,
					2130772029,
					2130772030,
					2130772031,
					2130772032,
					2130772033,
					2130772034,
					2130772035,
					2130772036,
					2130772037,
					2130772038,
					2130772039,
					2130772040,
					2130772041,
					2130772042,
					2130772043,
					2130772044,
					2130772045,
					2130772046};
			
			public static int FlexGrid_c1_allowMerging = 15;
			
			public static int FlexGrid_c1_alternatingRowBackgroundColor = 29;
			
			public static int FlexGrid_c1_alternatingRowTextColor = 30;
			
			public static int FlexGrid_c1_autoGenerateColumns = 24;
			
			public static int FlexGrid_c1_autoSizeMode = 16;
			
			public static int FlexGrid_c1_backgroundColor = 0;
			
			public static int FlexGrid_c1_borderColor = 6;
			
			public static int FlexGrid_c1_cellPadding = 27;
			
			public static int FlexGrid_c1_columnHeaderBackgroundColor = 43;
			
			public static int FlexGrid_c1_columnHeaderGridLinesVisibility = 12;
			
			public static int FlexGrid_c1_columnHeaderSelectedBackgroundColor = 42;
			
			public static int FlexGrid_c1_columnHeaderTextColor = 44;
			
			public static int FlexGrid_c1_cursorBackgroundColor = 31;
			
			public static int FlexGrid_c1_cursorTextColor = 32;
			
			public static int FlexGrid_c1_defaultColumnHeaderRowHeight = 21;
			
			public static int FlexGrid_c1_defaultGroupRowHeight = 20;
			
			public static int FlexGrid_c1_defaultRowHeaderColumnWidth = 22;
			
			public static int FlexGrid_c1_defaultRowHeight = 19;
			
			public static int FlexGrid_c1_editorBackgroundColor = 33;
			
			public static int FlexGrid_c1_editorTextColor = 34;
			
			public static int FlexGrid_c1_fontFamily = 4;
			
			public static int FlexGrid_c1_frozenColumns = 18;
			
			public static int FlexGrid_c1_frozenLinesColor = 41;
			
			public static int FlexGrid_c1_frozenRows = 17;
			
			public static int FlexGrid_c1_gridLinesColor = 39;
			
			public static int FlexGrid_c1_gridLinesVisibility = 11;
			
			public static int FlexGrid_c1_gridSelectionMode = 9;
			
			public static int FlexGrid_c1_groupCollapsedIconTemplate = 56;
			
			public static int FlexGrid_c1_groupExpandedIconTemplate = 55;
			
			public static int FlexGrid_c1_groupRowBackgroundColor = 51;
			
			public static int FlexGrid_c1_groupRowTextColor = 52;
			
			public static int FlexGrid_c1_headerGridLinesColor = 40;
			
			public static int FlexGrid_c1_headersVisibility = 10;
			
			public static int FlexGrid_c1_isReadOnly = 23;
			
			public static int FlexGrid_c1_newRowBackgroundColor = 49;
			
			public static int FlexGrid_c1_newRowPlaceholder = 47;
			
			public static int FlexGrid_c1_newRowPosition = 48;
			
			public static int FlexGrid_c1_newRowTextColor = 50;
			
			public static int FlexGrid_c1_rowBackgroundColor = 28;
			
			public static int FlexGrid_c1_rowHeaderBackgroundColor = 36;
			
			public static int FlexGrid_c1_rowHeaderGridLinesVisibility = 13;
			
			public static int FlexGrid_c1_rowHeaderSelectedBackgroundColor = 38;
			
			public static int FlexGrid_c1_rowHeaderTextColor = 37;
			
			public static int FlexGrid_c1_selectionAdornerBorderColor = 46;
			
			public static int FlexGrid_c1_selectionAdornerColor = 45;
			
			public static int FlexGrid_c1_selectionBackgroundColor = 7;
			
			public static int FlexGrid_c1_selectionTextColor = 8;
			
			public static int FlexGrid_c1_showMarquee = 26;
			
			public static int FlexGrid_c1_showOutlineBar = 25;
			
			public static int FlexGrid_c1_sortAscendingIconTemplate = 54;
			
			public static int FlexGrid_c1_sortIconPosition = 53;
			
			public static int FlexGrid_c1_textColor = 1;
			
			public static int FlexGrid_c1_textSize = 2;
			
			public static int FlexGrid_c1_textStyle = 3;
			
			public static int FlexGrid_c1_topLeftCellBackgroundColor = 35;
			
			public static int FlexGrid_c1_topLeftHeaderGridLinesVisibility = 14;
			
			public static int FlexGrid_c1_typeface = 5;
			
			public static int[] FontFamily = new int[] {
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982,
					2130771983};
			
			public static int FontFamily_fontProviderAuthority = 0;
			
			public static int FontFamily_fontProviderCerts = 3;
			
			public static int FontFamily_fontProviderFetchStrategy = 4;
			
			public static int FontFamily_fontProviderFetchTimeout = 5;
			
			public static int FontFamily_fontProviderPackage = 1;
			
			public static int FontFamily_fontProviderQuery = 2;
			
			public static int[] FontFamilyFont = new int[] {
					16844082,
					16844083,
					16844095,
					16844143,
					16844144,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988};
			
			public static int FontFamilyFont_android_font = 0;
			
			public static int FontFamilyFont_android_fontStyle = 2;
			
			public static int FontFamilyFont_android_fontVariationSettings = 4;
			
			public static int FontFamilyFont_android_fontWeight = 1;
			
			public static int FontFamilyFont_android_ttcIndex = 3;
			
			public static int FontFamilyFont_font = 6;
			
			public static int FontFamilyFont_fontStyle = 5;
			
			public static int FontFamilyFont_fontVariationSettings = 8;
			
			public static int FontFamilyFont_fontWeight = 7;
			
			public static int FontFamilyFont_ttcIndex = 9;
			
			public static int[] GradientColor = new int[] {
					16843165,
					16843166,
					16843169,
					16843170,
					16843171,
					16843172,
					16843265,
					16843275,
					16844048,
					16844049,
					16844050,
					16844051};
			
			public static int GradientColor_android_centerColor = 7;
			
			public static int GradientColor_android_centerX = 3;
			
			public static int GradientColor_android_centerY = 4;
			
			public static int GradientColor_android_endColor = 1;
			
			public static int GradientColor_android_endX = 10;
			
			public static int GradientColor_android_endY = 11;
			
			public static int GradientColor_android_gradientRadius = 5;
			
			public static int GradientColor_android_startColor = 0;
			
			public static int GradientColor_android_startX = 8;
			
			public static int GradientColor_android_startY = 9;
			
			public static int GradientColor_android_tileMode = 6;
			
			public static int GradientColor_android_type = 2;
			
			public static int[] GradientColorItem = new int[] {
					16843173,
					16844052};
			
			public static int GradientColorItem_android_color = 0;
			
			public static int GradientColorItem_android_offset = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
