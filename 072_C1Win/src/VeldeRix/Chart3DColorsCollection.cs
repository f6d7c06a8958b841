using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents a color set for <see cref="C1.Win.VeldeRix.VeldeRix"/>.
	/// </summary>
	[System.ComponentModel.Editor(typeof(C1.Win.VeldeRix.Chart3DColorsCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DColorsCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Starts as Custom so that any set of colors added directly counts as a user-defined
		/// sequence until a predefined set is chosen.
		/// </summary>
		private C1.Win.VeldeRix.ColorSetEnum m_cs = ColorSetEnum.Custom;
		internal static Color[] RainbowColors = new Color[]{Color.Red,Color.Orange,Color.Yellow,
															  Color.Green,Color.SkyBlue,
															  Color.Blue,Color.Violet};

		/// <summary>
		/// The getter first re-checks the contents, so it reports a predefined set only while the
		/// collection still holds exactly that set's colors.
		/// </summary>
		internal C1.Win.VeldeRix.ColorSetEnum ColorSet
		{
			get
			{
				CheckColorSet();
				return m_cs;
			}
			set
			{
				// Assigning the current set again returns early and leaves any edited colors in
				// place, rather than reloading the predefined colors.
				if (value == m_cs)
					return;

				m_cs = value;
				switch (value)
				{
					case ColorSetEnum.Rainbow:
						{
							Clear();
							// Uses InnerList so the per-item CollectionBase hooks are skipped
							// while the whole set is loaded; contour styles are not rebuilt here.
							this.InnerList.AddRange(RainbowColors);
							break;
						}
					case ColorSetEnum.RevRainbow:
						{
							Clear();
							this.InnerList.AddRange(RevRainbowColors);
							break;
						}
					case ColorSetEnum.BlackWhite:
						{
							Clear();
							this.InnerList.AddRange(BlackWhiteColors);
							break;
						}
					case ColorSetEnum.WhiteBlack:
						{
							Clear();
							this.InnerList.AddRange(WhiteBlackColors);
							break;
						}
					case ColorSetEnum.BlackRedYellow:
						{
							Clear();
							this.InnerList.AddRange(BlackRedYellowColors);
							break;
						}
					case ColorSetEnum.BluePink:
						{
							Clear();
							this.InnerList.AddRange(BluePinkColors);
							break;
						}
					case ColorSetEnum.BlueWhiteRed:
						{
							Clear();
							this.InnerList.AddRange(BlueWhiteRedColors);
							break;
						}
					case ColorSetEnum.GreenBlue:
						{
							Clear();
							this.InnerList.AddRange(GreenBlueColors);
							break;
						}
					case ColorSetEnum.GreenPurpleYellow:
						{
							Clear();
							this.InnerList.AddRange(GreenPurpleYellowColors);
							break;
						}
					case ColorSetEnum.RedWhite:
						{
							Clear();
							this.InnerList.AddRange(RedWhiteColors);
							break;
						}
				}
			}
		}
		/// <summary>
		/// True only when the collection has the same length as seq and every color matches in
		/// order; a reordered set does not match.
		/// </summary>
		private bool CheckSequence(Color[] seq)
		{
			if (seq.Length!=this.Count)
				return false;

			for (int i=0; i<seq.Length; i++)
			{
				if (!(seq[i].Equals(this[i])))
				{
					return false;
				}
			}		
			return true;
		}
		/// <summary>
		/// Falls back to Custom when the colors no longer match the remembered set, for example
		/// after Add, Remove or Insert, which do not touch m_cs themselves.
		/// </summary>
		private void CheckColorSet()
		{

			switch (m_cs)
			{
				case ColorSetEnum.Rainbow:
					{
						if (!CheckSequence(RainbowColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.RevRainbow:
					{
						if (!CheckSequence(RevRainbowColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.BlackWhite:
					{
						if (!CheckSequence(BlackWhiteColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.WhiteBlack:
					{
						if (!CheckSequence(WhiteBlackColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.BlackRedYellow:
					{
						if (!CheckSequence(BlackRedYellowColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.BluePink:
					{
						if (!CheckSequence(BluePinkColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.BlueWhiteRed:
					{
						if (!CheckSequence(BlueWhiteRedColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.GreenBlue:
					{
						if (!CheckSequence(GreenBlueColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.GreenPurpleYellow:
					{
						if (!CheckSequence(GreenPurpleYellowColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
				case ColorSetEnum.RedWhite:
					{
						if (!CheckSequence(RedWhiteColors))
							m_cs = ColorSetEnum.Custom;	
						break;
					}
			}
		}

		internal Chart3DContourStylesCollection ContourStyles;
		internal Chart3DColorsCollection() : base()
		{

		}
		/// <summary>
		/// Gradients need at least two colors, because each step blends Colors[index] with
		/// Colors[index + 1]. With zero or one color the list is replaced by Black and Red.
		/// </summary>
		internal void EnsureDefaultColors()
		{
			if (this.Count < 2)
			{
				base.Clear();
				this.List.Add(Color.Black);
				this.List.Add(Color.Red);
			}
		}

		/// <summary>
		/// Always replaces the contents and marks the set Custom, even if the collection already
		/// holds Black and Red.
		/// </summary>
		internal void ResetToDefault()
		{
			m_cs = ColorSetEnum.Custom;
			base.Clear();
			this.List.Add(Color.Black);
			this.List.Add(Color.Red);
		}

		/// <summary>
		/// Matches the pair that EnsureDefaultColors and ResetToDefault write: exactly two entries,
		/// Black then Red.
		/// </summary>
		internal bool IsDefault()
		{
			if (this.Count==2)
			{
				if (this[0].Equals(Color.Black))
				{
					if (this[1].Equals(Color.Red))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Gets or sets a color by index.
		/// </summary>
		public Color this[int i]
		{
			get
			{ 
				return (Color)this.InnerList[i];
			}
			set
			{
				this.List[i]=value;
			}
		}

		/// <summary>
		/// Adds a color to the collection.
		/// </summary>
		/// <param name="clr">The color to add.</param>
		/// <returns>Index of added color.</returns>
		public int Add(Color clr)
		{ 
			return this.List.Add(clr);
		}

		/// <summary>
		/// Checks if the collection contains a specified color.
		/// </summary>
		/// <param name="clr">The color to look for.</param>
		/// <returns>True if the collection contains the color, otherwise - false.</returns>
		public bool Contains(Color clr)
		{
			return (this.List.Contains(clr));
		}

		/// <summary>
		/// Copies all elements of the collection to an array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index in the array where copying begins.</param>
		public void CopyTo(Color[] array,int index)
		{
			this.List.CopyTo(array,index);
		}

		/// <summary>
		/// Searches for the specified color and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="clr">The color to look for.</param>
		/// <returns>The zero-based index of the color.</returns>
		public int IndexOf(Color clr)
		{ 
			return this.List.IndexOf(clr);
		}

		/// <summary>
		/// Removes the first occurence of the color.
		/// </summary>
		/// <param name="clr">The color to remove.</param>
		public void Remove(Color clr)
		{ 
			this.List.Remove(clr);
		}

		/// <summary>
		/// Inserts the color into a collection.
		/// </summary>
		/// <param name="index">The position to insert into.</param>
		/// <param name="clr">The color to insert.</param>
		public void Insert(int index, Color clr)
		{
			this.List.Insert(index,clr);
		}

		/// <summary>
		/// Runs only when an item is replaced through the indexer or IList. Unboxing assumes both
		/// values are Color, and ContourStyles must be set before any color is changed, or this
		/// throws.
		/// </summary>
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			Color oldClr = (Color)oldValue;
			Color newClr = (Color)newValue;

			// Assigning the same color again neither rebuilds the contours nor drops the
			// predefined set.
			if (!oldClr.Equals(newClr))
			{
				ContourStyles.RebuildContours();
				m_cs=C1.Win.VeldeRix.ColorSetEnum.Custom;
			}
		}
		#region Color Sets

		internal static Color[] RevRainbowColors = new Color[]{  Color.Violet,
																Color.Blue,Color.SkyBlue,
																Color.Green,Color.Yellow,
																Color.Orange,Color.Red};

		internal static Color[] BlackWhiteColors = new Color[]{Color.Black,Color.White};
		internal static Color[] WhiteBlackColors = new Color[]{Color.White,Color.Black};

		internal static Color[] GreenBlueColors = new Color[]{Color.Green,Color.Blue};
		internal static Color[] RedWhiteColors = new Color[]{Color.Red,Color.White};
		internal static Color[] BluePinkColors = new Color[]{Color.Blue,Color.Pink};
		internal static Color[] BlueWhiteRedColors = new Color[]{Color.Blue,Color.White,Color.Red};
		internal static Color[] BlackRedYellowColors = new Color[]{  Color.Black,
															   Color.Red,
															   Color.Yellow};

		internal static Color[] GreenPurpleYellowColors = new Color[]{Color.Green,
															  Color.Purple,
															  Color.Yellow};


		#endregion

		/// <summary>
		/// Represents a hierarchical inheritance UI type editor for
		/// the specific collection class which is located directly beneath the 
		/// <see cref="System.ComponentModel.Design.CollectionEditor"/> class in the hierarchy.
		/// </summary>
		[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public class Editor : C1.Win.DorviRoBase.c1CollectionEditor
		{
			public Editor(System.Type type) : base(type)
			{
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
			{
				if (obj is Chart3DColorsCollection)
				{
					Chart3DColorsCollection c = (Chart3DColorsCollection)obj;
					// Records the chart for the base editor; ContourStyles and its Owner must
					// already be linked.
					m_chart = c.ContourStyles.Owner.Group.yj.yl;
				}
				object val = base.EditValue (context, provider, obj);
				Chart3DColorsCollection newObj = null;
				if (val is Chart3DColorsCollection)
				{
					newObj = (Chart3DColorsCollection)val;
				}
				// Rebuilds once after the dialog closes, so the fill gradient reflects any colors
				// added or removed during the edit.
				if (newObj!=null)
					newObj.ContourStyles.RebuildContours();
				return val;

			}
		}
	}

}
