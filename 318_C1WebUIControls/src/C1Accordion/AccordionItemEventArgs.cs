using System;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>
	/// Used within C1Accordion render events.
	/// </summary>
	public class AccordionItemEventArgs : EventArgs
	{
		ContentPanel _item;
		ContentPanelType _type;

		IDataItemContainer DataItem
		{
			// This is null when the panel does not implement IDataItemContainer.
			get { return Item as IDataItemContainer; }
		}
		/// <summary>
		/// Initalize a new instance
		/// </summary>
		public AccordionItemEventArgs(ContentPanel item, ContentPanelType type)
		{
			_item = item;
			_type = type;
		}

		/// <summary>
		/// Gets the type of the current content panel object
		/// </summary>
		public ContentPanel AccordionItem
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Gets the type of the current content type object
		/// </summary>
		public ContentPanelType ItemType
		{
			get
			{
				return _type;
			}
		}

		/// <summary>
		/// Gets the current item creating.
		/// </summary>
		public object Item
		{
			get { return _item; }
		}

		/// <summary>
		/// Gets the index of the data part being created.
		/// </summary>
		public int ItemIndex
		{
			// ItemIndex throws when the item is not a data item container, so it is only valid for
			// data-bound panels.
			get { return DataItem.DataItemIndex; }
		}
	}
}
