/*
 * Drives the scheduling bridge two ways: through Program.Execute with command-line style
 * arguments, capturing the text it writes, and directly through BridgeClass. The commands ping,
 * list, check and run are covered, along with the option list. The algorithm assembly and
 * sample.xml are found in the test build folder, and Folder is reused by the other schedule tests.
 */
using System;
using System.IO;
using System.Linq;
using ScheduleAlgorithmBridge;
using ScheduleHost;
using Xunit;

namespace Tests.Schedule
{
    /// <summary>
    /// Each BridgeClass job as the stand-in host calls it.
    /// </summary>
    public class BridgeTests
    {
        // CodeBase keeps the build folder when the runner shadow-copies the tests.
        public static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(BridgeTests).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// Returns the written output one line per entry; RemoveEmptyEntries drops blank lines, so
        /// only lines with text count in the assertions.
        /// </summary>
        private static string[] Lines(params string[] args)
        {
            StringWriter output = new StringWriter();
            Program.Execute(args, output);
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void PingAnswers()
        {
            Assert.Equal(new[] { "Test Comm OK." }, Lines("ping"));
        }

        [Fact]
        public void ListNamesOnlyTheAlgorithmAssembly()
        {
            Assert.Equal(new[] { "Algorithm" }, Lines("list", Folder));
        }

        [Fact]
        public void CheckTellsTheAlgorithmFromAnAssemblyWithoutOne()
        {
            Assert.Equal(new[] { "True" }, Lines("check", Folder, "Algorithm"));
            Assert.Equal(new[] { "False" }, Lines("check", Folder, "ScheduleDataModel"));
            // A name with no assembly in the folder gives False rather than an error.
            Assert.Equal(new[] { "False" }, Lines("check", Folder, "Missing"));
        }

        [Fact]
        public void OptionsListEveryOptionWithTheCodedDefaultFirst()
        {
            ScheduleOptionList options = new ScheduleOptionList();
            // Fills the passed list in place; the first entry of each option's Values is the coded
            // default.
            new BridgeClass().GetAlgorithmScheduleOptionList(Folder, "Algorithm", options);

            Assert.Equal(15, options.Count);
            Assert.Equal("alEDD", options.Single(o => o.Name == "SiralamaKriteri").Values[0].Value);
            Assert.Equal("NONE", options.Single(o => o.Name == "SiralamaKriteri2").Values[0].Value);
            Assert.Equal(new[] { "jsDisable", "jsSplittingAuto", "jsSplittingToAllAlternative" }, options.Single(o => o.Name == "IsBolmePolitikasi").Values.Select(v => v.Value));
            // HazirlikSuresi offers only H, so Single holds.
            Assert.Equal("H", options.Single(o => o.Name == "HazirlikSuresi").Values.Single().Value);
        }

        [Fact]
        public void RunSchedulesEveryJobOfTheSample()
        {
            string[] lines = Lines("run", Folder, "Algorithm", Path.Combine(Folder, "sample.xml"));

            Assert.Equal("Result: 1", lines[0]);
            Assert.Equal(6, lines.Count(l => l.Contains("sitSchedule")));
            // The last line keeps its trailing space, so an empty unscheduled list still leaves a
            // non-empty line that survives RemoveEmptyEntries.
            Assert.Equal("Unscheduled: ", lines.Last());
        }
    }
}
