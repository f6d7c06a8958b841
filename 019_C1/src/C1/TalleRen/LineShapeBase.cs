namespace C1.TalleRen
{
	/// <summary>A ShapeBase with a line</summary>
	public abstract class LineShapeBase : ShapeBase
	{
		#region ** ctor
		/// <summary>Creates a new instance of LineShapeBase</summary>
		internal LineShapeBase(Field field) : base(field) { }

		/// <summary>Creates a new instance of LineShapeBase</summary>
		public LineShapeBase() : base() { }
		#endregion
	}
}
