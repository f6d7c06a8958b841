/*
 * Design-time helpers for the Windows Forms property grid. FocusControlConverter turns a form's
 * child controls into names and back, and offers them sorted as a fixed drop-down list headed by a
 * none entry. GenericPropertyDescriptor forwards each member it declares to a wrapped descriptor.
 * The CollectionEditor subclasses restyle the editor dialog, clone items or build typed arrays.
 * The UITypeEditor subclasses choose the stock DateTime or string-array editor, or a
 * CustomArrayEditor, from properties of the edited instance; the only shared state is the static
 * grid reference in GenericCollectionEditor.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Converts between a form's child controls and their names, and is also the comparer that
	/// orders the drop-down list.
	/// </summary>
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class FocusControlConverter : TypeConverter, IComparer
	{
		/// <summary>
		/// Strings are accepted on top of whatever the base converter supports, so typed or picked
		/// names reach ConvertFrom.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type ) 
		{
			if( type == typeof(string) )
				return true;
			return base.CanConvertFrom(context, type);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if ( value is string )
			{
				string txt = (string)value;
				// The none text maps to null, the same value ConvertTo turns back into that text.
				if ( txt == GaldaZoStrings.strNoneText )
					return null;

				// Only the form's own Controls collection is scanned, so controls nested inside
				// containers are never matched.
				if ( context != null && context.Instance is Form )
				{
					Form form = (Form)context.Instance;
					Control.ControlCollection ctrlCollection = form.Controls;

					if( ctrlCollection == null)
						return null;
					foreach( object control in ctrlCollection )
					{
						// Names match case-insensitively, and only controls passing
						// Util.HasAsParent count; the first match wins. For example "BUTTON1"
						// finds a control whose site name is "button1".
						if( control is Control && Util.HasAsParent(form, (Control)control) &&
							(string.Compare(txt, GetControlName (control), true, CultureInfo.InvariantCulture) == 0))
							return control;
					}
				}
				// An unknown name gives null instead of an exception, so the property is cleared.
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType==null) 
			{
				throw new ArgumentNullException("destinationType"); 
			}

			// Without a Form instance the base conversion is used. A control that fails
			// Util.HasAsParent also falls through to it.
			if (destinationType == typeof(string) && context!=null &&
				context.Instance is Form )
			{
				if( value == null) 
					return GaldaZoStrings.strNoneText;
				Form form = (Form)context.Instance;

				if( value is Control && Util.HasAsParent(form, (Control)value) )
					return GetControlName(value);
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}
		
		/// <summary>
		/// Exclusive values stop the grid from accepting free text; only entries from
		/// GetStandardValues can be chosen.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			return true;
		}
		
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if ( context != null && context.Instance is Form )
			{
				Form form = (Form)context.Instance;

				Control.ControlCollection ctrlCollection = form.Controls;
				if ( ctrlCollection != null )
				{
					ArrayList names = new ArrayList(ctrlCollection.Count);
					// The null entry stands for the none choice, and the comparer puts it first
					// after sorting.
					names.Add(null);
					foreach( object control in ctrlCollection )
					{
						if( control is Control && Util.HasAsParent(form, (Control)control))
							names.Add(control);
					}
					// Sorting uses this class as the IComparer, so the list is ordered by control
					// name.
					names.Sort(this);
					return new TypeConverter.StandardValuesCollection(names);
				}
			}

			return base.GetStandardValues (context);
		}

		#region IComparer Members

		/// <summary>
		/// Null sorts before any control and equals another null. Names are compared
		/// case-sensitively, unlike the case-insensitive lookup in ConvertFrom.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			if( x == null)
			{
				if(y != null)
					return -1;
				return 0;
			}
			if( y == null)
				return 1;

			return String.Compare(GetControlName (x), GetControlName (y), false, CultureInfo.InvariantCulture);
		}

		#endregion

		/// <summary>
		/// The designer site name is preferred and Control.Name is the fallback. The argument must
		/// be a Control, or the cast throws.
		/// </summary>
		internal static string GetControlName (object control)
		{
			Control c = (Control)control;

			// Never return null
			string name = null;
			if (c.Site != null)
			{
				name = c.Site.Name;
			}
			if (name == null)
			{
				name = c.Name;
			}
			return name;
		}
	}

	/// <summary>
	/// Wraps another property descriptor and forwards the members it declares to it. Only
	/// SupportsChangeEvents is answered locally.
	/// </summary>
	internal class GenericPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor _ownerDescriptor;

		/// <summary>
		/// The base constructor copies the owner's name and attributes. The field keeps the owner
		/// itself so every call can be forwarded.
		/// </summary>
		internal GenericPropertyDescriptor(PropertyDescriptor ownerDescriptor)
            : base(ownerDescriptor)
		{
			_ownerDescriptor = ownerDescriptor;
		}

		protected PropertyDescriptor OwnerDescriptor
		{
			get
			{
				return _ownerDescriptor;
			}
		}

		public override AttributeCollection Attributes
		{
			get
			{
				return _ownerDescriptor.Attributes;
			}
		}

		public override string Category
		{
			get
			{
				return _ownerDescriptor.Category;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return _ownerDescriptor.ComponentType;
			}
		}

		public override TypeConverter Converter
		{
			get
			{
				return _ownerDescriptor.Converter;
			}
		}

		public override string Description
		{
			get
			{
				return _ownerDescriptor.Description;
			}
		}

		public override bool DesignTimeOnly
		{
			get
			{
				return _ownerDescriptor.DesignTimeOnly;
			}
		}

		public override string DisplayName
		{
			get
			{
				return _ownerDescriptor.DisplayName;
			}
		}

		public override bool IsBrowsable
		{
			get
			{
				return _ownerDescriptor.IsBrowsable;
			}
		}

		public override bool IsLocalizable
		{
			get
			{
				return _ownerDescriptor.IsLocalizable;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return _ownerDescriptor.IsReadOnly;
			}
		}

		public override string Name
		{
			get
			{
				return _ownerDescriptor.Name;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return _ownerDescriptor.PropertyType;
			}
		}

		/// <summary>
		/// This is declared without override, so it only hides the base property. Only callers
		/// typed as GenericPropertyDescriptor reach this forwarding getter.
		/// </summary>
		public DesignerSerializationVisibility SerializationVisibility
		{
			get
			{
				return _ownerDescriptor.SerializationVisibility;
			}
		}

		public override void AddValueChanged(object component, EventHandler handler)
		{
			_ownerDescriptor.AddValueChanged(component, handler);
		}
		
		public override bool CanResetValue(object component)
		{
			return _ownerDescriptor.CanResetValue(component);
		}

		public override object GetEditor(Type editorBaseType)
		{
			return _ownerDescriptor.GetEditor(editorBaseType);
		}

		public override object GetValue(object component)
		{
			return _ownerDescriptor.GetValue(component);
		}

		public override void RemoveValueChanged(object component, EventHandler handler)
		{
			_ownerDescriptor.RemoveValueChanged(component, handler);
		}

		public override void ResetValue(object component)
		{
			_ownerDescriptor.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			_ownerDescriptor.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _ownerDescriptor.ShouldSerializeValue(component);
		}

		/// <summary>
		/// Always true whatever the owner reports, so the grid may subscribe through
		/// AddValueChanged, which is forwarded to the owner.
		/// </summary>
		public override bool SupportsChangeEvents
		{
			get
			{
				return true;
			}
		}
	}

	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class GenericCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Static, so it is shared by all instances and overwritten each time any
		/// GenericCollectionEditor builds its dialog. It holds the last grid found.
		/// </summary>
		internal static PropertyGrid PG;

		public GenericCollectionEditor(Type type) : base(type)
		{
		}

		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			// Keeps the base minimum width but raises the minimum height to 312 so the resize
			// below is not clamped.
			form.MinimumSize = new Size(form.MinimumSize.Width, 312);
			form.Size = new Size(495, 312);
			// Only the font family changes; the size and style of the dialog's font are kept.
			form.Font = new Font("Tahoma", form.Font.Size, form.Font.Style);

			foreach ( Control c in form.Controls)
			{
				if( c is PropertyGrid)
				{
					GenericCollectionEditor.PG = (PropertyGrid) c;
					GenericCollectionEditor.PG.PropertySort = PropertySort.Alphabetical;
					GenericCollectionEditor.PG.HelpVisible = true;
					GenericCollectionEditor.PG.BackColor = SystemColors.Control;
				}
				else if ( c is Button)
				{
					Button btn = (Button)c;
					// The add button is found by its control name; if no control has that name,
					// nothing is resized.
					if ( btn.Name == "addButton" )
					{
						btn.Size = new Size(90, btn.Size.Height);
					}					
				}
			}
			return form;
		}
		protected override object[] GetItems(object editValue)
		{
			object[] list = base.GetItems(editValue);

			// The dialog edits clones rather than the live items, and every item must implement
			// ICloneable for the cast to succeed.
			object[] cloneList = new object[list.Length];
			for( int i = 0; i < list.Length; i++)
			{
				cloneList[i] = ((ICloneable)list[i]).Clone();
			}
			return cloneList;
		}

	}

	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class DropDownItemsEditor : CollectionEditor
	{
		public DropDownItemsEditor(Type type) : base(type) 
		{
		}
		
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			// Signals a component change through the context, when there is one, before the dialog
			// is built.
			Context?.OnComponentChanged();
			return base.CreateCollectionForm();
		}

		protected override object CreateInstance(Type itemType)
		{
			object item = base.CreateInstance(itemType);		
			// The new item's component name becomes its Text, but only when the item type has a
			// public Text property.
			string name = TypeDescriptor.GetComponentName(item);

			PropertyInfo p = itemType.GetProperty("Text");
			if (p !=null)
				p.SetValue(item, name, null);
			return item;
		}

		/// <summary>
		/// The dialog list shows each item's Text, or its type name when there is no Text property.
		/// The Text value must be a string for the cast to succeed.
		/// </summary>
		protected override string GetDisplayText(object value)
		{
			Type type = value.GetType();
			PropertyInfo p = type.GetProperty("Text");
			string str = type.Name;
			if (p !=null)
				str = (string)p.GetValue (value, null);
			return str;
		}
	}

	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultitypeValueEditor : UITypeEditor
	{
		/// <summary>
		/// Reads a DataType property by reflection and is true only when it equals
		/// typeof(DateTime). Multi-selection (object[]) or a missing property gives false.
		/// </summary>
		private bool IsDateTimeValue(ITypeDescriptorContext context)
		{
			if( context != null)
			{
				object obj = context.Instance;
				if ( obj != null && !(obj is object[]) )
				{
					PropertyInfo p = obj.GetType().GetProperty("DataType");
					if ( p!= null)
					{
						object type = p.GetValue(obj, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
						return ( type != null && type.Equals(typeof(DateTime)));
					}
				}
			}
			return false;
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ( IsDateTimeValue(context) )
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ( IsDateTimeValue( context ))
			{
				// DBNull is turned into null before the stock DateTime editor sees it.
				if (Util.IsObjectDbNull (value))
					value = null;
				UITypeEditor editor = (UITypeEditor)TypeDescriptor.GetEditor(typeof(DateTime), typeof(UITypeEditor));
				// If no DateTime editor is registered, the base editor, which returns the value
				// unchanged, is used.
				if (editor != null)
					return editor.EditValue(context, provider, value);
			}
			return base.EditValue (context, provider, value);
		}
	}

	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class MultitypeArrayEditor : UITypeEditor
	{
		public MultitypeArrayEditor()
		{
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Always modal, even when EditValue later falls back to the base editor.
			return UITypeEditorEditStyle.Modal;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			UITypeEditor editor;
			if ( context != null)
			{
				object obj = context.Instance;
				// String item types reuse the stock string[] editor; any other item type gets a
				// CustomArrayEditor built for that type.
				if ( obj != null && obj is PostValidation )
				{
					PostValidation validation = (PostValidation)obj;
					Type itmType = validation.ItemType;
					if ( itmType == typeof(string))
					{
						editor = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor)) as UITypeEditor;
						if (editor != null && editor is UITypeEditor)
							return editor.EditValue(context, provider, value );
					}
					else
						return new CustomArrayEditor(itmType).EditValue(context, provider, value);
				}
			}

			return base.EditValue (context, provider, value);
		}
		
	}
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class CustomArrayEditor : CollectionEditor
	{
		private Type _itemType;
		private ListBox _listBox;
		/// <summary>
		/// The base editor is told the collection is object[], while new items are created as
		/// _itemType.
		/// </summary>
		public CustomArrayEditor(Type defaultItemType):base(typeof(object[]))
		{
			_itemType = defaultItemType;
		}
		
		protected override Type CreateCollectionItemType()
		{
			return _itemType;
		}
		protected override object[] GetItems(object editValue)
		{
			// Only the first dimension is read, so editValue must be a non-null one-dimensional
			// Array.
			System.Array list = (System.Array)editValue;
			int count = list.GetLength(0);

			object[] array = new object[count];
			for (int i = 0; i < count; i++)
			{
                array[i] = list.GetValue(i);
            }
			return array;
		}
		protected override object SetItems(object editValue, object[] value)
		{
			int length = value.Length;
			// Builds a fresh array of _itemType; each value must be assignable to it or SetValue
			// throws. For example, with _itemType int, items {1, 2} give an int[2].
			Array val = Array.CreateInstance(_itemType, length);
			for (int i = 0; i < length; i++)
			{
				val.SetValue(value[i], i);
			}
			return val;
		}
		/// <summary>
		/// Selects the last row of the list, which after an Add is the newly added item.
		/// </summary>
		internal void SelectLastItem(object sender, EventArgs e)
		{
			if ( _listBox != null && _listBox.Items.Count > 0)
				_listBox.SelectedIndex = _listBox.Items.Count - 1 ;
		}
		
		protected override CollectionEditor.CollectionForm CreateCollectionForm()
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			// Replaces the dialog title with the resource string.
			form.Text = GaldaZoStrings.strValueCollectionEditor;

			form.MinimumSize = new Size(form.MinimumSize.Width, 312);
			form.Size = new Size(form.Size.Width, 312);
			form.Font = new Font("Tahoma", form.Font.Size, form.Font.Style);

			foreach ( Control c in form.Controls)
			{
				if( c is PropertyGrid )
				{
					PropertyGrid propertyGrid = (PropertyGrid) c;
					propertyGrid.PropertySort = PropertySort.Alphabetical;
					propertyGrid.HelpVisible = true;
					propertyGrid.BackColor = SystemColors.Control;
				}
				else if ( c is Button)
				{
					Button btn = (Button) c;
					if ( btn.Name == "addButton" )
					{
						btn.Size = new Size(90, btn.Size.Height);
						// This handler is attached after the base editor has built the dialog, so
						// it runs after handlers already on the button.
						btn.Click += new EventHandler(SelectLastItem);
					}
				}
				else if ( c is ListBox )
				{
					_listBox = (ListBox)c;
					// Single selection makes setting SelectedIndex in SelectLastItem select
					// exactly one row.
					_listBox.SelectionMode = SelectionMode.One;
				}
			}
			return form;
		}

	}
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class LinesPropertyArrayEditor : UITypeEditor
	{
		
		public LinesPropertyArrayEditor()
		{
		}
		/// <summary>
		/// Modal only for a single instance whose TextDetached property is not false. Otherwise
		/// None, so the grid shows no edit button.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				object obj = context.Instance;
				if ( obj!= null && !(obj is object[] ) && Util.GetValueOfBooleanProperty (obj, "TextDetached")!=false)
					return UITypeEditorEditStyle.Modal;
			}
			return UITypeEditorEditStyle.None;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			UITypeEditor editor;
			// Always delegates to the stock string[] editor when one is registered, otherwise to
			// the base editor.
			editor = TypeDescriptor.GetEditor(typeof(string[]), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null && editor is UITypeEditor)
				return editor.EditValue(context, provider, value );
			return base.EditValue (context, provider, value);
		}
	}

}
