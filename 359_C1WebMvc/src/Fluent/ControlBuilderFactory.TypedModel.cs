using System;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using System.Text;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// The factory that is used to produce components for the view.
    /// </summary>
    /// <typeparam name="TModel">
    /// The type of the <see cref="ViewDataDictionary{TModel}.Model"/>.
    /// </typeparam>
    public class ControlBuilderFactory<TModel> : ControlBuilderFactory
    {
        private readonly IHtmlHelper<TModel> _htmlHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBuilderFactory{TModel}"/> class.
        /// </summary>
        /// <param name="helper">
        /// The HTML helper.
        /// </param>
        public ControlBuilderFactory(IHtmlHelper<TModel> helper)
            : base(helper)
        {
            // Kept with its type argument so ViewData is a ViewDataDictionary<TModel> and lambdas
            // over TModel resolve against it.
            _htmlHelper = helper;
        }

        /// <summary>
        /// The expression text is passed through the template's field prefix. Inside an editor
        /// template with prefix "Order", m =&gt; m.City yields "Order.City". The same full name is
        /// the key for the validation attributes, so client rules line up with the posted field.
        /// </summary>
        private string GetName(LambdaExpression expression)
        {
            return _htmlHelper.ViewData.TemplateInfo.GetFullHtmlFieldName(GetExpressionText(expression));
        }

        /// <summary>
        /// Builds a ModelExplorer for a lambda whose body is an array index, a single-argument
        /// indexer, a member access or the bare parameter. Any other body throws
        /// InvalidOperationException.
        /// </summary>
        private ModelExplorer FromLambdaExpression<T1, TResult>(Expression<Func<T1, TResult>> expression,
            ViewDataDictionary<T1> viewData, IModelMetadataProvider metadataProvider)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }
            if (viewData == null)
            {
                throw new ArgumentNullException(nameof(viewData));
            }

            Type declaringType = null;
            string propertyName = null;
            var legalExpression = false;

            switch (expression.Body.NodeType)
            {
                case ExpressionType.ArrayIndex:
                    legalExpression = true;
                    break;
                case ExpressionType.Call:
                    // A call body is legal only as a one-argument indexer.
                    legalExpression = IsSingleArgumentIndexer(expression.Body);
                    
                    break;
                case ExpressionType.MemberAccess:
                    var memberExpression = (MemberExpression)expression.Body;
                    propertyName = (memberExpression.Member is PropertyInfo) ? memberExpression.Member.Name : null;
                    // A property named Model of type T1, read from a constant, is treated as the
                    // view model itself rather than as a property of it.
                    if (string.Equals(propertyName, nameof(viewData.Model), StringComparison.Ordinal) &&
                        memberExpression.Type == typeof(T1) &&
                        memberExpression.Expression.NodeType == ExpressionType.Constant)
                    {
                        return FromModel(viewData, metadataProvider);
                    }
                    
                    // For a field access propertyName is null, and for a static member
                    // declaringType is null. Both cases fall back to metadata for the result type
                    // below.
                    declaringType = memberExpression.Expression == null? null: memberExpression.Expression.Type;
                    legalExpression = true;
                    break;
                case ExpressionType.Parameter:
                    return FromModel(viewData, metadataProvider);
            }

            if (!legalExpression)
            {
                throw new InvalidOperationException("TemplateHelpers_TemplateLimitations");
            }
            // A NullReferenceException while reading yields null, so a null link in a chain such
            // as m.Address.City gives a null value instead of an exception.
            var modelAccessor = (Func<object, object>)((container) =>
            {
                try
                {
                    return CachedExpressionCompiler.Process(expression)(
                        (T1)container);
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            });
            ModelMetadata metadata = null;
            // Looking the property up on its declaring type keeps property-level metadata, such as
            // validation attributes on that property, which metadata for TResult alone would not
            // carry.
            if (declaringType != null && propertyName != null)
            {
                metadata = metadataProvider.GetMetadataForType(declaringType).Properties[propertyName];
            }

            // When no property metadata was found, metadata for the result type is used.
            if (metadata == null)
            {
                metadata = metadataProvider.GetMetadataForType(typeof(TResult));
            }
            return viewData.ModelExplorer.GetExplorerForExpression(metadata, modelAccessor);
        }

        private static ModelExplorer FromModel(ViewDataDictionary viewData, IModelMetadataProvider metadataProvider)
        {
            if (viewData == null)
            {
                throw new ArgumentNullException(nameof(viewData));
            }

            // When the view's model type is plain object, the value is converted to a string with
            // the current culture and explored as a string. Otherwise the view's own explorer is
            // returned.
            if (viewData.ModelMetadata.ModelType == typeof(object))
            {
                var modelExplorer = viewData.Model == null?null:Convert.ToString(viewData.Model, CultureInfo.CurrentCulture);

                return metadataProvider.GetModelExplorerForType(typeof(string), modelExplorer);
            }

            return viewData.ModelExplorer;
        }

        /// <summary>
        /// Builds the HTML field name from the lambda in two passes. The first walks leftwards from
        /// the body to count the segments to write and size the buffer. The second writes them by
        /// prepending. For m =&gt; m.Address.City the first pass counts 2 segments and sizes 5 + 1
        /// + 7 + 1 - 1 = 12, the length of "Address.City".
        /// </summary>
        private string GetExpressionText(LambdaExpression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            var usedModelExpression = false;
            var stringLength = 0;
            var testExpression = expression.Body;
            var parameterCount = 0;
            var maxParameterRecursion = 0;

            // The walk stops at the lambda parameter, a constant, a non-indexer call or any other
            // node kind. Only indexers and member accesses add to the count, so the second pass
            // never reaches the node that stopped the walk.
            do
            {
                switch (testExpression.NodeType)
                {
                    case ExpressionType.ArrayIndex:
                        usedModelExpression = false;
                        stringLength += "[99]".Length; // assume max 2-character index
                        testExpression = ((BinaryExpression)testExpression).Left;
                        ++parameterCount;
                        maxParameterRecursion = 0;
                        break;
                    case ExpressionType.Call:
                        usedModelExpression = false;
                        var methodCallExpression = (MethodCallExpression)testExpression;
                        if (IsSingleArgumentIndexer(methodCallExpression))
                        {
                            stringLength += "[99]".Length; // assume max 2-character index
                            testExpression = methodCallExpression.Object;
                            ++parameterCount;
                            maxParameterRecursion = 0;
                        }
                        else
                        {
                            testExpression = null;
                        }
                        break;
                    case ExpressionType.MemberAccess:
                        var memberExpression = (MemberExpression)testExpression;

                        var memberName = memberExpression.Member.Name;
                        // A member whose name contains "__" ends the walk; neither it nor anything
                        // to its left becomes part of the name.
                        if(memberName.Contains("__"))
                        {
                            testExpression = null;
                        }
                        else
                        {
                            // The flag survives only when the walk ends right after this member
                            // without passing an indexer, a parameter or another counted member.
                            // With m => m.Model.Name the parameter resets it and "Model" stays in
                            // the name; when the chain starts from a constant it is dropped.
                            usedModelExpression = string.Equals("model", memberName, StringComparison.OrdinalIgnoreCase);
                            stringLength += memberName.Length + 1;
                            testExpression = memberExpression.Expression;
                            ++parameterCount;
                            ++maxParameterRecursion;
                        }

                        break;
                    case ExpressionType.Parameter:
                        usedModelExpression = false;
                        testExpression = null;
                        break;
                    default:
                        testExpression = null;
                        break;
                }
            } while (testExpression != null);

            // Lowering the count makes the second pass stop before the "Model" segment, so it is
            // left out of the written name.
            if (usedModelExpression)
            {
                // The ".Model" portion wasn't necessary.
                stringLength -= ".model".Length;
                --parameterCount;
                --maxParameterRecursion;
            }

            if (maxParameterRecursion > 0)
            {
                // Each additional parameter will need a '.'.
                --stringLength;
            }

            // A body with no indexer or member segment, such as m => m, gives an empty name, which
            // GetName then resolves to the template prefix alone.
            if (parameterCount == 0)
            {
                return string.Empty;
            }

            // The length is only a capacity hint. "[99]" assumes two-digit indexes, and a longer
            // index value just makes the builder grow.
            var stringBuilder = new StringBuilder(stringLength);
            testExpression = expression.Body;
            // Bounding the loop by the count keeps it on the nodes counted in the first pass. That
            // is why the switch needs no default, and why Arguments.Single() below always finds
            // exactly one argument.
            while (testExpression != null && parameterCount > 0)
            {
                --parameterCount;

                string memberName;
                switch (testExpression.NodeType)
                {
                    case ExpressionType.Call:
                        var methodCallExpression = (MethodCallExpression)testExpression;
                        InsertIndexerInvocationText(
                            stringBuilder,
                            methodCallExpression.Arguments.Single(),
                            expression);
                        testExpression = methodCallExpression.Object;
                        break;

                    case ExpressionType.ArrayIndex:
                        var indexExpression = (BinaryExpression)testExpression;
                        InsertIndexerInvocationText(
                            stringBuilder,
                            indexExpression.Right,
                            expression);
                        testExpression = indexExpression.Left;
                        break;

                    case ExpressionType.MemberAccess:
                        // Propagate MemberExpressions up until we have a ParameterExpression with a known
                        // name.
                        var memberExpression = (MemberExpression)testExpression;
                        // Each segment goes in front of what is already written. For m =>
                        // m.Items[3].Name the builder holds ".Name", then "[3].Name", then
                        // "Items[3].Name".
                        memberName = memberExpression.Member.Name;
                        stringBuilder.Insert(0, memberName);

                        // Stop prepending '.' when the last part has been written.
                        if (parameterCount > 0)
                        {
                            stringBuilder.Insert(0, '.');
                        }

                        testExpression = memberExpression.Expression;
                        break;
                }
            }

            return stringBuilder.ToString();
        }

        /// <inheritdoc/>
        public bool IsSingleArgumentIndexer(Expression expression)
        {
            // A call counts as an indexer only when it is the getter of the property named by the
            // declaring type's DefaultMemberAttribute. This is how C# indexers such as list[i] are
            // compiled. Other one-argument methods, for example dict.ContainsKey(k), are rejected.
            var methodCallExpression = expression as MethodCallExpression;
            if (methodCallExpression != null && methodCallExpression.Arguments.Count == 1)
            {
                var containingType = methodCallExpression.Method.DeclaringType;
                var defaultMember = containingType.GetTypeInfo().GetCustomAttribute<DefaultMemberAttribute>(inherit: true);
                if (defaultMember != null)
                {
                    foreach (var property in containingType.GetRuntimeProperties())
                    {
                        if (string.Equals(defaultMember.MemberName, property.Name, StringComparison.Ordinal) &&
                            property.GetMethod == methodCallExpression.Method) // Property getter calls match.
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes "[index]" in front of the builder by evaluating the index expression on its own.
        /// The compiled lambda is invoked with null, so the index must not depend on the outer
        /// lambda's parameter. A compile failure is rethrown as InvalidOperationException carrying
        /// that parameter's name.
        /// </summary>
        private void InsertIndexerInvocationText(
            StringBuilder builder,
            Expression indexExpression,
            LambdaExpression parentExpression)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            if (indexExpression == null)
            {
                throw new ArgumentNullException(nameof(indexExpression));
            }

            if (parentExpression == null)
            {
                throw new ArgumentNullException(nameof(parentExpression));
            }

            if (parentExpression.Parameters == null)
            {
                throw new ArgumentException(nameof(parentExpression));
            }

            // Generate and compile a new LambdaExpression with an unused object parameter.
            var testIndexLambdaExpression = Expression.Lambda<Func<object, object>>(
                // Cast to object so both int and string indexers, and pretty much anything else, can appear
                // in the expression.
                Expression.Convert(indexExpression, typeof(object)),
                Expression.Parameter(typeof(object), null));

            Func<object, object> testIndexFunc;
            try
            {
                testIndexFunc = CachedExpressionCompiler.Process(testIndexLambdaExpression);
            }
            catch (InvalidOperationException ioe)
            {
                throw new InvalidOperationException(
                    parentExpression.Parameters.ToArray()[0].Name,
                    ioe);
            }

            // Inserted at position 0 in reverse order so the result reads "[", value, "]". The
            // value is formatted with the invariant culture, so the name does not change with the
            // request culture.
            builder.Insert(0, ']');
            builder.Insert(0, Convert.ToString(testIndexFunc(null), CultureInfo.InvariantCulture));
            builder.Insert(0, '[');
        }

        /// <summary>
        /// Convert the name to an HTML ID.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The HTML ID.
        /// </returns>
        private string NameToId(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            // "Items[3].Name" becomes "Items_3__Name". Null or empty is returned unchanged.
            return name.Replace('.', '_').Replace('[', '_').Replace(']', '_').Replace('-', '_');
        }

        /// <summary>
        /// The explorer supplies both the current value and the metadata that drives the validation
        /// attributes.
        /// </summary>
        private ModelExplorer FromLambdaExpression<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            // The registered IModelExpressionProvider must be a ModelExpressionProvider; the
            // explicit cast throws InvalidCastException for any other implementation.
            var modelExpressionProvider = (ModelExpressionProvider)_htmlHelper.ViewContext.HttpContext.RequestServices.GetService(typeof(IModelExpressionProvider));
            return modelExpressionProvider.CreateModelExpression(_htmlHelper.ViewData, expression).ModelExplorer;
        }

        private InputNumberBuilder GetInputNumberBuilder<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = this.GetName(expression);
            double? d = null;
            // Any IConvertible model is read as a double with the invariant culture, so long and
            // decimal values lose digits a double cannot hold. For example, 9007199254740993L
            // arrives as 9007199254740992. A null model leaves d null.
            if (modelExplorer.Model is IConvertible)
            {
                d = ((IConvertible) modelExplorer.Model).ToDouble(CultureInfo.InvariantCulture);
            }

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            // IsRequired is taken from the declared type alone. The int, short, long, double,
            // decimal and float overloads mark the input required; their nullable counterparts do
            // not.
            return new InputNumberBuilder(new InputNumber(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(d)
                .IsRequired(Nullable.GetUnderlyingType(typeof (TValue)) == null);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, int>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, int?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, short>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, short?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, long>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, long?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, double>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, double?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, decimal>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, decimal?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, float>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input number.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputNumber"/>./>
        /// </returns>
        public InputNumberBuilder InputNumberFor(Expression<Func<TModel, float?>> expression)
        {
            return this.GetInputNumberBuilder(expression);
        }

        /// <summary>
        /// Returns a builder for an input mask.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <typeparam name="TObject">The Type of the expression</typeparam>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputMask"/>./>
        /// </returns>
        public InputMaskBuilder InputMaskFor<TObject>(Expression<Func<TModel, TObject>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = this.GetName(expression);
            // The raw value comes from ToString on the model, so numbers and dates are formatted
            // with the current culture; null stays null.
            var value = modelExplorer.Model != null ? modelExplorer.Model.ToString() : null;

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputMaskBuilder(new InputMask(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .RawValue(value);
        }

        private DateTime? GetDateTimeValue<TValue>(Expression<Func<TModel, TValue>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);

            DateTime? value = null;
            // Only a boxed DateTime gives a value. A DateTime? holding a value is boxed as a
            // DateTime and passes this test; a null one gives null. The explorer is resolved again
            // here for the same expression.
            if (modelExplorer.Model is DateTime)
            {
                value = (DateTime) modelExplorer.Model;
            }

            return value;
        }

        /// <summary>
        /// Returns a builder for an input date.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputDate"/>./>
        /// </returns>
        public InputDateBuilder InputDateFor(Expression<Func<TModel, DateTime>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputDateBuilder(new InputDate(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression));
        }

        /// <summary>
        /// Returns a builder for an input date.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputDate"/>./>
        /// </returns>
        public InputDateBuilder InputDateFor(Expression<Func<TModel, DateTime?>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            // Nullable overloads clear IsRequired; the DateTime overloads leave the builder's own
            // default.
            return new InputDateBuilder(new InputDate(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression))
                .IsRequired(false);
        }

        /// <summary>
        /// Returns a builder for an input date time.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputDateTime"/>./>
        /// </returns>
        public InputDateTimeBuilder InputDateTimeFor(Expression<Func<TModel, DateTime>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputDateTimeBuilder(new InputDateTime(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression));
        }

        /// <summary>
        /// Returns a builder for an input date time.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputDateTime"/>./>
        /// </returns>
        public InputDateTimeBuilder InputDateTimeFor(Expression<Func<TModel, DateTime?>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputDateTimeBuilder(new InputDateTime(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression))
                .IsRequired(false);
        }

        /// <summary>
        /// Returns a builder for an input time.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputTime"/>./>
        /// </returns>
        public InputTimeBuilder<object> InputTimeFor(Expression<Func<TModel, DateTime>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputTimeBuilder<object>(new InputTime<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression));
        }

        /// <summary>
        /// Returns a builder for an input time.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputTime"/>./>
        /// </returns>
        public InputTimeBuilder<object> InputTimeFor(Expression<Func<TModel, DateTime?>> expression)
        {
            var name = GetName(expression);
            var modelExplorer = this.FromLambdaExpression(expression);

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputTimeBuilder<object>(new InputTime<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(this.GetDateTimeValue(expression))
                .IsRequired(false);
        }

        /// <summary>
        /// Returns a builder for an input color.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.InputColor"/>./>
        /// </returns>
        public InputColorBuilder InputColorFor(Expression<Func<TModel, string>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = GetName(expression);
            var value = modelExplorer.Model == null
                ? null
                : modelExplorer.Model.ToString();

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new InputColorBuilder(new InputColor(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(value);
        }

        /// <summary>
        /// Returns a builder for a selectable list box.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <typeparam name="TObject">The Type of the expression</typeparam>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.ComboBox"/>./>
        /// </returns>
        public ComboBoxBuilder<object> ComboBoxFor<TObject>(Expression<Func<TModel, TObject>> expression)
        {
            var modelExplorer = FromLambdaExpression(expression);
            var name = GetName(expression);
            // The model object itself is passed as the value, not a string, so the combo box
            // receives it with its original type.
            var value = modelExplorer.Model != null
                ? modelExplorer.Model as object
                : null;

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new ComboBoxBuilder<object>(new ComboBox<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(NameToId(name))
                .Name(name)
                .Value(value);
        }

        /// <summary>
        /// Returns a builder for an auto-complete input.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.AutoComplete"/>./>
        /// </returns>
        public AutoCompleteBuilder<object> AutoCompleteFor(Expression<Func<TModel, string>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = this.GetName(expression);
            var value = modelExplorer.Model != null
                ? modelExplorer.Model.ToString()
                : null;

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new AutoCompleteBuilder<object>(new AutoComplete<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .Value(value);
        }

        /// <summary>
        /// Returns a builder for a selectable (multiple selections allowed) lis box.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <typeparam name="TObject">The Type of the expression</typeparam>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.MultiSelect"/>./>
        /// </returns>
        public MultiSelectBuilder<object> MultiSelectFor<TObject>(
            Expression<Func<TModel, IEnumerable<TObject>>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = this.GetName(expression);
            // Any enumerable model is copied into a List<object> at build time, boxing value-type
            // elements. A null collection gives an empty list rather than null.
            var collection = modelExplorer.Model as System.Collections.IEnumerable;
            var objects = new List<object>();

            if (collection != null)
            {
                foreach (var el in collection)
                {
                    objects.Add(el);
                }
            }

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new MultiSelectBuilder<object>(new MultiSelect<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .CheckedValues(objects);
        }

        /// <summary>
        /// Returns a builder for an multi auto-complete list box.
        /// </summary>
        /// <param name="expression">
        /// The expression that identifies the component to use.
        /// </param>
        /// <typeparam name="TObject">The Type of the expression</typeparam>
        /// <returns>
        /// The builder for <see cref="C1.Web.Mvc.MultiAutoComplete"/>./>
        /// </returns>
        public MultiAutoCompleteBuilder<object> MultiAutoCompleteFor<TObject>(
            Expression<Func<TModel, IEnumerable<TObject>>> expression)
        {
            var modelExplorer = this.FromLambdaExpression(expression);
            var name = this.GetName(expression);
            // Copied the same way as for MultiSelectFor: a null collection gives an empty list.
            var collection = modelExplorer.Model as System.Collections.IEnumerable;
            var objects = new List<object>();

            if (collection != null)
            {
                foreach (var el in collection)
                {
                    objects.Add(el);
                }
            }

            var validationAttributes = UnobtrusiveValidationHelper.GetUnobtrusiveValidationAttributes(this._htmlHelper,
                name, modelExplorer);

            return new MultiAutoCompleteBuilder<object>(new MultiAutoComplete<object>(this._htmlHelper, null){ValidationAttributes = validationAttributes})
                .Id(this.NameToId(name))
                .Name(name)
                .SelectedValues(objects);
        }
    }
}
