/*
 * Base for the option classes. Each keeps an optional INotify target and calls NotifyChangeValue
 * after a change; in BarCodeBase, that marks the owning barcode for rebuild. The class also
 * declares cloning and copying, compares options by runtime type plus ToString text, and offers a
 * hook for copying values into a BarEngine. Its encoding helpers treat null as UTF-8 and compare
 * encodings by WebName.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace C1.BarCode
{
    /// <summary>
    /// バーコードのオプションを保持するクラスの基底
    /// </summary>
    public abstract class BarCodeOptionsBase : ICloneable
    {
        internal static readonly Encoding DEFAULT_ENCODING = Encoding.UTF8;

        internal static bool SetEncoding(ref Encoding currentValue, Encoding value)
        {
            // Stores value, or UTF-8 for null, and returns true only when the WebName changes. For
            // example, current UTF-8 with value null returns false, while current UTF-8 with
            // US-ASCII stores US-ASCII and returns true. currentValue must be non-null, since its
            // WebName is read first.
            if (value == null && currentValue.WebName == DEFAULT_ENCODING.WebName
                || value != null && currentValue.WebName == value.WebName) return false;
            currentValue = value ?? DEFAULT_ENCODING;
            return true;
        }

        internal static bool AreEncodingEqual(Encoding v1, Encoding v2)
        {
            if (v1 == null && v2 == null) return true;
            if (v1 == null || v2 == null) return false;
            return v1.WebName == v2.WebName;
        }

        internal static bool IsDefaultEncoding(Encoding encoding)
        {
            return encoding == null || AreEncodingEqual(encoding, DEFAULT_ENCODING);
        }

        #region Copy

        /// <summary>
        /// コピーを作る
        /// </summary>
        /// <returns>作成したインスタンス</returns>
        public abstract object Clone();

        /// <summary>
        /// 他のインスタンスの値をこのインスタンスにコピーする
        /// </summary>
        public abstract void AssignFrom(BarCodeOptionsBase source);

        #endregion


        #region change notify

        /// <summary>
        /// INotify
        /// </summary>
        private INotify m_Notify;

        /// <summary>
        /// INotifyを設定する
        /// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public void SetNotify(INotify notify)
        {
            this.m_Notify = notify;
        }

        /// <summary>
        /// 値が変わったことを通知する
        /// </summary>
        protected void NotifyChangeValue()
        {
            // Until SetNotify is called, changes are made without telling anyone.
            if (this.m_Notify != null)
            {
                this.m_Notify.ChangeValue(this);
            }
        }

        #endregion //change notify


        #region Object Override
        /// <summary>
        /// Hash code
        /// </summary>
        /// <returns>hash code object</returns>
        public override int GetHashCode()
        {
			return base.GetHashCode();
		}

        /// <summary>
        /// Object compare
        /// </summary>
        /// <param name="obj">an object</param>
        /// <returns>result of compare</returns>
        public override bool Equals(object obj)
        {
            // Equality rests on ToString, so two options of the same class are equal exactly when
            // they serialize to the same text.
            return obj != null && System.Type.ReferenceEquals(obj.GetType(), GetType()) && obj.ToString() == ToString();
        }
        #endregion //Object Override


        /// <summary>
        /// Does nothing here; the option classes override it to copy their values into the engine
        /// and ignore a null engine.
        /// </summary>
        internal virtual void UpdateBarEngine(BarEngine engine)
        {
            
        }
    }
}
