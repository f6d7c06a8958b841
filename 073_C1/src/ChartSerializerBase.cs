#region Imports
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;
#endregion Imports

#region Serialization
/// <summary>
/// Shared base class for XML persistence. Subclasses supply serializer settings, the state to apply
/// after a load, and cleanup.
/// </summary>
[Browsable(false)]
internal class ChartSerializerBase
{
	#region persistant method
	public void SetSavedXml(string value)
	{
		_chartString = value;
	}
	#endregion
	#region private fields
	private string _chartString = string.Empty;
	#endregion

	#region constructors
	public ChartSerializerBase()
	{
	}
	#endregion

	#region public methods
	public virtual void ConfigureSerializer(Serializer saveStyle)
	{
	}

	/// <summary>
	/// Returns the serialized object as an XmlString
	/// </summary>
	/// <returns>XML string containing the serialized chart. The string can be saved to an xml file, and loaded at runtime.</returns>
	public virtual string SerializeToString(bool formatting)
	{
		MemoryStream sm1 = new MemoryStream();
		Serializer sz1 = new Serializer();
		if (formatting)
		{
			sz1.Formatting = System.Xml.Formatting.Indented;
			sz1.Indentation = 2;
		}
		this.ConfigureSerializer(sz1);
		XmlTextWriter wl1;
		string strTemp = "";
		// The writer is returned through the out parameter; it is closed only after the stream has
		// been read back.
		sz1.Serialize(sm1,this,null,out wl1);
		sm1.Seek(0,SeekOrigin.Begin);
		StreamReader rd1 = new StreamReader(sm1);
		strTemp = rd1.ReadToEnd();
		rd1.Close();
		wl1.Close();
		return strTemp;
	}

	/// <summary>
	/// Returns the serialized object as an XmlString.
	/// </summary>
	/// <returns>XML string containing the serialized chart. The string can be saved to an xml file, and loaded at runtime.</returns>
	public virtual string ToXmlString()
	{
		return this.SerializeToString(false);
	}

	/// <summary>
	/// Re-initializes the chart with an xml string.
	/// </summary>
	/// <param name="strVal">XML string.</param>
	public virtual void LoadFromXml(string strVal)
	{
		if (strVal == null || strVal.Length == 0)
			return;
		try
		{
			MemoryStream sm1 = new MemoryStream();
			StreamWriter sw1 = new StreamWriter(sm1);
			sw1.Write(strVal);
			sw1.Flush();
			sm1.Seek(0,SeekOrigin.Begin);
			Serializer sz1 = new Serializer();
			this.ConfigureSerializer(sz1);
			ChartSerializerBase c3pb = (ChartSerializerBase) sz1.Deserialize(sm1,this.GetType());
			sw1.Close();
			sm1.Close();
			this.ApplyState(c3pb);
		}
		finally
		{
			this.ResetState();
		}
	}

	/// <summary>
	/// Loads the string last stored by SetSavedXml; the default empty string does nothing.
	/// </summary>
	public virtual void ReloadSavedXml()
	{
		this.LoadFromXml(_chartString);
	}
	#endregion

	#region protected methods
	protected virtual void ApplyState(ChartSerializerBase bagSource)
	{
	}
	protected virtual void ResetState()
	{}
	#endregion

	#region file methods
	public virtual void LoadFromFile(string fileName)
	{
		StreamReader reader = File.OpenText(fileName);
		string xml = reader.ReadToEnd();
		reader.Close();
		this.LoadFromXml(xml);
	}

	public virtual void SaveToFile(string fileName)
	{
		// Files are always written indented, unlike ToXmlString, which writes without formatting.
		StreamWriter writer = File.CreateText(fileName);
		writer.Write(this.SerializeToString(true));
		writer.Close();
	}
	#endregion
}
#endregion
