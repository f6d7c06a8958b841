/// <summary>
/// Exposes a settable float Factor for opacity control.
/// </summary>
internal interface IOpacityControl
{
    float Factor { get; set; }
}
