/*
 * Connects markup parsing of a C1Accordion to its pane collection. When the parser adds an item to
 * a C1AccordionPaneCollection, a pane with no ID first gets one from
 * GetNextUniqueAccordionPaneName and is then added. Clearing goes to the collection's Clear, which
 * bumps its Version, and all other collections are handled by the base serializer.
 */
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace C1.Web.UI.Controls.C1Accordion
{
	/// <summary>
	/// The serializer class for C1Accordion.
	/// </summary>
	public class C1AccordionSerializer : C1BaseSerializer<C1Accordion, C1AccordionPane, C1Accordion>
	{
		public C1AccordionSerializer( object obj )
			: base( obj )
		{
		}

		#region events from base class
		/// <summary>
		/// When AddParsedSubObject is triggered on the control.
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		protected override bool OnAddItem( object collection, object item )
		{
			// For pane collections every path returns true, so null and non-pane items are
			// accepted without being added. Any exception is rethrown as an HttpException that
			// carries the message and the stack trace.
			if ( collection is C1AccordionPaneCollection )
			{
				try
				{
					if ( item != null )
					{
						if ( item is C1AccordionPane )
						{
							if ( ( (C1AccordionPane)item ).ID == null || ( ( (C1AccordionPane)item ).ID == string.Empty ) )
							{
								if ( ( SerializableObject != null ) && ( SerializableObject is C1Accordion ) )
								{
									( (C1AccordionPane)item ).ID = GetNextUniqueAccordionPaneName( (C1Accordion)SerializableObject );
								}
							}
							( (C1AccordionPaneCollection)collection ).Add( (C1AccordionPane)item );
							return true;
						}
					}
					return true;
						
				}
				catch ( Exception e )
				{
					throw new HttpException( "OnAddItem error:" + e.Message + "," + e.StackTrace );
				}
			}
			return base.OnAddItem( collection, item );
		}

		protected override bool OnClearItems( object collection )
		{
			if ( collection is C1AccordionPaneCollection )
			{
				( (C1AccordionPaneCollection)collection ).Clear();
				return true;
			}
			return base.OnClearItems( collection );
		}

		#endregion
		/// <summary>
		/// Gets a unique name for the new accordion pane.
		/// </summary>
		public static string GetNextUniqueAccordionPaneName( C1Accordion parent )
		{
			// Example with ID Acc and an existing AccPane1: the loop checks AccPane1 again, moves
			// id to 2, finds no AccPane2 and exits with the name AccPane2 and id 3. If the page
			// already has a control named AccPane2, the result is AccPane3_1, because the suffix
			// form uses the already advanced id. Without an ID, the type name is the prefix.
			string s = parent.ID;
			if ( string.IsNullOrEmpty( s ) )
				s = parent.GetType().Name;

			int id = 1;
			string name = s + "Pane" + id.ToString( CultureInfo.InvariantCulture );

			// get next pane name
			C1AccordionPane pane = FindAccordionPane( name, parent );
			while ( pane != null )
			{
				name = s + "Pane" + id.ToString( CultureInfo.InvariantCulture );
				pane = FindAccordionPane( s + "Pane" + id.ToString( CultureInfo.InvariantCulture ), parent );
				id++;
			}

			if ( parent.Page != null )
			{
				// find out whether the current identifier exists in the page!
				Control control = parent.Page.FindControl( name );
				int iter = 1;
				while ( control != null )
				{
					name = s + "Pane" + id.ToString( CultureInfo.InvariantCulture ) + "_" + iter;
					control = parent.Page.FindControl( name );
					iter += 1;
				}
			}
			return name;
		}

		private static C1AccordionPane FindAccordionPane( string id, C1Accordion Accordion )
		{
			C1AccordionPane pane = null;
			for ( int i = 0; i < Accordion.Panes.Count; i++ )
			{
				C1AccordionPane pane2 = Accordion.Panes[ i ];
				// When several panes share the ID, the last match wins; with no match, the
				// accordion's own FindControl is searched.
				if ( pane2.ID == id )
				{
					pane = pane2;
				}
			}
			if ( pane == null )
			{
				pane = (C1AccordionPane)Accordion.FindControl( id );
			}
			return pane;
		}
	}
}
