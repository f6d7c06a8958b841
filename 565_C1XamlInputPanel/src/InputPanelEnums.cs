// Written from their callers and the type information the first commit generated for this assembly
// (C1_UWP_InputPanel_XamlTypeInfo): the enums the input panel names but holds nowhere.
namespace C1.Xaml
{
    /// <summary>Which buttons the panel's pager shows.</summary>
    public enum PagerDisplayMode
    {
        FirstLastNumeric,
        FirstLastPreviousNext,
        FirstLastPreviousNextNumeric,
        Numeric,
        PreviousNext,
        PreviousNextNumeric
    }
}

namespace C1.Xaml.InputPanel
{
    /// <summary>Where a validation error comes from: the item's IDataErrorInfo or a validation attribute's result.</summary>
    public enum ErrorType
    {
        DataErrorInfo,
        ValidationResult
    }

    /// <summary>Whether the presenter generates its editors itself or shows a customized template.</summary>
    public enum GenerateState
    {
        Auto,
        Customized
    }
}
