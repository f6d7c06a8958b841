/*
 * Provides the shared base for the navigation bar's style objects. It holds the owning C1NavBar
 * and gates change notifications through a flag. It implements ICustomTypeDescriptor so property
 * grids see a filtered property list. Derived styles call RaiseStyleChanged after each setter, and
 * the owner is notified only while RaiseStyleEvents is true; this lets a batch reset suppress
 * notifications and raise one at the end. Property requests pass through FilterProps, which hides
 * nested styles that have nothing to show and hands the rest to the virtual FilterProperties hook.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection;
using C1.Win.CalviNix.Localization;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	#region NavBarBaseStyle

	/// <summary>
	/// Serves as base class for the styles used in C1NavBar.
	/// </summary>
	[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public abstract class NavBarBaseStyle : ICustomTypeDescriptor
	{
		#region ButtonState

		/// <summary>
		/// Hidden from editor completion lists. Only Normal, Checked, Highlighted and Pressed map
		/// to distinct TOOLBAR states in GetToolbarState.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public enum ButtonState
		{
			Normal,
			Checked,
			Highlighted,
			Pressed,
			SectionHeader,
			PanelHeader,
			Grip
		}

		#endregion ButtonState

		#region Fields

		private C1NavBar owner;
		/// <summary>
		/// Starts true. A batch reset sets it false, makes several changes, restores the saved
		/// value and then raises a single change.
		/// </summary>
		private bool raiseStyleEvents = true;

		#endregion Fields

		#region Internals

		/// <summary>
		/// Derived styles report here whether any of their values differ from the reset state; each
		/// shown ResetStyle checks it first and does nothing when it is false.
		/// </summary>
		internal abstract bool HasCustomValues();
		internal abstract void ResetStyle();

		internal bool RaiseStyleEvents 
		{
			get { return raiseStyleEvents; }
			set { raiseStyleEvents = value; }
		}

		#endregion Internals

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the 
		/// <see cref="NavBarBaseStyle"/> class.
		/// </summary>
		/// <param name="owner">Reference to the 
		/// <see cref="C1NavBar"/> control.</param>
		internal NavBarBaseStyle(C1NavBar owner)
		{
			this.owner = owner;
		}

		#endregion Constructor

		#region Properties

		protected C1NavBar Owner
		{
			get { return owner; }
		}

		/// <summary>
		/// Dereferences Owner, so it needs a non-null owner, whereas RaiseStyleChanged checks for
		/// null.
		/// </summary>
		internal NavBarRenderer Renderer
		{
			get { return Owner.Renderer; }
		}

		#endregion Properties

		#region ShouldSerialize methods

		/// <summary>
		/// This is the shared test behind the color ShouldSerialize methods of derived styles, and
		/// an empty color never qualifies. When it returns false, the color getters fall back to
		/// the renderer's value for their state.
		/// </summary>
		protected bool ShouldSerialize(System.Drawing.Color field)
		{
			return !field.Equals(Color.Empty) && !((ILicenseInfo)Owner).IsValid;
		}

		#endregion ShouldSerialize methods

		#region Event raising methods

		/// <summary>
		/// Skipped when there is no owner or while events are suppressed.
		/// </summary>
		protected void RaiseStyleChanged()
		{
			if (owner != null && RaiseStyleEvents)
			{
				owner.NotifyStyleChanged();
			}
		}

		#endregion Event raising methods

		#region Helper methods

		/// <summary>
		/// Section header, panel header and grip states have no toolbar counterpart and fall to
		/// TS_DISABLED.
		/// </summary>
		internal static TOOLBAR GetToolbarState(ButtonState state)
		{
			switch (state)
			{
				case ButtonState.Checked:
					return TOOLBAR.TS_CHECKED;
				case ButtonState.Highlighted:
					return TOOLBAR.TS_HOT;
				case ButtonState.Normal:
					return TOOLBAR.TS_NORMAL;
				case ButtonState.Pressed:
					return TOOLBAR.TS_PRESSED;
				default:
					return TOOLBAR.TS_DISABLED;
			}
		}

		/// <summary>
		/// Gives the short type name in parentheses, e.g. "(NavBarButtonStyle)", which a property
		/// grid shows as the collapsed value.
		/// </summary>
		public override string ToString()
		{
			return "(" + this.GetType().Name + ")";
		}

		internal virtual PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection properties)
		{
			return properties;
		}

		#endregion Helper methods

		#region ICustomTypeDescriptor implementation

		/// <summary>
		/// Passing true for noCustomTypeDesc makes TypeDescriptor read this object's metadata
		/// directly, instead of calling back into this implementation and recursing.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		System.ComponentModel.TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Both GetProperties overloads route through FilterProps, so the grid and the expandable
		/// converter see the same filtered set.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return FilterProps(TypeDescriptor.GetProperties(this, attributes, true));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return FilterProps(TypeDescriptor.GetProperties(this, true));
		}

		/// <summary>
		/// Every property descriptor here belongs to this object itself, so it is its own property
		/// owner.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// Walks the base type chain. Returns true for NavBarBaseStyle itself and any subclass, and
		/// false for null or unrelated types.
		/// </summary>
		private bool IsStyle(Type type)
		{
			while (type != null)
			{
				if (type == typeof(NavBarBaseStyle))
					return true;
				type = type.BaseType;
			}
			return false;
		}

		private PropertyDescriptorCollection FilterProps(PropertyDescriptorCollection properties)
		{
			// While the owner is initializing, the unfiltered set is returned and FilterProperties
			// is not called.
			if (Owner.IsInitializing)
				return properties;

			var result = new System.Collections.Generic.List<PropertyDescriptor>();
			foreach (PropertyDescriptor pd in properties)
			{
				// A nested style is kept only if its own expanded list is non-empty. Because that
				// list passes through the same filtering, a button style whose renderer colors are
				// all empty ends up hidden.
				if (!IsStyle(pd.PropertyType) || pd.GetChildProperties(pd.GetValue(this)).Count > 0)
					result.Add(pd);
			}
			// Builds a fresh collection so that FilterProperties overrides can remove entries from
			// it.
			return FilterProperties(new PropertyDescriptorCollection(result.ToArray()));
		}

		#endregion ICustomTypeDescriptor implementation
	}
	#endregion NavBarBaseStyle
}
