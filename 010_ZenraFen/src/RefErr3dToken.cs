using C1.ZenraFen;
using C1.ZenraFen.Tokens;

/// <summary>
/// Represents a reference to a deleted cell
/// </summary>
internal class RefErr3dToken : Ref3dToken
{
  public RefErr3dToken(C1XLBook owner)
    : base(owner)
  {
  }

  public RefErr3dToken(C1XLBook owner, string sheet, string reference)
    : base(owner, sheet, reference)
  {
  }

  public override TokenType Kind
  {
    get { return TokenType.RefErr3d; }
  }

  public override string ToString()
  {
    // A reference to a deleted cell has no readable target, so it always displays as "?".
    return "?";
  }
}
