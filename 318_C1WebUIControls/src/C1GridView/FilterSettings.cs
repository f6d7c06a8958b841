/*
 * Holds the client-side options for the grid's filter drop-down list: expand and collapse
 * animation, delay, duration and easing, plus whether filtering runs as soon as an operator is
 * picked and whether the list is kept inside the window. Each property carries a Json attribute
 * with its default, and IJsonEmptiable.IsEmpty reports whether every value still equals those
 * defaults. RestoreStateFromJson reads the values back from a Hashtable. Any key that is absent,
 * or a state that is not a Hashtable, puts the affected properties back to their defaults.
 */
using System;
using System.ComponentModel;
using C1.Web.UI.Interfaces;

namespace C1.Web.UI.Controls.C1GridView
{
	[Serializable]
	public sealed class FilterSettings : IJsonEmptiable, IJsonRestore
	{
		#region fields
		/// <summary>
		/// Only the owning grid can create an instance; the reference is kept in _owner.
		/// </summary>
		internal FilterSettings(C1GridView owner)
		{
			_owner = owner;
		}

		#region consts
		/// <summary>
		/// These constants are the single source of defaults: field initializers, Json attributes,
		/// IsEmpty and both restore paths all compare against or assign them, so a changed default
		/// must be changed here only.
		/// </summary>
		private const AnimationEffect DEF_EXPANDANIMATION = AnimationEffect.None;
		private const int DEF_EXPANDDELAY = 100;
		private const int DEF_EXPANDDURATION = 500;
		private const Easing DEF_EXPANDEASING = Easing.EaseLinear;
		private const AnimationEffect DEF_COLLAPSEANIMATION = AnimationEffect.None;
		private const int DEF_COLLAPSEDELAY = 100;
		private const int DEF_COLLAPSEDURATION = 500;
		private const Easing DEF_COLLAPSEEASING = Easing.EaseLinear;
		private const bool DEF_FILTERONSELECT = true;
		private const bool DEF_WINDOWCOLLISIONDETECTION = false;
		#endregion

		/// <summary>
		/// The two animation fields have no initializer, unlike the rest; every restore path
		/// assigns them the DEF_ constants explicitly.
		/// </summary>
		private AnimationEffect _expandAnimation;
		private int _expandDelay = DEF_EXPANDDELAY;
		private int _expandDuration = DEF_EXPANDDURATION;
		private Easing _expandEasing = DEF_EXPANDEASING;
		private AnimationEffect _collapseAnimation;
		private int _collapseDelay = DEF_COLLAPSEDELAY;
		private int _collapseDuration = DEF_COLLAPSEDURATION;
		private Easing _collapseEasing = DEF_COLLAPSEEASING;
		private bool _filterOnSelect = DEF_FILTERONSELECT;
		private bool _windowCollisionDetection = DEF_WINDOWCOLLISIONDETECTION;
		private C1GridView _owner;
		#endregion

		#region props
		/// <summary>
		/// If set the specified animation will be played during showing filter drop-down list.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(typeof(AnimationEffect), "None"), Description("Expand Animation effect.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_EXPANDANIMATION)]
		public AnimationEffect ExpandAnimation
		{
			get { return _expandAnimation; }
			set { _expandAnimation = value; }
		}

