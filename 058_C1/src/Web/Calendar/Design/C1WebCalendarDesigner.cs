/*
 * Provides the design-time support for the calendar control: a control designer, a smart-tag
 * action list, and type converters for the property grid. The designer caches the calendar in
 * Initialize and then serves auto-format names, placeholder HTML, and two template groups. It also
 * opens a modal property-builder dialog on a chosen page. The action list wraps a set of the
 * calendar's properties and routes each write through the designer. The converters render objects
 * as strings and offer lists of suggested title format patterns.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using C1.Util.Localization;

namespace C1.Web.Calendar.Design
{
	/// <summary>
	/// Designer for C1WebCalendar.
	/// </summary>
	internal class C1WebCalendarDesigner : ControlDesigner
	{
		/// <summary>
		/// The calendar being designed, cast from the component in Initialize; the template groups
		/// and the action list all read from it.
		/// </summary>
		C1WebCalendar _Owner;
		/// <summary>
		/// Static, so one auto-format collection is built on first read and then shared by every
		/// designer instance.
		/// </summary>
		static DesignerAutoFormatCollection _formats;
		/// <summary>
		/// Non-null only while the property-builder dialog is showing; BuilderDialogSetDirty
		/// depends on this to know whether a dialog is open.
		/// </summary>
		CalendarEditorForm _propertyBuilder;
		/// <summary>
		/// Page index the dialog selects when it loads; PropertyBuilder sets it before the dialog
		/// is created.
		/// </summary>
		int _activePage;
		/// <summary>
		/// Can be null if the host offers no such service, so callers must check it before use.
		/// </summary>
		internal DesignerActionUIService ActionUIService;

		#region Setup

		/// <summary>
		/// Sets the control to be designed and load design-time data.
		/// </summary>
		/// <param name="component">The control to be designed.</param>
		public override void Initialize( IComponent component )
		{
			this._Owner = (C1WebCalendar)component;
			base.Initialize( component );
			// Turns on template editing so the groups from TemplateGroups can be edited on the
			// design surface.
			SetViewFlags( ViewFlags.TemplateEditing, true );
			ActionUIService = GetService( typeof( DesignerActionUIService ) ) as DesignerActionUIService;
		}

		#endregion

		#region Enhanced capabilities

		/// <summary>
		/// The list is filled only once, while the static cache is still null. Any later change to
		/// these names will not reach designers created earlier in the same session.
		/// </summary>
		public override DesignerAutoFormatCollection AutoFormats
		{
			get
			{
				if( _formats == null )
				{
					_formats = new DesignerAutoFormatCollection();

					_formats.Add( new AutoFormatItem( "Remove Formatting" ) );
					_formats.Add( new AutoFormatItem( "Office 2003 (Blue)" ) );
					_formats.Add( new AutoFormatItem( "Office 2003 (Olive)" ) );
					_formats.Add( new AutoFormatItem( "Office 2003 (Royal)" ) );
					_formats.Add( new AutoFormatItem( "Office 2003 (Silver)" ) );
					_formats.Add( new AutoFormatItem( "Office 2007 (Black)" ) );
					_formats.Add( new AutoFormatItem( "Office 2007 (Blue)" ) );
					_formats.Add( new AutoFormatItem( "Simple" ) );
					_formats.Add( new AutoFormatItem( "Professional" ) );
					_formats.Add( new AutoFormatItem( "Colorful 1" ) );
				}
				return _formats;
			}
		}

		/// <summary>
		/// Indicates whether the Web server control can be resized when it is dragged from the 
		/// Toolbox onto the design surface.
		/// </summary>
		public override bool AllowResize
		{
			get { return true; }
		}
		// design time html (empty)
		protected override string GetEmptyDesignTimeHtml()
		{
			// Shown when the control renders nothing at design time.
			return CreatePlaceHolderDesignTimeHtml( "VelteNor WebCalendar Control" );
		}
		// design time html (when error)
		protected override string GetErrorDesignTimeHtml( Exception e )
		{
			// Shows the exception's message in place of the control, so a rendering failure is
			// visible on the surface.
			return CreatePlaceHolderDesignTimeHtml( e.Message );
		}

		TemplateGroup _hfGroup;
		/// <summary>
		/// Built once per designer, with two fixed templates: HeaderTemplate and FooterTemplate on
		/// the calendar itself.
		/// </summary>
		private TemplateGroup BuiltInGroup
		{
			get
			{
				if( _hfGroup == null )
				{
					_hfGroup = new TemplateGroup( LocalizationHelper.GetString("Header and Footer"));
					TemplateDefinition hftd = new TemplateDefinition( this, LocalizationHelper.GetString("Calendar Header"), this._Owner, "HeaderTemplate", true );
					_hfGroup.AddTemplateDefinition( hftd );
					hftd = new TemplateDefinition( this, LocalizationHelper.GetString("Calendar Footer"), this._Owner, "FooterTemplate", true );
					_hfGroup.AddTemplateDefinition( hftd );
				}
				return _hfGroup;
			}
		}

		TemplateGroup _dayGroup;
		/// <summary>
		/// Because _dayGroup is reset to null first, the group is rebuilt on every read. It
		/// therefore lists the calendar's DayTemplates as they are at that moment. Each entry edits
		/// a template's Content property and is titled with that template's ID.
		/// </summary>
		private TemplateGroup DayGroup
		{
			get
			{
				_dayGroup = null;
				if( _dayGroup == null )
				{
					_dayGroup = new TemplateGroup( LocalizationHelper.GetString("Custom Days"));
					foreach( DayTemplate dt in _Owner.DayTemplates )
					{
						TemplateDefinition td = new TemplateDefinition( this, dt.ID, dt, "Content", true );
						_dayGroup.AddTemplateDefinition( td );
					}
				}
				return _dayGroup;
			}
		}

		public override TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection tgs = base.TemplateGroups;
				// Clearing the base collection means only the two groups below are offered for
				// editing.
				tgs.Clear();
				tgs.Add(BuiltInGroup);
				tgs.Add(DayGroup);
				return tgs;
			}
		}
		#endregion

		#region C1 property builder

		private void AboutBox( object sender, EventArgs e )
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutProviderDialog( this.Component );
		}

		/// <summary>
		/// HideUI closes the smart-tag panel before the modal dialog opens. _activePage must be
		/// assigned before the callback runs, because the dialog's Load handler reads it. For
		/// example, a startPanel of 0 opens the first page.
		/// </summary>
		internal void PropertyBuilder(int startPanel)
		{
			if(this.ActionUIService != null) this.ActionUIService.HideUI(_Owner);
			this._activePage = startPanel;
			this.PropertyBuilderCallback( null );
		}

		/// <summary>
		/// Returns true and applies the dialog's OK handling only while a dialog is open. Once the
		/// callback's finally block clears the field, it returns false.
		/// </summary>
		internal bool BuilderDialogSetDirty()
		{
			if( _propertyBuilder != null )
			{
				_propertyBuilder.OnOK( (ChangeContext)null );
				return true;
			}

			return false;
		}

		/// <summary>
		/// Builds the dialog against this designer and the component change service, then shows it
		/// modally. The context argument is not used.
		/// </summary>
		private bool PropertyBuilderCallback( object context )
		{
			// get service
			IComponentChangeService cs = (IComponentChangeService)GetService( typeof( IComponentChangeService ) );

			// create builder & show it
			_propertyBuilder = new CalendarEditorForm();
			try
			{
				_propertyBuilder.BuildDesignerDialog( this, cs );
				// The handler is attached before ShowDialog so that it runs when the form loads,
				// after BuildDesignerDialog has prepared the form.
				_propertyBuilder.Load += new EventHandler(ChangeMenuBarIndex);
				_propertyBuilder.ShowDialog();
			}
			finally
			{
				// Runs even if building or showing the dialog throws, so the field never points to
				// a closed dialog.
				_propertyBuilder = null;
			}

			// update control in designer
			UpdateDesignTimeHtml();

			// Always returns true; the designer HTML is refreshed only if the dialog code did not
			// throw.
			return true;
		}

		/// <summary>
		/// Selects the page stored by PropertyBuilder in the dialog's page selector.
		/// </summary>
		private void ChangeMenuBarIndex(object sender, EventArgs e)
		{
			(sender as CalendarEditorForm).cb_DesignerPage.SelectedIndex = _activePage;
		}

		private DesignerActionListCollection _actionLists;
		/// <summary>
		/// Built once per designer and holds a single action list bound to this designer.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new C1WebCalendarActionList(this));
				}
				return _actionLists;
			}
		}
		#endregion
	}


	#region SmartTags

	/// <summary>
	/// Smart-tag panel for the calendar. Only the items returned by GetSortedActionItems appear in
	/// the panel, even though more properties are declared here.
	/// </summary>
	internal class C1WebCalendarActionList : DesignerActionList
	{
		internal C1WebCalendarDesigner Designer;
		C1WebCalendar _control;
		private DesignerActionItemCollection _items;

		public C1WebCalendarActionList(C1WebCalendarDesigner owner )
			:base( owner.Component )
		{
			// Kept so that the Property Builder item can call back into the designer that opens
			// the dialog.
			Designer = owner;
			_control = Component as C1WebCalendar;
		}

		#region Helpers
		private void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutProviderDialog( this._control );
		}

		#endregion

		#region Smart tags
		[Editor(typeof(C1WebScheduleEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		public string WebSchedule
		{
			get
			{ return _control.WebSchedule;}
			set
			{
				// Every setter writes through the calendar's property descriptor rather than the
				// property itself, so the designer's component change notifications are raised for
				// the edit.
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["WebSchedule"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowOtherMonthDays
		{
			get
			{ return _control.ShowOtherMonthDays;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["ShowOtherMonthDays"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(typeof(System.Globalization.CultureInfo),"en-US")]
		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{ return _control.CultureInfo;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["CultureInfo"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(WeekDayFormat.FirstLetter)]
		public C1.Web.Calendar.WeekDayFormat WeekDayFormat
		{
			get
			{ return _control.WeekDayFormat;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["WeekDayFormat"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(MonthDayFormat.Default)]
		public C1.Web.Calendar.MonthDayFormat MonthDayFormat
		{
			get
			{ return _control.MonthDayFormat;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["MonthDayFormat"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(false)]
		public bool AllowPreview
		{
			get
			{ return _control.AllowPreview;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["AllowPreview"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(System.DayOfWeek.Sunday)]
		public DayOfWeek FirstDayOfWeek
		{
			get
			{ return _control.FirstDayOfWeek;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["FirstDayOfWeek"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowWeekDays
		{
			get
			{ return _control.ShowWeekDays;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["ShowWeekDays"];
				propDesc.SetValue(_control, value);
			}
		}

		[DefaultValue(true)]
		public bool ShowWeekNumbers
		{
			get
			{ return _control.ShowWeekNumbers;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["ShowWeekNumbers"];
				propDesc.SetValue(_control, value);
			}
		}

		/// <summary>
		/// Edited with a flags editor, so several selection modes can be combined.
		/// </summary>
		[Editor(typeof(C1.Util.FlagsEnumEditor), typeof(UITypeEditor))]
		[DefaultValue(SelectionMode.Day)]
		public C1.Web.Calendar.SelectionMode SelectionMode
		{
			get
			{ return _control.SelectionMode;}
			set
			{
				PropertyDescriptor propDesc = TypeDescriptor.GetProperties(_control)["SelectionMode"];
				propDesc.SetValue(_control, value);
			}
		}

		/// <summary>
		/// Opens the property builder on its first page.
		/// </summary>
		public void PropertyBuilder()
		{
			Designer.PropertyBuilder( 0 );
		}

		#endregion

		/// <summary>
		/// Built once and cached. It holds a WebSchedule property item plus Property Builder and
		/// About commands, each in its own category.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_items == null)
			{   
				_items = new DesignerActionItemCollection();
				_items.Add(new DesignerActionPropertyItem("WebSchedule",
					LocalizationHelper.GetString("Web Schedule"),
					"Schedule"));
				_items.Add(new DesignerActionMethodItem(this,"PropertyBuilder",LocalizationHelper.GetString("Property Builder"),"Action",""));
				_items.Add(new DesignerActionMethodItem(this, "ShowAboutBox",LocalizationHelper.GetString("About C1WebCalendar..."),"Information"));
			}
			return _items;
		}
	}
	#endregion

	#region TypeConverters
	/// <summary>
	/// Handles string conversions in both directions by calling the two abstract methods. Any other
	/// source or target type is passed to ExpandableObjectConverter.
	/// </summary>
	internal abstract class BaseTypeConverter : ExpandableObjectConverter
	{
		protected internal abstract object ObjFromString(string str);
		protected internal abstract string ObjToString(object o);
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return type == typeof(string) || base.CanConvertTo(context, type);
		}
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if (value is string)
				return ObjFromString((string)value);
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type )
		{
			if (type == typeof(string))
				return ObjToString(value);
			return base.ConvertTo(context, culture, value, type);
		}
	}
		
	/// <summary>
	/// Shows an object in the property grid as its bracketed short type name. For example, a value
	/// of type A.B.Item is shown as "[Item]", and a type name with no dot is returned unchanged.
	/// Converting from string is refused.
	/// </summary>
	internal class GenericTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// in this case we don't support conversion from string, because 
			// our string representation is only wrapped in [], so it would be misleading to 
			// say that this is the "real string property"
			return sourceType != typeof(string) && base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,	Type destinationType)
		{
			// A null target type throws, and a null value falls through to the base conversion.
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			if (destinationType.Equals(typeof(string)) && value != null)
			{
				string typeName = value.GetType().ToString();
				int index = typeName.LastIndexOf('.');
				if (index != -1)
					return "[" + typeName.Substring(index + 1) + "]";
				return typeName;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Until a subclass calls SetList, StandardValues stays null, so no drop-down list is offered.
	/// </summary>
	internal abstract class StringListConverter : StringConverter
	{
		protected StandardValuesCollection StandardValues;
		/// <summary>
		/// False lets the user type a value not on the list; true limits input to the list.
		/// </summary>
		protected bool IsExclusive;

		protected void SetList(bool exclusive, string[] values)
		{
			StandardValues = new StandardValuesCollection(values);
			IsExclusive = exclusive;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return (StandardValues != null);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return IsExclusive;
		}
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			return StandardValues;
		}
	}

	internal class CalendarTitleConverter : StringListConverter
	{
		public CalendarTitleConverter()
		{
			// Passing false to SetList makes these suggestions only, so any other format pattern
			// can still be entered.
			string[] role = new string[]{
											"{0:MMMM yyyy}", "{0:MMM yyyy}", 
											"{0:MM-yyyy}", "{1:MMM yyyy}-{2:MMM yyyy}", 
											"{1:MMMM yyyy}-{2:MMMM yyyy}", "{1:MM-yyyy} to {2:MM-yyyy}"};
			this.SetList(false, role);
		}
	}

	internal class MonthViewTitleConverter : StringListConverter
	{
		public MonthViewTitleConverter()
		{
			// A shorter, non-exclusive list whose patterns each use only the {0} argument.
			string[] role = new string[]{"{0:MMMM yyyy}", "{0:MMM yyyy}", "{0:MM-yyyy}"};
			this.SetList(false, role);
		}
	}
	#endregion
}
