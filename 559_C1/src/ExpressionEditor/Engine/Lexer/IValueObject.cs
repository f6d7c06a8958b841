/*
 * Lets an object hand back its value through one parameterless call.
 */
namespace C1.ExpressionEditor.Engine.Lexer
{
	internal interface IValueObject
	{
		object GetValue();
	}
}
