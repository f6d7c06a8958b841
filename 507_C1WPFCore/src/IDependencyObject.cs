namespace C1.WPF.Core
{
    /// <summary>
    /// Marks a class whose dependency properties the code generator wrote (see C1.CodeGeneration). No part
    /// declares it; it is written from the classes that implement it, which call no member of it.
    /// </summary>
    public interface IDependencyObject
    {
    }
}
