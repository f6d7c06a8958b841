using System;
using System.ComponentModel;
using C1.Win.GaldaZo;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using C1.Framework;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;
using C1.Win.GaldaZo.GrapeCity.Editors;
using C1.Win.GaldaZo.GrapeCity.Resources;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
    /// <summary>
    /// Specifies where to output Reading String.
    /// </summary>
    [TypeConverter(typeof(ReadingStringOutputConverter))]
    public struct ReadingStringOutput
    {
        private object _target;
        private ReadingStringOutputMode _mode;
        private bool _enableAlphabetReadingMapping;

        /// <summary>
        /// Gets the default value that indicates that RedingString will not be output.
        /// </summary>
        /// <returns>The default value that indicates that RedingString will not be output.</returns>
        public static ReadingStringOutput None
        {
            get
            {
                // All fields are left at their defaults: a null target, the zero value of
                // ReadingStringOutputMode and mapping disabled.
                return new ReadingStringOutput { };
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReadingStringOutput"/>.
        /// </summary>
        /// <param name="outputTarget">
        /// A <see cref="Control"/> instance that receives the ReadingStirng or an event handler 
        /// that processes the ResultString.</param>
        /// <param name="outputMode">A value that specifies how to output the ReadingString.</param>
        public ReadingStringOutput(object outputTarget, ReadingStringOutputMode outputMode)
            : this(outputTarget, outputMode, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ReadingStringOutput"/>.
        /// </summary>
        /// <param name="outputTarget">
        /// A <see cref="Control"/> instance that receives the ReadingStirng or an event handler 
        /// that processes the ResultString.</param>
        /// <param name="outputMode">A value that specifies how to output the ReadingString.</param>
        /// <param name="enableAlphabetReadingMapping">
        /// Indicates whether to enable <see cref="AlphabetReadingMap"/> or not.
        /// </param>
        public ReadingStringOutput(object outputTarget, ReadingStringOutputMode outputMode, bool enableAlphabetReadingMapping)
        {
            // The target is stored as a plain object, so it may be a Control or anything else,
            // such as an event handler.
            this._target = outputTarget;
            this._mode = outputMode;
            this._enableAlphabetReadingMapping = enableAlphabetReadingMapping; 
        }

        /// <summary>
        /// Gets or sets an instance of <see cref="Control"/>that receives the ReadingStirng.
        /// </summary>
        /// <value>
        /// Sets or gets the <see cref="Control"/> that receives the ReadingString.
        /// The default value is a null referenece (<c>Nothing</c> in Visual Basic).
        /// </value>
        [LocalizedDescription("ReadingStringOutput.TargetControl")]
        public Control TargetControl
        {
            get
            {
                // Returns null both when no target is set and when the target is not a Control.
                if (_target == null) return null;
                return _target as Control;
            }
            set
            {
                _target = value;
            }
        }

        /// <summary>
        /// Exposes the raw target, including non-Control values, and is hidden from the property
        /// grid.
        /// </summary>
        [Browsable(false)]
        public object Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value that indicates how to output the ReadingString.
        /// </summary>
        /// <value>
        /// A <see cref="ReadingStringOutputMode"/> value that indicates where to output the ReadingString. 
        /// The default value is <see cref="ReadingStringOutputMode.OutputToTargetControl"/>.
        /// </value>
        [LocalizedDescription("ReadingStringOutput.OutputMode")]
        public ReadingStringOutputMode OutputMode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to enable <see cref="AlphabetReadingMap"/> or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if enable <see cref="AlphabetReadingMap"/>; otherwise, <c>false</c>. The default is <c>false</c>. 
        /// </value>
        [LocalizedDescription("ReadingStringOutput.EnableAlphabetReadingMapping")]
        public bool EnableAlphabetReadingMapping
        {
            get
            {
                return _enableAlphabetReadingMapping; 
            }
            set
            {
                _enableAlphabetReadingMapping = value; 
            }
        }

        public override bool Equals(object obj)
        {
            // Boxed values of other types are never equal, so this does not throw on a foreign
            // object.
            return (obj is ReadingStringOutput) && (this == (ReadingStringOutput)obj);
        }

        public static bool operator == (ReadingStringOutput a, ReadingStringOutput b)
        {
            // Targets are compared by reference, so two outputs are equal only when they point at
            // the same object.
            return a._target == b._target &&
                    a.OutputMode == b.OutputMode &&
                        a.EnableAlphabetReadingMapping == b.EnableAlphabetReadingMapping;
        }

        public static bool operator != (ReadingStringOutput a, ReadingStringOutput b)
        {
            return !(a == b);
        }

        public override int GetHashCode()
        {
            // Equal values may give different hash codes here, so do not use this struct as a
            // dictionary key or in a hash set.
            return base.GetHashCode();
        }
    }
}

internal class ReadingStringOutputConverter : TypeConverter
{
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(InstanceDescriptor))
            return true;

        if (destinationType == typeof(string))
            return true;

        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if ((destinationType == typeof(InstanceDescriptor)) && (value is ReadingStringOutput))
        {
            ReadingStringOutput readingOutput = (ReadingStringOutput)value;
            // Looks up the three-argument constructor with a Control first parameter; it binds to
            // the object overload, so the lookup still succeeds.
            ConstructorInfo ctor = typeof(ReadingStringOutput).GetConstructor(new Type[] { typeof(Control), typeof(ReadingStringOutputMode), typeof(bool) });
            if (ctor != null)
            {
                // A target that is not a Control is written as null here, so the designer code
                // cannot restore such a target.
                return new InstanceDescriptor(ctor, new object[] { readingOutput.TargetControl, readingOutput.OutputMode, readingOutput.EnableAlphabetReadingMapping });
            }
        }

        if ((destinationType == typeof(string)) && (value is ReadingStringOutput))
        {
            ReadingStringOutput readingOutput = (ReadingStringOutput)value;

            // An output with a target that is not a Control shows the same localized "none" text
            // as the default.
            if (readingOutput == ReadingStringOutput.None || readingOutput.TargetControl == null)
            {
                return SR<Strings>.GetString("Ime.NoneReadingStringOutput"); 
            }
            
            // Example result: "[ReadingStringOutput TargetControl=textBox1,
            // OutputMode=OutputToTargetControl, EnableAlphabetReadingMapping=False]".
            return "[ReadingStringOutput TargetControl=" + readingOutput.TargetControl.Name +
                                ", OutputMode=" + readingOutput.OutputMode.ToString() +
                                    ", EnableAlphabetReadingMapping=" + readingOutput.EnableAlphabetReadingMapping + "]";
        }
        return base.ConvertTo(context, culture, value, destinationType);
    }

    public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    /// <summary>
    /// The dictionary must hold all three keys with values of the right types, or the casts throw.
    /// </summary>
    public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
    {
        return new ReadingStringOutput(
            (Control)propertyValues["TargetControl"],
            (ReadingStringOutputMode)propertyValues["OutputMode"],
            (bool)propertyValues["EnableAlphabetReadingMapping"]);
    }

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
        // Fixes the order in which the three properties appear when the value is expanded in the
        // property grid.
        return TypeDescriptor.GetProperties(value, attributes).Sort(new string[] { "TargetControl", "OutputMode", "EnableAlphabetReadingMapping" });
    }

    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
        return true;
    }
}
