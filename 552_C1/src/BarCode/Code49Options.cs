/*
 * Options for Code49 grouping: a Grouping switch and a group number from 0 to 8, which is kept at
 * 0 while grouping is off. They can be read from and written to a "Group=N" text form, copied,
 * reset and pushed into a BarEngine. Each setter that actually changes a value notifies the
 * attached barcode.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace C1.BarCode
{
    /// <summary>
    /// Code49用のオプションクラス
    /// </summary>
    public class Code49Options : BarCodeOptionsBase
    {
        #region ctor

        const bool c_DefGrouping = false;
        const int c_DefGroup = 0;

        private bool m_Grouping;
        private int m_GroupNo;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Code49Options()
        {
            this.m_Grouping = c_DefGrouping;
            this.m_GroupNo = c_DefGroup;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Code49Options(string str)
            : this()
        {
            // Parses comma-separated entries, and only an entry longer than six characters that
            // starts with "group=" in any letter case counts. For example, "Group=3" turns
            // grouping on and sets group 3, while a bare "group=" is ignored. The number goes
            // through the Group setter and its 0-8 check, and int.Parse throws on non-numeric
            // text.
            if (string.IsNullOrEmpty(str)) return;
            var opts = str.Split(',');
            foreach (var code in opts)
            {
                if (code.Length > 6 && code.Substring(0, 6).ToLower(CultureInfo.CurrentCulture) == "group=")
                {
                    this.m_Grouping = true;
                    Group = int.Parse(code.Substring(6), CultureInfo.CurrentCulture);
                }
            }
        }
        #endregion //ctor

        #region ResetProperty

        /// <summary>
        /// ResetProperty
        /// </summary>
        /// <returns>ReturnValue</returns>
        public bool ShouldSerialize()
        {
            // True when either value differs from its default of false or 0.
            return (this.m_Grouping || this.m_GroupNo != 0);
        }

        /// <summary>
        /// Reset property
        /// </summary>
        public void Reset()
        {
            // Restores the defaults directly without calling NotifyChangeValue.
            this.m_GroupNo = 0;
            this.m_Grouping = false;
        }
        #endregion //ResetProperty

        #region topublic Override

        /// <summary>
        /// ObjectをStringに変換する
        /// </summary>
        public override string ToString()
        {
            // Writes the same "Group=N" form the string constructor reads, and an empty string
            // while grouping is off.
            if (this.m_Grouping)
                return "Group=" + this.m_GroupNo.ToString();
            else
                return string.Empty;
        }
        #endregion //topublic Override

        #region public Property

        /// <summary>
        /// Gets or sets Grouping
        /// </summary>
        [DefaultValue(false)]
        public bool Grouping
        {
            get { return this.m_Grouping; }
            set
            {
                if (this.m_Grouping != value)
                {
                    this.m_Grouping = value;
                    // Turning grouping off also clears the number, so Grouping must be set to true
                    // before Group for a number to stick.
                    if (!this.m_Grouping)
                        this.m_GroupNo = 0;
                    this.NotifyChangeValue();
                }
            }
        }

        /// <summary>
        /// Gets or sets Group
        /// </summary>
        [DefaultValue(0)]
        public int Group
        {
            get { return this.m_GroupNo; }
            set
            {
                // With grouping on, a different value is range-checked and stored; with grouping
                // off, any assignment resets the number to 0. Both paths return without notifying
                // when nothing changes.
                if (this.m_Grouping == true)
                {
                    if (this.m_GroupNo != value)
                    {
                        if (value < 0 || value > 8)
                        {
                            throw new BarCodeException(BarCodeException.EnumErrorCode.Code49GroupNo);
                        }
                        this.m_GroupNo = value;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (this.m_GroupNo != 0)
                    {
                        this.m_GroupNo = 0;
                    }
                    else
                    {
                        return;
                    }
                }
                this.NotifyChangeValue();
            }
        }
        #endregion //public Property

        #region BarCodeOptionsBase Override

        /// <summary>
        /// duplicate object
        /// </summary>
        /// <returns>duplicated object</returns>
        public override object Clone()
        {
            // The new instance has no notify target yet, so the notification inside AssignFrom has
            // no effect.
            Code49Options options = new Code49Options();
            options.AssignFrom(this);
            return options;
        }

        /// <summary>
        /// Assign value to current object
        /// </summary>
        /// <param name="source">source object</param>
        public override void AssignFrom(BarCodeOptionsBase source)
        {
            Code49Options option = source as Code49Options;
            if (option != null)
            {
                // Copies the fields directly, skipping the Group range check; a null source or
                // another options type leaves this instance untouched.
                this.m_Grouping = option.m_Grouping;
                this.m_GroupNo = option.m_GroupNo;
                this.NotifyChangeValue();
            }
        }

        internal override void UpdateBarEngine(BarEngine engine)
        {
            if (engine == null) return;
            engine.Code49Group = Group;
            engine.Code49Grouping = Grouping;
        }

        #endregion //BarCodeOptionsBase Override
    }
}
