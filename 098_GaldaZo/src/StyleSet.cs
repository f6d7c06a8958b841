/*
 * Holds the theme values that a ComboBoxStyle falls back to: drop-down back and border colors, a
 * visual style tag, and two item styles created once in the constructor and never replaced.
 * Subscribers are notified only when RaiseStyleChanged is called; setting a property raises
 * nothing.
 */
using System;
using System.Drawing;
using C1.Win.GaldaZo;

internal class StyleSet
{
    private ItemStyle _defaultItemStyle;
	private ItemStyle _hotItemStyle;
	private Color _dropDownBackColor;
	private Color _dropDownBorderColor;
	private VisualStyle _styleSet;
	internal StyleSet()
	{
        _defaultItemStyle = new ItemStyle();
        _hotItemStyle = new ItemStyle();
        _styleSet = VisualStyle.Custom;
	}

	public Color BackColor
	{
		set { _dropDownBackColor = value; }
		get { return this._dropDownBackColor; }
	}
	public Color BorderColor
	{
		set { _dropDownBorderColor = value; }
		get { return this._dropDownBorderColor; }
	}

	public VisualStyle Style
	{
		set { _styleSet = value; }
		get { return this._styleSet; }
	}

	public ItemStyle DefaultItem
	{
		get { return _defaultItemStyle; }
	}
	public ItemStyle HotItem
	{
		get { return _hotItemStyle; }
	}

	internal void RaiseStyleChanged()
	{
		if(this.StyleChangedEvent != null)
		{
			StyleChangedEvent(this, new EventArgs());
		}
	}

	event EventHandler StyleChangedEvent;
	
	/// <summary>
	/// Public wrapper over the private StyleChangedEvent; RaiseStyleChanged invokes the handlers
	/// added here.
	/// </summary>
	public event EventHandler StyleChanged2
	{
		add
		{
			StyleChangedEvent += value;
		}
		remove
		{
			StyleChangedEvent -= value;
		}
	}
}
