/*
 * Keeps the chart styles and makes the groups object the owner of each style whenever it is added,
 * read or re-parented. When CollectionBase finishes inserting a style, OnInsertComplete fills any
 * empty line color, symbol color or unset symbol shape. The colors come from a palette and the
 * shape from a cycle, both keyed by the style's position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.VeldeRix
{
	[Editor(typeof(Chart3DStylesCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DStylesCollection : NotifiersCollection
	{
		internal Chart3DStylesCollection(): base(null)
		{
		}
		internal Chart3DGroups groupsOwner;
		internal Chart3DGroups Parent
		{
			get
			{
				return groupsOwner;
			}
			set
			{
				groupsOwner = value;
				foreach(object obj in this)
				   ((Chart3DStyle)obj).SetOwner(groupsOwner);
			}
		}

		public Chart3DStyle this[int index]
		{
			get
			{ 
				if (index < 0 || index >= Count)
					throw new IndexOutOfRangeException();
				Chart3DStyle obj =  (Chart3DStyle)List[index];
				obj.SetOwner(groupsOwner);
				return obj;
			}
			
			set
			{ 
				if (index < 0 || index >= Count)
					throw new IndexOutOfRangeException();

				List[index] = value; 
				this[index].SetOwner(groupsOwner);
			}
		}
		internal Chart3DStyle GetOrCreateStyle(int n)
		{
			// Grows the list until index n exists: with Count 1 and n 3, three styles are added,
			// and each goes through OnInsertComplete.
			while(n >= Count) 
				this.AddNewStyle();
			Chart3DStyle result =  (Chart3DStyle)List[n];
			result.SetOwner(groupsOwner);
			return result;
		}
		
		
		public int Add(Chart3DStyle style)
		{
			int n = this.List.Add(style);
			style.SetOwner(groupsOwner);
			return n;
		}
		
		public Chart3DStyle AddNewStyle()
		{
			Chart3DStyle style = new Chart3DStyle();
			List.Add(style);
			style.SetOwner(groupsOwner);
			return style;
		}

		internal static int CycleEnumValue(Type type, int val)
		{
			Array arr = Enum.GetValues(type);
			int i = arr.Length;
			// Maps val into 1..Length-1: for an enum with 5 values, val 6 gives 6 % 4 + 1 = 3.
			return (val % (i-1)) + 1;
		}
		
		internal static Color GetPaletteColor(int index)
		{
			Color c = Color.Black;
			// Wraps the index into 1..140 before lookup: index 0 gives 17, and index 124 gives 1.
			// The color is the value of the property at that position in the Color type's property
			// array, read with no target object.
			index = (index+16) % 140+1;
			c = (Color)c.GetType().GetProperties()[index].GetValue(null,BindingFlags.Instance,null,null,CultureInfo.InvariantCulture);
			return c;
		}
		
		protected override void OnInsertComplete(int n, object value)
		{
			base.OnInsertComplete (n, value);
			Chart3DStyle st = null;
			if(value is Chart3DStyle)
				st = (Chart3DStyle)value;
			if(st == null) return;
			// Only values left empty or default are filled, so colors and shapes the caller set
			// are kept. The line color is seven palette slots ahead of the symbol color.
			if(st.LineStyle.Color.IsEmpty) st.LineStyle.Color = GetPaletteColor(n+7);
			if(st.SymbolStyle.Shape == SymbolShapeEnum.Default && !st.SymbolStyle.specified)  
			   st.SymbolStyle.Shape = (SymbolShapeEnum)
				   CycleEnumValue(st.SymbolStyle.Shape.GetType(), n);
			if(st.SymbolStyle.Color.IsEmpty) st.SymbolStyle.Color = GetPaletteColor(n);
		}
		
		public override string ToString()
		{
			return Count.ToString(CultureInfo.CurrentCulture)+" styles";
		}
		
		public bool Contains(Chart3DStyle style)
		{
			return this.List.Contains(style);
		}
		
		public void CopyTo(Chart3DStyle[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		
		public int IndexOf(Chart3DStyle style)
		{
			return this.List.IndexOf(style);
		}
		
		
		public void Insert(int index, Chart3DStyle style)
		{
			this.List.Insert(index, style);
		}
		
		public void Remove(Chart3DStyle style)
		{
			this.List.Remove(style);
		}
		
		
	}
}
