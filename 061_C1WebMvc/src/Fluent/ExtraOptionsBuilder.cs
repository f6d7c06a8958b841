using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="ExtraOptions"/> type.
	/// </summary>
	public class ExtraOptionsBuilder : BaseBuilder<ExtraOptions, ExtraOptionsBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public ExtraOptionsBuilder(ExtraOptions obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="ExtraOptions.BubbleMaxSize"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ExtraOptionsBuilder BubbleMaxSize(int value)
		{
			// The maximum is not compared with BubbleMinSize, so an inverted pair is stored as
			// given.
			Object.BubbleMaxSize = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ExtraOptions.BubbleMinSize"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ExtraOptionsBuilder BubbleMinSize(int value)
		{
			Object.BubbleMinSize = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="ExtraOptions.GroupWidth"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public ExtraOptionsBuilder GroupWidth(string value)
		{
			// GroupWidth is a string, so its format is not checked here.
			Object.GroupWidth = value;
			return this;
		}
		/// <summary>
		/// Configures the <see cref="ExtraOptions.Funnel"></see> property.
		/// </summary>
		/// <param name="build"></param>
		public ExtraOptionsBuilder Funnel(Action<FunnelOptionsBuilder> build)
		{
			// The callback edits the existing Funnel options object in place.
			build(new FunnelOptionsBuilder(Object.Funnel));
			return this;
		}

		/// <summary>
		/// Configures the <see cref="ExtraOptions.Step"></see> property.
		/// </summary>
		/// <param name="build"></param>
		public ExtraOptionsBuilder Step(Action<StepOptionsBuilder> build)
		{
			// Like Funnel, this configures the existing Step object rather than creating one.
			build(new StepOptionsBuilder(Object.Step));
			return this;
		}
	}
}
