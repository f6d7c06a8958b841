using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides an indexer collection of action objects.
	/// </summary>
	[Editor(typeof(ActionCollection.Editor), typeof(UITypeEditor))]
	public class ActionCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal ActionCollection()
		{
		}

		/// <summary>Gets the action specified by name in this collection.</summary>
		public Action this[string name]
		{
			get
			{
				// Names are compared case-sensitively. The first match is returned, or null if
				// none matches.
				foreach(Action action in InnerList)
				{
					if (action.Name.Equals(name))
						return action;
				}
				return null; 
			}
		}

		/// <summary>Gets the action specified by index in this collection.</summary>
		public Action this[int i]
		{
			get
			{
				return ((Action)InnerList[i]);
			}
		}

		internal void AddAction(Action action)
		{
			InnerList.Add(action);
		}

		/// <summary>
		/// The first action in list order that matches the event decides the kind.
		/// </summary>
		internal ActionKind FindMatchingKind(EventArgs e)
		{
			ActionKind act;
			foreach(Action action in InnerList)
			{
				act = action.MatchKind(e);
				if (act != ActionKind.Empty)
					return act;
			}
			return ActionKind.Empty;
		}


		#region Inner methods
		/// <summary>Determines if the specified action is in the collection. </summary>
		public bool Contains(Action a)
		{
			return InnerList.Contains(a);
		}

		/// <summary>Copies the full collection to an array.</summary>
		public void CopyTo(Action[] array, int index)
		{
			InnerList.CopyTo(array, index) ;   
		}
		/// <summary>Returns an index to the specified action. </summary>
		public int IndexOf(Action a)
		{
			return InnerList.IndexOf(a);
		}
		#endregion

		#region Editor class
		/// <summary>
		/// Defines a specific editor of ActionCollection class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public class Editor : C1.Win.DorviRoBase.c1PreorderedReadOnlyCollectionEditor
		{
			#region Fields
			private ActionCollection m_tempColllection;
			private string[] m_actionIni;
			#endregion

			#region Constructors
			public Editor(Type type) : base(type)
			{
			}
			#endregion

			#region Override methods
			/// <summary>
			/// Each action's settings are snapshotted as strings. The collection is read-only, so
			/// edits change the actions in place and Cancel can restore them.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				m_tempColllection = value as ActionCollection;
				if (m_tempColllection != null)
				{
					m_actionIni = new string[m_tempColllection.Count];
					for (int i = 0; i < m_actionIni.Length; i++)
					{
						m_actionIni[i] = m_tempColllection[i].ToString();
					}
				}
				return base.EditValue (context, provider, value);
			}
			#endregion

			#region On event methods
			/// <summary>
			/// Restores each action by index from its snapshot. This relies on the collection's
			/// count and order not changing during editing.
			/// </summary>
			protected override void OnCancelButtonClick (object sender, EventArgs e)
			{
				if (m_tempColllection != null && m_actionIni != null)
				{
					for (int i = 0; i < m_actionIni.Length; i++)
					{
						m_tempColllection[i].ParseSettings(m_actionIni[i]);
					}
				}
				m_actionIni = null;
			}
			#endregion
		}
		#endregion
	}
}
