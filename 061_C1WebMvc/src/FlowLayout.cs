using System.Collections.Generic;
#if !EXTENDER
using C1.Web.Mvc.Serialization;
#endif
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a layout where items takes the space they needed, flowing 
	/// one after another as they fit in the dashboard.
	/// </summary>
	public class FlowLayout : LayoutBase
	{
		private IList<FlowTile> _items;

		private void Initialize()
		{
			Direction = FlowDirection.LeftToRight;
		}

		/// <summary>
		/// Gets or sets the direction that the items flow.
		/// </summary>
		[DefaultValue(FlowDirection.LeftToRight)]
		public FlowDirection Direction { get; set; }

		/// <summary>
		/// Gets a collection of flow tiles that contain layout specific properties.
		/// </summary>
		public IList<FlowTile> Items
		{
			get { return _GetItems(); }
		}

		#region ** ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="FlowLayout"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		public FlowLayout(HtmlHelper helper) : base(helper)
		{
			Initialize();
		}
		#endregion

#region ** property implementations
		private IList<FlowTile> _GetItems()
        {
            return _items ?? (_items = new List<FlowTile>());
        }
#endregion
	}
}
