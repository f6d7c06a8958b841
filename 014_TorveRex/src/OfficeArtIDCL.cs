/// <summary>
/// Fills its fields with four reads in sequence from a FontDataReader: the first two values
/// together form a FontVersion, the third becomes the publicly readable cidclDrawing, and the
/// fourth is stored privately.
/// </summary>
internal class OfficeArtIDCL : OffsetEntry
{
  private FontVersion _rupldDrawingGroup;
  private byte _cidclDrawing;
  private byte _fReserved;

  private FontVersion rupldDrawingGroup
  {
    get => _rupldDrawingGroup;
    set => _rupldDrawingGroup = value;
  }

  public byte cidclDrawing
  {
    get => _cidclDrawing;
    private set => _cidclDrawing = value;
  }

  private byte fReserved
  {
    get => _fReserved;
    set => _fReserved = value;
  }

  /// <summary>Конструктор класса </summary>
  public OfficeArtIDCL()
    : base(0L)
  {
  }

  public override void Read(FontDataReader stm)
  {
    ushort msoIdGroup = stm.ReadCard8();
    ushort idclMax = stm.ReadCard8();
    // The first value read is passed as the first constructor argument, so swapping the two reads
    // would swap the fields inside the FontVersion.
    this.rupldDrawingGroup = new FontVersion(msoIdGroup, idclMax);
    this.cidclDrawing = stm.ReadCard8();
    this.fReserved = stm.ReadOffset8();
  }
}
