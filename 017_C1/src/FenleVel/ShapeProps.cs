using System;
using System.ComponentModel;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
	/// <summary>
	/// Base class for geometry descriptions of shapes in a render document.
	/// </summary>
	[C1ClassSerialization(true)]
	public abstract class ShapeProps
	{
		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeProps"/> class.
		/// </summary>
		public ShapeProps()
		{
		}

		#endregion //** ctor

		/// <summary>
		/// Checks that the coordinate is of one of the allowed length types.
		/// </summary>
		/// <param name="coord">The coordinate to check.</param>
		/// <param name="possibleTypes">The allowed length types.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void CheckCoord(LengthBase coord, Type[] possibleTypes)
		{
			// The check passes when the coordinate is an instance of any listed type, so
			// subclasses of a listed type are accepted too.
			foreach (Type possibleType in possibleTypes)
			{
				if (possibleType.IsInstanceOfType(coord))
					return;
			}
			// Reaching here means no listed type matched; a null coordinate also ends here, since
			// IsInstanceOfType returns false for null.
			throw new Exception(Strings.RenderShapeBase.Errors.InvalidTypeOfCoord);
		}

		/// <exclude/>
		public virtual void AssignFrom(ShapeProps source)
		{
		}
	}
}
