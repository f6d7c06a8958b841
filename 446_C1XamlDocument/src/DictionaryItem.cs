namespace C1.Xaml.Document
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	/// <summary>
	/// Represents an item in a dictionary.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class DictionaryItem : NamedObject
	{
		internal DictionaryItem()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryItem"/> class.
		/// </summary>
		/// <param name="name">Name of item.</param>
		public DictionaryItem(string name)
		{
			// Named items always need a non-empty name. The internal constructor skips this check.
			if (string.IsNullOrEmpty(name))
				throw new Exception(Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty);
			Name = name;
		}

		/// <summary>
		/// Used to validate a potential name for a dictionary item.
		/// </summary>
		/// <param name="newName">New name.</param>
		/// <exception cref="Exception">When name is empty.</exception>
		protected override void SetName(string newName)
		{
			if (string.IsNullOrEmpty(newName))
				throw new Exception(Strings.DictionaryItem.Errors.NameCantBeNullOrEmpty);
			base.SetName(newName);
		}

		/// <summary>
		/// Gets or sets an owner of the item.
		/// </summary>
		public new Dictionary Owner
		{
			get { return (Dictionary)base.Owner; }
			set { base.Owner = value; }
		}
	}
}
