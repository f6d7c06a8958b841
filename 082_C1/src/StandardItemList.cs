using System.Collections.Generic;
using C1.Win.NormeRel.Internal;


// Collection of items control's combobox contains.
internal class StandardItemList : List<ComboItem>
{
	private ComboBoxStylePropertyControl _control;

	// Constructor.
	public StandardItemList( ComboBoxStylePropertyControl control )
	{
		_control = control;
	}

	// Method that adds new item both to collection and to combobox itself.
	public void AddStandardItem( ComboItem item )
	{
		// Both adds are needed: TextPropertyValue searches this list, while the combo box displays
		// its own Items. Changing only one of them makes the two diverge.
		Add( item );
		_control.Combobox.Items.Add( item );
	}
}

// Structure that represents single item that control's combobox contains.
internal class ComboItem
{
	private string _text;
	private string _value;

	public ComboItem( string text )
		: this( text, text )
	{ }

	public ComboItem( string text, string value )
	{
		_text = text;
		_value = value;
	}

	#region Public properties

	public string Value
	{
		get
		{
			return _text;
		}
		set
		{
			_text = value;
		}
	}

	public string DisplayText
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
		}
	}

	#endregion Public properties

	#region Public methods

	public override string ToString()
	{
		return _text;
	}

	#endregion Public methods
}
