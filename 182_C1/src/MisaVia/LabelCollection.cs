/*
 * Holds labels and seeds them with a fixed default set of twelve, each with a constant Guid, a
 * color and a localized name. Both constructors end in LoadDefaults, so every new collection
 * starts with that set. LoadDefaults empties the collection and re-adds the defaults, while
 * RefreshDefaults leaves membership and colors alone and only rewrites the text and menu caption
 * of defaults still present, matched by Guid. The Guids in the two methods must stay identical, or
 * refreshed text would not reach its label.
 */
using System;
using System.Xml.Serialization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of <see cref="Label"/> objects.
	/// </summary>
	public class LabelCollection : BaseCollection<Label>
	{

		#region ctor
		/// <summary>
		/// Creates a new instance of a <see cref="LabelCollection"/> class.
		/// </summary>
		public LabelCollection()
			: this(null)
		{ }

		/// <summary>
		/// LoadDefaults runs after the base constructor has received the owner, so OwnerInternal is
		/// already set when it is read.
		/// </summary>
		internal LabelCollection(object owner)
			: base(owner)
		{
			LoadDefaults();
		}
		#endregion

		#region public

		/// <summary>
		/// The identifier of the default "None" label.
		/// </summary>
		public static readonly System.Guid NoneLabelId = new System.Guid("{D3F876F9-881B-478c-8594-4941B92D6424}");

		/// <summary>
		/// Initializes default values of the labels in the collection.
		/// </summary>
		public void LoadDefaults()
		{
			LabelStorage ic = OwnerInternal as LabelStorage;
			var culture = (ic !=null) ? ic.ScheduleStorage.Info.CultureInfo : CalendarInfo.Culture;
			// Clearing first makes this a reset: labels added or changed since are discarded, and
			// calling it again does not duplicate the defaults.
			this.Clear();
			// Each default uses the internal constructor that takes a Guid, a color and a text, so
			// its menu caption equals its text; names come from C1Localizer.GetString with
			// "Labels" and a per-label key, and the label with NoneLabelId is always added first.
			Add(new Label(NoneLabelId,
				PlatformIndependenceHelper.GetColor(0xffffffff), C1.WPF.Localization.C1Localizer.GetString("Labels", "None", "None")));
			Add(new Label(new System.Guid("{9EFA1881-A29D-461d-BC50-E8027B12DD4C}"),
				PlatformIndependenceHelper.GetColor(0xffffb6c1),C1.WPF.Localization.C1Localizer.GetString("Labels", "Important", "Important")));
			Add(new Label(new System.Guid("{DA09A26C-5AB3-460a-BD2C-E992B9E86E2B}"),
				PlatformIndependenceHelper.GetColor(0xffb0c4de), C1.WPF.Localization.C1Localizer.GetString("Labels", "Business", "Business")));
			Add(new Label(new System.Guid("{7669CE0F-888C-4c50-BB4C-52E592310DDB}"),
                PlatformIndependenceHelper.GetColor(0xFF9ACD32), C1.WPF.Localization.C1Localizer.GetString("Labels", "Personal", "Personal")));
			Add(new Label(new System.Guid("{BF0B75A3-031C-457a-9A21-6B0C095AF673}"),
				PlatformIndependenceHelper.GetColor(4294309340u), C1.WPF.Localization.C1Localizer.GetString("Labels", "Vacation", "Vacation")));
			Add(new Label(new System.Guid("{002DFB0D-46D8-4b87-9B98-9B1D909B0249}"),
				PlatformIndependenceHelper.GetColor(0xFFFF7F50), C1.WPF.Localization.C1Localizer.GetString("Labels", "Deadline", "Deadline")));
			Add(new Label(new System.Guid("{622D42F6-B114-4118-959A-E057DDD5C87E}"),
				PlatformIndependenceHelper.GetColor(0xffffdead), C1.WPF.Localization.C1Localizer.GetString("Labels", "MustAttend", "Must Attend")));
			Add(new Label(new System.Guid("{4AF15A3D-5D2E-4a3d-A3A0-F889DD7D3CAF}"),
				PlatformIndependenceHelper.GetColor(0xff00ffff), C1.WPF.Localization.C1Localizer.GetString("Labels", "TravelRequired", "Travel Required")));
			Add(new Label(new System.Guid("{3AD374E6-D019-4dc8-BC80-3B40DF854F3B}"),
				PlatformIndependenceHelper.GetColor(0xffeee8aa), C1.WPF.Localization.C1Localizer.GetString("Labels", "NeedsPreparation", "Needs Preparation")));
			Add(new Label(new System.Guid("{DE9AEF44-72B3-4787-97B8-FB6BC4AFF6A0}"),
				PlatformIndependenceHelper.GetColor(0xffdda0dd), C1.WPF.Localization.C1Localizer.GetString("Labels", "Birthday", "Birthday")));
			Add(new Label(new System.Guid("{79DC5773-4DA2-465c-8CA0-A5842014D01A}"),
				PlatformIndependenceHelper.GetColor(0xffb0e0e6), C1.WPF.Localization.C1Localizer.GetString("Labels", "Anniversary", "Anniversary")));
			Add(new Label(new System.Guid("{49A25D47-AFB1-4128-802C-371BFB18E65C}"),
				PlatformIndependenceHelper.GetColor(0xffffd700), C1.WPF.Localization.C1Localizer.GetString("Labels", "PhoneCall", "Phone Call")));
		}

		/// <summary>
		/// Rewrites only the names of default labels; colors, ids, order and any other labels are
		/// left as they are.
		/// </summary>
		internal void RefreshDefaults()
		{
			LabelStorage ic = OwnerInternal as LabelStorage;
			var culture = (ic != null) ? ic.ScheduleStorage.Info.CultureInfo : CalendarInfo.Culture;
			Label l;
			// Each default is looked up by its fixed Guid and checked for null, so an id no longer
			// in the collection is skipped rather than re-added.
			l = this[NoneLabelId];
			if (l != null)
			{
				// Text and MenuCaption receive the same string, as in LoadDefaults, so a custom
				// caption on a default label is overwritten.
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "None", "None");
			}
			l = this[new System.Guid("{9EFA1881-A29D-461d-BC50-E8027B12DD4C}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Important", "Important");
			}
			l = this[new System.Guid("{DA09A26C-5AB3-460a-BD2C-E992B9E86E2B}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Business", "Business");
			}
			l = this[new System.Guid("{7669CE0F-888C-4c50-BB4C-52E592310DDB}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Personal", "Personal");
			}
			l = this[new System.Guid("{BF0B75A3-031C-457a-9A21-6B0C095AF673}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Vacation", "Vacation");
			}
			l = this[new System.Guid("{002DFB0D-46D8-4b87-9B98-9B1D909B0249}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Deadline", "Deadline");
			}
			l = this[new System.Guid("{622D42F6-B114-4118-959A-E057DDD5C87E}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "MustAttend", "Must Attend");
			}
			l = this[new System.Guid("{4AF15A3D-5D2E-4a3d-A3A0-F889DD7D3CAF}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "TravelRequired", "Travel Required");
			}
			l = this[new System.Guid("{3AD374E6-D019-4dc8-BC80-3B40DF854F3B}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "NeedsPreparation", "Needs Preparation");
			}
			l = this[new System.Guid("{DE9AEF44-72B3-4787-97B8-FB6BC4AFF6A0}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Birthday", "Birthday");
			}
			l = this[new System.Guid("{79DC5773-4DA2-465c-8CA0-A5842014D01A}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "Anniversary", "Anniversary");
			}
			l = this[new System.Guid("{49A25D47-AFB1-4128-802C-371BFB18E65C}")];
			if (l != null)
			{
				l.Text = l.MenuCaption = C1.WPF.Localization.C1Localizer.GetString("Labels", "PhoneCall", "Phone Call");
			}
		}
		#endregion
	}
}
