/// <summary>
/// Exception type with only a parameterless constructor and no extra data.
/// </summary>
internal class EditorException : System.Exception
{
  // Methods
  public EditorException()
  {
  }
}
