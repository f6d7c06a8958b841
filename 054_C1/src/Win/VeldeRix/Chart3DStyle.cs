using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

#pragma warning disable 1591 // disable warnings on xml comments that are double-purposed for VS intellisense and do not require their own comments

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Specifies tint chart appearance information.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DStyle : Notifier
	{
		private	Chart3DSymbolStyle					m_markerStyle;		// style of standard data marker
		private	Chart3DLineStyle					m_connectorStyle;	// style of standard line connectors
		
		/// <summary>
		/// Creates new instance of the <see cref="Chart3DStyle"/> object.
		/// </summary>
		public Chart3DStyle()
		{
			// initialize MarkerStyle
			this.m_markerStyle	 = new Chart3DSymbolStyle();
			// initialize ConnectorStyle
			this.m_connectorStyle = new Chart3DLineStyle();
		}

		/// <summary>
		/// Creates new instance of the <see cref="Chart3DStyle"/> object.
		/// </summary>
		/// <param name="sstyle"><see cref="Chart3DSymbolStyle"/> to use when render series points.</param>
		/// <param name="lstyle"><see cref="Chart3DLineStyle"/> to use when render series links.</param>
		public	Chart3DStyle(Chart3DSymbolStyle sstyle, Chart3DLineStyle lstyle)
		{
			// member initialization
			this.m_markerStyle	 = sstyle;
			// Either argument may be null; SetOwner and both property setters skip a null style.
			this.m_connectorStyle = lstyle;
		}

		/// <summary>
		/// Sets the owner object (<see cref="Chart3DData"/>) and initialize this style.
		/// </summary>
		/// <param name="owner"></param>
		protected internal override void	SetOwner(INotifyChanges owner)
		{
 			// The base call runs first so m_owner holds the new owner before it is forwarded to
 			// the child styles below.
 			base.SetOwner (owner);
			// forward to child properties
			if (m_markerStyle != null)
				m_markerStyle.SetOwner(m_owner); // can be null (by default)
			if (m_connectorStyle != null)
				m_connectorStyle.SetOwner(m_owner); // can be null (by default)
		}

		//--------------------------------
		// CLASS PROPERTIES - Join Symbol Style and Join Line Style

		/// <summary>
		/// Gets or sets the <see cref="Chart3DSymbolStyle"/> which specifies the color, size, and shape of points in scatter plots.
		/// </summary>
		/// <value>Returns Chart3DSymbolStyle object.</value>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the SymbolStyle which specifies the color, size, and shape of points in scatter plots.")]
		public	Chart3DSymbolStyle		SymbolStyle
		{ 
			get
			{	
				return m_markerStyle;						
			}
			set
			{ 
				m_markerStyle = value;
				// A null style is accepted; it is stored and reported as a change, but gets no
				// owner.
				if (m_markerStyle != null)
				{
					// The new style takes this object's current owner, which is null until
					// SetOwner has run, so a style assigned before the owner is set picks it up
					// later through SetOwner.
					m_markerStyle.SetOwner(m_owner);
				}
				// Raised on every assignment, including null or the same instance, so listeners
				// always hear about it and the chart can redraw.
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Chart3DLineStyle"/> which specifies the color, pattern, and thickness of drop lines in scatter plots.
		/// </summary>
		/// <value>Returns Chart3DLineStyle object.</value>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the LineStyle which specifies the color, pattern, and thickness of drop lines in scatter plots.")]
		public	Chart3DLineStyle		LineStyle
		{ 
			get
			{	
				return m_connectorStyle;						
			}
			set
			{ 
				m_connectorStyle = value;
				// Same rules as SymbolStyle: null is kept as is and is not given an owner.
				if (m_connectorStyle != null)
				{
					m_connectorStyle.SetOwner(m_owner);
				}
				NotifyChanges();
			}
		}

		/// <summary>
		/// Provides some interesting information about the object.
		/// </summary>
		/// <returns>String representing the object.</returns>
		public override string	ToString()
		{
			// Returns a fixed name, so every instance displays the same text.
			return "Chart3DStyle";
		}
	}
}
