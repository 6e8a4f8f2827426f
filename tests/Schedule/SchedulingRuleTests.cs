/*
 * Runs the Algorithm assembly through BridgeClass on small XML data sets built in the test, or on
 * sample.xml, and checks the placements it records. Load wraps a fragment in a ScheduleData root
 * with a start time and product P; Job and Operation build elements with fixed run and setup
 * times, and Runs picks one order's run records in start order. Some tests stop after Load and
 * call algorithm helpers directly on JobScheduleInfo records saved by hand, and two run the
 * algorithm on a worker task with a time limit. The assertions read RunTime 60 as one minute per
 * unit and SetupTime 600 as ten minutes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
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
        /// <summary>
        /// Default start of the small data sets, 08:00 on a Monday; the expected times below are
        /// offsets from it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2027, 1, 4, 8, 0, 0);

        /// <summary>
        /// Option strings take the form Name=Value and are turned into an option list by
        /// ScheduleOptionList.Selected.
        /// </summary>
        private static ScheduleData Run(string xml, params string[] options)
        {
            return RunFrom(Start, xml, options);
        }

        /// <summary>
        /// The algorithm writes its records into the loaded data, which is returned for the
        /// assertions.
        /// </summary>
        private static ScheduleData RunFrom(DateTime start, string xml, params string[] options)
        {
            ScheduleData data = Load(start, xml);
            new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(options));
            return data;
        }

        private static ScheduleData Load(DateTime start, string xml)
        {
            // The reader takes a path, so the XML goes through a temporary file that is removed
            // once loaded.
            string path = Path.GetTempFileName();
            // "s" writes the sortable ISO 8601 form; product P is declared once here, so every Job
            // built below can refer to it.
            File.WriteAllText(path, "<ScheduleData StartDate=\"" + start.ToString("s") + "\"><Product Code=\"P\" />" + xml + "</ScheduleData>");
            ScheduleData data = DataSetReader.Load(path);
            File.Delete(path);
            return data;
        }

        /// <summary>
        /// Used by GanttChartTests too; the start time comes from sample.xml, not from Start.
        /// </summary>
        internal static ScheduleData RunSample(params string[] options)
        {
            ScheduleData data = DataSetReader.Load(Path.Combine(BridgeTests.Folder, "sample.xml"));
            new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(options));
            return data;
        }

        /// <summary>
        /// Quantity defaults to 10, so a job with one Operation runs ten minutes on its machine.
        /// </summary>
        private static string Job(string number, string due, string operations, string quantity = "10")
        {
            return "<Job Number=\"" + number + "\" Product=\"P\" Quantity=\"" + quantity + "\" DeliveryDate=\"" + due + "\">" + operations + "</Job>";
        }

        private static string Operation(string code, params string[] machines)
        {
            // Each listed machine is an alternative for the operation with the same run and setup
            // times; no time unit attribute is given.
            return "<Operation Code=\"" + code + "\">" + string.Concat(machines.Select(m => "<Machine Code=\"" + m + "\" RunTime=\"60\" SetupTime=\"600\" />")) + "</Operation>";
        }

        private static List<JobScheduleInfo> Runs(ScheduleData data, string job)
        {
            // Setup records are left out and the runs are sorted by start time, so index 0 is the
            // earliest run.
            return data.Records.Where(r => r.Operation.Job.Order.Number == job && r.ScheduleInfoType == TScheduleInfoType.sitSchedule).OrderBy(r => r.StartDate).ToList();
        }

        [Fact]
        public void OperationsFollowTheRouteAndNoMachineHoldsTwoRecordsAtOnce()
        {
            // With setup on, the records include setup records, and the overlap check below covers
            // them as well.
            ScheduleData data = RunSample("HazirlikSuresi=E", "Kaynaklar=E");

            Assert.True(data.Jobs.All(j => j.IsScheduled));
            foreach (ScheduleHost.Job job in data.Jobs)
            {
                for (int i = 1; i < job.Operations.Count; i++)
                {
                    // Within a job, no record of an operation may begin before the previous
                    // operation's CompletionTime.
                    Assert.True(job.Operations[i].Records.Min(r => r.StartDate) >= job.Operations[i - 1].CompletionTime);
                }
            }
            foreach (IGrouping<string, JobScheduleInfo> machine in data.Records.GroupBy(r => r.MachineCode))
            {
                List<JobScheduleInfo> records = machine.OrderBy(r => r.StartDate).ToList();
                for (int i = 1; i < records.Count; i++)
                {
                    // A machine's records in start order must not overlap: each starts at or after
                    // the previous one's end.
                    Assert.True(records[i].StartDate >= records[i - 1].EndDate, "overlap on " + machine.Key);
                }
            }
        }

        [Fact]
        public void SortCriterionDecidesWhichJobGoesFirst()
        {
            // Both jobs need only machine 101, so the sort order decides which starts at Start and
            // which waits the ten minutes of the other.
            string jobs = "<Machine Code=\"101\" />" + Job("EARLY", "2027-01-05", Operation("10", "101")) + Job("LATE", "2027-01-09", Operation("10", "101"));

            // alEDD puts the earlier delivery first; alLDD puts the later one first.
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
            // Worked: the 600 s setup fills 08:00–08:10 and the run follows from 08:10.
            Assert.Equal(Start, setup.StartDate);
            Assert.Equal(Start.AddMinutes(10), setup.EndDate);
            Assert.Equal(Start.AddMinutes(10), Runs(on, "J1")[0].StartDate);

            // With H the only record is the run itself, from Start.
            ScheduleData off = Run(jobs, "HazirlikSuresi=H");
            Assert.Equal(Start, off.Records.Single().StartDate);
            Assert.Equal(TScheduleInfoType.sitSchedule, off.Records.Single().ScheduleInfoType);
        }

        [Fact]
        public void ProductionResourceKeepsWorkFromRunningInParallel()
        {
            // The set asks for one unit of R1, and R1 has one unit in all.
            string resourceSet = "<ProdResourceSet SetNo=\"1\" SetPriorityNumber=\"1\"><ProdResourcePair RequiredProdResourceCount=\"1\" ProdResources=\"R1\" /></ProdResourceSet>";
            string jobs = "<Machine Code=\"101\" /><Machine Code=\"102\" /><ProdResource Code=\"R1\" AvailableProductionResourceCount=\"1\" />"
                + Job("J1", "2027-01-05", Operation("10", "101").Replace("</Operation>", resourceSet + "</Operation>"))
                + Job("J2", "2027-01-06", Operation("10", "102").Replace("</Operation>", resourceSet + "</Operation>"));

            // J1 has the earlier delivery and takes R1 first; J2, though on its own machine 102,
            // waits until J1's run ends.
            ScheduleData limited = Run(jobs, "Kaynaklar=E");
            Assert.Equal(Start, Runs(limited, "J1")[0].StartDate);
            Assert.Equal(Runs(limited, "J1")[0].EndDate, Runs(limited, "J2")[0].StartDate);

            // With Kaynaklar=H the resource is not checked and J2 starts at Start on 102.
            ScheduleData free = Run(jobs, "Kaynaklar=H");
            Assert.Equal(Start, Runs(free, "J2")[0].StartDate);
        }

        [Fact]
        public void PairsOfOneSetOfferingTheSameResourceCountItOncePerAlternative()
        {
            // The set's alternatives are R1 and R2 (taken first), or R1 twice.
            string resourceSet = "<ProdResourceSet SetNo=\"1\" SetPriorityNumber=\"1\"><ProdResourcePair RequiredProdResourceCount=\"1\" ProdResources=\"R1\" />"
                + "<ProdResourcePair RequiredProdResourceCount=\"1\" ProdResources=\"R2 R1\" /></ProdResourceSet>";
            // R1 has two units; R2 is given no count.
            ScheduleData data = Run("<Machine Code=\"101\" /><ProdResource Code=\"R1\" AvailableProductionResourceCount=\"2\" /><ProdResource Code=\"R2\" />"
                + Job("J1", "2027-01-05", Operation("10", "101").Replace("</Operation>", resourceSet + "</Operation>")), "Kaynaklar=E");

            // Usages are sorted by resource code so the string does not depend on their order; one
            // unit each of R1 and R2 is expected, not two of R1.
            Assert.Equal("R1:1 R2:1", string.Join(" ", Runs(data, "J1").Single().Usages.OrderBy(u => u.Resource.Code).Select(u => u.Resource.Code + ":" + u.Count)));
        }

        [Fact]
        public void AJobRepeatingAnOrderNumberIsDroppedAloneAndTheFirstIsScheduled()
        {
            // Both jobs carry order number J1; only the first in document order is scheduled, and
            // the whole second job is left out.
            ScheduleData data = Run("<Machine Code=\"101\" />" + Job("J1", "2027-01-05", Operation("10", "101")) + Job("J1", "2027-01-06", Operation("20", "101")));

            // Checked through data.Jobs by position, since Runs selects by order number and would
            // mix the two jobs.
            Assert.True(data.Jobs[0].IsScheduled);
            Assert.False(data.Jobs[1].IsScheduled);
        }

        [Fact]
        public void PrerequisiteMakesTheConsumerWaitForItsSupplier()
        {
            // CONSUMER has the earlier delivery but names SUPPLIER as a candidate job for product
            // P with 10 usable units.
            ScheduleData data = Run("<Machine Code=\"101\" /><Machine Code=\"102\" />"
                + Job("SUPPLIER", "2027-01-09", Operation("10", "101"))
                + Job("CONSUMER", "2027-01-05", "<PreRequirement Product=\"P\"><CandidateJob Job=\"SUPPLIER\" UsableQuantity=\"10\" /></PreRequirement>" + Operation("10", "102")));

            // CONSUMER starts exactly when SUPPLIER's run ends, although its own machine 102 is
            // free from Start.
            Assert.Equal(Runs(data, "SUPPLIER")[0].EndDate, Runs(data, "CONSUMER")[0].StartDate);
            // The supplier records one consuming job.
            Assert.Equal(1, data.Jobs.Single(j => j.Order.Number == "SUPPLIER").ConsumingJobList.ConsumingJobCount);
        }

        [Fact]
        public void EachSplittingPolicySharesALateOperationDifferently()
        {
            // Delivery on the start day makes the operational due date midnight; 100 minutes of
            // work from 23:00 are late.
            string jobs = "<Machine Code=\"101\" /><Machine Code=\"102\" />" + Job("J1", "2027-01-04", Operation("10", "101", "102"), "100");
            // Runs from 23:00 (Start plus 15 hours) and lists the run quantities as
            // "machine:quantity", sorted by machine code.
            Func<string, string> quantities = policy =>
            {
                ScheduleData data = RunFrom(Start.AddHours(15), jobs, "IsBolmePolitikasi=" + policy);
                return string.Join(" ", Runs(data, "J1").OrderBy(r => r.MachineCode).Select(r => r.MachineCode + ":" + r.OperationQuantity));
            };

            // Worked: jsDisable keeps all 100 units on 101, ending at 00:40; jsSplittingAuto keeps
            // on 101 the 60 units that end by midnight and moves 40 to 102;
            // jsSplittingToAllAlternative halves the quantity over both machines.
            Assert.Equal("101:100", quantities("jsDisable"));
            Assert.Equal("101:60 102:40", quantities("jsSplittingAuto"));
            Assert.Equal("101:50 102:50", quantities("jsSplittingToAllAlternative"));
        }

        [Fact]
        public void FixedOperationKeepsItsMachineAndStart()
        {
            // The EditedOperation element fixes J2's operation 10 on 102 at 10:00, although both
            // machines are free from Start.
            ScheduleData data = Run("<Machine Code=\"101\" /><Machine Code=\"102\" />"
                + Job("J1", "2027-01-05", Operation("10", "101", "102"))
                + Job("J2", "2027-01-06", Operation("10", "101", "102"))
                + "<EditedOperation Job=\"J2\" Operation=\"10\" MachineCode=\"102\" NewStartTime=\"2027-01-04T10:00:00\" />");

            Assert.Equal("102", Runs(data, "J2")[0].MachineCode);
            // 10:00 is Start plus two hours.
            Assert.Equal(Start.AddHours(2), Runs(data, "J2")[0].StartDate);
        }

        [Fact]
        public void FlowShopLineMachinesOnlyFollowTheStartMachine()
        {
            // HAT is a flow shop work centre whose start machine is 501; 502 belongs to the same
            // line.
            string line = "<WorkCenter Code=\"HAT\" FlowShopWorkCenter=\"true\" FlowShopStartMachineCode=\"501\" />"
                + "<Machine Code=\"501\" WorkCenterCode=\"HAT\" /><Machine Code=\"502\" WorkCenterCode=\"HAT\" />"
                + Job("J1", "2027-01-05", Operation("10", "501") + Operation("20", "502"))
                + Job("J3", "2027-01-05", Operation("10", "502"));

            ScheduleData flowShop = Run(line);
            // J1's operation 20 on 502 starts exactly when its operation 10 ends on 501.
            Assert.Equal(Runs(flowShop, "J1")[0].EndDate, Runs(flowShop, "J1")[1].StartDate);
            // J3 would enter the line at 502, which is not the start machine, so it gets no run.
            Assert.Empty(Runs(flowShop, "J3"));

            // The same data with the flag off: J3 runs on 502 from Start.
            ScheduleData plain = Run(line.Replace("FlowShopWorkCenter=\"true\"", "FlowShopWorkCenter=\"false\""));
            Assert.Equal(Start, Runs(plain, "J3")[0].StartDate);
        }

        [Fact]
        public void OperationWhoseResourceSetsFailIsNotScheduledOnAMachineOtherWorkAlreadyUses()
        {
            // The second set asks for two units of a resource that has one, so the operation's
            // entries on 101 are dropped, although J0 put 101 on the list before it.
            string resourceSets = "<ProdResourceSet SetNo=\"1\" SetPriorityNumber=\"1\"><ProdResourcePair RequiredProdResourceCount=\"1\" ProdResources=\"R1\" /></ProdResourceSet>"
                + "<ProdResourceSet SetNo=\"2\" SetPriorityNumber=\"2\"><ProdResourcePair RequiredProdResourceCount=\"2\" ProdResources=\"R2\" /></ProdResourceSet>";
            ScheduleData data = Run("<Machine Code=\"101\" /><ProdResource Code=\"R1\" /><ProdResource Code=\"R2\" />"
                + Job("J0", "2027-01-05", Operation("10", "101"))
                + Job("J1", "2027-01-05", Operation("10", "101").Replace("</Operation>", resourceSets + "</Operation>")), "Kaynaklar=E");

            // J0 keeps its place from Start on 101.
            Assert.Equal(Start, Runs(data, "J0")[0].StartDate);
            Assert.Empty(Runs(data, "J1"));
        }

        [Fact]
        public void NextOperationsMachineBookedToTheEndOfItsTimeKeepsItsAvailableTime()
        {
            // CHAIN's first operation ended on 101 at 08:10. 102, which runs its second, stands at
            // 08:30 and is booked by LAST from 09:00 to the end of its only window, so no free
            // time follows that booking. 102 is checked once as a passive machine, once as an
            // active one.
            ScheduleData data = Load(Start, "<Machine Code=\"101\" /><Machine Code=\"102\"><AvailableTime StartTime=\"2027-01-04T08:00:00\" EndTime=\"2027-01-04T10:00:00\" /></Machine>"
                + Job("CHAIN", "2027-01-05", Operation("10", "101") + Operation("20", "102")) + Job("LAST", "2027-01-05", Operation("10", "102")));
            // The records are saved by hand, CHAIN's operation 10 on 101 from 08:00 to 08:10 and
            // LAST on 102 from 09:00 to 10:00; the algorithm is not run.
            ScheduleHost.Operation first = data.Jobs[0].Operations[0];
            new JobScheduleInfo { Operation = first, MachineCode = "101", StartDate = Start, EndDate = Start.AddMinutes(10), OperationQuantity = 10 }.Save();
            new JobScheduleInfo { Operation = data.Jobs[1].Operations[0], MachineCode = "102", StartDate = Start.AddHours(1), EndDate = Start.AddHours(2), OperationQuantity = 10 }.Save();
            // Wraps the host job for the algorithm types; the placement info describes CHAIN's
            // first operation on its first machine, 101.
            Dorlevel.Schedule.Job chain = new Dorlevel.Schedule.Job(data.Jobs[0]);
            BaseOperationProdResourceMachineInfo scheduled = new Algorithm.OperationProdResourceMachineInfo(chain, chain.OperationList[0], new BaseMachineClass(first.Machines[0], 1), data, Start, new BaseMachine(data, first.Machines[0]));
            BaseMachine next = new BaseMachine(data, data.Jobs[0].Operations[1].Machines[0]);
            // availableTime is set by hand so the assertions can see whether the calls move it.
            next.availableTime = Start.AddMinutes(30);

            Dictionary<BaseMachine, DateTime> passive = new Dictionary<BaseMachine, DateTime> { { next, next.availableTime } };
            // With no active machines, 102 leaves the passive dictionary while its available time
            // stays at 08:30.
            BaseUtility.CheckPassivemachineToActive(scheduled, data.Jobs[0].Operations[1], passive, new List<BaseMachine>());
            Assert.Empty(passive);
            Assert.Equal(Start.AddMinutes(30), next.availableTime);

            // The same call with 102 in the active list also leaves its available time at 08:30.
            BaseUtility.CheckPassivemachineToActive(scheduled, data.Jobs[0].Operations[1], passive, new List<BaseMachine> { next });
            Assert.Equal(Start.AddMinutes(30), next.availableTime);
        }

        [Fact]
        public void PreviousSubcontractorDateIsTheLastFreeTimeBeforeTheDateAsked()
        {
            // The subcontractor has no transport timetable and works from 08:00 to 16:00 on two days.
            ScheduleHost.Machine subcontractor = new ScheduleHost.Machine { Definition = new MachineDefinition { Data = new ScheduleData(), Code = "401", Type = TMachineType.mtSubcontractor } };
            subcontractor.Definition.Calendar.Add(new AvailableTime(Start, Start.AddHours(8), 100));
            subcontractor.Definition.Calendar.Add(new AvailableTime(Start.AddDays(1), Start.AddDays(1).AddHours(8), 100));
            // Asked at 18:00 (Start plus 10 hours), after the first window ends at 16:00.
            DateTime evening = Start.AddHours(10);

            // The expected answer is 16:00 on the start day, the end of the last window before the
            // time asked.
            Assert.Equal(Start.AddHours(8), BaseUtility.GetPrevDepartureDateOfSubContractor(subcontractor, subcontractor.AvailableTimes, evening));
        }

        [Fact]
        public void OvenBatchSplitByABreakIsHandedOverWhenItEnds()
        {
            // One batch of 50 runs 120 minutes: 08:00-09:00 and, after the break, 10:00-11:00, a
            // record of 50 each. Operation 20 may start at the first lot, handed over when the
            // batch ends.
            ScheduleData data = Run("<Machine Code=\"401\" Type=\"mtOven\"><AvailableTime EndTime=\"2027-01-04T09:00:00\" /><AvailableTime StartTime=\"2027-01-04T10:00:00\" /></Machine><Machine Code=\"201\" />"
                + Job("J1", "2027-01-09", "<Operation Code=\"10\"><Machine Code=\"401\" RunTime=\"120\" RunTimeUnit=\"tuMinute\" ProductionQuantity=\"50\" QuantityToNextOperation=\"25\" /></Operation>" + Operation("20", "201"), "50"),
                "GecisMiktariPolitikasi=lvEnable");

            // 11:00 is Start plus three hours, the end of the batch's second part, not 09:00, when
            // its first part ends.
            Assert.Equal(Start.AddHours(3), Runs(data, "J1").Single(r => r.Operation.Code == "20").StartDate);
        }

        [Fact]
        public void AnOvenOperationSpreadOverTwoOvensKeepsOneBatchOnEach()
        {
            // 100 units on two ovens of 50: the second oven's search must not leave its trial
            // batch behind the first oven's record.
            string oven = " RunTime=\"120\" RunTimeUnit=\"tuMinute\" ProductionQuantity=\"50\" />";
            // Delivery at 12:00 on the start day, four hours after Start;
            // jsSplittingToAllAlternative spreads the quantity over both ovens.
            ScheduleData data = Run("<Machine Code=\"401\" Type=\"mtOven\" /><Machine Code=\"402\" Type=\"mtOven\" /><Machine Code=\"201\" />"
                + Job("J1", "2027-01-04T12:00:00", "<Operation Code=\"10\"><Machine Code=\"401\"" + oven + "<Machine Code=\"402\"" + oven + "</Operation>" + Operation("20", "201"), "100"),
                "IsBolmePolitikasi=jsSplittingToAllAlternative");

            // Exactly one operation-10 record is expected on each oven.
            Assert.Equal(new[] { "401", "402" }, Runs(data, "J1").Where(r => r.Operation.Code == "10").Select(r => r.MachineCode).OrderBy(c => c));
        }

        [Fact]
        public void ContinuousOvenHandsOverItsPartLotWhenAnotherMachinesRecordComesLast()
        {
            // 25 of 30 run on the continuous oven in lots of 10; the record of the other machine
            // comes last in the operation's list.
            ScheduleData data = Load(Start, "<Machine Code=\"401\" Type=\"mtContinuousOven\" /><Machine Code=\"102\" />"
                + Job("J1", "2027-01-09", "<Operation Code=\"10\"><Machine Code=\"401\" RunTime=\"60\" CycleTime=\"60\" QuantityToNextOperation=\"10\" /><Machine Code=\"102\" RunTime=\"60\" /></Operation>", "30"));
            ScheduleHost.Job job = data.Jobs.Single();
            ScheduleHost.Operation operation = job.Operations.Single();
            // Records saved by hand: 25 units on 401 and 5 on 102, the latter saved second so it
            // comes last.
            new JobScheduleInfo { Operation = operation, MachineCode = "401", StartDate = Start, EndDate = Start.AddMinutes(25), OperationQuantity = 25, ScheduleInfoType = TScheduleInfoType.sitSchedule }.Save();
            new JobScheduleInfo { Operation = operation, MachineCode = "102", StartDate = Start, EndDate = Start.AddMinutes(5), OperationQuantity = 5, ScheduleInfoType = TScheduleInfoType.sitSchedule }.Save();
            // LotValuePolicy and oprLotValueHash are static; the hash is cleared before and after
            // the call so no stored lot list carries over between tests.
            BaseUtility.LotValuePolicy = ELotValuePolicy.lvEnable;
            Utils.oprLotValueHash.Clear();

            List<CandidateUsageClass> lots = Utils.GetLotValueList(data, job, operation, job.Product, true, job.Order.Number);
            Utils.oprLotValueHash.Clear();

            // Worked: 25 units in lots of QuantityToNextOperation 10 give 10, 10 and a part lot of
            // 5.
            Assert.Equal(new[] { 10.0, 10.0, 5.0 }, lots.Where(l => l.MachineCode == "401").Select(l => l.Quantity));
        }

        [Fact]
        public void QuantityUnitConversionNeedsAPositiveNumerator()
        {
            Product product = new Product { Code = "P", Numerator_1 = 4, Denominator_1 = 1 };
            // Worked: 20 in unit 2 with numerator 4 and denominator 1 is 20 × 1 / 4 = 5 in unit 1.
            Assert.Equal(5, Utils.ConvertQuUnitToQuUnit1(product, 20, TQuantityUnit.quQuantityUnit2));

            // A zero numerator is rejected with BaseAlgorithmException.
            product.Numerator_1 = 0;
            Assert.Throws<BaseAlgorithmException>(() => Utils.ConvertQuUnitToQuUnit1(product, 20, TQuantityUnit.quQuantityUnit2));
        }

        [Fact]
        public void AWindowKeepsTheNarrowingOfEveryProductionResource()
        {
            // J0 holds R1 from 08:00 to 09:00 and from 10:00 to 10:30, around the gap in 103's
            // calendar. J2 needs R1 and R2; R1 is free only from 09:00 to 10:00 before 10:30.
            string jobs = "<Machine Code=\"102\" Type=\"mtMultipleProcessor\" /><Machine Code=\"103\">"
                + "<AvailableTime StartTime=\"2027-01-04T08:00:00\" EndTime=\"2027-01-04T09:00:00\" /><AvailableTime StartTime=\"2027-01-04T10:00:00\" /></Machine>"
                + "<ProdResource Code=\"R1\" /><ProdResource Code=\"R2\" />"
                + Job("J0", "2027-01-05", Operation("10", "103").Replace("</Operation>", "<ProdResourceSet><ProdResourcePair ProdResources=\"R1\" /></ProdResourceSet></Operation>"), "90")
                + Job("J2", "2027-01-06", Operation("10", "102").Replace("</Operation>", "<ProdResourceSet><ProdResourcePair ProdResources=\"R1\" /><ProdResourcePair ProdResources=\"R2\" /></ProdResourceSet></Operation>"), "120");

            // Worked: J0's 90 minutes fill 08:00–09:00 and 10:00–10:30 on 103; J2's 120 minutes on
            // 102 take the hour R1 is free, 09:00–10:00, and the other 60 from 10:30.
            ScheduleData data = Run(jobs, "Kaynaklar=E");
            Assert.Equal("09:00-10:00 10:30-11:30", string.Join(" ", Runs(data, "J2").Select(r => r.StartDate.ToString("HH:mm") + "-" + r.EndDate.ToString("HH:mm"))));
        }

        [Fact]
        public void APlacementTakenBackIsScheduledAgain()
        {
            // After the run the one placement is taken back and the algorithm goes on.
            ScheduleData data = Load(Start, "<Machine Code=\"101\" />" + Job("J1", "2027-01-05", Operation("10", "101")));

            // Selected with no option strings gives the default options.
            new UnschedulingAlgorithm { ScheduleData = data, ScheduleOptionList = ScheduleOptionList.Selected(new string[0]) }.ExecuteAlgorithm();
            // Exactly one run is left after the second pass, again from Start.
            Assert.Equal(Start, Assert.Single(Runs(data, "J1")).StartDate);
        }

        [Fact]
        public void ARestartedPlacementOnAContinuousOvenKeepsItsFullRunTime()
        {
            // Work of an order outside this run holds the oven from 08:30 and needs ten minutes
            // of setup after J1, so J1's first placement, 08:00 to 08:29, is discarded and J1 is
            // placed again from 08:29. Its run is 1200 s for the first piece and 60 s for each
            // of the other nine.
            ScheduleData data = Load(Start, "<Machine Code=\"501\" Type=\"mtContinuousOven\" />"
                + Job("J1", "2027-01-05", "<Operation Code=\"10\"><Machine Code=\"501\" RunTime=\"1200\" CycleTime=\"60\" /></Operation>"));
            // An operation of order OTHER, outside data.Jobs, is built by hand with a ten-minute
            // setup on 501 and booked on the oven from 08:30 to 09:00.
            ScheduleHost.Operation booked = new ScheduleHost.Operation { Code = "10" };
            booked.Job = new ScheduleHost.Job { Data = data, Item = data.Products[0], Order = new ProductionOrder { Number = "OTHER" }, Operations = { booked } };
            booked.Machines.Add(new ScheduleHost.Machine { Definition = data.Machines[0], Operation = booked, SetupTime = 600 });
            new JobScheduleInfo { Operation = booked, MachineCode = "501", StartDate = Start.AddMinutes(30), EndDate = Start.AddMinutes(60), ScheduleInfoType = TScheduleInfoType.sitSchedule }.Save();

            // HazirlikSuresi=E turns setup on, so OTHER's setup counts against J1's first
            // placement.
            new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(new[] { "HazirlikSuresi=E" }));
            // Worked: 1200 s + 9 × 60 s = 1740 s, 29 minutes across J1's runs, compared to six
            // decimal places.
            Assert.Equal(29, Runs(data, "J1").Sum(r => (r.EndDate - r.StartDate).TotalMinutes), 6);
        }

        [Fact]
        public async Task AnInfiniteSubcontractorWithoutAReturnTripDoesNotHoldTheRun()
        {
            // 901 is an infinite-capacity subcontractor for J1's operation 20, which follows
            // operation 10 on 101.
            ScheduleData data = Load(Start, "<Machine Code=\"101\" /><Machine Code=\"901\" Type=\"mtSubcontractor\" InfinityCapacity=\"true\" />"
                + Job("J1", "2027-01-05", Operation("10", "101") + "<Operation Code=\"20\"><Machine Code=\"901\" /></Operation>"));
            ScheduleHost.Operation sent = data.Jobs[0].Operations[1];
            // A run time of 0 makes the trip the run time. Departures leave on Mondays at 12:00,
            // with no return trip.
            sent.Machines[0] = new TimetabledMachine { Definition = sent.Machines[0].Definition, Operation = sent, Departures = { new Logistic { DayOfWeek = 1, Time = Start.Date.AddHours(12) } } };

            // The run is expected to return 1 within 30 seconds.
            Assert.Equal(1, await RunWithin30Seconds(data));
        }

        [Fact]
        public async Task WorkLongerThanTheMachinesLastWindowEndsTheRunWithAnError()
        {
            // 101 works from 08:00 to 10:00 only, and J1 needs 200 minutes.
            ScheduleData data = Load(Start, "<Machine Code=\"101\"><AvailableTime EndTime=\"2027-01-04T10:00:00\" /></Machine>" + Job("J1", "2027-01-05", Operation("10", "101"), "200"));

            // The exception thrown on the worker task reaches the caller through the await in
            // RunWithin30Seconds.
            await Assert.ThrowsAsync<BaseAlgorithmException>(() => RunWithin30Seconds(data));
        }

        private static async Task<int> RunWithin30Seconds(ScheduleData data)
        {
            // Runs on the thread pool so the wait below can give up; the run itself is not
            // cancelled.
            Task<int> run = Task.Run(() => new BridgeClass().ExecuteAlgoritm(BridgeTests.Folder, "Algorithm", data, ScheduleOptionList.Selected(new string[0])));
            // WhenAny returns whichever task ends first; if it is the delay, the assertion fails
            // with this message.
            Assert.True(await Task.WhenAny(run, Task.Delay(TimeSpan.FromSeconds(30))) == run, "the run did not end within 30 s");
            // Returns the run's result, or rethrows its exception.
            return await run;
        }

        /// <summary>
        /// Takes the one placement back after the run, then lets the algorithm go on.
        /// </summary>
        private class UnschedulingAlgorithm : Algorithm.AlgorithmImplementation
        {
            /// <summary>
            /// Runs the algorithm, takes back the single placement over all machines, reports it to
            /// the machine list, then runs again; Single throws unless the first pass left exactly
            /// one placement.
            /// </summary>
            protected override void DoExecuteAlgorithm()
            {
                base.DoExecuteAlgorithm();
                BaseOperationProdResourceMachineInfo placement = MachineList.SelectMany(m => m.ScheduledOperationProdResourceMachineInfos).Single();
                placement.UnSchedule(true);
                placement.AfterUnSchedule(MachineList);
                base.DoExecuteAlgorithm();
            }
        }

        /// <summary>
        /// A subcontractor with a departure timetable.
        /// </summary>
        private class TimetabledMachine : ScheduleHost.Machine, IMachine
        {
            public SubcontractorLogisticList Departures = new SubcontractorLogisticList();

            /// <summary>
            /// Listing IMachine again lets this class supply its own departure list through the
            /// interface.
            /// </summary>
            ISubcontractorLogisticList IMachine.GetDepatureSubcontractorLogisticList()
            {
                return Departures;
            }
        }

        /// <summary>
        /// A departure slot: DayOfWeek and Time give the leaving time, and WeekIndex stays at its
        /// default.
        /// </summary>
        private class Logistic : ISubcontractorLogistic
        {
            public int DayOfWeek { get; set; }
            public DateTime Time { get; set; }
            public int WeekIndex { get; set; }

            public ISubcontractorLogisticList ReverseSubcontractorLogisticList
            {
                // Each read returns a new empty list, so no departure has a return trip.
                get { return new SubcontractorLogisticList(); }
            }
        }
    }
}
