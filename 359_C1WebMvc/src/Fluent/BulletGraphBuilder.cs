namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="BulletGraph"/> properties.
	/// </summary>
	public class BulletGraphBuilder : LinearGaugeBaseBuilder<BulletGraph, BulletGraphBuilder>
	{
		/// <summary>
		/// Create a <see cref="BulletGraphBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="BulletGraph" /> object that current object manages.</param>
		/// <returns>A <see cref="BulletGraphBuilder" /> object.</returns>
		public BulletGraphBuilder(BulletGraph component) : base(component)
        {
        }

		/// <summary>
		/// Sets the <see cref="BulletGraph.Bad" /> property.
		/// </summary>
		/// <param name="value">A number that indicates the value where the bad data ends.</param>
		/// <returns>The current object.</returns>
		public BulletGraphBuilder Bad(double value)
		{
			// Bad, Good and Target are stored on their own. Nothing here checks their order
			// relative to each other or to the gauge range.
			Object.Bad = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="BulletGraph.Good" /> property.
		/// </summary>
		/// <param name="value">A number that indicates the value where the good data starts.</param>
		/// <returns>The current object.</returns>
		public BulletGraphBuilder Good(double value)
		{
			Object.Good = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="BulletGraph.Target" /> property.
		/// </summary>
		/// <param name="value">A number that indicates the value where the goal is.</param>
		/// <returns>The current object.</returns>
		public BulletGraphBuilder Target(double value)
		{
			Object.Target = value; return this;
		}
    }
}
