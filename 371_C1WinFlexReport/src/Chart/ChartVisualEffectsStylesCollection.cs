using System.Linq;
using System;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the collection of <see cref="ChartVisualEffectsStyle"/> objects.
	/// </summary>
	public class ChartVisualEffectsStylesCollection : ChartObjectCollection<ChartVisualEffectsStyle>
	{
		private readonly ChartVisualEffects _parent;

		internal ChartVisualEffectsStylesCollection(ChartVisualEffects parent)
		{
			_parent = parent;
		}

		#region ** overrides
		internal override void SerializeAdd(object obj)
		{
			// Loading never adds items: a saved style copies its values onto the existing style of
			// the same name, and unknown names are dropped, keeping the fixed set intact.
			var srcStyle = (ChartVisualEffectsStyle)obj;
			var destStyle = this[srcStyle.Name];
			if (destStyle != null)
			{
				destStyle.AssignFrom(srcStyle);
			}
		}

		internal override void OnInsertComplete(int index, ChartVisualEffectsStyle style)
		{
			// A style can belong to only one collection; adding one that already has a parent
			// throws.
			if (style.Parent != null)
				throw new ArgumentException(string.Format(DevStrings.ChartFieldExceptionItemNotBelong, "ChartVisualEffectsStyle"));
			base.OnInsertComplete(index, style);
			// Parent is set after the base insert completes, so the ownership check above sees the
			// style's state before insertion.
			style.Parent = this;
		}

		internal override void OnRemove(int index, ChartVisualEffectsStyle style)
		{
			base.OnRemove(index, style);
			style.Parent = null;
		}

		internal override void OnClear()
		{
			base.OnClear();
			// The loop runs after the base clear; if the base clear empties the list, no parents
			// are reset here.
			foreach (var style in this)
				style.Parent = null;
		}

		internal override bool InternalIsReadOnly()
		{
			// Reports the collection as read-only so the designer offers no add or remove;
			// internal Add and Remove still work.
			return true;
		}
		#endregion

		#region ** interface

		/// <summary>
		/// Adds a new <see cref="ChartVisualEffectsStyle"/> object to the collection. 
		/// </summary>
		internal void Add(ChartVisualEffectsStyle style)
		{
			this.InternalAdd(style);
		}

		/// <summary>
		/// Creates a new <see cref="ChartVisualEffectsStyle"/> object and adds it to the collection.
		/// </summary>
		internal ChartVisualEffectsStyle AddNewStyle()
		{    
			var style = new ChartVisualEffectsStyle();
			this.Add(style);
			return style;
		}

		/// <summary>
		/// Removes the <see cref="ChartVisualEffectsStyle"/> object from the collection.
		/// </summary>
		internal void RemoveAt(int index)
		{
			this.InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specified <see cref="ChartVisualEffectsStyle"/> object from the collection.
		/// </summary>
		internal void Remove(ChartVisualEffectsStyle style)
		{
			int index = this.IndexOf(style);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Removes all the <see cref="ChartVisualEffectsStyle"/> object from the collection.
		/// </summary>
		internal void Clear()
		{
			this.InternalClear();
		}

		/// <summary>
		/// Gets <see cref="ChartVisualEffectsStyle"/> object in the collection with the specified name.
		/// </summary>
		public ChartVisualEffectsStyle this[string name]
		{
			// Returns the first style with this exact, case-sensitive name, or null when none
			// matches.
			get { return this.FirstOrDefault(style => style.Name == name); }
		} 
		#endregion
	}
}
