namespace C1.Web.Wijmo.Controls.Design.C1AutoComplete
{
	using System.Text;
	using C1.Web.Wijmo.Controls.Design.UITypeEditors;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Diagnostics.CodeAnalysis;
	using C1.Web.Wijmo.Controls.C1AutoComplete;
	using System.ComponentModel.Design;
	using System.ComponentModel;
  
	/// <summary>
	/// Represents the C1AutoComplete SmartTag panel.
	/// </summary>
	internal class C1AutoCompleteActionList : DesignerActionListBase
	{
		#region Private Fields

		private DesignerActionItemCollection _items;
		private C1AutoComplete _AutoComplete;
		
		#endregion

		#region Ctors
  
		/// <summary>
		/// Initializes a new instance of the <see cref="C1AutoCompleteActionList"/> class.
		/// </summary>
		/// <param name="parent">The parent designer.</param>
		public C1AutoCompleteActionList(C1AutoCompleteDesigner parent): base(parent)
		{
			// The component is cast once here; if it is not a C1AutoComplete, the Width and Height
			// getters fail.
			_AutoComplete = this.Component as C1AutoComplete;
		}
  
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets control width.
		/// </summary>
		public Unit Width
		{
			get 
			{
				return _AutoComplete.Width;
			}

			set
			{
				// The value goes through SetProperty rather than a direct assignment, so the
				// designer sees the change and it can be undone and persisted.
				SetProperty("Width", value);
			}
		}

		/// <summary>
		/// Gets or sets control height.
		/// </summary>
		public Unit Height
		{
			get 
			{
				return _AutoComplete.Height;
			}

			set
			{
				SetProperty("Height", value);
			}
		}
		#endregion
		#region Public methods

		/// <summary>
		/// Invokes the designer's property builder and activates it.
		/// </summary>
		public void OpenBuilder()
		{
			(this.Designer as C1AutoCompleteDesigner).OpenBuilder();
		}
		
		#endregion

		#region Overridden methods

		/// <summary>
		/// Returns the collection of System.ComponentModel.Design.DesignerActionItem objects contained in the list.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "By design.")]
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			if (_items == null)
			{
				_items = new DesignerActionItemCollection();

				//// Add Smart tag
				_items.Add(new DesignerActionPropertyItem("Width", Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.Width"), "Behavior",
					Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.WidthDescription")));

				// The DesignerActionPropertyItem names must match the Width and Height properties
				// of this class exactly, because the panel binds to them by reflection.
				_items.Add(new DesignerActionPropertyItem("Height", Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.Height"), "Behavior",
					Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.HeightDescription")));
				
				// The method name must match OpenBuilder on this class. The final true also places
				// the link in the designer verb menu.
				_items.Add(new DesignerActionMethodItem(this, "OpenBuilder", Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.OpenBuilder"), "",
							Localization.C1Localizer.GetString("C1AutoComplete.SmartTag.OpenBuilderDescription"), true));

				// The base items come after this control's own items, and the cached list reuses
				// that order on every later call.
				AddBaseSortedActionItems(_items);

			}

			return _items;
		}

		#endregion

	}
}
