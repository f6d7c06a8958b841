// The position, layout and sliding options that the menu extender names: stand in no part; written here from
// their caller (C1MenuExtender: its Position, Orientation, Direction and SlidingAnimation options and the defaults its
// ShouldSerialize methods compare against). A position is written as jQuery UI's position options
// ({"my":"left top","at":"left bottom","collision":"flip fit","offset":"0 0"}).
using System.ComponentModel;

namespace C1.Web.Wijmo.Extenders
{
	public enum Orientation
	{
		Horizontal,
		Vertical
	}

	public enum Direction
	{
		Ltr,
		Rtl
	}

	public enum PositionHorizontal
	{
		Left,
		Center,
		Right
	}

	public enum PositionVertical
	{
		Top,
		Center,
		Bottom
	}

	public enum CollisionHorizontal
	{
		Flip,
		Fit,
		None
	}

	public enum CollisionVertical
	{
		Flip,
		Fit,
		None
	}

	/// <summary>A point of an element: its horizontal and vertical alignment ("left top").</summary>
	public class PositionAlign : ICustomOptionType
	{
		public PositionHorizontal Left { get; set; }

		public PositionVertical Top { get; set; }

		string ICustomOptionType.SerializeValue()
		{
			return (Left + " " + Top).ToLowerInvariant();
		}

		bool ICustomOptionType.IncludeQuotes
		{
			get { return true; }
		}
	}

	/// <summary>What is done when the element would leave the window ("flip fit").</summary>
	public class CollisionSettings : ICustomOptionType
	{
		public CollisionSettings()
		{
			Left = CollisionHorizontal.Flip;
			Top = CollisionVertical.Fit;
		}

		public CollisionHorizontal Left { get; set; }

		public CollisionVertical Top { get; set; }

		string ICustomOptionType.SerializeValue()
		{
			return (Left + " " + Top).ToLowerInvariant();
		}

		bool ICustomOptionType.IncludeQuotes
		{
			get { return true; }
		}
	}

	/// <summary>The offset in pixels ("0 0").</summary>
	public class PositionOffset : ICustomOptionType
	{
		public int Left { get; set; }

		public int Top { get; set; }

		string ICustomOptionType.SerializeValue()
		{
			return Left + " " + Top;
		}

		bool ICustomOptionType.IncludeQuotes
		{
			get { return true; }
		}
	}

	/// <summary>Where a popup stands against its element (the menu's submenus).</summary>
	public class PositionSettings : Settings
	{
		private PositionAlign _my = new PositionAlign();
		private PositionAlign _at = new PositionAlign();
		private CollisionSettings _collision = new CollisionSettings();
		private PositionOffset _offset = new PositionOffset();

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PositionAlign My
		{
			get { return _my; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PositionAlign At
		{
			get { return _at; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CollisionSettings Collision
		{
			get { return _collision; }
		}

		[WidgetOption]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PositionOffset Offset
		{
			get { return _offset; }
		}
	}

	/// <summary>The animation of the sliding menu: on or off, its duration and easing.</summary>
	public class SlideAnimation : Settings
	{
		[WidgetOption]
		[DefaultValue(false)]
		public bool Disabled
		{
			get { return GetPropertyValue("Disabled", false); }
			set { SetPropertyValue("Disabled", value); }
		}

		[WidgetOption]
		[DefaultValue(400)]
		public int Duration
		{
			get { return GetPropertyValue("Duration", 400); }
			set { SetPropertyValue("Duration", value); }
		}

		[WidgetOption]
		[DefaultValue(Easing.Swing)]
		public Easing Easing
		{
			get { return GetPropertyValue("Easing", Easing.Swing); }
			set { SetPropertyValue("Easing", value); }
		}
	}
}

namespace C1.Web.Wijmo.Extenders.Menu
{
	/// <summary>How submenus open: as flyouts, or sliding in place of their parent.</summary>
	public enum MenuMode
	{
		Flyout,
		Sliding
	}

	/// <summary>The event on the trigger element that opens the menu.</summary>
	public enum TriggerEvent
	{
		Click,
		MouseEnter,
		DblClick,
		RightClick
	}

	/// <summary>The event that opens a submenu; Default follows the menu's mode.</summary>
	public enum SubmenuTriggerEvent
	{
		Default,
		Click,
		MouseEnter,
		DblClick,
		RightClick
	}
}
