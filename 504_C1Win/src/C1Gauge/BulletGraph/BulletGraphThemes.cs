using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using C1.Win.C1Gauge.Localization;
using SmartAssembly.Attributes;
using System.Reflection;
using C1.Win.C1Gauge.BulletGraph;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Gauge.BulletGraph
{
	/// <summary>
	/// Specifies attributes the appearance of the labels on a <see cref="C1BulletGraph"/> control.
	/// </summary>
	public class BulletGraphLabelStyles : BaseStyle
	{
		#region constructors

		/// <summary>
		/// The names listed here have to match the string keys used by the property accessors in
		/// this class.
		/// </summary>
		internal BulletGraphLabelStyles(BulletGraphThemeProvider provider) : base(provider, "BulletGraphLabelStyles", new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Caption", typeof(BulletGraphCaptionStyle)), 
				new StyledPropertyInfo("Scale", typeof(BulletGraphScaleLabelStyle)),
				new StyledPropertyInfo("Value", typeof(BulletGraphValueLabelStyle))
			})
		{
			Root = "C1Gauge\\BulletGraph\\Labels";
			// The child styles are created once and are never replaced from outside, because their
			// setters are private. Reset and Copy work on these same instances.
			Caption = new BulletGraphCaptionStyle(provider);
			Scale = new BulletGraphScaleLabelStyle(provider);
			Value = new BulletGraphValueLabelStyle(provider);
		}

		#endregion
		#region properties

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the caption element on the screen.
		/// </summary>
		[C1Description("BulletGraphLabelStyles.Caption", " Gets style containing display attributes that determine the general appearance of the caption element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphCaptionStyle Caption
		{
			get { return (BulletGraphCaptionStyle)GetProperty("Caption"); }
			private set { SetProperty("Caption", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCaption()
		{
			// A child style is saved only when one of its own values differs from the theme
			// default, so the designer output stays small.
			return !Caption.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetCaption()
		{
			// Reset restores the child's values in place, and the object reference does not
			// change.
			Caption.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the scale label element on the screen.
		/// </summary>
		[C1Description("BulletGraphLabelStyles.Scale", "Gets style containing display attributes that determine the general appearance of the scale label element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphScaleLabelStyle Scale
		{
			get { return (BulletGraphScaleLabelStyle)GetProperty("Scale"); }
			private set { SetProperty("Scale", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeScale()
		{
			return !Scale.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetScale()
		{
			Scale.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the value label element on the screen.
		/// </summary>
		[C1Description("BulletGraphLabelStyles.Value", "Gets style containing display attributes that determine the general appearance of the value label element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphValueLabelStyle Value
		{
			get { return (BulletGraphValueLabelStyle)GetProperty("Value"); }
			private set { SetProperty("Value", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeValue()
		{
			return !Value.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetValue()
		{
			Value.Reset();
		}

		#endregion

		/// <summary>
		/// Each level of the style tree returns the matching node of the provider's default theme.
		/// ShouldSerialize and Reset compare against it.
		/// </summary>
		protected override BaseStyle DefaultStyle
		{
			// This assumes ThemeProvider.DefaultTheme has already been built when the property is
			// read.
			get { return ThemeProvider.DefaultTheme.Labels; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			// Clone builds a fresh tree with the same provider and then copies the values over.
			// The clone therefore shares no child style objects with this instance.
			BulletGraphLabelStyles style = new BulletGraphLabelStyles(ThemeProvider);
			style.Copy(this);
			return style;
		}

		private BulletGraphLabelStyles DefaultLabelsStyles
		{
			get { return DefaultStyle as BulletGraphLabelStyles; }
		}
	}
	
	/// <summary>
	/// Represents the caption label style.
	/// </summary>
	public class BulletGraphCaptionStyle : BulletGraphLabelStyle
	{
		internal BulletGraphCaptionStyle(BulletGraphThemeProvider provider) : base(provider, "Caption") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Labels.Caption; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphCaptionStyle style = new BulletGraphCaptionStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}
	
	/// <summary>
	/// Represents the scale label style.
	/// </summary>
	public class BulletGraphScaleLabelStyle : BulletGraphLabelStyle
	{
		internal BulletGraphScaleLabelStyle(BulletGraphThemeProvider provider) : base(provider, "Scale") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Labels.Scale; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphScaleLabelStyle style = new BulletGraphScaleLabelStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents the value label style.
	/// </summary>
	public class BulletGraphValueLabelStyle : BulletGraphLabelStyle
	{
		internal BulletGraphValueLabelStyle(BulletGraphThemeProvider provider) : base(provider, "Value") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Labels.Value; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphValueLabelStyle style = new BulletGraphValueLabelStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents a base mark style.
	/// </summary>
	public abstract class BulletGraphMarkStyle : BaseStyle
	{
		#region constructors
		/// <summary>
		/// Every mark style reads its settings from a root path under Marks, followed by the name
		/// it was given, such as Target or Scale.
		/// </summary>
		internal BulletGraphMarkStyle(BulletGraphThemeProvider provider, string name) : base(provider, name, new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Color", typeof(System.Drawing.Color)),
				new StyledPropertyInfo("Thickness", typeof(double)),
				new StyledPropertyInfo("Width", typeof(double))
			})
		{
			// Root is built from Name, so it depends on the base constructor having stored the
			// name first.
			Root = "C1Gauge\\BulletGraph\\Marks\\" + Name;
			Color = Color.Black;
			Thickness = 1;
			Width = 6;
		}
		#endregion

		#region object model
		/// <summary>
		/// Gets or sets the color of the <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get { return (Color)GetProperty("Color"); }
			set { SetProperty("Color", value); }
		}
		/// <summary>
		/// Gets or sets the value indicating whether the <see cref="Color"/> property should be persisted.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			// When there is no default style, the value set in the constructor (black) acts as the
			// default. This must match the constructor, or the designer will save values it does
			// not need.
			return Color != (DefaultMarkStyle?.Color ?? Color.Black);
		}
		/// <summary>
		/// Resets the <see cref="Color"/> property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			Color = DefaultMarkStyle?.Color ?? Color.Black;
		}

		/// <summary>
		/// Gets or sets the thickness of the <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("Style.Thickness", "Gets or sets the thickness of the C1BulletGraph element.")]
		public double Thickness
		{
			get { return (double)GetProperty("Thickness"); }
			set { SetProperty("Thickness", value); }
		}
		protected bool ShouldSerializeThickness()
		{
			// The fallback of 1 has to stay equal to the Thickness the constructor assigns.
			return Thickness != (DefaultMarkStyle?.Thickness ?? 1);
		}
		protected void ResetThickness()
		{
			Thickness = DefaultMarkStyle?.Thickness ?? 1;
		}
		
		/// <summary>
		/// Gets or sets the width of the <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("Style.Width", "Gets or sets the width of the C1BulletGraph element.")]
		public double Width
		{
			get { return (double)GetProperty("Width"); }
			set { SetProperty("Width", value); }
		}
		protected bool ShouldSerializeWidth()
		{
			// The fallback of 6 has to stay equal to the Width the constructor assigns.
			return Width != (DefaultMarkStyle?.Width ?? 6);
		}
		protected void ResetWidth()
		{
			Width = DefaultMarkStyle?.Width ?? 6;
		}

		/// <summary>
		/// Targets that are neither a single mark nor a mark collection are ignored.
		/// </summary>
		internal void ApplyToStyle(object dst)
		{
			// Marks name size differently from this style: the style's Width becomes the mark
			// Length, and Thickness becomes the mark Width. For example, the defaults 6 and 1 give
			// Length 6 and Width 1.
			if (dst is C1GaugeSingleMark mark)
			{
				mark.Filling.Color = Color;
				mark.Length = Width;
				mark.Width = Thickness;
			}
			else if (dst is C1GaugeMarks marks)
			{
				marks.Filling.Color = Color;
				marks.Length = Width;
				marks.Width = Thickness;
			}
		}

		private BulletGraphMarkStyle DefaultMarkStyle => DefaultStyle as BulletGraphMarkStyle;
	#endregion

	}
	
	/// <summary>
	/// Specifies attributes the appearance of the marks on a <see cref="C1BulletGraph"/> control.
	/// </summary>
	public class BulletGraphMarkStyles : BaseStyle
	{
		#region constructors

		/// <summary>
		/// The property table must agree with the accessor keys Target, Scale and Value.
		/// </summary>
		internal BulletGraphMarkStyles(BulletGraphThemeProvider provider) : base(provider, "BulletGraphMarkStyles", new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Target", typeof(BulletGraphTargetMarkStyle)), 
				new StyledPropertyInfo("Scale", typeof(BulletGraphScaleMarkStyle)),
				new StyledPropertyInfo("Value", typeof(BulletGraphValueMarkStyle)),
			})
		{
			Root = "C1Gauge\\BulletGraph\\Marks";
			Target = new BulletGraphTargetMarkStyle(provider);
			Scale = new BulletGraphScaleMarkStyle(provider);
			Value = new BulletGraphValueMarkStyle(provider);
		}

		#endregion
		#region properties

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the target mark element on the screen.
		/// </summary>
		[C1Description("BulletGraphMarkStyles.Target", "Gets style containing display attributes that determine the general appearance of the target mark element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphTargetMarkStyle Target
		{
			get { return (BulletGraphTargetMarkStyle)GetProperty("Target"); }
			private set { SetProperty("Target", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeTarget()
		{
			return !Target.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetTarget()
		{
			Target.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the scale mark element on the screen.
		/// </summary>
		[C1Description("BulletGraphMarkStyles.Scale", "Gets style containing display attributes that determine the general appearance of the scale mark element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphScaleMarkStyle Scale
		{
			get { return (BulletGraphScaleMarkStyle)GetProperty("Scale"); }
			private set { SetProperty("Scale", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeScale()
		{
			return !Scale.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetScale()
		{
			Scale.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the value mark element on the screen.
		/// </summary>
		[C1Description("BulletGraphMarkStyles.Value", "Gets style containing display attributes that determine the general appearance of the value mark element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphValueMarkStyle Value
		{
			get { return (BulletGraphValueMarkStyle)GetProperty("Value"); }
			private set { SetProperty("Value", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeValue()
		{
			return !Value.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetValue()
		{
			Value.Reset();
		}

		#endregion

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Marks; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphMarkStyles style = new BulletGraphMarkStyles(ThemeProvider);
			style.Copy(this);
			return style;
		}

		private BulletGraphMarkStyles DefaultRangeStyles
		{
			get { return DefaultStyle as BulletGraphMarkStyles; }
		}
	}
	
	/// <summary>
	/// Represents the target mark style.
	/// </summary>
	public class BulletGraphTargetMarkStyle : BulletGraphMarkStyle
	{
		internal BulletGraphTargetMarkStyle(BulletGraphThemeProvider provider) : base(provider, "Target") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Marks.Target; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphTargetMarkStyle style = new BulletGraphTargetMarkStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}
	
	/// <summary>
	/// Represents the scale mark style.
	/// </summary>
	public class BulletGraphScaleMarkStyle : BulletGraphMarkStyle
	{
		internal BulletGraphScaleMarkStyle(BulletGraphThemeProvider provider) : base(provider, "Scale") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Marks.Scale; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphScaleMarkStyle style = new BulletGraphScaleMarkStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents the value mark style.
	/// </summary>
	public class BulletGraphValueMarkStyle : BulletGraphShapeStyle
	{
		internal BulletGraphValueMarkStyle(BulletGraphThemeProvider provider) : base(provider, "Value") 
		{
			// The value mark inherits shape styling, and the base constructor points its root at
			// Ranges. Reassigning it here makes theme lookups use the Marks path instead.
			Root = "C1Gauge\\BulletGraph\\Marks\\Value";
		}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Marks.Value; }
		}

		#region clone

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphValueMarkStyle style = new BulletGraphValueMarkStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
		#endregion
	}

	/// <summary>
	/// Specifies a style for the bullet graph.
	/// </summary>
	public class BulletGraphRangeStyles : BaseStyle
	{
		#region constructors
		/// <summary>
		/// This name string is passed to the base class as given, and the accessors key their
		/// properties by the entries in the array.
		/// </summary>
		internal BulletGraphRangeStyles(BulletGraphThemeProvider provider) : base(provider, "BulletGraphRnageStyles",
			new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Bar", typeof(BulletGraphBarRangeStyle)), 
				new StyledPropertyInfo("Good", typeof(BulletGraphGoodRangeStyle)),
				new StyledPropertyInfo("Bad", typeof(BulletGraphBadRangeStyle)),
				new StyledPropertyInfo("Value", typeof(BulletGraphValueRangeStyle))
			})
		{
			Root = "C1Gauge\\BulletGraph\\Ranges";
			Bar = new BulletGraphBarRangeStyle(provider);
			Good = new BulletGraphGoodRangeStyle(provider);
			Bad = new BulletGraphBadRangeStyle(provider);
			Value = new BulletGraphValueRangeStyle(provider);
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the bar element on the screen.
		/// </summary>
		[C1Description("BulletGraphRangeStyles.Bar", "Gets style containing display attributes that determine the general appearance of the bar element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphBarRangeStyle Bar
		{
			get { return (BulletGraphBarRangeStyle)GetProperty("Bar"); }
			private set { SetProperty("Bar", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeBar()
		{
			return !Bar.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetBar()
		{
			Bar.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the good range element on the screen.
		/// </summary>
		[C1Description("BulletGraphRangeStyles.Good", "Gets style containing display attributes that determine the general appearance of the good range element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphGoodRangeStyle Good
		{
			get { return (BulletGraphGoodRangeStyle)GetProperty("Good"); }
			private set { SetProperty("Good", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeGood()
		{
			return !Good.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetGood()
		{
			Good.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the bad range element on the screen.
		/// </summary>
		[C1Description("BulletGraphRangeStyles.Bad", "Gets style containing display attributes that determine the general appearance of the bad range element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphBadRangeStyle Bad
		{
			get { return (BulletGraphBadRangeStyle)GetProperty("Bad"); }
			private set { SetProperty("Bad", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeBad()
		{
			return !Bad.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetBad()
		{
			Bad.Reset();
		}

		/// <summary>
		/// Gets style containing display attributes 
		/// that determine the general appearance of the value range element on the screen.
		/// </summary>
		[C1Description("BulletGraphRangeStyles.Value", "Gets style containing display attributes that determine the general appearance of the value range element on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphValueRangeStyle Value
		{
			get { return (BulletGraphValueRangeStyle)GetProperty("Value"); }
			private set { SetProperty("Value", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeValue()
		{
			return !Value.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetValue()
		{
			Value.Reset();
		}

		#endregion

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Ranges; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphRangeStyles style = new BulletGraphRangeStyles(ThemeProvider);
			style.Copy(this);
			return style;
		}

		private BulletGraphRangeStyles DefaultRangeStyles
		{
			get { return DefaultStyle as BulletGraphRangeStyles; }
		}
	}

	/// <summary>
	/// Represents the bar range style.
	/// </summary>
	public class BulletGraphBarRangeStyle : BulletGraphShapeStyle
	{
		internal BulletGraphBarRangeStyle(BulletGraphThemeProvider provider) : base(provider, "Bar") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Ranges.Bar; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphBarRangeStyle style = new BulletGraphBarRangeStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents the good range style.
	/// </summary>
	public class BulletGraphGoodRangeStyle : BulletGraphShapeStyle
	{
		internal BulletGraphGoodRangeStyle(BulletGraphThemeProvider provider) : base(provider, "Good") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Ranges.Good; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphGoodRangeStyle style = new BulletGraphGoodRangeStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents the bad range style.
	/// </summary>
	public class BulletGraphBadRangeStyle : BulletGraphShapeStyle
	{
		internal BulletGraphBadRangeStyle(BulletGraphThemeProvider provider) : base(provider, "Bad") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Ranges.Bad; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphBadRangeStyle style = new BulletGraphBadRangeStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents the value range style.
	/// </summary>
	public class BulletGraphValueRangeStyle : BulletGraphShapeStyle
	{
		internal BulletGraphValueRangeStyle(BulletGraphThemeProvider provider) : base(provider, "Value") {}

		protected override BaseStyle DefaultStyle
		{
			get { return ThemeProvider.DefaultTheme.Ranges.Value; }
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			BulletGraphValueRangeStyle style = new BulletGraphValueRangeStyle(ThemeProvider);
			style.Copy(this);
			return style;
		}
	}

	/// <summary>
	/// Represents a base shape style.
	/// </summary>
	public abstract class BulletGraphShapeStyle : BaseStyle
	{
		#region constructors
		/// <summary>
		/// The property table passed here must list every name that GetProperty and SetProperty use
		/// below.
		/// </summary>
		internal BulletGraphShapeStyle(BulletGraphThemeProvider provider, string name) : base(provider, name,
			new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Border", typeof(BulletGraphBorder)), 
				new StyledPropertyInfo("Color", typeof(Color)),
				new StyledPropertyInfo("Width", typeof(double)) 
			})
		{
			// Every shape style gets a root under Ranges. Subclasses that live elsewhere overwrite
			// it after this constructor runs.
			Root = "C1Gauge\\BulletGraph\\Ranges\\" + Name;
			Color = Color.Black;
			Width = 40.0;
			// Each style gets its own border instance, so Copy can fill it in place without
			// touching the border of any other style.
			Border = new BulletGraphBorder();
		}
		#endregion

		#region object model
		/// <summary>
		/// Gets or sets the value that encapsulates properties of a pen used to draw borders of 
		/// <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("BulletGraphStyle.Border", "Gets or sets the value that encapsulates properties of a pen used to draw borders of C1BulletGraph element."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphBorder Border
		{
			get { return (BulletGraphBorder)GetProperty("Border"); }
			set { SetProperty("Border", value); }
		}
		protected bool ShouldSerializeBorder()
		{
			// This compares references when the border type does not override equality, so an
			// equal border held in a different object may still be persisted. With no default
			// style it compares against null, and an existing border is then always saved.
			return Border != DefaultShapeStyle?.Border;
		}
		protected void ResetBorder()
		{
			// The style gets its own border holding the default values, so it never shares a
			// border object with the default theme.
			Border = DefaultShapeStyle != null ? (BulletGraphBorder)DefaultShapeStyle.Border.Clone() : new BulletGraphBorder();
		}

		/// <summary>
		/// Gets or sets the color of the <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("Style.Color", "Gets or sets the color of the C1BulletGraph element.")]
		public Color Color
		{
			get { return (Color)GetProperty("Color"); }
			set { SetProperty("Color", value); }
		}
		/// <summary>
		/// Gets or sets the value indicating whether the <see cref="Color"/> property should be persisted.
		/// </summary>
		protected bool ShouldSerializeColor()
		{
			// The fallback colors and widths must match the constructor's values, black and 40.0.
			return Color != (DefaultShapeStyle?.Color ?? Color.Black);
		}
		/// <summary>
		/// Resets the <see cref="Color"/> property to its default value.
		/// </summary>
		protected void ResetColor()
		{
			Color = DefaultShapeStyle?.Color ?? Color.Black;
		}

		/// <summary>
		/// Gets or sets the width of the <see cref="C1BulletGraph"/> element.
		/// </summary>
		[C1Description("Style.Width", "Gets or sets the width of the C1BulletGraph element.")]
		public double Width
		{
			get { return (double)GetProperty("Width"); }
			set { SetProperty("Width", value); }
		}
		protected bool ShouldSerializeWidth()
		{
			// A Width of exactly 40.0 is not persisted when no default style exists.
			return Width != (DefaultShapeStyle?.Width ?? 40.0);
		}
		protected void ResetWidth()
		{
			Width = DefaultShapeStyle?.Width ?? 40.0;
		}

		/// <summary>
		/// Copies value from the specified <see cref="BaseStyle"/>.
		/// </summary>
		/// <param name="prototype">A <see cref="BaseStyle"/> from which to copy values.</param>
		public override void Copy(BaseStyle prototype)
		{
			// A prototype that is not a shape style is ignored, and every value stays unchanged.
			if (prototype is BulletGraphShapeStyle style)
			{
				// The border is copied into the existing instance instead of being replaced, so a
				// reference held by a designer or by the theme stays valid.
				Border.Copy(style.Border);
				Color = style.Color;
				Width = style.Width;
			}
		}

		internal override void LoadTheme(C1.Win.C1Themes.Shared.C1ThemeProxy tp)
		{
			// A null theme proxy turns this into a no-op rather than an error.
			if (tp != null)
			{
				BulletGraphShapeStyle defstyle = DefaultShapeStyle;
				if (defstyle != null)
				{
					// Theme values replace a property only while it still equals the default
					// style's value, so anything a user has already changed is left alone. When no
					// default style exists, nothing is read from the theme at all.
					if (Object.Equals(Color, defstyle.Color))
						Color = tp.GetColor(Root + "\\Color", Color);
					// Each border part is compared on its own, so a custom border thickness does
					// not stop the theme from supplying the border color.
					if (Object.Equals(Border.Color, defstyle.Border.Color))
						Border.Color = tp.GetColor(Root + "\\Border\\Color", Border.Color);
					if (Object.Equals(Border.Thickness, defstyle.Border.Thickness))
						Border.Thickness = tp.GetDouble(Root + "\\Border\\Thickness", Border.Thickness);
					if (Object.Equals(Border.LineStyle, defstyle.Border.LineStyle))
						Border.LineStyle = (C1GaugeBorderStyle)tp.GetEnum<C1GaugeBorderStyle>(Root + "\\Border\\LineStyle", Border.LineStyle);
					if (Object.Equals(Width, defstyle.Width))
						Width = tp.GetDouble(Root + "\\Width", Width);
				}
			}
		}

		/// <summary>
		/// Only ranges and single marks are styled here. Any other target is silently skipped.
		/// </summary>
		internal void ApplyToStyle(object dst)
		{
			if (dst is C1GaugeRange range)
			{
				range.Filling.Color = Color;
				range.Border.LineStyle = Border.LineStyle;
				range.Border.Thickness = Border.Thickness;
				range.Border.Color = Border.Color;
				range.Width = Width;
			}
			else if (dst is C1GaugeSingleMark mark)
			{
				mark.Filling.Color = Color;
				mark.Border.LineStyle = Border.LineStyle;
				mark.Border.Thickness = Border.Thickness;
				mark.Border.Color = Border.Color;
				// On a single mark both size properties take the one Width value, so the mark is
				// drawn square. For example, a Width of 40 gives Width 40 and Length 40.
				mark.Width = Width;
				mark.Length = Width;
			}
		}

		private BulletGraphShapeStyle DefaultShapeStyle => DefaultStyle as BulletGraphShapeStyle;
		#endregion
	}

	/// <summary>
	/// Specifies attributes for all the elements common for every C1BulletGraph component.
	/// </summary>
	public class BulletGraphTheme : BaseTheme
	{
		#region constructors
		
		/// <summary>
		/// A theme is the root of the tree. It owns one instance each of the common, range, mark
		/// and label styles.
		/// </summary>
		internal BulletGraphTheme(BulletGraphThemeProvider provider) : base(provider, "BulletGraphTheme",
			new StyledPropertyInfo[] 
			{
				new StyledPropertyInfo("Common", typeof(BulletGraphCommonStyle)),
				new StyledPropertyInfo("Ranges", typeof(BulletGraphRangeStyles)),
				new StyledPropertyInfo("Marks", typeof(BulletGraphMarkStyles)),
				new StyledPropertyInfo("Labels", typeof(BulletGraphLabelStyles))
			})
		{
			// The children are created in this order. The property table above lists them in the
			// same order.
			Common = new BulletGraphCommonStyle(provider);
			Ranges = new BulletGraphRangeStyles(provider);
			Marks = new BulletGraphMarkStyles(provider);
			Labels = new BulletGraphLabelStyles(provider);
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets BulletGraphCommonStyle object containing display attributes 
		/// that determine the general appearance of the control on the screen.
		/// </summary>
		[C1Description("BulletGraphTheme.Common", "Gets BulletGraphCommonStyle object containing display attributes that determine the general appearance of the control on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphCommonStyle Common
		{
			get { return (BulletGraphCommonStyle)GetProperty("Common"); }
			private set { SetProperty("Common", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeCommon()
		{
			return !Common.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetCommon()
		{
			Common.Reset();
		}

		/// <summary>
		/// Gets BulletGraphRangeStyles object containing display attributes 
		/// that determine the general appearance of the ranges on the screen.
		/// </summary>
		[C1Description("BulletGraphTheme.Ranges", "Gets BulletGraphRangeStyles object containing display attributes that determine the general appearance of the ranges on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphRangeStyles Ranges
		{
			get { return (BulletGraphRangeStyles)GetProperty("Ranges"); }
			private set { SetProperty("Ranges", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeRanges()
		{
			return !Ranges.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetRanges()
		{
			Ranges.Reset();
		}

		/// <summary>
		/// Gets BulletGraphMarkStyles object containing display attributes 
		/// that determine the general appearance of the marks on the screen.
		/// </summary>
		[C1Description("BulletGraphTheme.Marks", "Gets BulletGraphMarkStyles object containing display attributes that determine the general appearance of the marks on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphMarkStyles Marks
		{
			get { return (BulletGraphMarkStyles)GetProperty("Marks"); }
			private set { SetProperty("Marks", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeMarks()
		{
			return !Marks.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetMarks()
		{
			Marks.Reset();
		}

		/// <summary>
		/// Gets BulletGraphLabelStyles object containing display attributes 
		/// that determine the general appearance of the labels on the screen.
		/// </summary>
		[C1Description("BulletGraphTheme.Labels", "Gets BulletGraphLabelStyles object containing display attributes that determine the general appearance of the labels on the screen."), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BulletGraphLabelStyles Labels
		{
			get { return (BulletGraphLabelStyles)GetProperty("Labels"); }
			private set { SetProperty("Labels", value); }
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal bool ShouldSerializeLabels()
		{
			return !Labels.IsDefault;
		}
		[DoNotObfuscate(), Obfuscation(Exclude = true)]
		internal void ResetLabels()
		{
			Labels.Reset();
		}
		#endregion

		protected override BaseStyle DefaultStyle
		{
			// Here the default style is the whole default theme. For the provider's own default
			// theme, this means the object is compared with itself.
			get { return ThemeProvider.DefaultTheme; }
		}

		#region clone
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		public override BaseStyle Clone()
		{
			// A cloned theme keeps the same provider, so its defaults resolve to the same default
			// theme as the original.
			BulletGraphTheme theme = new BulletGraphTheme(ThemeProvider);
			theme.Copy(this);
			return theme;
		}
		#endregion
	}
}
