using C1.Win.RenvaLin.Localization;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.Xml;

namespace C1.Win.RenvaLin {

	/// <summary>
	/// Defines options for RenvaLin.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "options")]
	public class Options
	{
		/// <summary>
		/// Both defaults must match the DefaultValue attributes, or the designer will serialize
		/// values it should treat as unchanged.
		/// </summary>
		private bool _askAboutNonworkingStart = true;
		private ResolveStartConflict _howToResolveStartConflict = ResolveStartConflict.MoveToNextWorking;

		/// <summary>
		/// Indicates whether the Conflict Resolver dialog will be 
		/// shown on create task starting from nonworking day.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("Options.AskAboutNonworkingStart", "Indicates whether the Conflict Resolver dialog will be shown on create task starting from nonworking day.")]
		[XmlAttribute(AttributeName = "askAboutNonworkingStart")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool AskAboutNonworkingStart
		{
			get { return _askAboutNonworkingStart; }
			set { _askAboutNonworkingStart = value; }
		}

		/// <summary>
		/// Defines how the task starting conflict will be resolved.
		/// </summary>
		[DefaultValue(ResolveStartConflict.MoveToNextWorking)]
		[C1Description("Options.HowToResolveStartConflict", "Defines how the task starting conflict will be resolved.")]
		[XmlAttribute(AttributeName = "howToResolveStartConflict")]
		public ResolveStartConflict HowToResolveStartConflict
		{
			get { return _howToResolveStartConflict; }
			set { _howToResolveStartConflict = value; }
		}
		/// <summary>
		/// Represents a converter class for <see cref="Options"/> class.
		/// </summary>
		/// <seealso cref="TypeConverter"/>
		internal class OptionsConverter : GenericExpandableConverter
		{
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				// Lists the conflict-resolution choice before the ask flag in the property grid.
				// Sort fails if the base returns null.
				return base.GetProperties(context, value, attributes).Sort(new string[] { "HowToResolveStartConflict", "AskAboutNonworkingStart" });
			}
		}
	}
}
