/*
 * One tab stop, made of a position given as a Unit, an alignment and a fill character. The public
 * constructors and the Position setter reject an auto Unit by throwing. The private parameterless
 * constructor gives serialization the same defaults that the DefaultValue attributes declare.
 * CopyFrom copies all three fields from another tab stop.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Xml.Serialization;

namespace C1.FenleVelClient
{
	using CollectionBase = System.Collections.CollectionBase;
	using C1.FenleVelClient;
	using C1.FenleVelClient.Serialization;
		/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Position/Normal/*' />
		[
			C1ClassSerialization(true)
		]
		internal class TabPosition
		{
			/// <summary>
			/// These constants repeat the values written literally in the attributes and
			/// constructors; a change to one needs matching changes to the others.
			/// </summary>
			internal const TabAlignmentEnum DEFAULT_ALIGNMENT = TabAlignmentEnum.Left;
			internal const char DEFAULT_FILLCHAR = ' ';

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Position/Normal/*' />
			[
				XmlAttribute("Position")
			]
			private Unit _Position;

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Alignment/Normal/*' />
			[
				XmlAttribute("Alignment"),
				DefaultValue( TabAlignmentEnum.Left )
			]
			private TabAlignmentEnum _Align;

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/FillChar/Normal/*' />
			[
				XmlAttribute("FillChar"),
				DefaultValue( ' ' )
			]
			private char _FillChar;

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Position/ErrorsCtor/*' />
			private TabPosition()
			{
				// The defaults match the DefaultValue attributes, so a deserialized tab stop that
				// omits those attributes gets Left and a space; the position keeps its default
				// Unit.
				_Align = TabAlignmentEnum.Left;
				_FillChar = ' ';
			}
			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Alignment/Constructor/*' />
			public TabPosition(Unit position, TabAlignmentEnum align) : this(position, align, ' ')
			{
			}

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/FillChar/Set/*' />
			public TabPosition(Unit position, TabAlignmentEnum align, char fillChar)
			{
				// The auto check runs before any field is assigned, so a rejected position leaves
				// no partly built tab stop.
				if (position.IsAuto)
				{
					throw new Exception(string.Format("The tab position can't be specified as {0}.", "auto"));
				}

				_Position = position;	
				_Align = align;
				_FillChar = fillChar;
			}		

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Alignment/Constructor/*' />
			public TabPosition(Unit position) : this(position, TabAlignmentEnum.Left)
			{
			}		

			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/FillChar/Copy/*' />
			public void CopyFrom(TabPosition src)
			{
				// The source must not be null, because its fields are read directly; position,
				// alignment and fill character are all overwritten.
				_Position = src._Position;
				_Align = src._Align;
				_FillChar = src._FillChar;
			}
		
			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Position/ErrorsSet/*' />
			public Unit Position
			{
				get
				{
					return(_Position);
				}
				set
				{
					// A rejected value throws before the assignment, so the previous position is
					// kept.
					if (value.IsAuto)
					{
						throw new Exception(string.Format("The tab position can't be specified as {0}.", "auto"));
					}
					_Position = value;
				}
			}
			
			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/Alignment/Background/*' />
			public TabAlignmentEnum Alignment
			{
				get
				{
					return(_Align);
				}
				set
				{
					_Align = value;
				}
			}
			
			/// <include file='Doc/TabPosition.xml' path='TabPosition/Test/FillChar/Normal/*' />
			public char FillChar
			{
				get
				{
					return(_FillChar);
				}
				set
				{
					_FillChar = value;
				}
			}
	}
}
