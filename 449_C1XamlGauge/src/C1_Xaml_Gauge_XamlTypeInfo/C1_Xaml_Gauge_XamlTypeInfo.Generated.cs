/*
 * Maps XAML type names and System.Type objects for the gauge controls, their pointers and
 * decorators, and the platform types they use onto IXamlType and IXamlMember descriptions, so
 * markup can create these objects and read or write their properties by name. GetXamlTypeByType
 * and GetXamlTypeByName check two caches, then find an index in two parallel 40-entry tables, then
 * build the description in CreateXamlType, which asks GetXamlTypeByName for each base type and so
 * builds whole inheritance chains recursively. When a type is unknown here, or is a non-local
 * return-type stub, the lookup falls back to a provider list built lazily in OtherProviders.
 * GetMemberByLongName does the same for properties, caching per long name and wiring typed getter
 * and setter delegates that box and unbox values. All three caches belong to one instance, are
 * filled on first use and are never cleared.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 649 // Field 'field' is never assigned to, and will always have its default value 'value'
namespace C1.Xaml.Gauge.C1_Xaml_Gauge_XamlTypeInfo
{
    // WARNING: Do not modify! Generated file.

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    class XamlTypeInfoProvider
    {
        /// <summary>
        /// Cache keyed by the resolved description's FullName, not by the string a caller passed.
        /// Both public type lookups fill it together with _xamlTypeCacheByType, so once a type is
        /// resolved either way, a later lookup by its name or its Type returns the same object
        /// without rescanning the tables.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByName = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlType>();
 
        /// <summary>
        /// Cache keyed by the UnderlyingType the resolved description reports. Because both caches
        /// are written as a pair, a type first found by name can later be found by Type on the fast
        /// path, and the other way round.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType> _xamlTypeCacheByType = new global::System.Collections.Generic.Dictionary<global::System.Type, global::Windows.UI.Xaml.Markup.IXamlType>();
 
        /// <summary>
        /// Cache of member descriptions keyed by the exact long name passed to GetMemberByLongName,
        /// e.g. "C1.Xaml.Gauge.C1Gauge.Value". Only non-null results are stored, so an unknown name
        /// runs through the switch in CreateXamlMember again on every call.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new global::System.Collections.Generic.Dictionary<string, global::Windows.UI.Xaml.Markup.IXamlMember>();

        /// <summary>
        /// Parallel to _typeTable: slot i of each describes the same type, and i is also the case
        /// label CreateXamlType switches on and the number in the Activate_ method names. Both
        /// arrays stay null until InitTypeTables runs on the first index lookup.
        /// </summary>
        private string[] _typeNameTable = null;
        /// <summary>
        /// Holds the Type objects matched in LookupTypeIndexByType; must keep the same order and
        /// length as _typeNameTable or names and Types would resolve to different slots.
        /// </summary>
        private global::System.Type[] _typeTable = null;
        /// <summary>
        /// Fallback providers consulted when this provider has no usable description; stays null
        /// until the OtherProviders property builds it.
        /// </summary>
        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;

        /// <summary>
        /// Resolves a runtime Type in four steps: cache, local table, fallback providers, then
        /// caching the outcome. A null argument reaches Dictionary.TryGetValue, which throws
        /// ArgumentNullException, so callers must pass a Type. A null result is never cached, so a
        /// Type known to no provider repeats the table scan and the provider query on each call.
        /// </summary>
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            // On a miss TryGetValue sets xamlType to null, which the later null checks rely on
            // when the Type is not in the local table.
            if (_xamlTypeCacheByType.TryGetValue(type, out xamlType))
            {
                return xamlType; // fast path, type has already been resolved
            }
            // Linear scan of at most 40 entries; -1 means the Type is not one of the listed ones
            // and xamlType stays null.
            int typeIndex = LookupTypeIndexByType(type);
            if (typeIndex != -1)
            {
                // Building a user type here also resolves and caches its whole base chain through
                // GetXamlTypeByName before this call returns.
                xamlType = CreateXamlType(typeIndex);
            }
            // The as cast yields null for XamlSystemBaseType results, so the stub test below
            // applies only to user types.
            XamlUserType xamlUserType = xamlType as XamlUserType;

            // Ask the fallback providers when nothing was found locally, or when the local entry
            // is a return-type stub not marked local. In this table the second case holds only for
            // Byte (slot 3): C1GaugeDecoratorCollection (slot 16) is also a stub but is marked
            // local, so its own description is kept without asking anyone else.
            if (xamlType == null || (xamlUserType != null && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
            {
                // May return a non-constructible description when no provider offers a
                // constructible one; see CheckOtherMetadataProvidersForType for the selection
                // rule.
                global::Windows.UI.Xaml.Markup.IXamlType otherXamlType = CheckOtherMetadataProvidersForType(type);
                if (otherXamlType != null)
                {
                    // Use other metadata provider if it knows about this type unless this is ReturnType stub, and this (current) provider knows
                    // about this type too.
                    if (otherXamlType.IsConstructible || (xamlType == null))
                    {
                        // Trace for Byte: the local stub is non-null, so it is replaced only when
                        // the fallback description reports IsConstructible; a non-constructible
                        // fallback result leaves the local stub in place. When nothing was found
                        // locally, any non-null fallback result is taken.
                        xamlType = otherXamlType;
                    }
                }
            }

            // Cache under the keys of the description actually chosen, which may come from a
            // fallback provider, rather than under the argument.
            if (xamlType != null)
            {
                // Dictionary.Add throws ArgumentException for a key already present, so the same
                // name must not be added twice; the fast-path check at the top is what keeps
                // repeated lookups of the same Type away from this point.
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }

            // Null here means neither this table nor any fallback provider knows the Type.
            return xamlType;
        }

        /// <summary>
        /// Name-based twin of GetXamlTypeByType, also called by CreateXamlType for every base type,
        /// which is how base chains get built. Names must match a table entry exactly: "Double"
        /// resolves to slot 12, while "System.Double" or "double" finds no local entry and goes
        /// straight to the fallback providers.
        /// </summary>
        public global::Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            // Null or empty names return null at once, without touching the caches, the tables or
            // the fallback providers.
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            global::Windows.UI.Xaml.Markup.IXamlType xamlType;
            // Fast path; keys here are FullName values of descriptions resolved earlier, including
            // base types built during some other lookup.
            if (_xamlTypeCacheByName.TryGetValue(typeName, out xamlType))
            {
                return xamlType; // fast path, type has already been resolved
            }
            // Ordinal comparison: case and namespace prefix must match the table text exactly.
            int typeIndex = LookupTypeIndexByName(typeName);
            if (typeIndex != -1)
            {
                // Recursive for user types: "C1.Xaml.Gauge.C1RegionKnob" (39) asks for C1Knob
                // (36), which asks for C1RadialGauge (30), then C1Gauge (15), then
                // Windows.UI.Xaml.Controls.Control (6), where the chain stops because platform
                // types are built without a base lookup. Each step caches its result, so later
                // gauges reuse those descriptions.
                xamlType = CreateXamlType(typeIndex);
            }
            XamlUserType xamlUserType = xamlType as XamlUserType;

            // Same stub rule as in GetXamlTypeByType: only a missing entry or a non-local stub,
            // which in this table means "Byte", triggers the fallback query.
            if (xamlType == null || (xamlUserType != null && xamlUserType.IsReturnTypeStub && !xamlUserType.IsLocalType))
            {
                // Queried even when xamlType already holds a stub, so that a constructible
                // description from elsewhere can replace it.
                global::Windows.UI.Xaml.Markup.IXamlType otherXamlType = CheckOtherMetadataProvidersForName(typeName);
                if (otherXamlType != null)
                {
                    // Use other metadata provider if it knows about this type unless this is ReturnType stub, and this (current) provider knows
                    // about this type too.
                    if (otherXamlType.IsConstructible || (xamlType == null))
                    {
                        // A non-constructible fallback result is used only when there was no local
                        // description at all.
                        xamlType = otherXamlType;
                    }
                }
            }

            // Caching is skipped for null, so unknown names are not remembered and each retry
            // repeats the scan and the fallback query.
            if (xamlType != null)
            {
                // Written as a pair with the by-Type cache; both keys come from the chosen
                // description, not from typeName.
                _xamlTypeCacheByName.Add(xamlType.FullName, xamlType);
                _xamlTypeCacheByType.Add(xamlType.UnderlyingType, xamlType);
            }

            // Callers must handle null: it means no provider, local or fallback, has this name.
            return xamlType;
        }

        /// <summary>
        /// Resolves a property description from its long name, the declaring type's full name plus
        /// '.' plus the member name, as in "C1.Xaml.Gauge.C1Gauge.Decorators". The prefix must be
        /// the type whose case declares the member: "C1.Xaml.Gauge.C1RadialGauge.Value" has no case
        /// and yields null, because Value is listed under C1Gauge.
        /// </summary>
        public global::Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            // Null or empty names give null and are never cached.
            if (string.IsNullOrEmpty(longMemberName))
            {
                return null;
            }
            global::Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            // A cache hit returns the same member object for every later request of this name.
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }
            // Null for any name without a case in CreateXamlMember; building a known member also
            // resolves its declaring type through GetXamlTypeByName, which fills the type caches
            // as a side effect.
            xamlMember = CreateXamlMember(longMemberName);
            if (xamlMember != null)
            {
                // Keyed by the caller's string, which on success equals the matched case label, so
                // identical later requests take the fast path.
                _xamlMembers.Add(longMemberName, xamlMember);
            }
            return xamlMember;
        }

        /// <summary>
        /// Fills both lookup tables in one call, so testing either array for null tells whether
        /// both exist. The two arrays must be edited together: inserting or removing an entry
        /// shifts every later index and breaks the matching case labels in CreateXamlType and the
        /// Activate_ number prefixes.
        /// </summary>
        private void InitTypeTables()
        {
            // Size 40 is the highest slot, 39, plus one; the lookups iterate over Length, so the
            // size must equal the number of entries filled.
            _typeNameTable = new string[40];
            // These strings are the exact keys GetXamlTypeByName matches and the type names
            // XamlMember instances are given in CreateXamlMember: primitives appear by short name
            // ("Object", "Byte", "Double", "Boolean", "Int32"), every other type by its full
            // namespace path.
            _typeNameTable[0] = "Windows.UI.Color";
            _typeNameTable[1] = "System.ValueType";
            _typeNameTable[2] = "Object";
            _typeNameTable[3] = "Byte";
            _typeNameTable[4] = "C1.Xaml.C1ProjectThicknessConverter";
            _typeNameTable[5] = "C1.Xaml.Gauge.Primitives.C1Ellipse";
            _typeNameTable[6] = "Windows.UI.Xaml.Controls.Control";
            _typeNameTable[7] = "Windows.UI.Xaml.Media.Brush";
            _typeNameTable[8] = "Windows.UI.Xaml.Thickness";
            _typeNameTable[9] = "Windows.UI.Xaml.Style";
            _typeNameTable[10] = "C1.Xaml.Gauge.C1LinearGaugePointer";
            _typeNameTable[11] = "C1.Xaml.Gauge.C1GaugePointer";
            _typeNameTable[12] = "Double";
            _typeNameTable[13] = "Windows.UI.Xaml.Controls.Orientation";
            _typeNameTable[14] = "C1.Xaml.Gauge.C1LinearGauge";
            _typeNameTable[15] = "C1.Xaml.Gauge.C1Gauge";
            _typeNameTable[16] = "C1.Xaml.Gauge.C1GaugeDecoratorCollection";
            // Generic type written in backtick-arity form, Collection`1<...>; the same spelling is
            // passed as the base-type name in case 16, so a change here must be repeated there.
            _typeNameTable[17] = "System.Collections.ObjectModel.Collection`1<C1.Xaml.Gauge.C1GaugeDecorator>";
            _typeNameTable[18] = "C1.Xaml.Gauge.C1GaugeDecorator";
            _typeNameTable[19] = "Windows.UI.Xaml.DependencyObject";
            _typeNameTable[20] = "Windows.UI.Xaml.Visibility";
            _typeNameTable[21] = "Windows.UI.Xaml.DataTemplate";
            _typeNameTable[22] = "Windows.Foundation.Size";
            _typeNameTable[23] = "Windows.UI.Xaml.FrameworkElement";
            _typeNameTable[24] = "Boolean";
            _typeNameTable[25] = "Int32";
            _typeNameTable[26] = "C1.Xaml.Gauge.C1RulerGauge";
            _typeNameTable[27] = "C1.Xaml.Gauge.C1RadialGaugePointer";
            _typeNameTable[28] = "Windows.Foundation.Point";
            _typeNameTable[29] = "C1.Xaml.Gauge.C1RadialGaugePointerCap";
            _typeNameTable[30] = "C1.Xaml.Gauge.C1RadialGauge";
            _typeNameTable[31] = "Windows.UI.Xaml.UIElement";
            _typeNameTable[32] = "C1.Xaml.Gauge.C1SpeedometerGauge";
            _typeNameTable[33] = "C1.Xaml.Gauge.C1VolumeGauge";
            _typeNameTable[34] = "C1.Xaml.Gauge.C1KnobPointer";
            _typeNameTable[35] = "C1.Xaml.Gauge.C1KnobPointerCap";
            _typeNameTable[36] = "C1.Xaml.Gauge.C1Knob";
            _typeNameTable[37] = "C1.Xaml.Gauge.KnobInteractionMode";
            _typeNameTable[38] = "System.Enum";
            _typeNameTable[39] = "C1.Xaml.Gauge.C1RegionKnob";
 
            // Each slot holds the Type for the name in the same slot of _typeNameTable; for
            // example slot 12 pairs "Double" with typeof(System.Double), and slot 37 pairs the
            // knob enum name with its enum Type.
            _typeTable = new global::System.Type[40];
            _typeTable[0] = typeof(global::Windows.UI.Color);
            _typeTable[1] = typeof(global::System.ValueType);
            _typeTable[2] = typeof(global::System.Object);
            _typeTable[3] = typeof(global::System.Byte);
            _typeTable[4] = typeof(global::C1.Xaml.C1ProjectThicknessConverter);
            _typeTable[5] = typeof(global::C1.Xaml.Gauge.Primitives.C1Ellipse);
            _typeTable[6] = typeof(global::Windows.UI.Xaml.Controls.Control);
            _typeTable[7] = typeof(global::Windows.UI.Xaml.Media.Brush);
            _typeTable[8] = typeof(global::Windows.UI.Xaml.Thickness);
            _typeTable[9] = typeof(global::Windows.UI.Xaml.Style);
            _typeTable[10] = typeof(global::C1.Xaml.Gauge.C1LinearGaugePointer);
            _typeTable[11] = typeof(global::C1.Xaml.Gauge.C1GaugePointer);
            _typeTable[12] = typeof(global::System.Double);
            _typeTable[13] = typeof(global::Windows.UI.Xaml.Controls.Orientation);
            _typeTable[14] = typeof(global::C1.Xaml.Gauge.C1LinearGauge);
            _typeTable[15] = typeof(global::C1.Xaml.Gauge.C1Gauge);
            _typeTable[16] = typeof(global::C1.Xaml.Gauge.C1GaugeDecoratorCollection);
            // Closed generic Type; only Collection<C1GaugeDecorator> matches this slot, not other
            // Collection<T> instantiations.
            _typeTable[17] = typeof(global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Gauge.C1GaugeDecorator>);
            _typeTable[18] = typeof(global::C1.Xaml.Gauge.C1GaugeDecorator);
            _typeTable[19] = typeof(global::Windows.UI.Xaml.DependencyObject);
            _typeTable[20] = typeof(global::Windows.UI.Xaml.Visibility);
            _typeTable[21] = typeof(global::Windows.UI.Xaml.DataTemplate);
            _typeTable[22] = typeof(global::Windows.Foundation.Size);
            _typeTable[23] = typeof(global::Windows.UI.Xaml.FrameworkElement);
            _typeTable[24] = typeof(global::System.Boolean);
            _typeTable[25] = typeof(global::System.Int32);
            _typeTable[26] = typeof(global::C1.Xaml.Gauge.C1RulerGauge);
            _typeTable[27] = typeof(global::C1.Xaml.Gauge.C1RadialGaugePointer);
            _typeTable[28] = typeof(global::Windows.Foundation.Point);
            _typeTable[29] = typeof(global::C1.Xaml.Gauge.C1RadialGaugePointerCap);
            _typeTable[30] = typeof(global::C1.Xaml.Gauge.C1RadialGauge);
            _typeTable[31] = typeof(global::Windows.UI.Xaml.UIElement);
            _typeTable[32] = typeof(global::C1.Xaml.Gauge.C1SpeedometerGauge);
            _typeTable[33] = typeof(global::C1.Xaml.Gauge.C1VolumeGauge);
            _typeTable[34] = typeof(global::C1.Xaml.Gauge.C1KnobPointer);
            _typeTable[35] = typeof(global::C1.Xaml.Gauge.C1KnobPointerCap);
            _typeTable[36] = typeof(global::C1.Xaml.Gauge.C1Knob);
            _typeTable[37] = typeof(global::C1.Xaml.Gauge.KnobInteractionMode);
            _typeTable[38] = typeof(global::System.Enum);
            _typeTable[39] = typeof(global::C1.Xaml.Gauge.C1RegionKnob);
        }

        /// <summary>
        /// Returns the first slot whose name equals typeName under string.CompareOrdinal, or -1.
        /// The scan is linear, at most 40 comparisons without hashing; the dictionaries in the
        /// public methods keep it to one scan per resolved type.
        /// </summary>
        private int LookupTypeIndexByName(string typeName)
        {
            // Lazy initialisation on first use; InitTypeTables also fills _typeTable.
            if (_typeNameTable == null)
            {
                InitTypeTables();
            }
            for (int i=0; i<_typeNameTable.Length; i++)
            {
                // CompareOrdinal returns 0 only for identical character sequences, so "int32" does
                // not match "Int32".
                if (string.CompareOrdinal(_typeNameTable[i], typeName) == 0)
                {
                    return i;
                }
            }
            // -1 is the not-found value both public lookups test for.
            return -1;
        }

        /// <summary>
        /// Same scan over _typeTable using Type equality. A subclass does not match its base: an
        /// unlisted class derived from C1RadialGauge returns -1 and is left to the fallback
        /// providers.
        /// </summary>
        private int LookupTypeIndexByType(global::System.Type type)
        {
            // Either lookup may trigger initialisation; both arrays are assigned in the same call.
            if (_typeTable == null)
            {
                InitTypeTables();
            }
            for(int i=0; i<_typeTable.Length; i++)
            {
                // Exact Type equality only, with no check for assignability or implemented
                // interfaces.
                if (type == _typeTable[i])
                {
                    return i;
                }
            }
            return -1;
        }

        // Activator methods.

        private object Activate_4_C1ProjectThicknessConverter() { return new global::C1.Xaml.C1ProjectThicknessConverter(); }
        /// <summary>
        /// Activators build instances with the parameterless constructor. The number after
        /// Activate_ is the type's table slot, and each is attached as userType.Activator only in
        /// its matching case of CreateXamlType; slots without one, such as C1Gauge (15),
        /// C1GaugePointer (11) or C1GaugeDecorator (18), get no Activator there.
        /// </summary>
        private object Activate_5_C1Ellipse() { return new global::C1.Xaml.Gauge.Primitives.C1Ellipse(); }
        private object Activate_10_C1LinearGaugePointer() { return new global::C1.Xaml.Gauge.C1LinearGaugePointer(); }
        private object Activate_14_C1LinearGauge() { return new global::C1.Xaml.Gauge.C1LinearGauge(); }
        /// <summary>
        /// Creates the plain base collection for slot 17; C1GaugeDecoratorCollection at slot 16 has
        /// no activator in this class.
        /// </summary>
        private object Activate_17_Collection() { return new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.Gauge.C1GaugeDecorator>(); }
        private object Activate_26_C1RulerGauge() { return new global::C1.Xaml.Gauge.C1RulerGauge(); }
        private object Activate_27_C1RadialGaugePointer() { return new global::C1.Xaml.Gauge.C1RadialGaugePointer(); }
        private object Activate_29_C1RadialGaugePointerCap() { return new global::C1.Xaml.Gauge.C1RadialGaugePointerCap(); }
        private object Activate_30_C1RadialGauge() { return new global::C1.Xaml.Gauge.C1RadialGauge(); }
        private object Activate_32_C1SpeedometerGauge() { return new global::C1.Xaml.Gauge.C1SpeedometerGauge(); }
        private object Activate_33_C1VolumeGauge() { return new global::C1.Xaml.Gauge.C1VolumeGauge(); }
        private object Activate_34_C1KnobPointer() { return new global::C1.Xaml.Gauge.C1KnobPointer(); }
        private object Activate_35_C1KnobPointerCap() { return new global::C1.Xaml.Gauge.C1KnobPointerCap(); }
        private object Activate_36_C1Knob() { return new global::C1.Xaml.Gauge.C1Knob(); }
        private object Activate_39_C1RegionKnob() { return new global::C1.Xaml.Gauge.C1RegionKnob(); }

        // Adder methods.

        private void VectorAdd_16_C1GaugeDecoratorCollection(object instance, object item)
        {
            // Adds one item to a collection typed only as object, as wired to CollectionAdd for
            // slot 16. The instance must implement ICollection<C1GaugeDecorator>; if it does not,
            // this cast throws InvalidCastException.
            global::System.Collections.Generic.ICollection<global::C1.Xaml.Gauge.C1GaugeDecorator> collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.Gauge.C1GaugeDecorator>)instance;
            // The item must be a C1GaugeDecorator or a subclass; any other object, including a
            // plain DependencyObject, throws InvalidCastException here before the collection is
            // touched. A null item passes the cast.
            global::C1.Xaml.Gauge.C1GaugeDecorator newItem = (global::C1.Xaml.Gauge.C1GaugeDecorator)item;

            // No duplicate or null check is made here; whatever the collection's Add accepts is
            // kept.
            collection.Add(newItem);
        }

        /// <summary>
        /// Same body as the slot 16 adder but wired to slot 17, the base
        /// Collection&lt;C1GaugeDecorator&gt;, so both descriptions can receive decorators through
        /// their CollectionAdd.
        /// </summary>
        private void VectorAdd_17_Collection(object instance, object item)
        {
            global::System.Collections.Generic.ICollection<global::C1.Xaml.Gauge.C1GaugeDecorator> collection = (global::System.Collections.Generic.ICollection<global::C1.Xaml.Gauge.C1GaugeDecorator>)instance;
            global::C1.Xaml.Gauge.C1GaugeDecorator newItem = (global::C1.Xaml.Gauge.C1GaugeDecorator)item;

            collection.Add(newItem);
        }

        /// <summary>
        /// Builds the description for one table slot. It is reached only after a successful index
        /// lookup, so typeIndex lies in 0 to 39 and the array reads stay in range. Platform and
        /// primitive types become XamlSystemBaseType with a name and Type only; the rest become
        /// XamlUserType with this provider, the name, the Type and an already-resolved base
        /// description, followed by optional activator, collection adder, content property, member
        /// names, enum values and stub or local flags.
        /// </summary>
        private global::Windows.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            // Typed as XamlSystemBaseType so that both kinds can be assigned to it; every slot
            // from 0 to 39 has a case, so it is never left null for a valid index.
            XamlSystemBaseType xamlType = null;
            XamlUserType userType;
            // Both arrays are filled here because the index came from one of the lookup methods,
            // which initialise them.
            string typeName = _typeNameTable[typeIndex];
            global::System.Type type = _typeTable[typeIndex];

            switch (typeIndex)
            {
            case 0: // Windows.UI.Color
				// Base resolved by name, not by slot: GetXamlTypeByName("System.ValueType")
				// creates and caches slot 1, which in turn resolves "Object" at slot 2.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
				// Each name added here has a matching long-name case in CreateXamlMember
				// ("Windows.UI.Color.A" and so on); a name added without one would resolve to null
				// there.
				userType.AddMemberName("A");
				userType.AddMemberName("B");
				userType.AddMemberName("G");
				userType.AddMemberName("R");
				xamlType = userType;
				break;

            case 1: // System.ValueType
				// ValueType is built as a user type whose base is Object, so value-type chains
				// such as Color end at ValueType and then Object.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
				xamlType = userType;
				break;

            case 2: // Object
				// Object is the root: built as a system base type with no base lookup, which is
				// what stops the base-chain recursion.
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 3: // Byte
				// Byte is a user type over ValueType rather than a system base type, and gets the
				// stub flag below.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
				// Marked as a return-type stub without SetIsLocalType, so both public lookups
				// still ask the fallback providers for "Byte" and use their answer when it is
				// constructible. "Byte" is the type name given to the Color members A, B, G and R.
				userType.SetIsReturnTypeStub();
				xamlType = userType;
				break;

            case 4: // C1.Xaml.C1ProjectThicknessConverter
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
				// Only the activator is registered; no member names are listed for this converter.
				userType.Activator = Activate_4_C1ProjectThicknessConverter;
				xamlType = userType;
				break;

            case 5: // C1.Xaml.Gauge.Primitives.C1Ellipse
				// Base is Control (slot 6), so the chain is C1Ellipse then Control, and stops
				// there because Control is a system base type.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
				userType.Activator = Activate_5_C1Ellipse;
				userType.AddMemberName("Fill");
				userType.AddMemberName("Stroke");
				userType.AddMemberName("StrokeThickness");
				userType.AddMemberName("FillGradientStyle");
				userType.AddMemberName("StrokeGradientStyle");
				// SetIsLocalType matters to the lookups only together with the stub flag; here it
				// is set without it, so the fallback providers are never consulted for this name.
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 6: // Windows.UI.Xaml.Controls.Control
				// Platform types get only a name and Type: no base, members or activator are
				// recorded for them in this class.
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 7: // Windows.UI.Xaml.Media.Brush
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 8: // Windows.UI.Xaml.Thickness
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 9: // Windows.UI.Xaml.Style
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 10: // C1.Xaml.Gauge.C1LinearGaugePointer
				// Base is C1GaugePointer (slot 11), so building this also builds and caches slot
				// 11 and then Control.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer"));
				userType.Activator = Activate_10_C1LinearGaugePointer;
				// Only Orientation is listed here; PointerLength, PointerWidth, Offset and
				// Thickness are listed on the base entry at slot 11.
				userType.AddMemberName("Orientation");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 11: // C1.Xaml.Gauge.C1GaugePointer
				// No activator is assigned here, unlike its subclasses at slots 10, 27 and 34.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
				userType.AddMemberName("PointerLength");
				userType.AddMemberName("PointerWidth");
				userType.AddMemberName("Offset");
				userType.AddMemberName("Thickness");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 12: // Double
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 13: // Windows.UI.Xaml.Controls.Orientation
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 14: // C1.Xaml.Gauge.C1LinearGauge
				// Base is C1Gauge (slot 15), which supplies the shared gauge members; only the
				// linear-specific ones are listed below.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge"));
				userType.Activator = Activate_14_C1LinearGauge;
				// Content property given as a long member name matching the
				// "C1.Xaml.Gauge.C1Gauge.Decorators" case in CreateXamlMember; every gauge
				// subclass repeats the same string.
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				// DefaultSize is read-only in CreateXamlMember (getter only), while the other five
				// listed here have setters.
				userType.AddMemberName("DefaultSize");
				userType.AddMemberName("XAxisLocation");
				userType.AddMemberName("XAxisLength");
				userType.AddMemberName("Orientation");
				userType.AddMemberName("YAxisLocation");
				userType.AddMemberName("OffLocation");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 15: // C1.Xaml.Gauge.C1Gauge
				// Root of all gauge descriptions; no activator here, so only the subclasses at
				// slots 14, 26, 30, 32, 33, 36 and 39 have activators.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
				// Decorators is both the content property and the first listed member.
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.AddMemberName("Decorators");
				userType.AddMemberName("PointerFill");
				userType.AddMemberName("PointerStroke");
				userType.AddMemberName("PointerStrokeThickness");
				userType.AddMemberName("PointerLength");
				userType.AddMemberName("PointerWidth");
				userType.AddMemberName("PointerOffset");
				userType.AddMemberName("DefaultTextStyle");
				userType.AddMemberName("DefaultBigMarkTemplate");
				userType.AddMemberName("DefaultMiddleMarkTemplate");
				userType.AddMemberName("DefaultSmallMarkTemplate");
				// Percentage, unlike Value, Minimum and Maximum, is not flagged as a dependency
				// property in CreateXamlMember, but still has a getter and setter.
				userType.AddMemberName("Percentage");
				userType.AddMemberName("Value");
				userType.AddMemberName("Minimum");
				userType.AddMemberName("Maximum");
				userType.AddMemberName("FaceTemplate");
				userType.AddMemberName("Face");
				userType.AddMemberName("FaceVisibility");
				userType.AddMemberName("CoverTemplate");
				userType.AddMemberName("Cover");
				userType.AddMemberName("CoverVisibility");
				userType.AddMemberName("DecoratorsVisibility");
				userType.AddMemberName("AutoDetectMarkTemplates");
				userType.AddMemberName("IsLogarithmic");
				userType.AddMemberName("LogarithmicBase");
				userType.AddMemberName("PointerStyle");
				userType.AddMemberName("PointerVisibility");
				// IsMouseOver is read-only, with only a getter wired.
				userType.AddMemberName("IsMouseOver");
				// IsDefault is an attached member whose accessors use the static GetIsDefault and
				// SetIsDefault on any DependencyObject.
				userType.AddMemberName("IsDefault");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 16: // C1.Xaml.Gauge.C1GaugeDecoratorCollection
				// Base named with the backtick spelling of slot 17; resolving it builds slot 17
				// and then Object.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Collections.ObjectModel.Collection`1<C1.Xaml.Gauge.C1GaugeDecorator>"));
				// Adder registered without an Activator; the Decorators member of this type is
				// read-only with only a getter, so items reach the collection through this adder
				// rather than by assigning a new collection.
				userType.CollectionAdd = VectorAdd_16_C1GaugeDecoratorCollection;
				// The only stub in the table that is also marked local, which the lookups' stub
				// test checks, so they keep this description and never ask the fallback providers
				// for this name.
				userType.SetIsReturnTypeStub();
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 17: // System.Collections.ObjectModel.Collection`1<C1.Xaml.Gauge.C1GaugeDecorator>
				// Base is Object directly, so this chain has only two levels.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Object"));
				// Both creation and adding are wired for this slot, unlike slot 16 which has only
				// the adder.
				userType.Activator = Activate_17_Collection;
				userType.CollectionAdd = VectorAdd_17_Collection;
				xamlType = userType;
				break;

            case 18: // C1.Xaml.Gauge.C1GaugeDecorator
				// Base is DependencyObject, not Control; decorator descriptions sit outside the
				// control chain.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
				userType.AddMemberName("From");
				userType.AddMemberName("To");
				userType.AddMemberName("Opacity");
				userType.AddMemberName("OpacityMask");
				userType.AddMemberName("Visibility");
				userType.AddMemberName("Location");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 19: // Windows.UI.Xaml.DependencyObject
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 20: // Windows.UI.Xaml.Visibility
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 21: // Windows.UI.Xaml.DataTemplate
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 22: // Windows.Foundation.Size
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 23: // Windows.UI.Xaml.FrameworkElement
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 24: // Boolean
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 25: // Int32
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 26: // C1.Xaml.Gauge.C1RulerGauge
				// Base is C1LinearGauge, so members such as Orientation and XAxisLength come from
				// slot 14; no members of its own are listed.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge"));
				userType.Activator = Activate_26_C1RulerGauge;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 27: // C1.Xaml.Gauge.C1RadialGaugePointer
				// Adds only Location, typed Point, on top of the four C1GaugePointer members.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer"));
				userType.Activator = Activate_27_C1RadialGaugePointer;
				userType.AddMemberName("Location");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 28: // Windows.Foundation.Point
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 29: // C1.Xaml.Gauge.C1RadialGaugePointerCap
				// Base is Control, not C1GaugePointer: the cap is described as a separate control
				// from the pointer.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
				userType.Activator = Activate_29_C1RadialGaugePointerCap;
				userType.AddMemberName("CapSize");
				userType.AddMemberName("Location");
				userType.AddMemberName("StrokeThickness");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 30: // C1.Xaml.Gauge.C1RadialGauge
				// Radial gauges list 13 members of their own; DefaultSize and PointerCap are
				// read-only, the rest have setters.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge"));
				userType.Activator = Activate_30_C1RadialGauge;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.AddMemberName("PointerCapFill");
				userType.AddMemberName("PointerCapStroke");
				userType.AddMemberName("PointerCapStrokeThickness");
				userType.AddMemberName("PointerCapSize");
				userType.AddMemberName("PointerOrigin");
				userType.AddMemberName("PointerCap");
				userType.AddMemberName("AspectRatio");
				userType.AddMemberName("DefaultSize");
				userType.AddMemberName("StartAngle");
				userType.AddMemberName("SweepAngle");
				userType.AddMemberName("Radius");
				userType.AddMemberName("OffAngle");
				userType.AddMemberName("PointerCapStyle");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 31: // Windows.UI.Xaml.UIElement
				xamlType = new XamlSystemBaseType(typeName, type);
				break;

            case 32: // C1.Xaml.Gauge.C1SpeedometerGauge
				// Speedometer and volume gauges (slots 32 and 33) differ from C1RadialGauge here
				// only by Type and activator; neither lists members of its own.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge"));
				userType.Activator = Activate_32_C1SpeedometerGauge;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 33: // C1.Xaml.Gauge.C1VolumeGauge
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge"));
				userType.Activator = Activate_33_C1VolumeGauge;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 34: // C1.Xaml.Gauge.C1KnobPointer
				// Chain: C1KnobPointer, C1RadialGaugePointer (27), C1GaugePointer (11), Control
				// (6).
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointer"));
				userType.Activator = Activate_34_C1KnobPointer;
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 35: // C1.Xaml.Gauge.C1KnobPointerCap
				// Chain: C1KnobPointerCap, C1RadialGaugePointerCap (29), Control (6).
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointerCap"));
				userType.Activator = Activate_35_C1KnobPointerCap;
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 36: // C1.Xaml.Gauge.C1Knob
				// C1Knob builds on C1RadialGauge and adds InteractionMode, whose type name is the
				// enum entry at slot 37.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge"));
				userType.Activator = Activate_36_C1Knob;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				userType.AddMemberName("InteractionMode");
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 37: // C1.Xaml.Gauge.KnobInteractionMode
				// Enum chain: KnobInteractionMode, System.Enum (38), System.ValueType (1), Object
				// (2).
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.Enum"));
				// Registers three name and value pairs, Drag, Click and ClickOrDrag, taken
				// straight from the enum members; other members of the enum, if any, are not
				// registered here.
				userType.AddEnumValue("Drag", global::C1.Xaml.Gauge.KnobInteractionMode.Drag);
				userType.AddEnumValue("Click", global::C1.Xaml.Gauge.KnobInteractionMode.Click);
				userType.AddEnumValue("ClickOrDrag", global::C1.Xaml.Gauge.KnobInteractionMode.ClickOrDrag);
				userType.SetIsLocalType();
				xamlType = userType;
				break;

            case 38: // System.Enum
				// System.Enum is a user type over ValueType with no flags or members.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("System.ValueType"));
				xamlType = userType;
				break;

            case 39: // C1.Xaml.Gauge.C1RegionKnob
				// Deepest chain in the table: C1RegionKnob, C1Knob, C1RadialGauge, C1Gauge,
				// Control.
				userType = new XamlUserType(this, typeName, type, GetXamlTypeByName("C1.Xaml.Gauge.C1Knob"));
				userType.Activator = Activate_39_C1RegionKnob;
				userType.SetContentPropertyName("C1.Xaml.Gauge.C1Gauge.Decorators");
				// PointerCapStyle is listed again on this type, with its own long-name case
				// "C1.Xaml.Gauge.C1RegionKnob.PointerCapStyle" that casts to C1RegionKnob; lookups
				// with the C1RadialGauge long name still use the base case.
				userType.AddMemberName("PointerCapStyle");
				userType.SetIsLocalType();
				xamlType = userType;
				break;
            }
            // Non-null for every slot from 0 to 39, since each has a case.
            return xamlType;
        }

        // Member invoker functions.
        private object get_0_Color_A(object instance) { return (object)((global::Windows.UI.Color)instance).A; }
        private void set_0_Color_A(object instance, object  Value) { global::Windows.UI.Color That = ((global::Windows.UI.Color)instance); That.A = (global::System.Byte)Value; }
        private object get_1_Color_B(object instance) { return (object)((global::Windows.UI.Color)instance).B; }
        private void set_1_Color_B(object instance, object  Value) { global::Windows.UI.Color That = ((global::Windows.UI.Color)instance); That.B = (global::System.Byte)Value; }
        private object get_2_Color_G(object instance) { return (object)((global::Windows.UI.Color)instance).G; }
        private void set_2_Color_G(object instance, object  Value) { global::Windows.UI.Color That = ((global::Windows.UI.Color)instance); That.G = (global::System.Byte)Value; }
        private object get_3_Color_R(object instance) { return (object)((global::Windows.UI.Color)instance).R; }
        private void set_3_Color_R(object instance, object  Value) { global::Windows.UI.Color That = ((global::Windows.UI.Color)instance); That.R = (global::System.Byte)Value; }
        /// <summary>
        /// Getters cast the instance to the declaring type and box the property value as object; a
        /// wrong instance type throws InvalidCastException before the property is read.
        /// </summary>
        private object get_4_C1Ellipse_Fill(object instance) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); return (object)That.Fill; }
        /// <summary>
        /// Reference-typed setters accept null, since a null reference passes the Brush cast, and
        /// any Brush subclass.
        /// </summary>
        private void set_4_C1Ellipse_Fill(object instance, object  Value) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); That.Fill = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_5_C1Ellipse_Stroke(object instance) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); return (object)That.Stroke; }
        private void set_5_C1Ellipse_Stroke(object instance, object  Value) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); That.Stroke = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_6_C1Ellipse_StrokeThickness(object instance) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); return (object)That.StrokeThickness; }
        /// <summary>
        /// StrokeThickness here is a Thickness value, unlike
        /// C1RadialGaugePointerCap.StrokeThickness, which is Double; the unbox must match that
        /// exact struct type.
        /// </summary>
        private void set_6_C1Ellipse_StrokeThickness(object instance, object  Value) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); That.StrokeThickness = (global::Windows.UI.Xaml.Thickness)Value; }
        private object get_7_C1Ellipse_FillGradientStyle(object instance) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); return (object)That.FillGradientStyle; }
        private void set_7_C1Ellipse_FillGradientStyle(object instance, object  Value) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); That.FillGradientStyle = (global::Windows.UI.Xaml.Style)Value; }
        private object get_8_C1Ellipse_StrokeGradientStyle(object instance) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); return (object)That.StrokeGradientStyle; }
        private void set_8_C1Ellipse_StrokeGradientStyle(object instance, object  Value) { global::C1.Xaml.Gauge.Primitives.C1Ellipse That = ((global::C1.Xaml.Gauge.Primitives.C1Ellipse)instance); That.StrokeGradientStyle = (global::Windows.UI.Xaml.Style)Value; }
        /// <summary>
        /// The C1GaugePointer accessors (9 to 12) cast to the base pointer class, so one delegate
        /// each serves any instance of a class derived from it.
        /// </summary>
        private object get_9_C1GaugePointer_PointerLength(object instance) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); return (object)That.PointerLength; }
        /// <summary>
        /// Double setters unbox with (System.Double): a boxed Int32 of 5 throws
        /// InvalidCastException instead of becoming 5.0, and a null Value throws
        /// NullReferenceException.
        /// </summary>
        private void set_9_C1GaugePointer_PointerLength(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); That.PointerLength = (global::System.Double)Value; }
        private object get_10_C1GaugePointer_PointerWidth(object instance) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); return (object)That.PointerWidth; }
        private void set_10_C1GaugePointer_PointerWidth(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); That.PointerWidth = (global::System.Double)Value; }
        private object get_11_C1GaugePointer_Offset(object instance) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); return (object)That.Offset; }
        private void set_11_C1GaugePointer_Offset(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); That.Offset = (global::System.Double)Value; }
        private object get_12_C1GaugePointer_Thickness(object instance) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); return (object)That.Thickness; }
        private void set_12_C1GaugePointer_Thickness(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugePointer That = ((global::C1.Xaml.Gauge.C1GaugePointer)instance); That.Thickness = (global::System.Double)Value; }
        /// <summary>
        /// Pointer Orientation is boxed from and unboxed to the platform Orientation enum.
        /// </summary>
        private object get_13_C1LinearGaugePointer_Orientation(object instance) { global::C1.Xaml.Gauge.C1LinearGaugePointer That = ((global::C1.Xaml.Gauge.C1LinearGaugePointer)instance); return (object)That.Orientation; }
        private void set_13_C1LinearGaugePointer_Orientation(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGaugePointer That = ((global::C1.Xaml.Gauge.C1LinearGaugePointer)instance); That.Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value; }
        /// <summary>
        /// Decorators has no setter method; the member is registered read-only, and the collection
        /// object returned here is what items are added to.
        /// </summary>
        private object get_14_C1Gauge_Decorators(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Decorators; }
        private object get_15_C1GaugeDecorator_From(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.From; }
        private void set_15_C1GaugeDecorator_From(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.From = (global::System.Double)Value; }
        private object get_16_C1GaugeDecorator_To(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.To; }
        private void set_16_C1GaugeDecorator_To(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.To = (global::System.Double)Value; }
        private object get_17_C1GaugeDecorator_Opacity(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.Opacity; }
        private void set_17_C1GaugeDecorator_Opacity(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.Opacity = (global::System.Double)Value; }
        private object get_18_C1GaugeDecorator_OpacityMask(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.OpacityMask; }
        private void set_18_C1GaugeDecorator_OpacityMask(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.OpacityMask = (global::Windows.UI.Xaml.Media.Brush)Value; }
        /// <summary>
        /// Visibility is the platform enum; the boxed value returned is a Visibility, not its
        /// numeric value.
        /// </summary>
        private object get_19_C1GaugeDecorator_Visibility(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.Visibility; }
        private void set_19_C1GaugeDecorator_Visibility(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.Visibility = (global::Windows.UI.Xaml.Visibility)Value; }
        private object get_20_C1GaugeDecorator_Location(object instance) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); return (object)That.Location; }
        private void set_20_C1GaugeDecorator_Location(object instance, object  Value) { global::C1.Xaml.Gauge.C1GaugeDecorator That = ((global::C1.Xaml.Gauge.C1GaugeDecorator)instance); That.Location = (global::System.Double)Value; }
        /// <summary>
        /// The C1Gauge accessors (21 to 30 and 37 to 53) cast to the base gauge class, so one
        /// delegate serves every gauge whose class derives from it.
        /// </summary>
        private object get_21_C1Gauge_PointerFill(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerFill; }
        private void set_21_C1Gauge_PointerFill(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerFill = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_22_C1Gauge_PointerStroke(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerStroke; }
        private void set_22_C1Gauge_PointerStroke(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerStroke = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_23_C1Gauge_PointerStrokeThickness(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerStrokeThickness; }
        private void set_23_C1Gauge_PointerStrokeThickness(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerStrokeThickness = (global::System.Double)Value; }
        private object get_24_C1Gauge_PointerLength(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerLength; }
        private void set_24_C1Gauge_PointerLength(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerLength = (global::System.Double)Value; }
        private object get_25_C1Gauge_PointerWidth(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerWidth; }
        private void set_25_C1Gauge_PointerWidth(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerWidth = (global::System.Double)Value; }
        private object get_26_C1Gauge_PointerOffset(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerOffset; }
        private void set_26_C1Gauge_PointerOffset(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerOffset = (global::System.Double)Value; }
        private object get_27_C1Gauge_DefaultTextStyle(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.DefaultTextStyle; }
        private void set_27_C1Gauge_DefaultTextStyle(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.DefaultTextStyle = (global::Windows.UI.Xaml.Style)Value; }
        private object get_28_C1Gauge_DefaultBigMarkTemplate(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.DefaultBigMarkTemplate; }
        private void set_28_C1Gauge_DefaultBigMarkTemplate(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.DefaultBigMarkTemplate = (global::Windows.UI.Xaml.DataTemplate)Value; }
        private object get_29_C1Gauge_DefaultMiddleMarkTemplate(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.DefaultMiddleMarkTemplate; }
        private void set_29_C1Gauge_DefaultMiddleMarkTemplate(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.DefaultMiddleMarkTemplate = (global::Windows.UI.Xaml.DataTemplate)Value; }
        private object get_30_C1Gauge_DefaultSmallMarkTemplate(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.DefaultSmallMarkTemplate; }
        private void set_30_C1Gauge_DefaultSmallMarkTemplate(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.DefaultSmallMarkTemplate = (global::Windows.UI.Xaml.DataTemplate)Value; }
        /// <summary>
        /// DefaultSize has only this getter; no setter exists for it in this class.
        /// </summary>
        private object get_31_C1LinearGauge_DefaultSize(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.DefaultSize; }
        /// <summary>
        /// The C1LinearGauge accessors (31 to 36) cast to C1LinearGauge, so any class derived from
        /// it passes, while a radial gauge throws InvalidCastException.
        /// </summary>
        private object get_32_C1LinearGauge_XAxisLocation(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.XAxisLocation; }
        private void set_32_C1LinearGauge_XAxisLocation(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); That.XAxisLocation = (global::System.Double)Value; }
        private object get_33_C1LinearGauge_XAxisLength(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.XAxisLength; }
        private void set_33_C1LinearGauge_XAxisLength(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); That.XAxisLength = (global::System.Double)Value; }
        private object get_34_C1LinearGauge_Orientation(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.Orientation; }
        private void set_34_C1LinearGauge_Orientation(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); That.Orientation = (global::Windows.UI.Xaml.Controls.Orientation)Value; }
        private object get_35_C1LinearGauge_YAxisLocation(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.YAxisLocation; }
        private void set_35_C1LinearGauge_YAxisLocation(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); That.YAxisLocation = (global::System.Double)Value; }
        private object get_36_C1LinearGauge_OffLocation(object instance) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); return (object)That.OffLocation; }
        private void set_36_C1LinearGauge_OffLocation(object instance, object  Value) { global::C1.Xaml.Gauge.C1LinearGauge That = ((global::C1.Xaml.Gauge.C1LinearGauge)instance); That.OffLocation = (global::System.Double)Value; }
        private object get_37_C1Gauge_Percentage(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Percentage; }
        private void set_37_C1Gauge_Percentage(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Percentage = (global::System.Double)Value; }
        private object get_38_C1Gauge_Value(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Value; }
        private void set_38_C1Gauge_Value(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Value = (global::System.Double)Value; }
        private object get_39_C1Gauge_Minimum(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Minimum; }
        private void set_39_C1Gauge_Minimum(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Minimum = (global::System.Double)Value; }
        private object get_40_C1Gauge_Maximum(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Maximum; }
        private void set_40_C1Gauge_Maximum(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Maximum = (global::System.Double)Value; }
        private object get_41_C1Gauge_FaceTemplate(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.FaceTemplate; }
        private void set_41_C1Gauge_FaceTemplate(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.FaceTemplate = (global::Windows.UI.Xaml.DataTemplate)Value; }
        private object get_42_C1Gauge_Face(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Face; }
        private void set_42_C1Gauge_Face(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Face = (global::Windows.UI.Xaml.FrameworkElement)Value; }
        private object get_43_C1Gauge_FaceVisibility(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.FaceVisibility; }
        private void set_43_C1Gauge_FaceVisibility(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.FaceVisibility = (global::Windows.UI.Xaml.Visibility)Value; }
        private object get_44_C1Gauge_CoverTemplate(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.CoverTemplate; }
        private void set_44_C1Gauge_CoverTemplate(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.CoverTemplate = (global::Windows.UI.Xaml.DataTemplate)Value; }
        private object get_45_C1Gauge_Cover(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.Cover; }
        private void set_45_C1Gauge_Cover(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.Cover = (global::Windows.UI.Xaml.FrameworkElement)Value; }
        private object get_46_C1Gauge_CoverVisibility(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.CoverVisibility; }
        private void set_46_C1Gauge_CoverVisibility(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.CoverVisibility = (global::Windows.UI.Xaml.Visibility)Value; }
        private object get_47_C1Gauge_DecoratorsVisibility(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.DecoratorsVisibility; }
        private void set_47_C1Gauge_DecoratorsVisibility(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.DecoratorsVisibility = (global::Windows.UI.Xaml.Visibility)Value; }
        private object get_48_C1Gauge_AutoDetectMarkTemplates(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.AutoDetectMarkTemplates; }
        private void set_48_C1Gauge_AutoDetectMarkTemplates(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.AutoDetectMarkTemplates = (global::System.Boolean)Value; }
        private object get_49_C1Gauge_IsLogarithmic(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.IsLogarithmic; }
        private void set_49_C1Gauge_IsLogarithmic(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.IsLogarithmic = (global::System.Boolean)Value; }
        private object get_50_C1Gauge_LogarithmicBase(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.LogarithmicBase; }
        /// <summary>
        /// LogarithmicBase unboxes as Int32, so a boxed Double such as 10.0 throws; the value must
        /// arrive as a boxed int.
        /// </summary>
        private void set_50_C1Gauge_LogarithmicBase(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.LogarithmicBase = (global::System.Int32)Value; }
        private object get_51_C1Gauge_PointerStyle(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerStyle; }
        private void set_51_C1Gauge_PointerStyle(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerStyle = (global::Windows.UI.Xaml.Style)Value; }
        private object get_52_C1Gauge_PointerVisibility(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.PointerVisibility; }
        private void set_52_C1Gauge_PointerVisibility(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); That.PointerVisibility = (global::Windows.UI.Xaml.Visibility)Value; }
        /// <summary>
        /// IsMouseOver has only this getter.
        /// </summary>
        private object get_53_C1Gauge_IsMouseOver(object instance) { global::C1.Xaml.Gauge.C1Gauge That = ((global::C1.Xaml.Gauge.C1Gauge)instance); return (object)That.IsMouseOver; }
        /// <summary>
        /// Read through the static C1Gauge.GetIsDefault, so the instance only needs to be a
        /// DependencyObject, not a gauge; this is what lets the member be attached to other
        /// objects.
        /// </summary>
        private object get_54_C1Gauge_IsDefault(object instance) { return (object)global::C1.Xaml.Gauge.C1Gauge.GetIsDefault((global::Windows.UI.Xaml.DependencyObject)instance); }
        /// <summary>
        /// Written through the static SetIsDefault; Value must be a boxed Boolean, and null throws
        /// when unboxed.
        /// </summary>
        private void set_54_C1Gauge_IsDefault(object instance, object  Value) { global::C1.Xaml.Gauge.C1Gauge.SetIsDefault((global::Windows.UI.Xaml.DependencyObject)instance, (global::System.Boolean)Value); }
        private object get_55_C1RadialGaugePointer_Location(object instance) { global::C1.Xaml.Gauge.C1RadialGaugePointer That = ((global::C1.Xaml.Gauge.C1RadialGaugePointer)instance); return (object)That.Location; }
        /// <summary>
        /// Point setter; unboxing requires a Windows.Foundation.Point value.
        /// </summary>
        private void set_55_C1RadialGaugePointer_Location(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGaugePointer That = ((global::C1.Xaml.Gauge.C1RadialGaugePointer)instance); That.Location = (global::Windows.Foundation.Point)Value; }
        private object get_56_C1RadialGaugePointerCap_CapSize(object instance) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); return (object)That.CapSize; }
        /// <summary>
        /// CapSize unboxes a Windows.Foundation.Size; a Point or a double here throws
        /// InvalidCastException.
        /// </summary>
        private void set_56_C1RadialGaugePointerCap_CapSize(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); That.CapSize = (global::Windows.Foundation.Size)Value; }
        private object get_57_C1RadialGaugePointerCap_Location(object instance) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); return (object)That.Location; }
        private void set_57_C1RadialGaugePointerCap_Location(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); That.Location = (global::Windows.Foundation.Point)Value; }
        private object get_58_C1RadialGaugePointerCap_StrokeThickness(object instance) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); return (object)That.StrokeThickness; }
        private void set_58_C1RadialGaugePointerCap_StrokeThickness(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGaugePointerCap That = ((global::C1.Xaml.Gauge.C1RadialGaugePointerCap)instance); That.StrokeThickness = (global::System.Double)Value; }
        /// <summary>
        /// The C1RadialGauge accessors (59 to 71) cast to C1RadialGauge, so they serve speedometer,
        /// volume, knob and region-knob gauges as long as those classes derive from it.
        /// </summary>
        private object get_59_C1RadialGauge_PointerCapFill(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCapFill; }
        private void set_59_C1RadialGauge_PointerCapFill(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerCapFill = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_60_C1RadialGauge_PointerCapStroke(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCapStroke; }
        private void set_60_C1RadialGauge_PointerCapStroke(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerCapStroke = (global::Windows.UI.Xaml.Media.Brush)Value; }
        private object get_61_C1RadialGauge_PointerCapStrokeThickness(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCapStrokeThickness; }
        private void set_61_C1RadialGauge_PointerCapStrokeThickness(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerCapStrokeThickness = (global::System.Double)Value; }
        private object get_62_C1RadialGauge_PointerCapSize(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCapSize; }
        private void set_62_C1RadialGauge_PointerCapSize(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerCapSize = (global::Windows.Foundation.Size)Value; }
        private object get_63_C1RadialGauge_PointerOrigin(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerOrigin; }
        private void set_63_C1RadialGauge_PointerOrigin(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerOrigin = (global::Windows.Foundation.Point)Value; }
        /// <summary>
        /// PointerCap has only a getter, typed as UIElement in its member description.
        /// </summary>
        private object get_64_C1RadialGauge_PointerCap(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCap; }
        private object get_65_C1RadialGauge_AspectRatio(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.AspectRatio; }
        private void set_65_C1RadialGauge_AspectRatio(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.AspectRatio = (global::System.Double)Value; }
        private object get_66_C1RadialGauge_DefaultSize(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.DefaultSize; }
        private object get_67_C1RadialGauge_StartAngle(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.StartAngle; }
        private void set_67_C1RadialGauge_StartAngle(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.StartAngle = (global::System.Double)Value; }
        private object get_68_C1RadialGauge_SweepAngle(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.SweepAngle; }
        private void set_68_C1RadialGauge_SweepAngle(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.SweepAngle = (global::System.Double)Value; }
        private object get_69_C1RadialGauge_Radius(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.Radius; }
        private void set_69_C1RadialGauge_Radius(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.Radius = (global::System.Double)Value; }
        private object get_70_C1RadialGauge_OffAngle(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.OffAngle; }
        private void set_70_C1RadialGauge_OffAngle(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.OffAngle = (global::System.Double)Value; }
        private object get_71_C1RadialGauge_PointerCapStyle(object instance) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); return (object)That.PointerCapStyle; }
        private void set_71_C1RadialGauge_PointerCapStyle(object instance, object  Value) { global::C1.Xaml.Gauge.C1RadialGauge That = ((global::C1.Xaml.Gauge.C1RadialGauge)instance); That.PointerCapStyle = (global::Windows.UI.Xaml.Style)Value; }
        /// <summary>
        /// Returns the enum value boxed, one of the values registered for slot 37 when set through
        /// XAML names.
        /// </summary>
        private object get_72_C1Knob_InteractionMode(object instance) { global::C1.Xaml.Gauge.C1Knob That = ((global::C1.Xaml.Gauge.C1Knob)instance); return (object)That.InteractionMode; }
        /// <summary>
        /// Casts Value to KnobInteractionMode; the named values known to this provider are those
        /// registered in case 37.
        /// </summary>
        private void set_72_C1Knob_InteractionMode(object instance, object  Value) { global::C1.Xaml.Gauge.C1Knob That = ((global::C1.Xaml.Gauge.C1Knob)instance); That.InteractionMode = (global::C1.Xaml.Gauge.KnobInteractionMode)Value; }
        /// <summary>
        /// Separate accessor pair for the C1RegionKnob entry; the cast makes it throw
        /// InvalidCastException on a plain C1RadialGauge.
        /// </summary>
        private object get_73_C1RegionKnob_PointerCapStyle(object instance) { global::C1.Xaml.Gauge.C1RegionKnob That = ((global::C1.Xaml.Gauge.C1RegionKnob)instance); return (object)That.PointerCapStyle; }
        private void set_73_C1RegionKnob_PointerCapStyle(object instance, object  Value) { global::C1.Xaml.Gauge.C1RegionKnob That = ((global::C1.Xaml.Gauge.C1RegionKnob)instance); That.PointerCapStyle = (global::Windows.UI.Xaml.Style)Value; }
        /// <summary>
        /// Builds the fallback list on first access and returns the same list afterwards. It holds
        /// one provider, an instance of C1.Xaml.C1_Xaml_XamlTypeInfo.XamlMetaDataProvider, and both
        /// CheckOtherMetadataProviders methods iterate it in list order.
        /// </summary>
        private global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                // The null check makes the list and its provider be created once per instance of
                // this class.
                if (_otherProviders == null)
                {
                    _otherProviders = new global::System.Collections.Generic.List<global::Windows.UI.Xaml.Markup.IXamlMetadataProvider>();

                    global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider;
					// The order of Add calls sets the order of consultation; with more than one
					// provider, a constructible answer from an earlier one wins.
					provider = new global::C1.Xaml.C1_Xaml_XamlTypeInfo.XamlMetaDataProvider();
					_otherProviders.Add(provider);
                }
                return _otherProviders;
            }
        }// OtherProviders

        /// <summary>
        /// Asks each fallback provider in order. The first constructible description is returned at
        /// once; otherwise the last non-null, non-constructible one seen is returned, or null if
        /// none knew the name. With two providers, if the first answers non-constructible and the
        /// second constructible, the second is returned; if both answer non-constructible, the
        /// second's answer is kept.
        /// </summary>
        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            global::Windows.UI.Xaml.Markup.IXamlType foundXamlType = null;
            // Remembers a non-constructible answer in case no provider has a constructible one.
            global::Windows.UI.Xaml.Markup.IXamlType returnTypeStubXamlType = null;

            // Always go find the type for later potential extension.
            foreach (global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                // Overwritten on each pass, so a null from a later provider does not erase an
                // earlier answer already held in returnTypeStubXamlType.
                foundXamlType = provider.GetXamlType(typeName);
                if (foundXamlType != null)
                {
                    if (foundXamlType.IsConstructible)
                    {
                        return foundXamlType;
                    }
                    // A later non-constructible answer replaces an earlier one.
                    returnTypeStubXamlType = foundXamlType;
                }
            }

            return returnTypeStubXamlType;
        }

        /// <summary>
        /// Type-keyed twin of the name method, with the same first-constructible, otherwise
        /// last-stub rule.
        /// </summary>
        private global::Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
        {
            global::Windows.UI.Xaml.Markup.IXamlType foundXamlType = null;
            global::Windows.UI.Xaml.Markup.IXamlType returnTypeStubXamlType = null;

            // Always go find the type for later potential extension.
            foreach (global::Windows.UI.Xaml.Markup.IXamlMetadataProvider provider in OtherProviders)
            {
                // Passes the Type to the provider's GetXamlType(Type) overload.
                foundXamlType = provider.GetXamlType(type);
                if (foundXamlType != null)
                {
                    if (foundXamlType.IsConstructible)
                    {
                        return foundXamlType;
                    }
                    returnTypeStubXamlType = foundXamlType;
                }
            }

            return returnTypeStubXamlType;
        }

        /// <summary>
        /// Builds a member description for a known long name, or returns null for any other string.
        /// Each case resolves its declaring type through GetXamlTypeByName, so member creation also
        /// fills the type caches, then creates a XamlMember with this provider, the short member
        /// name and the member's type name, marks dependency, read-only or attachable status and
        /// wires the accessor delegates defined above.
        /// </summary>
        private global::Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            // Stays null when no case matches, which GetMemberByLongName relies on to skip
            // caching.
            XamlMember xamlMember = null;

            // String switch: ordinal, case-sensitive equality with the long names below.
            switch (longMemberName)
            {
            case "Windows.UI.Color.A":
                XamlUserType xamlUserType0 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
				// Third argument is the member's type name, spelled exactly as the table entry at
				// slot 3.
				xamlMember = new XamlMember(this, "A", "Byte");
				xamlMember.Getter = get_0_Color_A;
				xamlMember.Setter = set_0_Color_A;
                break;
            case "Windows.UI.Color.B":
                XamlUserType xamlUserType1 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
				xamlMember = new XamlMember(this, "B", "Byte");
				xamlMember.Getter = get_1_Color_B;
				xamlMember.Setter = set_1_Color_B;
                break;
            case "Windows.UI.Color.G":
                XamlUserType xamlUserType2 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
				xamlMember = new XamlMember(this, "G", "Byte");
				xamlMember.Getter = get_2_Color_G;
				xamlMember.Setter = set_2_Color_G;
                break;
            case "Windows.UI.Color.R":
                XamlUserType xamlUserType3 = (XamlUserType)GetXamlTypeByName("Windows.UI.Color");
				xamlMember = new XamlMember(this, "R", "Byte");
				xamlMember.Getter = get_3_Color_R;
				xamlMember.Setter = set_3_Color_R;
                break;
            case "C1.Xaml.Gauge.Primitives.C1Ellipse.Fill":
                XamlUserType xamlUserType4 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.Primitives.C1Ellipse");
				// Dependency-property members get SetIsDependencyProperty before the accessors;
				// the flag is set independently of whether a setter is wired.
				xamlMember = new XamlMember(this, "Fill", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_4_C1Ellipse_Fill;
				xamlMember.Setter = set_4_C1Ellipse_Fill;
                break;
            case "C1.Xaml.Gauge.Primitives.C1Ellipse.Stroke":
                XamlUserType xamlUserType5 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.Primitives.C1Ellipse");
				xamlMember = new XamlMember(this, "Stroke", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_5_C1Ellipse_Stroke;
				xamlMember.Setter = set_5_C1Ellipse_Stroke;
                break;
            case "C1.Xaml.Gauge.Primitives.C1Ellipse.StrokeThickness":
                XamlUserType xamlUserType6 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.Primitives.C1Ellipse");
				xamlMember = new XamlMember(this, "StrokeThickness", "Windows.UI.Xaml.Thickness");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_6_C1Ellipse_StrokeThickness;
				xamlMember.Setter = set_6_C1Ellipse_StrokeThickness;
                break;
            case "C1.Xaml.Gauge.Primitives.C1Ellipse.FillGradientStyle":
                XamlUserType xamlUserType7 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.Primitives.C1Ellipse");
				xamlMember = new XamlMember(this, "FillGradientStyle", "Windows.UI.Xaml.Style");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_7_C1Ellipse_FillGradientStyle;
				xamlMember.Setter = set_7_C1Ellipse_FillGradientStyle;
                break;
            case "C1.Xaml.Gauge.Primitives.C1Ellipse.StrokeGradientStyle":
                XamlUserType xamlUserType8 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.Primitives.C1Ellipse");
				xamlMember = new XamlMember(this, "StrokeGradientStyle", "Windows.UI.Xaml.Style");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_8_C1Ellipse_StrokeGradientStyle;
				xamlMember.Setter = set_8_C1Ellipse_StrokeGradientStyle;
                break;
            // C1GaugePointer.PointerLength and C1Gauge.PointerLength are separate long names with
            // separate accessors (9 and 24): one reads the pointer object, the other the gauge.
            case "C1.Xaml.Gauge.C1GaugePointer.PointerLength":
                XamlUserType xamlUserType9 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer");
				// "Double" matches slot 12, a system base type.
				xamlMember = new XamlMember(this, "PointerLength", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_9_C1GaugePointer_PointerLength;
				xamlMember.Setter = set_9_C1GaugePointer_PointerLength;
                break;
            case "C1.Xaml.Gauge.C1GaugePointer.PointerWidth":
                XamlUserType xamlUserType10 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer");
				xamlMember = new XamlMember(this, "PointerWidth", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_10_C1GaugePointer_PointerWidth;
				xamlMember.Setter = set_10_C1GaugePointer_PointerWidth;
                break;
            case "C1.Xaml.Gauge.C1GaugePointer.Offset":
                XamlUserType xamlUserType11 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer");
				xamlMember = new XamlMember(this, "Offset", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_11_C1GaugePointer_Offset;
				xamlMember.Setter = set_11_C1GaugePointer_Offset;
                break;
            case "C1.Xaml.Gauge.C1GaugePointer.Thickness":
                XamlUserType xamlUserType12 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugePointer");
				xamlMember = new XamlMember(this, "Thickness", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_12_C1GaugePointer_Thickness;
				xamlMember.Setter = set_12_C1GaugePointer_Thickness;
                break;
            case "C1.Xaml.Gauge.C1LinearGaugePointer.Orientation":
                XamlUserType xamlUserType13 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGaugePointer");
				// Unlike C1LinearGauge.Orientation, this pointer's Orientation is not flagged as a
				// dependency property.
				xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
				xamlMember.Getter = get_13_C1LinearGaugePointer_Orientation;
				xamlMember.Setter = set_13_C1LinearGaugePointer_Orientation;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Decorators":
                XamlUserType xamlUserType14 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				// Member type is the collection at slot 16, whose description carries the
				// CollectionAdd delegate.
				xamlMember = new XamlMember(this, "Decorators", "C1.Xaml.Gauge.C1GaugeDecoratorCollection");
				xamlMember.Getter = get_14_C1Gauge_Decorators;
				// Read-only with a getter only; this is also the content property named by every
				// gauge description.
				xamlMember.SetIsReadOnly();
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.From":
                XamlUserType xamlUserType15 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "From", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_15_C1GaugeDecorator_From;
				xamlMember.Setter = set_15_C1GaugeDecorator_From;
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.To":
                XamlUserType xamlUserType16 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "To", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_16_C1GaugeDecorator_To;
				xamlMember.Setter = set_16_C1GaugeDecorator_To;
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.Opacity":
                XamlUserType xamlUserType17 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "Opacity", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_17_C1GaugeDecorator_Opacity;
				xamlMember.Setter = set_17_C1GaugeDecorator_Opacity;
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.OpacityMask":
                XamlUserType xamlUserType18 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "OpacityMask", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_18_C1GaugeDecorator_OpacityMask;
				xamlMember.Setter = set_18_C1GaugeDecorator_OpacityMask;
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.Visibility":
                XamlUserType xamlUserType19 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "Visibility", "Windows.UI.Xaml.Visibility");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_19_C1GaugeDecorator_Visibility;
				xamlMember.Setter = set_19_C1GaugeDecorator_Visibility;
                break;
            case "C1.Xaml.Gauge.C1GaugeDecorator.Location":
                XamlUserType xamlUserType20 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1GaugeDecorator");
				xamlMember = new XamlMember(this, "Location", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_20_C1GaugeDecorator_Location;
				xamlMember.Setter = set_20_C1GaugeDecorator_Location;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerFill":
                XamlUserType xamlUserType21 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerFill", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_21_C1Gauge_PointerFill;
				xamlMember.Setter = set_21_C1Gauge_PointerFill;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerStroke":
                XamlUserType xamlUserType22 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerStroke", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_22_C1Gauge_PointerStroke;
				xamlMember.Setter = set_22_C1Gauge_PointerStroke;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerStrokeThickness":
                XamlUserType xamlUserType23 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerStrokeThickness", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_23_C1Gauge_PointerStrokeThickness;
				xamlMember.Setter = set_23_C1Gauge_PointerStrokeThickness;
                break;
            // Gauge-level pointer settings (PointerFill through PointerOffset) are distinct
            // members from the ones on C1GaugePointer, even where the short names match.
            case "C1.Xaml.Gauge.C1Gauge.PointerLength":
                XamlUserType xamlUserType24 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerLength", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_24_C1Gauge_PointerLength;
				xamlMember.Setter = set_24_C1Gauge_PointerLength;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerWidth":
                XamlUserType xamlUserType25 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerWidth", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_25_C1Gauge_PointerWidth;
				xamlMember.Setter = set_25_C1Gauge_PointerWidth;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerOffset":
                XamlUserType xamlUserType26 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerOffset", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_26_C1Gauge_PointerOffset;
				xamlMember.Setter = set_26_C1Gauge_PointerOffset;
                break;
            case "C1.Xaml.Gauge.C1Gauge.DefaultTextStyle":
                XamlUserType xamlUserType27 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "DefaultTextStyle", "Windows.UI.Xaml.Style");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_27_C1Gauge_DefaultTextStyle;
				xamlMember.Setter = set_27_C1Gauge_DefaultTextStyle;
                break;
            case "C1.Xaml.Gauge.C1Gauge.DefaultBigMarkTemplate":
                XamlUserType xamlUserType28 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "DefaultBigMarkTemplate", "Windows.UI.Xaml.DataTemplate");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_28_C1Gauge_DefaultBigMarkTemplate;
				xamlMember.Setter = set_28_C1Gauge_DefaultBigMarkTemplate;
                break;
            case "C1.Xaml.Gauge.C1Gauge.DefaultMiddleMarkTemplate":
                XamlUserType xamlUserType29 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "DefaultMiddleMarkTemplate", "Windows.UI.Xaml.DataTemplate");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_29_C1Gauge_DefaultMiddleMarkTemplate;
				xamlMember.Setter = set_29_C1Gauge_DefaultMiddleMarkTemplate;
                break;
            case "C1.Xaml.Gauge.C1Gauge.DefaultSmallMarkTemplate":
                XamlUserType xamlUserType30 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "DefaultSmallMarkTemplate", "Windows.UI.Xaml.DataTemplate");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_30_C1Gauge_DefaultSmallMarkTemplate;
				xamlMember.Setter = set_30_C1Gauge_DefaultSmallMarkTemplate;
                break;
            // C1LinearGauge.DefaultSize and C1RadialGauge.DefaultSize are separate cases with
            // separate getters; both are read-only.
            case "C1.Xaml.Gauge.C1LinearGauge.DefaultSize":
                XamlUserType xamlUserType31 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "DefaultSize", "Windows.Foundation.Size");
				xamlMember.Getter = get_31_C1LinearGauge_DefaultSize;
				// Read-only: getter only, with no dependency flag.
				xamlMember.SetIsReadOnly();
                break;
            case "C1.Xaml.Gauge.C1LinearGauge.XAxisLocation":
                XamlUserType xamlUserType32 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "XAxisLocation", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_32_C1LinearGauge_XAxisLocation;
				xamlMember.Setter = set_32_C1LinearGauge_XAxisLocation;
                break;
            case "C1.Xaml.Gauge.C1LinearGauge.XAxisLength":
                XamlUserType xamlUserType33 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "XAxisLength", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_33_C1LinearGauge_XAxisLength;
				xamlMember.Setter = set_33_C1LinearGauge_XAxisLength;
                break;
            case "C1.Xaml.Gauge.C1LinearGauge.Orientation":
                XamlUserType xamlUserType34 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "Orientation", "Windows.UI.Xaml.Controls.Orientation");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_34_C1LinearGauge_Orientation;
				xamlMember.Setter = set_34_C1LinearGauge_Orientation;
                break;
            case "C1.Xaml.Gauge.C1LinearGauge.YAxisLocation":
                XamlUserType xamlUserType35 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "YAxisLocation", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_35_C1LinearGauge_YAxisLocation;
				xamlMember.Setter = set_35_C1LinearGauge_YAxisLocation;
                break;
            case "C1.Xaml.Gauge.C1LinearGauge.OffLocation":
                XamlUserType xamlUserType36 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1LinearGauge");
				xamlMember = new XamlMember(this, "OffLocation", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_36_C1LinearGauge_OffLocation;
				xamlMember.Setter = set_36_C1LinearGauge_OffLocation;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Percentage":
                XamlUserType xamlUserType37 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Percentage", "Double");
				// Percentage has a getter and a setter but no dependency-property flag, unlike its
				// neighbours Value, Minimum and Maximum.
				xamlMember.Getter = get_37_C1Gauge_Percentage;
				xamlMember.Setter = set_37_C1Gauge_Percentage;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Value":
                XamlUserType xamlUserType38 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Value", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_38_C1Gauge_Value;
				xamlMember.Setter = set_38_C1Gauge_Value;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Minimum":
                XamlUserType xamlUserType39 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Minimum", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_39_C1Gauge_Minimum;
				xamlMember.Setter = set_39_C1Gauge_Minimum;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Maximum":
                XamlUserType xamlUserType40 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Maximum", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_40_C1Gauge_Maximum;
				xamlMember.Setter = set_40_C1Gauge_Maximum;
                break;
            case "C1.Xaml.Gauge.C1Gauge.FaceTemplate":
                XamlUserType xamlUserType41 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "FaceTemplate", "Windows.UI.Xaml.DataTemplate");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_41_C1Gauge_FaceTemplate;
				xamlMember.Setter = set_41_C1Gauge_FaceTemplate;
                break;
            // Face is a FrameworkElement while FaceTemplate is a DataTemplate; both are
            // independent members with their own setters.
            case "C1.Xaml.Gauge.C1Gauge.Face":
                XamlUserType xamlUserType42 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Face", "Windows.UI.Xaml.FrameworkElement");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_42_C1Gauge_Face;
				xamlMember.Setter = set_42_C1Gauge_Face;
                break;
            case "C1.Xaml.Gauge.C1Gauge.FaceVisibility":
                XamlUserType xamlUserType43 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "FaceVisibility", "Windows.UI.Xaml.Visibility");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_43_C1Gauge_FaceVisibility;
				xamlMember.Setter = set_43_C1Gauge_FaceVisibility;
                break;
            case "C1.Xaml.Gauge.C1Gauge.CoverTemplate":
                XamlUserType xamlUserType44 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "CoverTemplate", "Windows.UI.Xaml.DataTemplate");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_44_C1Gauge_CoverTemplate;
				xamlMember.Setter = set_44_C1Gauge_CoverTemplate;
                break;
            case "C1.Xaml.Gauge.C1Gauge.Cover":
                XamlUserType xamlUserType45 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "Cover", "Windows.UI.Xaml.FrameworkElement");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_45_C1Gauge_Cover;
				xamlMember.Setter = set_45_C1Gauge_Cover;
                break;
            case "C1.Xaml.Gauge.C1Gauge.CoverVisibility":
                XamlUserType xamlUserType46 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "CoverVisibility", "Windows.UI.Xaml.Visibility");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_46_C1Gauge_CoverVisibility;
				xamlMember.Setter = set_46_C1Gauge_CoverVisibility;
                break;
            case "C1.Xaml.Gauge.C1Gauge.DecoratorsVisibility":
                XamlUserType xamlUserType47 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "DecoratorsVisibility", "Windows.UI.Xaml.Visibility");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_47_C1Gauge_DecoratorsVisibility;
				xamlMember.Setter = set_47_C1Gauge_DecoratorsVisibility;
                break;
            case "C1.Xaml.Gauge.C1Gauge.AutoDetectMarkTemplates":
                XamlUserType xamlUserType48 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "AutoDetectMarkTemplates", "Boolean");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_48_C1Gauge_AutoDetectMarkTemplates;
				xamlMember.Setter = set_48_C1Gauge_AutoDetectMarkTemplates;
                break;
            case "C1.Xaml.Gauge.C1Gauge.IsLogarithmic":
                XamlUserType xamlUserType49 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "IsLogarithmic", "Boolean");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_49_C1Gauge_IsLogarithmic;
				xamlMember.Setter = set_49_C1Gauge_IsLogarithmic;
                break;
            // Declared Int32 here, matching the (System.Int32) unbox in set_50.
            case "C1.Xaml.Gauge.C1Gauge.LogarithmicBase":
                XamlUserType xamlUserType50 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "LogarithmicBase", "Int32");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_50_C1Gauge_LogarithmicBase;
				xamlMember.Setter = set_50_C1Gauge_LogarithmicBase;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerStyle":
                XamlUserType xamlUserType51 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerStyle", "Windows.UI.Xaml.Style");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_51_C1Gauge_PointerStyle;
				xamlMember.Setter = set_51_C1Gauge_PointerStyle;
                break;
            case "C1.Xaml.Gauge.C1Gauge.PointerVisibility":
                XamlUserType xamlUserType52 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "PointerVisibility", "Windows.UI.Xaml.Visibility");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_52_C1Gauge_PointerVisibility;
				xamlMember.Setter = set_52_C1Gauge_PointerVisibility;
                break;
            case "C1.Xaml.Gauge.C1Gauge.IsMouseOver":
                XamlUserType xamlUserType53 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "IsMouseOver", "Boolean");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_53_C1Gauge_IsMouseOver;
				// Flagged both as a dependency property and read-only, with no setter wired.
				xamlMember.SetIsReadOnly();
                break;
            case "C1.Xaml.Gauge.C1Gauge.IsDefault":
                XamlUserType xamlUserType54 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Gauge");
				xamlMember = new XamlMember(this, "IsDefault", "Boolean");
				// Target type names the kind of object this attached member can be set on and
				// matches the DependencyObject cast in get_54 and set_54.
				xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
				xamlMember.SetIsDependencyProperty();
				// Attachable members use the static C1Gauge.GetIsDefault and SetIsDefault wrappers
				// instead of an instance property.
				xamlMember.SetIsAttachable();
				xamlMember.Getter = get_54_C1Gauge_IsDefault;
				xamlMember.Setter = set_54_C1Gauge_IsDefault;
                break;
            // Location is a Point here but a Double on C1GaugeDecorator; the long name decides
            // which case and accessor apply.
            case "C1.Xaml.Gauge.C1RadialGaugePointer.Location":
                XamlUserType xamlUserType55 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointer");
				xamlMember = new XamlMember(this, "Location", "Windows.Foundation.Point");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_55_C1RadialGaugePointer_Location;
				xamlMember.Setter = set_55_C1RadialGaugePointer_Location;
                break;
            case "C1.Xaml.Gauge.C1RadialGaugePointerCap.CapSize":
                XamlUserType xamlUserType56 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointerCap");
				xamlMember = new XamlMember(this, "CapSize", "Windows.Foundation.Size");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_56_C1RadialGaugePointerCap_CapSize;
				xamlMember.Setter = set_56_C1RadialGaugePointerCap_CapSize;
                break;
            case "C1.Xaml.Gauge.C1RadialGaugePointerCap.Location":
                XamlUserType xamlUserType57 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointerCap");
				xamlMember = new XamlMember(this, "Location", "Windows.Foundation.Point");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_57_C1RadialGaugePointerCap_Location;
				xamlMember.Setter = set_57_C1RadialGaugePointerCap_Location;
                break;
            // StrokeThickness is Double on the pointer cap but Thickness on C1Ellipse; each long
            // name carries its own type name.
            case "C1.Xaml.Gauge.C1RadialGaugePointerCap.StrokeThickness":
                XamlUserType xamlUserType58 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGaugePointerCap");
				xamlMember = new XamlMember(this, "StrokeThickness", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_58_C1RadialGaugePointerCap_StrokeThickness;
				xamlMember.Setter = set_58_C1RadialGaugePointerCap_StrokeThickness;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCapFill":
                XamlUserType xamlUserType59 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerCapFill", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_59_C1RadialGauge_PointerCapFill;
				xamlMember.Setter = set_59_C1RadialGauge_PointerCapFill;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCapStroke":
                XamlUserType xamlUserType60 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerCapStroke", "Windows.UI.Xaml.Media.Brush");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_60_C1RadialGauge_PointerCapStroke;
				xamlMember.Setter = set_60_C1RadialGauge_PointerCapStroke;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCapStrokeThickness":
                XamlUserType xamlUserType61 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerCapStrokeThickness", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_61_C1RadialGauge_PointerCapStrokeThickness;
				xamlMember.Setter = set_61_C1RadialGauge_PointerCapStrokeThickness;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCapSize":
                XamlUserType xamlUserType62 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerCapSize", "Windows.Foundation.Size");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_62_C1RadialGauge_PointerCapSize;
				xamlMember.Setter = set_62_C1RadialGauge_PointerCapSize;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerOrigin":
                XamlUserType xamlUserType63 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerOrigin", "Windows.Foundation.Point");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_63_C1RadialGauge_PointerOrigin;
				xamlMember.Setter = set_63_C1RadialGauge_PointerOrigin;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCap":
                XamlUserType xamlUserType64 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				// PointerCap is typed UIElement (slot 31) and read-only.
				xamlMember = new XamlMember(this, "PointerCap", "Windows.UI.Xaml.UIElement");
				xamlMember.Getter = get_64_C1RadialGauge_PointerCap;
				xamlMember.SetIsReadOnly();
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.AspectRatio":
                XamlUserType xamlUserType65 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "AspectRatio", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_65_C1RadialGauge_AspectRatio;
				xamlMember.Setter = set_65_C1RadialGauge_AspectRatio;
                break;
            // Same read-only shape as the linear gauge's DefaultSize, but with its own getter
            // casting to C1RadialGauge.
            case "C1.Xaml.Gauge.C1RadialGauge.DefaultSize":
                XamlUserType xamlUserType66 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "DefaultSize", "Windows.Foundation.Size");
				xamlMember.Getter = get_66_C1RadialGauge_DefaultSize;
				xamlMember.SetIsReadOnly();
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.StartAngle":
                XamlUserType xamlUserType67 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "StartAngle", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_67_C1RadialGauge_StartAngle;
				xamlMember.Setter = set_67_C1RadialGauge_StartAngle;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.SweepAngle":
                XamlUserType xamlUserType68 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "SweepAngle", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_68_C1RadialGauge_SweepAngle;
				xamlMember.Setter = set_68_C1RadialGauge_SweepAngle;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.Radius":
                XamlUserType xamlUserType69 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "Radius", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_69_C1RadialGauge_Radius;
				xamlMember.Setter = set_69_C1RadialGauge_Radius;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.OffAngle":
                XamlUserType xamlUserType70 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "OffAngle", "Double");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_70_C1RadialGauge_OffAngle;
				xamlMember.Setter = set_70_C1RadialGauge_OffAngle;
                break;
            case "C1.Xaml.Gauge.C1RadialGauge.PointerCapStyle":
                XamlUserType xamlUserType71 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RadialGauge");
				xamlMember = new XamlMember(this, "PointerCapStyle", "Windows.UI.Xaml.Style");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_71_C1RadialGauge_PointerCapStyle;
				xamlMember.Setter = set_71_C1RadialGauge_PointerCapStyle;
                break;
            case "C1.Xaml.Gauge.C1Knob.InteractionMode":
                XamlUserType xamlUserType72 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1Knob");
				// Type name points at slot 37, the enum with three registered values.
				xamlMember = new XamlMember(this, "InteractionMode", "C1.Xaml.Gauge.KnobInteractionMode");
				xamlMember.SetIsDependencyProperty();
				xamlMember.Getter = get_72_C1Knob_InteractionMode;
				xamlMember.Setter = set_72_C1Knob_InteractionMode;
                break;
            case "C1.Xaml.Gauge.C1RegionKnob.PointerCapStyle":
                XamlUserType xamlUserType73 = (XamlUserType)GetXamlTypeByName("C1.Xaml.Gauge.C1RegionKnob");
				// No dependency-property flag here, unlike the C1RadialGauge.PointerCapStyle case;
				// its accessors cast to C1RegionKnob.
				xamlMember = new XamlMember(this, "PointerCapStyle", "Windows.UI.Xaml.Style");
				xamlMember.Getter = get_73_C1RegionKnob_PointerCapStyle;
				xamlMember.Setter = set_73_C1RegionKnob_PointerCapStyle;
                break;
            }
            // Null for unknown names; non-null results are cached by GetMemberByLongName.
            return xamlMember;
        }
    }//XamlTypeInfoProvider

}
