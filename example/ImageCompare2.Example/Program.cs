/*
 * Builds a grey thumbnail of each of two images named on the command line, normalises both and
 * prints Imagethumb's plain and rotation-aware difference scores between them. It then writes the
 * first thumbnail to bytes, reads them into a new Imagethumb and prints that copy's difference
 * from the original. ShowDialog blocks, so the about box must be closed before any comparison
 * runs.
 */
using System;

namespace ImageCompare2.Example
{
    static class Program
    {
        // Shows the about box, then compares two images as a caller of Imagethumb would.
        [STAThread]
        static void Main(string[] args)
        {
            new aboutForm().ShowDialog();
            if (args.Length != 2)
            {
                Console.WriteLine("usage: ImageCompare2.Example.exe image1 image2");
                return;
            }
            Imagethumb first = makeThumb(args[0]);
            Imagethumb second = makeThumb(args[1]);
            first.normalise();
            second.normalise();
            Console.WriteLine("calcDif: {0}", first.calcDif(second));
            Console.WriteLine("calcDifRot: {0}", first.calcDifRot(second));
            byte[] bytes = first.toArray();
            Imagethumb copy = new Imagethumb();
            // toArray keeps one byte per value, so the difference printed for the copy shows the
            // rounding lost in that round trip.
            copy.fromArray(bytes);
            Console.WriteLine("toArray: {0} bytes; calcDif of the copy: {1}", bytes.Length, copy.calcDif(first));
        }

        // Scales the image so that its longer side is 32 pixels; each value is (R + G + B) / 765.
        static Imagethumb makeThumb(string path)
        {
            int x, y;

            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(path))
            {
                int longer = Math.Max(image.Width, image.Height);
                // A 640 × 480 image gives w = 640 * 32 / 640 = 32 and h = 480 * 32 / 640 = 24;
                // Max(1, ...) stops a very thin image from getting a side of zero.
                int w = Math.Max(1, image.Width * 32 / longer);
                int h = Math.Max(1, image.Height * 32 / longer);
                using (System.Drawing.Bitmap small = new System.Drawing.Bitmap(image, w, h))
                {
                    Imagethumb thumb = new Imagethumb(w, h);
                    for (y = 0; y < h; y++)
                    {
                        for (x = 0; x < w; x++)
                        {
                            System.Drawing.Color c = small.GetPixel(x, y);
                            // 765 is 3 × 255, so white gives 1, black gives 0 and every other
                            // colour falls between.
                            thumb.val[x, y] = (c.R + c.G + c.B) / 765f;
                        }
                    }
                    return thumb;
                }
            }
        }
    }
}
