// Written from the callers of the document's input controls (InputInfoBase and its kinds, ItemImpl,
// ActionHandlerBase, RenderInputComboBoxItem(s)): the owner and container interfaces, the general item
// collection with its change events, the input actions and the enums they name. No part holds them.
using System;
using System.Collections;
using System.Drawing;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// The user actions an input control reacts to.
	/// </summary>
	public enum UserActionEnum
	{
		/// <summary>No user action (the preview's FormsUserActionEventArgs starts from it).</summary>
		None,
		/// <summary>The control gets the focus.</summary>
		Enter,
		/// <summary>The control loses the focus.</summary>
		Leave,
		/// <summary>The control is clicked.</summary>
		Click,
		/// <summary>The mouse enters the control.</summary>
		MouseEnter,
		/// <summary>The mouse leaves the control.</summary>
		MouseLeave,
		/// <summary>A mouse button is pressed over the control.</summary>
		MouseDown,
		/// <summary>A mouse button is released over the control.</summary>
		MouseUp,
	}

	/// <summary>
	/// The mark a check box draws when it is checked.
	/// </summary>
	public enum CheckMarkStyleEnum
	{
		/// <summary>The control's own check mark.</summary>
		Default,
		/// <summary>A tick.</summary>
		Check,
		/// <summary>A cross.</summary>
		Cross,
	}

	/// <summary>
	/// The preview that hosts the input controls of a document's pages.
	/// </summary>
	public interface IRenderInputControlParent
	{
		/// <summary>The zoom of the hosting preview (1 is 100%).</summary>
		float ZoomFactor { get; }
		/// <summary>Shows a text in the preview's status line.</summary>
		void SetStatusText(string text);
		/// <summary>Clears the preview's text selection.</summary>
		void ResetSelection();
		/// <summary>Moves the focus to the control of an input.</summary>
		void SetFocusTo(InputInfoBase input);
	}

	/// <summary>
	/// The render object that owns an input info: it lends it its font and colours and is told of
	/// each change.
	/// </summary>
	public interface IInputInfoOwner
	{
		/// <summary>The owner's font.</summary>
		Font Font { get; }
		/// <summary>The owner's background colour.</summary>
		Color BackColor { get; }
		/// <summary>The owner's text colour.</summary>
		Color ForeColor { get; }
		/// <summary>The preview the owner is shown in, or null.</summary>
		IRenderInputControlParent Container { get; }
		/// <summary>Called when the info's value is read.</summary>
		void OnGetValue(InputInfoBase source, ref object destValue);
		/// <summary>Called when the info's value is set.</summary>
		void OnSetValue(InputInfoBase source, ref object destValue);
		/// <summary>Called before a property of the info changes.</summary>
		void BeforeChangeProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue);
		/// <summary>Called after a property of the info changed.</summary>
		void AfterChangeProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue);
		/// <summary>Called after a collection property of the info changed.</summary>
		void AfterChangeCollectionProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue, CollectionChangedEventArgs e);
	}

	/// <summary>
	/// An object that copies the state of another of its kind.
	/// </summary>
	public interface ICopyAssignable
	{
		/// <summary>Copies the state of source.</summary>
		void AssignFrom(object source);
	}

	/// <summary>
	/// An item that knows the collection it belongs to and its index there.
	/// </summary>
	public interface ICollectionItem
	{
		/// <summary>The collection that holds the item.</summary>
		GeneralCollection Collection { get; set; }
		/// <summary>The item's index in its collection.</summary>
		int Index { get; set; }
	}

	/// <summary>
	/// A property change of a collection's item: its name, whether it has happened, and the values.
	/// </summary>
	public class PropertyChangeEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public PropertyChangeEventArgs(string propertyName, bool changed, object oldValue, object newValue)
			: this(propertyName, changed, oldValue, newValue, null, null)
		{
		}

		/// <summary>Creates the arguments of a change inside the property's value: innerChange names the
		/// inner property that changes, collectionChange the change of an inner collection.</summary>
		public PropertyChangeEventArgs(string propertyName, bool changed, object oldValue, object newValue,
			PropertyChangeEventArgs innerChange, CollectionChangedEventArgs collectionChange)
		{
			PropertyName = propertyName;
			Changed = changed;
			OldValue = oldValue;
			NewValue = newValue;
			InnerChange = innerChange;
			CollectionChange = collectionChange;
		}
		/// <summary>The change inside the property's value, or null.</summary>
		public PropertyChangeEventArgs InnerChange { get; private set; }
		/// <summary>The change of a collection inside the property's value, or null.</summary>
		public CollectionChangedEventArgs CollectionChange { get; private set; }
		/// <summary>The property's name.</summary>
		public string PropertyName { get; private set; }
		/// <summary>True after the change, false before it.</summary>
		public bool Changed { get; private set; }
		/// <summary>The value before the change.</summary>
		public object OldValue { get; private set; }
		/// <summary>The value after the change.</summary>
		public object NewValue { get; private set; }
	}

	/// <summary>
	/// What changed in a collection.
	/// </summary>
	public enum CollectionChangeActionEnum
	{
		/// <summary>An item was added.</summary>
		Add,
		/// <summary>An item was removed.</summary>
		Remove,
		/// <summary>An item moved to another index.</summary>
		Move,
		/// <summary>The collection was cleared.</summary>
		Clear,
		/// <summary>A property of an item changes or changed.</summary>
		ItemPropertyChange,
	}

	/// <summary>
	/// The change of a <see cref="GeneralCollection"/>.
	/// </summary>
	public class CollectionChangedEventArgs : EventArgs
	{
		/// <summary>Creates the arguments.</summary>
		public CollectionChangedEventArgs(CollectionChangeActionEnum action, int index, object item, PropertyChangeEventArgs propertyChange)
		{
			Action = action;
			Index = index;
			Item = item;
			PropertyChange = propertyChange;
		}
		/// <summary>What changed.</summary>
		public CollectionChangeActionEnum Action { get; private set; }
		/// <summary>The index of the item (its new index for a move).</summary>
		public int Index { get; private set; }
		/// <summary>The item concerned, or null.</summary>
		public object Item { get; private set; }
		/// <summary>The item's property change, for <see cref="CollectionChangeActionEnum.ItemPropertyChange"/>.</summary>
		public PropertyChangeEventArgs PropertyChange { get; private set; }
	}

	/// <summary>
	/// Handles the change of a <see cref="GeneralCollection"/>.
	/// </summary>
	public delegate void CollectionChangedEventHandler(GeneralCollection sender, CollectionChangedEventArgs e);

	/// <summary>
	/// A list of items of one type (<see cref="GetItemTypeInternal"/>) that tells its items their owner
	/// and index and raises <see cref="CollectionChanged"/> after each change.
	/// </summary>
	public class GeneralCollection : CollectionBase
	{
		/// <summary>Raised after an item was added, removed or moved, or changed a property.</summary>
		public event CollectionChangedEventHandler CollectionChanged;

		/// <summary>The type of the items; null takes any item.</summary>
		protected virtual Type GetItemTypeInternal()
		{
			return null;
		}

		/// <summary>Adds an item and returns its index (an item already in the collection stays where it is).</summary>
		public int Add(object item)
		{
			int index = InnerList.IndexOf(item);
			return index >= 0 ? index : List.Add(item);
		}

		/// <summary>Removes an item (nothing happens for an item not in the collection).</summary>
		public void Remove(object item)
		{
			if (InnerList.Contains(item))
				List.Remove(item);
		}

		/// <summary>The index of an item, or -1.</summary>
		public int IndexOf(object item)
		{
			return List.IndexOf(item);
		}

		/// <summary>The item at an index.</summary>
		public object this[int index]
		{
			get { return List[index]; }
		}

		/// <summary>Moves the item at oldIndex to newIndex.</summary>
		public void Move(int oldIndex, int newIndex)
		{
			if (oldIndex == newIndex)
				return;
			object item = InnerList[oldIndex];
			InnerList.RemoveAt(oldIndex);
			InnerList.Insert(newIndex, item);
			Reindex(Math.Min(oldIndex, newIndex));
			OnChanged(new CollectionChangedEventArgs(CollectionChangeActionEnum.Move, newIndex, item, null));
		}

		/// <summary>Replaces the items with copies of source's items (each item that is
		/// <see cref="ICopyAssignable"/> is copied into a new item of its type).</summary>
		public void AssignFrom(GeneralCollection source)
		{
			Clear();
			if (source == null)
				return;
			foreach (object item in source)
			{
				ICopyAssignable ca = item as ICopyAssignable;
				if (ca != null)
				{
					ICopyAssignable copy = (ICopyAssignable)Activator.CreateInstance(item.GetType());
					copy.AssignFrom(item);
					Add(copy);
				}
				else
					Add(item);
			}
		}

		/// <summary>Tells the collection that a property of its item at index changes (changed false)
		/// or changed (changed true); after the change <see cref="CollectionChanged"/> is raised.</summary>
		public void NotifyItemPropertyChange(bool changed, int index, PropertyChangeEventArgs e)
		{
			if (changed)
				OnChanged(new CollectionChangedEventArgs(CollectionChangeActionEnum.ItemPropertyChange, index, InnerList[index], e));
		}

		/// <summary>Raises <see cref="CollectionChanged"/>.</summary>
		protected virtual void OnChanged(CollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}

		/// <inheritdoc/>
		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			Type t = GetItemTypeInternal();
			if (t != null && !t.IsInstanceOfType(value))
				throw new ArgumentException(string.Format("An item of type {0} is expected.", t.Name), "value");
		}

		/// <inheritdoc/>
		protected override void OnInsertComplete(int index, object value)
		{
			ICollectionItem ci = value as ICollectionItem;
			if (ci != null && ci.Collection != this)
				ci.Collection = this;
			Reindex(index);
			OnChanged(new CollectionChangedEventArgs(CollectionChangeActionEnum.Add, index, value, null));
		}

		/// <inheritdoc/>
		protected override void OnRemoveComplete(int index, object value)
		{
			ICollectionItem ci = value as ICollectionItem;
			if (ci != null && ci.Collection == this)
				ci.Collection = null;
			Reindex(index);
			OnChanged(new CollectionChangedEventArgs(CollectionChangeActionEnum.Remove, index, value, null));
		}

		/// <inheritdoc/>
		protected override void OnClear()
		{
			foreach (object item in InnerList)
			{
				ICollectionItem ci = item as ICollectionItem;
				if (ci != null && ci.Collection == this)
					ci.Collection = null;
			}
		}

		/// <inheritdoc/>
		protected override void OnClearComplete()
		{
			OnChanged(new CollectionChangedEventArgs(CollectionChangeActionEnum.Clear, -1, null, null));
		}

		private void Reindex(int from)
		{
			for (int i = Math.Max(0, from); i < InnerList.Count; i++)
			{
				ICollectionItem ci = InnerList[i] as ICollectionItem;
				if (ci != null && ci.Collection == this)
					ci.Index = i;
			}
		}
	}

	/// <summary>
	/// An item of a <see cref="GeneralCollection"/>: it joins a collection when its owner is set and
	/// moves in it when its index is set (through <see cref="ItemImpl"/>).
	/// </summary>
	public class CollectionItem : ICollectionItem
	{
		private GeneralCollection m_owner;
		private int m_index = -1;
		private bool m_syncing;

		/// <summary>The collection that holds the item, or null.</summary>
		public GeneralCollection Collection
		{
			get { return m_owner; }
			set
			{
				if (m_syncing || m_owner == value)
					return;
				m_syncing = true;
				try
				{
					ItemImpl.SetCollection(this, ref m_owner, value);
					m_index = m_owner == null ? -1 : m_owner.IndexOf(this);
				}
				finally
				{
					m_syncing = false;
				}
			}
		}

		/// <summary>The item's index in its collection, -1 without one.</summary>
		public int Index
		{
			get { return m_index; }
			set
			{
				if (m_syncing || m_owner == null)
				{
					m_index = value;
					return;
				}
				m_syncing = true;
				try
				{
					ItemImpl.SetIndex(this, ref m_index, value, m_owner);
				}
				finally
				{
					m_syncing = false;
				}
			}
		}
	}

	/// <summary>
	/// The check box an input check box shows in the preview: it draws its text with the given
	/// rendering hint and, unless <see cref="CheckMarkStyleEnum.Default"/>, its own mark in the box.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ScalableCheckBox : System.Windows.Forms.CheckBox
	{
		private float zoomFactor = 1f;
		private Font unscaledFont;

		/// <summary>The mark drawn when checked.</summary>
		public CheckMarkStyleEnum CheckMarkStyle { get; set; }

		/// <summary>The preview's zoom: the font is scaled by it.</summary>
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set
			{
				if (unscaledFont == null)
					unscaledFont = Font;
				zoomFactor = value <= 0 ? 1f : value;
				Font = new Font(unscaledFont.FontFamily, unscaledFont.Size * zoomFactor, unscaledFont.Style);
			}
		}

		/// <summary>The rendering hint of the text.</summary>
		public System.Drawing.Text.TextRenderingHint TextRenderingHint { get; set; }

		/// <inheritdoc/>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = TextRenderingHint;
			base.OnPaint(e);
			if (!Checked || CheckMarkStyle == CheckMarkStyleEnum.Default)
				return;
			// the box stands at the check alignment's side, one font height square
			int size = Math.Min(Font.Height, ClientSize.Height);
			int x = (CheckAlign == ContentAlignment.TopRight || CheckAlign == ContentAlignment.MiddleRight || CheckAlign == ContentAlignment.BottomRight)
				? ClientSize.Width - size : 0;
			Rectangle box = new Rectangle(x + 2, (ClientSize.Height - size) / 2 + 2, size - 4, size - 4);
			using (SolidBrush back = new SolidBrush(BackColor))
				e.Graphics.FillRectangle(back, box);
			using (Pen pen = new Pen(ForeColor, 2))
			{
				if (CheckMarkStyle == CheckMarkStyleEnum.Check)
					e.Graphics.DrawLines(pen, new Point[] { new Point(box.Left, box.Top + box.Height / 2), new Point(box.Left + box.Width / 3, box.Bottom), new Point(box.Right, box.Top) });
				else
				{
					e.Graphics.DrawLine(pen, box.Left, box.Top, box.Right, box.Bottom);
					e.Graphics.DrawLine(pen, box.Left, box.Bottom, box.Right, box.Top);
				}
			}
		}
	}

	/// <summary>
	/// The combo box an input combo box shows in the preview: its font follows the preview's zoom;
	/// it may refuse edits (<see cref="ReadOnly"/>), hide its text behind a character and take or pass
	/// on the Enter key.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ScalableComboBox : System.Windows.Forms.ComboBox
	{
		private float zoomFactor = 1f;
		private Font unscaledFont;

		/// <summary>Whether Enter is handled by the box (true) or passed to the preview.</summary>
		public bool AcceptsReturn { get; set; }

		/// <summary>Whether the text cannot be edited.</summary>
		public bool ReadOnly { get; set; }

		/// <summary>The character shown instead of each character of the text (0: none).</summary>
		public char PasswordChar { get; set; }

		/// <summary>The preview's zoom: the font is scaled by it.</summary>
		public float ZoomFactor
		{
			get { return zoomFactor; }
			set
			{
				if (unscaledFont == null)
					unscaledFont = Font;
				zoomFactor = value <= 0 ? 1f : value;
				Font = new Font(unscaledFont.FontFamily, unscaledFont.Size * zoomFactor, unscaledFont.Style);
			}
		}

		/// <inheritdoc/>
		protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			if (keyData == System.Windows.Forms.Keys.Enter)
				return AcceptsReturn;
			return base.IsInputKey(keyData);
		}

		/// <inheritdoc/>
		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			if (ReadOnly)
				e.Handled = true;
			base.OnKeyPress(e);
		}

		/// <inheritdoc/>
		protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
		{
			base.OnDrawItem(e);
			if (e.Index < 0 || PasswordChar == 0)
				return;
			e.DrawBackground();
			string text = new string(PasswordChar, GetItemText(Items[e.Index]).Length);
			using (SolidBrush b = new SolidBrush(e.ForeColor))
				e.Graphics.DrawString(text, e.Font, b, e.Bounds);
		}
	}

	/// <summary>
	/// The radio button an input radio button shows in the preview: it belongs to a group
	/// (<see cref="GroupIndex"/>) and tells when it is checked (<see cref="SetChecked"/>).
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ScalableRadioButton : System.Windows.Forms.RadioButton
	{
		/// <summary>The group of the button (-1: none).</summary>
		public int GroupIndex { get; set; } = -1;

		/// <summary>The rendering hint of the text.</summary>
		public System.Drawing.Text.TextRenderingHint TextRenderingHint { get; set; }

		/// <summary>Raised when the button's check changed.</summary>
		public event EventHandler SetChecked;

		/// <inheritdoc/>
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			if (SetChecked != null)
				SetChecked(this, e);
		}

		/// <inheritdoc/>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = TextRenderingHint;
			base.OnPaint(e);
		}
	}

	/// <summary>
	/// An action an input control runs on a user action: its handler is executed with the preview
	/// that hosts the control.
	/// </summary>
	public class InputAction : CollectionItem, ICopyAssignable
	{
		/// <summary>Creates an action for a click.</summary>
		public InputAction()
		{
		}

		/// <summary>Creates an action that runs handler on userAction.</summary>
		public InputAction(UserActionEnum userAction, ActionHandlerBase handler)
		{
			UserAction = userAction;
			ActionHandler = handler;
		}

		/// <summary>The user action that starts the action.</summary>
		public UserActionEnum UserAction { get; set; } = UserActionEnum.Click;

		/// <summary>What the action does.</summary>
		public ActionHandlerBase ActionHandler { get; set; }

		void ICopyAssignable.AssignFrom(object source)
		{
			InputAction a = source as InputAction;
			if (a != null)
			{
				UserAction = a.UserAction;
				ActionHandler = a.ActionHandler;
			}
		}
	}

	/// <summary>
	/// The actions of an input info.
	/// </summary>
	public class InputActions : GeneralCollection
	{
		/// <summary>Creates an empty list.</summary>
		public InputActions()
		{
		}

		/// <summary>Creates the list of an input info.</summary>
		public InputActions(InputInfoBase inputInfo)
		{
			Ic_InputInfo = inputInfo;
		}

		/// <summary>The input info the actions belong to.</summary>
		internal InputInfoBase Ic_InputInfo { get; set; }

		/// <inheritdoc/>
		protected override Type GetItemTypeInternal()
		{
			return typeof(InputAction);
		}

		/// <summary>Adds an action that runs handler on userAction.</summary>
		public InputAction Add(UserActionEnum userAction, ActionHandlerBase handler)
		{
			InputAction a = new InputAction(userAction, handler);
			Add(a);
			return a;
		}

		/// <summary>Runs, in their order, the handlers of the actions for userAction.</summary>
		public void ExecuteAction(UserActionEnum userAction, IRenderInputControlParent container)
		{
			foreach (InputAction a in InnerList.ToArray())
				if (a.UserAction == userAction && a.ActionHandler != null)
					a.ActionHandler.Execute(container);
		}
	}
}
