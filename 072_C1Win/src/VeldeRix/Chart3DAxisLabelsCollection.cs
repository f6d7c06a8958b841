/*
 * A typed list of axis labels built on NotifiersCollection. Every add, insert and replace goes
 * through List, so the base hooks give each label the collection's owner and raise a change
 * notice. The nested Editor is the designer's collection editor. It snapshots the items before
 * editing, restores them when Cancel is clicked, and after destroying an instance calls that
 * instance's NotifyChanges by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[EditorAttribute(typeof(Chart3DAxisLabelsCollection.Editor), typeof(UITypeEditor))]
	public class Chart3DAxisLabelsCollection : NotifiersCollection
	{
		// Constructors
		public Chart3DAxisLabelsCollection() : base(null)	{}
		internal Chart3DAxisLabelsCollection(INotifyChanges owner) : base(owner)	{}

		public Chart3DAxisLabel this[int index] 
		{
			get { return (Chart3DAxisLabel)List[index]; }
			set { List[index] = value; }
		}
		/// <summary>
		/// Linear scan using string equality. The first match wins when texts repeat, and null is
		/// returned when nothing matches or the collection is empty.
		/// </summary>
		public Chart3DAxisLabel this[string text]
		{
			get
			{
				int count = this.Count;
				for ( int i=0;  i < count;  i++ )
				{
					Chart3DAxisLabel label = this[i];
					if( label.Text == text )
						return label; 
				}

				// otherwise
				return null;
			}
		}


		public Chart3DAxisLabel AddNewLabel()
		{
			Chart3DAxisLabel newLabel = new Chart3DAxisLabel();
			this.List.Add( newLabel );

			return newLabel;
		}
		public int Add(Chart3DAxisLabel label)
		{
			return List.Add( label );
		}
		/// <summary>
		/// The new label has no owner while Value and Text are set, so those setters notify no one.
		/// List.Add then assigns the owner and raises a single notice.
		/// </summary>
		public int Add(double value, string text)
		{
			Chart3DAxisLabel label = new Chart3DAxisLabel();
			label.Value = value;
			label.Text = text;
			return List.Add( label );
		}
		public bool Contains(Chart3DAxisLabel lbl)
		{
			return List.Contains( lbl );
		}
		public void CopyTo(Chart3DAxisLabel[] array, int index)
		{
			((ICollection)List).CopyTo( array, index );
		}
		public int IndexOf(Chart3DAxisLabel lbl)
		{
			return List.IndexOf( lbl );
		}
		public void Insert(int index, Chart3DAxisLabel lbl)
		{
			List.Insert( index, lbl );
		}
		public void Remove(Chart3DAxisLabel lbl)
		{
			List.Remove( lbl );
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable(false)]
		public class Editor : C1.Win.DorviRoBase.c1CollectionEditor
		{
			public Editor(Type type) : base(type)	{}

			/// <summary>
			/// Reflection looks up a parameterless instance method named NotifyChanges, public or
			/// not; Notifier supplies a public one.
			/// </summary>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance( inst );
				Type type = inst.GetType();
				BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
				MethodInfo mi = type.GetMethod( "NotifyChanges", flags );
				mi.Invoke( inst, null );			
			}

			/// <summary>
			/// The snapshot is taken before the base editor opens, so a later cancel has the
			/// pre-edit items to restore.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				this.SaveItems( value );	
				return base.EditValue (context, provider, value);
			}
			/// <summary>
			/// Puts back the items saved in EditValue; the base cancel handler is not called.
			/// </summary>
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				this.RestoreItems( this.m_value );
			}
		}
	}
}
