using System;
using System.ComponentModel;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Window
{
	/// <summary>
	/// Use the C1Window.ResizeBehaviorSettings tag to configure resize behavior and settings. 
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ResizeBehaviorSettings : C1BaseStateManager
	{
		/// <summary>
		/// Owning window; it is held here but not read by any property below.
		/// </summary>
		internal C1Window _owner;

		internal ResizeBehaviorSettings(C1Window window)
		{
			_owner = window;
			// View state tracking starts at construction, so later assignments are saved across
			// postbacks.
			TrackViewState();
		}

		#region ** Properties
		/// <summary>
		/// Define how long (in milliseconds) the animation of the sliding will run.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.AnimationDuration")]
		[DefaultValue(0)]
		[Json(true, true, 0)]
		[NotifyParentProperty(true)]
		public int AnimationDuration
		{
			get
			{
				object o = ViewState["AnimationDuration"];
				if (o == null)
				{
					// The window default is zero, so no animation plays unless one is set; the
					// splitter defaults to 100.
					return 0;
				}
				return (int)ViewState["AnimationDuration"];
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("AnimationDuration");
				}
				ViewState["AnimationDuration"] = value;
			}
		}

		/// <summary>
		/// The easing that is applied to the animation.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.Easing")]
		[DefaultValue(Easing.EaseOutBounce)]
		[Json(true, true, Easing.EaseOutBounce)]
		[NotifyParentProperty(true)]
		public Easing Easing
		{
			get
			{
				object o = ViewState["Easing"];
				if (o == null)
				{
					return Easing.EaseOutBounce;
				}
				return (Easing)ViewState["Easing"];
			}
			set
			{
				ViewState["Easing"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the movement span of incremental resizing.
		/// </summary>
		[DefaultValue(1)]
		[C1Description("ResizeBehaviorSettings.Increment")]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int Increment
		{
			get
			{
				// The ?? operator boxes the fallback, so an unset entry reads back as 1 through
				// the same cast.
				object o = ViewState["Increment"] ?? 1;
				return (int)o;
			}
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("Increment");
				}
				ViewState["Increment"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether an outline of the element is sized.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.Ghost")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		public bool Ghost
		{
			get
			{
				object o = ViewState["Ghost"] ?? false;
				return (bool)o;
			}
			set
			{
				ViewState["Ghost"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the maximum height of the element in resize.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.MaxHeight")]
		[DefaultValue(10000)]
		[Json(true, true, 10000)]
		[NotifyParentProperty(true)]
		public int MaxHeight
		{
			get
			{
				object o = ViewState["MaxHeight"] ?? 10000;
				return (int)o;
			}
			set
			{
				// No range checks are made here: a maximum below the minimum, or negative bounds,
				// are stored unchanged.
				ViewState["MaxHeight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the maximum width of the element in resize.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.MaxWidth")]
		[DefaultValue(10000)]
		[Json(true, true, 10000)]
		[NotifyParentProperty(true)]
		public int MaxWidth
		{
			get
			{
				object o = ViewState["MaxWidth"] ?? 10000;
				return (int)o;
			}
			set
			{
				ViewState["MaxWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the minimum height of the element in resize.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.MinHeight")]
		[DefaultValue(1)]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int MinHeight
		{
			get
			{
				object o = ViewState["MinHeight"] ?? 1;
				return (int)o;
			}
			set
			{
				// The default minimum of 1 keeps the resized element from reaching zero size
				// unless a smaller value is set.
				ViewState["MinHeight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines the minimum width of the element in resize.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.MinWidth")]
		[DefaultValue(1)]
		[Json(true, true, 1)]
		[NotifyParentProperty(true)]
		public int MinWidth
		{
			get
			{
				object o = ViewState["MinWidth"] ?? 1;
				return (int)o;
			}
			set
			{
				ViewState["MinWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether to preserve the aspect ratio while sizing.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.PreserveRatio")]
		[DefaultValue(false)]
		[Json(true, true, false)]
		[NotifyParentProperty(true)]
		public bool PreserveRatio
		{
			get
			{
				object o = ViewState["PreserveRatio"] ?? false;
				return (bool)o;
			}
			set
			{
				ViewState["PreserveRatio"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that determines whether to display an outline when resizing.
		/// </summary>
		[C1Description("ResizeBehaviorSettings.UseHelper")]
		[DefaultValue(true)]
		[Json(true, true, true)]
		[NotifyParentProperty(true)]
		public bool UseHelper
		{
			get
			{
				// This defaults to true, unlike Ghost and PreserveRatio, so an outline shows
				// unless it is turned off.
				object o = ViewState["UseHelper"] ?? true;
				return (bool)o;
			}
			set
			{
				ViewState["UseHelper"] = value;
			}
		}
		#endregion;
	}
}
