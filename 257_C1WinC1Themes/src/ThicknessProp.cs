/*
 * Padding property made of four integer children: Left, Top, Right and Bottom. Reading Value
 * builds a Padding from them and throws if any child has no value. Setting Value copies the four
 * Padding sides into the children. When every child is constant, the padding is written as one
 * value and child serialization is turned off; otherwise the container base handles the children.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Serializer = C1.Win.C1Themes.Serialization.Serializer;
using System.Drawing.Design;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThicknessProp : ThemeContainerProp
	{
		#region ** Serialization

		/// <summary>
		/// Keeps the children from being written alongside the single Padding value that
		/// SerializeWrite emits.
		/// </summary>
		protected override bool SerializeChildren()
		{
			if (IsValueConst)
				return false;

			return base.SerializeChildren();
		}

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = serializer.ReadPadding();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WritePaddingProp(c_propValue, Value);

			base.SerializeWrite(serializer);
		}
		#endregion		
		
		#region ** Children

		/// <summary>
		/// The names must match the lookups in the Left, Top, Right and Bottom accessors.
		/// </summary>
		protected override void InitChildren()
		{
			Children.AddInt(new IntProp() { Name = "Left" });
			Children.AddInt(new IntProp() { Name = "Top" });
			Children.AddInt(new IntProp() { Name = "Right" });
			Children.AddInt(new IntProp() { Name = "Bottom" });
		}
		#endregion

		#region ** Value

		protected override object GetValue()
		{
			int left;
			if (!Left.TryGetValue(out left))
				throw new ThemePropValueNotSpecifiedException(this);

			int top;
			if (!Top.TryGetValue(out top))
				throw new ThemePropValueNotSpecifiedException(this);

			int right;
			if (!Right.TryGetValue(out right))
				throw new ThemePropValueNotSpecifiedException(this);

			int bottom;
			if (!Bottom.TryGetValue(out bottom))
				throw new ThemePropValueNotSpecifiedException(this);
			// For example, children 1, 2, 3 and 4 give a Padding with left 1, top 2, right 3 and
			// bottom 4, following the Padding constructor's order.
			return new Padding(left, top, right, bottom);
		}

		protected override void SetValue(object value)
		{
			// A boxed Padding is never null, so null is rejected here; a value that is not a
			// Padding fails the cast below.
			if (value == null)
				throw new ArgumentException();

			Padding padding = (Padding)value;
			Left.Value		= padding.Left;
			Top.Value		= padding.Top;
			Right.Value		= padding.Right;
			Bottom.Value	= padding.Bottom;
		}
		#endregion

		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.Thickness; } }

		#endregion

		#region ** Properties

		public new Padding Value			{ get { return (Padding)base.Value; } set { base.Value = value; } }

		public IntProp Left					{ get { return (IntProp)Children["Left"]; } }

		public IntProp Top					{ get { return (IntProp)Children["Top"]; } }

		public IntProp Right				{ get { return (IntProp)Children["Right"]; } }

		public IntProp Bottom				{ get { return (IntProp)Children["Bottom"]; } }

		#endregion
	}
}
