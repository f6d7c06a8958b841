using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
	/// <summary>
	/// Converts a <see cref="BackgroundColorBlend"/> to an <see cref="InstanceDescriptor"/> for designer serialization
	/// </summary>
	internal class BackgroundColorBlendConverter : TypeConverter
	{
		public BackgroundColorBlendConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (destinationType == typeof(InstanceDescriptor) && value is BackgroundColorBlend)
			{
				BackgroundColorBlend blend = (BackgroundColorBlend)value;
				Type[] argumentTypes = new Type[] { typeof(Color), typeof(float) };
				// The lookup asks for the (Color, float) signature so the designer writes a call
				// to the two-argument constructor. The arguments array below must list Color then
				// Position to match it.
				ConstructorInfo ctor = typeof(BackgroundColorBlend).GetConstructor(argumentTypes);
				object[] arguments = new object[] { blend.Color, blend.Position };
				// If that constructor is renamed or its signature changes, GetConstructor returns
				// null and the call falls to the base converter instead of throwing.
				if (ctor != null)
				{
					return new InstanceDescriptor(ctor, arguments);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// This class facilitates the definition of background color positions within a LineGradiant rectangle, which here is represented by a background color
	/// at a specific position
	/// </summary>
	[TypeConverter(typeof(BackgroundColorBlendConverter))]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	internal class BackgroundColorBlend
    {
		#region Fields

		private Color _color;
		private float _position;

		#endregion

		#region Ctor

		/// <summary>
		/// Leaves Color as Color.Empty and Position at 0, which matches the DefaultValue on
		/// Position.
		/// </summary>
		public BackgroundColorBlend()
		{
		}

		public BackgroundColorBlend(Color color, float position)
		{
			_color = color;
			_position = position;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Background color of a gradiant
		/// </summary>
		[Browsable(true)]
		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}

		/// <summary>
		/// A percentage (float value) where the color should begin
		/// </summary>
		[Browsable(true)]
		[Description("")]
		[DefaultValue(0.0f)]
		public float Position
		{
			// No range is enforced here. GetColorBlend copies the value as it is.
			get { return _position; }
			set { _position = value; }
		}
		#endregion
	}
}
