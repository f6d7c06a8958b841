namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines fluent interface for <see cref="BulletGraph" />.
    /// </summary>
	public class BulletGraphBuilder : LinearGaugeBaseBuilder<BulletGraph, BulletGraphBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BulletGraphBuilder" /> class.
		/// </summary>
		/// <param name="component">The component.</param>
		public BulletGraphBuilder(BulletGraph component) : base(component) { }

        /// <summary>
        /// Sets the <see cref="BulletGraph.Bad" />.
        /// </summary>
        /// <param name="value"><see cref="BulletGraph.Bad" />.</param>
		public BulletGraphBuilder Bad(double value)
		{
			// Bad, Good and Target are stored independently, and no ordering between them is
			// enforced here.
			Object.Bad = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="BulletGraph.Good" />.
        /// </summary>
        /// <param name="value"><see cref="BulletGraph.Good" />.</param>
        public BulletGraphBuilder Good(double value)
		{
			Object.Good = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="BulletGraph.Target" />.
        /// </summary>
        /// <param name="value"><see cref="BulletGraph.Target" />.</param>
        public BulletGraphBuilder Target(double value)
		{
			// The target value is not clamped to the gauge range.
			Object.Target = value;
			return this;
		}
	}
}
