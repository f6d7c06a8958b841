namespace C1.Win.VeldeRix
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using C1.Win.DorviRoBase;

	#region Chart3DAxisLabelsCollection class

	/// <summary>
	/// The collection of string labels.
	/// </summary>
	[Editor(typeof(Chart3DAxisLabelsCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DAxisLabelsCollection : NotifiersCollection
	{
		/// <summary>
		/// Creates a new instance of Chart3DAxisLabelsCollection object.
		/// </summary>
		public Chart3DAxisLabelsCollection() : base(null)
		{
		}

		/// <summary>
		/// Creates a new instance of Chart3DAxisLabelsCollection object and
		/// binds it to the specified notification handler.
		/// </summary>
		internal Chart3DAxisLabelsCollection(INotifyChanges notify) : base(notify)
		{
		}

		/// <summary>
		/// Gets or sets the label using its index.
		/// </summary>
		public Chart3DAxisLabel this[int index] 
		{
			get
			{
				return (Chart3DAxisLabel)List[index];
			}
			set
			{
				List[index] = value;
			}
		}

		/// <summary>
		/// Gets the label using its text.
		/// </summary>
		public Chart3DAxisLabel this[string text] 
		{
			get
			{
				for(int i=0; i<this.Count; i++)
				{
					Chart3DAxisLabel lbl = this[i];
					if(lbl.Text == text) return lbl;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a new label to the collection.
		/// </summary>
		public Chart3DAxisLabel AddNewLabel()
		{
			Chart3DAxisLabel lbl = new Chart3DAxisLabel();
			List.Add(lbl);
			return lbl;
		}

		/// <summary>
		/// Adds a label to the end of the collection.
		/// </summary>
		/// <param name="label">The Chart3DAxisLabel to be added to the end of the collection.</param>
		/// <returns></returns>
		public int Add(Chart3DAxisLabel label)
		{
			return List.Add(label);
		}

		/// <summary>
		/// Adds a label to the end of the collection.
		/// </summary>
		/// <param name="value">The value of the label to add.</param>
		/// <param name="text">The text of the label to add.</param>
		/// <returns></returns>
		public int Add(double value, string text)
		{
			Chart3DAxisLabel lbl = new Chart3DAxisLabel();
			lbl.Value = value;
			lbl.Text = text;
			return List.Add(lbl);
		}

		/// <summary>
		/// Determines whether a label is in the collection.
		/// </summary>
		/// <param name="lbl">The label to search for.</param>
		/// <returns>
		/// Returns true if the label is in the collection, and false otherwise.
		/// </returns>
		public bool Contains(Chart3DAxisLabel lbl)
		{
			return List.Contains(lbl);
		}

		/// <summary>
		/// Copies the entire list to a compatible one-dimensional array, beginning at the specified index of the target array.
		/// </summary>
		/// <param name="array">The one-dimensional array that is the destination of the elements copied from list. The array must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Chart3DAxisLabel[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified label and returns the zero-based index of the first occurrence.
		/// </summary>
		/// <param name="lbl">The Chart3DAxisLabel to search for.</param>
		/// <returns>
		/// If item is found in the collection, the zero-based index of the first occurrence; otherwise, -1.
		/// </returns>
		public int IndexOf(Chart3DAxisLabel lbl)
		{
			return List.IndexOf(lbl);
		}

		/// <summary>
		/// Inserts an item to the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="lbl">The Chart3DAxisLabel to insert.</param>
		public void Insert(int index, Chart3DAxisLabel lbl)
		{
			List.Insert(index, lbl);
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="lbl">The Chart3DAxisLabel value to remove.</param>
		public void Remove(Chart3DAxisLabel lbl)
		{
			List.Remove(lbl);
		}

		#region Editor

		/// <summary>
		/// UI type editor for axis label collection values. Allows user to manually
		/// add and remove label objects in the collection editor UI.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public class Editor : c1CollectionEditor
		{
			/// <summary>
			/// Create new instance of ValueCollections.Editor class.
			/// </summary>
			/// <param name="type"></param>
			public Editor(Type type)
				: base(type)
			{
			}

			/// <summary>
			/// Destroys the specified instance of the object.
			/// </summary>
			/// <param name="inst">The object to destroy.</param>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance(inst);

				// notify chart about changing
				Type type = inst.GetType();
				System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance
					| System.Reflection.BindingFlags.Public
					| System.Reflection.BindingFlags.NonPublic;
				System.Reflection.MethodInfo method = type.GetMethod("NotifyChanges", flags);
				method.Invoke(inst, null);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				this.SaveItems(value);
				return base.EditValue (context, provider, value);
			}

			/// <summary>
			/// Manages pressing the "Cancel" button.
			/// </summary>
			/// <param name="sender">The object where the event handler is attached.</param>
			/// <param name="e">Additional information about the event</param>
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				this.RestoreItems(m_value);
			}
		}

		#endregion

	}
	#endregion

}
