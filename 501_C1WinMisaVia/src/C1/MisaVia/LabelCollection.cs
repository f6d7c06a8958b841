// The labels of a storage, which start with the built-in ones: written from its callers (LabelStorage,
// AppointmentCollection, the appointment form) after the WPF schedule's LabelCollection (182_C1), whose
// built-in labels and Ids it keeps; their texts come from this assembly's Strings.Labels.
using System;
using System.Globalization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents a collection of <see cref="Label"/> objects.
	/// </summary>
	public class LabelCollection : BaseCollection<Label>
	{
		/// <summary>The Id of the built-in "None" label.</summary>
		public static readonly Guid NoneLabelId = new Guid("{D3F876F9-881B-478c-8594-4941B92D6424}");

		// the built-in labels: Id, colour (ARGB), Strings.Labels key
		static readonly object[][] s_defaults = new object[][]
		{
			new object[] { NoneLabelId, 0xffffffffu, "None" },
			new object[] { new Guid("{9EFA1881-A29D-461d-BC50-E8027B12DD4C}"), 0xffffb6c1u, "Important" },
			new object[] { new Guid("{DA09A26C-5AB3-460a-BD2C-E992B9E86E2B}"), 0xffb0c4deu, "Business" },
			new object[] { new Guid("{7669CE0F-888C-4c50-BB4C-52E592310DDB}"), 0xff9acd32u, "Personal" },
			new object[] { new Guid("{BF0B75A3-031C-457a-9A21-6B0C095AF673}"), 4294309340u, "Vacation" },
			new object[] { new Guid("{002DFB0D-46D8-4b87-9B98-9B1D909B0249}"), 0xffff7f50u, "Deadline" },
			new object[] { new Guid("{622D42F6-B114-4118-959A-E057DDD5C87E}"), 0xffffdeadu, "MustAttend" },
			new object[] { new Guid("{4AF15A3D-5D2E-4a3d-A3A0-F889DD7D3CAF}"), 0xff00ffffu, "TravelRequired" },
			new object[] { new Guid("{3AD374E6-D019-4dc8-BC80-3B40DF854F3B}"), 0xffeee8aau, "NeedsPreparation" },
			new object[] { new Guid("{DE9AEF44-72B3-4787-97B8-FB6BC4AFF6A0}"), 0xffdda0ddu, "Birthday" },
			new object[] { new Guid("{79DC5773-4DA2-465c-8CA0-A5842014D01A}"), 0xffb0e0e6u, "Anniversary" },
			new object[] { new Guid("{49A25D47-AFB1-4128-802C-371BFB18E65C}"), 0xffffd700u, "PhoneCall" },
		};

#if WINDOWS_UWP
		static Windows.UI.Color ColorFromArgb(uint argb) { return PlatformIndependenceHelper.GetColor(argb); }
#else
		static System.Drawing.Color ColorFromArgb(uint argb) { return ColorUtil.ColorFromArgb(argb); }
#endif

		public LabelCollection()
			: this(null)
		{
		}

		internal LabelCollection(object owner)
			: base(owner)
		{
			LoadDefaults();
		}

		CultureInfo Culture
		{
			get
			{
				LabelStorage ls = OwnerInternal as LabelStorage;
				return ls == null ? CalendarInfo.Culture : ((MisaViaStorage)ls.ScheduleStorage).Info.CultureInfo;
			}
		}

		/// <summary>Replaces the labels with the built-in ones.</summary>
		public void LoadDefaults()
		{
			CultureInfo culture = Culture;
			Clear();
			foreach (object[] d in s_defaults)
				Add(new Label((Guid)d[0], ColorFromArgb((uint)d[1]), C1.Win.MisaVia.Localization.Strings.Labels.Item((string)d[2], culture)));
		}

		/// <summary>Gives the built-in labels the texts of the current culture.</summary>
		internal void RefreshDefaults()
		{
			CultureInfo culture = Culture;
			foreach (object[] d in s_defaults)
			{
				Guid id = (Guid)d[0];
				if (Contains(id))
				{
					Label l = this[id];
					l.Text = l.MenuCaption = C1.Win.MisaVia.Localization.Strings.Labels.Item((string)d[2], culture);
				}
			}
		}
	}
}
