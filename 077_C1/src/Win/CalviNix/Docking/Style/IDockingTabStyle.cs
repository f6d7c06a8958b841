/*
 * Root style of a docking tab. It exposes four read-only images, the tab area style, separate
 * ITabsStyle sets for Tab and Unpinned, caption styles, border colors per CaptionState and corner
 * values, plus the writable back color, size mode and size.
 */
using System.Drawing;
using System.ComponentModel;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Docking.Style
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public interface IDockingTabStyle
	{
		Image PinOnImage { get; }

		Image PinOffImage { get; }

		Image CloseImage { get; }

		Image ListImage { get; }

		ITabAreaStyle TabArea
		{
			get;
		}

		ITabsStyle Tab
		{
			get;
		}

		ITabsStyle Unpinned
		{
			get;
		}

		ICaptionsStyle Caption
		{
			get;
		}

		IBorderColors BorderColor
		{
			get;
		}

		Color BackColor
		{
			get;
			set;
		}

		ICorners Corners
		{
			get;
		}

		TabSizeModeEnum SizeMode
		{
			get;
			set;
		}

		Size Size
		{
			get;
			set;
		}
	}
}
