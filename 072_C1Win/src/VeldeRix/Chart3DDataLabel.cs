using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Globalization;



using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Summary description for Chart3DDataLabel.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataLabel : Notifier, ICloneable
	{
		/// <summary>
		/// The clone takes only text and index and has no owner, so it does not raise change
		/// notifications.
		/// </summary>
		object ICloneable.Clone()
		{
			return new Chart3DDataLabel(text, index);
		}
		string text = "";
		int index;
		public Chart3DDataLabel()
		{
		}

		internal Chart3DDataLabel(INotifyChanges owner):base(owner)
		{
		}

		internal Chart3DDataLabel(string text, int index)
		{
			this.text = text;
			this.index = index;
		}

		/// <summary>
		/// Gets or sets text for this label.
		/// </summary>
		[XmlAttribute]
		[Localization("Gets or set label text")]
		[RefreshProperties(RefreshProperties.All)]
		public string Text 
		{
			get{ return text; }
			set
			{
				text = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets index for this label.
		/// </summary>
		[XmlAttribute]
		[Localization("Gets or set index for label")]
		[RefreshProperties(RefreshProperties.All)]
		public int Index 
		{
			get{ return index; }
			set
			{
				index = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// An empty text shows a placeholder so designer lists never show a blank entry.
		/// </summary>
		public override string ToString()
		{
			if( text.Length == 0 )
				return "DataLabel";
			return text;
		}
	}

	/// <summary>
	/// Takes a snapshot of the items before editing, so that Cancel can put the collection back as
	/// it was.
	/// </summary>
	internal class Chart3DDataLabelsCollectionEditor: c1CollectionEditor
	{
        public Chart3DDataLabelsCollectionEditor(Type type) : base(type) { }

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SaveItems(value);
			return base.EditValue(context, provider, value);
		}

		protected override void OnCancelButtonClick(object sender, EventArgs e)
		{
			RestoreItems(m_value);
		}
	}

	[Editor(typeof(Chart3DDataLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DDataLabelsCollection: NotifiersCollection
	{
		internal Chart3DDataLabelsCollection():base(null)
		{
		}

		/// <summary>
		/// Gets a particular item from the collection.
		/// </summary>
		public Chart3DDataLabel this[int index] 
		{
			get{ return (Chart3DDataLabel)List[index]; }
			set{ List[index] = value; }
		}

		/// <summary>
		/// Gets an item from the collection with the specified text.
		/// </summary>
		public Chart3DDataLabel this[string text]
		{
			get
			{
				int n = Count;
				for( int i = 0; i < n; i ++ )
				{
					Chart3DDataLabel lbl = this[i];
					if( lbl.Text == text )
						return lbl;
				}
				return null;
			}
		}

		/// <summary>
		/// Creates a new <see cref="Chart3DDataLabel"/> and adds it to the collection.
		/// </summary>
		public Chart3DDataLabel AddNewLabel()
		{
			Chart3DDataLabel lbl = new Chart3DDataLabel();
			List.Add(lbl);
			return lbl;
		}

		/// <summary>
		/// Adds the specified label to the collection.
		/// </summary>
		public int Add( Chart3DDataLabel label )
		{
			return List.Add(label);
		}

		/// <summary>
		/// Adds the specified label to the collection.
		/// </summary>
		public int Add(int index, string text)
		{
			Chart3DDataLabel lbl = new Chart3DDataLabel();
			lbl.Index = index;
			lbl.Text = text;
			return List.Add(lbl);
		}

		public override string ToString()
		{
			return Count.ToString( CultureInfo.CurrentCulture ) + " labels";
		}


		#region odds and evens

		/// <summary>
		/// Determines whether the collection contains a specific 
		/// <see cref="Chart3DDataLabel"/>.
		/// </summary>
		public bool Contains(Chart3DDataLabel lbl)
		{return List.Contains(lbl);}
		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		public void CopyTo(Chart3DDataLabel[] array, int index)
		{((ICollection)List).CopyTo(array, index);}
		/// <summary>
		/// Retrieves the index of a specified <see cref="Chart3DDataLabel"/> object.
		/// </summary>
		public int IndexOf(Chart3DDataLabel lbl)
		{return List.IndexOf(lbl);}
		/// <summary>
		/// Inserts a <see cref="Chart3DDataLabel"/> object 
		/// into the collection at the specified index.
		/// </summary>
		public void Insert(int index, Chart3DDataLabel lbl)
		{List.Insert(index, lbl);}
		/// <summary>
		/// Removes the first occurrence of a specific <see cref="Chart3DDataLabel"/> 
		/// object from the collection.
		/// </summary>
		public void Remove(Chart3DDataLabel lbl)
		{List.Remove(lbl);}
		#endregion
	}
}
