// Stand-in for the host program: machines, work centers and production resources, with the
// occupancy that the saved schedule records give them.
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace ScheduleHost
{
    public class WorkCenter : IWorkCenter
    {
        public string Code { get; set; }
        public bool FlowShopWorkCenter { get; set; }
        public int FlowShopStartMachineCode { get; set; }
    }

    public class MachineInfo : IMachineInfo
    {
        public string Code { get; set; }
    }

    /// <summary>
    /// One machine of the shop: its calendar and what is booked on it.
    /// </summary>
    public class MachineDefinition
    {
        public ScheduleData Data;
        public string Code;
        public WorkCenter WorkCenter;
        public TMachineType Type;
        public bool InfinityCapacity;
        public int ProcessorCount = 1;
        public List<AvailableTime> Calendar = new List<AvailableTime>();

        private IEnumerable<JobScheduleInfo> Bookings
        {
            get { return Data.Records.Where(r => r.MachineCode == Code && r.UseForAvailability); }
        }

        public List<AvailableTime> FreeWindows()
        {
            return AvailableTimeList.Subtract(Calendar, Bookings.Select(r => Tuple.Create(r.StartDateForAvailability, r.EndDateForAvailability)));
        }

        public IOperation OperationAfterTime(DateTime time)
        {
            JobScheduleInfo record = Bookings.Where(r => r.StartDateForAvailability >= time).OrderBy(r => r.StartDateForAvailability).FirstOrDefault();
            return record == null ? null : record.Operation;
        }

        public IOperation OperationBeforeTime(DateTime time)
        {
            JobScheduleInfo record = Bookings.Where(r => r.StartDateForAvailability < time).OrderBy(r => r.StartDateForAvailability).LastOrDefault();
            return record == null ? null : record.Operation;
        }
    }

    /// <summary>
    /// A machine as one operation sees it: the shared machine with the operation's run-time
    /// parameters on it.
    /// </summary>
    public class Machine : IMachine
    {
        public MachineDefinition Definition;
        public Operation Operation;
        public double SetupTime;
        public double DetachedSetupTime;

        public string Code
        {
            get { return Definition.Code; }
            set { Definition.Code = value; }
        }

        public string WorkCenterCode
        {
            get { return Definition.WorkCenter.Code; }
            set { Definition.WorkCenter.Code = value; }
        }

        public IMachineInfo MachineInfo
        {
            get { return new MachineInfo { Code = Definition.Code }; }
        }

        public IWorkCenter WorkCenter
        {
            get { return Definition.WorkCenter; }
        }

        public TMachineType Type
        {
            get { return Definition.Type; }
        }

        public bool InfinityCapacity
        {
            get { return Definition.InfinityCapacity; }
        }

        /// <summary>
        /// A new list each time, so that each reader has a cursor of its own.
        /// </summary>
        public IAvailableTimeList AvailableTimes
        {
            get { return new AvailableTimeList(Definition.FreeWindows, () => Definition.Calendar); }
        }

        public int ProcessorCount
        {
            get { return Definition.ProcessorCount; }
        }

        public double RunTime { get; set; }
        public TTimeUnit RunTimeUnit { get; set; }
        public double CycleTime { get; set; }
        public TTimeUnit CycleTimeUnit { get; set; }
        public double ProductionQuantity { get; set; } = 1;
        public TQuantityUnit ProductionQuantityUnit { get; set; }
        public double QuantityToNextOperation { get; set; }
        public TQuantityUnit QuantityToNextOperationUnit { get; set; }

        public IProdResourceSetList ProdResourceSetList
        {
            get { return Operation.ProdResourceSetList; }
        }

        public IOperation OperationAfterTime(DateTime Time)
        {
            return Definition.OperationAfterTime(Time);
        }

        public IOperation OperationBeforeTime(DateTime Time)
        {
            return Definition.OperationBeforeTime(Time);
        }

        /// <summary>
        /// The data set holds no transport timetables.
        /// </summary>
        public ISubcontractorLogisticList GetDepatureSubcontractorLogisticList()
        {
            return new SubcontractorLogisticList();
        }

        public ISubcontractorLogisticList GetArrivalSubcontractorLogisticList()
        {
            return new SubcontractorLogisticList();
        }
    }

    public class SubcontractorLogisticList : List<ISubcontractorLogistic>, ISubcontractorLogisticList
    {
        public int SubcontractorLogisticCount
        {
            get { return Count; }
        }

        public ISubcontractorLogistic GetSubcontractorLogistic(int Index)
        {
            return this[Index];
        }
    }

    public class MachineList : List<Machine>, IMachineList
    {
        public int MachineCount
        {
            get { return Count; }
        }

        public IMachine GetMachine(int Index)
        {
            return this[Index];
        }

        public IMachine GetMachineByCode(string Code)
        {
            return this.FirstOrDefault(m => m.Code == Code);
        }
    }

    /// <summary>
    /// A production resource with a number of identical units, free unless saved records book
    /// them.
    /// </summary>
    public class ProdResource : IProdResource, IProductionResourceInfo
    {
        public ScheduleData Data;
        public string Code { get; set; }
        public string Name { get; set; }
        public int AvailableProductionResourceCount { get; set; }

        public IProductionResourceInfo ProductionResourceInfo
        {
            get { return this; }
        }

        public IProdResourceProductSetList ProdResourceProductSetList
        {
            get { return new ProdResourceProductSetList(); }
        }

        private List<Tuple<DateTime, DateTime, double>> Bookings()
        {
            return Data.Records.SelectMany(r => r.Usages.Where(u => u.Resource == this).Select(u => Tuple.Create(r.StartDate, r.EndDate, u.Count))).ToList();
        }

        private static double BookedAt(List<Tuple<DateTime, DateTime, double>> bookings, DateTime time)
        {
            return bookings.Where(b => b.Item1 <= time && time < b.Item2).Sum(b => b.Item3);
        }

        /// <summary>
        /// The windows in which at least Quantity units are free; Count is the fewest units free
        /// in the window.
        /// </summary>
        public IAvailableTimeList AvailableTimesForQuantity(double Quantity)
        {
            Func<List<AvailableTime>> windows = () =>
            {
                List<Tuple<DateTime, DateTime, double>> bookings = Bookings();
                List<DateTime> points = bookings.SelectMany(b => new[] { b.Item1, b.Item2 })
                    .Where(p => p > Data.HorizonStart && p < Data.HorizonEnd)
                    .Concat(new[] { Data.HorizonStart, Data.HorizonEnd }).Distinct().OrderBy(p => p).ToList();
                List<AvailableTime> result = new List<AvailableTime>();
                for (int i = 0; i < points.Count - 1; i++)
                {
                    double free = AvailableProductionResourceCount - BookedAt(bookings, points[i]);
                    if (free < Quantity)
                    {
                        continue;
                    }
                    AvailableTime last = result.LastOrDefault();
                    if (last != null && last.EndTime == points[i])
                    {
                        result[result.Count - 1] = new AvailableTime(last.StartTime, points[i + 1], Math.Min(last.Count, free));
                    }
                    else
                    {
                        result.Add(new AvailableTime(points[i], points[i + 1], free));
                    }
                }
                return result;
            };
            return new AvailableTimeList(windows, () => new List<AvailableTime> { new AvailableTime(Data.HorizonStart, Data.HorizonEnd, AvailableProductionResourceCount) });
        }

        /// <summary>
        /// The units free during the whole of [StartDate, EndDate).
        /// </summary>
        public int HowManyAvailableBetween(DateTime StartDate, DateTime EndDate)
        {
            List<Tuple<DateTime, DateTime, double>> bookings = Bookings();
            double booked = bookings.Select(b => b.Item1).Where(p => p > StartDate && p < EndDate).Concat(new[] { StartDate })
                .Max(p => BookedAt(bookings, p));
            return Math.Max(0, (int)Math.Floor(AvailableProductionResourceCount - booked));
        }
    }

    public class ProdResourceProductSetList : List<IProdResourceProductSet>, IProdResourceProductSetList
    {
        public int ProdResourceProductSetCount
        {
            get { return Count; }
        }

        public IProdResourceProductSet GetProdResourceProductSet(int Index)
        {
            return this[Index];
        }
    }

    public class ProdResourceList : List<ProdResource>, IProdResourceList
    {
        public int ProdResourceCount
        {
            get { return Count; }
        }

        public IProdResource GetProdResource(int Index)
        {
            return this[Index];
        }
    }

    /// <summary>
    /// Any one of the resources, RequiredProdResourceCount units of it.
    /// </summary>
    public class ProdResourcePair : IProdResourcePair
    {
        public ProdResourceList Resources = new ProdResourceList();
        public double RequiredProdResourceCount { get; set; }

        public IProdResourceList ProdResourceList
        {
            get { return Resources; }
        }
    }

    public class ProdResourcePairList : List<ProdResourcePair>, IProdResourcePairList
    {
        public int ProdResourcePairCount
        {
            get { return Count; }
        }

        public IProdResourcePair GetProdResourcePair(int Index)
        {
            return this[Index];
        }
    }

    /// <summary>
    /// The resources an operation needs together; the sets of an operation are alternatives.
    /// </summary>
    public class ProdResourceSet : IProdResourceSet
    {
        public ProdResourcePairList Pairs = new ProdResourcePairList();
        public int SetNo { get; set; }
        public int SetPriorityNumber { get; set; }

        public IProdResourcePairList ProdResourcePairList
        {
            get { return Pairs; }
        }
    }

    public class ProdResourceSetList : List<ProdResourceSet>, IProdResourceSetList
    {
        public int ProdResourceSetCount
        {
            get { return Count; }
        }

        public IProdResourceSet GetProdResourceSet(int Index)
        {
            return this[Index];
        }
    }

    public class ProdResourceUsage : IProdResourceUsage
    {
        public ProdResource Resource;
        public double Count;
        public int SetNo { get; set; }

        public IProdResource ProdResource
        {
            get { return Resource; }
        }
    }

    public class ProdResourceUsageList : List<ProdResourceUsage>, IProdResourceUsageList
    {
        public int ProdResourceUsageCount
        {
            get { return Count; }
        }

        public IProdResourceUsage GetProdResourceUsage(int Index)
        {
            return this[Index];
        }
    }
}
