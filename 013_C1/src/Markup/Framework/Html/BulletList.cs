/*
 * Lays out and draws HTML ul/ol lists. The list's children are ListItem blocks, and before each
 * layout pass Paint makes sure there is one BulletItem marker for each item. It then lays the list
 * out through the base class and sizes and places each marker beside its item. ParseAttributes
 * sets the marker style and first number from the tag, its type attribute and its start attribute.
 * Each BulletItem turns that style and its number into text: a glyph drawn in Wingdings, a
 * decimal, a letter, or a Roman numeral built from the static table.
 */
using System;
using System.Drawing;
using System.Text;
using C1.Framework;
using BulletStyle = System.Web.UI.WebControls.BulletStyle;

namespace Markup.Framework.Html
{
	internal class BulletList : HtmlContext 
	{
		const int bulletIndent = 10;
		const int romanLimit = 60;

		/// <summary>
		/// Roman digit strings indexed [digit - 1, place], where place 0 is thousands, 1 hundreds,
		/// 2 tens and 3 ones. The thousands column is filled only for digits 1 to 5, which matches
		/// the under-6000 range that ToRoman accepts.
		/// </summary>
		static string[,] roman;

		static BulletList() 
		{
			roman = new string[9,4];
	
			// M
			roman[0,0] = "M"; 
			roman[0,1] = "C"; 
			roman[0,2] = "X"; 
			roman[0,3] = "I"; 

			// MM
			roman[1,0] = "MM"; 
			roman[1,1] = "CC"; 
			roman[1,2] = "XX"; 
			roman[1,3] = "II"; 

			// MMM
			roman[2,0] = "MMM"; 
			roman[2,1] = "CCC"; 
			roman[2,2] = "XXX"; 
			roman[2,3] = "III"; 

			// "MMMM"
			roman[3,0] = "MMMM"; 
			roman[3,1] = "CD"; 
			roman[3,2] = "XL"; 
			roman[3,3] = "IV"; 

			// "MMMMM"
			roman[4,0] = "MMMMM"; 
			roman[4,1] = "D"; 
			roman[4,2] = "L"; 
			roman[4,3] = "V"; 

			roman[5,1] = "DC"; 
			roman[5,2] = "LX"; 
			roman[5,3] = "VI"; 

			roman[6,1] = "DCC"; 
			roman[6,2] = "LXX"; 
			roman[6,3] = "VII"; 

			roman[7,1] = "DCCC"; 
			roman[7,2] = "LXXX"; 
			roman[7,3] = "VIII"; 

			roman[8,1] = "CM"; 
			roman[8,2] = "XC"; 
			roman[8,3] = "IX"; 
		}

		/// <summary>
		/// Both constructors assign this field, so the initializer value never survives; the
		/// parameterless constructor picks Disc.
		/// </summary>
		private BulletStyle bulletStyle = BulletStyle.Square;
		/// <summary>
		/// First number given to the markers; only a start attribute that parses changes it,
		/// otherwise it stays 1.
		/// </summary>
		private int itemStart = 1;

		public BulletList(BulletStyle bulletStyle) 
		{
			this.bulletStyle = bulletStyle;
		}

		public BulletList() : this(BulletStyle.Disc) 
		{
		}

		public BulletStyle GetStyle() 
		{
			return this.bulletStyle;
		}

		public void SetStyle(BulletStyle value) 
		{
			// Layout is invalidated only when the style really changes. Markers that already exist
			// keep their text unless CreateMissingContainers rebuilds them because their count no
			// longer matches the items.
			if (this.bulletStyle != value) 
			{
				this.bulletStyle = value;
				InvalidateLayout();
			}
		}


		public override void Paint(System.Drawing.Graphics g) 
		{
			// Returns the number of ListItem children; after this call Blocks holds as many
			// markers as items.
			int numOfItems = CreateMissingContainers();

			if (this.Style != null) 
			{
				// For Roman lists with at least 18 items, a bottom border thickness below
				// romanLimit is raised to romanLimit. The change is written back into Style, so it
				// stays for later passes.
				if (this.Style.BorderThickness.Bottom < romanLimit && numOfItems >= 18)
				{
					if (this.bulletStyle == BulletStyle.UpperRoman || this.bulletStyle == BulletStyle.LowerRoman) 
					{
						TextSize t = this.Style.BorderThickness;
						t.Bottom = romanLimit;

						this.Style.BorderThickness = t;
					}
				}
			}


			// Items are laid out first because the marker placement below reads each item's Left
			// and Top, so this call must come before the loop.
			base.Paint (g);


			// Pairs the ix-th item with the ix-th marker by order among their own kind; each
			// lookup rescans Blocks from the start.
			for (int ix = 0; ix < numOfItems; ix++) 
			{
				ListItem itemBlock = GetItem(ix);
				BulletItem block = GetBullet(ix);

				block.Paint(g);

				// The marker widens to fill the gap left of its item, minus bulletIndent. An item
				// at Left 40 gives a marker at least 30 wide; a marker that is already wider keeps
				// its width.
				block.Width = Math.Max(block.Width, itemBlock.Left - bulletIndent);
				block.Top = itemBlock.Top;
				
				// Flags the marker as positioned, valid and finished laying out;
				// CreateMissingContainers clears Position again at the start of the next pass.
				block.SetState(HtmlNode.BoxState.Position, true);
				block.SetValid(true);

				block.SetLayouting(false);

			}

			SetLayouting(false);
		}


