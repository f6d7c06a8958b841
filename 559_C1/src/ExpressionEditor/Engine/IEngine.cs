using System.Collections.Generic;
using System.Globalization;

namespace C1.ExpressionEditor.Engine
{
   ///<summary>
   /// Interface defines based members and properties for C1Expression engine 
   ///</summary>
  public interface IEngine
  {
		/// <summary>
		/// Gets/sets the DataSource object that the Engine uses for expression evaluation.
		/// </summary>
    object DataSource { get; set; }
    ///<summary>
    /// Evaluates current DataSource according with expression and returns the result
    ///</summary>
    ///<returns> A string expression of the DataSource</returns>
    object Evaluate();
    ///<summary>
    /// Evaluates current DataSource according with expression and returns the result that container Error detector
    /// which allow handle case when errors happens
    ///</summary>
    ///<returns>
    /// An object that contains logical result of the evaluating expression
    ///</returns>
    bool TryEvaluate(out object result);

    ///<summary>
    /// Get/set expression for DataSource
    ///</summary>
    string Expression { get; set; }
    ///<summary>
    /// Get/set current data context, field source, also set to DataSource property
    ///</summary>
    object ItemContext { get; set; }
		/// <summary>
		/// Gets a value indicating whether the evaluated expression is valid.
		/// </summary>
		///<returns> A boolean result whether expression is valid. </returns>
		bool IsValid { get; }
		/// <summary>
		/// Gets a list of ErrorInfo object which identify errors that were detected when evaluated the Expression string to.
		/// </summary>
		/// <returns>
		///A list of ErrorInfo class which contains information about errors.
		///</returns>
		List<ErrorInfo> GetErrors();
		/// <summary>
		/// Sets/gets a CultureInfo object that specifies culture-specific formatting for expression.
		/// </summary>
		CultureInfo CultureInfo
		{
			// Culture used for culture-specific formatting when the expression is evaluated.
			get; set;
		}
    /// <summary>
    ///  Lets you specify an alias for a text string that can be used in expressions.
    /// </summary>
    /// <param name="field">Field name</param>
    /// <param name="alias">Alias</param>
    void AddAlias(string field, string alias);
  }
  
}
