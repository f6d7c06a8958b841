using System;
using C1.Win.CalviNix;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using C1.Win.CalviNix.Localization;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// This class contains a set of useful helper methods.
	/// </summary>
	internal static class Utils
	{
		/// <summary>
		/// The method ensures that the value of string parameter doesn't equal null. 
		/// </summary>
		/// <param name="s">string - the text which should be checked</param>
		/// <returns>string - *.Empty if the s == null; otherwise - s value</returns>
		internal static string EnsureNotNull(string s)
		{
			// A null argument becomes an empty string, so callers can use the result without a
			// null check.
			if (s != null)
				return s;
			else
				return String.Empty;
		}

		/// <summary>
		/// Returns image from embedded resources.
		/// </summary>
		/// <param name="name">Name of the image to get.</param>
		/// <returns>
		/// Image which was created on the base or a stream 
		/// which was got from embedded resources.
		/// </returns>
		internal static Image GetImageFromResource( string name )
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			// The leading dot anchors the match at a name boundary, so "a.png" does not match a
			// resource ending in "xa.png".
			name = "."+name;
			string[] resources = asm.GetManifestResourceNames();
			Stream stream = null;
			// The first resource whose name ends with the given suffix wins; if several match, the
			// order from the manifest decides.
			for( int n = 0; n < resources.Length; n++ )
				if( resources[n].EndsWith( name, StringComparison.OrdinalIgnoreCase ) )
				{
					stream = asm.GetManifestResourceStream( resources[n] );
					break;
				}
			// A missing resource throws instead of returning null, so callers never receive a null
			// image.
			if( stream == null )
				throw new ApplicationException( 
					string.Format( System.Globalization.CultureInfo.InvariantCulture,
					Strings.ResourceNotFoundMessage, name ) );
			// The stream is not disposed here because the image can need its source stream for as
			// long as it lives.
			return Image.FromStream( stream );
		}

		/// <summary>
		/// Determines whether the specified object should be serialized.
		/// </summary>
		/// <param name="obj">The object, which should be checked.</param>
		/// <returns>
		/// true if any property which is not hidden from serialization 
		/// should be serialized; otherwise - false.
		/// </returns>
		internal static bool ShouldSerializeObject( object obj )
		{
			// A single property that wants serializing is enough; hidden properties are never
			// asked.
			foreach( PropertyDescriptor pd in TypeDescriptor.GetProperties( obj ) )
				if( pd.SerializationVisibility != DesignerSerializationVisibility.Hidden )
					if( pd.ShouldSerializeValue( obj ) )
						return true;
			return false;
		}

		/// <summary>
		/// Adds a plain panel docked to the top of the navigation-bar panel; it does nothing
		/// outside the designer, when the owner has no site.
		/// </summary>
		internal static void CreateDockedPanel( C1NavBarPanel panel )
		{
			ISite site = panel.NavBar.Site;
			if( site != null )
			{
				IDesignerHost dh = (IDesignerHost)site.GetService( typeof( IDesignerHost ) );
				IComponentChangeService ccs = (IComponentChangeService)site.GetService( typeof( IComponentChangeService ) );

				// Both services are needed: the host creates the sited component and the change
				// service records the undoable edit.
				if( ( dh != null ) && ( ccs != null ) )
				{
					Panel pnl = (Panel)dh.CreateComponent( typeof( Panel ) );
					Control.ControlCollection coll = panel.Controls;
					PropertyDescriptor prop = TypeDescriptor.GetProperties( panel )[ "Controls" ];
										
					using( System.ComponentModel.Design.DesignerTransaction dt = dh.CreateTransaction( Design.AddPage ) )
						try
						{
							// Changing must be raised before the collection is touched so the
							// designer can capture the old state for undo.
							ccs.OnComponentChanging( panel, prop );
							coll.Add( pnl );
							// Index 0 puts the new control first in the z-order, which for top
							// docking places it below any existing top-docked controls.
							coll.SetChildIndex( pnl, 0 );
							pnl.Size = new Size( 80, 40 );
							pnl.Dock = DockStyle.Top;
							// Old and new values are passed as null, so listeners only learn that
							// Controls changed.
							ccs.OnComponentChanged( panel, prop, null, null );					
							// Without Commit the transaction is cancelled when disposed, which
							// rolls the edit back.
							dt.Commit();
						}
						catch( Exception ex )
						{ MessageBox.Show( ex.Message ); }
				}
			}
		}
		
		/// <summary>
		/// Adds a section header as the first top-docked child, sized from the bar's section header
		/// style.
		/// </summary>
		internal static void CreateSectionHeader( C1NavBarPanel panel )
		{
			C1NavBar navBar = panel.NavBar;
			ISite site = navBar.Site;
			if( site != null )
			{
				IDesignerHost dh = (IDesignerHost)site.GetService( typeof( IDesignerHost ) );
				IComponentChangeService ccs = (IComponentChangeService)site.GetService( typeof( IComponentChangeService ) );

				if( ( dh != null ) && ( ccs != null ) )
				{
					C1NavBarSectionHeader obj = (C1NavBarSectionHeader)dh.CreateComponent( typeof( C1NavBarSectionHeader ) );
					Control.ControlCollection coll = panel.Controls;
					PropertyDescriptor prop = TypeDescriptor.GetProperties( panel )[ "Controls" ];

					using( System.ComponentModel.Design.DesignerTransaction dt = dh.CreateTransaction( Design.AddPage ) )
						try
						{
							ccs.OnComponentChanging( panel, prop );
							coll.Add( obj );
							coll.SetChildIndex( obj, 0 );							
							// Two pixels are added to the header height from the style, e.g. a
							// style height of 22 gives a control 24 high.
							obj.Height = navBar.Style.Section.Header.Height + 2;
							obj.Dock = DockStyle.Top;
							// The caption starts as the name the designer host gave the new
							// component.
							obj.Text = obj.Name;
							ccs.OnComponentChanged( panel, prop, null, null );					
							dt.Commit();
						}
						catch( Exception ex )
						{ MessageBox.Show( ex.Message ); }
				}
			}
		}
		
		/// <summary>
		/// Adds a separator rule two pixels high docked at the top, with the same transaction and
		/// undo steps as the other helpers.
		/// </summary>
		internal static void CreateHorizontalRule( C1NavBarPanel panel )
		{
			ISite site = panel.NavBar.Site;
			if( site != null )
			{
				IDesignerHost dh = (IDesignerHost)site.GetService( typeof( IDesignerHost ) );
				IComponentChangeService ccs = (IComponentChangeService)site.GetService( typeof( IComponentChangeService ) );

				if( ( dh != null ) && ( ccs != null ) )
				{
					C1NavBarHorizontalRule obj = (C1NavBarHorizontalRule)dh.CreateComponent( typeof( C1NavBarHorizontalRule ) );
					Control.ControlCollection coll = panel.Controls;
					PropertyDescriptor prop = TypeDescriptor.GetProperties( panel )[ "Controls" ];

					using( System.ComponentModel.Design.DesignerTransaction dt = dh.CreateTransaction( Design.AddPage ) )
						try
						{
							ccs.OnComponentChanging( panel, prop );
							coll.Add( obj );
							coll.SetChildIndex( obj, 0 );
							obj.Height = 2;
							obj.Dock = DockStyle.Top;
							ccs.OnComponentChanged( panel, prop, null, null );
							dt.Commit();
						}
						catch( Exception ex )
						{ MessageBox.Show( ex.Message ); }
				}
			}
		}
	}
}
