/// <summary>
/// Delegate types for page-change events and parameterless path-segment callbacks.
/// </summary>
internal delegate void PageChangeHandler(object sender, TabPageIndexEventArgs e);

internal delegate void PathSegmentAction();
