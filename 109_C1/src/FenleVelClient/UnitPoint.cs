using System;
using System.Drawing;
using System.Security.Permissions;
using System.ComponentModel;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Represents a point in horizontal and vertical coordinates. Point may be created from a pair <see cref="Unit"/> objects.
	/// </summary>
	[TypeConverter( typeof( UnitPoint.TypeConverter ) )]
	internal struct UnitPoint : NativeSerialization.IC1NativeSerializable
	{
		private Unit _x;
		private Unit _y;

		void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			writer.WriteLength(_x.AsUnit);
			writer.WriteLength(_y.AsUnit);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			_x = new Unit(reader.ReadLength());
			_y = new Unit(reader.ReadLength());
			reader.ReadEnd();
		}
		private static UnitPoint _empty = new UnitPoint( Unit.Empty, Unit.Empty );

		/// <summary>
		/// Initializes a ne instance of the <see cref="UnitPoint"/> structure using the specified coordinates.
		/// </summary>
		/// <param name="x">The horizontal position of the point.</param>
		/// <param name="y">The vertical position of the point.</param>
		public UnitPoint( Unit x, Unit y )
		{
			this._x = x;
			this._y = y;
		}

		/// <summary>
		/// Returns a human-readable text representation of the <see cref="UnitPoint"/> object.
		/// The string contains values of all its properties delimited with comma sign: {X=value, Y=value}.
		/// </summary>
		/// <returns>Human-readable text representation of the <see cref="UnitPoint"/> object.</returns>
		public override string ToString()
		{
			// Doubled braces print literal braces, so the text reads {X=..., Y=...}. This form is
			// for display only; the type converter writes the plain comma form that Parse reads.
			return string.Format( "{{X={0}, Y={1}}}", X.ToString(), Y.ToString() );
		}

		/// <summary>
		/// Parses a string and if it is valid set of its properties, creates a new instance of the <see cref="UnitPoint"/> class.
		/// </summary>
		/// <param name="str">String that represents an instance of the <see cref="UnitPoint"/> class.</param>
		/// <param name="value">Created instance.</param>
		/// <param name="throwOnError"><c>true</c> to throw exception if conversion is not possible or <c>false</c> to not throw exceptions.</param>
		/// <returns><c>true</c> if conversion was made successfully, <c>false</c> if <c>str</c> is not a valid string and <c>throwOnError</c> is <c>false</c></returns>
		public static bool Parse( string str, out UnitPoint value, bool throwOnError )
		{
			// Assigning first lets every failure path leave the out value set to Empty.
			value = Empty;
			// The text must split into exactly two parts at the comma, so "1in,2in" is accepted
			// and "1in" or "1in,2in,3in" is rejected.
			string[] strs = str.Split( ',' );
			if ( strs.Length != 2 )
			{
				if ( throwOnError )
					throw new Exception( string.Format( "String [{0}] does not represent an instance of type [{1}].", str, typeof( UnitPoint ).Name ) );
				else
					return false;
			}
			// Parsing with false returns null instead of throwing, so both bad halves fall through
			// to the single error handling below.
			LengthBase x = LengthBase.Parse( strs[0], false );
			if ( x != null )
			{
				LengthBase y = LengthBase.Parse( strs[1], false );
				if ( y != null )
				{
					// The local copy can be changed in place because value is a struct held in a
					// local variable.
					value.X = Unit.FromLengthBase(x);
					value.Y = Unit.FromLengthBase(y);
					return true;
				}
			}
			if ( throwOnError )
				throw new Exception( string.Format( "String [{0}] does not represent an instance of type [{1}].", str, typeof( UnitPoint ).Name ) );
			else
				return false;
		}

		/// <summary>
		/// Gets or sets the <see cref="Unit"/> that represents horizontal coordinate of the point.
		/// </summary>
		public Unit X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}
		/// <summary>
		/// Gets or sets the <see cref="Unit"/> that represents vertical coordinate of the point.
		/// </summary>
		public Unit Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		/// <summary>
		/// Gets an empty <see cref="UnitPoint"/>, which is initialized by <c>new UnitPoint( Unit.Empty, Unit.Empty )</c>.
		/// </summary>
		public static UnitPoint Empty
		{
			get
			{
				return _empty;
			}
		}

		#region Type converter

		/// <summary>
		/// Writes "X,Y" without braces so that FromString can give the text back to Parse
		/// unchanged.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			/// <override/>
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				UnitPoint value;
				// Passing true means bad text throws here instead of yielding Empty.
				UnitPoint.Parse( str, out value, true );
				return value;
			}
			/// <override/>
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				UnitPoint pt = (UnitPoint)o;
				return string.Format( "{0},{1}", pt.X.ToString(), pt.Y.ToString() );
			}
		}

		#endregion
	}
}
