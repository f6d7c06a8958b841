/*
 * Keeps the Chart3DLabel list for an owning Chart3DLabels, preparing each label (chart link,
 * style, unique name) before it joins the list and asking the owner to refresh after inserts,
 * removals and clears. Add and Insert run InitializeLabel and then write to InnerList, which skips
 * the CollectionBase hooks, so they call NotifyChanges themselves. Items added through the IList
 * interface reach InitializeLabel through OnInsert instead. The designer editor below creates
 * labels through this collection and tears destroyed ones down by reflection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using C1.Win.DorviRoBase;
using C1.Util.Styles;

namespace C1.Win.VeldeRix 
{
	/// <exclude/>
	[Editor(typeof(Chart3DLabelsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DLabelsCollection : System.Collections.CollectionBase
	{
		internal Chart3DLabels OwnerLabels;

		internal Chart3DLabelsCollection()
		{}

		internal Chart3DLabelsCollection(Chart3DLabels owner)
		{
			OwnerLabels = owner;
		}
		#region public properties
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (OwnerLabels != null)
				OwnerLabels.NotifyChanges();
		}
		
		public Chart3DLabel this[int index]
		{ 
			get
			{
				return (Chart3DLabel)InnerList[index] ;
			}
			set
			{
				InnerList[index] = value ;
			}
		}

		/// <summary>
		/// Linear scan by Name: with duplicate names the lowest index wins, and null comes back
		/// when nothing matches.
		/// </summary>
		public Chart3DLabel this[string name]
		{ 
			get
			{
				int c = this.Count;
				for(int i=0;i<c;i++)
				{
					Chart3DLabel mm = this[i];
					if(mm.Name == name)
					{
						return mm;
					}
				}
				return null;
			}
		}
		#endregion
		
		internal VeldeRix mChart
		{
			get
			{
				if (OwnerLabels != null)
				{
					return OwnerLabels.mChart;
				}
				return null;
			}
		}
		
		#region internal methods
		/// <summary>
		/// Does nothing while no chart is reachable, so such a label keeps no style and no
		/// generated name. The steps run in order: chart link, then style from StyleName, then a
		/// default style, then the name.
		/// </summary>
		internal void InitializeLabel(Chart3DLabel label)
		{
			if (mChart == null)
				return;

			// must perform these calls in sequence to ensure creation of the style object for the labels
			if (label.mChart == null)
				label.mChart = mChart;

			// copy DorviRoStyle settings to Chart3DLabel.Style.
			if (!label.StyleName.Equals(string.Empty) && label.baseStyle == null)
			{
				try
				{
					Style style = mChart.StyleContext.GetStyle(label.StyleName);
					bool hasBorder = style.HasAttribute(StyleAttributesEnum.Border);
					C1.Util.Styles.Borders.Border oldBorder = 
						(C1.Util.Styles.Borders.Border)style.GetAttribute(StyleAttributesEnum.Border);

					baseChartStyle cs = new baseChartStyle(style);

					if (hasBorder)
					{
						cs.Border.BorderStyle = (BorderStyleEnum)(oldBorder.BorderStyle);
						cs.Border.Color = oldBorder.Color;
						cs.Border.Thickness = oldBorder.Thickness;
						cs.Border.RadLeftTop = oldBorder.pv;
						cs.Border.RadRightTop = oldBorder.pw;
						cs.Border.RadRightBottom = oldBorder.d;
						cs.Border.RadLeftBottom = oldBorder.e;
					}
					else
						cs.Border.k();

					label.setStyle(cs);
					label.Style._style = label.baseStyle;
				}
				catch
				{
					;	// ignore style errors here and continue
				}
			}


			// Reached only with a non-null mChart, which implies OwnerLabels is set. The new style
			// comes from the owner's DefaultLabelStyle, and its name is written back to StyleName.
			if (label.baseStyle == null)
			{
				// this callback will create a new default style
				Style style = mChart.a(null, OwnerLabels.DefaultLabelStyle);

				label.StyleName = style.GetName();

				baseChartStyle cs = new baseChartStyle(style);
				cs.Border.k();
				label.setStyle(cs);
				label.Style._style = label.baseStyle;
			}

			// Tries Label0, Label1, … and keeps the first whose hash code differs from the hash of
			// every label Name already in the list. For example, with Label0 and Label1 present,
			// the label becomes Label2. Hashes are compared, not strings, so a hash clash with any
			// other name also skips a candidate.
			if (label.i == null || label.i.Length == 0)
			{
				// the name based super fast hashing algorithm would fail if the name were changed after this point.
				// for now we'll have to go with these cons
				int i = 0;

				while (true)
				{
					string name = "Label" + i.ToString();
					long n = name.GetHashCode();

					bool ok = true;

					foreach (Chart3DLabel label2 in this)
					{
						if (n == label2.Name.GetHashCode()) 
						{
							ok = false;
							break;
						}
					}

					if (ok)
					{
						label.i = name;
						break;
					}
					i++;
				}
			}
		}

		/// <summary>
		/// Labels go into InnerList before they are initialized, and no change notification is
		/// raised here.
		/// </summary>
		internal void AddRange(Chart3DLabel[] labels)
		{
			this.InnerList.AddRange(labels);
			foreach (Chart3DLabel label in labels)
			{
				this.InitializeLabel(label);
			}
		}
		#endregion

		#region public calls
		public int Add(Chart3DLabel label)
		{
			InitializeLabel(label);
			int index = this.InnerList.Add(label);
			NotifyChanges();
			return index;
		}

		public void Insert(int index, Chart3DLabel label)
		{
			InitializeLabel(label);
			this.InnerList.Insert(index, label);
			NotifyChanges();
		}

		public int Add(string text)
		{
			Chart3DLabel label = new Chart3DLabel();
			label.Text = text;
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
			this.List.Remove(label);
		}
		#endregion

		#region collectionbase overrides
		protected override void OnInsert(int index, Object value) 
		{
			InitializeLabel((Chart3DLabel)value);
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			NotifyChanges();
		}

		/// <summary>
		/// Remove goes through List, so this hook disposes the label and notifies the owner on
		/// every removal.
		/// </summary>
		protected override void OnRemove(int index, Object value)
		{
			Chart3DLabel label = (Chart3DLabel)value;
			label.Dispose();
			NotifyChanges();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			NotifyChanges();
		}

		public bool Contains(Chart3DLabel lbl)
		{
			return this.List.Contains(lbl);
		}

		public void CopyTo(Chart3DLabel[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		public int IndexOf(Chart3DLabel lbl)
		{
			return this.List.IndexOf(lbl);
		}
		#endregion
	}
	
	internal class Chart3DLabelsCollectionEditor : c1CollectionEditor
	{
		public Chart3DLabelsCollectionEditor(Type type) : base(type) { }
		/// <summary>
		/// After the base teardown, calls NotifyChanges (public or not) and the public Dispose by
		/// reflection, then sets Name to an empty string.
		/// </summary>
		protected override void DestroyInstance(object instance)
		{
			base.DestroyInstance(instance);

			Type objType = instance.GetType();
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			MethodInfo notifyMethodInfo = objType.GetMethod("NotifyChanges", flags);
			notifyMethodInfo.Invoke(instance, null);

			notifyMethodInfo = objType.GetMethod("Dispose");

			notifyMethodInfo.Invoke(instance, null);

			PropertyInfo pi = objType.GetProperty("Name", flags);
			pi.SetValue(instance, string.Empty, null);
		}
		/// <summary>
		/// When a label is created while a Chart3DLabelsCollection is being edited, AddNewLabel
		/// adds it at once, so it is initialized and named before the editor shows it.
		/// </summary>
		protected override object CreateInstance(Type type)
		{
			if (type.Equals(typeof(Chart3DLabel)) &&
				m_value != null)
			{
				Chart3DLabelsCollection col = m_value as Chart3DLabelsCollection;
				if (col != null)
					return col.AddNewLabel();
			}
			return base.CreateInstance(type);
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by GetEditStyle.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, 
											   IServiceProvider provider,
											   object value)
		{
			// Hands the collection's chart to the base editor before editing starts; it is null
			// when the collection has no owner.
			if (value is Chart3DLabelsCollection)
			{
				Chart3DLabelsCollection col = (Chart3DLabelsCollection)value;
				this.m_chart = col.mChart;
			}

			return base.EditValue(context, provider, value);
		}
	}
}
