/*
 * Exposes the outline expand/collapse button inside a grid cell as a UIA element whose Invoke
 * toggles the row's tree node. It is a leaf below its owning cell, which is both its parent and
 * its fragment root. It finds the grid, the row's node and the button rectangle from its stored
 * row and column indexes.
 */
using System.Windows.Automation.Provider;
using System.Windows.Automation;

namespace C1.Win.BrateTra
{
	class TreeButtonUiaElement : IRawElementProviderFragment, IInvokeProvider
	{
		CellUiaElement _parent;
		int _rowIndex;
		int _columnIndex;

		internal TreeButtonUiaElement(CellUiaElement parent, int rowIndex, int columnIndex)
		{
			_parent = parent;
			_rowIndex = rowIndex;
			_columnIndex = columnIndex;
		}

		#region IRawElementProviderSimple
		object IRawElementProviderSimple.GetPatternProvider(int patternId)
		{
			// Invoke is the only pattern offered; any other id returns null.
			if (patternId == InvokePatternIdentifiers.Pattern.Id)
			{
				return this;
			}
			return null;
		}
		object IRawElementProviderSimple.GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			{
				return Name;
			}
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
			{
				return ControlType.Custom.Id;
			}
			if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
			{
				var flex = Grid;
				if (flex == null)
				{
					return false;
				}
				return flex.Enabled;
			}
			return null;
		}
		ProviderOptions IRawElementProviderSimple.ProviderOptions
		{
			get
			{
				return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
			}
		}
		IRawElementProviderSimple IRawElementProviderSimple.HostRawElementProvider
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region IRawElementProviderFragment
		IRawElementProviderFragment IRawElementProviderFragment.Navigate(NavigateDirection direction)
		{
			switch (direction)
			{
				case NavigateDirection.Parent:
					// As a leaf under the owning cell, only Parent navigation leads anywhere.
					return _parent;
			}
			return null;
		}
		/// <summary>
		/// 3 is the UIA AppendRuntimeId marker, so UIA puts the host's id in front of the row and
		/// column indexes.
		/// </summary>
		int[] IRawElementProviderFragment.GetRuntimeId()
		{
			return new[] { 3, _rowIndex, _columnIndex };
		}
		IRawElementProviderSimple[] IRawElementProviderFragment.GetEmbeddedFragmentRoots()
		{
			return null;
		}

		void IRawElementProviderFragment.SetFocus()
		{
			var flex = Grid;
			if (flex == null)
			{
				return;
			}
			// Focus goes to the grid first; the current row and column then move to the button's
			// cell, each set only when it differs.
			flex.Focus();
			if (flex.Row != _rowIndex)
			{
				flex.Row = _rowIndex;
			}
			if (flex.Col != _columnIndex)
			{
				flex.Col = _columnIndex;
			}
		}

		System.Windows.Rect IRawElementProviderFragment.BoundingRectangle
		{
			get
			{
				var flex = Grid;
				if (flex == null)
				{
					return System.Windows.Rect.Empty;
				}
				var tree = flex.Tree;
				if (tree == null)
				{
					return System.Windows.Rect.Empty;
				}

				// GetButtonRect gives the button's rect in grid client coordinates, and
				// RectangleToScreen turns it into screen coordinates.
				var r = tree.GetButtonRect(_rowIndex, _columnIndex);

				var r2 = flex.RectangleToScreen(r);

				return new System.Windows.Rect(r2.X, r2.Y, r2.Width, r2.Height);
			}
		}
		/// <summary>
		/// Gets the object that fragments belong to.
		/// </summary>
		public IRawElementProviderFragmentRoot FragmentRoot
		{
			get
			{
				// The owning cell acts as the root, so this element sits one level below it.
				return _parent;
			}
		}
		#endregion

		#region IInvokeProvider
		void IInvokeProvider.Invoke()
		{
			var node = Node;
			if (node == null)
			{
				return;
			}
			// Each Invoke flips the state, so an expanded node collapses and a collapsed one
			// expands; when there is no node, Invoke does nothing.
			node.Expanded = !node.Expanded;
		}
		#endregion

		BrateTraBase Grid
		{
			get
			{
				return _parent?.Grid;
			}
		}

		#region Properties
		private string Name
		{
			get
			{
				return string.Format("Row {0} outline button", _rowIndex);
			}
		}
		private Node Node
		{
			get
			{
				var rows = Grid?.Rows;
				if (rows == null)
				{
					return null;
				}
				// The row at this index supplies the tree node; a grid with no Rows or a null row
				// gives null, which Invoke treats as nothing to toggle.
				var row = rows[_rowIndex];
				if (row == null)
				{
					return null;
				}

				return row.Node;
			}
		}
		#endregion
	}
}
