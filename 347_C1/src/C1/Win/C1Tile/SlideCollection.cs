/*
 * Holds the slides of one Template, keeps each slide's Template back-reference in step with
 * membership and invalidates the template after each change. A slide that already has a template
 * is rejected, so a slide belongs to at most one collection and cannot be inserted twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C1.Win.C1Tile
{
	public class SlideCollection : System.Collections.ObjectModel.Collection<Slide>
	{
		#region ** fields

		private Template _owner;

		#endregion

		#region ** ctor

		internal SlideCollection(Template owner)
		{
			_owner = owner;
		}

		#endregion

		#region ** public

		/// <summary>
		/// Removes all elements from the SlideCollection.
		/// </summary>
		/// <param name="dispose">True to dispose all the slides in the collection.</param>
		public void Clear(bool dispose)
		{
			if (dispose)
			{
				int count = Count;
				if (count > 0)
				{
					// Copied first because base.Clear empties Items through ClearItems, which also
					// releases each slide from the template.
					Slide[] slides = (Slide[])Array.CreateInstance(typeof(Slide), count);
					Items.CopyTo(slides, 0);

					// clear collection first, this will cause refresh
					base.Clear();

					// dispose all slides
					for (int i = 0; i < count; i++)
					{
						slides[i].Dispose();
					}
				}
			}
			else
			{
				base.Clear();
			}
		}

		#endregion

		#region ** overrides

		protected override void InsertItem(int index, Slide slide)
		{
			if (slide == null)
			{
				throw new ArgumentNullException("slide");
			}
			// Ownership is claimed before the slide enters the list, so a rejected slide is never
			// added.
			SetOwner(slide);
			base.InsertItem(index, slide);
			_owner.Invalidate();
		}

		protected override void SetItem(int index, Slide slide)
		{
			if (slide == null)
			{
				throw new ArgumentNullException("slide");
			}
			Slide oldSlide = Items[index];
			// Replacing a slide with itself does nothing; otherwise the new slide is claimed
			// before the swap and the old one released after it.
			if (slide != oldSlide)
			{
				SetOwner(slide);
				base.SetItem(index, slide);
				ResetOwner(oldSlide);
				_owner.Invalidate();
			}
		}

		protected override void RemoveItem(int index)
		{
			Slide slide = Items[index];
			base.RemoveItem(index);
			ResetOwner(slide);
			_owner.Invalidate();
		}

		protected override void ClearItems()
		{
			// An empty collection is not invalidated; otherwise one invalidation covers all
			// released slides.
			int count = Items.Count;
			if (count > 0)
			{
				Slide[] slides = (Slide[])Array.CreateInstance(typeof(Slide), count);
				Items.CopyTo(slides, 0);
				base.ClearItems();
				for (int i = 0; i < count; i++)
				{
					ResetOwner(slides[i]);
				}
				_owner.Invalidate();
			}
		}
		
		#endregion

		#region ** implementation

		private void ResetOwner(Slide s)
		{
			s.SetTemplate(null);
		}

		private void SetOwner(Slide s)
		{
			if (s.Template != null)
			{
				TileHelpers.RaiseMultipleOwnershipException("Slide");
			}
			s.SetTemplate(_owner);
		}

		#endregion
	}
}
