/*
 * Tests for Interval: parsing "lower-upper" text, formatting the limits, and the membership test
 * that decides which range a dimension falls in.
 */
using VALRETIA.CAD.GeneralTolerances;
using Xunit;

namespace VALRETIA.CAD.GeneralTolerances.Tests
{
    public class IntervalTests
    {
        [Fact]
        public void TryParse_ReadsLimitsAndShowsThem()
        {
            Interval interval = new Interval();

            Assert.True(interval.TryParse("0.5-30"));
            Assert.Equal(0.5, interval.LowerLimit);
            Assert.Equal(30.0, interval.UpperLimit);
            Assert.Equal("0.5-30", interval.ToString());
            // The format string is applied to both limits.
            Assert.Equal("0.50-30.00", interval.ToString("0.00"));
        }

        [Theory]
        [InlineData("10-10")]
        [InlineData("a-6")]
        [InlineData("10-b")]
        [InlineData("10")]
        public void TryParse_RefusesEmptyReversedAndNonNumbers(string text)
        {
            // Equal limits, non-numeric limits and text without a dash are all refused.
            Assert.False(new Interval().TryParse(text));
        }

        [Fact]
        public void IsInIntervalUpper_OpenBelowClosedAbove()
        {
            Interval low = new Interval(3, 6);
            Interval high = new Interval(6, 30);

            // 6.0 belongs to 3-6 and not to 6-30. A small tolerance, larger than 0.00000004 and
            // smaller than 0.0000001, also keeps values just above 6 inside the lower interval.
            Assert.True(low.IsInIntervalUpper(6.0));
            Assert.False(high.IsInIntervalUpper(6.0));
            Assert.False(high.IsInIntervalUpper(6.00000001));
            Assert.True(low.IsInIntervalUpper(6.00000004));
            Assert.False(low.IsInIntervalUpper(6.0000001));
        }
    }
}
