/*
 * Tests for Tolerance parsing: the symmetric "+-v" form, the "+upper-lower" form and "-", plus the
 * text each one shows.
 */
using VALRETIA.CAD.GeneralTolerances;
using Xunit;

namespace VALRETIA.CAD.GeneralTolerances.Tests
{
    public class ToleranceTests
    {
        /// <summary>
        /// "-" parses as no tolerance, with both limits 0, and ToString shows two decimals by
        /// default.
        /// </summary>
        [Theory]
        [InlineData("+-0.2", 0.2, -0.2, "±0.20")]
        [InlineData("+0.3-0.1", 0.3, -0.1, "0.30:-0.10")]
        [InlineData("-", 0.0, 0.0, "-")]
        public void TryParse_ReadsFormsAndShowsThem(string text, double upper, double lower, string shown)
        {
            Tolerance tolerance = new Tolerance();

            Assert.True(tolerance.TryParse(text));
            Assert.Equal(upper, tolerance.Upper);
            Assert.Equal(lower, tolerance.Lower);
            Assert.Equal(shown, tolerance.ToString());
        }

        /// <summary>
        /// Refused are an unsigned value, a single plus value, a form starting with a minus, and
        /// non-numeric values in either position.
        /// </summary>
        [Theory]
        [InlineData("0.2")]
        [InlineData("+0.2")]
        [InlineData("-0.3-0.1")]
        [InlineData("+-x")]
        [InlineData("+0.2-y")]
        public void TryParse_RefusesUnsignedSingleReversedAndNonNumbers(string text)
        {
            Assert.False(new Tolerance().TryParse(text));
        }
    }
}
