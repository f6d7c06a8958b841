/*
 * Decodes a simple glyph in this order: contour end points, instruction bytes, a run-length
 * encoded flag array, then delta-encoded x and y coordinates. Read expands the flags and turns
 * each delta into an absolute coordinate by carrying the previous point's value forward.
 * LoadContours, called lazily by the base class, splits the decoded points into one array per
 * contour using the end point indices.
 */
using System.Collections.Generic;

internal class OpenTypeSimpleGlyphData : OpenTypeGlyphDataBase
{
    private ushort[] m_EndPtsOfContours;
    private byte[] sbinstructions;
    private byte[] m_Flags;
    private short[] m_XCoordinates;
    private short[] m_YCoordinates;
    private int _pointCount;

    /// <summary>
    /// Flag bit 1 marks an on-curve point; the accessors below test bits 2, 4, 8, 16 and 32.
    /// </summary>
    public virtual bool IsOnCurve(int i)
    {
        return (GetFlags(i) & 1) != 0;
    }

    protected internal virtual bool IsXShort(int i)
    {
        return (GetFlags(i) & 2) != 0;
    }

    protected internal virtual bool IsYShort(int i)
    {
        return (GetFlags(i) & 4) != 0;
    }

    protected internal virtual bool IsRepeat(int i)
    {
        return (GetFlags(i) & 8) != 0;
    }

    protected internal virtual bool IsXSame(int i)
    {
        return (GetFlags(i) & 16) != 0;
    }

    protected internal virtual bool IsYSame(int i)
    {
        return (GetFlags(i) & 32) != 0;
    }

    public virtual byte GetFlags(int i)
    {
        return m_Flags[i];
    }

    public virtual short GetX(int i)
    {
        return m_XCoordinates[i];
    }

    public virtual short GetY(int i)
    {
        return m_YCoordinates[i];
    }

    public virtual ushort GetEndPoint(int i)
    {
        return m_EndPtsOfContours[i];
    }

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        // ContourCount is positive here, because CreateGlyph picks this class only for a positive
        // count.
        m_EndPtsOfContours = new ushort[ContourCount];
        for (int i = 0; i < m_EndPtsOfContours.Length; i++)
        {
            m_EndPtsOfContours[i] = reader.ReadUInt16();
        }

        ushort instructionLength = reader.ReadUInt16();
        sbinstructions = new byte[(int)instructionLength];
        for (int i = 0; i < sbinstructions.Length; i++)
        {
            sbinstructions[i] = reader.ReadByte();
        }

        // End point indices are inclusive and rising, so the last one plus one is the point count;
        // end points {3, 7} give 8.
        _pointCount = GetEndPoint(m_EndPtsOfContours.Length - 1) + 1;
        m_Flags = new byte[_pointCount];
        for (int i = 0; i < _pointCount; i++)
        {
            m_Flags[i] = reader.ReadByte();
            // With the repeat bit set, the next byte says how many following points reuse this
            // flag. Assigning to i inside the loop moves the outer loop past those points, and the
            // copying stops at the last point.
            if (IsRepeat(i))
            {
                byte flag = m_Flags[i];
                for (int k = reader.ReadByte() & 0xFF, m = 0; m < k && i + 1 < _pointCount; m++)
                {
                    m_Flags[i = i + 1] = flag;
                }
            }
        }

        m_XCoordinates = new short[_pointCount];
        for (int i = 0; i < _pointCount; i++)
        {
            // Each x starts from the previous point's value, so the stored values are deltas.
            if (i > 0)
            {
                m_XCoordinates[i] = m_XCoordinates[i - 1];
            }

            // A short delta is one unsigned byte whose sign comes from the same bit: set means
            // positive, clear means negative. For example, previous x 100 and byte 5 with the bit
            // clear give 95.
            if (IsXShort(i))
            {
                int xt = reader.ReadByte() & 0xFF;
                if (!IsXSame(i))
                {
                    xt = -xt;
                }

                m_XCoordinates[i] += (short)xt;
            }
            else if (!IsXSame(i))
            {
                // Without the short bit, a set same bit repeats the previous x, and a clear one
                // reads a signed 16-bit delta.
                m_XCoordinates[i] += reader.ReadInt16();
            }
        }

        // Y values follow the same rules with their own short and same bits.
        m_YCoordinates = new short[_pointCount];
        for (int i = 0; i < _pointCount; i++)
        {
            if (i > 0)
            {
                m_YCoordinates[i] = m_YCoordinates[i - 1];
            }

            if (IsYShort(i))
            {
                int yt = reader.ReadByte() & 0xFF;
                if (!IsYSame(i))
                {
                    yt = -yt;
                }

                m_YCoordinates[i] += (short)yt;
            }
            else if (!IsYSame(i))
            {
                m_YCoordinates[i] += reader.ReadInt16();
            }
        }
    }

    protected override void LoadContours()
    {
        contours = new List<OpenTypePointData[]>();

        int temp = 0;
        int j = 0;
        // The first contour holds end point 0 plus one points.
        OpenTypePointData[] points = new OpenTypePointData[GetEndPoint(0) + 1];
        contours.Add(points);

        for (int i = 0; i < _pointCount; i++)
        {
            points[j++] = new OpenTypePointData(this, i);
            if (i == GetEndPoint(temp))
            {
                // After the last contour's end point the loop stops, so no points beyond it are
                // read.
                if (temp == m_EndPtsOfContours.Length - 1)
                {
                    break;
                }

                temp++;
                // Later contours hold the difference between consecutive end points: with end
                // points {3, 7}, the second array has 4 points.
                points = new OpenTypePointData[GetEndPoint(temp) - GetEndPoint(temp - 1)];
                contours.Add(points);
                j = 0;
            }
        }
    }
}
