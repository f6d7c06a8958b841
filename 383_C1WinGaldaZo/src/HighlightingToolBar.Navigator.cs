// What the data navigator (C1DbNavigator) needs of its tool bars beyond this version of HighlightingToolBar: the
// numbered constructor, the Tab key handed to the navigator, the keyboard focus of one button at a time, joined
// from 098_GaldaZo's copy of the class; and the UI Automation element of the tool bar, which no part holds,
// written from its callers (the navigator's provider lists it among its children, each button's provider
// (HighlightingItemProvider) names it as parent and fragment root).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.GaldaZo.UIAutomation;

namespace C1.Win.GaldaZo
{
	internal partial class HighlightingToolBar
	{
		private int _index;
		private HighlightingToolButton _focusButton;
		private HighlightingToolBarUiaProvider _uiaProvider;

		/// <summary>Creates a tool bar with its number among the navigator's parts (part of its automation id).</summary>
		public HighlightingToolBar(int index) : this()
		{
			_index = index;
		}

		/// <summary>Whether plain Tab goes to the navigator, which moves the focus on.</summary>
		internal bool SkipTabHandling { get; set; }

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ((keyData & (Keys.Control | Keys.Alt)) == 0 && (keyData & Keys.KeyCode) == Keys.Tab && SkipTabHandling)
			{
				C1DbNavigator navigator = Parent as C1DbNavigator;
				if (navigator != null)
				{
					navigator.ProcessKey(keyData);
					return true;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			foreach (ToolStripItem item in Items)
			{
				if (item.Bounds.Contains(e.X, e.Y))
				{
					FocusButton(item as HighlightingToolButton);
					return;
				}
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			FocusButton(null);
		}

		/// <summary>Gives the keyboard focus to one button (or to none): the one that had it loses it first.</summary>
		internal void FocusButton(HighlightingToolButton button)
		{
			if (_focusButton == button)
				return;
			if (_focusButton != null)
				_focusButton.RaiseLostFocus();
			_focusButton = button;
			if (_focusButton != null)
				_focusButton.RaiseGotFocus();
		}

		/// <summary>The UI Automation element of the tool bar.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				if (_uiaProvider == null)
				{
					_uiaProvider = new HighlightingToolBarUiaProvider(this, _index);
					_uiaProvider.Attach();
				}
				return _uiaProvider;
			}
		}
	}

	/// <summary>The UI Automation element of a navigator's tool bar: its buttons are its children.</summary>
	internal class HighlightingToolBarUiaProvider : UiaControl, IRawElementProviderFragmentRoot
	{
		private readonly HighlightingToolBar _toolBar;
		private readonly int _index;

		internal HighlightingToolBarUiaProvider(HighlightingToolBar toolBar, int index)
			: base(toolBar)
		{
			_toolBar = toolBar;
			_index = index;
		}

		public override object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
				return ControlType.ToolBar.Id;
			return base.GetPropertyValue(propertyId);
		}

		public override object GetPatternProvider(int patternId)
		{
			return null;
		}

		public override int[] GetRuntimeId()
		{
			return new int[] { 2, _index };
		}

		/// <summary>The providers of the visible buttons, in their order.</summary>
		public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
		{
			List<IRawElementProviderSimple> items = new List<IRawElementProviderSimple>();
			foreach (ToolStripItem item in _toolBar.Items)
			{
				HighlightingToolButton button = item as HighlightingToolButton;
				if (button != null && button.Visible)
					items.Add(button.AutomationProvider);
			}
			return items.ToArray();
		}

		public override IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			IRawElementProviderSimple[] items;
			switch (direction)
			{
				case NavigateDirection.Parent:
					C1DbNavigator navigator = _toolBar.Parent as C1DbNavigator;
					return navigator == null ? null : (IRawElementProviderFragment)navigator.UiaElement;
				case NavigateDirection.FirstChild:
					items = GetEmbeddedFragmentRoots();
					return items.Length == 0 ? null : (IRawElementProviderFragment)items[0];
				case NavigateDirection.LastChild:
					items = GetEmbeddedFragmentRoots();
					return items.Length == 0 ? null : (IRawElementProviderFragment)items[items.Length - 1];
				default:
					return base.Navigate(direction);
			}
		}

		public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			System.Drawing.Point pt = _toolBar.PointToClient(new System.Drawing.Point((int)x, (int)y));
			foreach (ToolStripItem item in _toolBar.Items)
			{
				HighlightingToolButton button = item as HighlightingToolButton;
				if (button != null && button.Visible && button.Bounds.Contains(pt))
					return (IRawElementProviderFragment)button.AutomationProvider;
			}
			return this;
		}

		public IRawElementProviderFragment GetFocus()
		{
			foreach (ToolStripItem item in _toolBar.Items)
			{
				HighlightingToolButton button = item as HighlightingToolButton;
				if (button != null && button.Selected)
					return (IRawElementProviderFragment)button.AutomationProvider;
			}
			return null;
		}
	}
}
