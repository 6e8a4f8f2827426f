/*
 * Builds the Gantt chart form from the sample scheduled with HazirlikSuresi=E and checks its
 * labels: one bar per record, tied to it through Tag, at the height of its machine's row label on
 * the left edge, and titled with the order number and operation code.
 */
using System.Linq;
using System.Windows.Forms;
using Dorlevel.Schedule;
using ScheduleDataModel;
using ScheduleHost;
using Xunit;

namespace Tests.Schedule
{
    public class GanttChartTests
    {
        [Fact]
        public void ChartHoldsOneBarPerRecordOnTheRowOfItsMachine()
        {
            ScheduleData data = SchedulingRuleTests.RunSample("HazirlikSuresi=E");

            using (Form chart = Utils.CreateGanttChart(data))
            {
                Control[] labels = chart.Controls[0].Controls.Cast<Control>().ToArray();
                Control[] bars = labels.Where(l => l.Tag is IJobScheduleInfo).ToArray();
                Assert.Equal(data.Records.Count, bars.Length);
                // Tag is compared by reference, so each record must own exactly one bar.
                Assert.All(data.Records, r => Assert.Single(bars, b => b.Tag == r));
                foreach (Control bar in bars)
                {
                    JobScheduleInfo record = (JobScheduleInfo)bar.Tag;
                    Assert.Contains(labels, l => l.Left == 0 && l.Text == record.MachineCode && l.Top == bar.Top);
                    Assert.Equal(record.Operation.Job.Order.Number + " / " + record.Operation.Code, bar.Text);
                }
                // Across all records the bars use exactly two distinct back colours.
                Assert.Equal(2, bars.Select(b => b.BackColor).Distinct().Count());
            }
        }
    }
}
