using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Represents a container for the <see cref="C1MenuItemGroup"/> and <see cref="C1MenuLink"/> objects.
	/// </summary>
	[ToolboxItem(false)]
	public class C1MenuItemGroup : C1MenuItemBase, INestedGroupSupport
	{
		#region ** constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="C1MenuItemGroup" /> class with default values.
		/// </summary>
		public C1MenuItemGroup()
			: base()
		{
		}
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the width of the control. This is not used in the C1MenuItemGroup class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Width
		{
			get
			{
				return base.Width;
			}
			set {
				base.Width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the control. This is not used in the C1MenuItemGroup class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Unit Height
		{
			get
			{
				return base.Height;
			}
			set {
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the style that will be applied to the nested item group.
		/// </summary>
		[DefaultValue("")]
		[C1Description("C1MenuItemGroup.NestedGroupCssClass")]
		[C1Category("Category.Appearance")]
		[Layout(LayoutType.Appearance)]
		public virtual string NestedGroupCssClass
		{
			get
			{
				// An unset value reads as an empty string, so no extra class is applied to the
				// nested group.
				if (this.ViewState["NestedGroupCssClass"] != null)
					return (string)this.ViewState["NestedGroupCssClass"];
				return "";
			}
			set
			{
				this.ViewState["NestedGroupCssClass"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether nested group shows the check box.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Category.Behavior")]
		[C1Description("C1MenuItemGroup.NestedGroupCheckable")]
		public virtual bool NestedGroupCheckable
		{
			get
			{
				// An unset value reads as false, so the check box appears only when this is set
				// explicitly.
				return this.ViewState["NestedGroupCheckable"] != null && (bool)this.ViewState["NestedGroupCheckable"];
			}
			set
			{
				this.ViewState["NestedGroupCheckable"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the direction of nested group items.
		/// </summary>
		[DefaultValue(C1MenuItemsOrientation.Auto)]
		[NotifyParentProperty(true)]
		[C1Category("Category.Behavior")]
		[C1Description("C1MenuItemGroup.NestedGroupOrientation")]
		[Layout(LayoutType.Behavior)]
		[Json(true)]
		public virtual C1MenuItemsOrientation NestedGroupOrientation
		{
			get
			{
				if (this.ViewState["NestedGroupOrientation"] != null)
					return (C1MenuItemsOrientation)this.ViewState["NestedGroupOrientation"];
				// Auto is the fallback for both an unset value and the DefaultValue attribute, so
				// the two must stay in step.
				return C1MenuItemsOrientation.Auto;
			}
			set
			{
				this.ViewState["NestedGroupOrientation"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the nested group. 
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[Layout(LayoutType.Behavior)]
		[C1Description("C1MenuItemGroup.NestedGroupWidth")]
		[C1Category("Category.Behavior")]
		[Json(true, true, "")]
		public virtual Unit NestedGroupWidth
		{
			get
			{
				if (this.ViewState["NestedGroupWidth"] != null)
					return (Unit)this.ViewState["NestedGroupWidth"];
				// Unit.Empty means no explicit size; layout is left to the client styling.
				return Unit.Empty;
			}
			set
			{
				this.ViewState["NestedGroupWidth"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the group.  
		/// </summary>
		[Layout(LayoutType.Behavior)]
		[C1Category("Category.Behavior")]
		[C1Description("C1MenuItemGroup.NestedGroupHeight")]
		[DefaultValue(typeof(Unit), "")]
		[Json(true, true, "")]
		public virtual Unit NestedGroupHeight
		{
			get
			{
				if (this.ViewState["NestedGroupHeight"] != null)
					return (Unit)this.ViewState["NestedGroupHeight"];
				return Unit.Empty;
			}
			set
			{
				this.ViewState["NestedGroupHeight"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the access key that allows you to quickly navigate to the group.
		/// <para>Not used by the C1MenuItemGroup object.</para>
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string AccessKey
		{
			get
			{
				return base.AccessKey;
			}
			set
			{
				base.AccessKey = value;
			}
		}
		/// <summary>
		/// Gets or sets tab order index of the group.
		/// <para>Not used by the C1MenuItemGroup object.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override short TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the shortcut tooltip for a group. 
		/// <para>Not used by the C1MenuItemGroup object.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string ToolTip
		{
			get
			{
				return base.ToolTip;
			}
			set
			{
				base.ToolTip = value;
			}
		}
		#endregion

		/// <summary>
		/// Creates a string that contains all of the css classes for the C1MenuItemGroup control.
		/// </summary>
		/// <returns>The css classes for the item.</returns>
		protected override string DetermineListItemCssClasses()
		{
			string retValue = base.DetermineListItemCssClasses();
			// The base classes are kept and a space separates the extra class, so
			// "C1MenuItemGroup" is added to them. For example, a base value of "a b" gives "a b
			// C1MenuItemGroup".
			retValue += " ";
			retValue += "C1MenuItemGroup";
			return retValue;
		}
	}
}
