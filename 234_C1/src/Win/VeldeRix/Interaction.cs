using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents a 3D chart interaction.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		private Chart3DView _view;
		private ActionCollection _actions;
		/// <summary>
		/// Setting the view passes it on to the actions, which resync their event maps.
		/// </summary>
		internal Chart3DView View
		{
			get
			{
				return _view;
			}
			set
			{
				_view = value;
				Actions.View = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("Gets or sets whether the chart interaction is enabled."),
		DefaultValue(false)
		]
		public bool Enabled
		{			
			// Reads false when no view is attached; the setter does nothing in that case.
			get
			{
				return (_view == null ? false : _view.IsInteractive);
			}
			set
			{
				if(_view != null)
					_view.IsInteractive = value;
			}
		}
		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[LocalizedDescription("Gets the collection of actions.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ActionCollection Actions 
		{
			get 
			{
				// Created lazily with whatever view is current; the View setter later updates it.
				if( _actions == null )
					_actions = new ActionCollection(_view);
				return _actions;
			}			
		}
	}
}
