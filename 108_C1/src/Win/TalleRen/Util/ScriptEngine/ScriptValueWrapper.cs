using System;
using System.Globalization;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Drawing;
using Microsoft.VisualBasic;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
    #region ** ScriptValueWrapper internal class

	/// <summary>
	/// Internal class used by the script parser to hold variable values.
	/// </summary>
	internal class ScriptValueWrapper
	{
        #region object model

        // ctor

        internal ScriptValueWrapper(string name)
		{
			this.name = name;
			this._value = null;
			this._constant = false;
			this._defined = false;
		}

		internal ScriptValueWrapper(string name, object value)
		{
			this.name = name;
			this._value = value;
			this._constant = false;
			this._defined = true;
		}

        // values

        public object Value
		{
			get 
			{
				// Catches reads of a variable created only by first mention.
				if(!_defined)
                {
					throw new ScriptException("Variable '{0}' used without being initialized.", name);
                }
				return _value; 
			}
			set 
			{ 
				// A constant can be assigned once. The first assignment defines it and later ones
				// throw.
				if(_constant && _defined)
				{
					throw new ScriptException("Cannot assign new value to constant '{0}'.", name);
				}
				_value = value; 
				_defined = true;
			}
		}
		public bool IsConstant
		{
			get { return _constant; }
			set { _constant = value; }
		}

        /// <summary>
        /// Exposes the object's name.
        /// </summary>        
        public override string ToString()
		{
			return name;
		}
        #endregion

        #region ** fields

		private string name;
        private object _value;
		private bool _constant;
		private bool _defined;

        #endregion
    }
    #endregion
}
