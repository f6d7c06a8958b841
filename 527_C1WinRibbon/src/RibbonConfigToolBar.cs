/*
 * Ribbon container for QAT and toolbar configuration commands: it creates its own element, reports
 * a ConfigToolBar type code and an Items editor caption, refreshes ribbon state when visibility
 * changes outside initialization, and saves and loads as a configToolBar XML element whose id
 * becomes its Name.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    using Strings = C1.Win.Ribbon.Localization.Strings;
    /// <summary>
	/// Represents a set of commands available for QAT and RibbonToolBar configuration.
	/// </summary>
	public class RibbonConfigToolBar : RibbonItemContainer
	{
		#region Object Model
		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonConfigToolBar"/> class.
		/// </summary>
		public RibbonConfigToolBar()
		{

		}
		#endregion

		
		internal override void CreateElement()
		{
			// The element is bound to this item.
			XRibbonElement = new XRibbonConfigToolBar(this);
		}
		#region C1Ribbon Properties
		/// <summary>
		/// Indicates whether this instance of <see cref="RibbonConfigToolBar"/> should be rendered on control.
		/// </summary>
		[C1Category("Behavior")]
        [C1Description("RibbonConfigToolBar.Visible", "Gets or sets whether RibbonConfigToolBar is visible.")]
        public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// Equal values skip the ribbon update.
				if (Visible != value)
				{
					base.Visible = value;
					// While initializing, the ribbon update is skipped.
					if (!Initializing)
					{
						Ribbon.UpdateState(true, true);
					}
				}
			}
		}
		#endregion

		#region Implementation
        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.ConfigToolBar;
        }

        internal override string GetEditorCaption(ItemListType listType)
        {
            if (listType == ItemListType.Items)
            {
                return Strings.MiscStrings.ConfigToolBarItemsCE;
            }

            // Other list types get no caption.
            return null;
        }

		#endregion

		#region Serialization
        internal override void Load(XmlNode node, ISupportDeserialization rc)
        {
            // A missing id gives an empty Name; base loading then reads the rest.
            this.Name = XmlUtil.Read(node, "id", string.Empty);
            base.Load(node, rc);
        }

		internal override void Save(XmlWriter writer)
		{
			// Base content is written between this start and the matching end element.
			writer.WriteStartElement("configToolBar"); 
			base.Save(writer);
			writer.WriteEndElement();
		}
		
		#endregion
	}
}
