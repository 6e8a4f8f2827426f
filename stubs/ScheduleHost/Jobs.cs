// Stand-in for the host program: the schedule data set, its jobs, operations and the schedule
// records that the algorithm writes back. It holds data; the scheduling is the plug-in's.
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace ScheduleHost
{
    /// <summary>
    /// Keeps the scheduling input (machines, resources, products, jobs, edited operations, special
    /// parameters) in plain lists and exposes them through the host interfaces, with wrappers that
    /// return the same objects or build a fresh filtered list on each call. Each job owns its
    /// operations, and each operation owns its saved schedule records. Save adds a record both to
    /// its operation and to the data set's Records, and RemoveScheduleInfoAt takes it out of both,
    /// so a record's Operation, and that operation's Job and Data, must be set first. Setup times
    /// come from the operation's own entry for the machine code, or 0 when it has none. Bookkeeping
    /// stores each consumption call's arguments as an array and removes the first array whose
    /// elements equal a later call's arguments.
    /// </summary>
    public class ScheduleData : IScheduleData
    {
        public List<MachineDefinition> Machines = new List<MachineDefinition>();
        public List<ProdResource> Resources = new List<ProdResource>();
        public List<Product> Products = new List<Product>();
        public JobList Jobs = new JobList();
        public EditedOperationList EditedOperations = new EditedOperationList();
        public SpecialParameterList SpecialParameters = new SpecialParameterList();

        /// <summary>
        /// Every saved schedule record, of every operation.
        /// </summary>
        public List<JobScheduleInfo> Records = new List<JobScheduleInfo>();

        public DateTime StartDate { get; set; }
        public DateTime HorizonStart;
        public DateTime HorizonEnd;

        public IJobList JobList
        {
            get { return Jobs; }
        }

        public bool IsEdited
        {
            get { return EditedOperations.Count > 0; }
        }

        public IEditedOperationList EditedJobOperationList
        {
            get { return EditedOperations; }
        }

        public ISpecialParameterList SpecialParameterList
        {
            get { return SpecialParameters; }
        }

        /// <summary>
        /// Seconds of setup of the asked type (attached or detached) the operation needs on the
        /// machine.
        /// </summary>
        public double CalculateSetUpTime(ISetupTimeParams setupTimeParams)
        {
            SetupTimeParams p = (SetupTimeParams)setupTimeParams;
            return SetupOn(p.Operation, p.MachineCode, p.SetupTimeType);
        }

        /// <summary>
        /// Seconds of setup that the operation booked next on the machine after the time needs.
        /// </summary>
        public double CalculateSetUpTimeForNextOperation(ISetupTimeParams setupTimeParams)
        {
            SetupTimeParams p = (SetupTimeParams)setupTimeParams;
            MachineDefinition machine = Machines.First(m => m.Code == p.MachineCode);
            Operation next = (Operation)machine.OperationAfterTime(p.AvailableTime);
            return next == null ? 0 : SetupOn(next, p.MachineCode, p.SetupTimeType);
        }

        private static double SetupOn(Operation operation, string machineCode, TSetupTimeType setupTimeType)
        {
            Machine machine = operation.Machines.FirstOrDefault(m => m.Code == machineCode);
            if (machine == null)
            {
                return 0;
            }
            return setupTimeType == TSetupTimeType.sttDetached ? machine.DetachedSetupTime : machine.SetupTime;
        }
    }

    public class JobList : List<Job>, IJobList
    {
        public int JobCount
        {
            get { return Count; }
        }

        public IJob GetJob(int Index)
        {
            return this[Index];
        }

        /// <summary>
        /// By due date, by total run time of the first alternatives, or by run time per priority.
        /// </summary>
        public void Sort(TJobSortCriteria SortCriteria)
        {
            Func<Job, double> runTime = j => j.Operations.Sum(o => RunSeconds(o));
            switch (SortCriteria)
            {
                case TJobSortCriteria.jscRuntime:
                    Sort((a, b) => runTime(a).CompareTo(runTime(b)));
                    break;
                case TJobSortCriteria.jscWeightedRunTime:
                    Sort((a, b) => (runTime(a) / Math.Max(a.Order.Priority, 1)).CompareTo(runTime(b) / Math.Max(b.Order.Priority, 1)));
                    break;
                default:
                    Sort((a, b) => a.Order.DeliveryDate.CompareTo(b.Order.DeliveryDate));
                    break;
            }
        }

        private static double RunSeconds(Operation operation)
        {
            Machine machine = operation.Machines[0];
            double unit = machine.RunTimeUnit == TTimeUnit.tuHour ? 3600 : machine.RunTimeUnit == TTimeUnit.tuMinute ? 60 : 1;
            return machine.RunTime * unit * operation.OperationQuantity / machine.ProductionQuantity;
        }
    }

    public class ProductionOrder : IProductionOrder
    {
        public string Number { get; set; }
        public DateTime Clc_DeliveryDate { get; set; }
        public DateTime DeliveryDate { get; set; }
        public DateTime ReleaseDate { get; set; }
        public double Quantity { get; set; }
        public double Priority { get; set; }
        public string ItemCode { get; set; }
        public string ConfigCode { get; set; }
        public string RefProdOrdNo { get; set; }
        public string OrderNo { get; set; }
        public int OrderControl { get; set; }
    }

    public class Product : IProduct, IInventoryOnhandInfo
    {
        public string Code { get; set; }
        public string ConfigCode { get; set; }
        public double Numerator_1 { get; set; } = 1;
        public double Denominator_1 { get; set; } = 1;
        public double Numerator_2 { get; set; } = 1;
        public double Denominator_2 { get; set; } = 1;

        /// <summary>
        /// Stock no order reserved, and stock reserved per customer order ("OrderNo#OrderControl").
        /// </summary>
        public double FreeStock;
        public Dictionary<string, double> ReservedStock = new Dictionary<string, double>();

        public IInventoryOnhandInfo InventoryOnhandInfo
        {
            get { return this; }
        }

        public double GetReservedInventoryOnhandQuantity(string OrderNo, int OrderControl)
        {
            double quantity;
            return ReservedStock.TryGetValue(OrderNo + "#" + OrderControl, out quantity) ? quantity : 0;
        }

        public double GetRemainingFreeInventoryOnhandInfoQuantity()
        {
            return FreeStock;
        }

        public void DecreaseRemainingQuantitiy(double Quantity, bool ReservedUsage, string OrderNo, int OrderControl)
        {
            IncreaseRemainingQuantitiy(-Quantity, ReservedUsage, OrderNo, OrderControl);
        }

        public void IncreaseRemainingQuantitiy(double Quantity, bool ReservedUsage, string OrderNo, int OrderControl)
        {
            if (ReservedUsage)
            {
                ReservedStock[OrderNo + "#" + OrderControl] = GetReservedInventoryOnhandQuantity(OrderNo, OrderControl) + Quantity;
            }
            else
            {
                FreeStock += Quantity;
            }
        }
    }

    public class Job : IJob
    {
        public ScheduleData Data;
        public ProductionOrder Order;
        public Product Item;
        public OperationList Operations = new OperationList();
        public PreRequirementList PreRequirements;
        public Bookkeeping Consuming = new Bookkeeping();
        public Bookkeeping UsedCandidates = new Bookkeeping();

        public Job()
        {
            PreRequirements = new PreRequirementList { Owner = this };
        }

        public IProductionOrder ProductionOrder
        {
            get { return Order; }
        }

        public IProduct Product
        {
            get { return Item; }
        }

        public IOperationList OperationList
        {
            get { return Operations; }
        }

        public IPreRequirementList PreRequirementList
        {
            get { return PreRequirements; }
        }

        /// <summary>
        /// The prerequisites of other jobs that name this job as a candidate.
        /// </summary>
        public IParentsPreRequirementList ParentsPreRequirementList
        {
            get
            {
                ParentsPreRequirementList parents = new ParentsPreRequirementList();
                parents.AddRange(Data.Jobs.SelectMany(j => j.PreRequirements).Where(p => p.Candidates.Any(c => c.Job == this)));
                return parents;
            }
        }

        public bool IsScheduled
        {
            get { return Operations.All(o => o.IsScheduled); }
        }

        public IConsumingJobList ConsumingJobList
        {
            get { return Consuming; }
        }

        public IUsedCandidateJobList UsedCandidateJobList
        {
            get { return UsedCandidates; }
        }

        public IUsedInventoryOnhandList UsedInventoryOnhandList
        {
            get { return UsedCandidates; }
        }

        public IUsedCandidateDocumentList UsedCandidateDocumentList
        {
            get { return UsedCandidates; }
        }
    }

    public class Operation : IOperation
    {
        public Job Job;
        public MachineList Machines = new MachineList();
        public ProdResourceSetList ResourceSets = new ProdResourceSetList();
        public List<JobScheduleInfo> Records = new List<JobScheduleInfo>();
        public Bookkeeping Consuming = new Bookkeeping();
        public Bookkeeping UsedCandidates = new Bookkeeping();

        public string Code { get; set; }
        public double OperationQuantity { get; set; }
        public bool IsScheduled { get; set; }
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Route position, from 1.
        /// </summary>
        public int JobIndex
        {
            get { return Job.Operations.IndexOf(this) + 1; }
        }

        public IProdResourceSetList ProdResourceSetList
        {
            get { return ResourceSets; }
        }

        public int RemainingUnScheduledOperationCount
        {
            get { return Job.Operations.Skip(JobIndex - 1).Count(o => !o.IsScheduled); }
        }

        public IJobScheduleInfoList ScheduleInfoList
        {
            get { return new JobScheduleInfoList(this, null); }
        }

        public DateTime CompletionTime
        {
            get { return Records.Count == 0 ? DateTime.MinValue : Records.Max(r => r.EndDate); }
        }

        public double SetupTimeAsSecond
        {
            get { return Records.Where(r => r.ScheduleInfoType == TScheduleInfoType.sitSetupTime).Sum(r => (r.EndDate - r.StartDate).TotalSeconds); }
        }

        public double UakUsableQuantityAsCandidate
        {
            get { return Records.Where(r => r.IsUAKRecord && r.ScheduleInfoType == TScheduleInfoType.sitSchedule).Sum(r => r.OperationQuantity); }
        }

        public IMachineList MachineList
        {
            get { return Machines; }
        }

        public IUsedCandidateOperationList UsedCandidateOperationList
        {
            get { return UsedCandidates; }
        }

        public IConsumingOperationList ConsumingOperationList
        {
            get { return Consuming; }
        }

        public IJob GetJob()
        {
            return Job;
        }

        public IOperation GetNextOperation()
        {
            return JobIndex < Job.Operations.Count ? Job.Operations[JobIndex] : null;
        }

        public object GetPrevOperation()
        {
            return JobIndex > 1 ? Job.Operations[JobIndex - 2] : null;
        }

        public IScheduledMachineCodeList GetScheduledMachineCodeList()
        {
            ScheduledMachineCodeList codes = new ScheduledMachineCodeList();
            codes.AddRange(Records.Select(r => r.MachineCode).Distinct());
            return codes;
        }

        public IJobScheduleInfoList GetMachineBasedScheduleInfoList(string MachineCode)
        {
            return new JobScheduleInfoList(this, MachineCode);
        }

        public ISetupTimeParams NewSetupTimeParams(string MachineCode, DateTime AvailableTime)
        {
            return new SetupTimeParams { Operation = this, MachineCode = MachineCode, AvailableTime = AvailableTime };
        }

        public ISetupTimeParams NewSetupTimeParamsWithProdResource(string MachineCode, DateTime AvailableTime, string ProdResourceCode)
        {
            ISetupTimeParams setupTimeParams = NewSetupTimeParams(MachineCode, AvailableTime);
            setupTimeParams.AddProdResource(ProdResourceCode);
            return setupTimeParams;
        }

        /// <summary>
        /// The data set names no pairs of operations that must not run together.
        /// </summary>
        public bool CanProducedTogether(int MachineCode, string OperationCode, int RefMachineCode, string ProductCode, string ConfigCode)
        {
            return true;
        }
    }

    public class OperationList : List<Operation>, IOperationList
    {
        public int OperationCount
        {
            get { return Count; }
        }

        public IOperation GetOperation(int Index)
        {
            return this[Index];
        }
    }

    public class SetupTimeParams : ISetupTimeParams
    {
        public Operation Operation;
        public string MachineCode;
        public DateTime AvailableTime;
        public List<string> ProdResourceCodes = new List<string>();
        public TSetupTimeType SetupTimeType { get; set; }

        public void AddProdResource(string ProdResourceCode)
        {
            ProdResourceCodes.Add(ProdResourceCode);
        }
    }

    /// <summary>
    /// A schedule record. It belongs to its operation, and books its machine and resources, from
    /// Save() until it is removed.
    /// </summary>
    public class JobScheduleInfo : IJobScheduleInfo
    {
        public Operation Operation;
        public ProdResourceUsageList Usages = new ProdResourceUsageList();
        private DateTime? startDateForAvailability;
        private DateTime? endDateForAvailability;

        public string MachineCode { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public double OperationQuantity { get; set; }
        public TScheduleInfoType ScheduleInfoType { get; set; }
        public bool UseForAvailability { get; set; } = true;
        public double UsingProcessorCount { get; set; }
        public bool ContinuedJobScheduleInfo { get; set; }
        public bool IsUAKRecord { get; set; }
        public bool UakContinues { get; set; }

        /// <summary>
        /// The record's own start unless set otherwise.
        /// </summary>
        public DateTime StartDateForAvailability
        {
            get { return startDateForAvailability ?? StartDate; }
            set { startDateForAvailability = value; }
        }

        public DateTime EndDateForAvailability
        {
            get { return endDateForAvailability ?? EndDate; }
            set { endDateForAvailability = value; }
        }

        public IProdResourceUsageList ProdResourceUsageList
        {
            get { return Usages; }
        }

        public void AddProductionResourceUsage(string ProdResourceCode, double RequiredProdResourceCount, int SetNo)
        {
            Usages.Add(new ProdResourceUsage { Resource = Operation.Job.Data.Resources.First(r => r.Code == ProdResourceCode), Count = RequiredProdResourceCount, SetNo = SetNo });
        }

        public void Save()
        {
            if (!Operation.Records.Contains(this))
            {
                Operation.Records.Add(this);
                Operation.Job.Data.Records.Add(this);
            }
        }
    }

    /// <summary>
    /// The records of an operation, or those on one machine.
    /// </summary>
    public class JobScheduleInfoList : IJobScheduleInfoList
    {
        private readonly Operation operation;
        private readonly string machineCode;

        public JobScheduleInfoList(Operation operation, string machineCode)
        {
            this.operation = operation;
            this.machineCode = machineCode;
        }

        private List<JobScheduleInfo> Items
        {
            get { return operation.Records.Where(r => machineCode == null || r.MachineCode == machineCode).ToList(); }
        }

        public int JobScheduleInfoCount
        {
            get { return Items.Count; }
        }

        public IJobScheduleInfo GetScheduleInfo(int Index)
        {
            return Items[Index];
        }

        /// <summary>
        /// The record joins the list when it is saved.
        /// </summary>
        public IJobScheduleInfo NewJobScheduleInfo()
        {
            return new JobScheduleInfo { Operation = operation, MachineCode = machineCode };
        }

        public void RemoveScheduleInfoAt(int Index)
        {
            JobScheduleInfo record = Items[Index];
            operation.Records.Remove(record);
            operation.Job.Data.Records.Remove(record);
        }
    }

    public class ScheduledMachineCodeList : List<string>, IScheduledMachineCodeList
    {
        public int ScheduledMachineCodeCount
        {
            get { return Count; }
        }

        public string GetScheduledMachineCode(int Index)
        {
            return this[Index];
        }
    }

    public class PreRequirement : IPreRequirement
    {
        public PreRequirementList Owner;
        public Product Item;
        public CandidateJobList Candidates = new CandidateJobList();
        public double UnitPreRequirementQuantity { get; set; } = 1;
        public double UsableMaxInventoryOnhandQuantity { get; set; }

        public IProduct Product
        {
            get { return Item; }
        }

        public ICandidateJobList CandidateJobList
        {
            get { return Candidates; }
        }

        /// <summary>
        /// The data set holds no documents.
        /// </summary>
        public ICandidateDocumentList CandidateDocList
        {
            get { return new CandidateDocumentList(); }
        }

        public IPreRequirementList PreRequirementList
        {
            get { return Owner; }
        }
    }

    public class PreRequirementList : List<PreRequirement>, IPreRequirementList
    {
        public Job Owner;

        public int PreRequirementCount
        {
            get { return Count; }
        }

        public IPreRequirement GetPreRequirement(int Index)
        {
            return this[Index];
        }

        public IJob Job
        {
            get { return Owner; }
        }
    }

    public class ParentsPreRequirementList : List<PreRequirement>, IParentsPreRequirementList
    {
        public int ParentsPreRequirementCount
        {
            get { return Count; }
        }

        public IPreRequirement GetParentsPreRequirement(int Index)
        {
            return this[Index];
        }
    }

    public class CandidateJob : ICandidateJob
    {
        public Job Supplier;
        public double UsableQuantity { get; set; }

        public IJob Job
        {
            get { return Supplier; }
        }
    }

    public class CandidateJobList : List<CandidateJob>, ICandidateJobList
    {
        public int CandidateJobCount
        {
            get { return Count; }
        }

        public ICandidateJob GetCandidateJob(int Index)
        {
            return this[Index];
        }
    }

    public class CandidateDocumentList : List<ICandidateDocument>, ICandidateDocumentList
    {
        public int CandidateDocumentCount
        {
            get { return Count; }
        }

        public ICandidateDocument GetCandidateDocument(int Index)
        {
            return this[Index];
        }
    }

    /// <summary>
    /// A consumption entry: which lot (its machine, start and quantity) was taken by whom.
    /// </summary>
    public class ConsumingJob : IConsumingJob
    {
        public object[] Entry;

        public string MachineCode
        {
            get { return (string)Entry[4]; }
        }

        public DateTime StartDate
        {
            get { return (DateTime)Entry[1]; }
        }

        public double Quantitiy
        {
            get { return (double)Entry[3]; }
        }
    }

    /// <summary>
    /// Consumption bookkeeping: each Add is recorded with its arguments, and a Remove with the
    /// same arguments takes it back.
    /// </summary>
    public class Bookkeeping : IUsedCandidateJobList, IConsumingJobList, IUsedInventoryOnhandList, IUsedCandidateDocumentList, IUsedCandidateOperationList, IConsumingOperationList
    {
        public List<object[]> Entries = new List<object[]>();

        private void Add(params object[] entry)
        {
            Entries.Add(entry);
        }

        private void Remove(params object[] entry)
        {
            object[] found = Entries.FirstOrDefault(e => e.SequenceEqual(entry));
            if (found != null)
            {
                Entries.Remove(found);
            }
        }

        public int ConsumingJobCount
        {
            get { return Entries.Count; }
        }

        public IConsumingJob GetConsumingJob(int Index)
        {
            return new ConsumingJob { Entry = Entries[Index] };
        }

        public void AddUsedCandidateJob(string CandidateProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Add(CandidateProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void RemoveUsedCandidateJob(string CandidateProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Remove(CandidateProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void AddConsumingJob(string ConsumerProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Add(ConsumerProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void RemoveConsumingJob(string ConsumerProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Remove(ConsumerProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void AddUsedCandidateOperation(string CandidateProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Add(CandidateProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void RemoveUsedCandidateOperation(string CandidateProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Remove(CandidateProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void AddConsumingOperation(string ConsumerProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Add(ConsumerProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void RemoveConsumingOperation(string ConsumerProdOrderNumber, DateTime StartDate, DateTime EndDate, double Quantity, string CandidateMachineCode, string MachineCode, string CandidateOperationCode, string OperationCode)
        {
            Remove(ConsumerProdOrderNumber, StartDate, EndDate, Quantity, CandidateMachineCode, MachineCode, CandidateOperationCode, OperationCode);
        }

        public void AddUsedInventoryOnhand(string ProductCode, string ConfigCode, double Quantity, string MachineCode, string OperationCode)
        {
            Add(ProductCode, ConfigCode, Quantity, MachineCode, OperationCode);
        }

        public void RemoveUsedInventoryOnhand(string ProductCode, string ConfigCode, double Quantity, string MachineCode, string OperationCode)
        {
            Remove(ProductCode, ConfigCode, Quantity, MachineCode, OperationCode);
        }

        public void AddUsedCandidateDocument(int DocumentType, string DocNumber, int DocCont, double Quantity, string MachineCode, string OperationCode)
        {
            Add(DocumentType, DocNumber, DocCont, Quantity, MachineCode, OperationCode);
        }

        public void RemoveUsedCandidateDocument(int DocumentType, string DocNumber, int DocCont, double Quantity, string MachineCode, string OperationCode)
        {
            Remove(DocumentType, DocNumber, DocCont, Quantity, MachineCode, OperationCode);
        }
    }

    public class EditedOperation : IEditedOperation
    {
        public Operation FixedOperation;
        public ProdResourceUsageList Usages = new ProdResourceUsageList();
        public string MachineCode { get; set; }
        public DateTime NewStartTime { get; set; }

        public IJob Job
        {
            get { return FixedOperation.Job; }
        }

        public IOperation Operation
        {
            get { return FixedOperation; }
        }

        public IProdResourceUsageList ProdResourceUsageList
        {
            get { return Usages; }
        }
    }

    public class EditedOperationList : List<EditedOperation>, IEditedOperationList
    {
        public int EditedOperationCount
        {
            get { return Count; }
        }

        public IEditedOperation GetEditedOperation(int Index)
        {
            return this[Index];
        }
    }

    public class SpecialParameter : ISpecialParameter
    {
        public string GroupCode;
        public string KeyCode;
        public string Value { get; set; }
    }

    public class SpecialParameterList : List<SpecialParameter>, ISpecialParameterList
    {
        public ISpecialParameter GetSpecialParameterByGroupAndKeyCode(string GroupCode, string KeyCode)
        {
            return this.FirstOrDefault(p => p.GroupCode == GroupCode && p.KeyCode == KeyCode);
        }
    }
}
