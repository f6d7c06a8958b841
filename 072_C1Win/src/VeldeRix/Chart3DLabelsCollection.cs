/*
 * Keeps a chart's labels in order and prepares each one on entry through InitializeLabel, which
 * ties the label to the owning chart, gives it a style, and gives it a unique name when it has
 * none. Add, Insert and the OnInsert hook all run this preparation, so a label added through Add
 * is prepared twice, once before insertion and once from the hook. Inserts, removals and Clear
 * call NotifyChanges, which reaches the owning Chart3DLabels and from there the chart. The nested
 * editor class creates labels through the collection itself and clears a label's name by
 * reflection when it is deleted.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;

using C1.Util.Styles;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Label Collection to hold VeldeRixLabel elements
	/// </summary>
	[EditorAttribute(typeof(Chart3DLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DLabelsCollection : CollectionBase
	{
		internal Chart3DLabels labelsOwner = null;

		internal Chart3DLabelsCollection()
		{
		}

		internal Chart3DLabelsCollection(Chart3DLabels labels)
		{
			labelsOwner = labels;
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (labelsOwner != null)
			{
				labelsOwner.NotifyChanges();
			}
		}

		/// <summary>
		/// Item at...
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get 
			{ 
				return (Chart3DLabel)InnerList[index]; 
			}
			// Assigning through InnerList skips the insert hooks, so a replacement label is not
			// prepared and no change is reported.
			set 
			{ 
				InnerList[index]=value; 
			}
		}

		/// <summary>
		/// Item...
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get 
			{ 
				int count = Count;
				// This is a linear search by Name that returns the first match, or null when no
				// label matches.
				for (int c = 0; c < count; c++)
				{
					Chart3DLabel lbl = this[c];
					if (lbl.Name == name)
					{
						return lbl;
					}
				}
				return null;
			}
		}

		internal VeldeRix OwnerChart 
		{
			get 
			{ 
				if (labelsOwner != null) 
				{
					return labelsOwner.Chart;
				}
				else 
				{ 
					return null; 
				}
			}
		}

		internal void InitializeLabel(Chart3DLabel label)
		{
			// A collection without a chart leaves labels unprepared; Chart3DLabels.AttachToChart
			// prepares them later, once a chart is set.
			if (OwnerChart == null)
			{
				return;
			}
			if (label.OwnerChart==null)
				label.OwnerChart = OwnerChart;

			// A saved StyleName is resolved only while the label has no base style yet. Any
			// failure here is swallowed, and the block at 1098 then supplies a derived style.
			if (!label.StyleName.Equals(string.Empty) && label.BaseStyle==null)
			{
				try
				{
					// Locate the StyleName in the StyleCollection
					C1.Util.Styles.Style s = OwnerChart.StyleContext.GetStyle(label.StyleName);
                    bool borderExist = s.HasAttribute(StyleAttributesEnum.Border);
                    C1.Util.Styles.Borders.Border v_border = (C1.Util.Styles.Borders.Border)s.GetAttribute(StyleAttributesEnum.Border);
                    
					var baseStyle = new baseChartStyle(s);
                    // Border settings are copied one by one from the stored style's Border
                    // attribute. A style without that attribute gets no border at all.
                    if (borderExist)
                    {
                        baseStyle.Border.BorderStyle = (BorderStyleEnum)v_border.BorderStyle;
                        baseStyle.Border.Color = v_border.Color;
                        baseStyle.Border.Thickness = v_border.Thickness;
                        baseStyle.Border.LeftWidth = v_border.LeftWidth;
                        baseStyle.Border.TopWidth = v_border.TopWidth;
                        baseStyle.Border.RightWidth = v_border.RightWidth;
                        baseStyle.Border.BottomWidth = v_border.BottomWidth;
                    }
                    else
                    {
                        baseStyle.Border.None();
                    }

					// Assign the new style
					label.SetChartStyle(baseStyle);
					label.Style.BaseStyle = label.BaseStyle;
				}
				catch
				{
				}
			}

			if (label.BaseStyle == null)
			{
				// Derive a new style from the default label style
				C1.Util.Styles.Style s=OwnerChart.AddChildStyle(null,labelsOwner.DefaultBaseStyle);
				// Reset the StyleName
				label.StyleName = s.GetName();
				var baseStyle = new baseChartStyle(s);
                baseStyle.Border.None();

				// Set the new BaseStyle
				label.SetChartStyle(baseStyle);
				label.Style.BaseStyle = label.BaseStyle;
			}
			

			// The name comparison below uses Name, which falls back to a label's text. A label
			// whose text is "Label0" therefore takes that ID, and so does any name with an equal
			// hash code. For example, with labels named Label0 and Label1 already present, i moves
			// from 0 to 2 and the new label gets "Label2".
			if ((label.customName == null) || (label.customName.Length == 0))
			{
				// Create a unique ID
				int i=0;
				while (true)
				{
					string id = "Label" + i.ToString();
					long hash = id.GetHashCode();

					// Insure the key is unique
					bool found = true;
					// The enumeration can include the label itself, as in AddLabelRange, where its
					// Name is still its text or "Chart3DLabel".
					IEnumerator de = GetEnumerator();
					while (de.MoveNext())
					{
						Chart3DLabel label2 = (Chart3DLabel)de.Current;
						if (hash == label2.Name.GetHashCode())
						{
							found = false;
							break;
						}
					}
					if (found)
					{
						// Unique ID
						label.customName = id;
						break;
					}
					i++;
				}
			}
		}

		internal void AddLabelRange(Chart3DLabel[] lbls)
		{
			// AddRange on InnerList bypasses OnInsert and OnInsertComplete, so no change
			// notification is raised for the range.
			InnerList.AddRange(lbls);

			foreach (Chart3DLabel lbl in lbls)
			{
				InitializeLabel(lbl);
			}
		}

		public int Add( Chart3DLabel label )
		{
			InitializeLabel(label);
			return List.Add(label);
		}

		public void Insert(int index, Chart3DLabel label)
		{
			InitializeLabel(label);
			List.Insert(index, label);
		}

		public int Add(string text)
		{
			Chart3DLabel label = new Chart3DLabel();
			label.Text=text;
			return Add(label);
		}

		public Chart3DLabel AddNewLabel()
		{
			Chart3DLabel label = new Chart3DLabel();
			Add(label);
			return label;
		}

		public Chart3DLabel InsertNewLabel(int index)
		{
			Chart3DLabel label = new Chart3DLabel();
			Insert(index, label);
			return label;
		}


		public void Remove(Chart3DLabel label)
		{
			List.Remove(label);
		}

		protected override void OnInsert( int index , object value )

		{
			InitializeLabel((Chart3DLabel)value);
			base.OnInsert (index, value);
		}

		protected override void OnInsertComplete( int index , object value )
		{
			base.OnInsertComplete( index, value );
			NotifyChanges();
		}


		/// <summary>
		/// Each removed label is disposed here, which detaches its chart style, so it must not be
		/// reused afterwards. Clear does not pass through this method.
		/// </summary>
		protected override void OnRemove( int index , object value )
		{
			Chart3DLabel label = ((Chart3DLabel)value);
			label.Dispose();
			NotifyChanges();
		}


		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			NotifyChanges();
		}

		/// <summary>
		/// Check if label exists in collection 
		/// </summary>
		/// <param name="lbl"></param>
		/// <returns></returns>
		public bool Contains(Chart3DLabel lbl)
		{
			return List.Contains (lbl);
		}

		public void CopyTo(Chart3DLabel[] array, int index)
		{
			((ICollection)List).CopyTo(array, index);
		}

		public int IndexOf(Chart3DLabel lbl)
		{
			return List.IndexOf(lbl);
		}
	}

	/// <summary>
	/// Chart3DLabels collection editor
	/// </summary>
	internal class Chart3DLabelsCollectionEditor : c1CollectionEditor
	{
		/// <summary>
		/// Chart3DLabel Collection Editor Constructor
		/// </summary>
		/// <param name="type"></param>
		public Chart3DLabelsCollectionEditor(Type type):base(type)
		{
		}

		/// <summary>
		/// Chart3DLabel Collection destroy item
		/// </summary>
		/// <param name="inst"></param>
		protected override void DestroyInstance(object inst)
		{
			// Reflection is used to refresh the chart, dispose the deleted label and blank its
			// custom name.
			base.DestroyInstance(inst);
			Type t=inst.GetType();

			BindingFlags Flags=BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic;
			MethodInfo mi = t.GetMethod("NotifyChanges",Flags);
			mi.Invoke(inst,null);
			mi = t.GetMethod("Dispose");
			mi.Invoke(inst,null);
			PropertyInfo pi = t.GetProperty("Name",Flags);
			pi.SetValue(inst,"",null);
		}

		/// <summary>
		/// Chart3DLabel Collection New Instance
		/// </summary>
		/// <param name="type"></param>
		protected override object CreateInstance(Type type)
		{
			// The new label comes from the edited collection's AddNewLabel, so it is already
			// prepared and placed in the collection.
			if (type.Equals(typeof(Chart3DLabel)) && this.m_value != null)
			{
				if (m_value is Chart3DLabelsCollection)
				{
					Chart3DLabelsCollection lcoll = m_value as Chart3DLabelsCollection;
					if (lcoll != null)
					{
						return lcoll.AddNewLabel();
					}
				}
			}
			return base.CreateInstance(type);
		}

		/// <summary>
		/// Gets the Value of the current object.
		/// </summary>
		public override object EditValue( ITypeDescriptorContext context , IServiceProvider provider , object value )
		{
			if (value is Chart3DLabelsCollection)
			{
				Chart3DLabelsCollection lcoll=(Chart3DLabelsCollection)value;
				// The owning chart is captured before base editing begins; a collection without an
				// owner yields null.
				m_chart = lcoll.OwnerChart;
			}
			return base.EditValue(context, provider, value);
		}
	}
}
