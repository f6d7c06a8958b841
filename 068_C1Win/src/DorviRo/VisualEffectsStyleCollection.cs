/*
 * Holds the named visual-effects styles of a VisualEffects object as a collection that is
 * read-only to callers and filled through an internal method. A nested collection editor snapshots
 * the effects as a string before editing and reloads that snapshot when the user cancels. For web
 * charts, it forwards engine changes to the chart for as long as the editor is open.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Util.VisualEffects;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines the collection of predefined <see cref="VisualEffectsStyle"/>.
	/// </summary>
	[Editor(typeof(VisualEffectsStyleCollection.Editor), typeof(UITypeEditor))]
	public class VisualEffectsStyleCollection : ReadOnlyCollectionBase
	{
		private VisualEffects m_VE = null;
		
		internal VisualEffectsStyleCollection(VisualEffects visualEffects)
		{
			m_VE = visualEffects;
		}
		
		internal int AddStyle(VisualEffectsStyle style)
		{
			return this.InnerList.Add(style);
		}

		/// <summary>
		/// Gets style by the specified index.
		/// </summary>
		[Localized("Gets style by the specified index.")]
		public VisualEffectsStyle this[int i]
		{
			get
			{
				return (VisualEffectsStyle)this.InnerList[i];
			}
		}
		
		/// <summary>
		/// Gets style by the specified name.
		/// </summary>
		[Localized("Gets style by the specified name.")]
		public VisualEffectsStyle this[string name]
		{
			get
			{
				// A linear search that returns the first style with a matching name; an unknown
				// name throws ArgumentException.
				foreach(VisualEffectsStyle u in this.InnerList)
				{
					if(u.Name == name)
						return u;
				}
				throw (new ArgumentException());
			}
		}
		
		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class Editor : c1PreorderedReadOnlyCollectionEditor
		{
			private VisualEffectsStyleCollection m_col;
			private string m_savedString;
			private C1.Win.DorviRo.DorviRo m_chart;
			
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
			{
				if(value is VisualEffectsStyleCollection)
				{
					m_col = (VisualEffectsStyleCollection)value;
					if(m_col != null && m_col.m_VE != null)
					{
						// The snapshot is taken before the base editor opens, so
						// OnCancelButtonClick can restore it.
						m_savedString = m_col.m_VE.SaveToString();
						m_chart = m_col.m_VE.Chart;
						if(m_chart != null && m_chart.m_isWeb)
							((SmartPainter)m_col.m_VE).Engine.AddChangeHandler(new EventHandler(this.Engine_Changed));
					}
				}
				
				object result = base.EditValue (context, provider, value);
				// The change handler is removed once the base editor returns, so forwarding lasts
				// only for this edit.
				if(m_chart != null && m_chart.m_isWeb && m_col != null && m_col.m_VE != null)
					((SmartPainter)m_col.m_VE).Engine.RemoveChangeHandler(new EventHandler(this.Engine_Changed));
				return result;
			}

			#region Event handlers
			
			private void Engine_Changed(object sender, EventArgs e)
			{
				if(m_chart != null)
					m_chart.OnChartChanged();
			}
			
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				base.OnCancelButtonClick (sender, e);
				if(m_col != null && 
					m_col.m_VE != null &&
					m_savedString != null)
				{
					// Rolls the effects back to the snapshot from the start of EditValue.
					m_col.m_VE.LoadFromString(m_savedString);
				}
			}
			#endregion
		}
	}
}
