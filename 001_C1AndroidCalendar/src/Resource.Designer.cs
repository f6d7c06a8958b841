#pragma warning disable 1591

namespace C1.Android.Calendar {
	
	
	/// <summary>Class containing all the resources</summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public partial class Attribute {
			
			public static int c1_adjacentDayTextColor = 2130771978;
			
			public static int c1_backgroundColor = 2130771968;
			
			public static int c1_borderColor = 2130771974;
			
			public static int c1_calendarType = 2130771989;
			
			public static int c1_dayBorderColor = 2130771979;
			
			public static int c1_dayBorderWidth = 2130771980;
			
			public static int c1_dayOfWeekBackgroundColor = 2130771981;
			
			public static int c1_dayOfWeekFontFamily = 2130771986;
			
			public static int c1_dayOfWeekFormat = 2130771983;
			
			public static int c1_dayOfWeekTextColor = 2130771982;
			
			public static int c1_dayOfWeekTextSize = 2130771984;
			
			public static int c1_dayOfWeekTextStyle = 2130771985;
			
			public static int c1_dayOfWeekTypeface = 2130771987;
			
			public static int c1_disabledTextColor = 2130772008;
			
			public static int c1_firstDayOfWeek = 2130771990;
			
			public static int c1_fontFamily = 2130771972;
			
			public static int c1_headerBackgroundColor = 2130771992;
			
			public static int c1_headerFontFamily = 2130771996;
			
			public static int c1_headerMonthFormat = 2130771991;
			
			public static int c1_headerTextColor = 2130771993;
			
			public static int c1_headerTextSize = 2130771994;
			
			public static int c1_headerTextStyle = 2130771995;
			
			public static int c1_headerTypeface = 2130771997;
			
			public static int c1_isAnimated = 2130771998;
			
			public static int c1_maxSelectionCount = 2130771999;
			
			public static int c1_orientation = 2130772000;
			
			public static int c1_selectedIndex = 2130771977;
			
			public static int c1_selectionBackgroundColor = 2130771975;
			
			public static int c1_selectionTextColor = 2130771976;
			
			public static int c1_showHeader = 2130772001;
			
			public static int c1_showNavigationButtons = 2130772002;
			
			public static int c1_textColor = 2130771969;
			
			public static int c1_textSize = 2130771970;
			
			public static int c1_textStyle = 2130771971;
			
			public static int c1_todayBackgroundColor = 2130772003;
			
			public static int c1_todayFontFamily = 2130772006;
			
			public static int c1_todayTextColor = 2130772004;
			
			public static int c1_todayTextStyle = 2130772005;
			
			public static int c1_todayTypeface = 2130772007;
			
			public static int c1_typeface = 2130771973;
			
