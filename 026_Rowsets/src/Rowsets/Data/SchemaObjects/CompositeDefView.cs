/*
 * Specializes TableView for views that define a composite table. Each override forwards straight
 * to the base property, so run-time behavior and stored state are unchanged and only the attached
 * attributes differ. Alias stays visible in designers with a localized category and description.
 * The delete, constraint, fill, binding and virtual-mode settings are hidden from the property
 * grid and from IntelliSense. The settable ones keep XmlAttribute and DefaultValue, so they still
 * serialize as XML attributes, and XmlSerializer leaves out any value equal to its declared
 * default.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Adds no fields; every member either forwards to a base constructor or re-exposes a base
	/// property under different attributes.
	/// </summary>
	public class CompositeDefView : TableView
	{
		/// <summary>
		/// Passes the diagram, table and row prototype unchanged to TableView; nothing extra is set
		/// up here.
		/// </summary>
		public CompositeDefView(Diagram diagram, Table table, C1DataRow userObjPrototype) : base(diagram, table, userObjPrototype)
		{
		}
		public CompositeDefView(Diagram diagram, Table table) : base(diagram, table)
		{
		}
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to create the object before it
		/// assigns the XmlAttribute properties on load.
		/// </summary>
		public CompositeDefView() : base()
		{ }

		/// <summary>
		/// Overridden only to change metadata; get and set are plain pass-throughs to TableView.
		/// </summary>
		[C1.Util.Localization.LocalizedCategory("Misc")]
		[C1.Util.Localization.LocalizedDescription("CompositeDefView.Alias", "Gets or sets the alias used for this table view in the SQL statement generated for fetching rows into the composite table.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[DefaultValue(typeof(String), "")]
		[XmlAttribute]
		public override string Alias 
		{ 
			get {return base.Alias;}
			set {base.Alias = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		[XmlAttribute]
		public override bool AllowDelete 
		{ 
			get {return base.AllowDelete;}
			set {base.AllowDelete = value;}
		}
		/// <summary>
		/// A read-only pass-through with no serialization attributes; it is only hidden from
		/// designers.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override ConstraintCollection ConstraintsRecordLevel
		{
			get {return base.ConstraintsRecordLevel;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override ConstraintCollection ConstraintsFieldLevel
		{
			get {return base.ConstraintsFieldLevel;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(typeof(String), "")]
		[XmlAttribute]
		public override string FillSort 
		{ 
			get {return base.FillSort;}
			set {base.FillSort = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(false)]
		[XmlAttribute]
		public override bool FillIgnore 
		{
			get {return base.FillIgnore;}
			set {base.FillIgnore = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		[XmlAttribute]
		public override bool AutoEndAddNew 
		{
			get {return base.AutoEndAddNew;}
			set {base.AutoEndAddNew = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(DataAccessModeEnum.Static)]
		[XmlAttribute]
		public override DataAccessModeEnum DataAccessMode 
		{
			get {return base.DataAccessMode;}
			set {base.DataAccessMode = value;}
		}
		/// <summary>
		/// With DefaultValue(4), a count of 4 is left out of the XML, and on load the property
		/// keeps whatever TableView assigns initially. So this number has to match the base default
		/// for a saved 4 to round-trip.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(4)]
		[XmlAttribute]
		public override int VirtualSegmentCount 
		{
			get {return base.VirtualSegmentCount;}
			set {base.VirtualSegmentCount = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(400)]
		[XmlAttribute]
		public override int VirtualSegmentSize 
		{
			get {return base.VirtualSegmentSize;}
			set {base.VirtualSegmentSize = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(30)]
		[XmlAttribute]
		public override int VirtualAsyncThreshold 
		{
			get {return base.VirtualAsyncThreshold;}
			set {base.VirtualAsyncThreshold = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(12)]
		[XmlAttribute]
		public override int VirtualSyncThreshold 
		{
			get {return base.VirtualSyncThreshold;}
			set {base.VirtualSyncThreshold = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		[XmlAttribute]
		public override bool VirtualConsolidateRows 
		{
			get {return base.VirtualConsolidateRows;}
			set {base.VirtualConsolidateRows = value;}
		}
		/// <summary>
		/// Like the other hidden settings, this changes nothing at run time, only how tools show
		/// and serialize it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(true)]
		[XmlAttribute]
		public override bool ExposedInBinding 
		{
			get {return base.ExposedInBinding;}
			set {base.ExposedInBinding = value;}
		}
	}
}
