using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Represents the base class for menu tag helpers.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TControl"></typeparam>
    public abstract class MenuBaseTagHelper<T, TControl> : ComboBoxBaseTagHelper<T, TControl> where TControl : MenuBase<T>
    {
        /// <summary>
        /// Gets or sets the text to be displayed as the header of the menu.
        /// </summary>
        public string Header
        {
            // Like the other members here, Header writes straight to the control and keeps no copy
            // in the tag helper.
            get { return this.TObject.Header; }
            set { this.TObject.Header = value; }
        }

        /// <summary>
        /// Gets or sets the property name of the command.
        /// </summary>
        public string CommandPath
        {
            get { return this.TObject.CommandPath; }
            set { this.TObject.CommandPath = value; }
        }

        /// <summary>
        /// Gets or sets the property name of the paramter of the command.
        /// </summary>
        public string CommandParameterPath
        {
            get { return this.TObject.CommandParameterPath; }
            set { this.TObject.CommandParameterPath = value; }
        }

        /// <summary>
        /// Gets or sets a handler for the <see cref="E:ItemClicked" />. This is the
        /// c1-item-clicked attribute on the control element.
        /// </summary>
        public string ItemClicked
        {
            get
            {
                return TObject.OnClientItemClicked;
            }
            set
            {
                TObject.OnClientItemClicked = value;
            }
        }

        /// <summary>
        /// Gets or sets the top-level owner control for nested menus.
        /// </summary>
        public string Owner
        {
            get { return this.TObject.Owner; }
            set { this.TObject.Owner = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the menu have a visual C1 style button.
        /// </summary>
        public bool IsButton
        {
            get { return this.TObject.IsButton; }
            set { this.TObject.IsButton = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the menu will open when hovered.
        /// </summary>
        public bool OpenOnHover
        {
            get { return this.TObject.OpenOnHover; }
            set { this.TObject.OpenOnHover = value; }
        }

        /// <summary>
        /// Gets or sets the sub item for the menu.
        /// </summary>
        public string SubItemsPath
        {
            get { return this.TObject.SubItemsPath; }
            set { this.TObject.SubItemsPath = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sub-menus will open or close when hover.
        /// </summary>
        public bool CloseOnLeave
        {
            get { return this.TObject.CloseOnLeave; }
            set { this.TObject.CloseOnLeave = value; }
        }

        /// <summary>
        /// Gets or sets a JavaScript function name provides execute command, it includes two parameters(<c>sender: MenuBase, parameter: any</c>).
        /// </summary>
        public string ExecuteCommand
        {
            // Command is reached through TObject on each access, so getting and setting work on
            // the control's command object and not on a field of this tag helper.
            get { return this.TObject.Command.ExecuteCommand; }
            set { this.TObject.Command.ExecuteCommand = value; }
        }

        /// <summary>
        /// Gets or sets a JavaScript function name provides determine can execute command method,it includes two parameters(<c>sender: MenuBase, parameter: any</c>).
        /// </summary>
        public string CanExecuteCommand
        {
            // Like ExecuteCommand, this holds a client function name taking the sender and a
            // parameter, passed to the control as text.
            get { return this.TObject.Command.CanExecuteCommand; }
            set { this.TObject.Command.CanExecuteCommand = value; }
        }

        /// <summary>
        /// Gets or sets the name or index of the property to display in the header of the control.
        /// </summary>
        [HtmlAttributeNotBound]
        public override string HeaderPath
        {
            // HtmlAttributeNotBound stops Razor from binding this from markup on menu tags; code
            // can still read and set it through base.
            get
            {
                return base.HeaderPath;
            }
            set
            {
                base.HeaderPath = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected item should be expanded as soon as the mouse is 
        /// hovered over the control (True), or only after clicking it first (False).
        /// </summary>
        [HtmlAttributeNotBound]
        public override bool AutoExpandSelection
        {
            // Markup cannot set this on menu tags because of HtmlAttributeNotBound; the base value
            // stays in force unless code changes it.
            get { return base.AutoExpandSelection; }
            set { base.AutoExpandSelection = value; }
        }
    }
}
