using System;
using System.Collections;

using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;
using C1.Win.GaldaZoPanel.Design;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Represents a collection of <see cref="InputComponent"/> components.
	/// </summary>
	[System.ComponentModel.ListBindable(false), System.ComponentModel.Editor(typeof(InputCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public partial class InputComponentCollection : CollectionBase
	{
		//--------------------------------------------------------------------
		#region ** fields

		private IInputComponent _owner;

		#endregion ** fields

		//--------------------------------------------------------------------
		#region ** ctor

		internal InputComponentCollection(IInputComponent owner)
		{
			_owner = owner;
		}

		#endregion ** ctor

		//--------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets the <see cref="InputComponent"/> at the specified index in <see cref="InputComponentCollection"/>.
		/// </summary>
		public InputComponent this[int index]
		{
			// The getter reads InnerList directly; the setter goes through List so that OnValidate
			// and OnSetComplete run.
			get { return (InputComponent) InnerList[index]; }
			set { List[index] = value; }
		}

		/// <summary>
		/// Gets the <see cref="InputComponent"/> with the specified name in <see cref="InputComponentCollection"/>.
		/// </summary>
		public InputComponent this[string name]
		{
			// Returns null when the name is null or not found; with duplicate names, the first
			// match wins.
			get
			{
				int index = IndexOf(name);
				if (index >= 0)
				{
					return (InputComponent) InnerList[index];
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="InputComponentCollection"/>
		/// contains the specified component.
		/// </summary>
		public bool Contains(InputComponent component)
		{
			return InnerList.Contains(component);
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="InputComponentCollection"/>
		/// contains a component with the specified name.
		/// </summary>
		public bool Contains(string name)
		{
			if (name != null)
			{
				ArrayList list = InnerList;
				for (int left=0; left<list.Count; left++)
				{
					// String.Equals is ordinal and case-sensitive, so names that differ only in
					// case do not match.
					if (name.Equals(((InputComponent)list[left]).Name))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the index of a <see cref="InputComponent"/> in the
		/// <see cref="InputComponentCollection"/>. Returns -1 if the value is not found.
		/// </summary>
		public int IndexOf(InputComponent component)
		{
			return InnerList.IndexOf(component);
		}

		/// <summary>
		/// Returns the index of the <see cref="InputComponent"/> with the specified name in
		/// <see cref="InputComponentCollection"/>. Returns -1 if the value is not found.
		/// </summary>
		public int IndexOf(string name)
		{
			if (name != null)
			{
				ArrayList list = InnerList;
				for (int left=0; left<list.Count; left++)
				{
					if (name.Equals(((InputComponent)list[left]).Name))
					{
						return left;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Adds a <see cref="InputComponent"/> with the specified value to the <see cref="InputComponentCollection"/>.
		/// </summary>
		public int Add(InputComponent component)
		{
			return List.Add(component);
		}

		/// <summary>
		/// Inserts a <see cref="InputComponent"/> into the <see cref="InputComponentCollection"/> at the specified index.
		/// </summary>
		public void Insert(int index, InputComponent component)
		{
			List.Insert(index, component);
		}
		
		/// <summary>
		/// Removes the first occurrence of a specific <see cref="InputComponent"/> from the <see cref="InputComponentCollection"/>.
		/// </summary>
		public void Remove(InputComponent component)
		{
			List.Remove(component);
		}

		/// <summary>
		/// Removes the <see cref="InputComponent"/> with the specified name from the <see cref="InputComponentCollection"/>.
		/// </summary>
		public void Remove(string name)
		{
			// Only the first component with this name is removed; an unknown name does nothing.
			int index = IndexOf(name);
			if (index >= 0)
			{
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Removes all elements from the <see cref="InputComponentCollection"/>.
		/// </summary>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = Count;
				if (count > 0)
				{
					// Copy the items first, because Clear empties InnerList; disposing only after
					// Clear means each component is already detached from its owner and its
					// element is already gone from the element list.
					ArrayList clone = (ArrayList) InnerList.Clone();
					Clear();
					for (int left=0; left<clone.Count; left++)
					{
						((InputComponent)clone[left]).Dispose();
					}			
				}			
			}
			else
			{
				Clear();
			}
		}

		#endregion ** object model

		//--------------------------------------------------------------------
		#region ** overrides

		protected override void OnInsertComplete(int index, object value)
		{
			InputComponent component = (InputComponent) value;
			component.Owner = _owner;
			ElementList elements = _owner.GetElements();
			if (elements != null)
			{
				// The element list is kept at the same indexes as this collection, so the new
				// element goes in at the same position.
				elements.Insert(index, component.XInputElement);
			}
			AddToContainer(component);
			RefreshOwnerLayout();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((InputComponent)value).Owner = null;
			ElementList elements = _owner.GetElements();
			if (elements != null)
			{
				// Relies on the element list mirroring this collection index for index; if they
				// drift apart, the wrong element is removed.
				elements.RemoveAt(index);
			}
			RefreshOwnerLayout();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			((InputComponent) oldValue).Owner = null;
			InputComponent component = (InputComponent) newValue;
			component.Owner = _owner;
			ElementList elements = _owner.GetElements();
			if (elements != null)
			{
				elements[index] = component.XInputElement;
			}
			AddToContainer(component);
			RefreshOwnerLayout();
		}

		/// <summary>
		/// Runs before InnerList is emptied, so the items are still reachable here to detach them
		/// from the owner.
		/// </summary>
		protected override void OnClear()
		{
			ArrayList list = InnerList;
			for (int index = list.Count - 1; index >= 0; index--)
			{
				((InputComponent)list[index]).Owner = null;
			}
		}

		protected override void OnClearComplete()
		{
			ElementList elements = _owner.GetElements();
			if (elements != null)
			{
				elements.Clear();
			}
			RefreshOwnerLayout();
		}

		protected override void OnValidate(object value)
		{
			if (!(value is InputComponent))
			{
				// Any value that is not an InputComponent, including null, is rejected before it
				// reaches the list.
				throw new ArgumentException(Strings.Misc.NotDerivedFromInputComponent, "item");
			}
		}

		#endregion ** overrides

		//--------------------------------------------------------------------
		#region ** internal implementation

		internal void AddToContainer(InputComponent component)
		{
			// Only components that are not yet sited, and only while the owner is not
			// initializing, are added to the designer container.
			if ((component.Site == null) && (!_owner.Initializing))
			{
				System.ComponentModel.IContainer container = _owner.Container;
				if (container != null)
				{
					// The name is made unique from the component ID, so it does not collide with
					// names already in the container.
					container.Add(component, InputUtil.CreateUniqueName(container, component.ID));
				}
			}
		}

		internal virtual void SetInputPanel(GaldaZoPanel inputPanel)
		{
			// A null panel is ignored, and only direct children are updated, not nested
			// collections.
			if (inputPanel != null)
			{
				ArrayList list = InnerList;
				for (int left=0; left<list.Count; left++)
				{
					((InputComponent) list[left]).InputPanel = inputPanel;
				}
			}
		}

		internal void RefreshElementsRecursive()
		{
			ArrayList list = InnerList;
			for (int left=0; left<list.Count; left++)
			{
				InputComponent component = (InputComponent) list[left];
				component.XInputElement.OnReadOnlyChanged();
				InputComponentCollection elements = component.GetComponents();
				// Recurses depth-first into nested collections, skipping empty ones.
				if ((elements != null) && (elements.Count > 0))
				{
					elements.RefreshElementsRecursive();
				}
			}
		}

		internal void UpdateReadOnlyRecursive()
		{
			ArrayList list = InnerList;
			for (int left=0; left<list.Count; left++)
			{
				InputComponent component = (InputComponent) list[left];
				component.UpdateReadOnly();
				InputComponentCollection elements = component.GetComponents();
				if ((elements != null) && (elements.Count > 0))
				{
					elements.UpdateReadOnlyRecursive();
				}
			}
		}

		internal void RefreshOwnerLayout()
		{
			// A drop-down only lays out its own element; any other owner relays out the whole
			// panel, and nothing happens when there is no panel.
			InputDropDown dropDown = _owner as InputDropDown;
			if (dropDown != null)
			{
				dropDown.XInputElement._UpdateLayout(false);
			}
			else
			{
				GaldaZoPanel inputPanel = InputPanel;
				if (inputPanel != null)
				{
					inputPanel.PerformLayout();
				}
			}
		}

		#endregion ** internal implementation

		//--------------------------------------------------------------------
		#region ** internal defs

		internal IInputComponent Owner
		{
			get { return _owner; }
		}

		internal GaldaZoPanel InputPanel
		{
			get
			{
				// The owner is either the panel itself or a component that knows its panel;
				// otherwise this is null.
				GaldaZoPanel inputPanel = _owner as GaldaZoPanel;
				if (inputPanel == null)
				{
					InputComponent component = _owner as InputComponent;
					if (component != null)
					{
						inputPanel = component.InputPanel;
					}
				}
				return inputPanel;
			}
		}

		#endregion ** internal defs
	}
}
