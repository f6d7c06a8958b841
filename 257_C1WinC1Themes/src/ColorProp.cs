/*
 * Color theme property with three editing attributes: whether a transparent color is allowed,
 * whether an empty color is allowed, and a caption for the empty color. Reading sends each known
 * property name to its field and passes unknown names to the base. Writing emits the value only
 * when IsValueConst holds, and each attribute only when it differs from its default, so the output
 * stays small. AssignAttrsFrom copies the attributes from another ColorProp after the base copy.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Themes;
using System.ComponentModel.Design;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ColorProp : ThemeProp<Color>
	{
		#region ** fields

		private const bool  c_defaultAllowTransparent = true;
		private bool        _allowTransparent       = c_defaultAllowTransparent;
		
		private const bool  c_defaultAllowEmpty		= false;
		private bool        _allowEmpty				= c_defaultAllowEmpty;

		private string _emptyColorCaption;

		private const string c_propAllowTransparent		= "AllowTransparent";
		private const string c_propAllowEmpty			= "AllowEmpty";
		private const string c_propEmptyColorCaption	= "EmptyColorCaption";
		#endregion

		#region ** Serialization

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propAllowTransparent:
					_allowTransparent = serializer.ReadBool();
					break;
				case c_propAllowEmpty:
					_allowEmpty = serializer.ReadBool();
					break;
				case c_propEmptyColorCaption:
					_emptyColorCaption = serializer.ReadString();
					break;
				case c_propValue:
					Value = serializer.ReadColor();
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteColorProp(c_propValue, m_Value);

			// Written only when it is not true. No reset override exists here, so on read an
			// absent name leaves the field at its current value.
			if (_allowTransparent != c_defaultAllowTransparent)
				serializer.WriteBoolProp(c_propAllowTransparent, _allowTransparent);

			if (_allowEmpty != c_defaultAllowEmpty)
				serializer.WriteBoolProp(c_propAllowEmpty, _allowEmpty);

			// A null or empty caption is not written, so on read the field keeps whatever it
			// already held.
			if (!string.IsNullOrEmpty(_emptyColorCaption))
				serializer.WriteStringProp(c_propEmptyColorCaption, _emptyColorCaption);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** Attrs
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);

			// If the source is not a ColorProp, the attributes stay unchanged and only the base
			// copy applies.
			ColorProp s = source as ColorProp;
			if (s != null)
			{
				_allowEmpty			= s._allowEmpty;
				_allowTransparent	= s._allowTransparent;
				_emptyColorCaption	= s._emptyColorCaption;
			}
		}


		#endregion

		#region ** Properties

		public override ValueConverter Converter			{ get { return ValueConverter.Color; } }

		public bool AllowTransparent						{ get { return _allowTransparent; } set { _allowTransparent = value; } }
		
		public bool AllowEmpty								{ get { return _allowEmpty; } set { _allowEmpty = value; } }

		public string EmptyColorCaption						{ get { return _emptyColorCaption; } set { _emptyColorCaption = value; } }

		#endregion
	}
}
