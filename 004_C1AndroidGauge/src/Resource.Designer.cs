#pragma warning disable 1591

namespace C1.Android.Gauge
{
	/// <summary>
	///  Auto-generated class holding references to resources in the assembly.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource()
		{
		}

		public class Attribute
		{
			
			// aapt resource value: 0x7f01000b
			public static int c1_autoScale = 2130771979;
			
			// aapt resource value: 0x7f010000
			public static int c1_backgroundColor = 2130771968;
			
			// aapt resource value: 0x7f01000f
			public static int c1_bad = 2130771983;
			
			// aapt resource value: 0x7f010012
			public static int c1_badRange = 2130771986;
			
			// aapt resource value: 0x7f010006
			public static int c1_borderColor = 2130771974;
			
			// aapt resource value: 0x7f010004
			public static int c1_fontFamily = 2130771972;
			
			// aapt resource value: 0x7f01000e
			public static int c1_good = 2130771982;
			
			// aapt resource value: 0x7f010011
			public static int c1_goodRange = 2130771985;
			
			// aapt resource value: 0x7f01000a
			public static int c1_linearGaugeDirection = 2130771978;
			
			// aapt resource value: 0x7f010009
			public static int c1_selectedIndex = 2130771977;
			
			// aapt resource value: 0x7f010007
			public static int c1_selectionBackgroundColor = 2130771975;
			
			// aapt resource value: 0x7f010008
			public static int c1_selectionTextColor = 2130771976;
			
			// aapt resource value: 0x7f01000c
			public static int c1_startAngle = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public static int c1_sweepAngle = 2130771981;
			
			// aapt resource value: 0x7f010010
			public static int c1_target = 2130771984;
			
			// aapt resource value: 0x7f010013
			public static int c1_targetColor = 2130771987;
			
			// aapt resource value: 0x7f010001
			public static int c1_textColor = 2130771969;
			
			// aapt resource value: 0x7f010002
			public static int c1_textSize = 2130771970;
			
			// aapt resource value: 0x7f010003
			public static int c1_textStyle = 2130771971;
			
			// aapt resource value: 0x7f010005
			public static int c1_typeface = 2130771973;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f020000
			public static int clear_button = 2130837504;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			
			// aapt resource value: 0x7f030006
			public static int Down = 2130903046;
			
			// aapt resource value: 0x7f030007
			public static int Left = 2130903047;
			
			// aapt resource value: 0x7f030008
			public static int Right = 2130903048;
			
			// aapt resource value: 0x7f030009
			public static int Up = 2130903049;
			
			// aapt resource value: 0x7f030000
			public static int bold = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int italic = 2130903041;
			
			// aapt resource value: 0x7f030003
			public static int monospace = 2130903043;
			
			// aapt resource value: 0x7f030002
			public static int normal = 2130903042;
			
			// aapt resource value: 0x7f030004
			public static int sans = 2130903044;
			
			// aapt resource value: 0x7f030005
			public static int serif = 2130903045;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Styleable
		{
			
			// aapt resource value: { 0x7f01000e, 0x7f01000f, 0x7f010010, 0x7f010011, 0x7f010012, 0x7f010013 }
			public static int[] C1BulletGraph = new int[] {
				2130771982,
				2130771983,
				2130771984,
				2130771985,
				2130771986,
				2130771987};
			
			// aapt resource value: 1
			public static int C1BulletGraph_c1_bad = 1;
			
			// aapt resource value: 4
			public static int C1BulletGraph_c1_badRange = 4;
			
			// aapt resource value: 0
			public static int C1BulletGraph_c1_good = 0;
			
			// aapt resource value: 3
			public static int C1BulletGraph_c1_goodRange = 3;
			
			// aapt resource value: 2
			public static int C1BulletGraph_c1_target = 2;
			
			// aapt resource value: 5
			public static int C1BulletGraph_c1_targetColor = 5;
			
			// aapt resource value: { 0x7f01000a }
			public static int[] C1LinearGauge = new int[] {
				2130771978};
			
			// aapt resource value: 0
			public static int C1LinearGauge_c1_linearGaugeDirection = 0;
			
			// aapt resource value: { 0x7f01000b, 0x7f01000c, 0x7f01000d }
			public static int[] C1RadialGauge = new int[] {
				2130771979,
				2130771980,
				2130771981};
			
			// aapt resource value: 0
			public static int C1RadialGauge_c1_autoScale = 0;
			
			// aapt resource value: 1
			public static int C1RadialGauge_c1_startAngle = 1;
			
			// aapt resource value: 2
			public static int C1RadialGauge_c1_sweepAngle = 2;
			
			static Styleable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable()
			{
			}
		}
	}
}
#pragma warning restore 1591
