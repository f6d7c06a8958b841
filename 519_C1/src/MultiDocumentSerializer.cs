/*
 * Thin wrapper over the generic Serializer that loads or saves a C1MultiDocument from a stream or
 * a file, always passing the C1dx format.
 */
using System;
using C1.Win;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.IO;

internal class MultiDocumentSerializer : Serializer
{
  public void DeserializeC1dx(Stream stream, C1MultiDocument doc)
  {
    Deserialize(stream, doc, BeldaTorFormatEnum.C1dx);
  }

  public void DeserializeC1dx(String fileName, C1MultiDocument doc)
  {
    Deserialize(fileName, doc, BeldaTorFormatEnum.C1dx);
  }

  public void SerializeC1dx(Stream stream, C1MultiDocument doc)
  {
    Serialize(stream, doc, BeldaTorFormatEnum.C1dx);
  }

  public void SerializeC1dx(String fileName, C1MultiDocument doc)
  {
    Serialize(fileName, doc, BeldaTorFormatEnum.C1dx);
  }
}
