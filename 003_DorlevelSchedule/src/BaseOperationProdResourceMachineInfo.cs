/*
 * Models one candidate placement of a job's operation on a machine, together with the production
 * resources it needs, and finds where on the machine calendar it would run. Several lower bounds
 * feed MinStartTime. From there, CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes first
 * settles the pre-requirement lots, then runs a search chosen by machine type that lays setup and
 * run chunks into AvailableTimeItems. The searches share window finders that intersect machine and
 * resource calendars and restart when a window meets work already placed. PrepareProperties
 * derives the times used for fuzzy scoring. Schedule commits the windows and lot usage, and
 * UnSchedule followed by AfterUnSchedule reverses them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;
using System.Data;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// The class is abstract. Both CalculateRunTimeAsMilliSecond overloads, PrepareProperties and
    /// AddProductionResourceUsageToJsi are virtual. A derived placement type can therefore change
    /// how run time scales with quantity, how the summary times are derived and how resource usage
    /// is written onto a schedule entry, while the search, commit and undo logic here stays shared.
    /// </summary>
    public abstract class BaseOperationProdResourceMachineInfo
    {
        /// <summary>
        /// Supplies the planning start date and the setup-time calculations. ScheduledStartTime
        /// starts from its StartDate, and the lot end-date scans in
        /// CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes and CheckAllPreRequirement
        /// begin there too.
        /// </summary>
        public IScheduleData ScheduleData;
        /// <summary>
        /// Job this placement belongs to. Its OperationList decides whether this is the first or
        /// last operation and which operation precedes it. Its PreRequirementList drives the lot
        /// checks for a first operation.
        /// </summary>
        public Job Job;
        /// <summary>
        /// Wrapper around the operation being placed. It carries QuantityToSchedule, the running
        /// ScheduledQuantity, the operational due date and the used-order, used-item and
        /// used-document records that Schedule adds and UnSchedule removes.
        /// </summary>
        public Operation OperationItem;
        /// <summary>
        /// Resources needed at the same time as the machine. Each one must have a free slot
        /// overlapping the machine slot. The first one opens the resource-aware setup parameters,
        /// and the first one with product sets drives the search for simultaneously produced
        /// products.
        /// </summary>
        public List<ProdResourceClass> ProdResourceItems;
        /// <summary>
        /// Windows found by the most recent search: setup windows first, then run windows in time
        /// order. The list is cleared at the start of each check, replaced by the search, read by
        /// PrepareProperties and written out by Schedule.
        /// </summary>
        public List<AvailableTimeClass> AvailableTimeItems;
        /// <summary>
        /// Windows that Schedule(true) actually committed. They survive a later search that
        /// replaces AvailableTimeItems, so UnSchedule(true) removes exactly what was committed;
        /// UnSchedule then empties this list.
        /// </summary>
        public List<AvailableTimeClass> ScheduledAvailableTimeItems;
        /// <summary>
        /// Machine entry holding the machine, its calendar in AvailableTimeList and its priority.
        /// Every window search here walks that calendar.
        /// </summary>
        public BaseMachineClass MachineItem;
        /// <summary>
        /// Total setup in milliseconds found by the last search pass: the attached setup, plus the
        /// detached setup when that is positive. GetAutoStartTimeForLotValues adds it to the run
        /// time when walking back, and fuzzy scoring turns it into minutes.
        /// </summary>
        public double SetupTimeAsMilliSecond;
        /// <summary>
        /// Run time for the current ProductionOperationQuantity. The property setter keeps it
        /// current, so it changes whenever a lot check or a simultaneous-product match changes the
        /// quantity.
        /// </summary>
        public double RunTimeAsMilliSecond;
        /// <summary>
        /// Operation already on the machine after the end of the last accepted pass, or null when
        /// there is none. It is recorded only by passes that are not being retried.
        /// </summary>
        public IOperation nextOperationOnMachine;
        /// <summary>
        /// Setup, in milliseconds, that the following operation would need if it ran right after
        /// this placement. A search pass is dropped and retried when this exceeds the following
        /// operation's current setup.
        /// </summary>
        public double setupTimeForNextOperationAsMilliSecond;
        /// <summary>
        /// The following operation's stored setup, converted from seconds to milliseconds, kept
        /// next to the newly computed value of the final pass.
        /// </summary>
        public double oldSetupTimeForNextOperationAsMilliSecond;
        /// <summary>
        /// Start of the first chosen window, which may be a setup window. PrepareProperties sets
        /// it, and it is the reference time for the resource-change check and the
        /// simultaneous-product match.
        /// </summary>
        public DateTime StartTime;
        /// <summary>
        /// Start of the first committed window. It begins as the planning start date and is only
        /// moved by PrepareProperties once ScheduledAvailableTimeItems has entries. AfterUnSchedule
        /// frees the machine and resources from this time.
        /// </summary>
        public DateTime ScheduledStartTime;
        /// <summary>
        /// Start of the first sitSchedule window, where running begins after any setup windows.
        /// </summary>
        public DateTime StartTimeWithOutSetupTime;
        /// <summary>
        /// Passes reads and writes through to OperationItem.OperationItem, so every member here
        /// that uses Operation works on the wrapped operation itself.
        /// </summary>
        public IOperation Operation
        {
            get
            {
                return this.OperationItem.OperationItem;
            }
            set
            {
                this.OperationItem.OperationItem = value;
            }
        }
        /// <summary>
        /// Per-criterion fuzzy scores, filled by CalculateFuzzyValues from setup, tardiness,
        /// remaining hours and machine priority.
        /// </summary>
        public TFuzzyValueList FuzzyValueList;
        /// <summary>
        /// End of the last chosen window, as set by PrepareProperties.
        /// </summary>
        public DateTime CompletionTime;
        /// <summary>
        /// Hours of CompletionTime past the operational due date, clamped at zero. RemainingHours
        /// is its mirror, so at most one of the two is non-zero.
        /// </summary>
        public double TardinessAsHour;
        public double RemainingHours;

        public bool ruleViolationOfMaterialRotation;
        /// <summary>
        /// True when this placement needs resources and the operation just before StartTime on the
        /// machine shares none of them; see CheckProdResourceChangeAt.
        /// </summary>
        public bool prodResourceChange;
        /// <summary>
        /// Whether pre-requirements are met. Only the check-mode branches of
        /// CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes set it to true, and failing
        /// checks clear it. PrepareSimmultaneouslyProductJobOperationList only pairs placements
        /// where it is true.
        /// </summary>
        public bool isPreRequirementDone;

        /// <summary>
        /// Lower bounds on the start, one per constraint. Each starts at the constructor's base
        /// time, except the material plan bound, which starts at the order's release date.
        /// MinStartTime is the latest of those present in MinStartTimeList.
        /// </summary>
        public MinimumStartTime MinStartTimeForMachineAvailablity;
        /// <summary>
        /// Raised by findFirstMinStartTimeOverProdResourceItems. AfterUnSchedule of another
        /// placement that frees a shared resource updates it again.
        /// </summary>
        public MinimumStartTime MinStartTimeForProdResourcesAvailablity;
        /// <summary>
        /// Set from the end dates of the lots that feed this operation, in
        /// CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes, with pAfterUnschedule passed
        /// through.
        /// </summary>
        public MinimumStartTime MinStartTimeForPreRequirements;
        /// <summary>
        /// Counts toward MinStartTime only when BaseUtility.CheckMetarialRequirementPlan was true
        /// at construction.
        /// </summary>
        public MinimumStartTime MinStartTimeForMetarialRequirementPlan;
        /// <summary>
        /// Other placements can change this bound. Each one that does remembers the previous value
        /// in its UpdatedCanProducibleTogetherOprmiDic, and its AfterUnSchedule writes that value
        /// back here.
        /// </summary>
        public MinimumStartTime MinStartTimeForCanProducibleTogether;
        /// <summary>
        /// Latest of the active lower bounds; every search here starts from it. Max would throw on
        /// an empty list, but the constructor always puts four bounds in it. For an
        /// infinite-capacity subcontractor, the latest bound is moved on to the subcontractor's
        /// next departure date by BaseUtility. The check uses AvailableMachine.SampleMachine, not
        /// MachineItem.
        /// </summary>
        public DateTime MinStartTime
        {
            get
            {
                if (this.AvailableMachine.SampleMachine.Type == TMachineType.mtSubcontractor && this.AvailableMachine.SampleMachine.InfinityCapacity)
                {
                    DateTime maxOfEarliestValues = MinStartTimeList.Max(x=>x.value);
                    return  BaseUtility.GetNextDepartureDateOfSubContractor(this.AvailableMachine.SampleMachine, this.AvailableMachine.AvailableTimeList, maxOfEarliestValues);
                }
                else
                {
                    return MinStartTimeList.Max(x=>x.value);
                }
            }
        }
        /// <summary>
        /// Holds references to the bound objects, so updating a named bound through UpdateValue
        /// changes MinStartTime without touching this list.
        /// </summary>
        public List<MinimumStartTime> MinStartTimeList;
        /// <summary>
        /// Reference comparisons against the first and last OperationList entries, taken once in
        /// the constructor. A job with a single operation sets both to true.
        /// </summary>
        public bool isFirstOprOnJobOperationList;
        public bool isLastOprOnJobOperationList;
        /// <summary>
        /// Backing field. The constructor writes it directly because the property setter
        /// recalculates run time.
        /// </summary>
        double fProductionOperationQuantity;
        //İş parçası içindeki operasyon miktarı
        public double ProductionOperationQuantity
        {
            get
            {
                return fProductionOperationQuantity;
            }
            set
            {
                fProductionOperationQuantity = value;
                this.CalculateRunTimeAsMilliSecond();
            }
        }
        /// <summary>
        /// Quantity passed on to the next operation, in the first quantity unit and at least 1; see
        /// the constructor.
        /// </summary>
        public double QuantityToNextOperation;
        /// <summary>
        /// Machine-side bookkeeping object. Its SampleMachine is what the overlap checks and
        /// subcontractor logistics look at. Its candidate and scheduled placement lists, and its
        /// availableTime, are updated by AfterUnSchedule.
        /// </summary>
        public BaseMachine AvailableMachine;
        /// <summary>
        /// Quantity committed through Schedule(true). UnSchedule(true) takes exactly this much off
        /// the operation and resets it to zero.
        /// </summary>
        public double ScheduledQuantity;

        /// <summary>
        /// Order matters here. Job, OperationItem and MachineItem are all assigned before
        /// CalculateRunTimeAsMilliSecond reads them, and ScheduleData before ScheduledStartTime
        /// reads it. pBaseTime seeds every lower bound except the material plan bound.
        /// </summary>
        public BaseOperationProdResourceMachineInfo(Job pJobItem, Operation pOperationItem, BaseMachineClass pMachineItem, IScheduleData pScheduleData, DateTime pBaseTime, BaseMachine pAvailableMachine)
        {
            AvailableTimeItems = new List<AvailableTimeClass>();
            ScheduledAvailableTimeItems = new List<AvailableTimeClass>();
            ProdResourceItems = new List<ProdResourceClass>();
            this.OperationItem = pOperationItem;
            this.AvailableMachine = pAvailableMachine;
            // The quantity to place starts as everything the operation still has to schedule.
            this.fProductionOperationQuantity = pOperationItem.QuantityToSchedule;
            this.Job = pJobItem;
            // Aligns Job.ProductionOrder's calculated delivery date with the wrapped job's order.
            // Simultaneous-product matching requires equal delivery dates on this field.
            this.Job.ProductionOrder.Clc_DeliveryDate = pJobItem.JobItem.ProductionOrder.Clc_DeliveryDate;
            this.MachineItem = pMachineItem;
            this.ScheduleData = pScheduleData;
            // Run time now reflects the initial quantity.
            this.CalculateRunTimeAsMilliSecond();
            // Setup values stay zero until a search pass fills them.
            this.SetupTimeAsMilliSecond = 0;
            this.setupTimeForNextOperationAsMilliSecond = 0;
            this.oldSetupTimeForNextOperationAsMilliSecond = 0;

            this.MinStartTimeForPreRequirements = new MinimumStartTime(pBaseTime);
            this.MinStartTimeForMachineAvailablity = new MinimumStartTime(pBaseTime);
            this.MinStartTimeForProdResourcesAvailablity = new MinimumStartTime(pBaseTime);
            // The material plan bound starts at the order's release date rather than pBaseTime, so
            // it only holds the start back until release.
            this.MinStartTimeForMetarialRequirementPlan = new MinimumStartTime(this.Job.ProductionOrder.ReleaseDate);
            this.MinStartTimeForCanProducibleTogether = new MinimumStartTime(pBaseTime);
            // The material plan bound is built either way, but it joins the list only under the
            // global flag checked below.
            MinStartTimeList = new List<MinimumStartTime>
            {
                MinStartTimeForPreRequirements,
                MinStartTimeForMachineAvailablity,
                MinStartTimeForProdResourcesAvailablity,
                MinStartTimeForCanProducibleTogether
            };
            if (BaseUtility.CheckMetarialRequirementPlan)
            {
                MinStartTimeList.Add(MinStartTimeForMetarialRequirementPlan);
            }

            this.FuzzyValueList = new TFuzzyValueList();
            this.ruleViolationOfMaterialRotation = false;
            this.prodResourceChange = false;
            this.isPreRequirementDone = false;
            this.isFirstOprOnJobOperationList = pOperationItem == this.Job.OperationList.First();
            this.isLastOprOnJobOperationList = pOperationItem == this.Job.OperationList.Last();
            // Clamped to at least one unit, so a helper result of 0 or 0.4 becomes 1.
            this.QuantityToNextOperation = Math.Max(1, BaseUtility.GetQuantityToNextOperationAsQuUnit1(this.Job.JobItem, this.OperationItem.OperationItem, MachineItem.Machine));
            // Starts empty; AddToUpdatedCanProducibleTogetherOprmiDic fills it.
            this.UpdatedCanProducibleTogetherOprmiDic = new Dictionary<BaseOperationProdResourceMachineInfo, DateTime>();
            // Until something is committed, the scheduled start is the planning start date.
            this.ScheduledStartTime = ScheduleData.StartDate;
        }

        /// <summary>
        /// Reverses a placement. With pRemoveCandidate, it uses the committed windows and
        /// ScheduledQuantity from Schedule(true) and also undoes the recorded lot, inventory and
        /// document consumption. Without it, it uses the latest search windows and the current
        /// quantity, and only schedule entries and quantities change. AfterUnSchedule is the
        /// follow-up that refreshes machine lists and bounds.
        /// </summary>
        public void UnSchedule(bool pRemoveCandidate)
        {
            try
            {
                // Default amount to subtract: the current quantity. The branch below replaces it
                // with the committed amount when candidates are removed.
                double savedProductionOperationQuantity = this.ProductionOperationQuantity;
                List<AvailableTimeClass> usedAvailableTimeList;
                if (pRemoveCandidate)
                {
                    usedAvailableTimeList = this.ScheduledAvailableTimeItems;
                    // The committed amount can differ from the current quantity, because later lot
                    // checks or simultaneous matches may have changed ProductionOperationQuantity.
                    savedProductionOperationQuantity = this.ScheduledQuantity;
                    this.ScheduledQuantity = 0;
                }
                else
                {
                    usedAvailableTimeList = this.AvailableTimeItems;
                }
                // Operation entries are matched to this placement by machine code and by lying
                // inside the span from the first window's start to the last window's end.
                IJobScheduleInfoList jobsScheduleInfoList = this.Operation.ScheduleInfoList;
                if (jobsScheduleInfoList != null)
                {
                    // Iterates from the end so that RemoveScheduleInfoAt does not shift entries
                    // still to be visited.
                    for (int i = jobsScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                    {
                        IJobScheduleInfo jsiItem = jobsScheduleInfoList.GetScheduleInfo(i);
                        if (jsiItem != null)
                        {
                            // An entry on this machine that starts at or after the first window
                            // start and ends at or before the last window end is removed. An entry
                            // straddling either edge stays, as do entries on other machines.
                            if (jsiItem.MachineCode == MachineItem.Machine.Code && jsiItem.StartDate >= usedAvailableTimeList.First().StartTime && jsiItem.EndDate <= usedAvailableTimeList.Last().EndTime)
                            {
                                this.Operation.ScheduleInfoList.RemoveScheduleInfoAt(i);
                            }
                        }
                    }
                }
                List<CandidateUsageClass> candidateUsageClassForRemovedList = new List<CandidateUsageClass>();
                foreach (AvailableTimeClass avtItem in usedAvailableTimeList)
                {
                    // Zero-length windows are skipped, matching Schedule, which only writes and
                    // records windows whose end is after their start.
                    if (DateTime.Compare(avtItem.EndTime, avtItem.StartTime) >0)
                    {
                        if (pRemoveCandidate)
                        {
                            try
                            {
                                if (avtItem.usedCandidates != null)
                                {
                                    // The first operation consumes external supply: lots of other
                                    // jobs, on-hand inventory and documents. Each case undoes
                                    // exactly the calls Schedule made for the same case, with the
                                    // same arguments.
                                    if (this.isFirstOprOnJobOperationList)//ilk operasyon
                                    {
                                        for (int i = 0; i < avtItem.usedCandidates.Count; i++)
                                        {
                                            var usageItem = avtItem.usedCandidates.ElementAt(i);
                                            switch (usageItem.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    // Both sides of the job link are removed: this job's
                                                    // used-candidate record and the candidate job's
                                                    // consuming record. Both are keyed by the same order
                                                    // number, times, quantity, machine codes and
                                                    // operation codes.
                                                    this.Job.JobItem.UsedCandidateJobList.RemoveUsedCandidateJob(usageItem.CandidateJob.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                    usageItem.CandidateJob.ConsumingJobList.RemoveConsumingJob(this.Job.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                    this.OperationItem.RemoveUsedProdOrder(usageItem.CandidateJob);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    // Gives the usage quantity back to the product's
                                                    // remaining on-hand inventory, reversing
                                                    // DecreaseRemainingQuantitiy in Schedule.
                                                    usageItem.UsedProduct.InventoryOnhandInfo.IncreaseRemainingQuantitiy(usageItem.Quantity, usageItem.ReservedInventoryUsage, this.Job.ProductionOrder.OrderNo, this.Job.ProductionOrder.OrderControl);
                                                    this.Job.JobItem.UsedInventoryOnhandList.RemoveUsedInventoryOnhand(usageItem.UsedProduct.Code, usageItem.UsedProduct.ConfigCode, usageItem.Quantity, this.MachineItem.Machine.Code, this.Operation.Code);
                                                    this.OperationItem.RemoveUsedItemCode(usageItem.UsedProduct);


                                                    // Finds the pre-requirement by product code and
                                                    // config code. If none matches, only the inventory
                                                    // records above are reversed.
                                                    PreRequirement prItem = this.Job.PreRequirementList.FirstOrDefault(x => x.PreRequirementItem.Product.Code == usageItem.UsedProduct.Code && x.PreRequirementItem.Product.ConfigCode == usageItem.UsedProduct.ConfigCode);
                                                    if (prItem != null)
                                                    {
                                                        prItem.UsedFreeInventoryOnhandQuantity -= usageItem.Quantity;
                                                    }
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    IDocument doc = usageItem.CandidateDocument.Document;
                                                    this.Job.JobItem.UsedCandidateDocumentList.RemoveUsedCandidateDocument(doc.DocumentType, doc.DocNumber, doc.DocCont, usageItem.Quantity, this.MachineItem.Machine.Code, this.Operation.Code);
                                                    // Restores the document quantity that Schedule
                                                    // subtracted.
                                                    usageItem.CandidateDocument.Document.DocumentQuantity += usageItem.Quantity;
                                                    this.OperationItem.RemoveUsedDocument(usageItem.CandidateDocument.Document);
                                                    break;
                                            }
                                        }
                                        candidateUsageClassForRemovedList.AddRange(avtItem.usedCandidates);
                                    }
                                    else
                                    {
                                        //ilk operasyon değil
                                        for (int i = 0; i < avtItem.usedCandidates.Count; i++)
                                        {
                                            var usageItem = avtItem.usedCandidates.ElementAt(i);
                                            // A later operation only consumes lots of other job
                                            // operations, so only ctJob usages have records to
                                            // remove; other usage types are passed over.
                                            if (usageItem.CandidateType == TCandidateType.ctJob)
                                            {
                                                this.Operation.UsedCandidateOperationList.RemoveUsedCandidateOperation(usageItem.CandidateJob.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                usageItem.CandidateJobOperation.ConsumingOperationList.RemoveConsumingOperation(this.Job.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                            }
                                        }
                                        // Usages of every type are collected, although only ctJob
                                        // ones take part in the cache cleanup below.
                                        candidateUsageClassForRemovedList.AddRange(avtItem.usedCandidates);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new BaseAlgorithmException("Geçici olarak kullanılan ön ihtyaclarla ilgili kayıtların geri alınması sırasında hata", "UnSchedule", ex);
                            }
                        }
                    }
                }

                if (pRemoveCandidate && candidateUsageClassForRemovedList.Count > 0)
                {
                    // Groups ctJob usages by candidate production order number. One cache key per
                    // order is built from the first usage of each group and its candidate
                    // operation.
                    var tmpIdentical = candidateUsageClassForRemovedList.Where(x => x.CandidateType == TCandidateType.ctJob).GroupBy(x => x.CandidateJob.ProductionOrder.Number).ToDictionary(g => g.Key, g => g.ToList());
                    foreach (var item in tmpIdentical)
                    {
                        if (item.Value.Count > 0)
                        {
                            var searchedCandidateUsageClassForRemoved = item.Value.First();
                            string oprLotValueHashKey = Utils.GetOprLotValueHashKey(searchedCandidateUsageClassForRemoved.CandidateJob.ProductionOrder.Number, searchedCandidateUsageClassForRemoved.CandidateJobOperation);
                            if (Utils.oprLotValueHash.ContainsKey(oprLotValueHashKey))
                            {
                                // Drops the whole cached lot list for that key instead of adding
                                // quantities back. Schedule had reduced or removed entries in that
                                // list in place.
                                Utils.oprLotValueHash.Remove(oprLotValueHashKey);
                            }
                        }
                    }
                }
                // Example: 100 to schedule and 100 scheduled; removing this 40 leaves 60, which
                // compares below 100 and clears IsScheduled.
                this.OperationItem.ScheduledQuantity -= savedProductionOperationQuantity;
                this.Operation.IsScheduled = Utils.CompareValue(this.OperationItem.ScheduledQuantity, this.OperationItem.QuantityToSchedule, Utils.cnsCompareEpsilonValue) >= 0;
                // The window list used is emptied. With pRemoveCandidate that is the committed
                // list, so the placement no longer records committed windows.
                usedAvailableTimeList.Clear();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Gecici olarak makineye yerleştirimi yapılmış işin makineden kaldırılması işleminde hata", "UnSchedule", ex);
            }
        }

        /// <summary>
        /// Uses the property value, so the result follows the latest quantity.
        /// </summary>
        public virtual void CalculateRunTimeAsMilliSecond()
        {
            this.RunTimeAsMilliSecond = this.CalculateRunTimeAsMilliSecond(ProductionOperationQuantity);
        }
        /// <summary>
        /// Searches call this with partial lot quantities, and the oven search calls it with 1.
        /// Derived placements may change how run time scales with quantity.
        /// </summary>
        public virtual double CalculateRunTimeAsMilliSecond(double Quantity)
        {
            return Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(this.Job.JobItem, this.Operation, this.MachineItem.Machine, this.Job.Product, Quantity);
        }
        /// <summary>
        /// Setup time in milliseconds for a start at AvailableTime, or for the following operation
        /// when forNextOperation is set. It returns 0 when setup control is off or no parameter
        /// object comes back. Resource-aware parameters are used only when resource control is on
        /// and resources exist. The schedule data answers in seconds, which are converted to
        /// milliseconds.
        /// </summary>
        public double CalculateSetupTimeAsMilliSeconds(bool forNextOperation, TSetupTimeType tSetupTimeType, DateTime AvailableTime)
        {
            try
            {
                double SetUpTimeAsMilliSeconds = 0;
                if (BaseUtility.SetuptimeControl)
                {
                    if (BaseUtility.ProdResourceControl && ProdResourceItems.Count > 0)
                    {
                        ProdResourceClass item = ProdResourceItems[0];
                        ISetupTimeParams setUpTimeParameters;
                        setUpTimeParameters = this.Operation.NewSetupTimeParamsWithProdResource(this.MachineItem.Machine.Code, AvailableTime, item.ProdResourceCode);
                        if (setUpTimeParameters != null)
                        {
                            setUpTimeParameters.SetupTimeType = tSetupTimeType;
                            // Starts at index 1 because the first resource was passed when the
                            // parameter object was created.
                            for (int i = 1; i < ProdResourceItems.Count; i++)
                            {
                                item = ProdResourceItems[i];
                                setUpTimeParameters.AddProdResource(item.ProdResourceCode);
                            }
                            if (forNextOperation)
                            {
                                SetUpTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(this.ScheduleData.CalculateSetUpTimeForNextOperation(setUpTimeParameters), TTimeUnit.tuSecond);
                            }
                            else
                            {
                                SetUpTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(this.ScheduleData.CalculateSetUpTime(setUpTimeParameters), TTimeUnit.tuSecond);
                            }
                        }
                    }
                    else
                    {
                        ISetupTimeParams setUpTimeParameters;
                        setUpTimeParameters = this.Operation.NewSetupTimeParams(this.MachineItem.Machine.Code, AvailableTime);
                        if (setUpTimeParameters != null)
                        {
                            setUpTimeParameters.SetupTimeType = tSetupTimeType;
                            if (forNextOperation)
                            {
                                SetUpTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(this.ScheduleData.CalculateSetUpTimeForNextOperation(setUpTimeParameters), TTimeUnit.tuSecond);
                            }
                            else
                            {
                                SetUpTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(this.ScheduleData.CalculateSetUpTime(setUpTimeParameters), TTimeUnit.tuSecond);
                            }
                        }
                    }

                }
                return SetUpTimeAsMilliSeconds;
            }
            catch (Exception ex)
            {
                // Four messages distinguish the next operation's setup from this one's and
                // attached from detached setup. All of them wrap the original exception.
                if (forNextOperation)
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttached)
                    {
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + this.Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı(attached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    }
                    else
                    {
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + this.Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanından sonraki operasyonun için işe bağlı olmayan(detached) yeni hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    }
                }
                else
                {
                    if (tSetupTimeType == TSetupTimeType.sttAttached)
                    {
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + this.Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı(attached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    }
                    else
                    {
                        throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " Makinesinde " + this.Operation.Code + " Operasyonu için " + AvailableTime.ToString() + " zamanı için işe bağlı olmayan(detached) hazırlık süresi hesaplama işleminde hata", "CalculateSetupTimeAsMilliSeconds", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Appends without checking for duplicates. Order matters, because the first resource seeds
        /// setup parameters and is the first candidate for product sets.
        /// </summary>
        public void AddToProdResourceItems(ProdResourceClass prodResourceItem)
        {
            this.ProdResourceItems.Add(prodResourceItem);
        }

        /// <summary>
        /// Dispatches the window search by machine type. BaseTime is passed by reference: callers
        /// read it back as the point to retry from when the search reports overlap. Only the
        /// single-processor search sets InteminglingFlag, and only ever to true, so callers reset
        /// it before each call. Setup searches pass Quantity 0. Unknown machine types use the
        /// single-processor search.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntime(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType, bool forFirstPartOfContinuousFlag = false)
        {
            List<AvailableTimeClass> result;
            if (RunTimeAsMilliSecond > 0)
            {
                try
                {
                    switch (this.MachineItem.Machine.Type)
                    {
                        case TMachineType.mtSubcontractor:
                            result = FindIntersectAvailableTimesOfRuntimeForSubContractor(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType);
                            break;
                        // Continuous ovens and assembly lines share one search, and only that
                        // search uses forFirstPartOfContinuousFlag.
                        case TMachineType.mtContinuousOven:
                        case TMachineType.mtAssemblyLine:
                            result = FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType, forFirstPartOfContinuousFlag);
                            break;
                        case TMachineType.mtMultipleProcessor:
                            result = FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType);
                            break;
                        case TMachineType.mtOven:
                            result = FindIntersectAvailableTimesOfRuntimeForOvenMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType);
                            break;
                        case TMachineType.mtSingleProcessor:
                            result = FindIntersectAvailableTimesOfRuntimeForSingleMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType);
                            break;
                        default:
                            result = FindIntersectAvailableTimesOfRuntimeForSingleMachine(RunTimeAsMilliSecond, Quantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, ScheduleInfoType);
                            break;
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için makine ve kaynaklarında uygun zaman bulma işlemi sırasında hata", "FindIntersectAvailableTimesOfRuntime", ex);
                }
            }
            else
            {
                // A run time of zero or less is rejected outright, so callers bump zero run times
                // to a small positive value first.
                throw new BaseAlgorithmException("Makine ve kaynaklarında uygun zaman bulunmak istenen işlemin süresi 0 dır", "FindIntersectAvailableTimesOfRuntime");
            }
        }
        /// <summary>
        /// Collects consecutive machine-and-resource windows from BaseTime until their total
        /// reaches the run time, checking each new stretch for work already placed and for resource
        /// shortages. With forFirstTimeFlag, a clash restarts collection from the returned point.
        /// Without it, the partial list comes back with InteminglingFlag set for the caller to
        /// discard. The last window is then trimmed, the whole span is checked again, and
        /// quantities are assigned.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForSingleMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> rightTypeAndMachineAvalableTimes = new List<AvailableTimeClass>();
            double totalMSec = 0;
            DateTime newBaseTime = BaseTime;
            while (totalMSec < RunTimeAsMilliSecond)
            {
                // Next common window at or after newBaseTime. Null means the machine calendar has
                // no further slot, which throws below.
                AvailableTimeClass avtItem = IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                if (avtItem != null)
                {
                    if (rightTypeAndMachineAvalableTimes.Count > 0)
                    {
                        // Checks the stretch from the end of what is already collected to the end
                        // of the new window. On a clash, newBaseTime moves to where the machine or
                        // resource frees up.
                        if (AnyScheduledJobBeetwenDatetimes(rightTypeAndMachineAvalableTimes.Last().EndTime, avtItem.EndTime, ref newBaseTime))
                        {
                            if (forFirstTimeFlag == true)
                            {
                                // Restart: the caller's BaseTime moves forward as well, the
                                // collected windows and total are dropped, and the loop continues
                                // from the moved newBaseTime.
                                BaseTime = newBaseTime;
                                rightTypeAndMachineAvalableTimes.Clear();
                                totalMSec = 0;
                            }
                            else
                            {
                                // Once the placement start is fixed, a clash cannot move it, so
                                // overlap is reported instead.
                                InteminglingFlag = true;
                                return rightTypeAndMachineAvalableTimes;
                            }
                        }
                        else
                        {
                            // Windows are taken whole; the overshoot is trimmed after the loop.
                            totalMSec += avtItem.TotalMilliSeconds;
                            rightTypeAndMachineAvalableTimes.Add(avtItem);
                            newBaseTime = avtItem.EndTime;
                        }
                    }
                    else
                    {
                        // The first window is checked against the operations on both sides of it
                        // and against resources. A clash here is reported even when
                        // forFirstTimeFlag is set, with BaseTime already moved to the retry point.
                        if (IsItInScheduledJob(avtItem.StartTime, avtItem.EndTime, ref BaseTime))
                        {
                            InteminglingFlag = true;
                            return rightTypeAndMachineAvalableTimes;
                        }
                        else
                        {
                            totalMSec += avtItem.TotalMilliSeconds;
                            rightTypeAndMachineAvalableTimes.Add(avtItem);
                            newBaseTime = avtItem.EndTime;
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                }
            }
            if (rightTypeAndMachineAvalableTimes.Count > 0)
            {
                AvailableTimeClass avtItem = rightTypeAndMachineAvalableTimes.Last();
                // Example: windows of 3 h and 2 h collected for a 4 h run total 5 h, so the last
                // window's end is moved back by 1 h.
                avtItem.EndTime = avtItem.EndTime.AddMilliseconds(-1.0 * (totalMSec - RunTimeAsMilliSecond));
                // Final check over the whole trimmed span. A clash here also moves BaseTime and is
                // reported as overlap.
                if (this.AnyScheduledJobBeetwenDatetimes(rightTypeAndMachineAvalableTimes.First().StartTime, rightTypeAndMachineAvalableTimes.Last().EndTime, ref BaseTime))
                {
                    InteminglingFlag = true;
                    return rightTypeAndMachineAvalableTimes;
                }
                // Assigns Quantity across the windows with the shared helper, given the total run
                // time.
                Utils.setAvailableTimesQuantities(rightTypeAndMachineAvalableTimes, RunTimeAsMilliSecond, Quantity);
                return rightTypeAndMachineAvalableTimes;
            }
            else
            {
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
            }
        }
        /// <summary>
        /// Reports whether the stretch from pStartTime to pEndTime is blocked and, if so, moves
        /// BaseTime to where the blocker frees up. The machine is checked first: the operation
        /// after pStartTime blocks when its last entry on this machine becomes available before
        /// pEndTime. Then each resource with fewer free units than required blocks, and BaseTime
        /// moves to that resource's next slot start. With several short resources, the last one
        /// checked sets BaseTime.
        /// </summary>
        private bool AnyScheduledJobBeetwenDatetimes(DateTime pStartTime, DateTime pEndTime, ref DateTime BaseTime)
        {
            bool isBlocked = false;
            // Looks at what is placed on the machine-side SampleMachine, not on MachineItem.
            IOperation opr = this.AvailableMachine.SampleMachine.OperationAfterTime(pStartTime);
            if (opr != null)
            {
                var tmpLastJsi = Utils.GetLastScheduleInfoOnMachine(opr.ScheduleInfoList, this.AvailableMachine.SampleMachine.Code, true);
                if (tmpLastJsi != null)
                {
                    // Compares the availability end of the last entry, not its plain end date; the
                    // machine-blocking case returns at once without checking resources.
                    if (tmpLastJsi.EndDateForAvailability < pEndTime)
                    {
                        isBlocked = true;
                        BaseTime = tmpLastJsi.EndDateForAvailability;
                        return isBlocked;
                    }
                }
            }
            if (ProdResourceItems != null)
            {
                foreach (ProdResourceClass prItem in ProdResourceItems)
                {
                    if (prItem.ProdResource.HowManyAvailableBetween(pStartTime, pEndTime) < prItem.RequiredProdResourceCount)
                    {
                        IAvailableTimeList kaynakATL = prItem.ProdResource.AvailableTimesForQuantity(prItem.RequiredProdResourceCount);
                        IAvailableTime ATNew;
                        if (kaynakATL!=null)
                        {
                            ATNew = kaynakATL.GetNextAvailableTimeAfterTime(pStartTime);
                            if (ATNew != null)
                            {
                                isBlocked = true;
                                BaseTime = ATNew.StartTime;
                            }
                            else
                            {
                                // A resource that is short but has no later slot throws instead of
                                // reporting a block.
                                throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + pStartTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                        }
                    }
                }
            }
            return isBlocked;
        }
        /// <summary>
        /// Checks one window against the work around it. First, the operation after pStartTime: if
        /// its first entry on this machine becomes available at or before pEndTime, BaseTime moves
        /// to its last entry's availability end, or to its completion time when there is none.
        /// Then, the operation before pEndTime: if its last entry stays unavailable past
        /// pStartTime, BaseTime moves there. Resources are checked last.
        /// </summary>
        private bool IsItInScheduledJob(DateTime pStartTime, DateTime pEndTime, ref DateTime BaseTime)
        {
            bool isBlocked = false;
            IOperation prevOpr = null, nextOpr = null;
            nextOpr = this.AvailableMachine.SampleMachine.OperationAfterTime(pStartTime);
            if (nextOpr != null)
            {
                // The first entry comes from the machine-filtered list, while the fallback for
                // BaseTime reads the operation's full entry list.
                var jsiList = nextOpr.GetMachineBasedScheduleInfoList(this.AvailableMachine.SampleMachine.Code);
                if (jsiList != null)
                {
                    var tmpFirstJsi = Utils.GetFirstScheduleInfoOnMachine(jsiList, this.AvailableMachine.SampleMachine.Code, true);
                    if (tmpFirstJsi != null)
                    {
                        if (tmpFirstJsi.StartDateForAvailability <= pEndTime)
                        {
                            isBlocked = true;
                            tmpFirstJsi = Utils.GetLastScheduleInfoOnMachine(nextOpr.ScheduleInfoList, this.AvailableMachine.SampleMachine.Code, true);
                            if (tmpFirstJsi != null)
                            {
                                BaseTime = tmpFirstJsi.EndDateForAvailability;
                            }
                            else
                            {
                                BaseTime = nextOpr.CompletionTime;
                            }
                            return isBlocked;
                        }
                    }
                }
            }
            prevOpr = this.AvailableMachine.SampleMachine.OperationBeforeTime(pEndTime);
            if (prevOpr != null)
            {
                var jsiList = prevOpr.GetMachineBasedScheduleInfoList(this.AvailableMachine.SampleMachine.Code);
                if (jsiList != null)
                {
                    var tmpLastJsi = Utils.GetLastScheduleInfoOnMachine(jsiList, this.AvailableMachine.SampleMachine.Code, true);
                    if (tmpLastJsi.EndDateForAvailability > pStartTime)
                    {
                        isBlocked = true;
                        BaseTime = tmpLastJsi.EndDateForAvailability;
                        return isBlocked;
                    }
                }
            }
            if (ProdResourceItems != null)
            {
                foreach (ProdResourceClass prItem in ProdResourceItems)
                {
                    if (prItem.ProdResource.HowManyAvailableBetween(pStartTime, pEndTime) < prItem.RequiredProdResourceCount)
                    {
                        IAvailableTimeList kaynakATL = prItem.ProdResource.AvailableTimesForQuantity(prItem.RequiredProdResourceCount);
                        if (kaynakATL!=null)
                        {
                            IAvailableTime ATNew = kaynakATL.GetNextAvailableTimeAfterTime(pStartTime);
                            if (ATNew != null)
                            {
                                // Steps through the resource's slots until one ends at or after
                                // pEndTime. BaseTime then becomes that slot's start. Running out
                                // of slots throws.
                                while (DateTime.Compare(ATNew.EndTime, pEndTime) == -1)
                                {
                                    DateTime prevEndTime = ATNew.EndTime;
                                    ATNew = kaynakATL.GetNextAvailableTimeAfterTime(ATNew.EndTime);
                                    if (ATNew == null)
                                    {
                                        throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + prevEndTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                                    }
                                }
                                isBlocked = true;
                                BaseTime = ATNew.StartTime;
                            }
                            else
                            {
                                throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + pStartTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "IsItInScheduledJob");
                        }
                    }
                }
            }
            return isBlocked;
        }
        /// <summary>
        /// Same collection as the single-processor search, but without any overlap check: every
        /// common window is accepted, and InteminglingFlag and BaseTime are left as they are. The
        /// last window is trimmed to the exact run time and quantities are assigned over the
        /// windows.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForSubContractor(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> rightTypeAndMachineAvalableTimes = new List<AvailableTimeClass>();
            double totalMSec = 0;
            DateTime newBaseTime = BaseTime;
            while (totalMSec < RunTimeAsMilliSecond)
            {
                AvailableTimeClass avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                if (avtItem != null)
                {
                    // Both branches do the same work; the first window is handled like any other.
                    if (rightTypeAndMachineAvalableTimes.Count > 0)
                    {
                        totalMSec += avtItem.TotalMilliSeconds;
                        rightTypeAndMachineAvalableTimes.Add(avtItem);
                        newBaseTime = avtItem.EndTime;
                    }
                    else
                    {
                        totalMSec += avtItem.TotalMilliSeconds;
                        rightTypeAndMachineAvalableTimes.Add(avtItem);
                        newBaseTime = avtItem.EndTime;
                    }
                }
                else
                {
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSubContractor");
                }
            }
            if (rightTypeAndMachineAvalableTimes.Count > 0)
            {
                AvailableTimeClass avtItem = rightTypeAndMachineAvalableTimes.Last();
                avtItem.EndTime = avtItem.EndTime.AddMilliseconds(-1.0 * (totalMSec - RunTimeAsMilliSecond));
                Utils.setAvailableTimesQuantities(rightTypeAndMachineAvalableTimes, RunTimeAsMilliSecond, Quantity);
                return rightTypeAndMachineAvalableTimes;
            }
            else
            {
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSubContractor");
            }
        }

        /// <summary>
        /// Collects and trims windows without overlap checks, then splits the run time into a first
        /// part and a second part using the continuous-machine helper. For the first chunk, the
        /// second part is priced for Quantity − 1 units; for later chunks, for all of Quantity. The
        /// rest of the run time is the first part.
        /// </summary>
        internal List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType, bool forFirstPartOfContinuousFlag)
        {
            List<AvailableTimeClass> rightTypeAndMachineAvalableTimes = new List<AvailableTimeClass>();
            double totalMSec = 0;
            DateTime newBaseTime = BaseTime;
            while (totalMSec < RunTimeAsMilliSecond)
            {
                AvailableTimeClass avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                if (avtItem != null)
                {
                    totalMSec += avtItem.TotalMilliSeconds;
                    rightTypeAndMachineAvalableTimes.Add(avtItem);
                    newBaseTime = avtItem.EndTime;
                }
                else
                {
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine");
                }
            }
            if (rightTypeAndMachineAvalableTimes.Count > 0)
            {
                AvailableTimeClass avtItem = rightTypeAndMachineAvalableTimes.Last();
                avtItem.EndTime = avtItem.EndTime.AddMilliseconds(-1 * (totalMSec - RunTimeAsMilliSecond));

                double runTimeOfSecondpart = 0;
                if (forFirstPartOfContinuousFlag)
                {
                    runTimeOfSecondpart = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(this.Job.JobItem, this.Operation, this.MachineItem.Machine, Quantity - 1);
                }
                else
                {
                    runTimeOfSecondpart = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(this.Job.JobItem, this.Operation, this.MachineItem.Machine, Quantity);
                }
                // Example: 60 min total with a 50 min second part leaves a 10 min first part.
                double runTime = RunTimeAsMilliSecond - runTimeOfSecondpart;
                double remainingRuntime = runTime;
                foreach (AvailableTimeClass avtItemTmp in rightTypeAndMachineAvalableTimes)
                {
                    if (avtItemTmp.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                    {
                        avtItemTmp.SetQuantity2(runTimeOfSecondpart, runTime, Quantity, forFirstPartOfContinuousFlag, remainingRuntime);
                        // The remaining first-part time shrinks by each schedule window's length
                        // and stops at zero. With 10 min remaining and a 30 min window, the next
                        // window sees 0.
                        remainingRuntime = Math.Max(0, remainingRuntime - avtItemTmp.TotalMilliSeconds);
                    }
                    else
                    {
                        // Setup windows carry no quantity.
                        avtItemTmp.Quantity = 0;
                    }
                }
                return rightTypeAndMachineAvalableTimes;
            }
            else
            {
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForContinuousOvenMachine");
            }
        }

        /// <summary>
        /// Splits Quantity into batches by machine capacity. Each batch starts at a window whose
        /// Percentage is added to a running total, until the total reaches the share of capacity
        /// Quantity needs. The batch then extends over further windows until its run time is
        /// covered. Every window is written as a schedule entry at once, and
        /// FindCandidateJobUsageAndAvailableTimesForOvenMachine removes this machine's added
        /// entries when it finishes.
        /// </summary>
        List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForOvenMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> rightTypeAndMachineAvalableTimes = new List<AvailableTimeClass>();
            double totalMSec = 0;
            DateTime newBaseTime = BaseTime;
            // Machine capacity converted into the product's first quantity unit, so it compares
            // directly with Quantity.
            double maxProductionQuantity = Utils.ConvertQuUnitToQuUnit1(this.Job.Product, MachineItem.Machine.ProductionQuantity, MachineItem.Machine.ProductionQuantityUnit);
            // Example: a capacity of 200 and a Quantity of 300 need 150 percent.
            double neededPercentage = 100 * Quantity / maxProductionQuantity;
            double percentageCounter = 0;
            double lotValue = Quantity;
            double remainingLotValue = Quantity;

            // Continues until the summed window percentages reach the needed percentage, within
            // the shared comparison epsilon.
            while (Utils.CompareValue(percentageCounter, neededPercentage, Utils.cnsCompareEpsilonValue) < 0)
            {
                totalMSec = 0;
                AvailableTimeClass avtItemStart = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                if (avtItemStart != null)
                {
                    totalMSec += avtItemStart.TotalMilliSeconds;
                    percentageCounter += avtItemStart.Percentage;
                    rightTypeAndMachineAvalableTimes.Add(avtItemStart);

                    // Below or exactly at the target, the batch is the window's full share of
                    // capacity; past it, the batch is whatever is still left. Example with
                    // capacity 200 and 300 needed: a 100 percent window gives a batch of 200
                    // (total 100 < 150). The next 100 percent window lifts the total to 200 > 150,
                    // so that batch is the remaining 100.
                    if (Utils.CompareValue(percentageCounter, neededPercentage, Utils.cnsCompareEpsilonValue) == -1)
                    {
                        lotValue = maxProductionQuantity * avtItemStart.Percentage / 100;
                    }
                    else if(Utils.CompareValue(percentageCounter, neededPercentage, Utils.cnsCompareEpsilonValue) == 0)
                    {
                        lotValue = maxProductionQuantity * avtItemStart.Percentage / 100;
                    }
                    else
                    {
                        lotValue = remainingLotValue;
                    }

                    avtItemStart.Quantity = lotValue;
                    // The batch's first window is written as an entry right away, with no
                    // resources and no simultaneous operations.
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), avtItemStart.StartTime, avtItemStart.EndTime, lotValue, TScheduleInfoType.sitSchedule, new List<IOperation>());
                    AvailableTimeClass avtItem = avtItemStart;
                    // Extends the batch over the following windows. Each carries the full batch
                    // quantity and is marked as a continuation.
                    while (totalMSec < RunTimeAsMilliSecond)
                    {
                        // Searches from the end of the previous window of this batch, not from
                        // newBaseTime.
                        avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(avtItem.EndTime, ScheduleInfoType);
                        if (avtItem != null)
                        {
                            totalMSec += avtItem.TotalMilliSeconds;
                            rightTypeAndMachineAvalableTimes.Add(avtItem);
                            avtItem.Quantity = lotValue;

                            avtItem.ContinuedJobScheduleInfo = true;
                            AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), avtItem.StartTime, avtItem.EndTime, lotValue, TScheduleInfoType.sitSchedule, new List<IOperation>());
                        }
                        else
                        {
                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
                        }
                    }
                    // Copy of the last window before trimming. Its untrimmed start and end are
                    // what the written entry holds, so RemoveLastAddedScheduleInfo can match it
                    // exactly.
                    AvailableTimeClass tempAvtItem = new AvailableTimeClass(avtItem.StartTime, avtItem.EndTime, avtItem.ScheduleInfoType, avtItem.UsingProcessorCount);
                    AvailableTimeClass tmpAvtItem = rightTypeAndMachineAvalableTimes.Last();
                    // totalMSec is reset at the top of each pass, so the trim removes only this
                    // batch's overshoot.
                    tmpAvtItem.EndTime = tmpAvtItem.EndTime.AddMilliseconds(-1 * (totalMSec - RunTimeAsMilliSecond));

                    // The untrimmed entry is swapped for one with the trimmed end.
                    RemoveLastAddedScheduleInfo(Operation.ScheduleInfoList, tempAvtItem);
                    AddNewScheduleInfo(Operation, MachineItem.Machine.Code, new List<ProdResourceClass>(), tmpAvtItem.StartTime, tmpAvtItem.EndTime, lotValue, TScheduleInfoType.sitSchedule, new List<IOperation>());

                    // What later batches still have to take.
                    remainingLotValue -= lotValue;
                }
                else
                {
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
                }
            }

            return rightTypeAndMachineAvalableTimes;
        }

        /// <summary>
        /// Removes the latest entry on this machine whose start and end equal the window's exactly,
        /// searching from the end of the list. At most one entry is removed, and none if nothing
        /// matches.
        /// </summary>
        private void RemoveLastAddedScheduleInfo(IJobScheduleInfoList iJobScheduleInfoList, AvailableTimeClass avtItem)
        {
            try
            {
                for (int i = iJobScheduleInfoList.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo jsiItem = iJobScheduleInfoList.GetScheduleInfo(i);
                    if (jsiItem.MachineCode == this.MachineItem.Machine.Code && DateTime.Compare(jsiItem.StartDate, avtItem.StartTime) ==0 && DateTime.Compare(jsiItem.EndDate, avtItem.EndTime)==0)
                    {
                        iJobScheduleInfoList.RemoveScheduleInfoAt(i);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgelenmiş iş parçacığının kaldırılması sırasında hata", "RemoveLastAddedScheduleInfo", ex);
            }
        }
        /// <summary>
        /// Same collection as the subcontractor search: no overlap checks, last window trimmed to
        /// the run time, and quantities assigned across the windows. Each window carries the
        /// machine's ProcessorCount, as set by IntersectAvailableTimeOfMachineAndProdResources.
        /// </summary>
        List<AvailableTimeClass> FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, bool forFirstTimeFlag, ref bool InteminglingFlag, TScheduleInfoType ScheduleInfoType)
        {
            List<AvailableTimeClass> rightTypeAndMachineAvalableTimes = new List<AvailableTimeClass>();
            double totalMSec = 0;
            DateTime newBaseTime = BaseTime;
            while (totalMSec < RunTimeAsMilliSecond)
            {
                AvailableTimeClass avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                if (avtItem != null)
                {
                    totalMSec += avtItem.TotalMilliSeconds;
                    rightTypeAndMachineAvalableTimes.Add(avtItem);
                    newBaseTime = avtItem.EndTime;
                }
                else
                {
                    // The error names the oven search, although this is the multiple-processor
                    // path.
                    throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForOvenMachine");
                }
            }
            if (rightTypeAndMachineAvalableTimes.Count > 0)
            {
                AvailableTimeClass avtItem = rightTypeAndMachineAvalableTimes.Last();
                avtItem.EndTime = avtItem.EndTime.AddMilliseconds(-1 * (totalMSec - RunTimeAsMilliSecond));
                Utils.setAvailableTimesQuantities(rightTypeAndMachineAvalableTimes, RunTimeAsMilliSecond, Quantity);
                return rightTypeAndMachineAvalableTimes;
            }
            else
            {
                throw new BaseAlgorithmException(RunTimeAsMilliSecond + " milisaniye sürecek işlem için kaynak ve makinelerinde herhangi bir uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForMultipleProcessorMachine");
            }
        }
        /// <summary>
        /// Finds the earliest window at or after BaseTime when the machine and every production
        /// resource are free together. It takes the next machine slot and narrows it resource by
        /// resource. If a resource's next slot starts at or after the machine slot end, the search
        /// restarts from that resource start. It gives up once the restart point passes BaseTime
        /// plus EndlessLoopDayRange days. With no machine list a zero-length slot at BaseTime is
        /// returned, and with no next machine slot null.
        /// </summary>
        public AvailableTimeClass IntersectAvailableTimeOfMachineAndProdResources(DateTime BaseTime, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                // BaseTimeStart is kept only for the error message. BaseTimeEnd caps how far
                // resource restarts may move the search.
                DateTime BaseTimeStart = BaseTime;
                DateTime BaseTimeEnd = BaseTime.AddDays(BaseUtility.EndlessLoopDayRange);
                IAvailableTime atlItem;
                IAvailableTime prItemAvalableTime;
                IAvailableTimeList machineAvailableTimeList = null, prodResourceAvalableTimeList = null;
                // Result object reused across restarts, starting as a zero-length window at
                // BaseTime with the machine's processor count.
                AvailableTimeClass AvailableTime = new AvailableTimeClass(BaseTime, BaseTime, ScheduleInfoType, MachineItem.Machine.ProcessorCount);
                bool IsItOk = false;
                while (!IsItOk)
                {
                    // Assumed good until a resource forces a restart.
                    IsItOk = true;
                    machineAvailableTimeList = MachineItem.AvailableTimeList;
                    if (machineAvailableTimeList != null)
                    {
                        try
                        {
                            atlItem = GetNextAvailableTimeAfterTimeFM(machineAvailableTimeList, BaseTime);
                        }
                        catch (Exception ex)
                        {
                            throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
                        }
                        if (atlItem != null)
                        {
                            // Starts from the whole machine slot and narrows it resource by
                            // resource.
                            AvailableTime.StartTime = atlItem.StartTime;
                            AvailableTime.EndTime = atlItem.EndTime;
                            // Percentage takes the slot's Count; the oven search sums it against
                            // the needed capacity share.
                            AvailableTime.Percentage = atlItem.Count;
                            foreach (ProdResourceClass prItem in ProdResourceItems)
                            {
                                prodResourceAvalableTimeList = GetProdResourceAvailabletimeForQuantity(prItem);
                                // A resource with no availability list, or with no slot after the
                                // current start, does not narrow the window.
                                if (prodResourceAvalableTimeList != null)
                                {
                                    try
                                    {
                                        // Searches from the current, possibly already narrowed,
                                        // start, so later resources see the narrowing done by
                                        // earlier ones.
                                        prItemAvalableTime = GetNextAvailableTimeAfterTimeFPR(prodResourceAvalableTimeList, AvailableTime.StartTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new BaseAlgorithmException(prItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
                                    }
                                    if (prItemAvalableTime != null)
                                    {
                                        if (AvailableTime.EndTime <= prItemAvalableTime.StartTime)
                                        {
                                            IsItOk = false;
                                            BaseTime = prItemAvalableTime.StartTime;
                                            if (DateTime.Compare(BaseTime, BaseTimeEnd) <= 0)
                                            {
                                                // Leaves the resource loop only. The while loop then
                                                // runs again from the new BaseTime with a fresh
                                                // machine slot.
                                                break;
                                            }
                                            else
                                            {
                                                throw new BaseAlgorithmException(BaseTimeStart.ToString() + " tarihinden " + BaseTimeEnd.ToString() + " tarihine kadar geçen süre boyunca(" + BaseUtility.EndlessLoopDayRange +" gün) makine ve kaynak için ortak bir uygun zaman bulunamamıştır", "IntersectAvailableTimeOfMachineAndProdResources");
                                            }
                                        }
                                        // Intersection takes the later start and the earlier end.
                                        // Example: machine 08:00–16:00 and resource 10:00–18:00
                                        // give 10:00–16:00.
                                        AvailableTime.StartTime = AvailableTime.StartTime > prItemAvalableTime.StartTime ? AvailableTime.StartTime : prItemAvalableTime.StartTime;
                                        AvailableTime.EndTime = AvailableTime.EndTime < prItemAvalableTime.EndTime ? AvailableTime.EndTime : prItemAvalableTime.EndTime;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No machine slot after BaseTime; callers treat a null result as an
                            // error.
                            return null;
                        }
                    }

                }
                return AvailableTime;
            }
            catch (Exception ex)
            {
                // Builds a message naming the machine and its resources before wrapping the
                // original error.
                string msg = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    msg += " ve ";
                    foreach (ProdResourceClass prItem in ProdResourceItems)
                    {
                        msg += prItem.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    msg = msg.Remove(msg.Length - 2);
                    if (ProdResourceItems.Count == 0)
                    {
                        msg += " kaynağı";
                    }
                    else
                    {
                        msg += " kaynakları";
                    }
                }
                throw new BaseAlgorithmException(msg + " için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResources", ex);
            }

        }

        /// <summary>
        /// Returns the availability list held on the resource entry itself.
        /// </summary>
        private IAvailableTimeList GetProdResourceAvailabletimeForQuantity(ProdResourceClass prItem)
        {
            return prItem.AvailableTimeList;
        }

        /// <summary>
        /// Next machine calendar slot after BaseTime.
        /// </summary>
        private IAvailableTime GetNextAvailableTimeAfterTimeFM(IAvailableTimeList atl, DateTime BaseTime)
        {
            return atl.GetNextAvailableTimeAfterTime(BaseTime);
        }

        /// <summary>
        /// Next resource slot after BaseTime.
        /// </summary>
        private IAvailableTime GetNextAvailableTimeAfterTimeFPR(IAvailableTimeList atl, DateTime BaseTime)
        {
            return atl.GetNextAvailableTimeAfterTime(BaseTime);
        }

        /// <summary>
        /// Commits the windows of the last search. Every call adds ProductionOperationQuantity to
        /// the operation's scheduled quantity and writes each non-empty window as an entry. With
        /// pUseCandidate, it also accumulates ScheduledQuantity, keeps the windows in
        /// ScheduledAvailableTimeItems and records the lots, inventory and documents the windows
        /// consumed. UnSchedule with the same flag reverses these steps.
        /// </summary>
        public void Schedule(bool pUseCandidate)
        {
            try
            {
                if (pUseCandidate)
                {
                    this.ScheduledQuantity += this.ProductionOperationQuantity;
                }
                this.OperationItem.ScheduledQuantity += this.ProductionOperationQuantity;
                // The operation counts as fully scheduled once the scheduled amount reaches the
                // amount to schedule, compared with the shared epsilon.
                this.Operation.IsScheduled = Utils.CompareValue(this.OperationItem.ScheduledQuantity, this.OperationItem.QuantityToSchedule, Utils.cnsCompareEpsilonValue) >= 0;
                // The operation's due date becomes the operational due date that tardiness is
                // measured against.
                this.Operation.DueDate = this.OperationItem.OperationalDueDate;
                List<CandidateUsageClass> candidateUsageClassForAddedList = new List<CandidateUsageClass>();
                // Windows are rearranged for the machine before they are written; the same list is
                // then iterated and stored.
                BaseUtility.ReArrangeAvailableTimes(this.MachineItem.Machine, this.AvailableTimeItems);
                foreach (var avtItem in this.AvailableTimeItems)
                {
                    // Zero-length windows are neither written nor recorded.
                    if (DateTime.Compare(avtItem.EndTime, avtItem.StartTime) > 0)
                    {
                        AddNewScheduleInfo(avtItem);
                        if (pUseCandidate)
                        {
                            this.ScheduledAvailableTimeItems.Add(avtItem);
                        }

                        if (pUseCandidate)
                        {
                            try
                            {
                                if (avtItem.usedCandidates != null)
                                {
                                    // For the first operation, usages of other jobs, on-hand
                                    // inventory and documents are all recorded. UnSchedule undoes
                                    // each case with the matching removal.
                                    if (this.isFirstOprOnJobOperationList)//ilk operasyon
                                    {
                                        for (int i = 0; i < avtItem.usedCandidates.Count; i++)
                                        {
                                            var usageItem = avtItem.usedCandidates.ElementAt(i);
                                            switch (usageItem.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    // Records the link on both jobs: this job uses the
                                                    // candidate job, and the candidate job is consumed
                                                    // by this job, with identical keys.
                                                    this.Job.JobItem.UsedCandidateJobList.AddUsedCandidateJob(usageItem.CandidateJob.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                    usageItem.CandidateJob.ConsumingJobList.AddConsumingJob(this.Job.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                    this.OperationItem.AddUsedProdOrder(usageItem.CandidateJob);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    // Takes the usage quantity out of the product's
                                                    // remaining on-hand inventory, with the reservation
                                                    // flag and this order's number and control.
                                                    usageItem.UsedProduct.InventoryOnhandInfo.DecreaseRemainingQuantitiy(usageItem.Quantity, usageItem.ReservedInventoryUsage, this.Job.ProductionOrder.OrderNo, this.Job.ProductionOrder.OrderControl);
                                                    this.Job.JobItem.UsedInventoryOnhandList.AddUsedInventoryOnhand(usageItem.UsedProduct.Code, usageItem.UsedProduct.ConfigCode, usageItem.Quantity, this.MachineItem.Machine.Code, this.Operation.Code);
                                                    this.OperationItem.AddUsedItemCode(usageItem.UsedProduct);
                                                    PreRequirement prItem = this.Job.PreRequirementList.FirstOrDefault(x => x.PreRequirementItem.Product.Code == usageItem.UsedProduct.Code && x.PreRequirementItem.Product.ConfigCode == usageItem.UsedProduct.ConfigCode);
                                                    if (prItem != null)
                                                    {
                                                        // Keeps the pre-requirement's count of used free
                                                        // on-hand inventory in step.
                                                        prItem.UsedFreeInventoryOnhandQuantity += usageItem.Quantity;
                                                    }
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    IDocument doc = usageItem.CandidateDocument.Document;
                                                    this.Job.JobItem.UsedCandidateDocumentList.AddUsedCandidateDocument(doc.DocumentType, doc.DocNumber, doc.DocCont, usageItem.Quantity, this.MachineItem.Machine.Code, this.Operation.Code);
                                                    // Subtracts the used amount from the document's
                                                    // quantity.
                                                    usageItem.CandidateDocument.Document.DocumentQuantity -= usageItem.Quantity;
                                                    this.OperationItem.AddUsedDocument(usageItem.CandidateDocument.Document);
                                                    break;
                                            }
                                        }
                                        candidateUsageClassForAddedList.AddRange(avtItem.usedCandidates);
                                    }
                                    else
                                    {
                                        //ilk operasyon değil
                                        for (int i = 0; i < avtItem.usedCandidates.Count; i++)
                                        {
                                            var usageItem = avtItem.usedCandidates.ElementAt(i);
                                            // Later operations only record links to other job
                                            // operations; other usage types are skipped.
                                            if (usageItem.CandidateType == TCandidateType.ctJob)
                                            {
                                                this.Operation.UsedCandidateOperationList.AddUsedCandidateOperation(usageItem.CandidateJob.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                                usageItem.CandidateJobOperation.ConsumingOperationList.AddConsumingOperation(this.Job.ProductionOrder.Number, usageItem.StartDate, usageItem.EndDate, usageItem.Quantity, usageItem.MachineCode, this.MachineItem.Machine.Code, usageItem.CandidateJobOperation.Code, this.Operation.Code);
                                            }
                                        }
                                        candidateUsageClassForAddedList.AddRange(avtItem.usedCandidates);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new BaseAlgorithmException("Kullanılan ön ihtyaclarla ilgili kayıtların yapılması sırasında hata", "Schedule", ex);
                            }
                        }
                    }
                }

                if (pUseCandidate && candidateUsageClassForAddedList.Count>0)
                {
                    // For each candidate production order, the cached lot list under its key is
                    // reduced by what this placement used. Entries are matched by start, end and
                    // machine code.
                    var tmpIdentical = candidateUsageClassForAddedList.Where(x => x.CandidateType == TCandidateType.ctJob).GroupBy(x => x.CandidateJob.ProductionOrder.Number).ToDictionary(g => g.Key, g => g.ToList());
                    foreach (var item in tmpIdentical)
                    {
                        if (item.Value.Count > 0)
                        {
                            
                            var searchedCandidateUsageClassForAdded = item.Value.First();
                            string oprLotValueHashKey = Utils.GetOprLotValueHashKey(searchedCandidateUsageClassForAdded.CandidateJob.ProductionOrder.Number, searchedCandidateUsageClassForAdded.CandidateJobOperation);
                            if (Utils.oprLotValueHash.ContainsKey(oprLotValueHashKey))
                            {
                                List<CandidateUsageClass> tmpList;
                                tmpList = (List<CandidateUsageClass>)Utils.oprLotValueHash[oprLotValueHashKey];
                                if (tmpList.Count>0)
                                {
                                    foreach (var itemItem in item.Value)
                                    {
                                        var searchedCandidateUsageClassForRemoved = tmpList.FirstOrDefault(x => x.StartDate == itemItem.StartDate && x.EndDate == itemItem.EndDate && x.MachineCode == itemItem.MachineCode);
                                        if (searchedCandidateUsageClassForRemoved != null)
                                        {
                                            // A usage equal to the cached lot removes that lot; a
                                            // smaller usage reduces it, so 50 cached and 20 used
                                            // leaves 30. A usage with no matching cached lot
                                            // changes nothing.
                                            if (Utils.CompareValue(searchedCandidateUsageClassForRemoved.Quantity ,itemItem.Quantity, Utils.cnsCompareEpsilonValue)==0)
                                            {
                                                tmpList.Remove(searchedCandidateUsageClassForRemoved);
                                            }
                                            else
                                            {
                                                searchedCandidateUsageClassForRemoved.Quantity -= itemItem.Quantity;
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Planlama için seçilen işin makineye yerleştirimi işleminde hata", "Schedule", ex);
            }

        }

        /// <summary>
        /// Writes one window as an entry on this operation.
        /// </summary>
        private void AddNewScheduleInfo(AvailableTimeClass avtTime)
        {
            AddNewScheduleInfoInternal(avtTime);
        }
        /// <summary>
        /// Copies times, quantity, type, availability span and flag, processor count and
        /// continuation flag. Resource usages go through the virtual
        /// AddProductionResourceUsageToJsi. Save runs last, after every field is set.
        /// </summary>
        private void AddNewScheduleInfoInternal(AvailableTimeClass avtTime)
        {
            try
            {
                IJobScheduleInfo jsiAdded = this.Operation.ScheduleInfoList.NewJobScheduleInfo();
                jsiAdded.MachineCode = this.MachineItem.Machine.Code;
                jsiAdded.StartDate = avtTime.StartTime;
                jsiAdded.EndDate = avtTime.EndTime;
                jsiAdded.OperationQuantity = avtTime.Quantity;
                jsiAdded.ScheduleInfoType = avtTime.ScheduleInfoType;
                jsiAdded.StartDateForAvailability = avtTime.StartDateForAvailability;
                jsiAdded.EndDateForAvailability = avtTime.EndDateForAvailability;
                jsiAdded.UseForAvailability = avtTime.UseForAvailability;
                jsiAdded.UsingProcessorCount = avtTime.UsingProcessorCount;
                jsiAdded.ContinuedJobScheduleInfo = avtTime.ContinuedJobScheduleInfo;
                if (ProdResourceItems.Count > 0)
                {
                    AddProductionResourceUsageToJsi(jsiAdded, ProdResourceItems);
                }
                jsiAdded.Save();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İş parcacığının makineye yerleştirimi sırasında hata", "AddNewScheduleInfoInternal", ex);
            }

        }

        /// <summary>
        /// Adds one usage per resource with its code, required count and set number.
        /// </summary>
        protected virtual void AddProductionResourceUsageToJsi(IJobScheduleInfo jsi, List<ProdResourceClass> ProdResourceItems)
        {
            foreach (ProdResourceClass prItem in ProdResourceItems)
            {
                jsi.AddProductionResourceUsage(prItem.ProdResourceCode, prItem.RequiredProdResourceCount, prItem.SetNo);
            }
        }

        /// <summary>
        /// Writes the same span and quantity onto this operation and then onto each simultaneously
        /// produced operation.
        /// </summary>
        private void AddNewScheduleInfo(IOperation Operation, string MachineCode, List<ProdResourceClass> ProdResourceItems, DateTime StartDate, DateTime EndDate, double Quantity, TScheduleInfoType ScheduleInfoType, List<IOperation> SimultaneouslyProductJobOperationList)
        {
            AddNewScheduleInfoInternal(Operation, MachineCode, ProdResourceItems, StartDate, EndDate, Quantity, ScheduleInfoType);
            foreach (IOperation simultaneouslyProductJobOperation in SimultaneouslyProductJobOperationList)
            {
                AddNewScheduleInfoInternal(simultaneouslyProductJobOperation, MachineCode, ProdResourceItems, StartDate, EndDate, Quantity, ScheduleInfoType);
            }
        }

        /// <summary>
        /// Unlike the window overload, this does not set availability dates, the processor count or
        /// the continuation flag.
        /// </summary>
        private void AddNewScheduleInfoInternal(IOperation Operation, string MachineCode, List<ProdResourceClass> ProdResourceItems, DateTime StartDate, DateTime EndDate, double Quantity, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                IJobScheduleInfo jsiAdded = Operation.ScheduleInfoList.NewJobScheduleInfo();
                jsiAdded.MachineCode = MachineCode;
                jsiAdded.StartDate = StartDate;
                jsiAdded.EndDate = EndDate;
                jsiAdded.OperationQuantity = Quantity;
                jsiAdded.ScheduleInfoType = ScheduleInfoType;
                if (ProdResourceItems.Count > 0)
                {
                    foreach (ProdResourceClass prItem in ProdResourceItems)
                    {
                        jsiAdded.AddProductionResourceUsage(prItem.ProdResourceCode, prItem.RequiredProdResourceCount, prItem.SetNo);
                    }
                }
                jsiAdded.Save();
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(Operation.Code + " Operasyonuna ait çizelgelenen iş parçacıklarının makinelere yerleştirilmesi sırasında hata", "AddNewScheduleInfoInternal", ex);
            }
        }

        /// <summary>
        /// Collects windows from BaseTime until their total reaches the run time, trims the last
        /// one to the exact run time and assigns Quantity over them, with no overlap checks.
        /// BaseTime itself is not moved.
        /// </summary>
        internal List<AvailableTimeClass> IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime(double RunTimeAsMilliSecond, double Quantity, ref DateTime BaseTime, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                List<AvailableTimeClass> avtItemsForMultiDayWork = new List<AvailableTimeClass>();
                double totalMSec = 0;
                DateTime newBaseTime = BaseTime;
                while (totalMSec < RunTimeAsMilliSecond)
                {
                    AvailableTimeClass avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                    if (avtItem != null)
                    {
                        totalMSec += avtItem.TotalMilliSeconds;
                        avtItemsForMultiDayWork.Add(avtItem);
                        newBaseTime = avtItem.EndTime;
                    }
                    else
                    {
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime");
                    }

                }

                if (avtItemsForMultiDayWork.Count > 0)
                {
                    AvailableTimeClass avtItem = avtItemsForMultiDayWork.Last();
                    avtItem.EndTime = avtItem.EndTime.AddMilliseconds(-1.0 * (totalMSec - RunTimeAsMilliSecond));
                }
                Utils.setAvailableTimesQuantities(avtItemsForMultiDayWork, RunTimeAsMilliSecond, Quantity);
                return avtItemsForMultiDayWork;
            }
            catch (Exception ex)
            {
                string msg = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    msg += " ve ";
                    foreach (ProdResourceClass prItem in ProdResourceItems)
                    {
                        msg += prItem.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    msg = msg.Remove(msg.Length - 2);
                    msg += " kaynakları ";
                }
                throw new BaseAlgorithmException(msg + "  için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime", ex);
            }

        }

        /// <summary>
        /// Collects every window from BaseTime up to EndTime. A window ending past EndTime is cut
        /// there, and one starting at or after EndTime is dropped and ends the loop. Quantity is
        /// assigned over the summed length of what was kept, so the chunk lasts until EndTime
        /// rather than for a run time.
        /// </summary>
        internal List<AvailableTimeClass> IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime(ref DateTime BaseTime, DateTime EndTime, double Quantity, TScheduleInfoType ScheduleInfoType)
        {
            try
            {
                double totalMSec = 0;
                List<AvailableTimeClass> avtItemsForMultiDayWork = new List<AvailableTimeClass>();
                DateTime newBaseTime = BaseTime;
                while (newBaseTime < EndTime)
                {
                    AvailableTimeClass avtItem = this.IntersectAvailableTimeOfMachineAndProdResources(newBaseTime, ScheduleInfoType);
                    if (avtItem != null)
                    {
                        // Example: EndTime 14:00 with windows 08:00–12:00 and 13:00–17:00 gives
                        // 08:00–12:00 and 13:00–14:00, 5 h in all.
                        if (avtItem.StartTime < EndTime)
                        {
                            if (avtItem.EndTime > EndTime)
                            {
                                avtItem.EndTime = EndTime;
                            }
                            avtItemsForMultiDayWork.Add(avtItem);
                            totalMSec += avtItem.TotalMilliSeconds;
                        }
                        // Advancing to the window end, even a cut one, makes the loop stop once
                        // EndTime is reached.
                        newBaseTime = avtItem.EndTime;
                    }
                    else
                    {
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime");
                    }

                }
                Utils.setAvailableTimesQuantities(avtItemsForMultiDayWork, totalMSec, Quantity);
                return avtItemsForMultiDayWork;
            }
            catch (Exception ex)
            {
                string msg = MachineItem.Machine.MachineInfo.Code + " makinesi";
                if (ProdResourceItems.Count > 0)
                {
                    msg += " ve ";
                    foreach (ProdResourceClass prItem in ProdResourceItems)
                    {
                        msg += prItem.ProdResource.ProductionResourceInfo.Name + ", ";
                    }
                    msg = msg.Remove(msg.Length - 2);
                    msg += " kaynakları ";
                }
                throw new BaseAlgorithmException(msg + "  için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime", ex);
            }

        }

        /// <summary>
        /// Decides whether the lots feeding this operation are there and, unless only checking,
        /// places it. With pIsPreReqControl true, only isPreRequirementDone and the pre-requirement
        /// bound are updated; with false, the machine search runs and fills AvailableTimeItems.
        /// pAfterUnschedule goes to every UpdateValue call. A first operation draws on the job's
        /// pre-requirements; a later one draws on the lots of the operation just before it.
        /// </summary>
        public void CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(bool pIsPreReqControl, bool pAfterUnschedule = false)
        {
            try
            {
                string jobCode = this.Job.ProductionOrder.Number;
                // Empties AvailableTimeItems first. Check-only and failing paths leave it empty
                // unless the automatic lot timing below runs a search.
                this.PrepareFindCandidateJobUsageAndAvailableTimes();
                Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                if (Utils.ilkOperasyonmu(this))
                {
                    // The count is compared as a number with the shared epsilon, so this branch is
                    // taken only for an empty list.
                    if (Utils.CompareValue(this.Job.PreRequirementList.Count, 0, Utils.cnsCompareEpsilonValue) == 0)
                    {
                        if (!pIsPreReqControl)
                        {
                            // No pre-requirements: the whole quantity is placed without lot
                            // accounting, and the windows are rearranged for the machine.
                            AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(false, preReqCandidateJobUsageDic);
                            BaseUtility.ReArrangeAvailableTimes(this.MachineItem.Machine, AvailableTimeItems);
                        }
                        else
                        {
                            this.isPreRequirementDone = true;
                        }
                    }
                    else
                    {
                        // The latest-lot-end scan starts at the planning start date.
                        DateTime lastLotValueEndDate = ScheduleData.StartDate;

                        // All pre-requirements must be met; the dictionary then holds one
                        // end-date-sorted lot list per pre-requirement.
                        if (CheckAllPreRequirement(preReqCandidateJobUsageDic))
                        {
                            foreach (var preReqCandidateJobUsageItem in preReqCandidateJobUsageDic)
                            {
                                if (preReqCandidateJobUsageDic.Values.Count > 0)
                                {
                                    // As written, a ctJob lot matches whatever its quantity, while
                                    // an on-hand inventory lot matches only if it covers the
                                    // requirement for the current quantity. The first match in
                                    // end-date order is used.
                                    var searchedItem = preReqCandidateJobUsageItem.Value.FirstOrDefault(y => y.CandidateType == TCandidateType.ctJob || y.CandidateType == TCandidateType.ctInventoryOnHand && Utils.CompareValue(y.Quantity, Utils.GetPreRequirementQuantityForQuantity(preReqCandidateJobUsageItem.Key.PreReq, ProductionOperationQuantity), Utils.cnsCompareEpsilonValue)>-1);
                                    if (searchedItem != null)
                                    {
                                        DateTime endDate = searchedItem.EndDate;
                                        // The bound takes the latest end among the chosen lots.
                                        // Lots ending 09:00 and 11:00 for two pre-requirements
                                        // give 11:00.
                                        lastLotValueEndDate = lastLotValueEndDate < endDate ? endDate : lastLotValueEndDate;
                                        this.MinStartTimeForPreRequirements.UpdateValue(lastLotValueEndDate, pAfterUnschedule);
                                    }
                                }
                            }
                            // With automatic lot sizing, the start comes instead from
                            // GetAutoStartTimeForLotValues, which runs a full search and walks
                            // back from its end.
                            if (BaseUtility.canLotSizeControlAuto())
                            {
                                lastLotValueEndDate = this.GetAutoStartTimeForLotValues(preReqCandidateJobUsageDic);
                            }
                            this.MinStartTimeForPreRequirements.UpdateValue(lastLotValueEndDate, pAfterUnschedule);
                            if (!pIsPreReqControl)
                            {
                                // The search runs again with the updated bound, and this result is
                                // what AvailableTimeItems keeps.
                                AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidateJobUsageDic);
                            }
                            else
                            {
                                this.isPreRequirementDone = true;
                            }
                        }
                        else
                        {
                            // At least one pre-requirement is not met, so nothing is placed.
                            this.isPreRequirementDone = false;
                        }
                    }
                }
                else
                {
                    var prevOprLotList = new List<CandidateUsageClass>();
                    DateTime lastLotValueEndDate = ScheduleData.StartDate;

                    // Finds this operation's entry in the job's operation list; the predecessor is
                    // the entry just before it.
                    var searchedOprOfJob = this.Job.OperationList.FirstOrDefault(y => y.OperationItem == this.Operation);
                    if (searchedOprOfJob != null)
                    {
                        int opListIndex = this.Job.OperationList.IndexOf(searchedOprOfJob);
                        // Requires a predecessor. If the operation is missing from the list or
                        // comes first by index, nothing is changed.
                        if (opListIndex > 0 && opListIndex - 1 < this.Job.OperationList.Count)
                        {
                            IOperation prevOpr;
                            prevOpr = this.Job.OperationList[opListIndex - 1].OperationItem;
                            // The predecessor must already be scheduled, because its schedule
                            // entries are the lots this operation can draw on.
                            if (prevOpr.IsScheduled)
                            {
                                var prItem = new PreRequirementInfo(prevOpr, Job.JobItem);
                                var tmpLotValueList = BaseUtility.GetLotValueListUtility(ScheduleData, Job.JobItem, prevOpr, Job.Product, true, Job.ProductionOrder.Number);
                                // The predecessor's lots must add up to at least this placement's
                                // quantity; otherwise this throws.
                                if (ValidationOfavailableQuantityOfCandidateJob(ProductionOperationQuantity, tmpLotValueList))
                                {
                                    prevOprLotList.AddRange(tmpLotValueList);
                                    // Sorted by end date, as GetNearestLotValue and BinarySearch
                                    // expect.
                                    prevOprLotList = prevOprLotList.OrderBy(x => x.EndDate).ToList();
                                    preReqCandidateJobUsageDic.Add(prItem, prevOprLotList);

                                    // After sorting, the first lot is the one that ends earliest,
                                    // and it sets the pre-requirement bound.
                                    var searchedItem = prevOprLotList.FirstOrDefault();
                                    if (searchedItem != null)
                                    {
                                        DateTime endDate = searchedItem.EndDate;
                                        lastLotValueEndDate = lastLotValueEndDate < endDate ? endDate : lastLotValueEndDate;
                                        this.MinStartTimeForPreRequirements.UpdateValue(lastLotValueEndDate, pAfterUnschedule);
                                        if (BaseUtility.canLotSizeControlAuto())
                                        {
                                            lastLotValueEndDate = this.GetAutoStartTimeForLotValues(preReqCandidateJobUsageDic);
                                        }
                                        this.MinStartTimeForPreRequirements.UpdateValue(lastLotValueEndDate, pAfterUnschedule);
                                        if (!pIsPreReqControl)
                                        {
                                            AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidateJobUsageDic);
                                        }
                                        else
                                        {
                                            this.isPreRequirementDone = true;
                                        }
                                    }
                                }
                                else
                                {
                                    throw new BaseAlgorithmException("Ön ihtiyacı karşılayacak " + prevOpr.Code + " kodlu operasyonun hesaplanan kullanılabilir miktarı ile kullanılabilir iş parcacıklarının miktarlarının toplamında uyumsuzluk tespit edilmiştir", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes");
                                }
                            }
                            else
                            {
                                this.isPreRequirementDone = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // In check mode, the failure becomes a warning tagged with this order and
                // operation, and the flag is cleared. Otherwise it is an error.
                if (pIsPreReqControl)
                {
                    this.isPreRequirementDone = false;
                    throw new BaseAlgorithmWarnings(this.Job.JobItem.ProductionOrder.Number, this.Operation.Code, this.Job.JobItem.ProductionOrder.Number + " nolu işemrinin " + this.Operation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu işleminde hata", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes", ex);
                }
                else
                {
                    throw new BaseAlgorithmException(this.Job.JobItem.ProductionOrder.Number + " nolu işemrinin " + this.Operation.Code + " kodlu operasyonuna ait ön ihtiyacının karşılanıp karşılanmadığının kontrolu ve karşılanıyorsa " + MachineItem.Machine.MachineInfo.Code + " makinesine planlanması işleminde hata", "CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes", ex);
                }
            }
        }

        /// <summary>
        /// Runs each pre-requirement's own check, collecting its lots in the dictionary, and
        /// returns true only if all pass. Each check starts from the quantity left by the previous
        /// passing one. A passing check writes its quantity into ProductionOperationQuantity, which
        /// recalculates run time. A failing pre-requirement keeps an entry with whatever lots its
        /// check added. A passing one with no lots throws.
        /// </summary>
        private bool CheckAllPreRequirement(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidateJobUsageDic)
        {
            List<PreRequirement> jobPreRequirementItems = this.Job.PreRequirementList;
            DateTime lastLotValueEndDate = ScheduleData.StartDate;
            bool retVal = true;
            for (int i = 0; i < jobPreRequirementItems.Count; i++)
            {
                PreRequirement prItem = this.Job.PreRequirementList[i];
                PreRequirementInfo prInfoItem = new PreRequirementInfo(prItem.PreRequirementItem);
                List<CandidateUsageClass> tmpLotValueList = new List<CandidateUsageClass>();
                preReqCandidateJobUsageDic.Add(prInfoItem, tmpLotValueList);
                double quantityToPreReq = ProductionOperationQuantity;
                // The check fills tmpLotValueList and may lower quantityToPreReq to what its lots
                // can cover.
                prItem.CheckPreRequirementDone(ScheduleData, tmpLotValueList, ref quantityToPreReq);
                if (!prItem.IsPreRequirementDone)
                {
                    retVal = false;
                }
                else
                {
                    this.ProductionOperationQuantity = quantityToPreReq;
                    if (tmpLotValueList.Count > 0)
                    {

                        // Replaced by a copy sorted by end date.
                        preReqCandidateJobUsageDic[prInfoItem] = tmpLotValueList.OrderBy(x => x.EndDate).ToList();
                    }
                    else
                    {
                        throw new BaseAlgorithmException(prInfoItem.PreReq.Product.Code + " kodlu ön ihtiyacı karşılayacak aday iş parçacıkları listesi boş", "CheckAllPreRequirement");
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// True when the lots sum to at least the required quantity within the shared epsilon; an
        /// empty list sums to 0. Example: lots of 30, 30 and 50 against 100 sum to 110, so the
        /// result is true.
        /// </summary>
        private bool ValidationOfavailableQuantityOfCandidateJob(double availableQuantityOfCandidateJob, List<CandidateUsageClass> tmpLotValueList)
        {
            double sumOfJobQuantity = 0;
            if (tmpLotValueList.Count > 0)
            {
                sumOfJobQuantity = tmpLotValueList.Sum(x => x.Quantity);
            }
            return Utils.CompareValue(sumOfJobQuantity, availableQuantityOfCandidateJob, Utils.cnsCompareEpsilonValue) >= 0;
        }
        /// <summary>
        /// Feeds each criterion's parameters with the matching measured value: machine priority,
        /// setup in minutes, tardiness or remaining hours. The resource and available-time
        /// criteria, and any others, get the constant 1.
        /// </summary>
        public void CalculateFuzzyValues(Dictionary<TFuzzyValueFor, List<FuzzyParameter>> FuzzyParametersDic)
        {
            foreach (var fpItem in FuzzyParametersDic)
            {
                switch (fpItem.Key)
                {
                    case TFuzzyValueFor.fvfLessThanProdResource:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, 1);
                        break;
                    case TFuzzyValueFor.fvfGreaterThanMachine:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, MachineItem.Priority);
                        break;
                    case TFuzzyValueFor.fvfLessThanSetupTime:
                        // Setup is rounded up to whole seconds before conversion to minutes. With
                        // MSecsPerSec at 1000, 90,500 ms becomes 91 s, about 1.52 min.
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, Utils.ConvertTimeTo(Math.Ceiling(this.SetupTimeAsMilliSecond / BaseUtility.MSecsPerSec), TTimeUnit.tuSecond, TTimeUnit.tuMinute));
                        break;
                    case TFuzzyValueFor.fvfLessThanTardiness:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, TardinessAsHour);
                        break;
                    case TFuzzyValueFor.fvfGreaterThanTardiness:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, TardinessAsHour);
                        break;
                    case TFuzzyValueFor.fvfLessThanForRemainingHours:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, RemainingHours);
                        break;
                    case TFuzzyValueFor.fvfLessThanForAvailableTime:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, 1);
                        break;
                    default:
                        FuzzyValueList.Calculate(fpItem.Value, fpItem.Key, 1);
                        break;
                }
            }
        }
        /// <summary>
        /// Derives the summary times from the windows. useScheduledAvailableTimes picks the
        /// committed windows when there are any, and otherwise the latest search windows. With an
        /// empty list nothing changes. At least one sitSchedule window is needed, because the
        /// predicate form of First throws otherwise and the error is wrapped.
        /// </summary>
        public virtual void PrepareProperties(bool useScheduledAvailableTimes = false)
        {
            try
            {
                List<AvailableTimeClass> tmpAvailableTimes;
                if (useScheduledAvailableTimes && ScheduledAvailableTimeItems.Count > 0)
                {
                    tmpAvailableTimes = ScheduledAvailableTimeItems;
                }
                else
                {
                    tmpAvailableTimes = this.AvailableTimeItems;
                }
                if (tmpAvailableTimes.Count > 0)
                {
                    if (ScheduledAvailableTimeItems.Count > 0)
                    {
                        // The scheduled start follows the committed windows whichever list was
                        // chosen.
                        ScheduledStartTime = ScheduledAvailableTimeItems.First().StartTime;
                    }
                    this.StartTime = tmpAvailableTimes.First().StartTime;
                    this.StartTimeWithOutSetupTime = tmpAvailableTimes.First(x => x.ScheduleInfoType == TScheduleInfoType.sitSchedule).StartTime;
                    this.CompletionTime = tmpAvailableTimes.Last().EndTime;
                    // Example: due at 10:00 and completed at 13:30 gives 3.5 h tardiness and 0
                    // remaining hours; completed at 08:00 gives 0 and 2 h.
                    this.TardinessAsHour = Math.Max((CompletionTime - this.OperationItem.OperationalDueDate).TotalHours, 0);
                    this.RemainingHours = Math.Max((OperationItem.OperationalDueDate - CompletionTime).TotalHours, 0);
                    // The resource change is judged at StartTime, which may be the start of a
                    // setup window.
                    this.CheckProdResourceChangeAt(StartTime);
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşin makine üzerine hangi zamanlara yerleşeceğinin bulunmasından sonra başlangıç zamanı, tamamlanma zamanı, gecikme zamanı, kaynak değişim gibi özelliklerinin bulunması sırasında hata", "PrepareProperties", ex);
            }

        }
        /// <summary>
        /// Assumes a resource change whenever this placement has resources. The flag is then
        /// cleared if the operation before BaseDateTime on the machine lists any of the same
        /// resource codes in the entry GetFirstScheduleInfoOnMachine returns for this machine. With
        /// no resources the flag is left as it was.
        /// </summary>
        public void CheckProdResourceChangeAt(DateTime BaseDateTime)
        {
            try
            {
                if (this.ProdResourceItems.Count > 0)
                {
                    this.prodResourceChange = true;
                    IOperation opr = this.MachineItem.Machine.OperationBeforeTime(BaseDateTime);
                    if (opr != null)
                    {
                        var jsiWithUsages = Utils.GetFirstScheduleInfoOnMachine(opr.ScheduleInfoList, this.MachineItem.Machine.Code, false);
                        IProdResourceUsageList usages = jsiWithUsages.ProdResourceUsageList;
                        if (usages.ProdResourceUsageCount > 0)
                        {
                            for (int j = 0; j < usages.ProdResourceUsageCount; j++)
                            {
                                IProdResourceUsage pru = usages.GetProdResourceUsage(j);
                                if (this.ProdResourceItems.Any(x => x.ProdResourceCode == pru.ProdResource.ProductionResourceInfo.Code))
                                {
                                    this.prodResourceChange = false;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Kaynak değişimi olup olmadığı kontrolu sırasında hata", "CheckProdResourceChangeAt", ex);
            }

        }
        /// <summary>
        /// Clears the windows of any earlier search.
        /// </summary>
        internal void PrepareFindCandidateJobUsageAndAvailableTimes()
        {
            this.AvailableTimeItems.Clear();
        }
        /// <summary>
        /// Finds placements of other orders that can run together with this one on a shared
        /// resource. For each product set of the first resource that has sets, if one pair lists
        /// this job's product and config, the other pairs' products are matched against pending
        /// placements. A match and this placement get equal quantities and both are searched again.
        /// Stops after the first set that yields a match. The list starts with this placement.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> PrepareSimmultaneouslyProductJobOperationList(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            try
            {
                List<BaseOperationProdResourceMachineInfo> qualifiedOprMachineInfoItems = new List<BaseOperationProdResourceMachineInfo>();
                qualifiedOprMachineInfoItems.Add(this);

                ProdResourceClass prodResItem = GetUsedProdResourceForSimultaneouslyProduct();
                if (prodResItem != null)
                {
                    IProdResource prItem = prodResItem.ProdResource;
                    bool ItemIsFound = false;

                    List<IProdResourceProductPair> prProductPairList = new List<IProdResourceProductPair>();
                    for (int i = 0; i < prItem.ProductionResourceInfo.ProdResourceProductSetList.ProdResourceProductSetCount; i++)
                    {
                        IProdResourceProductSet prProductSetItem = prItem.ProductionResourceInfo.ProdResourceProductSetList.GetProdResourceProductSet(i);
                        prProductPairList.Clear();
                        // Tracks whether this job's product is in the current set. Its pair is
                        // removed from the local list so only partner pairs remain.
                        bool currentJobIsFound = false;
                        for (int j = 0; j < prProductSetItem.ProdResourceProductPairList.ProdResourceProductPairCount; j++)
                        {
                            IProdResourceProductPair prProductPairItem = prProductSetItem.ProdResourceProductPairList.GetProdResourceProductPair(j);
                            prProductPairList.Add(prProductPairItem);
                            if (!currentJobIsFound)
                            {
                                IProductList prProductListItem = prProductPairItem.ProductList;
                                for (int k = 0; k < prProductListItem.ProductCount; k++)
                                {
                                    IProduct prProductItem = prProductListItem.GetProduct(k);
                                    if (prProductItem.Code == this.Job.JobItem.ProductionOrder.ItemCode && prProductItem.ConfigCode == this.Job.JobItem.ProductionOrder.ConfigCode)
                                    {
                                        currentJobIsFound = true;
                                        // Removes the pair from the local list, not from the set
                                        // itself.
                                        prProductPairList.Remove(prProductPairItem);
                                    }
                                }
                            }
                        }
                        if (currentJobIsFound)
                        {
                            for (int i1 = 0; i1 < prProductPairList.Count; i1++)
                            {
                                // For each partner pair, the first product with a matching
                                // placement is taken and the rest of that pair is skipped.
                                IProductList prProductListItem = prProductPairList.ElementAt(i1).ProductList;
                                bool PrProductFoundOnCurrentJob = false;
                                for (int k = 0; k < prProductListItem.ProductCount; k++)
                                {
                                    IProduct prProductItem = prProductListItem.GetProduct(k);
                                    // A candidate must be unfixed, ready on pre-requirements and
                                    // able to start by this placement's start. It must also belong
                                    // to another order, have the pair's product and config, share
                                    // the delivery date and operation code, and have no larger
                                    // quantity. The first such placement in the list is taken.
                                    BaseOperationProdResourceMachineInfo boprmiItem = OperationProdResourceMachineInfoList.Where(x=>!x.OperationItem.isFixed && x.isPreRequirementDone && x.MinStartTime <= StartTime && x.Job.ProductionOrder.Number != this.Job.ProductionOrder.Number && x.Job.JobItem.ProductionOrder.ItemCode == prProductItem.Code && x.Job.JobItem.ProductionOrder.ConfigCode == prProductItem.ConfigCode && x.Job.ProductionOrder.Clc_DeliveryDate == this.Job.ProductionOrder.Clc_DeliveryDate && x.ProductionOperationQuantity <= ProductionOperationQuantity && x.Operation.Code == this.Operation.Code).FirstOrDefault();
                                    if (boprmiItem != null)
                                    {
                                        qualifiedOprMachineInfoItems.Add(boprmiItem);
                                        PrProductFoundOnCurrentJob = true;
                                        ItemIsFound = true;
                                        // Quantities are made equal: a smaller partner is raised
                                        // to this placement's quantity, along with its quantity to
                                        // schedule.
                                        if (boprmiItem.ProductionOperationQuantity < this.ProductionOperationQuantity)
                                        {
                                            boprmiItem.OperationItem.QuantityToSchedule = this.ProductionOperationQuantity;
                                            boprmiItem.ProductionOperationQuantity = this.ProductionOperationQuantity;
                                        }
                                        else if(boprmiItem.ProductionOperationQuantity > this.ProductionOperationQuantity)
                                        {
                                            this.OperationItem.QuantityToSchedule = boprmiItem.ProductionOperationQuantity;
                                            this.ProductionOperationQuantity = boprmiItem.ProductionOperationQuantity;
                                            this.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                                            this.PrepareProperties();
                                        }
                                        // The partner is searched again and its summary times
                                        // refreshed, so its windows match the new quantity.
                                        boprmiItem.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                                        boprmiItem.PrepareProperties();
                                    }
                                    if (PrProductFoundOnCurrentJob)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (ItemIsFound)
                        {
                            break;
                        }
                    }
                }
                return qualifiedOprMachineInfoItems;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme için seçilen "+this.Job.ProductionOrder.Number+" işemri numaralı " + this.OperationItem.OperationItem.Code + " operasyonun kaynakları ile eşzamanlı üretilebilecek başka bir ürünlerin bulunması sırasında hata", "PrepareSimmultaneouslyProductJobOperationList", ex);
            }
        }

        /// <summary>
        /// The first resource whose info has product sets, or null when there are no resources or
        /// none has sets.
        /// </summary>
        private ProdResourceClass GetUsedProdResourceForSimultaneouslyProduct()
        {
            if (this.ProdResourceItems.Count > 0)
            {
                return ProdResourceItems.FirstOrDefault(x => x.ProdResource.ProductionResourceInfo.ProdResourceProductSetList.ProdResourceProductSetCount > 0);
            }
            return null;
        }
        /// <summary>
        /// Raises the resource bound to the start of each resource's next slot after MinStartTime.
        /// MinStartTime is read afresh for every resource, so a bound raised by one resource is
        /// seen when the next is checked. Resources with no availability list or no later slot are
        /// skipped.
        /// </summary>
        public void findFirstMinStartTimeOverProdResourceItems()
        {
            foreach (ProdResourceClass prItem in this.ProdResourceItems)
            {
                IAvailableTimeList kaynakATL = prItem.ProdResource.AvailableTimesForQuantity(prItem.RequiredProdResourceCount);
                if (kaynakATL != null)
                {
                    IAvailableTime ATNew = kaynakATL.GetNextAvailableTimeAfterTime(MinStartTime);
                    if (ATNew != null)
                    {
                        this.MinStartTimeForProdResourcesAvailablity.UpdateValue(ATNew.StartTime, false);
                    }
                }
            }
        }
        //Operasyonu çizelgelerken atanan miktara göre operasyonun başlama ve bitiş zamanını belirliyor. Operasyon atanan miktara 
        //sadece geri yönlü şekilde kaydırılıgecerek yerleştiriliyor.
        private DateTime GetAutoStartTimeForLotValues(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic)
        {
            try
            {
                // Runs the full search first to learn where the work would end, overwriting
                // AvailableTimeItems. If the span exceeds MSecsPerSec milliseconds, the start is
                // recomputed by walking the machine calendar backward from that end until setup
                // plus run time fit. Otherwise the search start is returned. No windows at all
                // throws.
                AvailableTimeItems = FindCandidateJobUsageAndAvailableTimes(true, preReqCandidaJobUsageDic);

                if (AvailableTimeItems.Count > 0)
                {
                    DateTime Start = AvailableTimeItems.First().StartTime;
                    DateTime End = AvailableTimeItems.Last().EndTime;
                    TimeSpan timeSpan = End - Start;
                    if (Utils.CompareValue(timeSpan.TotalMilliseconds, BaseUtility.MSecsPerSec, Utils.cnsCompareMillisecondsEpsilonValue) > 0)
                    {
                        IAvailableTimeList atl = MachineItem.AvailableTimeList;
                        if (atl != null)
                        {
                            try
                            {
                                // Walking back starts from the machine slot before End.
                                IAvailableTime atlItem = atl.GetPrevAvailableTimeBeforeTime(End);
                                if (atlItem != null)
                                {
                                    // Total time to fit backward: setup plus run time for the
                                    // current quantity.
                                    double remainingSetupAndRunTimeAsTotalMilliSecond = this.SetupTimeAsMilliSecond + this.RunTimeAsMilliSecond;
                                    if (Utils.CompareValue(remainingSetupAndRunTimeAsTotalMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                    {
                                        while (Utils.CompareValue(remainingSetupAndRunTimeAsTotalMilliSecond, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                        {
                                            timeSpan = atlItem.EndTime - atlItem.StartTime;
                                            double tmpMSec = timeSpan.TotalMilliseconds;
                                            // A whole slot is consumed: its length is subtracted
                                            // and the walk steps to the slot before it. Example:
                                            // with 5 h to fit and slots 13:00–17:00 then
                                            // 08:00–12:00, 4 h come from the first slot, and the
                                            // remaining 1 h gives 12:00 − 1 h = 11:00 in the
                                            // second.
                                            if (Utils.CompareValue(remainingSetupAndRunTimeAsTotalMilliSecond, tmpMSec, Utils.cnsCompareMillisecondsEpsilonValue) == 1)
                                            {
                                                remainingSetupAndRunTimeAsTotalMilliSecond -= tmpMSec;
                                                DateTime BaseTime = atlItem.StartTime;
                                                atlItem = MachineItem.AvailableTimeList.GetPrevAvailableTimeBeforeTime(BaseTime);
                                                if (atlItem == null)
                                                {
                                                    throw new BaseAlgorithmException("Makine için " + BaseTime.ToString() + " tarihi öncesinde uygun zaman bulunamadı", "GetAutoStartTimeForLotValues");
                                                }
                                            }
                                            else
                                            {
                                                if (Utils.CompareValue(remainingSetupAndRunTimeAsTotalMilliSecond, tmpMSec, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                                                {
                                                    // An exact fit returns the slot start.
                                                    return atlItem.StartTime;
                                                }
                                                else
                                                {
                                                    return atlItem.EndTime.AddMilliseconds(-1 * remainingSetupAndRunTimeAsTotalMilliSecond);
                                                }
                                            }
                                        }
                                        return atlItem.StartTime;
                                    }
                                    else
                                    {
                                        // With no setup or run time, the end itself is returned.
                                        return End;
                                    }
                                }
                                else
                                {
                                    throw new BaseAlgorithmException("Makine için " + End.ToString() + " tarihi öncesinde uygun zaman bulunamadı", "GetAutoStartTimeForLotValues");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure while walking back is logged as a warning in
                                // BaseUtility.ErrorList, and the search end is returned instead of
                                // throwing.
                                BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings("Makine için " + End.ToString() + " tarihi öncesinde uygun zaman bulunması işleminde hata", "GetAutoStartTimeForLotValues", ex));
                                return End;
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException(MachineItem.Machine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "GetAutoStartTimeForLotValues");
                        }
                    }
                    // Spans of up to MSecsPerSec milliseconds keep the search start.
                    return Start;
                }
                else
                {
                    throw new BaseAlgorithmException("İş makineye geçici olarak yerleştirilemedi", "GetAutoStartTimeForLotValues");
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Geçiş miktarlarının otomatik hesaplanması sırasında hata", "GetAutoStartTimeForLotValues", ex);
            }
        }

        /// <summary>
        /// Chooses the search by machine type. Multiple-processor machines use the single-processor
        /// search, continuous ovens and assembly lines share one search, subcontractors split on
        /// InfinityCapacity, and any other type falls back to the single-processor search.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimes(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic)
        {
            switch (this.MachineItem.Machine.Type)
            {
                case TMachineType.mtSingleProcessor:
                    return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtMultipleProcessor:
                    return FindCandidateJobUsageAndAvailableTimesForMultipleProcessorMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtOven:
                    return this.FindCandidateJobUsageAndAvailableTimesForOvenMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtContinuousOven:
                case TMachineType.mtAssemblyLine:
                    return this.FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine(candidateUsage, preReqCandidaJobUsageDic);
                case TMachineType.mtSubcontractor:
                    if (this.MachineItem.Machine.InfinityCapacity == false)
                    {
                        return FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor(candidateUsage, preReqCandidaJobUsageDic);
                    }
                    else
                    {
                        return this.FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor(candidateUsage, preReqCandidaJobUsageDic);
                    }
                default:
                    return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, preReqCandidaJobUsageDic);
            }
        }

        /// <summary>
        /// Main search. Each pass places setup first, then run chunks sized by the lots available
        /// at each point, until the whole quantity is placed. A pass restarts if a chunk runs into
        /// other work, or if the following operation would need a longer setup than it has now. Lot
        /// consumption is tracked on the lot objects only during the search and reset before
        /// returning; the windows carry the usages for Schedule to record.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForSingleMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                double totalDelayTimeFollowingSetup;
                double totalDelayTimeFollowing;
                IOperation activeJobOperation = this.Operation;
                IMachine activeJobOperationMachine = this.MachineItem.Machine;
                // Searches start at the latest of the lower bounds.
                DateTime BaseTime = this.MinStartTime;
                List<AvailableTimeClass> GlobalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                // Per pre-requirement, the lot currently being drawn down.
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool InteminglingFlag = false;
                // True until the first chunk, setup or run, is accepted. While true, clashes move
                // the placement start instead of being reported.
                bool forFirstTimeFlag = true;
                bool retryFlag;
                do
                {
                    retryFlag = false;
                    forFirstTimeFlag = true;
                    // Each pass starts from the full quantity and a fresh copy of the lot lists,
                    // so a rejected pass leaves the source lists untouched.
                    double tmpQuantity = this.ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCadideJobUsageDic(preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                    // Runs until the remaining quantity is zero within the shared epsilon.
                    while (Utils.CompareValue(tmpQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        List<AvailableTimeClass> AvailableTimeItemsTmp;
                        if (forFirstTimeFlag == true)
                        {
                            // Setup starts at the first common machine-and-resource window from
                            // BaseTime.
                            AvailableTimeClass avtAvailableTime = this.IntersectAvailableTimeOfMachineAndProdResources(BaseTime, TScheduleInfoType.sitSetupTime);
                            if (avtAvailableTime != null)
                            {
                                BaseTime = avtAvailableTime.StartTime;
                                double totalSetupTimeAsMilliSecond = this.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, BaseTime);
                                // Detached setup can run ahead of the start. When there is any,
                                // BaseTime moves earlier through FindNewStarTimeByDetachedSetup
                                // and the detached time is added to the setup to place.
                                double SetupTimeForDetachAsMilliSecond = this.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, BaseTime);
                                if (SetupTimeForDetachAsMilliSecond > 0)
                                {
                                    BaseTime = FindNewStarTimeByDetachedSetup(BaseTime, SetupTimeForDetachAsMilliSecond, activeJobOperationMachine, this.ScheduleData.StartDate);
                                    totalSetupTimeAsMilliSecond += SetupTimeForDetachAsMilliSecond;
                                }
                                // With zero setup nothing is placed and forFirstTimeFlag stays
                                // true, so the first run chunk may still move the start.
                                if (totalSetupTimeAsMilliSecond > 0)
                                {
                                    InteminglingFlag = false;
                                    // Setup windows carry quantity 0 and type sitSetupTime.
                                    AvailableTimeItemsTmp = this.FindIntersectAvailableTimesOfRuntime(totalSetupTimeAsMilliSecond, 0, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSetupTime);
                                    if (InteminglingFlag == false)
                                    {
                                        GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                                        if (GlobalAvailableTimeItems.Count > 0)
                                        {
                                            BaseTime = GlobalAvailableTimeItems.Last().EndTime;
                                        }
                                        forFirstTimeFlag = false;
                                    }
                                    else
                                    {
                                        // Overlap while placing setup abandons the pass, which is
                                        // retried from the BaseTime the search moved to.
                                        retryFlag = true;
                                        GlobalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                // Recorded even when zero.
                                this.SetupTimeAsMilliSecond = totalSetupTimeAsMilliSecond;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                            }
                        }
                        //remove used candidates;
                        for (int i1 = 0; i1 < preReqNearestCanjobUsageItemDic.Count; i1++)
                        {
                            var item1 = preReqNearestCanjobUsageItemDic.ElementAt(i1);
                            // Drops lots that are fully used so the next lookup picks a new
                            // nearest lot. The index steps back because removal shifts the
                            // remaining entries.
                            if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(item1.Key);
                                i1--;
                            }
                        }
                        double ProducibleQuantity = 0;

                        if (candidateUsage)
                        {
                            // With lots, a chunk is capped by what the scarcest pre-requirement's
                            // nearest lot can make. BaseTime may move later to wait for a lot to
                            // finish.
                            ProducibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref BaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            ProducibleQuantity = this.ProductionOperationQuantity;
                        }
                        // Also capped by the quantity still to place.
                        ProducibleQuantity = ProducibleQuantity > tmpQuantity ? tmpQuantity : ProducibleQuantity;
                        double runTimeTmp = this.CalculateRunTimeAsMilliSecond(ProducibleQuantity);
                        if (Utils.CompareValue(runTimeTmp, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(ProducibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                // A zero run time for a positive quantity becomes one millisecond
                                // past the epsilon, because the window search rejects zero run
                                // time.
                                runTimeTmp = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmpQuantity + " adet miktar olduğu halde " + ProducibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForSingleMachine");
                            }
                        }
                        InteminglingFlag = false;
                        // Places the run chunk. forFirstTimeFlag lets a clash on the first chunk
                        // move the start instead of being reported.
                        AvailableTimeItemsTmp = FindIntersectAvailableTimesOfRuntime(runTimeTmp, ProducibleQuantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSchedule);
                        if (InteminglingFlag == false)
                        {
                            if (forFirstTimeFlag == true)
                            {
                                forFirstTimeFlag = false;
                            }
                            tmpQuantity -= ProducibleQuantity;
                            GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                            if (GlobalAvailableTimeItems.Count > 0)
                            {
                                // The next chunk begins where this one ended.
                                BaseTime = GlobalAvailableTimeItems.Last().EndTime;
                                foreach (var item1 in preReqNearestCanjobUsageItemDic)
                                {
                                    double usedQuantityOfItem = 0;
                                    // How much the lot's remaining quantity could make; the share
                                    // used is proportional. Example: 25 left at 4 per unit can
                                    // make 100, so a chunk of 40 uses 25 × 40 / 100 = 10.
                                    double ProducibleQuantityByItem = HowManyCanProduced(activeJobOperation, item1.Key, item1.Value.RemainingQuantity);
                                    if (Utils.CompareValue(ProducibleQuantityByItem, 0, Utils.cnsCompareEpsilonValue) == 1)
                                    {
                                        usedQuantityOfItem = item1.Value.RemainingQuantity * ProducibleQuantity / ProducibleQuantityByItem;
                                    }
                                    item1.Value.UsedQuantity += usedQuantityOfItem;
                                    if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        // A used-up lot is taken out of the working lists and
                                        // marked used, so no later chunk in this pass picks it.
                                        if (preReqCandidaJobUsageDic.Keys.Contains(item1.Key))
                                        {
                                            preReqCandidaJobUsageDic[item1.Key].Remove(item1.Value);
                                        }
                                        item1.Value.Used = true;
                                        UsedCandidateJobList.Add(item1.Value);
                                    }
                                    CandidateUsageClass tmpCjItem = item1.Value;
                                    for (int i = 0; i < AvailableTimeItemsTmp.Count; i++)
                                    {
                                        var tmpAvtItem = AvailableTimeItemsTmp.ElementAt(i);
                                        // The usage is recorded on the chunk's first window only;
                                        // the other windows point to it through mainAvtItem.
                                        if (i == 0)
                                        {
                                            switch (tmpCjItem.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateJob, tmpCjItem.CandidateJobOperation, tmpCjItem.MachineCode, tmpCjItem.UsingProcessorCount, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.UsedProduct, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates, tmpCjItem.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateDocument, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                            }
                                            tmpAvtItem.mainAvtItem = tmpAvtItem;
                                        }
                                        else
                                        {
                                            tmpAvtItem.mainAvtItem = AvailableTimeItemsTmp.ElementAt(0);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Overlap on a later chunk drops everything placed in this pass, and
                            // placement starts over from the full quantity, beginning with setup.
                            tmpQuantity = this.ProductionOperationQuantity;
                            this.ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                        }
                    }
                    //Önceki operasyon , yeni hazırlık süresi ve çizelgelenen iş arasındaki sürenin arasına iş sığabiliyorsa işi çizelgele .
                    //Eğer Operasyondan Sonraki operasyonun yeni hazırlık süresi KalanHazırlıkSüresinden daha küçük ise bu makineye
                    //buradaki operasyon ile sonraki operasyon art arda konulamaz demektir. Burada Bitiş ile makinenin Sonraki operasyonunun başlama zamanı arasında 
                    //değişiklik yapılmasına ragmen işin kalanına değil makinenin O ana kadarki çizelgelediği operasyonuna bakılması lazım. Yapılan 
                    //ilk testte fonksiyon sonucunda istediğimiz iş makinede o başlangıç tarihi ile bitiş tarihi olarak listenin son iş olarak eklenmiş 
                    //oluyor. Oysa ki arasına koyamıyorsak ve öndekilerle makineyi geçersek en son operasyondan daha başa yeni gelen işi çizelgelemek gerekiyor
                                        
                    totalDelayTimeFollowingSetup = 0;
                    totalDelayTimeFollowing = 0;
                    // Checked only for a pass that finished without a retry.
                    if (!retryFlag && GlobalAvailableTimeItems.Count > 0)
                    {
                        IOperation nextOpr = activeJobOperationMachine.OperationAfterTime(GlobalAvailableTimeItems.Last().EndTime);
                        if (nextOpr != null)
                        {
                            // The following operation's stored setup, in milliseconds.
                            totalDelayTimeFollowing = Utils.ConvertTimeToMilliSecond(nextOpr.SetupTimeAsSecond, TTimeUnit.tuSecond);
                            //Bir önceki operasyon bitiminden sonra hesaba katılması gereken hazırlık süresi nedir
                            //Kendinden sonraki operasyondan hemen sonra çalışmaya başlaması gereken işlemin hazırlık süresini 
                            //Çizelgeye konan işin Arasında En az olması gereken süreyi 
                            //burada hesaplanan hazırlık süresi bitirir
                            totalDelayTimeFollowingSetup = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, GlobalAvailableTimeItems.Last().EndTime);
                            // If following this placement would make the next operation's setup
                            // longer, the pass is dropped and retried. The retry begins where this
                            // placement ended, because BaseTime is not reset.
                            if (totalDelayTimeFollowingSetup > totalDelayTimeFollowing)
                            {
                                retryFlag = true;
                                ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                            }
                        }
                        // Recorded even when there is no following operation.
                        nextOperationOnMachine = nextOpr;
                    }
                } while (retryFlag);
                // Values from the final accepted pass.
                this.setupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowingSetup;
                this.oldSetupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowing;
                //removeUsed
                foreach (CandidateUsageClass item in UsedCandidateJobList)
                {
                    // The lot flags served only this search. They are reset so the lots show no
                    // use from it.
                    item.Used = false;
                    item.UsedQuantity = 0;
                }
                foreach (var itemMain in preReqNearestCanjobUsageItemDic)
                {
                    var item = itemMain.Value;
                    // Lots still being drawn down with a partial amount are reset as well.
                    if (!item.Used && Utils.CompareValue(item.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        item.Used = false;
                        item.UsedQuantity = 0;
                    }
                }
                return GlobalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                // The message says whether candidate lots were being assigned.
                if (candidateUsage)
                {
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
                }
                throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
            }
        }

        /// <summary>
        /// Copies each lot list into a new list with the same keys and the same lot objects.
        /// Removing lots from the copy leaves the source list intact, while flags set on lots are
        /// shared with it.
        /// </summary>
        private void ClonePreReqCadideJobUsageDic(Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            foreach (var kvpItem in sourcePreReqCandidaJobUsageDic)
            {
                preReqCandidaJobUsageDic.Add(kvpItem.Key, kvpItem.Value.ToList());
            }
        }

        /// <summary>
        /// Undoes a rejected pass. It clears the pass's windows, resets used lots and partly used
        /// nearest lots, sets forFirstTimeFlag so setup is placed again, and rebuilds the working
        /// lot lists from the source. The nearest-lot dictionary keeps its entries.
        /// </summary>
        private void ResetCandidateJobUsageAndClearAvailableTimeItems(List<AvailableTimeClass> GlobalAvailableTimeItems, List<CandidateUsageClass> UsedCandidateJobList, Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic, ref bool forFirstTimeFlag, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                GlobalAvailableTimeItems.Clear();
                foreach (CandidateUsageClass item in UsedCandidateJobList)
                {
                    item.Used = false;
                    item.UsedQuantity = 0;
                }
                UsedCandidateJobList.Clear();
                foreach (var itemMain in preReqNearestCanjobUsageItemDic)
                {
                    var item = itemMain.Value;
                    if (!item.Used && Utils.CompareValue(item.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        item.Used = false;
                        item.UsedQuantity = 0;
                    }
                }
                forFirstTimeFlag = true;
                preReqCandidaJobUsageDic.Clear();
                foreach (var kvpItem in sourcePreReqCandidaJobUsageDic)
                {
                    preReqCandidaJobUsageDic.Add(kvpItem.Key, kvpItem.Value.ToList());
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşe ait gecici önihtiyaç kullanımları ve makine yerleştirimlerinin kaldırılması işleminde hata", "ResetCandidateJobUsageAndClearAvailableTimeItems", ex);
            }
        }

        /// <summary>
        /// Computes an earlier start for setup that can run detached before BaseTime. The floor is
        /// the availability end of the last entry of the operation before BaseTime on this machine,
        /// or minStartTime when there is none. The setup span is measured back from BaseTime, and
        /// the recursive helper widens it across calendar gaps.
        /// </summary>
        private DateTime FindNewStarTimeByDetachedSetup(DateTime BaseTime, double SetupTimeForDetachAsMilliSecond, IMachine activeJobOperationMachine, DateTime minStartTime)
        {
            try
            {
                IAvailableTimeList atlForNext = activeJobOperationMachine.AvailableTimes;
                // Both names refer to the same calendar list; the helper steps forward with one
                // and backward with the other.
                IAvailableTimeList atlForPrev = activeJobOperationMachine.AvailableTimes;
                if (atlForNext != null && atlForPrev != null)
                {
                    IOperation prevOperation = activeJobOperationMachine.OperationBeforeTime(BaseTime);
                    DateTime atlMinStartTime;
                    if (prevOperation != null)
                    {
                        var lastJsi = Utils.GetLastScheduleInfoOnMachine(prevOperation.ScheduleInfoList, activeJobOperationMachine.Code, false);
                        if (lastJsi != null)
                        {
                            atlMinStartTime = lastJsi.EndDateForAvailability;
                        }
                        else
                        {
                            atlMinStartTime = minStartTime;
                        }
                    }
                    else
                    {
                        atlMinStartTime = minStartTime;
                    }
                    // Whole milliseconds only, so 1,800,000.7 ms becomes 1,800,000.
                    DateTime first = BaseTime.AddMilliseconds(-1 * Math.Truncate(SetupTimeForDetachAsMilliSecond));
                    DateTime last = BaseTime;
                    return InternalFindNewStarTimeByDetachedSetup(atlMinStartTime, first, last, atlForNext, atlForPrev);
                }
                else
                {
                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygunluk zamanları listesinin oluşturulmasında hata", "FindNewStarTimeByDetachedSetup");
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşe bağlı olmayan hazırlık süresin için yeni başlangıç zamanı bulma işlemi sırasında hata", "FindNewStarTimeByDetachedSetup", ex);
            }
        }

        /// <summary>
        /// Returns the floor when the span already starts before it. Otherwise it adds up the
        /// calendar gaps between first and last, shifts the span start back by that amount and
        /// repeats on the added stretch. The result is never earlier than the floor.
        /// </summary>
        private DateTime InternalFindNewStarTimeByDetachedSetup(DateTime MinStartTime, DateTime first, DateTime last, IAvailableTimeList atlForNext, IAvailableTimeList atlForPrev)
        {
            if (DateTime.Compare(MinStartTime, first) == 1)//MinStartTime > first
            {
                return MinStartTime;
            }
            DateTime movedFirst = first;
            IAvailableTime avtItem = atlForNext.GetNextAvailableTimeAfterTime(movedFirst);
            double totalSetupTime = 0;
            // first lies in a gap before the next slot: that gap counts, and movedFirst moves to
            // the end of the slot before it.
            if (avtItem.StartTime > movedFirst)
            {
                TimeSpan ts = avtItem.StartTime - movedFirst;
                totalSetupTime += (int)ts.TotalMilliseconds;
                movedFirst = atlForPrev.GetPrevAvailableTimeBeforeTime(avtItem.StartTime).EndTime;
            }
            // A slot covering up to last with no gap returns its start.
            if (avtItem.EndTime >= last && totalSetupTime == 0)
            {
                return avtItem.StartTime;
            }
            // Adds each gap between consecutive slots until a slot reaches last.
            // GetNextAvailableTime continues from the list's current position.
            while (avtItem.EndTime < last)
            {
                DateTime tmpLastEndTime = avtItem.EndTime;
                avtItem = atlForNext.GetNextAvailableTime();
                TimeSpan ts = avtItem.StartTime - tmpLastEndTime;
                totalSetupTime += (int)ts.TotalMilliseconds;
            }

            DateTime dtStart = movedFirst.AddMilliseconds(-1 * totalSetupTime);
            // A widened start still after the floor means the added stretch is searched again.
            if (dtStart > MinStartTime)
            {
                return InternalFindNewStarTimeByDetachedSetup(MinStartTime, dtStart, movedFirst, atlForNext, atlForPrev);
            }
            return MinStartTime;
        }

        /// <summary>
        /// Multiple-processor machines use the single-processor search unchanged.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForMultipleProcessorMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            return FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, sourcePreReqCandidaJobUsageDic);
        }

        /// <summary>
        /// Oven variant of the single-processor search. Run chunks are priced at one unit's run
        /// time. After each chunk, BaseTime moves to the start of the next common window. The
        /// entries the oven window search writes during the passes are removed before returning.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForOvenMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                double totalDelayTimeFollowingSetup;
                double totalDelayTimeFollowing;
                IOperation activeJobOperation = this.Operation;
                IMachine activeJobOperationMachine = this.MachineItem.Machine;
                // Entry count before the search; entries past it were added by the oven window
                // search.
                int jsiCountBeforeSearch = activeJobOperation.ScheduleInfoList.JobScheduleInfoCount;
                DateTime BaseTime = this.MinStartTime;
                List<AvailableTimeClass> GlobalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool InteminglingFlag = false;
                bool forFirstTimeFlag = true;
                bool retryFlag;
                do
                {
                    retryFlag = false;
                    forFirstTimeFlag = true;
                    double tmpQuantity = this.ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCadideJobUsageDic(preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);


                    while (Utils.CompareValue(tmpQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        List<AvailableTimeClass> AvailableTimeItemsTmp;
                        if (forFirstTimeFlag == true)
                        {
                            AvailableTimeClass avtAvailableTimeStart = this.IntersectAvailableTimeOfMachineAndProdResources(BaseTime, TScheduleInfoType.sitSetupTime);
                            if (avtAvailableTimeStart != null)
                            {
                                BaseTime = avtAvailableTimeStart.StartTime;
                                // Setup is placed as in the single-processor search: attached
                                // setup, plus detached setup that may move the start earlier.
                                double totalSetupTimeAsMilliSecond = this.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, BaseTime);
                                double SetupTimeForDetachAsMilliSecond = this.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, BaseTime);
                                if (SetupTimeForDetachAsMilliSecond > 0)
                                {
                                    BaseTime = FindNewStarTimeByDetachedSetup(BaseTime, SetupTimeForDetachAsMilliSecond, activeJobOperationMachine, this.ScheduleData.StartDate);
                                    totalSetupTimeAsMilliSecond += SetupTimeForDetachAsMilliSecond;
                                }


                                if (totalSetupTimeAsMilliSecond > 0)
                                {
                                    InteminglingFlag = false;
                                    AvailableTimeItemsTmp = this.FindIntersectAvailableTimesOfRuntime(totalSetupTimeAsMilliSecond, 0, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSetupTime);
                                    if (InteminglingFlag == false)
                                    {
                                        GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                                        if (GlobalAvailableTimeItems.Count > 0)
                                        {
                                            BaseTime = GlobalAvailableTimeItems.Last().EndTime;
                                        }
                                        forFirstTimeFlag = false;
                                    }
                                    else
                                    {
                                        // Overlap while placing setup abandons the pass for a
                                        // retry.
                                        retryFlag = true;
                                        GlobalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = totalSetupTimeAsMilliSecond;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                            }
                        }
                        //remove used candidates;
                        for (int i1 = 0; i1 < preReqNearestCanjobUsageItemDic.Count; i1++)
                        {
                            var item1 = preReqNearestCanjobUsageItemDic.ElementAt(i1);
                            if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(item1.Key);
                                i1--;
                            }
                        }
                        double ProducibleQuantity = 0;

                        if (candidateUsage)
                        {
                            // Lot lookup and capping work as in the single-processor search.
                            ProducibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref BaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            ProducibleQuantity = this.ProductionOperationQuantity;
                        }
                        ProducibleQuantity = ProducibleQuantity > tmpQuantity ? tmpQuantity : ProducibleQuantity;
                        // A chunk lasts one unit's run time, whatever ProducibleQuantity is.
                        double runTimeTmp = this.CalculateRunTimeAsMilliSecond(1);
                        if (Utils.CompareValue(runTimeTmp, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(ProducibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                runTimeTmp = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmpQuantity + " adet miktar olduğu halde " + ProducibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                            }
                        }

                        InteminglingFlag = false;
                        // The oven window search also writes batch entries on the operation while
                        // it places this chunk.
                        AvailableTimeItemsTmp = FindIntersectAvailableTimesOfRuntime(runTimeTmp, ProducibleQuantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSchedule);
                        if (InteminglingFlag == false)
                        {
                            if (forFirstTimeFlag == true)
                            {
                                forFirstTimeFlag = false;
                            }
                            tmpQuantity -= ProducibleQuantity;
                            GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);

                            // BaseTime moves to the start of the common window found from its
                            // current value; a null result throws.
                            AvailableTimeClass avtAvailableTimeStart = IntersectAvailableTimeOfMachineAndProdResources(BaseTime, TScheduleInfoType.sitSchedule);
                            if (avtAvailableTimeStart != null)
                            {
                                BaseTime = avtAvailableTimeStart.StartTime;

                                foreach (var item1 in preReqNearestCanjobUsageItemDic)
                                {
                                    double usedQuantityOfItem = 0;
                                    double ProducibleQuantityByItem = HowManyCanProduced(activeJobOperation, item1.Key, item1.Value.RemainingQuantity);
                                    if (Utils.CompareValue(ProducibleQuantityByItem, 0, Utils.cnsCompareEpsilonValue) == 1)
                                    {
                                        // Proportional lot charge, as in the single-processor
                                        // search.
                                        usedQuantityOfItem = item1.Value.RemainingQuantity * ProducibleQuantity / ProducibleQuantityByItem;
                                    }
                                    item1.Value.UsedQuantity += usedQuantityOfItem;
                                    if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(item1.Key))
                                        {
                                            preReqCandidaJobUsageDic[item1.Key].Remove(item1.Value);
                                        }
                                        item1.Value.Used = true;
                                        UsedCandidateJobList.Add(item1.Value);
                                    }
                                    CandidateUsageClass tmpCjItem = item1.Value;
                                    for (int i = 0; i < AvailableTimeItemsTmp.Count; i++)
                                    {
                                        var tmpAvtItem = AvailableTimeItemsTmp.ElementAt(i);
                                        if (i == 0)
                                        {
                                            switch (tmpCjItem.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateJob, tmpCjItem.CandidateJobOperation, tmpCjItem.MachineCode, tmpCjItem.UsingProcessorCount, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.UsedProduct, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates, tmpCjItem.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateDocument, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                            }
                                            tmpAvtItem.mainAvtItem = tmpAvtItem;
                                        }
                                        else
                                        {
                                            tmpAvtItem.mainAvtItem = AvailableTimeItemsTmp.ElementAt(0);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForOvenMachine");
                            }
                        }
                        else
                        {
                            tmpQuantity = this.ProductionOperationQuantity;
                            // Overlap on a later chunk drops the pass and restarts from the full
                            // quantity.
                            this.ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                        }
                    }
                    //Önceki operasyon , yeni hazırlık süresi ve çizelgelenen iş arasındaki sürenin arasına iş sığabiliyorsa işi çizelgele .
                    //Eğer Operasyondan Sonraki operasyonun yeni hazırlık süresi KalanHazırlıkSüresinden daha küçük ise bu makineye
                    //buradaki operasyon ile sonraki operasyon art arda konulamaz demektir. Burada Bitiş ile makinenin Sonraki operasyonunun başlama zamanı arasında 
                    //değişiklik yapılmasına ragmen işin kalanına değil makinenin O ana kadarki çizelgelediği operasyonuna bakılması lazım. Yapılan 
                    //ilk testte fonksiyon sonucunda istediğimiz iş makinede o başlangıç tarihi ile bitiş tarihi olarak listenin son iş olarak eklenmiş 
                    //oluyor. Oysa ki arasına koyamıyorsak ve öndekilerle makineyi geçersek en son operasyondan daha başa yeni gelen işi çizelgelemek gerekiyor
                    
                    totalDelayTimeFollowingSetup = 0;
                    totalDelayTimeFollowing = 0;
                    if (!retryFlag && GlobalAvailableTimeItems.Count > 0)
                    {
                        IOperation nextOpr = activeJobOperationMachine.OperationAfterTime(GlobalAvailableTimeItems.Last().EndTime);
                        if (nextOpr != null)
                        {
                            totalDelayTimeFollowing = Utils.ConvertTimeToMilliSecond(nextOpr.SetupTimeAsSecond, TTimeUnit.tuSecond);
                            //Bir önceki operasyon bitiminden sonra hesaba katılması gereken hazırlık süresi nedir
                            //Kendinden sonraki operasyondan hemen sonra çalışmaya başlaması gereken işlemin hazırlık süresini 
                            //Çizelgeye konan işin Arasında En az olması gereken süreyi 
                            //burada hesaplanan hazırlık süresi bitirir
                            totalDelayTimeFollowingSetup = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, GlobalAvailableTimeItems.Last().EndTime);
                            // A longer setup for the following operation rejects the pass, as in
                            // the single-processor search.
                            if (totalDelayTimeFollowingSetup > totalDelayTimeFollowing)
                            {
                                retryFlag = true;
                                ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                            }
                        }
                        nextOperationOnMachine = nextOpr;
                    }
                } while (retryFlag);
                this.setupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowingSetup;
                this.oldSetupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowing;
                //removeUsed
                foreach (CandidateUsageClass item in UsedCandidateJobList)
                {
                    // Lot flags from this search are reset before returning.
                    item.Used = false;
                    item.UsedQuantity = 0;
                }
                foreach(var itemMain in preReqNearestCanjobUsageItemDic)
                {
                    var item = itemMain.Value;
                    if (!item.Used && Utils.CompareValue(item.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        item.Used = false;
                        item.UsedQuantity = 0;
                    }
                }
                // The oven search writes schedule entries onto the operation while laying out
                // batches; they are removed here. Only entries of this machine added after the
                // search began are removed, from the end of the list back. Entries the operation
                // already had, on this or another machine, stay.
                var machineCode = activeJobOperationMachine.Code;
                var lastScheduleInfoList = Operation.ScheduleInfoList;
                while (lastScheduleInfoList.JobScheduleInfoCount > jsiCountBeforeSearch && lastScheduleInfoList.GetScheduleInfo(lastScheduleInfoList.JobScheduleInfoCount - 1).MachineCode == machineCode)
                {
                    Operation.ScheduleInfoList.RemoveScheduleInfoAt(lastScheduleInfoList.JobScheduleInfoCount - 1);
                }

                return GlobalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                {
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForOvenMachine", ex);
                }
                throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForOvenMachine", ex);
            }
        }

        /// <summary>
        /// Continuous-machine variant of the single-processor search. The first chunk is priced at
        /// the full run time for its quantity, later chunks at the second-part run time only.
        /// Availability spans are adjusted on the result before returning.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                double totalDelayTimeFollowingSetup;
                double totalDelayTimeFollowing;
                IJob activeJob = this.Job.JobItem;
                IOperation activeJobOperation = this.Operation;
                IMachine activeJobOperationMachine = this.MachineItem.Machine;
                IProduct activeProduct = this.Job.Product;
                DateTime BaseTime = this.MinStartTime;
                List<AvailableTimeClass> GlobalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic = new Dictionary<PreRequirementInfo, CandidateUsageClass>();
                bool InteminglingFlag = false;
                bool forFirstTimeFlag = true;
                bool forFirstPartOfContinuousFlag = true;
                bool retryFlag;
                do
                {
                    retryFlag = false;
                    forFirstTimeFlag = true;
                    forFirstPartOfContinuousFlag = true;
                    double tmpQuantity = this.ProductionOperationQuantity;
                    Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                    ClonePreReqCadideJobUsageDic(preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);


                    while (Utils.CompareValue(tmpQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                    {
                        List<AvailableTimeClass> AvailableTimeItemsTmp;
                        if (forFirstTimeFlag == true)
                        {
                            AvailableTimeClass avtAvailableTime = this.IntersectAvailableTimeOfMachineAndProdResources(BaseTime, TScheduleInfoType.sitSetupTime);
                            if (avtAvailableTime != null)
                            {
                                // Setup placement follows the single-processor search.
                                BaseTime = avtAvailableTime.StartTime;
                                double totalSetupTimeAsMilliSecond = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, BaseTime);
                                double SetupTimeForDetachAsMilliSecond = CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, BaseTime);
                                if (SetupTimeForDetachAsMilliSecond > 0)
                                {
                                    BaseTime = FindNewStarTimeByDetachedSetup(BaseTime, SetupTimeForDetachAsMilliSecond, activeJobOperationMachine, this.ScheduleData.StartDate);
                                    totalSetupTimeAsMilliSecond += SetupTimeForDetachAsMilliSecond;
                                }
                                
                                if (totalSetupTimeAsMilliSecond > 0)
                                {
                                    InteminglingFlag = false;
                                    AvailableTimeItemsTmp = this.FindIntersectAvailableTimesOfRuntime(totalSetupTimeAsMilliSecond, 0, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSetupTime);
                                    if (InteminglingFlag == false)
                                    {
                                        GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                                        if (GlobalAvailableTimeItems.Count > 0)
                                        {
                                            BaseTime = GlobalAvailableTimeItems.Last().EndTime;
                                        }
                                        forFirstTimeFlag = false;
                                    }
                                    else
                                    {
                                        // Overlap while placing setup abandons the pass for a
                                        // retry.
                                        retryFlag = true;
                                        GlobalAvailableTimeItems.Clear();
                                        forFirstTimeFlag = true;
                                        break;
                                    }
                                }
                                this.SetupTimeAsMilliSecond = totalSetupTimeAsMilliSecond;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                            }
                        }
                        //remove used candidates;
                        for (int i1 = 0; i1 < preReqNearestCanjobUsageItemDic.Count; i1++)
                        {
                            var item1 = preReqNearestCanjobUsageItemDic.ElementAt(i1);
                            if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                            {
                                preReqNearestCanjobUsageItemDic.Remove(item1.Key);
                                i1--;
                            }
                        }
                        double ProducibleQuantity = 0;

                        if (candidateUsage)
                        {
                            // Lot lookup and capping work as in the single-processor search.
                            ProducibleQuantity = GetProducibleQuantityOfLotValues(activeJobOperation, preReqCandidaJobUsageDic, ref BaseTime, preReqNearestCanjobUsageItemDic);
                        }
                        else
                        {
                            ProducibleQuantity = this.ProductionOperationQuantity;
                        }
                        ProducibleQuantity = ProducibleQuantity > tmpQuantity ? tmpQuantity : ProducibleQuantity;
                        double runTimeTmp = 0;
                        if (forFirstPartOfContinuousFlag)
                        {
                            // First chunk: full run time for the quantity.
                            runTimeTmp = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, ProducibleQuantity);
                        }
                        else
                        {
                            // Later chunks: second-part run time only.
                            runTimeTmp = Utils.GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, ProducibleQuantity);
                        }
                        if (Utils.CompareValue(runTimeTmp, 0, Utils.cnsCompareMillisecondsEpsilonValue) == 0)
                        {
                            if (Utils.CompareValue(ProducibleQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                runTimeTmp = Utils.cnsCompareMillisecondsEpsilonValue + 1;
                            }
                            else
                            {
                                throw new BaseAlgorithmException("İş için planlanması gereken " + tmpQuantity + " adet miktar olduğu halde " + ProducibleQuantity + " adetlik iş parçacığının işlem süresi 0 olarak hesaplanmıştır", "FindCandidateJobUsageAndAvailableTimesForContinuousOvenMachine");
                            }
                        }
                        InteminglingFlag = false;
                        // The flag also tells the window search whether to price the second part
                        // for one unit fewer.
                        AvailableTimeItemsTmp = FindIntersectAvailableTimesOfRuntime(runTimeTmp, ProducibleQuantity, ref BaseTime, forFirstTimeFlag, ref InteminglingFlag, TScheduleInfoType.sitSchedule, forFirstPartOfContinuousFlag);
                        // Cleared once a chunk is kept. An overlapping attempt is discarded below, so
                        // the placement starts again with the first part.
                        forFirstPartOfContinuousFlag = InteminglingFlag;
                        if (InteminglingFlag == false)
                        {
                            if (forFirstTimeFlag == true)
                            {
                                forFirstTimeFlag = false;
                            }
                            tmpQuantity -= ProducibleQuantity;
                            GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                            if (GlobalAvailableTimeItems.Count > 0)
                            {
                                BaseTime = GlobalAvailableTimeItems.Last().EndTime;
                                foreach (var item1 in preReqNearestCanjobUsageItemDic)
                                {
                                    double usedQuantityOfItem = 0;
                                    double ProducibleQuantityByItem = HowManyCanProduced(activeJobOperation, item1.Key, item1.Value.RemainingQuantity);
                                    if (Utils.CompareValue(ProducibleQuantityByItem, 0, Utils.cnsCompareEpsilonValue) == 1)
                                    {
                                        // Proportional lot charge, as in the single-processor
                                        // search.
                                        usedQuantityOfItem = item1.Value.RemainingQuantity * ProducibleQuantity / ProducibleQuantityByItem;
                                    }
                                    item1.Value.UsedQuantity += usedQuantityOfItem;
                                    if (Utils.CompareValue(item1.Value.RemainingQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                    {
                                        if (preReqCandidaJobUsageDic.Keys.Contains(item1.Key))
                                        {
                                            preReqCandidaJobUsageDic[item1.Key].Remove(item1.Value);
                                        }
                                        item1.Value.Used = true;
                                        UsedCandidateJobList.Add(item1.Value);
                                    }
                                    CandidateUsageClass tmpCjItem = item1.Value;
                                    for (int i = 0; i < AvailableTimeItemsTmp.Count; i++)
                                    {
                                        var tmpAvtItem = AvailableTimeItemsTmp.ElementAt(i);
                                        if (i == 0)
                                        {
                                            switch (tmpCjItem.CandidateType)
                                            {
                                                case TCandidateType.ctJob:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateJob, tmpCjItem.CandidateJobOperation, tmpCjItem.MachineCode, tmpCjItem.UsingProcessorCount, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                                case TCandidateType.ctInventoryOnHand:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.UsedProduct, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates, tmpCjItem.ReservedInventoryUsage);
                                                    break;
                                                case TCandidateType.ctDocument:
                                                    BaseUtility.AddCandidateJobUsageToList(tmpCjItem.CandidateDocument, tmpCjItem.StartDate, tmpCjItem.EndDate, usedQuantityOfItem, tmpAvtItem.usedCandidates);
                                                    break;
                                            }
                                            tmpAvtItem.mainAvtItem = tmpAvtItem;
                                        }
                                        else
                                        {
                                            tmpAvtItem.mainAvtItem = AvailableTimeItemsTmp.ElementAt(0);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Overlap restarts from the full quantity; the flag handling above
                            // makes the next chunk a first part again.
                            tmpQuantity = this.ProductionOperationQuantity;
                            this.ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                        }
                    }
                    //Önceki operasyon , yeni hazırlık süresi ve çizelgelenen iş arasındaki sürenin arasına iş sığabiliyorsa işi çizelgele .
                    //Eğer Operasyondan Sonraki operasyonun yeni hazırlık süresi KalanHazırlıkSüresinden daha küçük ise bu makineye
                    //buradaki operasyon ile sonraki operasyon art arda konulamaz demektir. Burada Bitiş ile makinenin Sonraki operasyonunun başlama zamanı arasında 
                    //değişiklik yapılmasına ragmen işin kalanına değil makinenin O ana kadarki çizelgelediği operasyonuna bakılması lazım. Yapılan 
                    //ilk testte fonksiyon sonucunda istediğimiz iş makinede o başlangıç tarihi ile bitiş tarihi olarak listenin son iş olarak eklenmiş 
                    //oluyor. Oysa ki arasına koyamıyorsak ve öndekilerle makineyi geçersek en son operasyondan daha başa yeni gelen işi çizelgelemek gerekiyor
                    
                    totalDelayTimeFollowingSetup = 0;
                    totalDelayTimeFollowing = 0;
                    if (!retryFlag && GlobalAvailableTimeItems.Count > 0)
                    {
                        IOperation nextOpr = activeJobOperationMachine.OperationAfterTime(GlobalAvailableTimeItems.Last().EndTime);
                        if (nextOpr != null)
                        {
                            totalDelayTimeFollowing = Utils.ConvertTimeToMilliSecond(nextOpr.SetupTimeAsSecond, TTimeUnit.tuSecond);
                            //Bir önceki operasyon bitiminden sonra hesaba katılması gereken hazırlık süresi nedir
                            //Kendinden sonraki operasyondan hemen sonra çalışmaya başlaması gereken işlemin hazırlık süresini 
                            //Çizelgeye konan işin Arasında En az olması gereken süreyi 
                            //burada hesaplanan hazırlık süresi bitirir
                            totalDelayTimeFollowingSetup = CalculateSetupTimeAsMilliSeconds(true, TSetupTimeType.sttAttached, GlobalAvailableTimeItems.Last().EndTime);
                            // A longer setup for the following operation rejects the pass.
                            if (totalDelayTimeFollowingSetup > totalDelayTimeFollowing)
                            {
                                retryFlag = true;
                                ResetCandidateJobUsageAndClearAvailableTimeItems(GlobalAvailableTimeItems, UsedCandidateJobList, preReqNearestCanjobUsageItemDic, ref forFirstTimeFlag, preReqCandidaJobUsageDic, sourcePreReqCandidaJobUsageDic);
                            }
                        }
                        nextOperationOnMachine = nextOpr;
                    }
                } while (retryFlag);
                this.setupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowingSetup;
                this.oldSetupTimeForNextOperationAsMilliSecond = totalDelayTimeFollowing;
                //removeUsed
                foreach (CandidateUsageClass item in UsedCandidateJobList)
                {
                    item.Used = false;
                    item.UsedQuantity = 0;
                }
                foreach (var itemMain in preReqNearestCanjobUsageItemDic)
                {
                    var item = itemMain.Value;
                    if (!item.Used && Utils.CompareValue(item.UsedQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        item.Used = false;
                        item.UsedQuantity = 0;
                    }
                }
                // Marks which windows keep the machine blocked for others.
                PrepareUnuseForAvailabilityAndEndDateForAvilablability(GlobalAvailableTimeItems);
                return GlobalAvailableTimeItems;
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                {
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
                }
                throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForSingleMachine", ex);
            }
        }

        /// <summary>
        /// Limits how long the placement blocks the machine: setup plus run time minus the
        /// machine's own RunTime. Windows past that point stop counting for availability, and the
        /// window that crosses it has its availability end cut there. Example: 10 min setup, 60 min
        /// run and a 50 min machine RunTime give 20 min. With windows of 15, 15 and 30 min, the
        /// second ends availability 5 min after its start and the third is excluded.
        /// </summary>
        private void PrepareUnuseForAvailabilityAndEndDateForAvilablability(List<AvailableTimeClass> pGlobalAvailableTimeItems)
        {
            double quantityInMilliSecond = this.SetupTimeAsMilliSecond + this.RunTimeAsMilliSecond - Utils.ConvertTimeToMilliSecond(this.MachineItem.Machine.RunTime, this.MachineItem.Machine.RunTimeUnit);
            double totalTime = 0;
            bool clearFlag = false;
            foreach (var availableTimeItem in pGlobalAvailableTimeItems)
            {
                if (clearFlag)
                {
                    availableTimeItem.UseForAvailability = false;
                }
                else if (Utils.CompareValue(totalTime + availableTimeItem.TotalMilliSeconds, quantityInMilliSecond, Utils.cnsCompareEpsilonValue) == 0)
                {
                    // Reaching the limit exactly at a window's end keeps that window whole and
                    // excludes the ones after it.
                    clearFlag = true;
                }
                else if (Utils.CompareValue(totalTime + availableTimeItem.TotalMilliSeconds, quantityInMilliSecond, Utils.cnsCompareEpsilonValue) == 1)
                {
                    availableTimeItem.EndDateForAvailability = availableTimeItem.StartTime.AddMilliseconds(quantityInMilliSecond - totalTime);
                    clearFlag = true;
                }
                totalTime += availableTimeItem.TotalMilliSeconds;
            }
        }

        /// <summary>
        /// Places the run as on a single-processor machine, then pads the windows for transport.
        /// Padding runs from the previous departure before the first start up to that start, and
        /// from the last end to the arrival that brings the work back. Padding windows are
        /// sitSchedule with zero processors and UseForAvailability false.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                List<AvailableTimeClass> tmpAvailableTimeItems = FindCandidateJobUsageAndAvailableTimesForSingleMachine(candidateUsage, sourcePreReqCandidaJobUsageDic);
                if (tmpAvailableTimeItems.Count > 0)
                {
                    var firstAvailableTime = tmpAvailableTimeItems.First();
                    var lastAvailableTime = tmpAvailableTimeItems.Last();
                    ISubcontractorLogistic prevLogistic = BaseUtility.PrevDepartureSubContractorLogisticBeforeTime(this.AvailableMachine.SampleMachine, firstAvailableTime.StartTime);
                    // Departure date of the previous departure before the first window start.
                    DateTime prevDeparture = BaseUtility.GetDateFromSubContractorLogisticBeforeTime(prevLogistic, firstAvailableTime.StartTime);
                    // First return arrival: the first reverse-logistics entry of the previous
                    // departure, after that departure. With no previous departure, null is passed.
                    DateTime firstArrival = BaseUtility.GetDateFromSubContractorLogisticAfterTime(prevLogistic != null ? prevLogistic.ReverseSubcontractorLogisticList.GetSubcontractorLogistic(0) : null, prevDeparture);
                    DateTime lastArrival = lastAvailableTime.EndTime;
                    // If the work ends after the first arrival, the return is the next arrival
                    // after the work's end; otherwise it is the first arrival.
                    if (DateTime.Compare(lastAvailableTime.EndTime, firstArrival) == 1)
                    {
                        lastArrival = BaseUtility.GetDateFromSubContractorLogisticAfterTime(BaseUtility.NextArrivalSubContractorLogisticAfterTime(this.AvailableMachine.SampleMachine, lastAvailableTime.EndTime), lastAvailableTime.EndTime);
                    }
                    else
                    {
                        lastArrival = firstArrival;
                    }
                    AvailableTimeClass avtItem;
                    // Padding before: calendar slots from the previous departure are inserted at
                    // the front in time order, with the last one cut at the first start.
                    if (DateTime.Compare(prevDeparture, firstAvailableTime.StartTime) == -1)
                    {
                        IAvailableTime atlItem = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(prevDeparture);
                        int insertIndex = 0;
                        while (atlItem.EndTime < firstAvailableTime.StartTime)
                        {
                            avtItem = new AvailableTimeClass(atlItem.StartTime, atlItem.EndTime, TScheduleInfoType.sitSchedule, 0);

                            avtItem.UseForAvailability = false;
                            tmpAvailableTimeItems.Insert(insertIndex, avtItem);
                            insertIndex++;
                            atlItem = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(atlItem.EndTime);
                        }
                        if (atlItem.StartTime < firstAvailableTime.StartTime)
                        {
                            avtItem = new AvailableTimeClass(atlItem.StartTime, firstAvailableTime.StartTime, TScheduleInfoType.sitSchedule, 0);
                            avtItem.UseForAvailability = false;
                            tmpAvailableTimeItems.Insert(insertIndex, avtItem);
                        }
                    }
                    // Padding after: slots from the work's end are appended up to the arrival,
                    // with the last one cut there.
                    if (DateTime.Compare(lastAvailableTime.EndTime, lastArrival) == -1)
                    {
                        IAvailableTime atlItem = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(lastAvailableTime.EndTime);
                        while (atlItem.EndTime < lastArrival)
                        {
                            avtItem = new AvailableTimeClass(atlItem.StartTime, atlItem.EndTime, TScheduleInfoType.sitSchedule, 0);
                            avtItem.UseForAvailability = false;
                            tmpAvailableTimeItems.Add(avtItem);
                            atlItem = AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTimeOnClean(atlItem.EndTime);
                        }
                        if (atlItem.StartTime < lastArrival)
                        {
                            avtItem = new AvailableTimeClass(atlItem.StartTime, lastArrival, TScheduleInfoType.sitSchedule, 0);
                            avtItem.UseForAvailability = false;
                            tmpAvailableTimeItems.Add(avtItem);
                        }
                    }
                    return tmpAvailableTimeItems;
                }
                else
                {
                    throw new BaseAlgorithmException("Operasyonun kapasiteli fason makinesine üretim süresi kadar yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor");
                }
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                {
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor", ex);
                }
                throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForNotInfinitySubcontractor", ex);
            }
        }

        /// <summary>
        /// Infinite-capacity subcontractor, with no setup. With machine RunTime 0, each chunk lasts
        /// from BaseTime to the arrival that belongs to the next departure; with no such arrival it
        /// has no run time. Otherwise chunks last their run time. A chunk with no run time consumes
        /// its quantity without any slot.
        /// </summary>
        private List<AvailableTimeClass> FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor(bool candidateUsage, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> sourcePreReqCandidaJobUsageDic)
        {
            try
            {
                IMachine activeJobOperationMachine = this.MachineItem.Machine;
                IJob activeJob = this.Job.JobItem;
                IOperation activeJobOperation = this.Operation;
                IProduct activeProduct = this.Job.Product;
                DateTime BaseTime = this.MinStartTime;

                List<AvailableTimeClass> GlobalAvailableTimeItems = new List<AvailableTimeClass>();
                List<CandidateUsageClass> UsedCandidateJobList = new List<CandidateUsageClass>();
                Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic = new Dictionary<PreRequirementInfo, List<CandidateUsageClass>>();
                // Uses the machine calendar directly; BaseTime moves to the start of the next
                // calendar slot.
                IAvailableTimeList atlWithMachineCalendar = activeJobOperationMachine.AvailableTimes;
                if (atlWithMachineCalendar != null)
                {
                    IAvailableTime nextAvailableTime = null;
                    try
                    {
                        nextAvailableTime = atlWithMachineCalendar.GetNextAvailableTimeAfterTime(BaseTime);
                    }
                    catch (Exception ex1)
                    {
                        throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex1);
                    }
                    if (nextAvailableTime != null)
                    {
                        BaseTime = nextAvailableTime.StartTime;
                        double tmpQuantity = this.ProductionOperationQuantity;
                        while (Utils.CompareValue(tmpQuantity, 0, Utils.cnsCompareEpsilonValue) != 0)
                        {
                            double ProducibleQuantity = 0;
                            if (candidateUsage)
                            {
                                // Rebuilds the lists of unused lots finished by BaseTime, possibly
                                // moving BaseTime later, and returns what the scarcest
                                // pre-requirement can make.
                                ProducibleQuantity = this.GetProducibleQuantityOfLotValuesAndPrepareDic(activeJobOperation, activeJobOperationMachine, sourcePreReqCandidaJobUsageDic, ref BaseTime, preReqNearestCanjobUsageItemListDic);
                            }
                            else
                            {
                                ProducibleQuantity = this.ProductionOperationQuantity;
                            }
                            ProducibleQuantity = tmpQuantity < ProducibleQuantity ? tmpQuantity : ProducibleQuantity;
                            // A machine RunTime of 0 means chunks last until the return arrival
                            // rather than for a run time.
                            if (this.MachineItem.Machine.InfinityCapacity && this.MachineItem.Machine.RunTime == 0)
                            {
                                ISubcontractorLogisticList nextSubcontractorLogisticList;
                                // The chunk ends at the first return arrival of the next departure
                                // after BaseTime.
                                ISubcontractorLogistic nextDeparture = BaseUtility.NextDepartureSubContractorLogisticAfterTime(this.MachineItem.Machine, BaseTime);
                                nextSubcontractorLogisticList = nextDeparture != null ? nextDeparture.ReverseSubcontractorLogisticList : null;
                                if (nextSubcontractorLogisticList != null && nextSubcontractorLogisticList.SubcontractorLogisticCount > 0)
                                {
                                    DateTime returnArrival = BaseUtility.GetDateFromSubContractorLogisticAfterTime(nextSubcontractorLogisticList.GetSubcontractorLogistic(0), BaseTime);
                                    List<AvailableTimeClass> AvailableTimeItemsTmp = this.IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithEndTime(ref BaseTime, returnArrival, ProducibleQuantity, TScheduleInfoType.sitSchedule);
                                    if (AvailableTimeItemsTmp != null)
                                    {
                                        // Charges the chunk to the lots and records the usages on
                                        // its windows.
                                        this.FindUsedCandidateJobUsages(activeJobOperation, preReqNearestCanjobUsageItemListDic, ProducibleQuantity, UsedCandidateJobList, AvailableTimeItemsTmp);
                                        tmpQuantity -= ProducibleQuantity;
                                        GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                                        try
                                        {
                                            // BaseTime moves to the start of the calendar slot the
                                            // lookup returns for it; no slot throws.
                                            nextAvailableTime = atlWithMachineCalendar.GetNextAvailableTimeAfterTime(BaseTime);
                                        }
                                        catch (Exception ex1)
                                        {
                                            throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex1);
                                        }
                                        if (nextAvailableTime != null)
                                        {
                                            BaseTime = nextAvailableTime.StartTime;
                                        }
                                        else
                                        {
                                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                        }
                                    }
                                    else
                                    {
                                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                    }
                                }
                                else
                                {
                                    tmpQuantity -= ProducibleQuantity;
                                }
                            }
                            else
                            {
                                // Run time for this chunk's quantity; a positive value places it
                                // as a run-time chunk.
                                double runTimeTmp = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob, activeJobOperation, activeJobOperationMachine, activeProduct, ProducibleQuantity);
                                if (Utils.CompareValue(runTimeTmp, 0, Utils.cnsCompareEpsilonValue) == 1)
                                {
                                    List<AvailableTimeClass> AvailableTimeItemsTmp = this.IntersectAvailableTimeOfMachineAndProdResourcesForSubContractorWithRunTime(runTimeTmp, ProducibleQuantity, ref BaseTime, TScheduleInfoType.sitSchedule);
                                    if (AvailableTimeItemsTmp != null)
                                    {
                                        this.FindUsedCandidateJobUsages(activeJobOperation, preReqNearestCanjobUsageItemListDic, ProducibleQuantity, UsedCandidateJobList, AvailableTimeItemsTmp);
                                        tmpQuantity -= ProducibleQuantity;
                                        GlobalAvailableTimeItems.AddRange(AvailableTimeItemsTmp);
                                        try
                                        {
                                            nextAvailableTime = atlWithMachineCalendar.GetNextAvailableTimeAfterTime(BaseTime);
                                        }
                                        catch (Exception ex1)
                                        {
                                            throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex1);
                                        }
                                        if (nextAvailableTime != null)
                                        {
                                            BaseTime = nextAvailableTime.StartTime;
                                        }
                                        else
                                        {
                                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                        }
                                    }
                                    else
                                    {
                                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                                    }
                                }
                                else
                                {
                                    tmpQuantity -= ProducibleQuantity;
                                }
                            }
                        }
                        // Lot flags from this search are reset before returning, as in the other
                        // searches.
                        foreach (CandidateUsageClass item in UsedCandidateJobList)
                        {
                            item.Used = false;
                            item.UsedQuantity = 0;
                        }
                        foreach (var item in preReqNearestCanjobUsageItemListDic)
                        {
                            foreach (var item2 in item.Value)
                            {
                                if (!item2.Used && item2.UsedQuantity > 0)
                                {
                                    item2.Used = false;
                                    item2.UsedQuantity = 0;
                                }
                            }
                        }
                        return GlobalAvailableTimeItems;
                    }
                    else
                    {
                        throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                    }
                }
                else
                {
                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor");
                }
            }
            catch (Exception ex)
            {
                if (candidateUsage)
                {
                    throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi ve hangi aday ön ihtiyaçları kullanacağının bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
                }
                throw new BaseAlgorithmException("Operasyonun makineye yerleştirilmesi işleminde hata", "FindCandidateJobUsageAndAvailableTimesForInfinitySubcontractor", ex);
            }
        }

        /// <summary>
        /// Charges a chunk of ProducibleQuantity to each pre-requirement's lots, walking the list
        /// from its last lot back. Lots that fit wholly are used up and added to
        /// UsedCandidateJobList. The lot that reaches the chunk is used exactly if it fits, or in
        /// proportion if it overshoots, and the walk stops. Example: 100 to cover with lots that
        /// make 60 each: the last lot is used up, and the one before is charged remaining × 40 /
        /// 60.
        /// </summary>
        private void FindUsedCandidateJobUsages(IOperation activeJobOperation, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic, double ProducibleQuantity, List<CandidateUsageClass> UsedCandidateJobList, List<AvailableTimeClass> AvailableTimeItemsTmp)
        {
            try
            {
                foreach (var item in preReqNearestCanjobUsageItemListDic)
                {
                    double preReqSumUsedQuantity = 0;
                    double tmpUsedQ = 0;
                    List<CandidateUsageClass> tmpPreReqNearestCantjobUsageItem = item.Value;
                    for (int i = tmpPreReqNearestCantjobUsageItem.Count - 1; i >= 0; i--)
                    {
                        tmpUsedQ = 0;
                        var cjuTmp = tmpPreReqNearestCantjobUsageItem[i];
                        double preReqQ = HowManyCanProduced(activeJobOperation, item.Key, cjuTmp.RemainingQuantity);
                        if (Utils.CompareValue(preReqSumUsedQuantity + preReqQ, ProducibleQuantity, Utils.cnsCompareEpsilonValue) == 0)
                        {
                            tmpUsedQ = cjuTmp.RemainingQuantity;
                            cjuTmp.UsedQuantity += cjuTmp.RemainingQuantity;
                            cjuTmp.Used = true;
                            UsedCandidateJobList.Add(cjuTmp);
                            AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, cjuTmp, tmpUsedQ);
                            break;
                        }
                        else if (Utils.CompareValue(preReqSumUsedQuantity + preReqQ, ProducibleQuantity, Utils.cnsCompareEpsilonValue) == 1)
                        {
                            // A lot that can make nothing stops the walk.
                            if (Utils.CompareValue(preReqQ, 0, Utils.cnsCompareEpsilonValue) != 1)
                            {
                                break;
                            }
                            tmpUsedQ = cjuTmp.RemainingQuantity * (ProducibleQuantity - preReqSumUsedQuantity) / preReqQ;
                            cjuTmp.UsedQuantity += tmpUsedQ;
                            AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, cjuTmp, tmpUsedQ);
                            break;
                        }
                        else
                        {
                            tmpUsedQ = cjuTmp.RemainingQuantity;
                            preReqSumUsedQuantity += preReqQ;
                            cjuTmp.UsedQuantity += cjuTmp.RemainingQuantity;
                            cjuTmp.Used = true;
                            UsedCandidateJobList.Add(cjuTmp);
                            AddCandidateJobUsageToListAndFindMainAvtItem(AvailableTimeItemsTmp, cjuTmp, tmpUsedQ);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgelenecek operasyon ile ilgili ön ihtiyaçları karşılamak için aday işlerin hangi iş parçacıklarının kullanılacağının belirlenmesi işleminde hata", "FindUsedCandidateJobUsages", ex);
            }
        }

        /// <summary>
        /// Records the usage on the first window; the others point to it through mainAvtItem.
        /// </summary>
        private void AddCandidateJobUsageToListAndFindMainAvtItem(List<AvailableTimeClass> AvailableTimeItemsTmp, CandidateUsageClass cjuTmp, double tmpUsedQ)
        {
            for (int i2 = 0; i2 < AvailableTimeItemsTmp.Count; i2++)
            {
                var tmpAvtItem = AvailableTimeItemsTmp.ElementAt(i2);
                if (i2 == 0)//ilk List
                {
                    switch (cjuTmp.CandidateType)
                    {
                        case TCandidateType.ctJob:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateJob, cjuTmp.CandidateJobOperation, cjuTmp.MachineCode, cjuTmp.UsingProcessorCount, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, tmpAvtItem.usedCandidates);
                            break;
                        case TCandidateType.ctInventoryOnHand:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.UsedProduct, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, tmpAvtItem.usedCandidates, cjuTmp.ReservedInventoryUsage);
                            break;
                        case TCandidateType.ctDocument:
                            BaseUtility.AddCandidateJobUsageToList(cjuTmp.CandidateDocument, cjuTmp.StartDate, cjuTmp.EndDate, tmpUsedQ, tmpAvtItem.usedCandidates);
                            break;
                    }
                    tmpAvtItem.mainAvtItem = tmpAvtItem;
                }
                else
                {
                    tmpAvtItem.mainAvtItem = AvailableTimeItemsTmp.ElementAt(0);
                }
            }
        }

        /// <summary>
        /// Rebuilds, per pre-requirement, the list of unused lots that end by BaseTime, walking
        /// each list in order. If a pre-requirement meets a lot ending later before it has any
        /// usable lot, BaseTime moves to the next calendar slot and every pre-requirement is
        /// scanned again. Returns the smallest producible amount over the pre-requirements, from
        /// their summed remaining quantities, or 0 when none has lots.
        /// </summary>
        private double GetProducibleQuantityOfLotValuesAndPrepareDic(IOperation activeJobOperation, IMachine activeJobOperationMachine, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, ref DateTime BaseTime, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqNearestCanjobUsageItemListDic)
        {
            try
            {
                preReqNearestCanjobUsageItemListDic.Clear();
                for (int j = 0; j < preReqCandidaJobUsageDic.Count; j++)
                {
                    PreRequirementInfo key = preReqCandidaJobUsageDic.ElementAt(j).Key;
                    List<CandidateUsageClass> value = preReqCandidaJobUsageDic.ElementAt(j).Value;
                    for (int i = 0; i < value.Count; i++)
                    {
                        CandidateUsageClass cjuItem = value[i];
                        // Lots finished by BaseTime are usable; used ones are skipped.
                        if (cjuItem.EndDate <= BaseTime)
                        {
                            if (!cjuItem.Used)
                            {
                                if (preReqNearestCanjobUsageItemListDic.ContainsKey(key))
                                {
                                    preReqNearestCanjobUsageItemListDic[key].Add(cjuItem);
                                }
                                else
                                {
                                    List<CandidateUsageClass> cjuItemList = new List<CandidateUsageClass>();
                                    cjuItemList.Add(cjuItem);
                                    preReqNearestCanjobUsageItemListDic.Add(key, cjuItemList);
                                }
                            }
                        }
                        else if (!preReqNearestCanjobUsageItemListDic.ContainsKey(key))
                        {
                            //atl ile intersect alıp bir sonrasına kaydır
                            BaseTime = BaseTime.AddSeconds(1);
                            IAvailableTimeList atlWithMachineCalendar = activeJobOperationMachine.AvailableTimes;
                            if (atlWithMachineCalendar != null)
                            {
                                IAvailableTime nextAvailableTime = null;
                                try
                                {
                                    nextAvailableTime = atlWithMachineCalendar.GetNextAvailableTimeAfterTime(BaseTime);
                                }
                                catch (Exception ex1)
                                {
                                    throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesi için " + BaseTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "GetProducibleQuantityOfLotValuesAndPrepareDic", ex1);
                                }
                                if (nextAvailableTime != null)
                                {
                                    BaseTime = nextAvailableTime.StartTime;
                                }
                            }
                            else
                            {
                                throw new BaseAlgorithmException(activeJobOperationMachine.MachineInfo.Code + " makinesinin uygun zamanlar listesinin bulunması işleminde hata", "GetProducibleQuantityOfLotValuesAndPrepareDic");
                            }
                            preReqNearestCanjobUsageItemListDic.Clear();
                            // Restarts from the first pre-requirement, because j becomes 0 after
                            // the loop increment.
                            j = -1;
                            break;
                        }
                    }
                }

                double miValue = 0;
                if (preReqNearestCanjobUsageItemListDic.Count > 0)
                {
                    // Example: pre-requirements able to make 120 and 80 give 80.
                    miValue = preReqNearestCanjobUsageItemListDic.Min(x => HowManyCanProduced(activeJobOperation, x.Key, x.Value.Sum(y => y.RemainingQuantity)));
                }
                return miValue;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(BaseTime.ToString() + " tarihinde çizelgelenebilecek işlerin hangi ön ihtiyaçlardan karşılanacağının bulunması sırasında hata", "GetProducibleQuantityOfLotValuesAndPrepareDic", ex);
            }
        }

        /// <summary>
        /// For each pre-requirement, takes its current nearest lot, or finds one with
        /// GetNearestLotValue, which may move BaseTime to wait for it. Returns the smallest amount
        /// these lots can make. An empty lot list throws. With no pre-requirements the 1.0E+8 start
        /// value is returned, and the caller's cap to the remaining quantity makes the chunk the
        /// whole remainder.
        /// </summary>
        private double GetProducibleQuantityOfLotValues(IOperation activeJobOperation, Dictionary<PreRequirementInfo, List<CandidateUsageClass>> preReqCandidaJobUsageDic, ref DateTime BaseTime, Dictionary<PreRequirementInfo, CandidateUsageClass> preReqNearestCanjobUsageItemDic)
        {
            try
            {
                double miValue = 1.0E+8;
                foreach (var preReqCandidaJobUsageItem in preReqCandidaJobUsageDic)
                {
                    CandidateUsageClass nearestCanjobUsageItem = null;
                    if (preReqNearestCanjobUsageItemDic.ContainsKey(preReqCandidaJobUsageItem.Key))
                    {
                        nearestCanjobUsageItem = preReqNearestCanjobUsageItemDic[preReqCandidaJobUsageItem.Key];
                    }
                    else if (preReqCandidaJobUsageItem.Value.Count > 0)
                    {
                        nearestCanjobUsageItem = GetNearestLotValue(preReqCandidaJobUsageItem.Value, ref BaseTime);
                        if (nearestCanjobUsageItem != null)
                        {
                            preReqNearestCanjobUsageItemDic.Add(preReqCandidaJobUsageItem.Key, nearestCanjobUsageItem);
                        }
                        else
                        {
                            throw new BaseAlgorithmException("İşin '" + preReqCandidaJobUsageItem.Key.PreReq.Product.Code + "' önihtiyacını karşılayabileceği bir iş parçacığı bulunamdı", "GetProducibleQuantityOfLotValues");
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("İşin '" + preReqCandidaJobUsageItem.Key.PreReq.Product.Code + "' önihtiyacını karşılayabileceği iş parçacıkları listesi boş olduğundan herhangi bir uygun parça bulunamdı", "GetProducibleQuantityOfLotValues");
                    }

                    // Example: lots able to make 100 and 40 give 40.
                    double preReqMi = HowManyCanProduced(activeJobOperation, preReqCandidaJobUsageItem.Key, nearestCanjobUsageItem.RemainingQuantity);
                    if (Utils.CompareValue(miValue, preReqMi, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        miValue = preReqMi;
                    }
                }
                return miValue;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("İşin önihtiyaclarını karşılayabileceği en uygun iş parçacıklarının bulunması işleminde hata", "GetProducibleQuantityOfLotValues", ex);
            }
        }

        /// <summary>
        /// Converts a lot quantity into producible quantity of this operation. Job-type (product)
        /// pre-requirements multiply by UnitPreRequirementQuantity, e.g. 25 × 4 = 100. Other types
        /// map one to one.
        /// </summary>
        private double HowManyCanProduced(IOperation activeJobOperation, PreRequirementInfo preReq, double Quantity)
        {
            try
            {
                if (preReq.PreReqType == TPreReqType.prtJob)
                {
                    return Quantity * preReq.PreReq.UnitPreRequirementQuantity;
                }
                else
                {
                    return Quantity;
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(preReq.PreReq.Product.Code + " önihtiyacına ait iş parçacığı ile ne kadarlık bir üretim yapılabileceğinin hesaplanması sırasında hata", "HowManyCanProduced", ex);
            }
        }
        /// <summary>
        /// Picks the lot to draw from at BaseTime in an end-date-sorted list. Scanning forward from
        /// the binary-search index, the latest unused lot ending by BaseTime wins. If there is
        /// none, the first unused lot ending later is taken and BaseTime moves to its end. Example:
        /// lots ending 08:00, 10:00 and 12:00 with BaseTime 11:00 give the 10:00 lot; if that lot
        /// is used, the 12:00 lot with BaseTime 12:00.
        /// </summary>
        private static CandidateUsageClass GetNearestLotValue(List<CandidateUsageClass> list, ref DateTime BaseTime)
        {
            CandidateUsageClass retValue = null;
            bool IsSmaller = false;
            int Index = BinarySearch(list, BaseTime);
            for (int i = Index; i < list.Count; i++)
            {
                CandidateUsageClass item = list[i];
                if (!item.Used)
                {
                    if (item.EndDate <= BaseTime)
                    {
                        retValue = item;
                        IsSmaller = true;
                    }
                    else
                    {
                        if (IsSmaller)
                        {
                            break;
                        }
                        else
                        {
                            retValue = item;
                            BaseTime = retValue.EndDate;
                            break;
                        }
                    }
                }
            }
            if (retValue == null)
            {
                // Backward scan, run only when the forward scan found nothing. Each unused lot
                // ending by BaseTime replaces the previous pick, so the earliest such lot at or
                // below the index is returned. A later-ending lot stops the scan or, if nothing
                // was picked yet, is taken with BaseTime moved to its end.
                for (int i = Index; i >= 0; i--)
                {
                    CandidateUsageClass item = list[i];
                    if (!item.Used)
                    {
                        if (item.EndDate <= BaseTime)
                        {
                            retValue = item;
                            IsSmaller = true;
                        }
                        else
                        {
                            if (IsSmaller)
                            {
                                break;
                            }
                            else
                            {
                                retValue = item;
                                BaseTime = retValue.EndDate;
                                break;
                            }
                        }
                    }
                }

            }
            return retValue;
        }

        /// <summary>
        /// Returns an index to start scanning from: the index of a lot ending exactly at BaseTime,
        /// otherwise the last lower bound whose end is before BaseTime, clamped to 0. An empty list
        /// or a null lot gives 0. Example: ends 08:00, 10:00, 12:00 and BaseTime 11:00 probe index
        /// 1 (low becomes 1), then index 2 (high becomes 2), and return 1.
        /// </summary>
        private static int BinarySearch(List<CandidateUsageClass> list, DateTime BaseTime)
        {
            int low, high, middle, retVal;
            CandidateUsageClass item;
            retVal = 0;
            if (list.Count > 0)
            {
                low = -1;
                high = list.Count;
                while (low < high - 1)
                {
                    // low and high are exclusive bounds around the answer. With three lots the
                    // first probe is (−1 + 3) / 2 = 1.
                    middle = (low + high) / 2;
                    if (middle > -1 && middle < list.Count)
                    {
                        item = list[middle];
                        if (item != null)
                        {
                            if (BaseTime < item.EndDate)
                            {
                                high = middle;
                            }
                            else
                            {
                                if (BaseTime == item.EndDate)
                                {
                                    return middle;
                                }
                                low = middle;
                            }
                        }
                        else
                        {
                            retVal = 0;
                            break;
                        }
                        // The clamp is needed because low stays −1 while every probe so far ended
                        // after BaseTime.
                        retVal = Math.Max(0, low);
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Follow-up to UnSchedule that updates the machine-side lists and the bounds of other
        /// placements. It reads IsScheduled as UnSchedule left it, and the ScheduledStartTime and
        /// CompletionTime of the removed placement.
        /// </summary>
        public void AfterUnSchedule(List<BaseMachine> MachineList)
        {
            try
            {
                // An operation with quantity still to place becomes a candidate on its machine
                // again, without being added twice.
                if (!this.Operation.IsScheduled && !this.AvailableMachine.OperationProdResourceMachineInfos.Contains(this))
                {
                    this.AvailableMachine.OperationProdResourceMachineInfos.Add(this);
                }
                this.AvailableMachine.ScheduledOperationProdResourceMachineInfos.Remove(this);
                // Other placements whose can-produce-together bound this one changed get their old
                // value back.
                RestoreUpdatedminStartTimeForCanProducibleTogether();
                // The machine becomes available again from the calendar slot after the freed
                // start.
                this.AvailableMachine.availableTime = this.AvailableMachine.AvailableTimeList.GetNextAvailableTimeAfterTime(ScheduledStartTime).StartTime;
                foreach (ProdResourceClass prodItem in this.ProdResourceItems)
                {
                    // A resource with enough free units over the freed span updates the resource
                    // bound of every pending placement that needs it, on every machine in
                    // MachineList. The new value is that resource's next single-unit slot start
                    // after the freed start.
                    if (prodItem.ProdResource.HowManyAvailableBetween(ScheduledStartTime, CompletionTime) >= prodItem.RequiredProdResourceCount)
                    {
                        IAvailableTimeList atl;
                        atl = prodItem.ProdResource.AvailableTimesForQuantity(1);
                        IAvailableTime avtItem = atl.GetNextAvailableTimeAfterTime(ScheduledStartTime);
                        string prodResCode = prodItem.ProdResourceCode;
                        foreach (BaseMachine machineItemTmp in MachineList)
                        {
                            foreach (BaseOperationProdResourceMachineInfo oprmiItem in machineItemTmp.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(pr => pr.ProdResourceCode == prodResCode)).ToList())
                            {
                                oprmiItem.MinStartTimeForProdResourcesAvailablity.UpdateValue(avtItem.StartTime, true);
                            }
                        }
                    }
                }
                // Re-checks this placement's pre-requirements in check mode with the unschedule
                // flag, refreshing isPreRequirementDone and its pre-requirement bound.
                CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true, true);
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(this.MachineItem.Machine.MachineInfo.Code + " makinesine yerleştirilmiş olan " + this.Job.ProductionOrder.Number + " numaralı işemrinin " + this.OperationItem.OperationItem.Code + " kodlu operasyonun makineden kaldırılması sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterUnSchedule", ex);
            }
        }

        /// <summary>
        /// Writes each remembered value back with UpdateValue's second argument true, as on the
        /// other unschedule paths.
        /// </summary>
        private void RestoreUpdatedminStartTimeForCanProducibleTogether()
        {
            foreach (var oprmi in UpdatedCanProducibleTogetherOprmiDic.Keys)
            {
                DateTime oldMinStarTimeForCanProducibleTogether = UpdatedCanProducibleTogetherOprmiDic[oprmi];
                oprmi.MinStartTimeForCanProducibleTogether.UpdateValue(oldMinStarTimeForCanProducibleTogether, true);
            }
        }

        /// <summary>
        /// Other placements whose can-produce-together bound this placement changed, each mapped to
        /// the value the bound had before.
        /// </summary>
        Dictionary<BaseOperationProdResourceMachineInfo, DateTime> UpdatedCanProducibleTogetherOprmiDic;
        /// <summary>
        /// Only the first value per placement is kept, so a restore returns the value from before
        /// the earliest change.
        /// </summary>
        internal void AddToUpdatedCanProducibleTogetherOprmiDic(BaseOperationProdResourceMachineInfo tmpOprmi, DateTime oldMinStarTimeForCanProducibleTogether)
        {
            if (!UpdatedCanProducibleTogetherOprmiDic.ContainsKey(tmpOprmi))
            {
                UpdatedCanProducibleTogetherOprmiDic.Add(tmpOprmi, oldMinStarTimeForCanProducibleTogether);
            }
        }
        /// <summary>
        /// Forgets the remembered values; after this, AfterUnSchedule restores nothing.
        /// </summary>
        internal void ClearCanProducibleTogetherOprmiDic()
        {
            UpdatedCanProducibleTogetherOprmiDic.Clear();
        }
    }
}
