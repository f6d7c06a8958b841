/// <summary>
/// Declares eleven internal enumerations with two to six members each. Their int values follow
/// declaration order from zero, so First is 0 and default or unassigned values hold First.
/// </summary>
internal enum StatusKind
{
    First,
    Second,
    Third,
    Fourth
}

internal enum ToggleKind
{
    First,
    Second
}

/// <summary>
/// ActionKind is the widest set, running from First as 0 to Sixth as 5.
/// </summary>
internal enum ActionKind
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth
}

internal enum PriorityLevel
{
    First,
    Second,
    Third,
    Fourth
}

internal enum SortDirection
{
    First,
    Second
}

internal enum DisplayMode
{
    First,
    Second
}

internal enum ViewState
{
    First,
    Second
}

internal enum EventCategory
{
    First,
    Second,
    Third,
    Fourth,
    Fifth
}

internal enum ErrorKind
{
    First,
    Second,
    Third
}

internal enum RetryPolicy
{
    First,
    Second,
    Third
}

internal enum LogLevel
{
    First,
    Second,
    Third
}
