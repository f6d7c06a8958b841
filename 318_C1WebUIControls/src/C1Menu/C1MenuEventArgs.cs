using System;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Represents the arguments for the C1MenuItem events.
	/// </summary>
	public class C1ItemPropertyChangedEventArgs : System.EventArgs
	{
		private readonly C1MenuItemBase _item;
		private readonly string _propertyName;
		private object _newValue;


		/// <summary>
		/// Gets a reference to owner instance of C1MenuItem.
		/// </summary>
		public C1MenuItemBase Item
		{

			get { return _item; }
		}


		/// <summary>
		/// Gets a property name.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
		}

		/// <summary>
		/// Gets a new value of the property.
		/// </summary>
		public object NewValue
		{
			get { return _newValue; }
		}

		/// <summary>
		/// Instances are created only inside this assembly; the new value is stored as given, with
		/// no type check.
		/// </summary>
		internal C1ItemPropertyChangedEventArgs(C1MenuItemBase item, string propertyName, object newValue)
		{
			_item = item;
			_propertyName = propertyName;
			_newValue = newValue;
		}
	}

	/// <summary>
	/// Represents the arguments for the menu events.
	/// </summary>
	public sealed class C1MenuEventArgs : CommandEventArgs
	{
		private Object _commandSource;
		private C1MenuItemBase _item;


		/// <summary>
		/// Initializes a new instance of the C1MenuEventArgs class.
		/// </summary>
		/// <param name="item">The item responsible for firing the event.</param>
		public C1MenuEventArgs(C1MenuItemBase item)
			: this(item, null, new CommandEventArgs(String.Empty, null))
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1MenuEventArgs class.
		/// </summary>
		/// <param name="item">The item responsible for firing the event.</param>
		/// <param name="commandSource">The CommandSource object.</param>
		/// <param name="originalArgs">The CommandEventArgs that originally occurred.</param>
		public C1MenuEventArgs(C1MenuItemBase item, Object commandSource, CommandEventArgs originalArgs) : base(originalArgs)
		{
			this._item = item;
			this._commandSource = commandSource;
		}

		/// <summary>
		/// Gets the source of the Command.
		/// </summary>
		public Object CommandSource
		{
			get { return _commandSource; }
		}

		/// <summary>
		/// Gets the reference to the item that has raised the event.
		/// </summary>
		public C1MenuItemBase Item
		{
			get
			{
				return this._item;
			}
		}
	}
}
