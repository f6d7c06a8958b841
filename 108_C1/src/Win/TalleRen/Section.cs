using System;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Text placed at X,Y for one field.
	/// </summary>
	class FieldEntry
	{
		internal Field SourceField;
		internal string Text;
		internal int Index;
		internal double X;
		internal double Y;
		internal double SourceHeight;
		internal double SourceTop;
		/// <summary>
		/// SourceHeight and SourceTop are read from the field once, here, so later changes to the
		/// field don't reach this entry.
		/// </summary>
		internal FieldEntry(Field field,string text,int index,double x,double y)
		{
			SourceField=field;
			Text=text;
			Index=index;
			X=x;
			Y=y;
			SourceHeight=field._height;
			SourceTop=field._top;
		}	
	}
	/// <summary>
	/// special wrapper class for Group object.
	/// </summary>
	class GroupEntry
	{
		internal Group Owner;
		internal int Level;
		/// <summary>
		/// value of the group
		/// </summary>
		internal object Value;
		internal bool Processed;
		internal GroupEntry(Group owner,int level,object value)
		{
			Owner=owner;
			Level=level;
			Value=value;
			// Every entry starts unprocessed.
			Processed=false;
			// if group value is null, set it to empty one
			if (Value==null)
				Value=string.Empty;
		}
	}
}
