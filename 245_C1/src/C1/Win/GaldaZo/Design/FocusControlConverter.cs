/*
 * Converts between a form's controls and their names so a property grid can offer them as a
 * sorted, exclusive drop-down. Candidates are the form's Controls entries that
 * TextHelper.IsDescendantOf accepts, and the none text stands for null. GetControlName supplies
 * the name used for matching, display and sorting. Every name conversion needs the context
 * instance to be a Form; otherwise base behavior is used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
namespace C1.Win.GaldaZo.Design{
	/// <summary>
	/// Summary description for FocusControlConverter.
	/// </summary>
	// FxCop suppress messages:
	[
	SuppressMessage( // deriving from IComparer violates Framework's design
	"Microsoft.Naming", "CA1010")]
	internal class FocusControlConverter : TypeConverter, IComparer
	{
		// methods:
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type type )
		{
			if ( type == typeof(string) ) return true;
			return base.CanConvertFrom( context, type );
		}
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			
			if ( value is string )
			{
				// The none text maps back to null; any other text is matched by name without
				// regard to case, so "TEXTBOX1" finds a control named textBox1.
				string text = (string)value;
				// None is converted to null
				if ( text == GaldaZo.GaldaZoStrings.strNoneText )
					return null;		
				// Find control by name
				if ( context != null && context.Instance is Form )
				{
					Form form = (Form)context.Instance;
					Control.ControlCollection controlCollection = form.Controls;
					if ( controlCollection == null ) 
						return null;
					foreach ( object control in controlCollection )
					{
						if ( control is Control
							&& global::TextHelper.IsDescendantOf( form, ( Control )control )
						    && string.Compare( text, GetControlName( control ), true, CultureInfo.InvariantCulture ) == 0 )
							return control;
					}
				}
				// Also reached when the context is not a form or no control matches, so an unknown
				// name becomes null instead of raising an error.
				return null;
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, 
			object value, Type destinationType )
		{
			if ( destinationType == null )
			    throw new ArgumentNullException( "destinationType" );
			if ( destinationType == typeof(string) && context != null && context.Instance is Form )
			{
				// Null is shown as the none text, mirroring the mapping in ConvertFrom.
				if ( value == null ) return C1.Win.GaldaZo.GaldaZoStrings.strNoneText;
				Form form = (Form)context.Instance;
				// Get control name
				if ( value is Control && global::TextHelper.IsDescendantOf( form, ( Control )value ) )
					return GetControlName( value );
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}
		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			// Exclusive values limit the grid to the listed controls plus the null entry.
			return true;
		}
		public override StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			if ( context != null && context.Instance is Form )
			{
				Form form = (Form)context.Instance;
				Control.ControlCollection controlCollection = form.Controls;
				if ( controlCollection != null )
				{
					// Create collection
					ArrayList arrayList = new ArrayList( controlCollection.Count );
					// Add null
					arrayList.Add( null );
					// Null was added before this loop so a none entry is always offered.
					foreach ( object control in controlCollection )
					{
						if ( control is Control
							&& global::TextHelper.IsDescendantOf( form, ( Control )control ) )
							arrayList.Add( control );
					}
					// Sort by name
					arrayList.Sort( (IComparer)this );
					// After sorting, null stays first because Compare ranks it below every
					// control.
					return new StandardValuesCollection( arrayList );
				}
			}
			return base.GetStandardValues( context );
		}

		/// <summary>
		/// Null ranks below any control and equals itself; controls are ordered by GetControlName
		/// using a case-sensitive invariant comparison, unlike the case-insensitive match in
		/// ConvertFrom.
		/// </summary>
		int IComparer.Compare( object x, object y )
		{
			if ( x == null )
			{
				if ( y != null )  return -1;
				return 0;
			}
			if ( y == null ) return 1;
			// Compare names
			return string.Compare( GetControlName( x ), GetControlName( y ), false, System.Globalization.CultureInfo.InvariantCulture );
		}

		/// <summary>
		/// Prefers the designer site name and falls back to Control.Name when there is no site or
		/// the site name is null; the argument must be a Control or the cast throws.
		/// </summary>
		static internal string GetControlName( object control )
		{
			Control cntrl = (Control)control;
			string name = null;
			if (cntrl.Site != null) 
				name = cntrl.Site.Name;
			if ( name == null ) 
				name = cntrl.Name;
			return name;
		}
	}
}