		public override void PaintItems(System.Drawing.Graphics g, System.Drawing.Rectangle rect) 
		{

			if (this.HasChildNodes) 
			{
				// The caller's clip is saved and restored after the loop, so children are clipped
				// to rect only while they draw.
				System.Drawing.Region regClip = g.Clip;

				g.IntersectClip(rect);
				for (int ix = 0; ix < this.Blocks.Count; ix++) 
				{
					HtmlNode block = Blocks[ix];

					if (!block.Visible)
						continue;

					// Child bounds are relative to the list, so offsetting by rect's corner gives
					// drawing coordinates. Children outside the visible clip are skipped.
					System.Drawing.Rectangle rect2 = block.Bounds;
					rect2.Offset(rect.Location);

					if (g.IsVisible(rect2))
						block.Draw(g, rect2);
				}
				g.Clip = regClip;

			}
		}
		protected override void ParseAttributes(HtmlReader tag) 
		{
			base.ParseAttributes (tag);

			// Each parse resets the style to the tag's default, Numbered for ol and Disc for any
			// other tag; a type attribute may then override it.
			if (tag.TagName == "ol") 
			{
				this.bulletStyle = BulletStyle.Numbered;
			} else 
			{
				this.bulletStyle = BulletStyle.Disc;
			}

			string attrType = tag.Attributes["type"] as string;

			if (attrType != null) 
			{
				string type = attrType.ToLower();
				// Keyword values are matched without regard to case. Numbering codes are matched
				// on the raw value because "A"/"a" and "I"/"i" differ only in case. Any other
				// value leaves the tag default.
				switch (type) 
				{
					case "circle":
						this.bulletStyle = BulletStyle.Circle;
						break;
					case "square":
						this.bulletStyle = BulletStyle.Square;
						break;
					case "disc":
						this.bulletStyle = BulletStyle.Disc;
						break;
					default:
						switch (attrType) 
						{
							case "1":
								this.bulletStyle = BulletStyle.Numbered;
								break;
							case "A":
								this.bulletStyle = BulletStyle.UpperAlpha;
								break;
							case "a":
								this.bulletStyle = BulletStyle.LowerAlpha;
								break;
							case "I":
								this.bulletStyle = BulletStyle.UpperRoman;
								break;
							case "i":
								this.bulletStyle = BulletStyle.LowerRoman;
								break;
						}
						break;
				}
			}

			string attrStart = tag.Attributes["start"] as string;
			// Only a value that starts with a digit is tried. A failed parse, such as "12x" or a
			// number too large for an int, is swallowed and itemStart keeps its value.
			if (attrStart != null && attrStart.Length > 0 && Char.IsDigit(attrStart, 0)) 
			{
				try 
				{
					itemStart = int.Parse(attrStart);
				} 
				catch 
				{
				}
			}
		}


		private int CreateMissingContainers() 
		{
			// cntr counts the ListItem children and missingContainers counts the existing
			// BulletItem markers.
			int cntr = 0;
			int missingContainers = 0;
			foreach (HtmlNode block in this.Blocks) 
			{
				if (block is BulletItem) 
				{
					block.SetState(HtmlNode.BoxState.Position, false);
					missingContainers++;
				} 
				else if (block is ListItem) 
				{
					cntr++;
				}
			}

			// Markers are rebuilt only when the counts differ. All old markers are removed, then
			// one per item is appended at the end of Blocks, numbered from itemStart: with start 5
			// and three items they get 5, 6 and 7.
			if (missingContainers != cntr) 
			{
				for (int ix = 0; ix < this.Blocks.Count && missingContainers > 0; ix++) 
				{
					HtmlNode block = this.Blocks[ix];

					if (block is BulletItem) 
					{
						this.Blocks.RemoveAt(ix);
						// Steps back so the element that shifted into slot ix after RemoveAt is
						// also examined.
						ix--;
						missingContainers--;
					}
				}

				for (int ix = 0; ix < cntr; ix++) 
				{
					BulletItem newBlock = new BulletItem(this, itemStart + ix);
					newBlock.SetState(HtmlNode.BoxState.Position, false);
					this.Blocks.Add(newBlock);
				}
			}

			return cntr;
		}

