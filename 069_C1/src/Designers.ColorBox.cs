using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.Windows.Forms;


/// <summary>
/// Owner-drawn list box that shows an image from an ImageList beside each item.
/// </summary>
internal class ImageListBox : ListBox
{
	/// <summary>
	/// Owned by this control; Dispose also disposes it.
	/// </summary>
	private ImageList m_imageList;
	/// <summary>
	/// Gap around the image, and corner radius for DrawRoundRectangle.
	/// </summary>
	private Size imageOffsets = new Size( 4, 4);
	
	public ImageListBox() : base()
	{
		this.DrawMode = DrawMode.OwnerDrawFixed;
			
		this.DrawItem +=new DrawItemEventHandler(DrawListItem);
	}

	protected virtual void DrawListItem(object sender,DrawItemEventArgs e)
	{			
		// Draw the background of the ListBox control for each item. 
		e.DrawBackground();

		if(this.drawItemImage)
		{
			// Create a rectangle from the DrawItemEventArgs object.
			Rectangle imageRect = Rectangle.Empty;
			Rectangle stringRect = e.Bounds; 
			
			// An image is drawn only when one exists at the item index; otherwise the text uses
			// the whole item row.
			if (m_imageList != null && m_imageList.Images.Count > 0  &&
				     e.Index >= 0 && e.Index < m_imageList.Images.Count)
			{
				Rectangle itemBounds = e.Bounds;
				imageRect = new Rectangle(itemBounds.X + imageOffsets.Width,
					e.Bounds.Y + imageOffsets.Height,
					m_imageList.Images[e.Index].Width,
					m_imageList.Images[e.Index].Height);
				e.Graphics.DrawImage(m_imageList.Images[e.Index], imageRect);				
				stringRect = new Rectangle(imageRect.Right + imageOffsets.Width,
					e.Bounds.Y,
					e.Bounds.Width - imageRect.Width - imageOffsets.Width*2 ,
					e.Bounds.Height);
			}
				
			// Draw the text.
			if(stringRect.Width > 0  &&
				e.Index >=0 && e.Index < this.Items.Count)
			{
				SolidBrush brush = new SolidBrush(e.ForeColor);
				StringFormat format = new StringFormat();
			
				format.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(this.Items[e.Index].ToString(), this.Font, brush,
					stringRect, format);
				// The StringFormat here is not disposed; only the brush is.
				brush.Dispose();
			}
			// Draw the focus rectangle when the item is selected.
			if(e.State == DrawItemState.Selected)
			{
				e.DrawFocusRectangle();
			}
		}
	}

	
	/// <summary>
	/// Four corner arcs of radius imageOffsets; GraphicsPath joins them with straight edges into a
	/// rounded rectangle.
	/// </summary>
	void DrawRoundRectangle(Graphics g, Brush brush, Rectangle rect)
	{			
		int x = imageOffsets.Width;
		int y = imageOffsets.Height;
	
		GraphicsPath path = new GraphicsPath();

		path.AddArc(rect.Left, rect.Bottom-y*2, x*2, y*2, 90, 90);
		path.AddArc(rect.Left, rect.Top, x*2, y*2, 180, 90);
		path.AddArc(rect.Right - x*2, rect.Top, x*2, y*2, 270, 90);
		path.AddArc(rect.Right - x*2, rect.Bottom-y*2, x*2, y*2, 0, 90);			
		
		g.FillPath(brush, path);
		path.Dispose();
	} 

	protected override void Dispose(bool disposing) 
	{
		if( disposing && m_imageList != null )
		{
			m_imageList.Dispose();
			m_imageList = null;
		}
		base.Dispose(disposing);
	}

	#region Drawing Properties

	private bool drawItemImage = true;
	/// <summary>
	/// If false, only the item background is drawn; no image or text.
	/// </summary>	
	internal bool GetShowImages()
	{
		return drawItemImage;
	}

	internal void SetShowImages(bool value)
	{
		drawItemImage = value;
	}

	/// <summary>
	/// ImageList source of pictures for the list items.
	/// </summary>
	public System.Windows.Forms.ImageList GetImageList()
	{
		return m_imageList;
	}

	public void SetImageList(System.Windows.Forms.ImageList value)
	{
		if(m_imageList == value)
		{
			return;
		}
		m_imageList = value;
		// Items are rebuilt as indices 0 to n-1, one per image, but only outside design mode and
		// only when the counts differ.
		if(m_imageList != null && m_imageList.Images.Count != this.Items.Count
			&& !this.DesignMode)
		{
			BeginUpdate();
			Items.Clear();
			for(int i = 0; i < m_imageList.Images.Count; i++)
			{
				Items.Add(i);
			}
			EndUpdate();
		}
		Invalidate();
	}

	#endregion
}
