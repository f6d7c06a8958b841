/*
 * Holds the schema designer's user preferences as plain properties, each backed by a private field
 * whose initializer sets its default: every flag starts true, renaming related fields starts at
 * asking for confirmation, and both list counts start at 9.
 */
using System.ComponentModel;

namespace C1.Data.Designer.Gui
{
	public class SchemaDesignerOptions
	{
		private bool showToolBar = true;
		private bool showStatusBar = true;
		private bool applyRelationships = true;
		private bool confirmDelete = true;
		private bool autoCreateFields = true;
		private RenameRelatedFields renameRelatedFields = RenameRelatedFields.AskConfirmation;
		/// <summary>
		/// No setter checks ranges or raises a change notification, so a zero or negative count is
		/// stored as given and readers must cope with it.
		/// </summary>
		private int mruCount = 9;
		private int recentConnectionsCount = 9;
		public SchemaDesignerOptions()
		{
		}

		public bool ShowToolBar
		{
			get
			{
				return this.showToolBar;
			}
			set
			{
				this.showToolBar = value;
			}
		}
		public bool ShowStatusBar
		{
			get
			{
				return this.showStatusBar;
			}
			set
			{
				this.showStatusBar = value;
			}
		}
		public bool ApplyRelationships
		{
			get
			{
				return applyRelationships;
			}
			set
			{
				applyRelationships = value;
			}
		}
		public bool ConfirmDelete
		{
			get
			{
				return this.confirmDelete;
			}
			set
			{
				this.confirmDelete = value;
			}
		}
		public bool AutoCreateFields
		{
			get
			{
				return autoCreateFields;
			}
			set
			{
				autoCreateFields = value;
			}
		}
		public RenameRelatedFields RenameRelatedFields
		{
			get
			{
				return renameRelatedFields;
			}
			set
			{
				renameRelatedFields = value;
			}
		}
		public int MruCount
		{
			get
			{
				return mruCount;
			}
			set
			{
				mruCount = value;
			}
		}
		public int RecentConnectionsCount
		{
			get
			{
				return this.recentConnectionsCount;
			}
			set
			{
				this.recentConnectionsCount = value;
			}
		}
	}
}