		/// <summary>
		/// Returns the index-th ListItem among Blocks, skipping other children, or null when there
		/// are fewer items.
		/// </summary>
		private ListItem GetItem(int index) 
		{
			for (int ix = 0; ix < this.Blocks.Count; ix++) 
			{
				ListItem block = this.Blocks[ix] as ListItem;
				if (block != null) 
				{
					if (index == 0) 
					{
						return block;
					}
					index--;
				}
			}
			return null;
		}

	
		private BulletItem GetBullet(int index) 
		{
			for (int ix = 0; ix < this.Blocks.Count; ix++) 
			{
				HtmlNode block = this.Blocks[ix];
				if (block is BulletItem) 
				{
					if (index == 0) 
					{
						return (BulletItem)block;
					}
					index--;
				}
			}
			return null;
		}

		
		/// <summary>
		/// Builds the numeral one decimal place at a time from the table for 1 to 5999; any other
		/// number comes back as plain digits. For 1994, 1 thousand gives "M", 9 hundreds "CM", 9
		/// tens "XC" and 4 ones "IV", which makes "MCMXCIV".
		/// </summary>
		private static string ToRoman(int number) 
		{
			if (number >= 1 && number < 6000) 
			{  //empiric limits 
				StringBuilder roman = new StringBuilder(15);
				for (int i = 0; i < 4; i++) 
				{
					int scale = (int)Math.Pow(10, 3 - i);
					int n = number / scale;
					number -= n * scale;
					if (n > 0) 
					{
						roman.Append(BulletList.roman[n-1,i]);
					}
				}
				return roman.ToString();
			} else 
			{
				return number.ToString();
			}
		}

		/// <summary>
		/// Marker block shown left of one list item; its text is fixed at construction from the
		/// owning list's style and the item's number.
		/// </summary>
		class BulletItem : TextBox 
		{

			/// <summary>
			/// These strings are drawn in the Wingdings font set by mBulletContainerStyle, not as
			/// ordinary text.
			/// </summary>
			const string bulletDisc = "l";
			const string bulletSquare = "n";
			const string bulletCircle = "¡";

			static HtmlAttributes mStyle;
			static HtmlAttributes mBulletContainerStyle;

			static BulletItem() 
			{
				// Both styles are shared by every marker. mStyle displays as a block, and the
				// container style derives from it with a 6pt Wingdings font and block content
				// display.
				mStyle = StyleParser.CreateDefaultStyle();
				mStyle.SetDisplay(DisplayMode.Block);

				mBulletContainerStyle = mStyle.Create();
				mBulletContainerStyle.SetFont(new Font("Wingdings", 6f));
				mBulletContainerStyle.SetContentDisplay(DisplayMode.Block);
			}


			public BulletItem(BulletList utils, int number) 
			{
				bool bSetBulletFontFamily = false;
				this.SetStyle(mStyle);

				switch (utils.GetStyle()) 
				{
					case BulletStyle.NotSet:
						this.SetText(null);
						break;
					case BulletStyle.Square:
						bSetBulletFontFamily = true;
						this.SetText(bulletSquare);
						break;
					case BulletStyle.Circle:
						bSetBulletFontFamily = true;
						this.SetText(bulletCircle);
						break;
					case BulletStyle.Disc:
						bSetBulletFontFamily = true;
						this.SetText(bulletDisc);
						break;
					case BulletStyle.Numbered:
						this.SetText(string.Format("{0}.", number));
						break;
					case BulletStyle.LowerAlpha:
						// Letters count from 'a' or 'A': number 1 gives "a." and 3 gives "c.".
						this.SetText(string.Format("{0}.", (char)(number + (int)'a' - 1)));
						break;
					case BulletStyle.UpperAlpha:
						this.SetText(string.Format("{0}.", (char)(number + (int)'A' - 1)));
						break;
					case BulletStyle.LowerRoman:
						this.SetText(string.Format("{0}.", ToRoman(number).ToLower()));
						break;
					case BulletStyle.UpperRoman:
						this.SetText(string.Format("{0}.", ToRoman(number)));
						break;
				}

				// Only glyph bullets take a font size of the owning list's text height minus 2 and
				// switch to the Wingdings style; other markers keep mStyle.
				if (bSetBulletFontFamily) 
				{
					this.SetFontSize(TextStyle.GetRectangle(utils).Height - 2);
					this.SetStyle(mBulletContainerStyle);
				}
			}
		} 

		
	}



}