		/// <summary>
		/// Expand delay in milliseconds before drop down operators list starts popup.
		/// Default value is 100.
		/// </summary>
		[NotifyParentProperty(true)]
		[Category("Behavior"), DefaultValue(DEF_EXPANDDELAY), Description("Expand delay in milliseconds before drop down operators list starts popup. Default value is 100.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_EXPANDDELAY)]
		public int ExpandDelay
		{
			get { return _expandDelay; }
			set
			{
				// Zero is accepted and means no delay; only negative values are rejected. The same
				// check guards the other three timing setters.
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_expandDelay = value;
			}
		}

		/// <summary>
		/// If ExpandAnimation is set specifies length of the animation.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(DEF_EXPANDDURATION), Description("Expand Animation duration in milliseconds.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_EXPANDDURATION)]
		public int ExpandDuration
		{
			get { return _expandDuration; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_expandDuration = value;
			}
		}

		/// <summary>
		/// Specifies the transition for expand animation.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(typeof(Easing), "EaseLinear"), Description("Specifies the transition for expand animation.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_EXPANDEASING)]
		public Easing ExpandEasing
		{
			get { return _expandEasing; }
			set { _expandEasing = value; }
		}

		/// <summary>
		/// If set the specified animation will be played during hiding filter drop-down list.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(typeof(AnimationEffect), "None"), Description("Collapse Animation effect.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_COLLAPSEANIMATION)]
		public AnimationEffect CollapseAnimation
		{
			get { return _collapseAnimation; }
			set { _collapseAnimation = value; }
		}

		/// <summary>
		/// Collapse delay in milliseconds before drop down operators list starts hiding.
		/// Default value is 100.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(DEF_COLLAPSEDELAY), Description("Collapse delay in milliseconds before drop down operators list starts hiding. Default value is 100.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_COLLAPSEDELAY)]
		public int CollapseDelay
		{
			get { return _collapseDelay; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_collapseDelay = value;
			}
		}

		/// <summary>
		/// If CollapseAnimation is set specifies length of the animation.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(DEF_COLLAPSEDURATION), Description("Collapse Animation duration in milliseconds.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_COLLAPSEDURATION)]
		public int CollapseDuration
		{
			get { return _collapseDuration; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_collapseDuration = value;
			}
		}

		/// <summary>
		/// Specifies the transition for collapse animation.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(typeof(Easing), "EaseLinear"), Description("Specifies the transition for collapse animation.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_COLLAPSEEASING)]
		public Easing CollapseEasing
		{
			get { return _collapseEasing; }
			set { _collapseEasing = value; }
		}

		/// <summary>
		/// Determines whether filtering will be performed right now
		/// once a filter operator is selected.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(DEF_FILTERONSELECT), Description("Determines whether filtering will be performed right now once a filter operator is selected.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_FILTERONSELECT)]
		public bool FilterOnSelect
		{
			get { return _filterOnSelect; }
			set { _filterOnSelect = value; }
		}

		/// <summary>
		/// Determines whether or not filter option position will be adjusted
		/// to fit in window bounds.
		/// </summary>
		[NotifyParentProperty(true), Category("Behavior"), DefaultValue(DEF_WINDOWCOLLISIONDETECTION), Description("Determines whether or not filter option position will be adjusted to fit in window bounds.")]
		[Layout(LayoutType.Inline)]
		[Json(true, true, DEF_WINDOWCOLLISIONDETECTION)]
		public bool WindowCollisionDetection
		{
			get { return _windowCollisionDetection; }
			set { _windowCollisionDetection = value; }
		}
		#endregion


		#region IJsonEmptiable Members

		/// <summary>
		/// True only when all ten properties equal their DEF_ constants, so a single change (for
		/// example ExpandDelay set to 200) makes the settings non-empty.
		/// </summary>
		bool IJsonEmptiable.IsEmpty
		{
			get
			{
				return ExpandAnimation == DEF_EXPANDANIMATION
					&& ExpandDelay == DEF_EXPANDDELAY
					&& ExpandDuration == DEF_EXPANDDURATION
					&& ExpandEasing == DEF_EXPANDEASING
					&& CollapseAnimation == DEF_COLLAPSEANIMATION
					&& CollapseDelay == DEF_COLLAPSEDELAY
					&& CollapseDuration == DEF_COLLAPSEDURATION
					&& CollapseEasing == DEF_COLLAPSEEASING
					&& FilterOnSelect == DEF_FILTERONSELECT
					&& WindowCollisionDetection == DEF_WINDOWCOLLISIONDETECTION;
			}
		}

		#endregion

		#region IJsonRestore Members

		/// <summary>
		/// Returns null because the public properties already describe all of this object's state;
		/// there is nothing extra to persist.
		/// </summary>
		System.Collections.Hashtable IJsonRestore.InnerState
		{
			get { return null; }
		}

		void IJsonRestore.RestoreStateFromJson(object state)
		{
			// The "as" cast means a state of any other type is handled the same way as a null
			// state.
			System.Collections.Hashtable hState = state as System.Collections.Hashtable;
			// With no usable state, every field is reset directly to its default; the setters are
			// skipped, which is harmless because no default is negative.
			if (hState == null)
			{
				_expandAnimation = DEF_EXPANDANIMATION;
				_expandDelay = DEF_EXPANDDELAY;
				_expandDuration = DEF_EXPANDDURATION;
				_expandEasing = DEF_EXPANDEASING;
				_collapseAnimation = DEF_COLLAPSEANIMATION;
				_collapseDelay = DEF_COLLAPSEDELAY;
				_collapseDuration = DEF_COLLAPSEDURATION;
				_collapseEasing = DEF_COLLAPSEEASING;
				_filterOnSelect = DEF_FILTERONSELECT;
				_windowCollisionDetection = DEF_WINDOWCOLLISIONDETECTION;
				return;
			}
			object val;
			object dv;
			// Keys match the property names. Each property is read separately, so a state holding
			// only {"ExpandDelay": 250} sets ExpandDelay to 250 and resets the other nine to their
			// defaults rather than keeping their current values.
			val = hState["ExpandAnimation"];
			dv = val;
			// Unboxing requires the stored object to be boxed as exactly this type; a value boxed
			// as some other numeric type makes this cast throw InvalidCastException.
			ExpandAnimation = val != null ? (AnimationEffect)dv : DEF_EXPANDANIMATION;

			val = hState["ExpandDelay"];
			dv = val;
			// Assigning through the property rather than the field means a negative delay in the
			// state throws ArgumentOutOfRangeException from the setter.
			ExpandDelay = val != null ? (int)dv : DEF_EXPANDDELAY;

			val = hState["ExpandDuration"];
			dv = val;
			ExpandDuration = val != null ? (int)dv : DEF_EXPANDDURATION;

			val = hState["ExpandEasing"];
			dv = val;
			ExpandEasing = val != null ? (Easing)dv : DEF_EXPANDEASING;

			val = hState["CollapseAnimation"];
			dv = val;
			CollapseAnimation = val != null ? (AnimationEffect)dv : DEF_COLLAPSEANIMATION;

			val = hState["CollapseDelay"];
			dv = val;
			// As with the expand timings, restored collapse delay and duration pass through the
			// non-negative checks in their setters.
			CollapseDelay = val != null ? (int)dv : DEF_COLLAPSEDELAY;

			val = hState["CollapseDuration"];
			dv = val;
			CollapseDuration = val != null ? (int)dv : DEF_COLLAPSEDURATION;

			val = hState["CollapseEasing"];
			dv = val;
			CollapseEasing = val != null ? (Easing)dv : DEF_COLLAPSEEASING;

			val = hState["FilterOnSelect"];
			dv = val;
			// A missing FilterOnSelect entry yields true, so filtering as soon as an operator is
			// selected remains on unless the state explicitly turns it off.
			FilterOnSelect = val != null ? (bool)dv : DEF_FILTERONSELECT;

			val = hState["WindowCollisionDetection"];
			dv = val;
			WindowCollisionDetection = val != null ? (bool)dv : DEF_WINDOWCOLLISIONDETECTION;
		}

		#endregion
	}
}
