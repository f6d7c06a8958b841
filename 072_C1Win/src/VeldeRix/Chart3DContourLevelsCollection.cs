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
	/// This collection specifies which isolines will be added.
	/// </summary>
	[Editor(typeof(C1.Win.VeldeRix.Chart3DContourLevelsCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DContourLevelsCollection : CollectionBase
	{
		internal Chart3DContour Owner;
		/// <summary>
		/// Set false by any change that can break the order; readers sort lazily before returning
		/// values.
		/// </summary>
		bool _cowSorted = true;

		[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public Chart3DContourLevelsCollection()
		{
		}

		/// <summary>
		/// Gets the <see cref="C1.Win.VeldeRix.Chart3DContourLevel"/> 
		/// by index.
		/// </summary>
		public Chart3DContourLevel this[int i]
		{
			get
			{ return (Chart3DContourLevel)List[i]; }
		}

		internal void SortIfNeeded()
		{
			if (!_cowSorted)
			{
				// Relies on Chart3DContourLevel being comparable, because ArrayList.Sort uses
				// IComparable.
				InnerList.Sort();
				_cowSorted = true;
			}
		}

		private void Level_changed(object o, EventArgs e)
		{
			// A level whose value changes may now be out of order, so the list is re-sorted on the
			// next read.
			_cowSorted = false;
			NotifyChanges();
		}		

		private void NotifyChanges()
		{
            if (this.Owner != null)
                this.Owner.NotifyChanges();
		}

		/// <summary>
		/// Adds the <see cref="C1.Win.VeldeRix.Chart3DContourLevel"/> to the collection.
		/// </summary>
		public int Add(Chart3DContourLevel level)
		{
			int pos = List.Add(level);
			_cowSorted = false;
			return pos;
		}

		/// <summary>
		/// Adds the double value to the collection.
		/// </summary>
		public int Add(double value)
		{
			// A value added by the caller turns off auto distribution, so the manual levels take
			// effect.
			int pos = Add(new Chart3DContourLevel(value));
            if (Owner != null)
                Owner.autoDistribute = false;
			_cowSorted = false;
			NotifyChanges();
			return pos;
		}

		/// <summary>
		/// Removes Chart3DContourLevel by specified double value.
		/// </summary>
		public void Remove(double value)
		{
			for (int i=0; i<Count; i++)
			{
				// Exact double comparison; removes only the first match, and a value that is not
				// present does nothing.
				if (this[i].Level==value)
				{
					this.RemoveAt(i);
                    if (Owner != null)
                        Owner.autoDistribute = false;
					_cowSorted = false;
					NotifyChanges();
					break;
				}
			}		
		}

		/// <summary>
		/// Goes through Add(Chart3DContourLevel), so auto distribution stays unchanged and no
		/// notification is sent.
		/// </summary>
		internal void AddValues(double[] list)
		{
			Chart3DContourLevel lvl;
			foreach(double d in list)
			{
                lvl = new Chart3DContourLevel(d);
				Add(lvl);
			}
		}

		/// <summary>
		/// Returns null while auto distribution is on or Owner is unset. The values are not sorted
		/// first, unlike ToArray.
		/// </summary>
		internal double[] GetManualLevels()
		{
			if (Owner != null && !Owner.AutoDistribution)
			{
				double[] d = (double[])Array.CreateInstance(typeof(double), this.List.Count);
				for (int i = 0; i < this.List.Count; i++)
				{
					d[i] = this[i].Level;
				}
				return d;
			}
			else
				return null;
		}


		internal double[] ToArray()
		{
			if (!_cowSorted)
			{			
				this.InnerList.Sort();
				_cowSorted = true;
			}
			double[] d = (double[])Array.CreateInstance(typeof(double), List.Count);
			for (int i = 0; i < List.Count; i++)
			{
				d[i] = this[i].Level;
			}
			return d;
		}

		/// <summary>
		/// Reuses d when its length already matches Count, which avoids an allocation on each call;
		/// otherwise returns a new array.
		/// </summary>
		internal double[] CopyLevels(double[] d)
		{
			if (!_cowSorted)
			{			
				InnerList.Sort();
				_cowSorted = true;
			}
			int c = this.List.Count;
			if ((d == null) || (d.Length != c))
			{
                d = new double[c];
			}
			for (int i = 0; i < c; i++)
			{
                d[i] = this[i].Level;
			}
			return d;
		}

		/// <summary>
		/// Hooks every level added through List so that value edits mark the list unsorted. Levels
		/// added directly to InnerList get no handler.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{						
			base.OnInsertComplete(index, value);
			if (value is Chart3DContourLevel)
			{
				Chart3DContourLevel l = (Chart3DContourLevel)value;
                l.Changed += new EventHandler(Level_changed);
			}			
		}

		/// <summary>
		/// Checks if the collection contains a specified level.
		/// </summary>
		/// <param name="lvl">The level to look for.</param>
		/// <returns>True if the collection contains the level, otherwise - false.</returns>
		public bool Contains(Chart3DContourLevel lvl)
		{
			return (List.Contains(lvl));
		}

		/// <summary>
		/// Copies all Chart3DContourLevel elements of the collection to an array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index in the array where copying begins.</param>
		public void CopyTo(Chart3DContourLevel[] array,int index)
		{
			List.CopyTo(array,index);
		}

		/// <summary>
		/// Searches for the specified <see cref="C1.Win.VeldeRix.Chart3DContourLevel"/> and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="lvl">The level to look for.</param>
		/// <returns>The zero-based index of the level.</returns>
		public int IndexOf(Chart3DContourLevel lvl)
		{ 
			return List.IndexOf(lvl);
		}

		/// <summary>
		/// Removes the Chart3DContourLevel
		/// </summary>
		/// <param name="lvl">The level to remove.</param>
		public void Remove(Chart3DContourLevel lvl)
		{ 
			List.Remove(lvl);
			_cowSorted = false;
		}
		
		/// <summary>
		/// Inserts the Chart3DContourLevel into a collection.
		/// </summary>
		/// <param name="index">The position to insert into.</param>
		/// <param name="lvl">The level to insert.</param>
		public void Insert(int index, Chart3DContourLevel lvl)
		{
			List.Insert(index,lvl);
			_cowSorted = false;
		}


		/// <summary>
		/// Represents a hierarchical inheritance UI type editor for
		/// the specific collection class which is located directly beneath the 
		/// <see cref="C1.Win.VeldeRix.Chart3DContourLevelsCollection"/> class in the hierarchy.
		/// </summary>
		[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		public class Editor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
		{
			private Chart3DContourLevelsCollection Data = null;
			private Chart3DContourStyle[] StylesData = null;
			private double[] LevelsData = null;
			private bool cancelButtonWasPressed = false;

			public Editor(System.Type type) : base(type)
			{
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object obj)
			{
				cancelButtonWasPressed = false;
				int length, i;
				if (obj is Chart3DContourLevelsCollection)
				{
					Data = (Chart3DContourLevelsCollection)obj;
					length = Data.Count;
					StylesData = new Chart3DContourStyle[length];
					LevelsData = new double[length];
					for (i = 0; i < length; i++) 
					{
						// Styles are cloned so the snapshot is not changed by edits made in the
						// dialog.
						StylesData[i] = (Chart3DContourStyle)((ICloneable)Data[i].Style).Clone();
						LevelsData[i] = Data[i].Level;
					}
				}
				object v = base.EditValue(context, provider, obj);
				// On cancel, restores colors, line settings and values by position. Levels added
				// during the dialog keep their edits, and removed ones are not restored.
				if (cancelButtonWasPressed && Data != null && StylesData != null)
				{
					int minLength = Math.Min(Data.Count, StylesData.Length);
					for (int j = 0; j < minLength; j++)
					{
						Data[j].Style.FillColor = StylesData[j].FillColor;
						Data[j].Style.LineStyle.Color = StylesData[j].LineStyle.Color;
						Data[j].Style.LineStyle.Pattern = StylesData[j].LineStyle.Pattern;
						Data[j].Style.LineStyle.Thickness = StylesData[j].LineStyle.Thickness;
						// Writes levelValue directly, so no Changed event fires and the sorted
						// flag stays as it was.
						Data[j].levelValue = LevelsData[j];
					}					
				}
				Chart3DContourLevelsCollection newObj = null;
				if (v is Chart3DContourLevelsCollection)
				{
					newObj = (Chart3DContourLevelsCollection)v;
				}
				if (newObj!=null)
					newObj.NotifyChanges();
				return v;
			}

			/// <summary>
			/// Only records the cancel. The base handler is not called, and the restore happens
			/// after base.EditValue returns.
			/// </summary>
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				cancelButtonWasPressed = true;
			}
		}
	}
}
