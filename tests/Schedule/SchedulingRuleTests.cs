using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dorlevel.Schedule;
using ScheduleAlgorithmBridge;
using ScheduleDataModel;
using ScheduleHost;
using Xunit;

namespace Tests.Schedule
{
    /// <summary>
    /// The rules the scheduling rests on, each run through BridgeClass on a small data set.
    /// Machines without a shift work around the clock.
    /// </summary>
    public class SchedulingRuleTests
    {
        private static readonly DateTime Start = new DateTime(2027, 1, 4, 8, 0, 0);

        private static ScheduleData Run(string xml, params string[] options)
        {
            return RunFrom(Start, xml, options);
        }

        private static ScheduleData RunFrom(DateTime start, string xml, params string[] options)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<ScheduleData StartDate=\"" + start.ToString("s") + "\"><Product Code=\"P\" />" + xml + "</ScheduleData>");
            ScheduleData data = DataSetReader.Load(path);
            File.Delete(path);
            new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(options));
            return data;
        }

        internal static ScheduleData RunSample(params string[] options)
        {
            ScheduleData data = DataSetReader.Load(Path.Combine(BridgeTests.Folder, "sample.xml"));
            new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(options));
            return data;
        }

        private static string Job(string number, string due, string operations, string quantity = "10")
        {
            return "<Job Number=\"" + number + "\" Product=\"P\" Quantity=\"" + quantity + "\" DeliveryDate=\"" + due + "\">" + operations + "</Job>";
        }

        private static string Operation(string code, params string[] machines)
        {
            return "<Operation Code=\"" + code + "\">" + string.Concat(machines.Select(m => "<Machine Code=\"" + m + "\" RunTime=\"60\" SetupTime=\"600\" />")) + "</Operation>";
        }

        private static List<JobScheduleInfo> Runs(ScheduleData data, string job)
        {
            return data.Records.Where(r => r.Operation.Job.Order.Number == job && r.ScheduleInfoType == TScheduleInfoType.sitSchedule).OrderBy(r => r.StartDate).ToList();
        }

        [Fact]
        public void OperationsFollowTheRouteAndNoMachineHoldsTwoRecordsAtOnce()
        {
            ScheduleData data = RunSample("HazirlikSuresi=E", "Kaynaklar=E");

            Assert.True(data.Jobs.All(j => j.IsScheduled));
            foreach (ScheduleHost.Job job in data.Jobs)
            {
                for (int i = 1; i < job.Operations.Count; i++)
                {
                    Assert.True(job.Operations[i].Records.Min(r => r.StartDate) >= job.Operations[i - 1].CompletionTime);
                }
            }
            foreach (IGrouping<string, JobScheduleInfo> machine in data.Records.GroupBy(r => r.MachineCode))
            {
                List<JobScheduleInfo> records = machine.OrderBy(r => r.StartDate).ToList();
                for (int i = 1; i < records.Count; i++)
                {
                    Assert.True(records[i].StartDate >= records[i - 1].EndDate, "overlap on " + machine.Key);
                }
            }
        }

        [Fact]
        public void SortCriterionDecidesWhichJobGoesFirst()
        {
            string jobs = "<Machine Code=\"101\" />" + Job("EARLY", "2027-01-05", Operation("10", "101")) + Job("LATE", "2027-01-09", Operation("10", "101"));

            ScheduleData edd = Run(jobs, "SiralamaKriteri=alEDD");
            Assert.Equal(Start, Runs(edd, "EARLY")[0].StartDate);
            Assert.Equal(Start.AddMinutes(10), Runs(edd, "LATE")[0].StartDate);

            ScheduleData ldd = Run(jobs, "SiralamaKriteri=alLDD");
            Assert.Equal(Start, Runs(ldd, "LATE")[0].StartDate);
            Assert.Equal(Start.AddMinutes(10), Runs(ldd, "EARLY")[0].StartDate);
        }

        [Fact]
        public void SetupIsBookedBeforeTheRunOnlyWhenTheOptionIsOn()
        {
            string jobs = "<Machine Code=\"101\" />" + Job("J1", "2027-01-05", Operation("10", "101"));

            ScheduleData on = Run(jobs, "HazirlikSuresi=E");
            JobScheduleInfo setup = on.Records.Single(r => r.ScheduleInfoType == TScheduleInfoType.sitSetupTime);
            Assert.Equal(Start, setup.StartDate);
            Assert.Equal(Start.AddMinutes(10), setup.EndDate);
            Assert.Equal(Start.AddMinutes(10), Runs(on, "J1")[0].StartDate);

            ScheduleData off = Run(jobs, "HazirlikSuresi=H");
            Assert.Equal(Start, off.Records.Single().StartDate);
            Assert.Equal(TScheduleInfoType.sitSchedule, off.Records.Single().ScheduleInfoType);
        }

        [Fact]
        public void ProductionResourceKeepsWorkFromRunningInParallel()
        {
            string resourceSet = "<ProdResourceSet SetNo=\"1\" SetPriorityNumber=\"1\"><ProdResourcePair RequiredProdResourceCount=\"1\" ProdResources=\"R1\" /></ProdResourceSet>";
            string jobs = "<Machine Code=\"101\" /><Machine Code=\"102\" /><ProdResource Code=\"R1\" AvailableProductionResourceCount=\"1\" />"
                + Job("J1", "2027-01-05", Operation("10", "101").Replace("</Operation>", resourceSet + "</Operation>"))
                + Job("J2", "2027-01-06", Operation("10", "102").Replace("</Operation>", resourceSet + "</Operation>"));

            ScheduleData limited = Run(jobs, "Kaynaklar=E");
            Assert.Equal(Start, Runs(limited, "J1")[0].StartDate);
            Assert.Equal(Runs(limited, "J1")[0].EndDate, Runs(limited, "J2")[0].StartDate);

            ScheduleData free = Run(jobs, "Kaynaklar=H");
            Assert.Equal(Start, Runs(free, "J2")[0].StartDate);
        }

        [Fact]
        public void PrerequisiteMakesTheConsumerWaitForItsSupplier()
        {
            ScheduleData data = Run("<Machine Code=\"101\" /><Machine Code=\"102\" />"
                + Job("SUPPLIER", "2027-01-09", Operation("10", "101"))
                + Job("CONSUMER", "2027-01-05", "<PreRequirement Product=\"P\"><CandidateJob Job=\"SUPPLIER\" UsableQuantity=\"10\" /></PreRequirement>" + Operation("10", "102")));

            Assert.Equal(Runs(data, "SUPPLIER")[0].EndDate, Runs(data, "CONSUMER")[0].StartDate);
            Assert.Equal(1, data.Jobs.Single(j => j.Order.Number == "SUPPLIER").ConsumingJobList.ConsumingJobCount);
        }

        [Fact]
        public void EachSplittingPolicySharesALateOperationDifferently()
        {
            // Delivery on the start day makes the operational due date midnight; 100 minutes of
            // work from 23:00 are late.
            string jobs = "<Machine Code=\"101\" /><Machine Code=\"102\" />" + Job("J1", "2027-01-04", Operation("10", "101", "102"), "100");
            Func<string, string> quantities = policy =>
            {
                ScheduleData data = RunFrom(Start.AddHours(15), jobs, "IsBolmePolitikasi=" + policy);
                return string.Join(" ", Runs(data, "J1").OrderBy(r => r.MachineCode).Select(r => r.MachineCode + ":" + r.OperationQuantity));
            };

            Assert.Equal("101:100", quantities("jsDisable"));
            Assert.Equal("101:60 102:40", quantities("jsSplittingAuto"));
            Assert.Equal("101:50 102:50", quantities("jsSplittingToAllAlternative"));
        }

        [Fact]
        public void FixedOperationKeepsItsMachineAndStart()
        {
            ScheduleData data = Run("<Machine Code=\"101\" /><Machine Code=\"102\" />"
                + Job("J1", "2027-01-05", Operation("10", "101", "102"))
                + Job("J2", "2027-01-06", Operation("10", "101", "102"))
                + "<EditedOperation Job=\"J2\" Operation=\"10\" MachineCode=\"102\" NewStartTime=\"2027-01-04T10:00:00\" />");

            Assert.Equal("102", Runs(data, "J2")[0].MachineCode);
            Assert.Equal(Start.AddHours(2), Runs(data, "J2")[0].StartDate);
        }

        [Fact]
        public void FlowShopLineMachinesOnlyFollowTheStartMachine()
        {
            string line = "<WorkCenter Code=\"HAT\" FlowShopWorkCenter=\"true\" FlowShopStartMachineCode=\"501\" />"
                + "<Machine Code=\"501\" WorkCenterCode=\"HAT\" /><Machine Code=\"502\" WorkCenterCode=\"HAT\" />"
                + Job("J1", "2027-01-05", Operation("10", "501") + Operation("20", "502"))
                + Job("J3", "2027-01-05", Operation("10", "502"));

            ScheduleData flowShop = Run(line);
            Assert.Equal(Runs(flowShop, "J1")[0].EndDate, Runs(flowShop, "J1")[1].StartDate);
            Assert.Empty(Runs(flowShop, "J3"));

            ScheduleData plain = Run(line.Replace("FlowShopWorkCenter=\"true\"", "FlowShopWorkCenter=\"false\""));
            Assert.Equal(Start, Runs(plain, "J3")[0].StartDate);
        }

        [Fact]
        public void QuantityUnitConversionNeedsAPositiveNumerator()
        {
            Product product = new Product { Code = "P", Numerator_1 = 4, Denominator_1 = 1 };
            Assert.Equal(5, Utils.ConvertQuUnitToQuUnit1(product, 20, TQuantityUnit.quQuantityUnit2));

            product.Numerator_1 = 0;
            Assert.Throws<BaseAlgorithmException>(() => Utils.ConvertQuUnitToQuUnit1(product, 20, TQuantityUnit.quQuantityUnit2));
        }
    }
}
