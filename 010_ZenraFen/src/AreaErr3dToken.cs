/*
 * Marks a 3D area reference as the error kind, with "?" as its debug string.
 */
using System;
using C1.ZenraFen;
using C1.ZenraFen.Tokens;

internal class AreaErr3dToken : Area3dToken
{
	public AreaErr3dToken(C1XLBook book) : base(book) {}
	public AreaErr3dToken(C1XLBook book, String id) : base(book, id) {}

	public override TokenType Kind
	{
		get { return TokenType.AreaErr3d; }
	}
	public override string ToString()
	{
		return "?";
	}
}
