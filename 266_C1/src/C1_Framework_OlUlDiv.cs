/*
 * Lays out ordered and unordered HTML lists. HtmlListDiv keeps its li children (ListItemDiv)
 * beside generated MarkerElement children, one marker per item. EnsureValues rebuilds the markers
 * when the two counts differ, and Layout pairs the n-th item with the n-th marker and places the
 * marker beside it. Marker text follows the list style parsed from the type and start attributes,
 * using ToRomanNumerals for roman numbering and the Wingdings font for bullets. ListItemDiv
 * refuses to nest table cells or another li, and places an li found outside a list into a list
 * div.
 */
using System;
using System.Text;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlListDiv : HtmlDiv
{
	/// <summary>
	/// Both constructors overwrite this, and ParseOpenTag sets it again; the parameterless
	/// constructor starts at Disc.
	/// </summary>
	private ComponentState _listStyle = ComponentState.Square;
	/// <summary>
	/// First number of a numbered list; markers get _start, _start+1 and so on.
	/// </summary>
	private int _start = 1;

	public HtmlListDiv( ComponentState listStyle )
	{
		_listStyle = listStyle;
	}

	public HtmlListDiv() : this ( ComponentState.Disc )
	{
	}

	/// <summary>
	/// Changing the style marks the list dirty, but marker texts are regenerated only when
	/// EnsureValues finds that marker and item counts differ.
	/// </summary>
	public ComponentState CharacterSpacing
	{
		get
		{
			return _listStyle;
		}
		set
		{
			if ( _listStyle != value )
			{
				_listStyle = value;
				SetDirty();
			}
		}
	}

	public override void Layout(Graphics gr)
	{
		int cnt = EnsureValues();

		// Roman lists of 18 or more items get wider numbers (XVIII.), so the left margin is raised
		// to 60 before base layout uses it.
		if ( Style != null && Style.Margins.Left < 60 && cnt >= 18 )
		{
			if ( _listStyle == ComponentState.UpperRoman || _listStyle == ComponentState.LowerRoman )
			{
				Thickness m = Style.Margins;
				m.Left = 60;
				Style.Margins = m;
			}
		}

		base.Layout(gr);

		// After base layout has placed the items, the i-th marker is laid out and aligned with the
		// top of the i-th item.
		for (int i = 0; i < cnt; i++)
		{
			HtmlDiv bullet = GetBullet( i );
			MarkerElement text = GetValue( i );

			text.Layout( gr );

			if ( this.RightToLeft )
			{
				// Right-to-left: the marker starts 8 px past the item's right edge.
				text.Left = bullet.Left + bullet.Width + TextPadding;
			}
			else
			{
				// Left-to-right: the marker is widened to end 8 px before the item's left edge,
				// and its far alignment pushes the text against that edge; an item at Left 40
				// gives a marker at least 32 wide.
				text.Width = Math.Max( text.Width, bullet.Left - TextPadding );
			}
			text.Top = bullet.Top;
			// EnsureValues hid every marker; this makes each paired marker visible again.
			text.SetFlags( ElementFlags.Visible, true );
			text.Visible = true;
			text.SetDirty( false );
		}
		SetDirty( false );
	}

	const int TextPadding = 8;

	public override void RenderChildren(Graphics gr, Rectangle bounds)
	{
		if (HasChildren)
		{
			Region clip = gr.Clip;
			// Clips to the list bounds for the loop, then restores the caller's clip.
			gr.IntersectClip(bounds);
			for (int i = 0; i < Children.Count; i++)
			{
				Element ele = Children[i];
				if (ele.Visible)
				{
					Rectangle r = ele.Bounds;
					r.Offset(bounds.Location);
					if (gr.IsVisible(r))
					{
						ele.Render(gr, r);
					}
				}
			}
			gr.Clip = clip;
		}
	}

	protected override void ParseOpenTag(HtmlParser parser)
	{
		base.ParseOpenTag (parser);

		if ( Style != null && Style.EnforceRtl )
			this.RightToLeft = Style.RightToLeft;

		// The default comes from the tag, decimal for ol and disc for anything else, and a
		// recognized type value replaces it; unknown values keep the default.
		_listStyle = parser.Tag == "ol" ? ComponentState.Decimal : ComponentState.Disc;
		string type = parser.Attributes [ "type" ] as string;
		if ( type != null )
		{
			string t = type.ToLower();
			// Bullet keywords compare without regard to case, while "1", "A", "a", "I" and "i"
			// compare against the original text, because case chooses upper or lower numbering.
			if ( t == "circle" )
			{
				_listStyle = ComponentState.Circle;
			}
			else if ( t == "square" )
			{
				_listStyle = ComponentState.Square;
			}
			else if ( t == "disc" )
			{
				_listStyle = ComponentState.Disc;
			}
			else if ( type == "1" )
			{
				_listStyle = ComponentState.Decimal;
			}
			else if ( type == "A" )
			{
				_listStyle = ComponentState.UpperAlpha;
			}
			else if ( type == "a" )
			{
				_listStyle = ComponentState.LowerAlpha;
			}
			else if ( type == "I" )
			{
				_listStyle = ComponentState.UpperRoman;
			}
			else if ( type == "i" )
			{
				_listStyle = ComponentState.LowerRoman;
			}
		}
		string start = parser.Attributes["start"] as string;
		// Start is used only if it begins with a digit and parses whole. "5" numbers from 5, while
		// "5a" or an overflowing value throws, the exception is swallowed, and numbering stays at
		// 1. A leading minus fails the digit check.
		if (start != null && start.Length > 0 && Char.IsDigit(start, 0))
		{
			try 
			{
				_start = Int32.Parse(start);
			} 
			catch
			{}
		}
	}

	/// <summary>
	/// Counts item and marker children and hides every marker. When the counts match, the existing
	/// markers are kept; otherwise every marker is removed and a new one is appended for each item,
	/// numbered from _start. Returns the item count, which Layout uses to pair items with markers.
	/// </summary>
	private int EnsureValues()
	{
		int bullets = 0;
		int values = 0;
		foreach ( Element child in Children )
		{
			if ( child is MarkerElement )
			{
				child.SetFlags( Element.ElementFlags.Visible, false );
				values++;
			}
			else if ( child is ListItemDiv )
			{
				bullets++;
			}
		}

		if ( values != bullets )
		{
			// remove the "wrong" number of children
			for ( int i=0; i<Children.Count && values>0; i++ )
			{
				if ( Children[i] is MarkerElement )
				{
					// Stepping back makes the child that moved into slot i the next one examined.
					Children.RemoveAt( i );
					i--;
					values--;
				}
			}

			// add the correct number of children
			for (int i=0; i<bullets; i++)
			{
				// New markers are appended after all items, so pairing works by counting each
				// child type separately in GetBullet and GetValue.
				MarkerElement b = new MarkerElement( this, _start+i );
				b.SetFlags( Element.ElementFlags.Visible, false );
				Children.Add( b );
			}
		}

		return bullets;
	}

	/// <summary>
	/// Returns the n-th ListItemDiv child (zero-based), counting only items, or null if there are
	/// fewer.
	/// </summary>
	private ListItemDiv GetBullet( int bulletNumber )
	{
		for (int i=0; i<Children.Count; i++)
		{
			ListItemDiv bullet = Children[i] as ListItemDiv;
			if ( bullet != null )
			{
				if ( bulletNumber == 0 )
				{
					return bullet;
				}
				bulletNumber--;
			}
		}

		return null;
	}

	/// <summary>
	/// Same counting as GetBullet, but over MarkerElement children.
	/// </summary>
	private MarkerElement GetValue( int bulletNumber )
	{
		for (int i=0; i<Children.Count; i++)
		{
			Element ele = Children[i];
			if ( ele is MarkerElement )
			{
				if ( bulletNumber == 0 )
				{
					return (MarkerElement)ele;
				}
				bulletNumber--;
			}
		}

		return null;
	}

	/// <summary>
	/// Builds the numeral one decimal digit at a time, thousands first, appending the table entry
	/// for each digit: 1994 gives M, CM, XC, IV = MCMXCIV. Values below 1 or from 6000 up come back
	/// as decimal digits, so the thousands column never needs more than MMMMM.
	/// </summary>
	private static string ToRomanNumerals( int number )
	{
		if ( number < 1 || number >= 6000 )
		{
			return number.ToString();
		}

		StringBuilder sb = new StringBuilder( 15 );

		for (int i=0; i<4; i++)
		{
			int divisor = (int)Math.Pow( 10, 3-i );
			int result = number / divisor;
			number -= result * divisor;

			if ( result > 0 )
			{
				sb.Append( RomanNumerals[result-1,i] );
			}
		}

		return sb.ToString();
	}

	/// <summary>
	/// The row is the digit minus one (1 to 9) and the column is the place: thousands, hundreds,
	/// tens, ones. The null cells are thousands digits 6 to 9, which the range check excludes.
	/// </summary>
	private static string[,] RomanNumerals = new string[,]
	{
		{"M", "C", "X", "I"},
		{"MM", "CC", "XX", "II"},
		{"MMM", "CCC", "XXX", "III"},
		{"MMMM", "CD", "XL", "IV"},
		{"MMMMM", "D", "L", "V"},
		{null, "DC", "LX", "VI"},
		{null, "DCC", "LXX", "VII"},
		{null, "DCCC", "LXXX", "VIII"},
		{null, "CM", "XC", "IX"}
	};

	private class MarkerElement : TextElement
	{
		/// <summary>
		/// Characters drawn in the Wingdings font for the square, circle and disc styles.
		/// </summary>
		private const string WingdingDisc = "l";
		private const string WingdingSquare = "n";
		private const string WingdingCircle = "¡";

		private static Style _wingdingStyle;
		private static Style _normalStyle;

		/// <summary>
		/// Both shared styles right-align their text; the Wingdings one also uses a 6-point font
		/// aligned to the bottom, and every bullet marker shares it.
		/// </summary>
		static MarkerElement()
		{
			_normalStyle = CssStyleParser.CreateDefaultStyle();
			_normalStyle.HorizontalAlignment = Alignment.Far;
			_wingdingStyle = _normalStyle.Clone();
			_wingdingStyle.Font = new Font( "Wingdings", 6.0f );
			_wingdingStyle.VerticalAlignment = Alignment.Far;
		}

		public MarkerElement( HtmlListDiv div, int bulletNumber )
		{
			bool wingding = false;
			// The text is fixed at construction from the list's style at that moment; bulletNumber
			// 3 gives "3." for decimal, "c." for lower alpha and "III." for upper roman.
			switch ( div.CharacterSpacing )
			{
				case ComponentState.None2:
					Text = null;
					break;
				case ComponentState.Square:
					wingding = true;
					Text = WingdingSquare;
					break;
				case ComponentState.Circle:
					wingding = true;
					Text = WingdingCircle;
					break;
				case ComponentState.Disc:
					wingding = true;
					Text = WingdingDisc;
					break;
				case ComponentState.Decimal:
					Text = String.Format( "{0}.", bulletNumber );
					break;
				case ComponentState.LowerAlpha:
					Text = String.Format( "{0}.", (char)((int)'a' + bulletNumber - 1) );
					break;
				case ComponentState.UpperAlpha:
					Text = String.Format( "{0}.", (char)((int)'A' + bulletNumber - 1) );
					break;
				case ComponentState.LowerRoman:
					Text = String.Format( "{0}.", ((HtmlListDiv.ToRomanNumerals( bulletNumber )).ToLower()) );
					break;
				case ComponentState.UpperRoman:
					Text = String.Format( "{0}.", (HtmlListDiv.ToRomanNumerals( bulletNumber )) );
					break;
				default:
					break;
			}

			if ( wingding )
			{
				// Bullet markers get the list font's height minus 4, so the small glyph sits at
				// the bottom of that box.
				this.Height = Element.GetFont( div ).Height - 4;
				this.Style = _wingdingStyle;
			}
			else
			{
				this.Style = _normalStyle;
			}
		}
	}
}

internal class ListItemDiv : HtmlDiv
{
	public override bool CanNestDiv( string tag )
	{
		if ( tag == "tr" || tag == "td" || tag == "th" )
			return false;
		return tag != this.Tag;
	}

	public override string Tag
	{
		get { return "li"; }
	}

	public override HtmlDiv Nesting(HtmlDiv parent)
	{
		if ( parent is HtmlListDiv )
		{
			return base.Nesting (parent);
		}

		HtmlDiv sublist = null;
		int last = parent.Children.Count - 1;
		if ( last >= 0 )
		{
			sublist = parent.Children[last] as HtmlListDiv;
		}
		if (sublist == null)
		{
			sublist = HtmlDiv.CreateForTag("ul", GeneratePdfTags);
		}
		parent.Children.Add(sublist);
		return sublist;
	}
}
