// In no part: a data binding's expressions (C1.FenleVel.DataBinding: Expression, SortExpression, their
// collections, Grouping and Sorting): the text of a script expression a binding filters, groups or sorts its rows
// by, or takes its data from. Written from their callers (019's C1DataBinding and C1PrintDocument's aliases, 155's
// and 017's RdlImporter, 017's ScriptManagerBase, 015's DataSetHandler, 155's Group wrapper).
using System;

namespace C1.FenleVel.DataBinding
{
    /// <summary>The text of a script expression over a binding's data.</summary>
    public class Expression : IOwnedCollectionItem, ICloneable
    {
        private string _text;
        private object _owner;

        public Expression()
        {
        }

        public Expression(string text)
        {
            _text = text;
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public virtual object Clone()
        {
            Expression result = (Expression)MemberwiseClone();
            result._owner = null;
            return result;
        }

        public override string ToString()
        {
            return _text ?? string.Empty;
        }
    }

    /// <summary>An expression rows are sorted by, with the direction.</summary>
    public class SortExpression : IOwnedCollectionItem, ICloneable
    {
        private Expression _expression = new Expression();
        private SortDirectionEnum _direction = SortDirectionEnum.Ascending;
        private object _owner;

        public SortExpression()
        {
        }

        public SortExpression(string text, SortDirectionEnum direction)
        {
            _expression.Text = text;
            _direction = direction;
        }

        /// <summary>The expression sorted by.</summary>
        public Expression Expression
        {
            get { return _expression; }
        }

        /// <summary>The text of the expression sorted by.</summary>
        public string ExpressionText
        {
            get { return _expression.Text; }
            set { _expression.Text = value; }
        }

        public SortDirectionEnum Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        object IOwnedCollectionItem.Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public object Clone()
        {
            SortExpression result = (SortExpression)MemberwiseClone();
            result._expression = (Expression)_expression.Clone();
            result._owner = null;
            return result;
        }
    }

    public class ExpressionCollection : OwnedCollection
    {
        public ExpressionCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(Expression);
        }

        public Expression this[int index]
        {
            get { return (Expression)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        /// <summary>Adds an expression of the text.</summary>
        public Expression Add(string text)
        {
            Expression expression = new Expression(text);
            Add(expression);
            return expression;
        }
    }

    public class SortExpressionCollection : OwnedCollection
    {
        public SortExpressionCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(SortExpression);
        }

        public SortExpression this[int index]
        {
            get { return (SortExpression)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        /// <summary>Adds a sort by the text in the direction.</summary>
        public SortExpression Add(string text, SortDirectionEnum direction)
        {
            SortExpression expression = new SortExpression(text, direction);
            Add(expression);
            return expression;
        }
    }

    /// <summary>A binding's list of expressions of one use (grouping, sorting): defined once it has one; 019's
    /// binding saves it in its binary form (the expressions as a list field).</summary>
    public abstract class BindingExpressions<TCollection> : C1.FenleVel.NativeSerialization.IC1NativeSerializable
        where TCollection : OwnedCollection
    {
        private const int FieldExpressions = 1;

        private readonly C1DataBinding _owner;
        private readonly TCollection _expressions;

        internal BindingExpressions(C1DataBinding owner, TCollection expressions)
        {
            _owner = owner;
            _expressions = expressions;
        }

        public C1DataBinding Owner
        {
            get { return _owner; }
        }

        public TCollection Expressions
        {
            get { return _expressions; }
        }

        public bool Defined
        {
            get { return _expressions.Count > 0; }
        }

        public bool ShouldSerialize()
        {
            return Defined;
        }

        public void AssignFrom(BindingExpressions<TCollection> source)
        {
            _expressions.AssignFrom(source._expressions);
        }

        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter writer)
        {
            writer.WriteObjectListField(FieldExpressions, _expressions, PlainOwnedCollectionSerializer.Instance, false);
        }

        /// <summary>Reads the fields as 019's binding reads its own (each field's id stepped to by NextProp, as the
        /// reader's FormatVersion).</summary>
        void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader reader)
        {
            while (reader.NextProp())
            {
                if (reader.FormatVersion == FieldExpressions)
                    reader.ReadObjectWithContext(_expressions, PlainOwnedCollectionSerializer.Instance, null);
            }
        }
    }

    /// <summary>What a binding's rows are grouped by.</summary>
    public class Grouping : BindingExpressions<ExpressionCollection>
    {
        internal Grouping(C1DataBinding owner)
            : base(owner, new ExpressionCollection(owner))
        {
        }
    }

    /// <summary>What a binding's rows are sorted by.</summary>
    public class Sorting : BindingExpressions<SortExpressionCollection>
    {
        internal Sorting(C1DataBinding owner)
            : base(owner, new SortExpressionCollection(owner))
        {
        }
    }
}
