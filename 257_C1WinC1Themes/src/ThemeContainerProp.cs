/*
 * Base for properties whose value is built from child properties, such as fonts and thicknesses.
 * HasValue, IsValueConst and IsValueDefault hold only when children exist and every child reports
 * the same. IsEmpty also requires that there is no Ref. Value copy and state comparison walk the
 * children by index, so both sides must list their children in the same order.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeContainerProp : ThemePropBase
	{
		#region ** methods

		public override void AssignValueFrom(ThemeItem source)
		{
			base.AssignValueFrom(source);

			ThemeContainerProp s = source as ThemeContainerProp;
			if (s == null)
				return;

			// Children are copied pairwise only when both sides have them and the counts match;
			// otherwise only the base copy happens.
			if (HasChildren && s.HasChildren && Children.Count == s.Children.Count)
			{
				for (int i = 0; i < Children.Count; i++)
					Children[i].AssignValueFrom(s.Children[i]);
			}
		}

		public override void MakeEmpty()
		{
			if (HasChildren)
				foreach (ThemeItem child in Children)
					((ThemePropBase)child).MakeEmpty();

			base.MakeEmpty();
		}

		public override bool IsStateEqual(ThemeItem ti)
		{
			ThemeContainerProp s = ti as ThemeContainerProp;
			if (s == null)
				return false;

			if (!base.IsStateEqual(ti))
				return false;

			if (HasChildren)
				for (int i = 0; i < Children.Count; i++)
					if (!Children[i].IsStateEqual(s.Children[i]))
						return false;

			return true;
		}
		#endregion

		#region ** overridden
		public override ThemeItemAttrs Attrs { get { return ThemeItemAttrs.InitChildren; } }
		#endregion

		#region ** properties

		public override bool HasValue						
		{ 
			get 
			{
				// A container with no children never counts as having a value.
				if (!HasChildren)
					return false;

				foreach (ThemePropBase child in Children)
					if (!child.HasValue)
						return false;
				return true;
			} 
		}

		public override bool IsValueConst					
		{ 
			get
			{
				if (!HasChildren)
					return false;

				foreach (ThemePropBase child in Children)
					if (!child.IsValueConst)
						return false;
				return true;
			} 
		}

		public override bool IsValueDefault					
		{ 
			get
			{
				if (!HasChildren)
					return false;

				foreach (ThemePropBase child in Children)
					if (!child.IsValueDefault)
						return false;
				return true;
			} 
		}

		public override bool IsEmpty						
		{ 
			get 
			{
				// A property with a Ref is not empty, even if all of its children are.
				if (Ref != null)
					return false;

				if (!HasChildren)
					return false;

				foreach (ThemePropBase child in Children)
					if (!child.IsEmpty)
						return false;
				return true;
			} 
		}
		#endregion
	}
}
