/*
 * Supplies design-time property grid editors that choose an editing UI from the inspected object
 * at run time, plus a descriptor wrapper that forwards every call to an inner descriptor. The
 * value and array editors look at the selected instance, such as its DataType or valueType, and
 * then hand the edit to a framework editor or to a typed collection editor. The data-member editor
 * reads the instance's data source by reflection and picks the field or list editor from that
 * source's namespace. Editors that find nothing usable fall back to the base UITypeEditor
 * behaviour.
 */
namespace C1.Win.GaldaZo.Design
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;

	internal class MultitypeValueEditor : UITypeEditor
	{
		/// <summary>
		/// True only for a single selected instance whose public DataType property holds
		/// typeof(DateTime). A multi-selection (object[]), a null context, or an owner without
		/// DataType all give false.
		/// </summary>
		private bool IsDateTimeValue(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				object obj = context.Instance;
				if (!(obj is object[]))
				{
					// property owner?
					System.Reflection.PropertyInfo propInfo = obj.GetType().GetProperty("DataType");
					if (propInfo != null)
					{
						// The value is read by reflection and compared with Equals, so the
						// property must hold the Type object itself; a DataType of typeof(string)
						// gives false.
						object mask = propInfo.GetValue(obj, System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture);
						return (mask != null && mask.Equals(typeof(DateTime)));
					}
				}
			}
			return false;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (IsDateTimeValue(context))
			{
				return UITypeEditorEditStyle.DropDown;
			}
			else
			{
				return base.GetEditStyle (context);
			}
		}

		// Displays the UI for value selection.
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (IsDateTimeValue(context))
			{
				// data type is Date
				if(InternalUtils.IsNullOrDBNull(value))
					value = null;
				// If no editor is registered for DateTime, control falls to the base call, which
				// returns the value unedited (possibly already turned into null above).
				UITypeEditor te = (UITypeEditor)TypeDescriptor.GetEditor(typeof(DateTime), typeof(UITypeEditor));
				if (te != null)
					return te.EditValue(context, provider, value);
			}
			return base.EditValue(context, provider, value);
		}
	}

	/// <summary>
	/// Always modal; the real editor is chosen per edit from the PostValidation instance's
	/// valueType.
	/// </summary>
	internal class MultitypeArrayEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ 
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null)
			{
				object instance = context.Instance;
				if (instance is PostValidation)
				{
					Type type = ((PostValidation)instance).valueType;
					if(type != typeof(string))
						return new CustomArrayEditor(type).EditValue(context, provider, value);
					else
					{
						// Strings use the editor registered for string[] instead of the typed
						// collection editor.
						object o = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor));
						if (o != null && o is UITypeEditor)
							return ((UITypeEditor)o).EditValue(context, provider, value);
					}
				}
			}
			// Reached for a non-PostValidation instance or when no string[] editor is registered;
			// the value comes back unchanged.
			return base.EditValue(context, provider, value); 
		}

	}

	/// <summary>
	/// The base is built for object[], but items are converted to and from arrays of _itemType, and
	/// new entries are created as _itemType.
	/// </summary>
	internal class CustomArrayEditor : CollectionEditor
	{
		private Type _itemType;
		public CustomArrayEditor(Type defaultItemType) : base(typeof(object[]))
		{ 
			_itemType = defaultItemType; 
		}
        protected override Type CreateCollectionItemType()
        {
            return _itemType;
        }
		/// <summary>
		/// Copies the first dimension of the edited array into the object[] list the form works on.
		/// </summary>
		protected override object[] GetItems(object editValue)
		{
			Array arr = (Array) editValue;
			int length = arr.GetLength(0);
			object[] items = new object[length];
			for (int i = 0; i < length; i++)
				items[i] = arr.GetValue(i);
			return items;
		}
		protected override object SetItems(object editValue, object[] value)
		{
			int length = value.Length;
			// Builds a fresh array of the item type; with _itemType int and three edited entries
			// the result is an int[3], not an object[].
			Array arr = Array.CreateInstance(_itemType, length);
			for (int i = 0; i < length; i++) 
				arr.SetValue(value[i], i);
			return arr;
		}

		/// <summary>
		/// Set in CreateCollectionForm and stays null until the form is built.
		/// </summary>
		ListBox _listBox = null;
		/// <summary>
		/// Click handler for the add button: selects the entry just appended and does nothing while
		/// the list is empty.
		/// </summary>
		internal void SelectLastItem(object sender, EventArgs e)
		{
			if (_listBox != null && _listBox.Items.Count > 0)
				_listBox.SelectedIndex = _listBox.Items.Count - 1;
		}

		// Tweak serveral UI properties.
		protected override CollectionForm CreateCollectionForm()
		{
			// Width is kept from the base form; the minimum height and the current height are both
			// set to 312.
			CollectionForm collectionForm = base.CreateCollectionForm();
			collectionForm.Text = InputResources.ValueCollectionEditorTitle;
			collectionForm.MinimumSize = new Size(collectionForm.MinimumSize.Width, 312);
			collectionForm.Size = new Size(collectionForm.Size.Width, 312);
			collectionForm.Font = new Font(@"Tahoma", collectionForm.Font.Size, collectionForm.Font.Style);
			// Show help.
			foreach (Control ctrl in collectionForm.Controls)
			{
				if (ctrl is PropertyGrid)
				{
					PropertyGrid p = (PropertyGrid)ctrl;
					p.PropertySort = PropertySort.Categorized;
					p.HelpVisible = true;
					p.BackColor = System.Drawing.SystemColors.Control;
				}
				else if (ctrl is Button)
				{
					Button b = (Button)ctrl;
					// The add button is found by its Name, so only a button named exactly
					// addButton is widened and hooked.
					if (b.Name == @"addButton")
					{
						b.Size = new Size(90, b.Size.Height);
						b.Click += new EventHandler(SelectLastItem);
					}
				}
				else if (ctrl is ListBox)
				{
					// The last ListBox met is the one SelectLastItem acts on.
					_listBox = (ListBox)ctrl;
					_listBox.SelectionMode = SelectionMode.One;
				}
			}

			return collectionForm;
		}
	}

    internal class LinesPropertyArrayEditor : UITypeEditor
    { 
        public LinesPropertyArrayEditor() { }
        /// <summary>
        /// Modal only for a single instance whose TextDetached boolean is true; otherwise None, so
        /// the grid shows no edit button.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null
                && !(context.Instance is object[])
                && InternalUtils.GetBoolProperty(context.Instance, @"TextDetached"))
                return UITypeEditorEditStyle.Modal;
            else
                return UITypeEditorEditStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Delegates to the editor registered for string[]; if none exists, the base returns
            // the value unchanged.
            object o = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor));
            if (o != null && o is UITypeEditor)
                return ((UITypeEditor)o).EditValue(context, provider, value);
            else
                return base.EditValue(context, provider, value);
        }
    }

    /// <summary>
    /// Always a drop-down; the framework editor used depends on the namespace of the instance's
    /// data source.
    /// </summary>
    internal class DataMemberListOrFieldFieldEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{ 
			return UITypeEditorEditStyle.DropDown;
		}

		// Displays the UI for value selection.
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			string ns = GetNameSpace(context);
			if (ns != null)
			{
				// The namespace C1.Data or any sub-namespace picks the field editor, anything else
				// picks the list editor. For example, C1.Data.Tables gives the field editor, while
				// C1.DataX gives the list editor because the prefix check includes the dot. The
				// editor type is then loaded by name and created by reflection.
				string strType = (ns == @"C1.Data" || ns.StartsWith(@"C1.Data."))
					? @"System.Windows.Forms.Design.DataMemberFieldEditor, System.Design"
					: @"System.Windows.Forms.Design.DataMemberListEditor, System.Design";

				// create an instance of the DataMemberListEditor (or DataMemberFieldEditor)
				UITypeEditor te = Activator.CreateInstance(Type.GetType(strType), System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture) as UITypeEditor;
				if (te != null)
					return te.EditValue(context, provider, value);
			} 
			// With no data source, or when the editor cannot be created, the value is returned
			// unedited.
			return value;
		}

        /// <summary>
        /// Virtual so that derived editors can name a different property for GetNameSpace to read.
        /// </summary>
        protected virtual string DataSourcePropName
        {
            get
            {
                return @"DataSource";
            }
        }
        
        /// <summary>
        /// Follows instance, then data source property, then the runtime type of its value; each
        /// missing step returns null.
        /// </summary>
        private string GetNameSpace(ITypeDescriptorContext context)
		{
            object o = context.Instance;
            if (o == null)
                return null;
            System.Reflection.PropertyInfo pi = o.GetType().GetProperty(DataSourcePropName);
            if (pi == null)
                return null;
            o = pi.GetValue(o, System.Reflection.BindingFlags.Default, null, null, System.Globalization.CultureInfo.InvariantCulture);
            if (o == null)
                return null;
            return o.GetType().Namespace;
		}
	}

    /// <summary>
    /// Every overridden member forwards to the wrapped descriptor. The base constructor is also
    /// given that descriptor, so the name and attributes start out the same. InnerDescriptor
    /// exposes it to subclasses.
    /// </summary>
    internal class PropertyDescriptorWrapper : PropertyDescriptor
	{
        private PropertyDescriptor ownerDescriptor;

		internal PropertyDescriptorWrapper (PropertyDescriptor ownerDescriptor) : base(ownerDescriptor)
		{
			this.ownerDescriptor = ownerDescriptor;
		}

        protected PropertyDescriptor InnerDescriptor
        { 
            get
            {
                return ownerDescriptor;
            }
        }

		public override AttributeCollection Attributes
		{
			get { return ownerDescriptor.Attributes; }
		}

		public override string Category
		{
			get { return ownerDescriptor.Category; }
		}

		public override Type ComponentType
		{
			get { return ownerDescriptor.ComponentType; }
		}

		public override TypeConverter Converter
		{
			get	{ return ownerDescriptor.Converter;	}
		}

		public override string Description
		{
			get { return ownerDescriptor.Description; }
		}

		public override bool DesignTimeOnly
		{
			get	{ return ownerDescriptor.DesignTimeOnly; }
		}

		public override string DisplayName
		{
			get { return ownerDescriptor.DisplayName; }
		}

		public override bool IsBrowsable
		{
			get	{ return ownerDescriptor.IsBrowsable; }
		}

		public override bool IsLocalizable
		{
			get	{ return ownerDescriptor.IsLocalizable; }
		}

		public override bool IsReadOnly
		{
			get	{ return ownerDescriptor.IsReadOnly; }
		}

		public override string Name
		{
			get { return ownerDescriptor.Name; }
		}

		public override Type PropertyType
		{
			get	{ return ownerDescriptor.PropertyType; }
		}

        /// <summary>
        /// Declared without override, so it is used only through a PropertyDescriptorWrapper
        /// reference. Calls made through a PropertyDescriptor reference reach the base property.
        /// </summary>
        public DesignerSerializationVisibility SerializationVisibility
        { 
            get
            {
                return ownerDescriptor.SerializationVisibility;
            }
        }

		public override void AddValueChanged(object component, EventHandler handler)
		{
			ownerDescriptor.AddValueChanged(component, handler);
		}

		public override bool CanResetValue(object component)
		{
			return ownerDescriptor.CanResetValue(component);
		}

		public override object GetEditor(Type editorBaseType)
		{
			return ownerDescriptor.GetEditor(editorBaseType);
		}

		public override object GetValue(object component)
		{
			return ownerDescriptor.GetValue(component);
		}

		public override void RemoveValueChanged(object component, EventHandler handler)
		{
			ownerDescriptor.RemoveValueChanged(component, handler);
		}

		public override void ResetValue(object component)
		{
			ownerDescriptor.ResetValue(component);
		}

		/// <summary>
		/// Writes go straight to the wrapped descriptor, so any value-changed handlers are raised
		/// by that descriptor.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			this.ownerDescriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return ownerDescriptor.ShouldSerializeValue(component);
		}
	}
}
