/*
 * Label is a BaseObject carrying a color, text and menu caption, and it is serialized through
 * BaseObject. LabelCollection fills itself on construction with twelve labels, each with a fixed
 * Guid, a color and localized text, led by "None" under NoneLabelId. LabelList is a list tied to a
 * LabelCollection owner.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace C1.MisaVia
{
	[Serializable]
	public class Label : BaseObject
	{
		public Label(int key)
			: this()
		{
			SetIndex(key);
		}

		public Label(System.Guid key)
			: this()
		{
			SetId(key);
		}

		public Label()
		{

		}
		public Label(string text)
			: base(text)
		{
		}
		public Label(string text, string menuCaption)
			: base(text, menuCaption)
		{
		}

		public Label(Color color, string text, string menuCaption)
			: base(color, text, menuCaption)
		{
		}


		internal Label(System.Guid id, Color color, string text, string menuCaption)
			: base(color, text, menuCaption)
		{
			this.SetId(id);
		}

		/// <summary>
		/// Uses the text as the menu caption as well.
		/// </summary>
		internal Label(System.Guid id, Color color, string text)
			: base(color, text, text)
		{
			this.SetId(id);
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		protected Label(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}

	public class LabelCollection : BaseCollection<Label>
	{
		/// <summary>
		/// Fixed Guid for the "None" label, so code can identify it across reloads.
		/// </summary>
		public static readonly System.Guid NoneLabelId = new System.Guid("{D3F876F9-881B-478c-8594-4941B92D6424}");

		private LabelStorage _storage;

		public LabelCollection()
			: this(null)
		{
		}

		/// <summary>
		/// Unlike CategoryCollection, the owner is passed on to the base collection as well as
		/// being kept as _storage when it is a LabelStorage.
		/// </summary>
		internal LabelCollection(object owner)
			: base(owner)
		{
			this._storage = owner as LabelStorage;
			LoadDefaults();
		}

		public void LoadDefaults()
		{
			System.Globalization.CultureInfo ci;
			if (_storage == null)
			{
				ci = CalendarInfo.Culture;
			}
			else
			{
				ci = _storage.ScheduleStorage.Info.CultureInfo;
			}
			// Clearing first replaces every existing label, including added ones, with fresh
			// instances; unlike categories, prior instances are not reused, though the default Ids
			// stay the same.
			this.Clear();
			this.Add(new Label(NoneLabelId, PlatformIndependenceHelper.GetColor(0xFFFFFFFF), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("None")));
			this.Add(new Label(new System.Guid("{9EFA1881-A29D-461d-BC50-E8027B12DD4C}"), PlatformIndependenceHelper.GetColor(0xFFFFB6C1), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Important")));
			this.Add(new Label(new System.Guid("{DA09A26C-5AB3-460a-BD2C-E992B9E86E2B}"), PlatformIndependenceHelper.GetColor(0xFFB0C4DE), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Business")));
			this.Add(new Label(new System.Guid("{7669CE0F-888C-4c50-BB4C-52E592310DDB}"), PlatformIndependenceHelper.GetColor(0xFF9ACD32), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Personal")));
			this.Add(new Label(new System.Guid("{BF0B75A3-031C-457a-9A21-6B0C095AF673}"), PlatformIndependenceHelper.GetColor(0xFFF5F5DC), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Vacation")));
			this.Add(new Label(new System.Guid("{002DFB0D-46D8-4b87-9B98-9B1D909B0249}"), PlatformIndependenceHelper.GetColor(0xFFFF7F50), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Deadline")));
			this.Add(new Label(new System.Guid("{622D42F6-B114-4118-959A-E057DDD5C87E}"), PlatformIndependenceHelper.GetColor(0xFFFFDEAD), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Must Attend")));
			this.Add(new Label(new System.Guid("{4AF15A3D-5D2E-4a3d-A3A0-F889DD7D3CAF}"), PlatformIndependenceHelper.GetColor(0xFF00FFFF), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Travel Required")));
			this.Add(new Label(new System.Guid("{3AD374E6-D019-4dc8-BC80-3B40DF854F3B}"), PlatformIndependenceHelper.GetColor(0xFFEEE8AA), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Needs Preparation")));
			this.Add(new Label(new System.Guid("{DE9AEF44-72B3-4787-97B8-FB6BC4AFF6A0}"), PlatformIndependenceHelper.GetColor(0xFFDDA0DD), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Birthday")));
			this.Add(new Label(new System.Guid("{79DC5773-4DA2-465c-8CA0-A5842014D01A}"), PlatformIndependenceHelper.GetColor(0xFFB0E0E6), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Anniversary")));
			this.Add(new Label(new System.Guid("{49A25D47-AFB1-4128-802C-371BFB18E65C}"), PlatformIndependenceHelper.GetColor(0xFFFFD700), Web.Wijmo.Extenders.Localization.C1Localizer.GetString("Phone Call")));
		}

		internal void RefreshDefaults()
		{
			
			if (_storage == null)
			{
				System.Globalization.CultureInfo ci = CalendarInfo.Culture;
			}
			else
			{
				System.Globalization.CultureInfo ci = _storage.ScheduleStorage.Info.CultureInfo;
			}
		}
	}

	public  class LabelList:BaseList<Label>
	{
		internal LabelList(LabelCollection owner) : base(owner) {}
		internal LabelList(LabelList list) : base(list) { }
		internal LabelCollection Owner 
		{
			// Throws InvalidCastException if the base owner is not a LabelCollection.
			get { return (LabelCollection)base.Owner; } 
		}

		
	}
}
