/*
 * Renders an HTML ol or ul list as a block whose children are list items plus one bullet element
 * per item, paired by order. Layout keeps the bullet count equal to the item count, widens the
 * left margin for long Roman lists, swaps margins for right-to-left while the base class lays out
 * the items, then places each bullet beside its item. Bullets get their text from the list style
 * and their ordinal, drawing symbols in a separate font; Roman numerals come from a static digit
 * table.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Security.Cryptography;

namespace C1.Framework.Html
{
	internal class HtmlList : HtmlDiv
	{
		private const int SPACING = 10;
		private const int ROMANMARGIN = 60;

		/// <summary>
		/// Indexed by digit value minus one and by place, thousands through units; the thousands
		/// column only goes up to five.
		/// </summary>
		private static string[,] _romanDigits;
	
		BulletStyle _bulletStyle = BulletStyle.Square;
		/// <summary>
		/// Ordinal of the first bullet, taken from the start attribute.
		/// </summary>
		int _start = 1;
		
		public HtmlList(BulletStyle listStyle)
		{
			_bulletStyle = listStyle;
		}
		public HtmlList() : this(BulletStyle.Disc)
		{
		}

		public BulletStyle BulletStyle 
		{
			get 
			{
				return _bulletStyle;
			}
			set 
			{
				if (_bulletStyle != value)
				{
					_bulletStyle = value;
					SetDirty();
				}
			}
		}

		public override void Layout(Graphics g)
		{
			int count = PreProcess();
			
			if (Style != null)
			{
				Thickness margins = Style.Margins;
				// Roman lists with 18 or more items get at least ROMANMARGIN of left margin; the
				// margin value is read, changed and written back whole.
				if (margins.Left < ROMANMARGIN)
				{
					if (count >= 18)
					{
						if (_bulletStyle == BulletStyle.UpperRoman || _bulletStyle ==  BulletStyle.LowerRoman)                        
						{
							margins = this.Style.Margins;
							margins.Left = ROMANMARGIN;
							this.Style.Margins = margins;		
						}
					}
				}
			}
		
			bool rtl = RenderFromRightToLeft();
			if (Style != null)
			{				
				// Margins are swapped before base layout and swapped back afterwards, so items are
				// indented from the right in right-to-left mode and the style ends as it was.
				if (rtl) 
                	Style.Margins = Style.Margins.SwapLeftRight();
			}

			base.Layout(g);
			
			for (int i = 0; i < count; i++)
			{
				HtmlListItem li = GetItem(i);
				HtmlBullet b = GetBullet(i);
				b.Layout(g);
				// A bullet fills at least the space left of its item minus SPACING, so its
				// far-aligned text ends near the item; an item Left of 40 gives a width of at
				// least 30.
				b.Width = Math.Max(b.Width, li.Left - SPACING);
				b.Top = li.Top;
				if (rtl)
					b.Left = Width - b.Width;
				b.SetFlags(ElementFlags.NoWrap, true);
				b.Visible = true;
				b.SetDirty(false);
			}
			if (Style != null)
			{
				if (rtl) 
					Style.Margins = Style.Margins.SwapLeftRight();
			}
			SetDirty(false);
		}

		public override void RenderChildren(Graphics g, Rectangle r)
		{
			if (HasChildren)
			{
				// The clip is narrowed to r while children draw and restored afterwards, so
				// bullets and items cannot paint outside the list.
				Region oldClip = g.Clip;
				g.IntersectClip(r);
				for (int i = 0; i < Children.Count; i++) 
				{
					Element e = Children[i];
					if (e.Visible) 
					{
						Rectangle bounds = e.Bounds;
						bounds.Offset(r.Location);
						if (g.IsVisible(bounds))
							e.Render(g, bounds);
					}
				}
				g.Clip = oldClip;
			}
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			base.ParseOpenTag (parser);
			
			// ol defaults to numbers and anything else to discs; the type attribute overrides
			// this, matching circle, square and disc case-insensitively and 1, A, a, I, i exactly,
			// while unknown values keep the default.
			_bulletStyle = (parser.Tag == "ol") ? BulletStyle.Numbered : BulletStyle.Disc;
			string val = parser.Attributes["type"] as string;
			if (val != null) 
			{
				string lval = val.ToLower();
				if (lval == "circle")
					_bulletStyle = BulletStyle.Circle;
				else if (lval == "square")
					_bulletStyle = BulletStyle.Square;
				else if (lval == "disc")
					_bulletStyle = BulletStyle.Disc;
				else if (val == "1")
					_bulletStyle = BulletStyle.Numbered;
				else if (val == "A")
					_bulletStyle = BulletStyle.UpperAlpha;
				else if (val == "a")
					_bulletStyle = BulletStyle.LowerAlpha;
				else if (val == "I")
					_bulletStyle = BulletStyle.UpperRoman;
				else if (val == "i")
					_bulletStyle = BulletStyle.LowerRoman;
			}

			string start = parser.Attributes["start"] as string;
			// Only values starting with a digit are parsed, so negative numbers are ignored;
			// failures such as "3x" or overflow leave _start unchanged.
			if (start != null && start.Length > 0  && char.IsDigit(start, 0))
			{
				try 
				{
					this._start = int.Parse(start);
				}
				catch{}
			}
		}

		/// <summary>
		/// Counts bullets and items, clearing NoWrap on existing bullets. When the counts differ,
		/// every bullet is removed and one new bullet per item is appended, numbered from _start,
		/// so bullets follow the items in Children. Returns the item count.
		/// </summary>
		int PreProcess()
		{
			int n = 0, m = 0;
			foreach (Element e in Children) 
			{
				if (e is HtmlBullet)
				{
					e.SetFlags(ElementFlags.NoWrap, false);
					m++;
				}
				else if (e is HtmlListItem)
					n++;
			}
			if (m != n)
			{
				for (int i = 0; i < Children.Count && m > 0; i++)
				{
					if (Children[i] is HtmlBullet)
					{
						Children.RemoveAt(i);
						i--;
						m--;
					}
				}
				for (int i = 0; i < n; i++)
				{
					HtmlBullet b = new HtmlBullet(this, _start + i);
					b.SetFlags(ElementFlags.NoWrap, false);
					Children.Add(b);
				}
			}
			return n;
		}

		/// <summary>
		/// Returns the index-th list item in child order, or null when there are fewer; GetBullet
		/// does the same for bullets.
		/// </summary>
		HtmlListItem GetItem(int index)
		{
			for (int i = 0; i < Children.Count; i++) 
			{
				HtmlListItem li = Children[i] as HtmlListItem;
				if (li != null) 
				{
					if (index == 0) return li;
					index--;
				}
			}
			return null;
		}

		HtmlBullet GetBullet(int index)
		{
			for (int i = 0; i < Children.Count; i++) 
			{
				Element e = Children[i];
				if (e is HtmlBullet) 
				{
					if (index == 0) return (HtmlBullet)e;
					index--;
				}
			}
			return null;
		}

		class HtmlBullet : TextElement
		{
			const string DISC = "l";
			const string SQUARE = "n";
			const string CIRCLE = "\xA1";

			static Style _symbolStyle;
			static Style _normalStyle;

			/// <summary>
			/// These styles are shared by all bullets: the normal one aligns text to the far side,
			/// and the symbol one copies it with a small Wingdings font aligned to the bottom.
			/// </summary>
			static HtmlBullet()
			{			
				_normalStyle = Css.CreateNewStyle();
				_normalStyle.HorizontalAlignment = Alignment.Far;
				
				_symbolStyle = _normalStyle.Clone();
				_symbolStyle.Font = new Font("Wingdings", 6);
				_symbolStyle.VerticalAlignment = Alignment.Far;										
			}
			
			public HtmlBullet(HtmlList list, int index)
			{
				string postFormat = list.RenderStyle.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? ".{0}" : "{0}.";
				bool isSymbol = false;
				Style = _normalStyle;

				switch (list.BulletStyle) 
				{
					case BulletStyle.NotSet:
						Text = null;
						break;
					case BulletStyle.Square:
						isSymbol = true;
						Text = SQUARE;
						break;
					case BulletStyle.Circle:
						isSymbol = true;
						Text = CIRCLE;
						break;
					case BulletStyle.Disc:
						isSymbol = true;
						Text = DISC;
						break;
					case BulletStyle.Numbered:
						Text = string.Format(postFormat, index);
						break;
					case BulletStyle.LowerAlpha:
						// Letters count from index 1: 1 gives "a." and 3 gives "c.".
						Text = string.Format(postFormat, (char)((int)'a' + index - 1));
						break;
					case BulletStyle.UpperAlpha:
						Text = string.Format(postFormat, (char)((int)'A' + index - 1));
						break;
					case BulletStyle.LowerRoman:
						Text = string.Format(postFormat, IntToRoman(index).ToLower());
						break;
					case BulletStyle.UpperRoman:
						Text = string.Format(postFormat, IntToRoman(index));
						break;
				}
				if (isSymbol)
				{		
					// The symbol height is the normal style's font height less two, read before
					// the style switches to the symbol font.
					Height = Style.GetFont(list).Height - 2;
					Style = _symbolStyle;					
				}

			}
		}

		static HtmlList()
		{
			string[,] digits = new string[9,4];
			digits[0,0] = "M";
			digits[0,1] = "C";
			digits[0,2] = "X";
			digits[0,3] = "I";
			digits[1,0] = "MM";
			digits[1,1] = "CC";
			digits[1,2] = "XX";
			digits[1,3] = "II";
			digits[2,0] = "MMM";
			digits[2,1] = "CCC";
			digits[2,2] = "XXX";
			digits[2,3] = "III";
			digits[3,0] = "MMMM";
			digits[3,1] = "CD";
			digits[3,2] = "XL";
			digits[3,3] = "IV";
			digits[4,0] = "MMMMM";
			digits[4,1] = "D";
			digits[4,2] = "L";
			digits[4,3] = "V";
			digits[5,1] = "DC";
			digits[5,2] = "LX";
			digits[5,3] = "VI";
			digits[6,1] = "DCC";
			digits[6,2] = "LXX";
			digits[6,3] = "VII";
			digits[7,1] = "DCCC";
			digits[7,2] = "LXXX";
			digits[7,3] = "VIII";
			digits[8,1] = "CM";
			digits[8,2] = "XC";
			digits[8,3] = "IX";			
			_romanDigits = digits;
		}

		/// <summary>
		/// Returns decimal text for values outside 1 to 5999. Otherwise it takes the thousands,
		/// hundreds, tens and units digits in turn and appends the table entry for each nonzero
		/// one: 1994 gives M, CM, XC, IV, so "MCMXCIV".
		/// </summary>
		private static string IntToRoman(int value)
		{
			const int AI = 6000;  // upper bound of the supported range

			// defensive programming!
			if (value < 1 || value >= AI)
				return value.ToString();
			
			StringBuilder sb = new StringBuilder(15);
			
			for (int i = 0; i < 4; i++)
			{
				int j = (int)Math.Pow(10, (3 - i));
				int l = value / j ;
				value -= l *  j;
				if (l > 0)
				{
					string a = _romanDigits[l-1, i];
					sb.Append(a);
				}
			}
			return sb.ToString();		
		}
	}
			
	/// <summary>
	/// A list item refuses to nest tr or td cells or another element with its own tag, li.
	/// </summary>
	internal class HtmlListItem : HtmlDiv
		{
			public override bool CanNestDiv(string nestedDivTag)
			{
				if (nestedDivTag == "tr" ||
					nestedDivTag == "td")
					return false;
				return nestedDivTag != this.Tag;
			}
	
			public override string Tag
			{
				get
				{
					return "li";
				}
			}
		}
	}
