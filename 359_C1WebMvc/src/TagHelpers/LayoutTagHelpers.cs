namespace C1.Web.Mvc.TagHelpers
{
    // The bases of the dashboard's layout, group and tile tags and of the group description tags, written from the tags
    // that derive from them.

    /// <summary>
    /// A layout tag: a service whose object goes to its dashboard's Layout.
    /// </summary>
    public abstract class LayoutBaseTagHelper<TControl> : ServiceTagHelper<TControl> where TControl : LayoutBase
    {
        protected override string CustomDefaultPropertyName => "Layout";
    }

    /// <summary>
    /// A grid layout tag (automatic or manual).
    /// </summary>
    public abstract class GridLayoutTagHelper<TControl> : LayoutBaseTagHelper<TControl> where TControl : GridLayout
    {
    }

    /// <summary>
    /// A group tag: its group joins its parent layout's (or group's) collection.
    /// </summary>
    public abstract class GroupTagHelper<TControl> : SettingTagHelper<TControl> where TControl : Group
    {
    }

    /// <summary>
    /// A tile tag of a grid layout.
    /// </summary>
    public abstract class GridTileTagHelper<TControl> : TileTagHelper<TControl> where TControl : GridTile
    {
    }

    /// <summary>
    /// A group description tag: its description joins its parent source's collection.
    /// </summary>
    public abstract class GroupDescriptionTagHelper<TControl> : SettingTagHelper<TControl> where TControl : GroupDescription
    {
    }
}
