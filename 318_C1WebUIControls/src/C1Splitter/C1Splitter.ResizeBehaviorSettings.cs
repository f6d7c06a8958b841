using System.ComponentModel;
using System.Web.UI;
using System;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Splitter
{
	/// <summary>
	/// Use the C1Splitter.ResizeBehaviorSettings tag to configure resize behavior and settings. 
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ResizeBehaviorSettings : C1BaseStateManager
	{
		/// <summary>
		/// Back-reference to the splitter that owns these settings; it is set once by the internal
		/// constructor.
		/// </summary>
		internal C1Splitter _owner;

		internal ResizeBehaviorSettings(C1Splitter splitter)
		{
		  _owner = splitter;
		  // View state tracking starts here, so every value assigned after construction is marked
		  // dirty and saved for the next postback.
		  TrackViewState();
		}

		/// <summary>
		/// Define how long (in milliseconds) the animation of the sliding will run.
		/// </summary>
		[C1Category("Category.Appearance")]
		[DefaultValue(100)]
		[C1Description("C1Splitter.ResizeSettings.AnimationDuration", "Define how long (in milliseconds) the animation of the sliding will run.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public int AnimationDuration
		{
			get
			{
				object o = ViewState["AnimationDuration"];
				if (o == null)
				{
					return 100;
				}
				return (int)ViewState["AnimationDuration"];
			}
			set
			{
				// A duration of zero is accepted and means no visible slide; only negative values
				// are rejected.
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
		[C1Category("Category.Appearance")]
		[C1Description("C1Splitter.ResizeSettings.Easing", "The easing that is applied to the animation.")]
		[NotifyParentProperty(true)]
		[DefaultValue(Easing.EaseOutBounce)]
		[Json(true)]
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
		[C1Category("Category.Behavior")]
		[DefaultValue(1)]
		[C1Description("C1Splitter.ResizeSettings.Increment", "Gets or sets the movement span of incremental resizing.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public int Increment
		{
			get
			{
				object o = ViewState["Increment"];
				if (o != null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				// The span must be at least one pixel, so a zero or negative increment throws
				// instead of freezing the resize.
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
		[C1Category("Category.Behavior")]
		[DefaultValue(false)]
		[C1Description("C1Splitter.ResizeSettings.Ghost", "Gets or sets a value that determines whether an outline of the element is sized.")]
		[NotifyParentProperty(true)]
		[Json(true)]
		public bool Ghost
		{
			get
			{
				object o = ViewState["Ghost"];
				// An unset value reads as false, which matches the DefaultValue attribute.
				return o != null && (bool)o;
			}
			set
			{
				ViewState["Ghost"] = value;
			}
		}
	}
}
