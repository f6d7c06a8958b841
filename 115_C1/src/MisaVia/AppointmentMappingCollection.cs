/*
 * Maps the Appointment properties Body, End, Location, Start, Subject, AppointmentProperties,
 * OwnerId and OwnerIndex onto fields of an external bound object. These sit on top of the Id and
 * Index mappings that the base constructor adds first. ReadObject copies bound values into an
 * Appointment, converting times to local time and reporting whether anything changed. WriteObject
 * copies the values back, converting times to data source time. ReadObject, WriteObject and
 * NewItem all read the owning AppointmentCollection, so Collection must be assigned before any of
 * them runs.
 */
using System;
using C1.Win.MisaVia.Localization;
using System.ComponentModel;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of <see cref="MappingInfo"/> objects.
	/// </summary>
	/// <remarks>Each item in the collection provides mapping information for a specify property of <see cref="Appointment"/> class.</remarks>
	[ToolboxItemAttribute(false)]
	public class AppointmentMappingCollection : MappingCollectionBase<Appointment>
	{
		/// <summary>
		/// The owning collection supplies CalendarInfo for time conversion and becomes the
		/// ParentCollection of new items; it stays null until the Collection setter runs.
		/// </summary>
		private AppointmentCollection _appointmentCollection;
		private MappingInfo _mappingBody;
		private MappingInfo _mappingEnd;
		private MappingInfo _mappingLocation;
		private MappingInfo _mappingStart;
		private MappingInfo _mappingSubject;
		private MappingInfo _mappingAppointmentProperties;
		private MappingInfo _mappingOwnerId;
		private MappingInfo _intMappingOwnerIndex;

		/// <summary>
		/// Initializes a new instance of the <see cref="AppointmentMappingCollection"/> class.
		/// </summary>
		public AppointmentMappingCollection()
		{
			// Each Add call keys the mapping by its property name, so names must not repeat the
			// base keys; the last argument is the value used when the field is not mapped.
			_mappingBody = Add(typeof(Appointment), "Body", true, "");
			// Both time defaults are taken once, at construction: Start is UtcNow and End is
			// UtcNow plus 15 minutes, so an unmapped pair spans 15 minutes.
			_mappingEnd = Add(typeof(Appointment), "End", true, DateTime.UtcNow.AddMinutes(15));
			_mappingLocation = Add(typeof(Appointment), "Location", true, "");
			_mappingStart = Add(typeof(Appointment), "Start", true, DateTime.UtcNow);
			_mappingSubject = Add(typeof(Appointment), "Subject", true, "");
			// This overload declares the field's data type as string; the mapping is optional and
			// is read and written only when mapped.
			_mappingAppointmentProperties = Add(typeof(Appointment), typeof(string), "AppointmentProperties", false, "");
			_mappingOwnerId = Add(typeof(Appointment), "OwnerId", false, Guid.Empty);
			// -1 is the same value WriteObject writes when an appointment has no owner.
			_intMappingOwnerIndex = Add(typeof(Appointment), "OwnerIndex", false, -1);
		}

		/// <override/>
		protected internal override bool ReadObject(Appointment internalObject, object boundObject, bool raiseChanged)
		{
			// Each setter returns true when it changed the value; keeping the call to the left of
			// || makes every setter run even after dirty is already true.
			bool dirty = false;
			dirty = internalObject.SetBody((string)_mappingBody.GetPropertyValue(boundObject)) || dirty;
			dirty = internalObject.SetLocation((string)_mappingLocation.GetPropertyValue(boundObject)) || dirty;
			dirty = internalObject.SetSubject((string)_mappingSubject.GetPropertyValue(boundObject)) || dirty;
			DateTime dt;
			// Bound times are in data source time and are converted to local time before they are
			// stored.
			dt = _appointmentCollection.CalendarInfo.ToLocalTime((DateTime)_mappingStart.GetPropertyValue(boundObject));
			dirty = internalObject.SetStart(dt) || dirty;
			dt = _appointmentCollection.CalendarInfo.ToLocalTime((DateTime)_mappingEnd.GetPropertyValue(boundObject));
			dirty = internalObject.SetEnd(dt) || dirty;
			if (_mappingAppointmentProperties.IsMapped)
			{
				string s = _mappingAppointmentProperties.GetPropertyValue(boundObject) as string;
				dirty = internalObject.SetAppointmentProperties(s) || dirty;
			}
			// OwnerId wins over OwnerIndex: when both are mapped, only the Guid is read.
			if (_mappingOwnerId.IsMapped)
			{
				object v = _mappingOwnerId.GetPropertyValue(boundObject);
				// The field may hold a Guid or its string form; the Guid constructor parses the
				// string and throws on text that is not a Guid.
				if (v != null && !(v is Guid))
				{
					v = new Guid((string)v);
				}
				// A null field leaves the owner unchanged; otherwise SetOwnerId runs only when the
				// value read differs from the appointment's own Id.
				if (v == null)
				{
					v = internalObject.Id;
				}
				else if (!v.Equals(internalObject.Id))
				{
					dirty = internalObject.SetOwnerId((Guid)v) || dirty;
				}
			}
			else if (_intMappingOwnerIndex.IsMapped)
			{
				object v = _intMappingOwnerIndex.GetPropertyValue(boundObject);
				// A null field leaves the owner index alone; any other value goes through
				// Convert.ToInt32, so numeric types and numeric strings are both accepted.
				if (v == null)
				{
					v = internalObject.Index;
				}
				else
				{
					dirty = internalObject.SetOwnerIndex(Convert.ToInt32(v)) || dirty;
				}
			}
			// The base overload then reads Id, or Index if Id is unmapped, and may set dirty
			// further; it calls OnChanged only when dirty and raiseChanged are both true.
			return base.ReadObject(internalObject, boundObject, raiseChanged, dirty);
		}

		/// <override/>
		protected internal override void WriteObject(Appointment internalObject, object boundObject)
		{
			// The base writes Id first; when Index is mapped and the appointment's Index is -1, it
			// adopts an index already stored in the bound object before writing Index back.
			base.WriteObject(internalObject, boundObject);
			_mappingBody.SetPropertyValue(boundObject, internalObject.Body);
			_mappingEnd.SetPropertyValue(boundObject, _appointmentCollection.CalendarInfo.ToDataSourceTime(internalObject.End));
			_mappingLocation.SetPropertyValue(boundObject, internalObject.Location);
			_mappingStart.SetPropertyValue(boundObject, _appointmentCollection.CalendarInfo.ToDataSourceTime(internalObject.Start));
			_mappingSubject.SetPropertyValue(boundObject, internalObject.Subject);
			if (_mappingAppointmentProperties.IsMapped)
			{
				_mappingAppointmentProperties.SetPropertyValue(boundObject, internalObject.GetAppointmentProperties());
			}
			// Both owner fields are written on every call, whichever one ReadObject uses; without
			// an owner they get Guid.Empty and -1.
			if (internalObject.Owner != null)
			{
				_mappingOwnerId.SetPropertyValue(boundObject, internalObject.Owner.Id);
				_intMappingOwnerIndex.SetPropertyValue(boundObject, internalObject.Owner.Index);
			}
			else
			{
				_mappingOwnerId.SetPropertyValue(boundObject, Guid.Empty);
				_intMappingOwnerIndex.SetPropertyValue(boundObject, -1);
			}
		}

		/// <override/>
		protected internal override Appointment NewItem()
		{
			var appointment = new Appointment();
			// Links the new appointment to the owning collection, which is null if Collection has
			// not been set yet.
			appointment.ParentCollection = _appointmentCollection;
			return appointment;
		}

		/// <summary>
		/// Gets the mapping information for the Body property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Body", "Allows the Body property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo Body
		{
			get { return _mappingBody; }
		}
		/// <summary>
		/// Gets the mapping information for the End property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.End", "Allows the End property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo End
		{
			get { return _mappingEnd; }
		}
		/// <summary>
		/// Gets the mapping information for the Location property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Location", "Allows the Location property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo Location
		{
			get { return _mappingLocation; }
		}
		/// <summary>
		/// Gets the mapping information for the Start property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Start", "Allows the Start property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo Start
		{
			get { return _mappingStart; }
		}
		/// <summary>
		/// Gets the mapping information for the Subject property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.Subject", "Allows the Subject property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo Subject
		{
			get { return _mappingSubject; }
		}
		/// <summary>
		/// Gets the mapping information for the other properties of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.AppointmentProperties", "Allows the other properties of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo AppointmentProperties
		{
			get { return _mappingAppointmentProperties; }
		}
		/// <summary>
		/// Gets the mapping information for the Owner.Id property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.OwnerId", "Allows the Owner property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo OwnerIdMapping
		{
			get { return _mappingOwnerId; }
		}
		/// <summary>
		/// Gets the mapping information for the Owner.Index property of <see cref="Appointment"/>.
		/// </summary>
		[C1Category("Mapping")]
		[C1Description("Mapping.OwnerIndex", "Allows the Owner property of the appointment to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MappingInfo OwnerIndexMapping
		{
			get { return _intMappingOwnerIndex; }
		}
		protected internal AppointmentCollection Collection
		{
			get { return _appointmentCollection; }
			set { _appointmentCollection = value; }
		}
	}
}