			public static int c1_viewMode = 2130771988;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Drawable {
			
			public static int clear_button = 2130837504;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public static int bold = 2130903040;
			
			public static int decade = 2130903046;
			
			public static int default_calendar = 2130903049;
			
			public static int friday = 2130903052;
			
			public static int gregorian = 2130903050;
			
			public static int horizontal = 2130903059;
			
			public static int italic = 2130903041;
			
			public static int japanese = 2130903051;
			
			public static int monday = 2130903053;
			
			public static int monospace = 2130903043;
			
			public static int month = 2130903047;
			
			public static int normal = 2130903042;
			
			public static int sans = 2130903044;
			
			public static int saturday = 2130903054;
			
			public static int serif = 2130903045;
			
			public static int sunday = 2130903055;
			
			public static int thursday = 2130903056;
			
			public static int tuesday = 2130903057;
			
			public static int vertical = 2130903060;
			
			public static int wednesday = 2130903058;
			
			public static int year = 2130903048;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] C1Calendar = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771978,
					2130771979,
					2130771980,
					2130771981,
					2130771982,
					2130771983,
					2130771984,
					2130771985,
					2130771986,
					2130771987,
					2130771988,
					2130771989,
					2130771990,
					2130771991,
					2130771992,
					2130771993,
					2130771994,
					2130771995,
					2130771996,
					2130771997,
					2130771998,
					2130771999,
					2130772000,
					2130772001,
					2130772002,
					2130772003,
					2130772004,
					2130772005,
					2130772006,
					2130772007,
					2130772008};

			// aapt resource value: 9
			public static int C1Calendar_c1_adjacentDayTextColor = 9;

			// aapt resource value: 0
			public static int C1Calendar_c1_backgroundColor = 0;

			// aapt resource value: 6
			public static int C1Calendar_c1_borderColor = 6;

			// aapt resource value: 20
			public static int C1Calendar_c1_calendarType = 20;

			// aapt resource value: 10
			public static int C1Calendar_c1_dayBorderColor = 10;

			// aapt resource value: 11
			public static int C1Calendar_c1_dayBorderWidth = 11;

			// aapt resource value: 12
			public static int C1Calendar_c1_dayOfWeekBackgroundColor = 12;

			// aapt resource value: 17
			public static int C1Calendar_c1_dayOfWeekFontFamily = 17;

			// aapt resource value: 14
			public static int C1Calendar_c1_dayOfWeekFormat = 14;

			// aapt resource value: 13
			public static int C1Calendar_c1_dayOfWeekTextColor = 13;

			// aapt resource value: 15
			public static int C1Calendar_c1_dayOfWeekTextSize = 15;

			// aapt resource value: 16
			public static int C1Calendar_c1_dayOfWeekTextStyle = 16;

			// aapt resource value: 18
			public static int C1Calendar_c1_dayOfWeekTypeface = 18;

			// aapt resource value: 39
			public static int C1Calendar_c1_disabledTextColor = 39;

			// aapt resource value: 21
			public static int C1Calendar_c1_firstDayOfWeek = 21;

			// aapt resource value: 4
			public static int C1Calendar_c1_fontFamily = 4;

			// aapt resource value: 23
			public static int C1Calendar_c1_headerBackgroundColor = 23;

			// aapt resource value: 27
			public static int C1Calendar_c1_headerFontFamily = 27;

			// aapt resource value: 22
			public static int C1Calendar_c1_headerMonthFormat = 22;

			// aapt resource value: 24
			public static int C1Calendar_c1_headerTextColor = 24;

			// aapt resource value: 25
			public static int C1Calendar_c1_headerTextSize = 25;

			// aapt resource value: 26
			public static int C1Calendar_c1_headerTextStyle = 26;

			// aapt resource value: 28
			public static int C1Calendar_c1_headerTypeface = 28;

			// aapt resource value: 29
			public static int C1Calendar_c1_isAnimated = 29;

			// aapt resource value: 30
			public static int C1Calendar_c1_maxSelectionCount = 30;

			// aapt resource value: 31
			public static int C1Calendar_c1_orientation = 31;

			// aapt resource value: 7
			public static int C1Calendar_c1_selectionBackgroundColor = 7;

			// aapt resource value: 8
			public static int C1Calendar_c1_selectionTextColor = 8;

			// aapt resource value: 32
			public static int C1Calendar_c1_showHeader = 32;

			// aapt resource value: 33
			public static int C1Calendar_c1_showNavigationButtons = 33;

			// aapt resource value: 1
			public static int C1Calendar_c1_textColor = 1;

			// aapt resource value: 2
			public static int C1Calendar_c1_textSize = 2;

			// aapt resource value: 3
			public static int C1Calendar_c1_textStyle = 3;

			// aapt resource value: 34
			public static int C1Calendar_c1_todayBackgroundColor = 34;

			// aapt resource value: 37
			public static int C1Calendar_c1_todayFontFamily = 37;

			// aapt resource value: 35
			public static int C1Calendar_c1_todayTextColor = 35;

			// aapt resource value: 36
			public static int C1Calendar_c1_todayTextStyle = 36;

			// aapt resource value: 38
			public static int C1Calendar_c1_todayTypeface = 38;

			// aapt resource value: 5
			public static int C1Calendar_c1_typeface = 5;

			// aapt resource value: 19
			public static int C1Calendar_c1_viewMode = 19;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
