/*
 * Base for expression generators over ADO.NET data: it starts from the default compiler settings
 * with an empty expression, and each generation context it creates references System.Data.dll and
 * imports System.Data.
 */
using C1.C1DataExtender;

internal abstract class DataExpressionCodeGenerator : ExpressionCodeGenerator {
  public DataExpressionCodeGenerator() : base(CompilerSettings.GetDefault()) {
    this.SetExpression("");
  }
 
  protected internal override ExpressionCodeGenerator.EvaluatorState CreateGenerationContext() {
    ExpressionCodeGenerator.EvaluatorState result = base.CreateGenerationContext();
    result.GetCompilerParameters().ReferencedAssemblies.Add("System.Data.dll");
    result.GetCodeNamespace().Imports.Add(new System.CodeDom.CodeNamespaceImport("System.Data"));
    return result;
  }
}
