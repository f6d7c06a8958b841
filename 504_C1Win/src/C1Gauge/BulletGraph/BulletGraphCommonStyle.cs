/*
 * Exposes one integer graph offset as a styled property of a bullet graph theme, stored by the
 * base style under the name registered in the constructor. Serialization and reset compare against
 * the same style in the provider's default theme. They fall back to 0 when that theme yields no
 * style of this type.
 */
namespace C1.Win.C1Gauge.BulletGraph
{
	public class BulletGraphCommonStyle : BaseStyle
	{
		internal BulletGraphCommonStyle(BulletGraphThemeProvider provider)
			: base(provider, "BulletGraphCommonStyle", new StyledPropertyInfo[]{
				new StyledPropertyInfo("GraphOffset", typeof(int)) })
		{
            GraphOffset = 0;
			Root = "C1Gauge\\BulletGraph\\Common";
		}

		[Localization.C1Description("BulletGraphCommonStyle.GraphOffset", "Gets or sets the graph offset.")]
		public int GraphOffset
		{
			get
			{
				return (int)GetProperty("GraphOffset");
			}
			set
			{
				SetProperty("GraphOffset", value);
			}
		}

        protected bool ShouldSerializeGraphOffset()
        {
            return GraphOffset != (DefaultCommonStyles?.GraphOffset ?? 0);
        }
        protected void ResetGraphOffset()
        {
            GraphOffset = DefaultCommonStyles?.GraphOffset ?? 0;
        }

        protected override BaseStyle DefaultStyle
        {
            get
            {
                // The cast throws if the provider's default theme is not a BulletGraphTheme; a
                // Common that is not a BulletGraphCommonStyle instead makes the checks above use
                // 0.
                return ((BulletGraphTheme)ThemeProvider.DefaultTheme).Common;
            }
        }

        public override BaseStyle Clone()
        {
            BulletGraphCommonStyle copy = new BulletGraphCommonStyle((BulletGraphThemeProvider)ThemeProvider);
            copy.Copy(this);
            return copy;
        }

        private BulletGraphCommonStyle DefaultCommonStyles
        {
            get
            {
                return DefaultStyle as BulletGraphCommonStyle;
            }
        }
    }
}
