/*
 * Reads a composite glyph, whose outline is assembled from other glyphs in the same glyph table.
 * Read parses component records one after another until a record's flags lack MORE_COMPONENTS,
 * then reads the trailing instruction bytes if any component asked for them. LoadContours, run
 * lazily by the base class, fetches each referenced glyph through OpenTypeGlyphTable.GetGlyph,
 * transforms its points with the component's Matrix and appends the resulting contours in
 * component order. Nested composites resolve through the same path, because each referenced glyph
 * loads its own contours.
 */
using System.Collections.Generic;

internal class OpenTypeComponentGlyphData : OpenTypeGlyphDataBase
{
    /// <summary>
    /// Bit masks tested against each component's flags.
    /// </summary>
    private const int ARGS_ARE_WORDS = 1;
    private const int ARGS_ARE_XY_VALUES = 2;
    private const int ROUND_XY_TO_GRID = 4;
    private const int WE_HAVE_A_SCALE = 8;
    private const int MORE_COMPONENTS = 32;
    private const int WE_HAVE_AN_X_AND_Y_SCALE = 64;
    private const int WE_HAVE_A_TWO_BY_TWO = 128;
    private const int WE_HAVE_INSTRUCTIONS = 256;
    private const int USE_MY_METRICS = 512;
    private const int OVERLAP_COMPONENT = 1024;

    /// <summary>
    /// Component records in file order; LoadContours keeps this order for the output contours.
    /// </summary>
    private ComponentGlyphData[] m_Components;
    private byte[] m_Instructions;

    private OpenTypeGlyphTable _glyphTable;

    public ushort GetComponentFlags(int index)
    {
        return m_Components[index].flags;
    }

    public ushort GetComponentGlyphIndex(int index)
    {
        return m_Components[index].glyphIndex;
    }

    protected internal byte[] Instructions
    {
        set
        {
            this.m_Instructions = value;
        }
    }

    public OpenTypeComponentGlyphData(OpenTypeGlyphTable glyphTable)
    {
        this._glyphTable = glyphTable;
    }

    protected override void LoadContours()
    {
        contours = new List<OpenTypePointData[]>();
        for (int i = 0; i < this.m_Components.Length; i++)
        {
            // Referenced glyphs that cannot be loaded, such as empty ones, are skipped and add no
            // contours.
            OpenTypeGlyphDataBase glyphDataBase = this._glyphTable.GetGlyph(this.m_Components[i].glyphIndex);
            if (glyphDataBase != null)
            {
                foreach (OpenTypePointData[] points in glyphDataBase.Contours)
                {
                    OpenTypePointData[] newPoints = new OpenTypePointData[points.Length];
                    for (int j = 0; j < points.Length; j++)
                    {
                        // Transform returns new points, so the referenced glyph's cached contours
                        // stay unchanged.
                        newPoints[j] = points[j].Transform(m_Components[i].Matrix);
                    }

                    contours.Add(newPoints);
                }

            }
        }
    }

    public override void Read(FontDataReader reader)
    {
        base.Read(reader);
        List<ComponentGlyphData> components = new List<ComponentGlyphData>();
        ComponentGlyphData component = null;
        bool haveInstructions = false;

        do
        {
            component = new ComponentGlyphData();
            component.flags = reader.ReadUInt16();
            component.glyphIndex = reader.ReadUInt16();

            // ARGS_ARE_WORDS selects 16-bit arguments instead of single-byte ones.
            // ARGS_ARE_XY_VALUES decides whether they become offsets for the matrix or are kept in
            // arg1 and arg2, which Matrix does not use.
            if ((component.flags & ARGS_ARE_WORDS) != 0)
            {
                if ((component.flags & ARGS_ARE_XY_VALUES) != 0)
                {
                    component.xOffset = reader.ReadInt16();
                    component.yOffset = reader.ReadInt16();
                }
                else
                {
                    component.arg1 = reader.ReadInt16();
                    component.arg2 = reader.ReadInt16();
                }
            }
            else
            {
                if ((component.flags & ARGS_ARE_XY_VALUES) != 0)
                {
                    component.xOffset = reader.ReadChar();
                    component.yOffset = reader.ReadChar();
                }
                else
                {
                    component.arg1 = reader.ReadChar();
                    component.arg2 = reader.ReadChar();
                }
            }

            // Scale values are 2.14 fixed point, so dividing by 16384 gives the factor: 0x2000
            // becomes 0.5 and -16384 becomes -1. The branches are tried in this order, so only the
            // first flag that is set counts.
            if ((component.flags & WE_HAVE_A_SCALE) != 0)
            {
                component.scaleX = reader.ReadInt16() / 16384f;
                component.scaleY = component.scaleX;
            }
            else if ((component.flags & WE_HAVE_AN_X_AND_Y_SCALE) != 0)
            {
                component.scaleX = reader.ReadInt16() / 16384f;
                component.scaleY = reader.ReadInt16() / 16384f;
            }
            else if ((component.flags & WE_HAVE_A_TWO_BY_TWO) != 0)
            {
                component.scaleX = reader.ReadInt16() / 16384f;
                component.scale01 = reader.ReadInt16() / 16384f;
                component.scale10 = reader.ReadInt16() / 16384f;
                component.scaleY = reader.ReadInt16() / 16384f;
            }

            // Only the presence of instructions is noted here; the bytes themselves follow after
            // the last component.
            if ((component.flags & WE_HAVE_INSTRUCTIONS) != 0)
            {
                haveInstructions = true;
            }

            components.Add(component);
        } while ((component.flags & MORE_COMPONENTS) != 0);

        this.m_Components = components.ToArray();

        byte[] newInstructions = null;
        if (haveInstructions)
        {
            newInstructions = new byte[reader.ReadInt16()];
            for (int j = 0; j < newInstructions.Length; j++)
            {
                newInstructions[j] = reader.ReadByte();
            }
        }
        else
        {
            // Without instructions, an empty array is stored rather than null.
            newInstructions = new byte[0];
        }

        this.Instructions = newInstructions;
    }
}
