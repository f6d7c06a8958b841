/*
 * Custom column operations: the shared base records the operation's class, its name and the result
 * type. It passes a null op to ColumnOp, so the code becomes Custom and the type is the given
 * result type. The two subclasses differ only in the kind of callback they keep and expose.
 */
using System;

namespace C1.DataEngine
{
    public partial class ColumnOpCustomBase : ColumnOp
    {
        protected ColumnOpCustomBase(Type opClass, string opName, Column[] paramColumns, Type resType, object[] opts)
            : base(paramColumns, opts, resType)
        {
            _resType = resType;
            _opClass = opClass;
            _opName = opName;
        }

        internal override string OpName
        {
            // Example: a class named MyOps and the name "Scale" give "MyOps-Scale". That is no
            // enum name, so ColumnOp.Init maps it back to Custom.
            get { return _opClass.Name + "-" + _opName; }
        }
    }

	public partial class ColumnOpCustom : ColumnOpCustomBase
	{
		public ColumnOpCustom(Type opClass, string opName, Column[] paramColumns, Type resType, OpCallback callback, object[] opts = null)
			: base(opClass, opName, paramColumns, resType, opts)
		{
			_callback = callback;
		}

		internal OpCallback Callback { get { return _callback; } }
	}

	public partial class ColumnOpCustomGroup : ColumnOpCustomBase
    {
        public ColumnOpCustomGroup(Type opClass, string opName, Column[] paramColumns, Type resType, GroupOpCallback callback, object[] opts = null)
            : base(opClass, opName, paramColumns, resType, opts)
        {
            _callback = callback;
        }

        internal GroupOpCallback Callback { get { return _callback; } }
    }
}
