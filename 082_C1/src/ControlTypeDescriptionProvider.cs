/*
 * A type description provider for controls derived from T. It lets a class marked with
 * ReplacementTypeAttribute be created and reflected as that attribute's target type, and hands
 * every other request to the provider already registered for T. The first call that finds a marked
 * class caches that class and its target, and the cache is not cleared afterwards. Until a marked
 * class is found, each call walks the base chain again.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Read only from the class it is written on; FindReplacementType passes false for inherit and
/// walks base types itself.
/// </summary>
[AttributeUsage( AttributeTargets.Class )]
internal sealed class ReplacementTypeAttribute : Attribute
{
    public ReplacementTypeAttribute( Type targetType )
    {
        _targetType = targetType;
    }

    readonly Type _targetType;
    public Type TargetType
    {
        get
        {
            return _targetType;
        }
    }
}

internal sealed class ControlTypeDescriptionProvider<T> : TypeDescriptionProvider where T : System.Windows.Forms.Control
{
    /// <summary>
    /// The first marked class found and its replacement; both stay null until a lookup succeeds.
    /// </summary>
    private Type _ignoredPropertyClassType;
    private Type _ignoredPropertyClassSubstitutionType2Use;

    #region Ctor
    /// <summary>
    /// Hands unhandled requests to whatever provider TypeDescriptor returns for T at construction
    /// time.
    /// </summary>
    public ControlTypeDescriptionProvider()
        : base( TypeDescriptor.GetProvider( typeof( T ) ) )
    {
    }
    #endregion Ctor

    private void FindReplacementType( Type type )
    {
        //	Check if we still didnt get the type we want.
        if ( _ignoredPropertyClassType == null )
        {
            // Iterate through all base classes.
            for ( Type t = type; _ignoredPropertyClassType == null && ( t != null && t != typeof( object ) ); t = t.BaseType )
            {
                //	Get all custom attributes of the current class - type.
                object[] customAttrs = t.GetCustomAttributes( typeof( ReplacementTypeAttribute ), false );

                //	Find the needed attribute.
                for ( int i = 0; i < customAttrs.Length; i++ )
                {
                    ReplacementTypeAttribute ca = (ReplacementTypeAttribute) customAttrs[i];

                    // Only the first attribute on the class is used; the break ends the inner loop
                    // and the filled field ends the outer one.
                    _ignoredPropertyClassType = t;
                    _ignoredPropertyClassSubstitutionType2Use = ca.TargetType;
                    break;
                }
            }
        }
    }

    #region Overrides

    public override object
        CreateInstance( System.IServiceProvider provider, Type objectType, Type[] argTypes, object[] args )
    {
        //	Get implemented type
        FindReplacementType( objectType );
        // Only the exact marked class is swapped: in the example, creating A yields an X, while
        // creating B still yields a B.
        if ( objectType == _ignoredPropertyClassType )
        {
            objectType = _ignoredPropertyClassSubstitutionType2Use;
        }

        //	Create standard instance of an 'Object'
        return base.CreateInstance( provider, objectType, argTypes, args );
    }

    public override Type GetReflectionType( Type objectType, object instance )
    {
        FindReplacementType( objectType );
        if ( objectType == _ignoredPropertyClassType )
        {
            // Reports the target type as the reflection type of the marked class, so metadata is
            // read from it and not from the marked class.
            return _ignoredPropertyClassSubstitutionType2Use;
        }

        return base.GetReflectionType( objectType, instance );
    }
    #endregion Overrides
}
