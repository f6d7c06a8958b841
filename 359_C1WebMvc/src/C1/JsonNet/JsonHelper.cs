/*
 * Entry points that wrap a JsonWriter or JsonReader around a string: serialization writes into a
 * StringWriter, and deserialization first turns hex Unicode escapes back into characters and then
 * parses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using C1.Web.Mvc.Serialization;

namespace C1.JsonNet
{
  public static class JsonHelper
  {
    #region Serialize
    public static string SerializeObject(object obj, JsonSetting js = null)
    {
      using (var sw = new StringWriter())
      {
        var jw = new JsonWriter(sw, js ?? new JsonSetting());
        jw.WriteValue(obj, true);
        return sw.ToString();
      }
    }

    public static string SerializeObject(object obj, IList<JsonConverter> jsCters)
    {
      if(jsCters == null)
        return SerializeObject(obj); 
      var js = new JsonSetting();
      // Clears whatever converters a new JsonSetting starts with, so only the given list applies;
      // a null list falls back to default settings.
      js.Converters.Clear();
      foreach(var jsCter in jsCters)
      {
        js.Converters.Add(jsCter);
      }
      return SerializeObject(obj, js);
    }

    public static string SerializeObject(object obj, JsonResolver resolver)
    {
      var js = new JsonSetting();
      js.Resolver = resolver;
      return SerializeObject(obj, js);
    }
    #endregion

    #region Deserialize
    public static T DeserializeObject<T>(string strJson, JsonSetting js = null)
    {
      using (var sr = new StringReader(strJson.FromHexUnicode()))
      {
        var jr = new JsonReader(sr, js ?? new JsonSetting());
        return jr.ReadValue<T>();
      }
    }

    public static object DeserializeObject(string strJson, JsonSetting js = null)
    {
      return DeserializeObject(strJson, null, js);
    }

    public static object DeserializeObject(string strJson, Type type, JsonSetting js = null)
    {
      // Empty or null text gives null here, while the generic overload has no such check and
      // passes the text straight to the reader.
      if (string.IsNullOrEmpty(strJson))
        return null;
      using (var sr = new StringReader(strJson.FromHexUnicode()))
      {
        var jr = new JsonReader(sr, js ?? new JsonSetting());
        return jr.ReadValue(type);
      }
    }
    #endregion
  }
}
