/*
 * Shows a composite icon as child icon elements held in a private list, one per entry in the
 * composite's Icons collection. Any change to that collection clears and rebuilds all the
 * children. A size change on the composite resizes each child icon. Layout handles the visible
 * children before the element's own layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.Specialized;

namespace C1.Framework
{
	public class CompositeIconElement : IconElement
	{
		private ElementList _children;

		public CompositeIconElement()
			: base()
		{
			_children = new ElementList(this);
		}

		public CompositeIconElement(C1CompositeIcon icon)
			: base(icon)
		{
			_children = new ElementList(this);
			// The subscription is made before the first build, so later edits to the collection
			// are mirrored.
			icon.Icons.CollectionChanged += new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
			ResetIcons(icon.Icons);
		}

		protected override void InitializeUI()
		{
		}

		protected override void OnIconChanged(C1Icon icon, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnIconChanged(icon, e);
			C1CompositeIcon cIcon = icon as C1CompositeIcon;
			if ( e != null && e.PropertyName == "Size" )
			{
				foreach ( C1Icon child in cIcon.Icons )
				{
					// Each child ends up at the composite's size. For example, a 16x8 child in a
					// 32x32 composite gets cx = 2 and cy = 4, which gives 32x32.
					float cx = (float)cIcon.Size.Width / (float)child.Size.Width;
					float cy = (float)cIcon.Size.Height / (float)child.Size.Height;
					SizeF sz = new SizeF((float)child.Size.Width * cx, (float)child.Size.Height * cy);

					child.Size = sz.ToSize();
				}
			}
		}

		#region object model

		/// <summary>
		/// The setter accepts only a list owned by this element. A null list or one with another
		/// owner throws ArgumentException, and an accepted list marks the element dirty.
		/// </summary>
		public override ElementList Children
		{
			get
			{
				return _children;
			}
			set
			{
				if ( value != this.Children )
				{
					if ( value == null )
					{
						throw new ArgumentException("ElementList cannot be null.");
					}
					if ( value.Owner != this )
					{
						throw new ArgumentException("ElementList has invalid owner Element.");
					}
					_children = value;
					this.SetDirty();
				}
			}
		}

		#endregion

		public override void Layout(Graphics g)
		{
			LayoutChildren(g);
			base.Layout(g);
		}

		private void Icons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			IEnumerable<C1Icon> icons = sender as IEnumerable<C1Icon>;
			ResetIcons(icons);
		}

		/// <summary>
		/// Existing children are dropped, and one element per icon is created through
		/// IconElement.CreateElement in collection order.
		/// </summary>
		private void ResetIcons(IEnumerable<C1Icon> icons)
		{
			Children.Clear();
			foreach ( C1Icon icon in icons )
			{
				IconElement elem = IconElement.CreateElement(icon);
				Children.Add(elem);
			}
		}

		private void LayoutChildren(Graphics g)
		{
			foreach ( Element child in Children )
			{
				if ( child.Visible )
				{
					child.Layout(g);
				}
			}
		}
	}
}
