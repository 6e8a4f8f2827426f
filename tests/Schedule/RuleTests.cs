/*
 * Checks the Utils time conversions, the FuzzyParameter value and the MinimumStartTime update rule
 * on values built in the test, with no schedule data loaded.
 */
using System;
using Dorlevel.Schedule;
using ScheduleDataModel;
using Xunit;

namespace Tests.Schedule
{
    /// <summary>
    /// Rules of Dorlevel.Schedule that need no host data.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void TimeConversionsCoverEveryUnitAndPassUnknownUnitsThrough()
        {
            // Worked: 7200 s / 3600 = 2 h, 90 min / 60 = 1.5 h, 180 s / 60 = 3 min, 2 h × 60 = 120
            // min.
            Assert.Equal(2, Utils.ConvertTimeToHour(7200, TTimeUnit.tuSecond));
            Assert.Equal(1.5, Utils.ConvertTimeToHour(90, TTimeUnit.tuMinute));
            Assert.Equal(3, Utils.ConvertTimeToMinute(180, TTimeUnit.tuSecond));
            Assert.Equal(120, Utils.ConvertTimeToMinute(2, TTimeUnit.tuHour));
            Assert.Equal(5400, Utils.ConvertTimeToSecond(1.5, TTimeUnit.tuHour));
            Assert.Equal(120, Utils.ConvertTimeToSecond(2, TTimeUnit.tuMinute));
            // A third of a second is 333.33 ms; the assertion expects the whole number 333.
            Assert.Equal(333, Utils.ConvertTimeToMilliSecond(1.0 / 3, TTimeUnit.tuSecond));
            Assert.Equal(7200, Utils.ConvertTimeTo(2, TTimeUnit.tuHour, TTimeUnit.tuSecond));

            // 99 matches no named unit; each conversion then gives back its input unchanged.
            TTimeUnit unknown = (TTimeUnit)99;
            Assert.Equal(42, Utils.ConvertTimeToHour(42, unknown));
            Assert.Equal(42, Utils.ConvertTimeToMinute(42, unknown));
            Assert.Equal(42, Utils.ConvertTimeToSecond(42, unknown));
            Assert.Equal(42, Utils.ConvertTimeTo(42, TTimeUnit.tuHour, unknown));
        }

        [Fact]
        public void FuzzyValueFallsOrRisesBetweenTheBoundsAndIsAlfaWhenTheyAreEqual()
        {
            // The value 4 lies 40% of the way from 0 to 10; the expected values fit a straight
            // line from 1.0 down to 0.2 (1.0 − 0.8 × 0.4 = 0.68) and from 0.2 up to 1.0 (0.2 + 0.8
            // × 0.4 = 0.52), compared to ten decimal places.
            FuzzyParameter fuzzy = new FuzzyParameter(0.5, 0.2, 1.0, 0, 10);
            Assert.Equal(0.68, fuzzy.CalculateFuzzyValue(TFuzzyFunctionType.fftLessThan, 4), 10);
            Assert.Equal(0.52, fuzzy.CalculateFuzzyValue(TFuzzyFunctionType.fftGreaterThan, 4), 10);

            // With equal bounds there is no span, and both function types give 0.5, the first
            // constructor argument.
            FuzzyParameter flat = new FuzzyParameter(0.5, 0.2, 1.0, 10, 10);
            Assert.Equal(0.5, flat.CalculateFuzzyValue(TFuzzyFunctionType.fftLessThan, 4));
            Assert.Equal(0.5, flat.CalculateFuzzyValue(TFuzzyFunctionType.fftGreaterThan, 4));
        }

        [Fact]
        public void MinimumStartTimeOnlyRisesUnlessForced()
        {
            DateTime noon = new DateTime(2026, 1, 1, 12, 0, 0);
            MinimumStartTime minStart = new MinimumStartTime();
            minStart.UpdateValue(noon);
            Assert.Equal(noon, minStart.value);

            // An earlier time is ignored.
            minStart.UpdateValue(noon.AddHours(-1));
            Assert.Equal(noon, minStart.value);

            minStart.UpdateValue(noon.AddHours(1));
            Assert.Equal(noon.AddHours(1), minStart.value);

            // Passing true lets the value fall to an earlier time.
            minStart.UpdateValue(noon.AddHours(-5), true);
            Assert.Equal(noon.AddHours(-5), minStart.value);
        }
    }
}
