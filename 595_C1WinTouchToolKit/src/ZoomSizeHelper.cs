// Written for 595_C1WinTouchToolKit from its callers (ZoomPanel, the zoom policies, PinchZoomProcessor,
// C1Zoom, C1ZoomPanel, C1ApplicationZoom): the zoom of a tree of controls. ZoomSizeHelper walks the
// controls under a root and zooms each one's font and bounds through the zoom policy for its type
// (ZoomPolicyStorege: the owner's policies, then the default ones), letting the owner's customize
// events handle a control first; ZoomBoundsInfo and ZoomFontInfo carry the factors to the policies;
// SizerInfo holds the layout of the tree while it is zoomed.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>Zooms the controls under a root control from its current zoom factor to another.</summary>
	internal class ZoomSizeHelper
	{
		private readonly Control _root;
		private readonly ZoomPolicyStorege _policies;
		private float _currentFactor = 1.0f;

		public ZoomSizeHelper(Control root, ZoomPolicyStorege policies)
		{
			_root = root;
			_policies = policies;
		}

		/// <summary>The factor the controls are zoomed to now.</summary>
		public float CurrentFactor
		{
			get { return _currentFactor; }
		}

		/// <summary>Raised for each control before its font and bounds are zoomed; may be null.</summary>
		public IZoomCustimzeEvents ZoomCustimzeEvents { get; set; }

		/// <summary>A length at currentFactor, zoomed to targetFactor.</summary>
		public static int Zoom(int value, float currentFactor, float targetFactor)
		{
			return (int)Math.Round(value * targetFactor / currentFactor, MidpointRounding.AwayFromZero);
		}

		/// <summary>A size at currentFactor, zoomed to targetFactor.</summary>
		public static Size Zoom(Size size, float currentFactor, float targetFactor)
		{
			return new Size(Zoom(size.Width, currentFactor, targetFactor), Zoom(size.Height, currentFactor, targetFactor));
		}

		/// <summary>A size at the current factor, zoomed to targetFactor.</summary>
		public Size Zoom(Size size, float targetFactor)
		{
			return Zoom(size, _currentFactor, targetFactor);
		}

		/// <summary>Zooms the padding of a control from currentFactor to targetFactor.</summary>
		public static void ZoomPadding(Control control, float currentFactor, float targetFactor)
		{
			Padding p = control.Padding;
			if (p != Padding.Empty)
			{
				control.Padding = new Padding(Zoom(p.Left, currentFactor, targetFactor), Zoom(p.Top, currentFactor, targetFactor),
					Zoom(p.Right, currentFactor, targetFactor), Zoom(p.Bottom, currentFactor, targetFactor));
			}
		}

		/// <summary>
		/// Zooms the font of the root and the fonts and bounds of the controls under it to targetFactor
		/// (the root's own bounds are its owner's to set).
		/// </summary>
		public void ZoomBoth(float targetFactor, SizerInfo sizerInfo)
		{
			if (targetFactor == _currentFactor)
				return;
			ZoomControl(_root, targetFactor, true);
			_currentFactor = targetFactor;
		}

		private void ZoomControl(Control control, float targetFactor, bool isRoot)
		{
			ZoomPolicy policy = _policies.GetPolicy(control);
			if (!policy.CanZoom(control))
				return;

			bool childrenHandled = false;
			// A font set on the control itself is zoomed; one it takes from its parent (the very
			// font object of the parent, zoomed before it) follows the parent's.
			if (isRoot || control.Parent == null || !ReferenceEquals(control.Font, control.Parent.Font))
			{
				ZoomFontInfo fontInfo = new ZoomFontInfo(control.Font.Size, _currentFactor, targetFactor);
				ControlFontZoomingEventArgs fe = new ControlFontZoomingEventArgs(control, fontInfo);
				if (ZoomCustimzeEvents != null)
					ZoomCustimzeEvents.OnControlFontZooming(fe);
				if (!fe.Handled)
					policy.ZoomFont(control, fontInfo);
				childrenHandled |= fe.ChildrenHandled;
			}
			if (!isRoot)
			{
				ZoomBoundsInfo boundsInfo = new ZoomBoundsInfo(control.Bounds, _currentFactor, targetFactor);
				ControlBoundsZoomingEventArgs be = new ControlBoundsZoomingEventArgs(control, boundsInfo);
				if (ZoomCustimzeEvents != null)
					ZoomCustimzeEvents.OnControlBoundsZooming(be);
				if (!be.Handled)
					policy.ZoomBounds(control, boundsInfo);
				childrenHandled |= be.ChildrenHandled;
			}
			if (!childrenHandled && policy.CanZoomChildren(control))
			{
				foreach (Control child in new List<Control>(policy.GetChildren(control)))
					ZoomControl(child, targetFactor, false);
			}
		}
	}

	/// <summary>The factors a control's bounds are zoomed with, and the zoom of its lengths.</summary>
	public class ZoomBoundsInfo
	{
		private readonly Rectangle _currentBounds;
		private readonly float _currentFactor;
		private readonly float _targetFactor;

		internal ZoomBoundsInfo(Rectangle currentBounds, float currentFactor, float targetFactor)
		{
			_currentBounds = currentBounds;
			_currentFactor = currentFactor;
			_targetFactor = targetFactor;
		}

		/// <summary>The bounds of the control before the zoom.</summary>
		public Rectangle CurrentBounds
		{
			get { return _currentBounds; }
		}

		public float CurrentFactor
		{
			get { return _currentFactor; }
		}

		public float TargetFactor
		{
			get { return _targetFactor; }
		}

		public int Zoom(int value)
		{
			return ZoomSizeHelper.Zoom(value, _currentFactor, _targetFactor);
		}

		public float Zoom(float value)
		{
			return value * _targetFactor / _currentFactor;
		}

		public Size Zoom(Size size)
		{
			return new Size(Zoom(size.Width), Zoom(size.Height));
		}

		public Rectangle Zoom(Rectangle rect)
		{
			return new Rectangle(Zoom(rect.X), Zoom(rect.Y), Zoom(rect.Width), Zoom(rect.Height));
		}
	}

	/// <summary>The factors a control's font is zoomed with, and the zoom of its fonts.</summary>
	public class ZoomFontInfo
	{
		private readonly float _currentFontSize;
		private readonly float _currentFactor;
		private readonly float _targetFactor;

		internal ZoomFontInfo(float currentFontSize, float currentFactor, float targetFactor)
		{
			_currentFontSize = currentFontSize;
			_currentFactor = currentFactor;
			_targetFactor = targetFactor;
		}

		/// <summary>The size of the control's font before the zoom.</summary>
		public float CurrentFontSize
		{
			get { return _currentFontSize; }
		}

		public float CurrentFactor
		{
			get { return _currentFactor; }
		}

		public float TargetFactor
		{
			get { return _targetFactor; }
		}

		/// <summary>The factor of this zoom step: the target factor over the current one.</summary>
		public float DeltaFactor
		{
			get { return _targetFactor / _currentFactor; }
		}

		/// <summary>A font at the current factor, zoomed to the target factor (null stays null).</summary>
		public Font Zoom(Font font)
		{
			return font == null ? null : FontHelper.ChangeFontSize(font, _currentFactor, _targetFactor);
		}
	}

	/// <summary>Holds the layout of a tree of controls while it is zoomed; Terminate lets it go.</summary>
	internal class SizerInfo
	{
		private readonly List<Control> _suspended = new List<Control>();

		public SizerInfo(Control root, ZoomSizeHelper helper)
		{
			Suspend(root);
		}

		private void Suspend(Control control)
		{
			control.SuspendLayout();
			_suspended.Add(control);
			foreach (Control child in control.Controls)
				Suspend(child);
		}

		public void Terminate()
		{
			for (int i = _suspended.Count - 1; i >= 0; i--)
				_suspended[i].ResumeLayout(false);
			_suspended.Clear();
		}
	}

	/// <summary>The zoom policies of a zoom: the owner's own, and the defaults behind them.</summary>
	internal class ZoomPolicyStorege
	{
		private readonly List<ZoomPolicy> _customResizePolicies = new List<ZoomPolicy>();
		private readonly DefaultZoomPolicyStorege _defaults;
		private static readonly ZoomPolicy _fallback = new DefaultZoomPolicy();

		public ZoomPolicyStorege(DefaultZoomPolicyStorege defaults)
		{
			_defaults = defaults;
		}

		/// <summary>The owner's policies; they go before the default ones.</summary>
		public List<ZoomPolicy> CustomResizePolicies
		{
			get { return _customResizePolicies; }
		}

		/// <summary>
		/// The enabled policy for the control's type or the nearest of its base types, the owner's
		/// before the defaults (the last added first); the plain policy when none is.
		/// </summary>
		public ZoomPolicy GetPolicy(Control control)
		{
			for (Type type = control.GetType(); type != null && typeof(Control).IsAssignableFrom(type); type = type.BaseType)
			{
				ZoomPolicy policy = Find(_customResizePolicies, type) ?? Find(_defaults, type);
				if (policy != null)
					return policy;
			}
			return _fallback;
		}

		private static ZoomPolicy Find(IList<ZoomPolicy> policies, Type type)
		{
			for (int i = policies.Count - 1; i >= 0; i--)
			{
				if (policies[i] != null && policies[i].Enabled && policies[i].IsForType(type))
					return policies[i];
			}
			return null;
		}
	}

	/// <summary>The built-in zoom policies, one for each kind of control that zooms in its own way.</summary>
	internal class DefaultZoomPolicyStorege : List<ZoomPolicy>
	{
		public DefaultZoomPolicyStorege()
		{
			Add(new ControlZoomPolicy());
			Add(new ScrollableControlZoomPolicy());
			Add(new TableLayoutPanelZoomPolicy());
			Add(new ListBoxZoomPolicy());
			Add(new ComboBoxZoomPolicy());
			Add(new ListViewZoomPolicy());
			Add(new TreeViewZoomPolicy());
			Add(new MonthCalendarZoomPolicy());
			Add(new DataGridViewZoomPolicy());
		}
	}
}

namespace C1.Win.TouchToolKit.Common
{
	internal static class CheckControlHelper
	{
		/// <summary>Whether a control of the type (or derived from it) stands anywhere under the root.</summary>
		public static bool HasType(Control root, Type type)
		{
			foreach (Control child in root.Controls)
			{
				if (type.IsInstanceOfType(child) || HasType(child, type))
					return true;
			}
			return false;
		}
	}
}
