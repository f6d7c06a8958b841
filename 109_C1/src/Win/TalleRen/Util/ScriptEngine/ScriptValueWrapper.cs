/*
 * Holds one named script variable and enforces two rules: reading before any assignment throws,
 * and a constant cannot be reassigned once it has a value. The one-argument constructor creates an
 * unassigned variable; the two-argument one starts assigned.
 */
using System.CodeDom;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	internal class ScriptValueWrapper
	{
		private string varName;
		private object varValue;
		private bool isConstant;
		private bool isInitialized;

		internal ScriptValueWrapper( string name )
		{
			this.varName = name;
			this.varValue = null;
			this.isConstant = false;
			this.isInitialized = false;
		}

		internal ScriptValueWrapper( string name, object value )
		{
			this.varName = name;
			this.varValue = value;
			this.isConstant = false;
			this.isInitialized = true;
		}

		public object Value
		{
			get
			{
				if( !isInitialized )
					throw new ScriptException( "Variable '{0}' used without being initialized.", varName );
				return varValue;
			}
			set
			{
				// A variable marked constant before its first assignment still accepts that one
				// assignment; clearing IsConstant allows reassignment again.
				if( isConstant && isInitialized )
					throw new ScriptException( "Cannot assign new value to constant '{0}'.", varName );
				varValue = value;
				isInitialized = true;
			}
		}

		public bool IsConstant
		{
			get
			{
				return isConstant;
			}
			set
			{
				isConstant = value;
			}
		}

		public override string ToString()
		{
			return varName;
		}
	}
}
