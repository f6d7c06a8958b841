/*
 * Defines a text label tied to an integer index, and a collection of such labels. Changes to Text
 * or Index go through Notifier's NotifyChanges. The collection finds labels by position or by
 * label text.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DDataLabel : C1.Win.VeldeRix.Notifier, ICloneable
	{
		object ICloneable.Clone()
		{
			// The copy is built with the constructor that takes no observer, so only the text and
			// index carry over.
			return new Chart3DDataLabel(this.m_text, this.m_index);
		}
		
		private string m_text = "";
		private int m_index;
		
		public Chart3DDataLabel() 
		{
		}

		internal Chart3DDataLabel(INotifyChanges observer) : base(observer) 
		{
		}

		internal Chart3DDataLabel(string text, int index)
		{
			m_text = text;
			m_index = index;
		}

		
		[XmlAttribute]
		[LocalizedDescription("Gets or set label text")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Text
		{
			get
			{ 
				return m_text; 
			}
			
			set
			{ 
				m_text = value;
				NotifyChanges();
			}
		}
		
		[XmlAttribute]
		[LocalizedDescription("Gets or set index for label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Index
		{
			get
			{ 
				return m_index; 
			}
			
			set
			{ 
				m_index = value;
				NotifyChanges();
			}
		}
		
		public override string ToString()
		{
			// An empty text is shown as the placeholder "DataLabel".
			if (m_text.Length == 0) return "DataLabel";
			else return m_text;
		}
	}

	[Editor(typeof(Chart3DDataLabelsCollectionEditor), typeof(UITypeEditor))]
	public class Chart3DDataLabelsCollection : NotifiersCollection
	{
		internal Chart3DDataLabelsCollection():base(null)
		{
		}
		public Chart3DDataLabel this[int index]
		{
			get
			{ 
				return (Chart3DDataLabel)this.List[index]; 
			}
			
			set
			{ 
				this.List[index] = value; 
			}
		}
		
		public Chart3DDataLabel this[string text]
		{
			get
			{
				// A linear search that returns the first label whose text matches exactly, or null
				// when none does. A later label with the same text can only be reached by
				// position.
				int n = this.Count;
				for(int i=0; i<n; i++)
				{
					Chart3DDataLabel lbl = this[i];
					if(lbl.Text == text) return lbl;
				}
				return null;
			}
			
		}
		
		public Chart3DDataLabel AddNewLabel()
		{
			// Adds an empty label with index 0 and returns it for the caller to fill in.
			Chart3DDataLabel lbl = new Chart3DDataLabel();
			List.Add(lbl);
			return lbl;
			
		}
		
		public int Add(Chart3DDataLabel label)
		{
			return this.List.Add(label);
		}
		
		public int Add(int index, string text)
		{
			// Builds and fills the label before adding it, then returns its position in the list.
			Chart3DDataLabel lbl = new Chart3DDataLabel();
			lbl.Index = index;
			lbl.Text = text;
			return List.Add(lbl);
		}

		public override string ToString()
		{
			return Count.ToString(CultureInfo.CurrentCulture)+" labels";
		}
		
		public bool Contains(Chart3DDataLabel lbl)
		{
			return this.List.Contains(lbl);
		}
		
		public void CopyTo(Chart3DDataLabel[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		
		
		public int IndexOf(Chart3DDataLabel lbl)
		{
			return this.List.IndexOf(lbl);
		}
		
		
		public void Insert(int index, Chart3DDataLabel lbl)
		{
			this.List.Insert(index, lbl);
		}
		
		public void Remove(Chart3DDataLabel lbl)
		{
			this.List.Remove(lbl);
		}
		
		
	}
}
