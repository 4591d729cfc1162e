/*
 * Holds a grid of float values indexed [x, y] for comparing images. Callers fill val, normalise
 * maps it into the range 0 to 1, and calcDif or calcDifRot scores the mean absolute difference
 * against another grid, where lower means more alike. toArray and fromArray store a grid as a
 * width byte, a height byte, then one byte per cell in row order. A grid made by the parameterless
 * constructor or reset has zero size and reports isNull.
 */
using System;

internal class Imagethumb
{
    /// <summary>
    /// Indexed [x, y] with x below Width and y below Height; the parameterless constructor leaves
    /// it null.
    /// </summary>
    public float[,] val;
    public int Width, Height;

    // constructor
    public Imagethumb(int w0, int h0)
    {
        Width = w0;
        Height = h0;
        val = new float[Width, Height];
    }

    // constructor
    public Imagethumb()
    {
        reset();
    }

    public void reset()
    {
        Width = 0;
        Height = 0;
    }

    /// <summary>
    /// Maps (x, y) through orientation 1 to 5 or unchanged for any other value. Example with Width
    /// 4: orient 1 and x 0 reads column 3. Coordinates that map outside the grid give 0 instead of
    /// throwing.
    /// </summary>
    public float getVal(int x, int y, int orient)
    {
        int x0, y0;

        switch (orient)
        {
            case 1: // flip vertical
                x0 = Width - 1 - x;
                y0 = y;
                break;
            case 2: // flip horizontal
                x0 = x;
                y0 = Height - 1 - y;
                break;
            case 3: // flip both
                x0 = Width - 1 - x;
                y0 = Height - 1 - y;
                break;
            case 4: // rotate left
                x0 = Width - 1 - y;
                y0 = x;
                break;
            case 5: // rotate right
                x0 = y;
                y0 = Height - 1 - x;
                break;
            default:
                x0 = x;
                y0 = y;
                break;
        }
        if (x0 >= 0 && x0 < Width && y0 >= 0 && y0 < Height)
        {
            return val[x0, y0];
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Fixes [mean - 3 sd, mean + 3 sd] to [0, 1] and clamps. Example: mean 0.5, sd 0.1 gives min
    /// 0.2, range 0.6, so 0.5 stays 0.5 and 0.9 (1.17) becomes 1. A flat grid has sd 0, so range
    /// becomes 1 and every cell becomes 0.
    /// </summary>
    public void normalise()
    {
        int x, xx, y, yy;
        float v;
        float av, sd;
        float min, range;

        av = 0;
        for (y = 0; y < Height; y++)
        {
            for (x = 0; x < Width; x++)
            {
                av += val[x, y];
            }
        }
        av /= Width * Height;
        v = 0;
        for (yy = 0; yy < Height; yy++)
        {
            for (xx = 0; xx < Width; xx++)
            {
                v += (float)Math.Pow(val[xx, yy] - av, 2);
            }
        }
        sd = (float)Math.Sqrt(v / (Width * Height));
        min = av - 3 * sd;
        range = 6 * sd;
        if (range <= 0)
        {
            range = 1;
        }
        for (yy = 0; yy < Height; yy++)
        {
            for (xx = 0; xx < Width; xx++)
            {
                v = (val[xx, yy] - min) / range;
                if (v < 0)
                {
                    v = 0;
                }
                if (v > 1)
                {
                    v = 1;
                }
                val[xx, yy] = v;
            }
        }
    }

    /// <summary>
    /// Compares only the centred overlap of the two grids. Example: Width 10 against thumb.Width 8
    /// gives nx 8 and cx 1, so columns 1 to 8 here meet columns 0 to 7 there. An odd difference
    /// rounds the offset down: 9 against 8 gives cx 0.
    /// </summary>
    public float calcDif(Imagethumb thumb)
    {
        int xx, yy;
        int nx = Width;
        int ny = Height;
        float sd = 0;
        int cx = 0, rx = 0, cy = 0, ry = 0;

        if (Width != thumb.Width)
        {
            if (Width < thumb.Width)
            {
                nx = Width;
                rx = (thumb.Width - Width) / 2;
            }
            else
            {
                nx = thumb.Width;
                cx = (Width - thumb.Width) / 2;
            }
        }
        if (Height != thumb.Height)
        {
            if (Height < thumb.Height)
            {
                ny = Height;
                ry = (thumb.Height - Height) / 2;
            }
            else
            {
                ny = thumb.Height;
                cy = (Height - thumb.Height) / 2;
            }
        }
        for (yy = 0; yy < ny; yy++)
        {
            for (xx = 0; xx < nx; xx++)
            {
                sd += Math.Abs(thumb.val[rx + xx, ry + yy] - getVal(cx + xx, cy + yy, 0));
            }
        }
        return sd / (nx * ny);
    }

    public float calcDifRot(Imagethumb thumb)
    {
        float sd, sdh, sdv;
        int x, y;
        float num;

        // Two landscape or two portrait grids get the worst score, 1, without comparing. Square
        // grids skip this check.
        if (((Width > Height) && (thumb.Width > thumb.Height)) || ((Width < Height) && (thumb.Width < thumb.Height)))
        {
            return 1;
        }
        // Divides by the overlap size, but the loops visit every cell of thumb. Cells outside this
        // grid read as 0 through getVal and add the thumb value to the sum.
        num = Math.Min(Width, thumb.Height) * Math.Min(Height, thumb.Width);
        sd = 0;
        for (y = 0; y < thumb.Height; y++)
        {
            for (x = 0; x < thumb.Width; x++)
            {
                sd += Math.Abs(thumb.val[x, y] - getVal(x, y, 4));
            }
        }
        sdh = sd / num;
        sd = 0;
        for (y = 0; y < thumb.Height; y++)
        {
            for (x = 0; x < thumb.Width; x++)
            {
                sd += Math.Abs(thumb.val[x, y] - getVal(x, y, 5));
            }
        }
        sdv = sd / num;
        // Returns the better of the left and right rotation scores.
        return Math.Min(sdh, sdv);
    }

    public bool isNull()
    {
        return Width == 0 && Height == 0;
    }

    /// <summary>
    /// Expects values in [0, 1], as normalise leaves them, and dimensions up to 255, so that each
    /// one fits in a single byte.
    /// </summary>
    public byte[] toArray()
    {
        int count;
        int x, y;
        byte[] imagesumarray;

        imagesumarray = new byte[Width * Height + 2];
        count = 0;
        imagesumarray[count] = (byte)Width;
        count++;
        imagesumarray[count] = (byte)Height;
        count++;
        for (y = 0; y < Height; y++)
        {
            for (x = 0; x < Width; x++)
            {
                imagesumarray[count] = (byte)(int)(val[x, y] * 255.0);
                count++;
            }
        }
        return imagesumarray;
    }

    /// <summary>
    /// Reads the layout toArray writes and needs at least Width * Height + 2 bytes. Values come
    /// back in steps of 1/255.
    /// </summary>
    public void fromArray(byte[] imagesumarray)
    {
        int count, x, y;

        count = 0;
        Width = imagesumarray[count];
        count++;
        Height = imagesumarray[count];
        count++;
        val = new float[Width, Height];
        for (y = 0; y < Height; y++)
        {
            for (x = 0; x < Width; x++)
            {
                val[x, y] = (float)(imagesumarray[count] / 255.0);
                count++;
            }
        }
    }
}
