/*
 * xUnit tests pin Imagethumb's behaviour: normalise, calcDif over the centred overlap, calcDifRot
 * on quarter-turned pairs, getVal in each orientation and the byte round trip of toArray and
 * fromArray. Most tests build grids through make, which fills val from a flat list, or through
 * sample, a fixed 3 × 2 grid.
 */
using Xunit;

namespace ImageCompare2.Tests
{
    public class ImagethumbTests
    {
        // Values given row by row, as toArray stores them.
        static Imagethumb make(int w, int h, params float[] values)
        {
            Imagethumb thumb = new Imagethumb(w, h);
            for (int i = 0; i < values.Length; i++)
            {
                // i % w is the column and i / w the row; with w = 3, i = 4 lands in val[1, 1].
                thumb.val[i % w, i / w] = values[i];
            }
            return thumb;
        }

        // 3 × 2:  .1 .2 .3 / .4 .5 .6
        static Imagethumb sample()
        {
            return make(3, 2, .1f, .2f, .3f, .4f, .5f, .6f);
        }

        [Fact]
        public void NormaliseMapsThreeDeviationsAroundTheAverageOntoZeroToOne()
        {
            Imagethumb thumb = make(2, 1, .4f, .6f);
            thumb.normalise();
            // The values .4 and .6 have average .5 and deviation .1, so three deviations span .2
            // to .8 and .4 maps to (.4 - .2) / .6 = 1/3.
            Assert.Equal(1f / 3, thumb.val[0, 0], 5);
            Assert.Equal(2f / 3, thumb.val[1, 0], 5);
        }

        [Fact]
        public void NormaliseClampsOutliersAndZeroesAFlatThumbnail()
        {
            float[] values = new float[20];
            values[19] = 1;
            Imagethumb outlier = make(20, 1, values);
            outlier.normalise();
            // Nineteen zeros and one 1 give mean .05 and deviation about .218, so the top of the
            // range is about .70 and the 1 is clamped to 1.
            Assert.Equal(1f, outlier.val[19, 0]);

            Imagethumb flat = make(2, 2, .7f, .7f, .7f, .7f);
            flat.normalise();
            // With zero deviation, every value is expected to be 0 rather than the result of a
            // division by zero.
            Assert.All(new[] { flat.val[0, 0], flat.val[1, 0], flat.val[0, 1], flat.val[1, 1] }, v => Assert.Equal(0f, v));
        }

        [Fact]
        public void CalcDifIsTheMeanAbsoluteDifference()
        {
            Imagethumb thumb = sample();
            Assert.Equal(0f, thumb.calcDif(sample()));
            // The cells differ by 1 and 0, so the mean is .5.
            Assert.Equal(0.5f, make(2, 1, 0, 1).calcDif(make(2, 1, 1, 1)), 5);
        }

        [Fact]
        public void CalcDifComparesOnlyTheCentredOverlap()
        {
            // 10 × 4 of ones around a centred 8 × 2 block of zeros, against 8 × 2 zeros.
            Imagethumb large = new Imagethumb(10, 4);
            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 10; x++)
                {
                    large.val[x, y] = (x >= 1 && x <= 8 && y >= 1 && y <= 2) ? 0 : 1;
                }
            }
            Imagethumb small = new Imagethumb(8, 2);
            // Both call orders must give 0, which shows that the ones in the border of the larger
            // grid are never read.
            Assert.Equal(0f, large.calcDif(small));
            Assert.Equal(0f, small.calcDif(large));
        }

        [Fact]
        public void CalcDifRotFindsAThumbnailTurnedAQuarterEitherWay()
        {
            // Both grids hold sample's values turned a quarter: left gives rows .3 .6 / .2 .5 / .1
            // .4, and right the reverse turn.
            Imagethumb turnedLeft = make(2, 3, .3f, .6f, .2f, .5f, .1f, .4f);
            Imagethumb turnedRight = make(2, 3, .4f, .1f, .5f, .2f, .6f, .3f);
            Assert.Equal(0f, sample().calcDifRot(turnedLeft), 5);
            Assert.Equal(0f, sample().calcDifRot(turnedRight), 5);
            // The same values in plain row order are not a rotation of sample, so the score stays
            // above .1.
            Assert.True(sample().calcDifRot(make(2, 3, .1f, .2f, .3f, .4f, .5f, .6f)) > 0.1f);
        }

        [Fact]
        public void CalcDifRotScoresTwoLandscapeOrTwoPortraitThumbnailsOne()
        {
            // Even identical inputs score 1 when both share an orientation, so a low score needs
            // one landscape and one portrait thumbnail.
            Assert.Equal(1f, sample().calcDifRot(sample()));
            Assert.Equal(1f, make(2, 3, new float[6]).calcDifRot(make(2, 3, new float[6])));
        }

        [Theory]
        [InlineData(0, 1, 0, .2f)]
        [InlineData(1, 0, 0, .3f)]
        [InlineData(2, 0, 0, .4f)]
        [InlineData(3, 0, 0, .6f)]
        [InlineData(4, 1, 0, .6f)]
        [InlineData(5, 1, 2, .3f)]
        [InlineData(4, 2, 0, 0f)]
        public void GetValReadsEachOrientationAndZeroOutside(int orient, int x, int y, float expected)
        {
            // Each row gives orient, x, y and the value expected from sample(); the last row's x
            // of 2 lies outside the shape read in orientation 4, so 0 is expected.
            Assert.Equal(expected, sample().getVal(x, y, orient));
        }

        [Fact]
        public void ToArrayAndFromArrayRoundTrip()
        {
            Imagethumb thumb = make(3, 2, .5f, 0, 1, .25f, .75f, .1f);
            byte[] bytes = thumb.toArray();
            // Width and height come first, then each value × 255 truncated: .5 gives 127, .25
            // gives 63, .1 gives 25.
            Assert.Equal(new byte[] { 3, 2, 127, 0, 255, 63, 191, 25 }, bytes);

            Imagethumb copy = new Imagethumb();
            // A thumbnail made without a size reports isNull until fromArray fills it.
            Assert.True(copy.isNull());
            copy.fromArray(bytes);
            Assert.False(copy.isNull());
            Assert.Equal(3, copy.Width);
            Assert.Equal(2, copy.Height);
            Assert.Equal(127 / 255f, copy.val[0, 0], 5);
            // Truncation loses less than one step of 1/255 per value, so the mean difference stays
            // below 1/255.
            Assert.True(copy.calcDif(thumb) < 1f / 255);
        }
    }
}
