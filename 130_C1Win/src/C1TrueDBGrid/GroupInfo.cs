using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.Util;
using C1.Util.Localization ;

namespace C1.Win.C1TrueDBGrid	
{
    /// <summary>
    /// The GroupInfo class determines you group's properties, such 
    /// as it's position and/or outline mode. 
    /// </summary>
    [TypeConverter(typeof(GenericTypeConverter))]
	public class GroupInfo 
	{
        private C1DataColumn ownerColumn;

        /// <summary>
        /// Raised only by ColumnVisible; changes to the other properties notify no listeners.
        /// </summary>
        internal void RaiseGroupChanged() 
        {
            if(GroupChanged != null)
                GroupChanged(this, EventArgs.Empty);
        }

		public GroupInfo(C1DataColumn owner)
		{
            ownerColumn = owner;
		}

        /// <summary>
        /// This attribute supplies the localized property description shown at design time.
        /// </summary>
        [C1.Util.Localization.bn("Determines whether the grid should insert header and/or footer rows for the column being grouped.")]
        [DefaultValue(GroupPositionEnum.Header)] 
        /// <summary>
        /// Determines whether the grid should insert header and/or footer rows for the column being grouped.
        /// </summary>
        public GroupPositionEnum Position 
		{
			get { return position; }
			// Position changes store the value only and raise no GroupChanged event.
			set 
			{
				if (position != value)
				{
					position = value;
				}
			}
		}
		private GroupPositionEnum position = GroupPositionEnum.Header;

        [C1.Util.Localization.bn("Sets or retrieves the initial state of the grouped rows (expanded or collapsed).")]
        [DefaultValue(OutlineModeEnum.StartCollapsed)] 
        /// <summary>
        /// Sets or retrieves the initial state of the grouped rows (expanded or collapsed).
        /// </summary>
        public OutlineModeEnum OutlineMode
		{
			get { return outlineMode; }
			// OutlineMode changes raise no GroupChanged event either.
			set 
			{
				if (outlineMode != value)
				{
					outlineMode = value;
				}
			}
		}
        private OutlineModeEnum outlineMode = OutlineModeEnum.StartCollapsed;

		[C1.Util.Localization.bn("Sets or retrieves the text that is displayed in the group header rows.")]
		[DefaultValue("{1}: {0}")]
		[TypeConverter(typeof(GroupTextConverter))]
        /// <summary>
        /// Sets or retrieves the text that is displayed in the group header rows.
        /// </summary>
        public string HeaderText
		{
			get { return headerText; }
			set { headerText = value; }
		}
		/// <summary>
		/// The default header text is a format string that places index 1 before index 0.
		/// </summary>
		private string headerText = "{1}: {0}";

		[C1.Util.Localization.bn("Sets or retrieves the text that is displayed in the group footer rows.")] 
        [DefaultValue("")]
		[TypeConverter(typeof(GroupTextConverter))]
        /// <summary>
        /// Sets or retrieves the text that is displayed in the group footer rows.
        /// </summary>
        public string FooterText 
		{
			get { return footerText; }
			set { footerText = value; }
		}
		/// <summary>
		/// An empty footer text is the default.
		/// </summary>
		private string footerText = string.Empty;

        [C1.Util.Localization.bn("Sets or retrieves the way rows are grouped.")]
        [DefaultValue(GroupIntervalEnum.Default)]
        /// <summary>
        /// <para>Interval Enum.</para>
        /// Sets or retrieves the way rows are grouped.
        /// </summary>
        public GroupIntervalEnum Interval
		{
			get { return interval; }
			set { interval = value; }
		}

		private GroupIntervalEnum interval = GroupIntervalEnum.Default;

        [C1.Util.Localization.bn("Sets or retrieves the visibility of a Column when it's grouped.")]
        [DefaultValue(false)]
		/// <summary>
		/// Sets or retrieves the visibility of a Column when it's grouped.
		/// </summary>
		public bool ColumnVisible
		{
			get { return columnVisible; }
			set 
			{
				// The event fires only on an actual change, so setting the same value twice
				// notifies once.
				if (columnVisible != value)
				{
					columnVisible = value;
                    RaiseGroupChanged();
				}
			}
		}

        // Backing variables
        private bool columnVisible = false;

        internal event GroupChangedEventHandler GroupChanged;
        internal delegate void GroupChangedEventHandler(object sender, EventArgs e);
        
        public override string ToString()
		{
			// Shows Position as the object's text, for example in a property grid.
			return Position.ToString();
		}
	}
}
