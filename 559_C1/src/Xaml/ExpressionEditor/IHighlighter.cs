using System;
using System.Collections.Generic;

namespace C1.Xaml.ExpressionEditor
{
  /// <summary>
  /// Defines a highlighter class that allows to define rules to colorize the parts of the 
  /// text being edited in the <see cref="C1ExpressionEditor"/> control.
  /// </summary>
  public interface IHighlighter
  {
    /// <summary>
    /// Returns a collection of tokens parsed from the <paramref name="scriptText"/> parameter.
    /// </summary>
    /// <param name="scriptText">Script text to parse.</param>
    /// <returns>Tokens collection.</returns>
    IEnumerable<Token> Tokenize(string scriptText);

    /// <summary>
    /// Defines the rules to colorize the parts of the text being edited in the 
    /// <see cref="C1ExpressionEditor"/> control.
    /// </summary>
    /// <param name="rules">Rules to define.</param>
    void InitRules(List<BaseRule> rules);

    /// <summary>
    /// Updates field names in syntax rules.
    /// Calculated from data source.
    /// </summary>
    /// <param name="fiels">List of field names.</param>
    void UpdateFields(List<String> fiels);

    /// <summary>
    /// Updates functions names in syntax rules.
    /// Calculated from lexer.
    /// </summary>
    /// <param name="functions">List of functions names.</param>
    void UpdateFunctionss(List<String> functions);
  }
}
