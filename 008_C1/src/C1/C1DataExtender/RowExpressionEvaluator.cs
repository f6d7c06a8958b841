/*
 * Evaluates a compiled expression against one row, using a locale and a case-insensitivity flag.
 * The parameterless constructor uses the shared VDL function set. EvaluateObject sets the row,
 * locale and flag on the instance from GetInstance. It then pushes a LocaleContext on the shared
 * context stack for the duration of Evaluate. EvaluateBool builds on it and maps missing values to
 * false.
 */
using System;
using System.Globalization;
namespace C1.C1DataExtender
{
    internal class RowExpressionEvaluator : ExpressionCodeGenerator
    {
        public const string RowName = "Row";
        public const string LocaleName = "Locale";
        public const string IgnoreCaseName = "IgnoreCase";

        public RowExpressionEvaluator()
            : this((CompilerSettings)VdlLikeFunctions.Instance())
        {
            return;
        }

        public RowExpressionEvaluator(CompilerSettings settings)
            : base(settings)
        {
            this.SetLanguage("cs");
            return;
        }

        public bool EvaluateBool(IRowAccessor row, CultureInfo locale, bool ignoreCase)
        {
            object value = this.EvaluateObject(row, locale, ignoreCase);
            if (value == null || value is DBNull)
            {
                // Null and DBNull both count as false, so a condition on a missing value never
                // matches.
                return false;
            }
            else
            {
                // Any other non-boolean result throws InvalidCastException here.
                return (bool)value;
            }
        }

        public object EvaluateObject(IRowAccessor row, CultureInfo locale, bool ignoreCase)
        {
            VDLExpressionImplBase expression = (VDLExpressionImplBase)this.GetInstance();
            expression.Row = row;
            expression.Locale = locale;
            expression.IgnoreCase = ignoreCase;
            // The pop in finally keeps the context stack balanced even when Evaluate throws.
            // Without it, later evaluations would see a stale locale.
            ExpressionCodeGenerator.GetContextStack().Push(new LocaleContext(locale, ignoreCase));
            try
            {
                return this.Evaluate();
            }
            finally
            {
                ExpressionCodeGenerator.GetContextStack().Pop();
            }
        }

        /// <summary>
        /// Must stay compatible with the cast to VDLExpressionImplBase in EvaluateObject.
        /// </summary>
        protected override Type GetImplementationType()
        {
            return typeof(VDLExpressionImplBase);
        }

        protected internal override ExpressionCodeGenerator.EvaluatorState CreateGenerationContext()
        {
            ExpressionCodeGenerator.EvaluatorState state = base.CreateGenerationContext();
            return state;
        }
    }
}
