/*
 * Provides typed value storage for theme properties: a value can be set locally, taken from a
 * referenced property, or taken from a default, checked in that order. A flag bit records whether
 * the local value is set, so a local null still counts as set. Reference replacement either
 * retargets the property or, when the reference is removed, copies the referenced value in as a
 * local value so the resolved value survives. ThemeSectionPropBag, the empty base of the property
 * bags, is declared here too.
 */
using System.Collections.Generic;
using C1.Win.C1Themes.Utils;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using System.ComponentModel;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ThemeProp<T> : ThemePropBase
    {
        /// <summary>
        /// This flag bit marks m_Value as locally set; m_Value is meaningful only while the bit is
        /// on.
        /// </summary>
        const byte      c_Is_Value_Const_Flag = 2;

        protected T     m_Value;

        //=============================================================
        protected override void SerializeReset()
        {
            SetFlag(c_Is_Value_Const_Flag, false);
            m_Value = default(T);
            base.SerializeReset();
        }

        protected override object GetValue()
        {
            T value;
            // Throws ThemePropValueNotSpecifiedException when none of the three sources supplies a
            // value.
            if (!TryGetValue(out value))
                throw new ThemePropValueNotSpecifiedException(this);

            return value;
        }

        protected override void SetValue(object value)
        {
            // Values that Utils.IsNull reports as null become default(T), yet the flag is still
            // set, so the property no longer follows its reference or default.
            if (Utils.Utils.IsNull(value))
                m_Value = default(T);
            else
                m_Value = (T)value;

            SetFlag(c_Is_Value_Const_Flag, true);
        }

        protected virtual T CloneValue(T value)
        {
            // Returns the same object unless a subclass overrides it to copy values in
            // AssignValueFrom.
            return value;
        }

        public override void MakeEmpty()
        {
            SetFlag(c_Is_Value_Const_Flag, false);
            m_Value = default(T);

            base.MakeEmpty();
        }

        public bool TryGetValue(out T value)
        {
            if (GetFlag(c_Is_Value_Const_Flag))
            {
                value = m_Value;
                return true;
            }

            RefInfo refInfo = GetReference();

            if (refInfo.Reference != null && refInfo.Reference.HasValue)
            {
                // A referenced property that has a value wins over the default; the value is
                // passed through ConvertReferenceValue, which subclasses override to adapt it.
                value = (T)ConvertReferenceValue(refInfo.Reference.Value);
                return true;
            }

            DefaultValue defaultValue = GetDefaultValue();
            if (defaultValue.HasValue)
            {
                value = (T)defaultValue.Value;
                return true;
            }

            value = default(T);
            return false;
        }

        public override void AssignValueFrom(ThemeItem source)
        {
            base.AssignValueFrom(source);

            ThemeProp<T> prop = source as ThemeProp<T>;
            if (prop == null) return;

            // The flag is copied together with the value, so an unset source leaves this property
            // unset as well.
            SetFlag(c_Is_Value_Const_Flag, prop.GetFlag(c_Is_Value_Const_Flag));
            m_Value = CloneValue(prop.m_Value);
        }

        //=========================================================
        public override IList<ThemeItem> GetReferences(bool directReferencesOnly)
        {
            if (!IsValueConst)
                return base.GetReferences(directReferencesOnly);

            IThemeItemRefOwner refOwner = m_Value as IThemeItemRefOwner;
            // Returns null, not an empty list, when a local value holds no references.
            if (refOwner == null) return null;

            List<ThemeItem> refList = new List<ThemeItem>();
            refOwner.GetReferences(refList);
            return refList;
        }

        public override void ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (Ref == oldRef)
            {
                if (newRef == null)
                {
                    Ref = null;

                    // Before the link to oldRef is cut, its current value is copied in as this
                    // property's local value, with any nested use of oldRef in that value also
                    // removed, so the resolved value stays the same.
                    if (((ThemePropBase)oldRef).HasValue)
                    {
                        T value = (T)ConvertReferenceValue(((ThemePropBase)oldRef).Value);

                        IThemeItemRefOwner refOwner = value as IThemeItemRefOwner;
                        if (refOwner != null)
                            value = (T)refOwner.ReplaceReference(oldRef, newRef);

                        Value = value;
                    }
                }
                else
                {
                    Ref = (ThemePropBase)newRef;
                }

                return;
            }

            // When this property does not point at oldRef directly, only references nested inside
            // a local value are replaced.
            if (IsValueConst)
            {
                IThemeItemRefOwner refOwner = m_Value as IThemeItemRefOwner;
                if (refOwner != null)
                    m_Value = (T)refOwner.ReplaceReference(oldRef, newRef);
            }
        }

        //=======================================================================
        public override bool IsStateEqual(ThemeItem ti)
        {
            ThemeProp<T> theProp = ti as ThemeProp<T>;
            if (theProp == null) return false;

            if (IsValueConst && theProp.IsValueConst)
            {
                IThemeItemRefOwner refOwnerinstance = m_Value as IThemeItemRefOwner;
                if (refOwnerinstance == null) return Utils.Utils.IsEqual(m_Value, theProp.m_Value);
                return refOwnerinstance.IsStateEqual(theProp.m_Value);
            }

            // A local value never equals a referenced one; two referencing properties are equal
            // when their reference paths match.
            if (IsValueConst || theProp.IsValueConst) return false;
            return Utils.Utils.IsRefPathEqual(Ref, theProp.Ref);
        }

        //=====================================================================
        public T Value
        {
            get { return (T)GetValue(); }
            set { SetValue(value); }
        }

        public override bool IsValueConst
        {
            get { return GetFlag(c_Is_Value_Const_Flag);  }
        }
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeSectionPropBag : ThemeItem
	{
	}	
}
