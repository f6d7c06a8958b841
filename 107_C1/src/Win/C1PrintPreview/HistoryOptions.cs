using System;
using System.ComponentModel;
using C1.Util.Design;

namespace C1.Win.C1PrintPreview
{
	/// <summary>
	/// Type converter for the SavedActions flags. Each table row holds the enum value, an item
	/// kind, a flag and a localized description. None and All are the only Tertiary rows and the
	/// only ones with the flag set.
	/// </summary>
	internal class HistorySavedActionsEnumConverter : FlagsConverter
	{
		internal static readonly object[,] actions =
		{
			{HistorySavedActionsEnum.None, ExpressionKind.Third, true, PrintPreview.Util.Localization.C1Localizer.GetString("No actions are saved.")},
			{HistorySavedActionsEnum.StartPageChange, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Change of start page.")},
			{HistorySavedActionsEnum.HyperlinkJump, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Hyperlink jump.")},
			{HistorySavedActionsEnum.Zoom, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Zoom.")},
			{HistorySavedActionsEnum.Scroll, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Scroll.")},
			{HistorySavedActionsEnum.TextSearch, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Text search.")},
			{HistorySavedActionsEnum.DocumentOpen, ExpressionKind.Second, false, PrintPreview.Util.Localization.C1Localizer.GetString("Open document.")},
			{HistorySavedActionsEnum.All, ExpressionKind.Third, true, PrintPreview.Util.Localization.C1Localizer.GetString("All actions are saved.")}
		};

		public HistorySavedActionsEnumConverter()
			: base(typeof(HistorySavedActionsEnum), actions)
		{
		}
	}

	/// <summary>
	/// Options for the preview history.
	/// </summary>
	public class HistoryOptions : IComparerLocator
	{
		#region const

		/// <summary>
		/// The default storage for the visited document.
		/// </summary>
		public const VisitedDocumentStorageEnum DefaultVisitedDocumentStorage = VisitedDocumentStorageEnum.Memory;
		/// <summary>
		/// This is default value for 'MaxHistoryLength' property, it is equal to 64.
		/// </summary>
		public const int DefaultMaxHistoryLength = 64;
		/// <summary>
		/// This is default value for 'MaxHistoryMenuSize' property, it is equal to 10.
		/// </summary>
		public const int DefaultMaxHistoryMenuSize = 10;

		/// <summary>
		/// This is default value for 'ShowHistoryMenu' property, it is equal to true.
		/// </summary>
		public const bool DefaultShowHistoryMenu = true;
		/// <summary>
		/// This is default value for 'MaxVisitedDocuments' property, it is equal to 10.
		/// </summary>
		public const int DefaultMaxVisitedDocuments = 10;
		/// <summary>
		/// This is default value for 'ShowVisitedDocumentsMenu' property, it is equal to true.
		/// </summary>
		public const bool DefaultShowVisitedDocumentsMenu = true;
		/// <summary>
		/// This is default value for 'SavedActions' property, it is equal to HistorySavedActionsEnum.All.
		/// </summary>
		public const HistorySavedActionsEnum DefaultSavedActions = HistorySavedActionsEnum.All;
		#endregion

		#region members
		/// <summary>
		/// These start from the same constants the DefaultValue attributes use, so the designer
		/// treats untouched properties as default and does not serialize them.
		/// </summary>
		private int m_maxHistoryLength = DefaultMaxHistoryLength;
		private HistorySavedActionsEnum m_savedActions = DefaultSavedActions;
		private int m_maxHistoryMenuSize = DefaultMaxHistoryMenuSize;
		private bool m_showHistoryMenu = DefaultShowHistoryMenu;
		private VisitedDocumentStorageEnum m_visitedDocumentStorage = DefaultVisitedDocumentStorage;
		private int m_maxVisitedDocuments = DefaultMaxVisitedDocuments;
		private bool m_showVisitedDocumentsMenu = DefaultShowVisitedDocumentsMenu;

		/// <summary>
		/// Decides whether an assignment to SavedActions takes effect.
		/// </summary>
		private IValueComparer savedActionsValidator;
		#endregion

		#region internal stuff
		public HistoryOptions()
		{
			savedActionsValidator = HistorySavedActionsEnumConverter.NewUpdateValidator(this, "SavedActions");
		}

		/// <summary>
		/// A null handler is allowed; it is simply not subscribed.
		/// </summary>
		public HistoryOptions(EventHandler ChangedHandler)
		{
			if (ChangedHandler != null)
				Changed += ChangedHandler;
			savedActionsValidator = HistorySavedActionsEnumConverter.NewUpdateValidator(this, "SavedActions");
		}

		protected void DoChanged(EventArgs e)
		{
			if (Changed != null)
				Changed(this, e);
		}

		protected void DoChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

		#region Overriden/Virtual members
		/// <summary>
		/// The name is ignored, so the same validator is returned for every property.
		/// </summary>
		IValueComparer IComparerLocator.GetComparer(string name)
		{ return savedActionsValidator; }

		/// <summary>
		/// Fields are copied directly, skipping the setters' range checks and per-property
		/// notifications. Changed is raised once, even if no value differed. A source that is not a
		/// HistoryOptions, including null, is ignored without error.
		/// </summary>
		public virtual void Assign(object source)
		{
			if (source is HistoryOptions)
			{
				m_maxHistoryLength = ((HistoryOptions)source).MaxHistoryLength;
				m_savedActions = ((HistoryOptions)source).SavedActions;
				m_maxHistoryMenuSize = ((HistoryOptions)source).MaxHistoryMenuSize;
				m_showHistoryMenu = ((HistoryOptions)source).ShowHistoryMenu;
				m_visitedDocumentStorage = ((HistoryOptions)source).VisitedDocumentStorage;
				m_maxVisitedDocuments = ((HistoryOptions)source).MaxVisitedDocuments;
				m_showVisitedDocumentsMenu = ((HistoryOptions)source).ShowVisitedDocumentsMenu;
				DoChanged();
			}
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the maximum number of items stored in the preview history.
		/// </summary>
		[DefaultValue(DefaultMaxHistoryLength)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the maximum number of items stored in the preview history.")]
		public int MaxHistoryLength
		{
			get { return m_maxHistoryLength; }
			set
			{
				// Values below 2 are dropped without an exception, unlike MaxVisitedDocuments. For
				// example, setting 1 leaves the default 64 in place.
				if (m_maxHistoryLength != value && value >= 2)
				{
					m_maxHistoryLength = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// <para>Gets or sets the value indicating which kinds of actions are saved in the preview history.</para>
		/// <para>Only actions that are in the SavedActions property are saved in the preview
		/// history. By default all actions are saved.</para>
		/// </summary>
		[DefaultValue(DefaultSavedActions)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the value indicating which kinds of actions are saved in the preview history.")]
		public HistorySavedActionsEnum SavedActions
		{
			get { return m_savedActions; }
			set
			{
				// Only the validator decides here; there is no plain equality check. Changed is
				// raised only when it accepts the value.
				if (savedActionsValidator.AreEqual(m_savedActions, value))
				{
					m_savedActions = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items shown in the history drop down menus.
		/// </summary>
		[DefaultValue(DefaultMaxHistoryMenuSize)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the maximum number of items shown in the history drop down menus.")]
		public int MaxHistoryMenuSize
		{
			get { return m_maxHistoryMenuSize; }
			set 
			{ 
				// At least one item must be shown; 0 or a negative count throws and keeps the old
				// value.
				if (value < 1)
					throw new ArgumentOutOfRangeException();
				if (m_maxHistoryMenuSize != value)
				{
					m_maxHistoryMenuSize = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show the history drop down menus.
		/// </summary>
		[DefaultValue(DefaultShowHistoryMenu)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the value indicating whether to show the history drop down menus.")]
		public bool ShowHistoryMenu
		{
			get { return m_showHistoryMenu; }
			set 
			{
				if (m_showHistoryMenu != value)
				{
					m_showHistoryMenu = value;

					DoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating how to store documents in the preview history.
		/// </summary>
		[DefaultValue(DefaultVisitedDocumentStorage)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the value indicating how to store documents in the preview history.")]
		public VisitedDocumentStorageEnum VisitedDocumentStorage
		{
			get { return m_visitedDocumentStorage; }
			set
			{
				if (m_visitedDocumentStorage != value)
				{
					m_visitedDocumentStorage = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of stored visited documents.
		/// </summary>
		[DefaultValue(DefaultMaxVisitedDocuments)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the maximum number of stored visited documents.")]
		public int MaxVisitedDocuments
		{
			get { return m_maxVisitedDocuments; }
			set 
			{ 
				// Fewer than 2 throws ArgumentOutOfRangeException and keeps the old value.
				if (value < 2)
					throw new ArgumentOutOfRangeException();
				if (m_maxVisitedDocuments != value)
				{
					m_maxVisitedDocuments = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show the visited documents drop down menu.
		/// </summary>
		[DefaultValue(DefaultShowVisitedDocumentsMenu)]
		[Browsable(true)]
		[PrintPreview.Util.Localization.C1Description("Gets or sets the value indicating whether to show the visited documents drop down menu.")]
		public bool ShowVisitedDocumentsMenu
		{
			get { return m_showVisitedDocumentsMenu; }
			set 
			{
				if (m_showVisitedDocumentsMenu != value)
				{
					m_showVisitedDocumentsMenu = value;
					DoChanged();
				}
			}
		}

		/// <summary>
		/// Occurs when some property values of the class change.
		/// </summary>
		[Browsable(false)]
		public event EventHandler Changed;
		#endregion
	}
}
