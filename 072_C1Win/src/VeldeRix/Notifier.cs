/*
 * Base for chart parts that pass change notices upward. Each part holds an optional owner and
 * NotifyChanges forwards to it, so an edit climbs the chain until it reaches an object with no
 * owner.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class Notifier : INotifyChanges
	{
		// Constructors
		internal Notifier()	{}
		internal Notifier(INotifyChanges owner)	{ this.SetOwner( owner ); }

		/// <summary>
		/// Stays null until a constructor or a collection sets it, and while it is null
		/// NotifyChanges does nothing.
		/// </summary>
		protected internal INotifyChanges m_owner = null;
		protected internal virtual void SetOwner(INotifyChanges owner)
		{
			this.m_owner = owner;
		}

		[EditorBrowsable( EditorBrowsableState.Never )]
		public virtual void NotifyChanges()
		{
			if( this.m_owner != null )
				this.m_owner.NotifyChanges();
		}
	}
}
