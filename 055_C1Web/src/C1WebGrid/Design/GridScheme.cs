using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Image = System.Drawing.Image;

namespace C1.Web.C1WebGrid.Design
{
	// this class defines an autoformat scheme
	internal class GridScheme
	{
		// private fields
		private string _schemeName; // name of the scheme
		private Image _preview; // preview image
		private Hashtable _itemStyles; // style for each element within the grid
		private Hashtable _properties; // web control properties to set

		// construction
		internal GridScheme(string schemeName, string resourceName)
		{
			// The resource is matched by a case-insensitive suffix, so "Classic" finds any
			// manifest name ending in "classic.png". If none matches, the preview stays null.
			_preview = LoadPreview(resourceName + ".png");
			_schemeName = schemeName;

			// initialize the _properties hashtable
			_properties = new Hashtable();

			// initialize the _itemStyles hashtable
			_itemStyles = new Hashtable();
			// Every FirstPanelMode key gets an empty style up front, so GetItemStyle and
			// CopyItemStyle never see a null for a defined enum value.
			foreach(FirstPanelMode tableItemStyle in Enum.GetValues(typeof(FirstPanelMode)))
				_itemStyles.Add(tableItemStyle, new TableItemStyle());
		}

		// access to WebControl items e.g. myAutoFormat.GetItemStyle(FirstPanelMode.Delta)
		internal TableItemStyle GetItemStyle(FirstPanelMode AutoFormatItem)
		{
			return (TableItemStyle)_itemStyles[AutoFormatItem];
		}

		// access to a control's property e.g. myAutoFormat.GetValue(SecondPanelMode.Iota)
		internal object GetValue(SecondPanelMode AutoFormatProperty)
		{
			return _properties[AutoFormatProperty];
		}

		// set a control's property e.g. myAutoFormat.SetValue(SecondPanelMode.Iota, Color.White)
		internal void SetValue(SecondPanelMode AutoFormatProperty, object val)
		{
			// Hashtable.Add throws if the key is already present, so each property can be set only
			// once per scheme; setting it a second time raises an ArgumentException.
			_properties.Add(AutoFormatProperty, val);
		}

		// get the preview image
		internal Image GetPreviewImage()
		{
			return _preview;
		}

		// applies the auto format to the given C1WebGrid control
		internal void ApplyTo(C1WebGrid grid)
		{
			// apply the properties
			object tempObject = _properties[SecondPanelMode.Iota];
			// A property that was never set reads back as null and leaves the grid's current value
			// in place. The other item styles are still reset and copied below.
			if(tempObject!=null)
				grid.BackColor = (Color)tempObject;

			tempObject = _properties[SecondPanelMode.Theta];
			if(tempObject!=null)
				grid.ForeColor = (Color)tempObject;

			tempObject = _properties[SecondPanelMode.Kappa];
			if(tempObject!=null)
				grid.BorderColor = (Color)tempObject;

			tempObject = _properties[SecondPanelMode.Lambda];
			if(tempObject!=null)
				grid.BorderStyle = (BorderStyle)tempObject;

			tempObject = _properties[SecondPanelMode.Mu];
			if(tempObject!=null)
				grid.BorderWidth = (Unit)tempObject;

			tempObject = _properties[SecondPanelMode.Nu];
			if(tempObject!=null)
				grid.CellPadding = (int)tempObject;

			tempObject = _properties[SecondPanelMode.Xi];
			if(tempObject!=null)
				grid.CellSpacing = (int)tempObject;

			tempObject = _properties[SecondPanelMode.Omicron];
			if(tempObject!=null)
				grid.GridLines = (GridLines)tempObject;

			// apply the item styles
			CopyItemStyle(grid.AlternatingItemStyle, FirstPanelMode.Alpha);
			CopyItemStyle(grid.EditItemStyle, FirstPanelMode.Beta);
			CopyItemStyle(grid.FooterStyle, FirstPanelMode.Gamma);
			CopyItemStyle(grid.HeaderStyle, FirstPanelMode.Delta);
			CopyItemStyle(grid.ItemStyle, FirstPanelMode.Epsilon);
			CopyItemStyle(grid.PagerStyle, FirstPanelMode.Zeta);
			CopyItemStyle(grid.SelectedItemStyle, FirstPanelMode.Eta);
		}

		// applies a single format item to the given TableItemStyle control
		internal void CopyItemStyle(TableItemStyle dest, FirstPanelMode AutoFormatItem)
		{
			// The reset comes before the copy so that attributes left over from an earlier scheme
			// don't survive. CopyFrom on its own only overwrites the attributes the source has
			// set.
			dest.Reset();

			TableItemStyle source = GetItemStyle(AutoFormatItem);
			dest.CopyFrom(source);
		}

		// this is used to identify the object in the drop down combo
		public override string ToString()
		{
			return _schemeName;
		}

		// load the preview picture of the autoformat
		private static Image LoadPreview(string FileName)
		{
			FileName = FileName.ToLower();
			System.Reflection.Assembly file = System.Reflection.Assembly.GetExecutingAssembly();
			foreach (string file2 in file.GetManifestResourceNames())
			{
				if(file2.ToLower().EndsWith(FileName))
				{
					// The first matching resource wins. When several names share the suffix, the
					// order of GetManifestResourceNames decides which one is used.
					return Image.FromStream(file.GetManifestResourceStream(file2));
				}
			}
			return null;
		}
	}
}
