/*
 * Holds the ordered gradient colors for contour styles and tracks which predefined set, if any,
 * they came from. Assigning ColorSet loads one of the static arrays. Reading it compares the
 * current contents with the array for the remembered set and falls back to Custom once they
 * differ. Inserts, removals and indexer writes call Rebuild on the linked
 * Chart3DContourStylesCollection and mark the set as Custom. OnSetComplete calls ContourStyles
 * without checking for null, so the link is expected to be set before a color is replaced.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.VeldeRix
{
	[Editor(typeof(C1.Win.VeldeRix.Chart3DColorsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DColorsCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Remembered predefined set; it can lag behind the contents until TestColorsChanged
		/// compares them.
		/// </summary>
		private ColorSetEnum colorSet;
		internal Chart3DContourStylesCollection ContourStyles;

		/// <summary>
		/// Standard colors sets
		/// </summary>
		static internal Color[] RainbowColors = new Color[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.SkyBlue, Color.Blue, Color.Violet };
		/// <summary>
		/// Color is a value type, so AddRange puts copies into the collection, and later edits to
		/// the collection leave these shared arrays unchanged.
		/// </summary>
		static internal Color[] RevRainbowColors = new Color[] { Color.Violet, Color.Blue, Color.SkyBlue, Color.Green, Color.Yellow, Color.Orange, Color.Red };
		
		static internal Color[] BlackWhiteColors = new Color[] { Color.Black, Color.White };
		static internal Color[] WhiteBlackColors = new Color[] { Color.White, Color.Black };
		static internal Color[] GreenBlueColors = new Color[] { Color.Green, Color.Blue };
		static internal Color[] RedWhiteColors = new Color[] { Color.Red, Color.White };

		static internal Color[] BluePinkColors = new Color[] {Color.Blue, Color.Pink};
		static internal Color[] BlueWhiteRedColors = new Color[] {Color.Blue, Color.White, Color.Red};
		static internal Color[] BlackRedYellowColors = new Color[] {Color.Black, Color.Red, Color.Yellow};
		static internal Color[] GreenPurpleYellowColors = new Color[] {Color.Green, Color.Purple, Color.Yellow};


		// return true if currents set of colors equals array of colors
		private bool EqualsInternal(Color[] compareArray)
		{
			// Order matters: lengths must match and each position must hold an equal Color.
			if(compareArray.Length!=Count)
				return false;
			for(int i=0; i<compareArray.Length;i++)
			{
				if(!compareArray[i].Equals(this[i]))
					return false;
			}
			return true;
		}

		// test whether array of colors was changed
		// if colors are not belong to any set -> type of color set = Custom
		private void TestColorsChanged()
		{
			// Only demotes to Custom and never promotes, so a Custom collection that happens to
			// match a predefined array stays Custom.
			switch(colorSet)
			{
				case ColorSetEnum.Rainbow:  if (!EqualsInternal(RainbowColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.RevRainbow: if (!EqualsInternal(RevRainbowColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.BlackWhite: if (!EqualsInternal(BlackWhiteColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.WhiteBlack: if (!EqualsInternal(WhiteBlackColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.BlackRedYellow: if (!EqualsInternal(BlackRedYellowColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.BluePink: if (!EqualsInternal(BluePinkColors)) colorSet = ColorSetEnum.Custom; break;			
				case ColorSetEnum.BlueWhiteRed: if (!EqualsInternal(BlueWhiteRedColors)) colorSet = ColorSetEnum.Custom; break;					
				case ColorSetEnum.GreenBlue: if (!EqualsInternal(GreenBlueColors)) colorSet = ColorSetEnum.Custom; break;
				case ColorSetEnum.GreenPurpleYellow: if (!EqualsInternal(GreenPurpleYellowColors)) colorSet = ColorSetEnum.Custom; break;				
				case ColorSetEnum.RedWhite: if (!EqualsInternal(RedWhiteColors)) colorSet = ColorSetEnum.Custom; break;					
			}
		}

		/// <summary>
		/// Gets or sets type of color set
		/// </summary>
		internal ColorSetEnum ColorSet
		{
			// The getter has a side effect: it may change colorSet to Custom before returning.
			get{TestColorsChanged(); return colorSet;}
			set
			{
				// Setting the set the field already holds does nothing.
				if(value==colorSet)return;
				colorSet = value;

				switch(value)
				{
					// Custom keeps the current colors as they are.
					case ColorSetEnum.Custom:return;
					// Clear runs through CollectionBase, but InnerList.AddRange bypasses
					// OnInsertComplete, so loading a preset triggers no Update here.
					// Chart3DContourStyles.ColorSet rebuilds the styles afterwards.
					case ColorSetEnum.Rainbow: this.Clear(); this.InnerList.AddRange(RainbowColors); break;
					case ColorSetEnum.RevRainbow: this.Clear(); this.InnerList.AddRange(RevRainbowColors); break;
					case ColorSetEnum.BlackWhite: this.Clear(); this.InnerList.AddRange(BlackWhiteColors); break;
					case ColorSetEnum.WhiteBlack: this.Clear(); this.InnerList.AddRange(WhiteBlackColors); break;
					case ColorSetEnum.BlackRedYellow: this.Clear(); this.InnerList.AddRange(BlackRedYellowColors); break;
					case ColorSetEnum.BluePink: this.Clear(); this.InnerList.AddRange(BluePinkColors); break;
					case ColorSetEnum.BlueWhiteRed: this.Clear(); this.InnerList.AddRange(BlueWhiteRedColors); break;
					case ColorSetEnum.GreenBlue: this.Clear(); this.InnerList.AddRange(GreenBlueColors); break;
					case ColorSetEnum.GreenPurpleYellow: this.Clear(); this.InnerList.AddRange(GreenPurpleYellowColors); break;
					case ColorSetEnum.RedWhite: this.Clear(); this.InnerList.AddRange(RedWhiteColors); break;
				}
			}
		}

		internal Chart3DColorsCollection()
		{
		}

		// if colors collection isn't defined initialize it with default values: {Black,Red}
		internal void EnsureDefaultColors()
		{
			// An empty or one-color collection is replaced by Black then Red; two or more colors
			// are kept. Each List.Add goes through OnInsertComplete and so through Update.
			if(Count<2)
			{
				Clear();
				List.Add(Color.Black);
				List.Add(Color.Red);
			}
		}

		// assign default colors
		internal void ResetColors()
		{
			// Unlike EnsureDefaultColors, this always replaces the contents, and it also marks the
			// set as Custom.
			colorSet = ColorSetEnum.Custom;
			Clear();
			this.List.Add(Color.Black);
			this.List.Add(Color.Red);
		}

		// return true if current chart contour properties are set by default
		internal bool IsDefaultColors()
		{
			// Matches only exactly two colors, Black then Red, in that order.
			if(Count == 2 && this[0].Equals(Color.Black) && this[1].Equals(Color.Red))
				return true;
			return false;
		}

		/// <summary>
		/// Gets or sets color in position i
		/// </summary>
		public Color this[int i] 
		{
			get{return (Color)InnerList[i];}
			set
			{
				// Writes InnerList directly and calls OnSetComplete itself, so CollectionBase's
				// OnSet and OnValidate hooks are skipped but the rebuild logic still runs.
				Color oldValue = (Color)InnerList[i];
				InnerList[i] = value;
				OnSetComplete(i,oldValue,value);
			}
		}

		/// <summary>
		/// Adds color to the collection
		/// </summary>
		public int Add(Color clr) 
		{
			return List.Add(clr);
		}

		public bool Contains(Color clr) 
		{
			return List.Contains(clr);
		}

		public void CopyTo(Color[] array, int index)
		{
			List.CopyTo(array, index);
		}
		
		/// <summary>
		/// Gets index of color in collection
		/// </summary>
		/// <param name="clr"></param>
		/// <returns></returns>
		public int IndexOf(Color clr) 
		{
			return List.IndexOf(clr);
		}

		public void Remove(Color clr) 
		{
			List.Remove(clr);
		}

		public void Insert(int index, Color clr) 
		{
			List.Insert(index, clr);
		}

		/// <summary>
		/// Re-entrancy guard: while it is true, Update does nothing, so a rebuild started by Update
		/// cannot start another.
		/// </summary>
		internal bool ColorsChanging
		{
			get{return _colorsChanging;}
			set
			{
				_colorsChanging = value;
			}
		}

		private bool _colorsChanging = false;

		private bool isMyChart
		{
			get
			{
				// Any exception along the owner chain, such as a null ContourStyles or Parent, is
				// swallowed and yields false. Outside design mode, inserts and removals therefore
				// rebuild nothing.
				bool b = false;
				try
				{
					b = ContourStyles.Owner!=null && ContourStyles.Owner.Owner.Parent.chart.IsDesignMode;
				}
				catch{}
				return b;

			}
		}

		private void Update()
		{
			// Rebuilds only in design mode, when no rebuild is already running, and when at least
			// two colors exist.
			if(isMyChart && !ColorsChanging && Count > 1)
			{
				ColorsChanging = true;
				ContourStyles.Rebuild();
				colorSet = ColorSetEnum.Custom;
				ColorsChanging = false;
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			Update();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			Update();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			Color old = (Color)oldValue;
			Color newC = (Color)newValue;
			// Unlike Update, replacing a color rebuilds whatever the mode or count. Writing an
			// equal color changes nothing.
			if(!old.Equals(newC))
			{
				ContourStyles.Rebuild();
				colorSet = ColorSetEnum.Custom;
			}
		}
	}
}
