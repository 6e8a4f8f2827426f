/*
 * Shared helpers for a scheduler that builds, per machine, the list of operation-machine-resource
 * entries (oprmi) still waiting to be placed. It then repeatedly picks the earliest usable machine
 * and updates the shared state after each placement. PrepareMachineList builds those lists, fills
 * each operation's siblingOprmiList and assigns operational due dates. isPreRequirementDoneControl
 * marks which entries have their prerequisites met, and FindFirstAvailableMachine picks the next
 * machine and its entries, parking idle machines in a passive dictionary with a wake-up time.
 * AfterSchedule removes placed entries, rechecks whoever waits on their output and pushes back
 * start times blocked by resources or incompatible pairs. Recoverable failures go to the static
 * ErrorList instead of stopping the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Mixes static helpers with instance methods (PrepareMachineList, FindFirstAvailableMachine)
    /// whose virtual hooks YeniMachineOlustur, OrderListAndSelectFirstAvailableMachineCode and
    /// FindCandidateJobUsageAndAvailableTimesAndPrepareProperties let a subclass change how
    /// machines are created, how ties are broken and which candidate entries survive.
    /// </summary>
    public class BaseUtility
    {
        /// <summary>
        /// Like every public static field of this class, these flags exist once per process, so a
        /// value set for one run stays in effect for every later caller until it is changed.
        /// </summary>
        public static bool IsemrindenOncelikOkunsun;
        public static bool SiparistenOncelikOkunsun;
        public static bool PlanKayitlarindanOncelikOkunsun;

        /// <summary>
        /// Run options shared by all callers: SetuptimeControl is switched off and restored by
        /// CacheSetuptimeControl and ResetSetuptimeControlFromCache, and LotValuePolicy drives
        /// canLotSizeControl, canLotSizeControlAuto and GetAutoLotSizeCalculate.
        /// </summary>
        public static bool CheckMetarialRequirementPlan;
        public static bool SetuptimeControl;
        /// <summary>
        /// Holds the SetuptimeControl value saved by CacheSetuptimeControl until
        /// ResetSetuptimeControlFromCache writes it back; only one value is kept, so saves do not
        /// nest.
        /// </summary>
        private static bool tmpSetupTimeControl;
        public static bool ProdResourceControl;
        public static ELotValuePolicy LotValuePolicy;
        public static EJobSplittingPolicy JobSplittingPolicy;
        public static bool InventoryOnhandControl;
        public static bool CheckPreReqQuantiy;
        public static double TimeToleranceAsMilliSeconds;
        
        /// <summary>
        /// Milliseconds per second; durations in this code are handled in milliseconds, as in
        /// RunTimeAsMilliSecond and TimeToleranceAsMilliSeconds.
        /// </summary>
        public static double MSecsPerSec = 1000;
        public static int floatingPointDecimal = 8;
        /// <summary>
        /// Window in days used by FindFirstAvailableMachine: among a machine's ready entries, only
        /// those whose delivery date is at most this many days after the earliest delivery date
        /// among them stay candidates.
        /// </summary>
        public static int RangeDayCount = 365;
        public static int EndlessLoopDayRange = 30;

        /// <summary>
        /// Backing field for ErrorList; it stays null until the first read of the property creates
        /// the list.
        /// </summary>
        private static List<BaseAlgorithmWarnings> fErrorList = null;
        /// <summary>
        /// Process-wide collection of BaseAlgorithmWarnings. PrepareMachineList and
        /// isPreRequirementDoneControl add to it when a single job, operation or operation-machine
        /// pair fails, so the run can go on with the rest. The getter creates the list on first
        /// read, so callers never receive null, and no method in this class clears it.
        /// </summary>
        public static List<BaseAlgorithmWarnings> ErrorList
        {
            get
            {
                if (fErrorList != null)
                {
                    return fErrorList;
                }
                else
                {
                    fErrorList = new List<BaseAlgorithmWarnings>();
                    return fErrorList;
                }
            }
        }

        /// <summary>
        /// Records one planned use of a product for a prerequisite. It builds a CandidateUsageClass
        /// for the product, stamps it with the time window and quantity, and appends it to the
        /// caller's list, which is changed in place. pReservedInventoryUsage is stored as given, so
        /// the entry can be told apart as a use of reserved inventory.
        /// </summary>
        public static void AddCandidateJobUsageToList(IProduct prod, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity, List<CandidateUsageClass> candidateJobUsageList, bool pReservedInventoryUsage)
        {
            CandidateUsageClass newCandidateUsageItem1 = new CandidateUsageClass(prod);
            newCandidateUsageItem1.StartDate = startTimeOfPreq;
            newCandidateUsageItem1.EndDate = endTimeOfPreq;
            newCandidateUsageItem1.Quantity = RequirementQuantity;
            newCandidateUsageItem1.ReservedInventoryUsage = pReservedInventoryUsage;
            candidateJobUsageList.Add(newCandidateUsageItem1);
        }

        /// <summary>
        /// Overload for a prerequisite met by another job's operation. The entry also carries the
        /// machine code and the processor count that the candidate uses. ReservedInventoryUsage is
        /// not set here, so it keeps the value CandidateUsageClass gives it on construction.
        /// </summary>
        public static void AddCandidateJobUsageToList(IJob pCandidateJob, IOperation JobOperation, string MachineCode,
            double pUsingProcessorCount, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity,
            List<CandidateUsageClass> candidateJobUsageList)
        {
            CandidateUsageClass newCandidateUsageItem1 = new CandidateUsageClass(pCandidateJob, JobOperation, MachineCode, pUsingProcessorCount);
            newCandidateUsageItem1.StartDate = startTimeOfPreq;
            newCandidateUsageItem1.EndDate = endTimeOfPreq;
            newCandidateUsageItem1.Quantity = RequirementQuantity;
            candidateJobUsageList.Add(newCandidateUsageItem1);
        }

        /// <summary>
        /// Overload for a prerequisite met by an ICandidateDocument rather than by stock or a job.
        /// It fills the same window and quantity fields and appends the entry to the caller's list.
        /// </summary>
        public static void AddCandidateJobUsageToList(ICandidateDocument iCandidateDocument, DateTime startTimeOfPreq, DateTime endTimeOfPreq, double RequirementQuantity,
            List<CandidateUsageClass> candidateJobUsageList)
        {
            CandidateUsageClass newCandidateUsageItem1 = new CandidateUsageClass(iCandidateDocument);
            newCandidateUsageItem1.StartDate = startTimeOfPreq;
            newCandidateUsageItem1.EndDate = endTimeOfPreq;
            newCandidateUsageItem1.Quantity = RequirementQuantity;
            candidateJobUsageList.Add(newCandidateUsageItem1);
        }
        
        /// <summary>
        /// Thin wrapper over Utils.GetLotValueList. CheckPassivemachineToActive takes the EndDate
        /// of the first returned entry as the point after which the next operation's machines are
        /// searched for free time. Any failure is rethrown as BaseAlgorithmException naming the
        /// production order and the operation code, so activeJob and activeJobOperation must be
        /// non-null even on that error path.
        /// </summary>
        public static List<CandidateUsageClass> GetLotValueListUtility
            (IScheduleData ScheduleData, IJob activeJob, IOperation activeJobOperation, IProduct activeProduct, bool forPrevOpr, string productionOrderNumber)
        {
            try
            {
                return Utils.GetLotValueList(ScheduleData, activeJob, activeJobOperation, activeProduct, forPrevOpr, productionOrderNumber);
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(activeJob.ProductionOrder.Number + " numaralı işemrinin " + activeJobOperation.Code + " kodlu operasyonunun birsonraki operasyona geçiş anlarının bulunması işleminde hata", "GetLotValueListUtility", ex);
            }
        }

        /// <summary>
        /// Merges neighbouring pieces of availability in bestAvailableTimeItems in place, with one
        /// rule per machine type. Only item i-1 and item i are ever compared, so joins are found
        /// only between pieces that sit next to each other in the list order.
        /// </summary>
        public static void ReArrangeAvailableTimes(IMachine machine, List<AvailableTimeClass> bestAvailableTimeItems)
        {
            try
            {
                switch (machine.Type)
                {
                    case TMachineType.mtSubcontractor:
                        if (!machine.InfinityCapacity)
                        {
                            // Finite-capacity subcontractor: two neighbours merge only if they
                            // have the same ScheduleInfoType and touch, with the first ending
                            // where the second starts. The first's EndDateForAvailability must
                            // also equal its EndTime, and the second's StartDateForAvailability
                            // must equal its StartTime. A subcontractor with InfinityCapacity is
                            // left untouched.
                            for (int i = 1; i < bestAvailableTimeItems.Count; i++)
                            {
                                AvailableTimeClass avt = bestAvailableTimeItems.ElementAt(i - 1);
                                AvailableTimeClass avtTmp = bestAvailableTimeItems.ElementAt(i);
                                if (avt.ScheduleInfoType == avtTmp.ScheduleInfoType
                                    && DateTime.Compare(avt.EndTime, avtTmp.StartTime) == 0
                                    && DateTime.Compare(avt.EndDateForAvailability, avt.EndTime) == 0
                                    && DateTime.Compare(avtTmp.StartDateForAvailability, avtTmp.StartTime) == 0)
                                {
                                    // If both pieces are usable, the merged piece takes the
                                    // second's end and availability end. If only the first is
                                    // usable, EndTime grows but the first's availability end is
                                    // kept, so the added span does not count as available. If only
                                    // the second is usable, the piece becomes usable from the
                                    // second's availability start. If neither is usable, EndTime
                                    // is not moved and only quantity and candidates are combined.
                                    if (avt.UseForAvailability)
                                    {
                                        if (avtTmp.UseForAvailability)
                                        {
                                            avt.EndTime = avtTmp.EndTime;
                                            avt.EndDateForAvailability = avtTmp.EndDateForAvailability;
                                        }
                                        else
                                        {
                                            DateTime tmpTime = avt.EndDateForAvailability;
                                            avt.EndTime = avtTmp.EndTime;
                                            avt.EndDateForAvailability = tmpTime;
                                        }
                                    }
                                    else if (avtTmp.UseForAvailability)
                                    {
                                        avt.StartDateForAvailability = avtTmp.StartDateForAvailability;
                                        avt.UseForAvailability = true;
                                        avt.EndTime = avtTmp.EndTime;
                                        avt.EndDateForAvailability = avtTmp.EndDateForAvailability;
                                    }
                                    // The second item is absorbed and removed. Stepping i back
                                    // makes the next pass compare the grown item with its new
                                    // neighbour, so a chain of touching pieces collapses in a
                                    // single sweep.
                                    avt.Quantity += avtTmp.Quantity;
                                    bestAvailableTimeItems.RemoveAt(i);
                                    i--;
                                    avt.usedCandidates.AddRange(avtTmp.usedCandidates);
                                }
                            }
                        }
                        break;
                    case TMachineType.mtOven:
                        // Oven: pieces sharing start, end, ScheduleInfoType and
                        // ContinuedJobScheduleInfo are treated as one batch. Their quantities are
                        // summed into the item at index i and the others are removed. The matches
                        // are copied with ToList before removal, so the list is not changed while
                        // the query over it is being enumerated.
                        for (int i = 0; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass avtTmp = bestAvailableTimeItems.ElementAt(i);
                            foreach (AvailableTimeClass avt in bestAvailableTimeItems.Where(avt => avt != avtTmp
                                                                                                   && avt.ContinuedJobScheduleInfo == avtTmp.ContinuedJobScheduleInfo
                                                                                                   && avt.ScheduleInfoType == avtTmp.ScheduleInfoType
                                                                                                   && DateTime.Compare(avt.StartTime, avtTmp.StartTime) == 0
                                                                                                   && DateTime.Compare(avt.EndTime, avtTmp.EndTime) == 0).ToList())
                            {
                                avtTmp.Quantity += avt.Quantity;
                                avtTmp.EndTime = avt.EndTime;
                                bestAvailableTimeItems.Remove(avt);
                            }
                        }
                        break;
                    default:
                        // All other machine types: any two neighbours with the same
                        // ScheduleInfoType that touch are joined, whatever their availability
                        // fields. Example: 08:00-10:00 with quantity 5, 10:00-12:00 with quantity
                        // 3 and 12:00-13:00 with quantity 2 become one item from 08:00 to 13:00
                        // with quantity 10, and all usedCandidates are kept on it.
                        for (int i = 1; i < bestAvailableTimeItems.Count; i++)
                        {
                            AvailableTimeClass avt = bestAvailableTimeItems.ElementAt(i - 1);
                            AvailableTimeClass avtTmp = bestAvailableTimeItems.ElementAt(i);
                            if (avt.ScheduleInfoType == avtTmp.ScheduleInfoType
                                && DateTime.Compare(avt.EndTime, avtTmp.StartTime) == 0)
                            {
                                avt.Quantity += avtTmp.Quantity;
                                avt.EndTime = avtTmp.EndTime;
                                bestAvailableTimeItems.RemoveAt(i);
                                i--;
                                avt.usedCandidates.AddRange(avtTmp.usedCandidates);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null machine, becomes a BaseAlgorithmException; the
                // list may already be partly merged when this happens.
                throw new BaseAlgorithmException("Yanyana planlanan iş parçacıklarının birleştirilmesi işleminde hata", "ReArrangeAvailableTimes", ex);
            }
        }
        
        /// <summary>
        /// True when lot sizes are taken into account at all, that is for lvEnable or lvAuto;
        /// lvDisable and any other value give false.
        /// </summary>
        public static bool canLotSizeControl()
        {
            return LotValuePolicy == ELotValuePolicy.lvEnable || LotValuePolicy == ELotValuePolicy.lvAuto;
        }

        /// <summary>
        /// True only for lvAuto, where GetAutoLotSizeCalculate may compute the transfer quantity
        /// instead of reading it from the machine.
        /// </summary>
        public static bool canLotSizeControlAuto()
        {
            return LotValuePolicy == ELotValuePolicy.lvAuto;
        }

        /// <summary>
        /// Case-insensitive name lookup through Enum.Parse. An unknown name throws
        /// ArgumentException, and a numeric string is accepted even when no member has that value.
        /// T must be an enum type, otherwise Enum.Parse throws at run time.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Turkish display label for each lot policy member; any value outside the three listed
        /// members gets an empty label.
        /// </summary>
        public static string prepareLotValuePolicyTypeEnumTitle(ELotValuePolicy enumVal)
        {
            switch (enumVal)
            {
                case ELotValuePolicy.lvDisable:
                    return "Dikkate alınmasın";
                case ELotValuePolicy.lvEnable:
                    return "Dikkate alınsın";
                case ELotValuePolicy.lvAuto:
                    return "Dikkate alınsın ve miktar otomatik hesaplansın";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Turkish display label for each job splitting policy member; any value outside the three
        /// listed members gets an empty label.
        /// </summary>
        public static string prepareJobSplittingPolicyTypeEnumTitle(EJobSplittingPolicy enumVal)
        {
            switch (enumVal)
            {
                case EJobSplittingPolicy.jsDisable:
                    return "İşemirlerini bölme";
                case EJobSplittingPolicy.jsSplittingAuto:
                    return "Otomatik dağıt";
                case EJobSplittingPolicy.jsSplittingToAllAlternative:
                    return "Tamamına dağıt";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Automatic lot sizing applies only when the global policy is lvAuto and the machine's
        /// QuantityToNextOperation is exactly -1. Any other machine value is used as configured,
        /// even under lvAuto.
        /// </summary>
        public static bool GetAutoLotSizeCalculate(IMachine machine)
        {
            return canLotSizeControlAuto() && machine.QuantityToNextOperation == -1;
        }

        /// <summary>
        /// Returns the quantity handed on to the next operation, in QuUnit1. In automatic mode it
        /// steps with OperationQuantity: below 10 gives 1, below 100 gives 10, below 1000 gives
        /// 100, from 10000 to below 100000 gives 500, and 100000 or more gives 1000. For example,
        /// 50 pieces move on in lots of 10. Otherwise the machine's configured quantity and unit
        /// are converted through Utils.ConvertQuUnitToQuUnit1 using the job's product.
        /// </summary>
        public static double GetQuantityToNextOperationAsQuUnit1(IJob activeJob, IOperation activeJobOperation, IMachine activeJobOperationMachine)
        {
		    if (GetAutoLotSizeCalculate(activeJobOperationMachine))
            {
                if (activeJobOperation.OperationQuantity < 10)
                {
                    return 1;
                }
                else if (activeJobOperation.OperationQuantity < 100)
                {
                    return 10;
                }
                else if (activeJobOperation.OperationQuantity < 1000)
                {
                    return 100;
                }
                else if (activeJobOperation.OperationQuantity < 10000)
                {
                    return 100;
                }
                else if (activeJobOperation.OperationQuantity < 100000)
                {
                    return 500;
                }
                else
                {
                    return 1000;
                }
            }
            return Utils.ConvertQuUnitToQuUnit1(activeJob.Product, activeJobOperationMachine.QuantityToNextOperation, activeJobOperationMachine.QuantityToNextOperationUnit);            
        }

        /// <summary>
        /// Saves SetuptimeControl and switches it off, so setup-time checks are skipped until
        /// ResetSetuptimeControlFromCache runs. A second call before the reset saves false, and the
        /// original value is then lost.
        /// </summary>
        public static void CacheSetuptimeControl()
        {
            tmpSetupTimeControl = SetuptimeControl;
            BaseUtility.SetuptimeControl = false;
        }

        /// <summary>
        /// Restores the value saved by CacheSetuptimeControl; without an earlier save it writes the
        /// field's default, false.
        /// </summary>
        public static void ResetSetuptimeControlFromCache()
        {
            BaseUtility.SetuptimeControl = tmpSetupTimeControl;
        }

        /// <summary>
        /// Reads only the first value of the named option. Exactly "E" gives true and exactly "H"
        /// gives false, using an ordinal, case-sensitive comparison. A missing option, a null or
        /// empty value list, a null first value or any other text, such as a lowercase letter,
        /// falls back to Default.
        /// </summary>
        public static bool GetOptionValueAsBoolean(IScheduleOptionList ScheduleOptionList, string OptionName, bool Default)
        {
            IScheduleOption customScheduleOption = ScheduleOptionList.GetScheduleOptionByName(OptionName);
            if (customScheduleOption != null)
            {
                if (customScheduleOption.ScheduleOptionValueList != null && customScheduleOption.ScheduleOptionValueList.ScheduleOptionValueCount > 0)
                {
                    IScheduleOptionValue customScheduleOptionValue = customScheduleOption.ScheduleOptionValueList.GetScheduleOptionValue(0);
                    if (customScheduleOptionValue != null)
                    {
                        if (customScheduleOptionValue.Value == "E")
                        {
                            return true;
                        }
                        else if (customScheduleOptionValue.Value == "H")
                        {
                            return false;
                        }
                        else
                        {
                            return Default;
                        }
                    }
                    else
                    {
                        return Default;
                    }
                }
                else
                {
                    return Default;
                }
            }
            else
            {
                return Default;
            }
        }

        /// <summary>
        /// String form of the same lookup. The first value's text is returned unchanged, whatever
        /// it is, and Default is used only when the option, its value list or its first value is
        /// missing.
        /// </summary>
        public static string GetOptionValueAsString(IScheduleOptionList ScheduleOptionList, string OptionName, string Default)
        {
            IScheduleOption customScheduleOption = ScheduleOptionList.GetScheduleOptionByName(OptionName);
            if (customScheduleOption != null)
            {
                if (customScheduleOption.ScheduleOptionValueList != null && customScheduleOption.ScheduleOptionValueList.ScheduleOptionValueCount > 0)
                {
                    IScheduleOptionValue customScheduleOptionValue = customScheduleOption.ScheduleOptionValueList.GetScheduleOptionValue(0);
                    if (customScheduleOptionValue != null)
                    {
                        return customScheduleOptionValue.Value;
                    }
                    else
                    {
                        return Default;
                    }
                }
                else
                {
                    return Default;
                }
            }
            else
            {
                return Default;
            }
        }

        /// <summary>
        /// Runs the prerequisite check machine by machine. Each machine's own entry list is passed
        /// in, so warning handling in the overload below can remove entries from it directly.
        /// </summary>
        public static void isPreRequirementDoneControl(List<BaseMachine> MachineList, bool controlAgain = false)
        {
            foreach(BaseMachine machine in MachineList)
            {
                isPreRequirementDoneControl(machine.OperationProdResourceMachineInfos, controlAgain);
            }
        }

        /// <summary>
        /// Decides, for each entry not yet marked done (or every entry when controlAgain is true),
        /// whether its prerequisites are met and how early it can start. Entries of the same
        /// OperationItem share one result: the first one seen runs
        /// CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes, and later siblings copy its
        /// flag and MinStartTime. A BaseAlgorithmWarnings aborts the pass, the failing order and
        /// operation are dropped and logged, and the whole pass starts over. Any other exception is
        /// wrapped and ends the method.
        /// </summary>
        public static void isPreRequirementDoneControl(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos, bool controlAgain = false)
        {
            bool isPreRqControlDone = false;
            while (!isPreRqControlDone)
            {
                try
                {
                    // Recreated on every pass, so after a restart no result from the aborted pass
                    // is reused by the copy step.
                    List<BaseOperationProdResourceMachineInfo> tmpOPRMIs = new List<BaseOperationProdResourceMachineInfo>();
                    foreach (BaseOperationProdResourceMachineInfo oprmi in OperationProdResourceMachineInfos)
                    {
                        // With controlAgain false, entries already marked done keep their result,
                        // so a restart after a warning only repeats the work for entries still
                        // pending.
                        if (!oprmi.isPreRequirementDone || controlAgain)
                        {
                            BaseOperationProdResourceMachineInfo relatedOprmi = tmpOPRMIs.FirstOrDefault(x => x.OperationItem == oprmi.OperationItem);
                            if (relatedOprmi != null)
                            {
                                oprmi.isPreRequirementDone = relatedOprmi.isPreRequirementDone;
                                oprmi.MinStartTimeForPreRequirements.UpdateValue(relatedOprmi.MinStartTime);
                            }
                            else
                            {
                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true);
                                tmpOPRMIs.Add(oprmi);
                            }
                        }
                    }
                    // Reached only when the whole list went through without a warning; this ends
                    // the retry loop.
                    isPreRqControlDone = true;
                }
                catch (BaseAlgorithmWarnings e)
                {
                    // Every entry with the warning's production order number and operation code is
                    // removed from its machine's fixed and candidate lists and from the input
                    // list. ToList copies the matches first because the input list may be the very
                    // list the machine holds.
                    foreach (BaseOperationProdResourceMachineInfo oprmi in OperationProdResourceMachineInfos.Where(x => x.Job.ProductionOrder.Number == e.ProdOrdeNumber && x.Operation.Code == e.OperationCode).ToList())
                    {
                        oprmi.AvailableMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                        oprmi.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                        OperationProdResourceMachineInfos.Remove(oprmi);
                    }
                    ErrorList.Add(e);
                }
                catch (Exception ex)
                {
                    throw new BaseAlgorithmException("İşlerin ön ihtiyaçlarının karşılanıp karşılanmadığının kontrolu ve en erken başlayabileceği zamanın belirlenmesi işleminde hata", "isPreRequirementDoneControl", ex);
                }
            }
        }

        /// <summary>
        /// Builds the working machine list for a run and sets every schedulable operation's
        /// OperationalDueDate. For each job, each unscheduled operation is paired with each machine
        /// it can run on, creating one BaseMachine per machine code and filling
        /// operation.siblingOprmiList. Flow-shop work centres are split: first machines, and
        /// machines of centres without a start machine code, go to MachineList, while the other
        /// machines of a line are gathered in InlineMachineDic under the start machine code.
        /// Failures are contained per machine, per operation and per job, and are logged to
        /// ErrorList.
        /// </summary>
        public List<BaseMachine> PrepareMachineList(IScheduleData ScheduleData, Dictionary<string, Job> JobList, Dictionary<string, List<BaseMachine>> InlineMachineDic)
        {
            List<BaseMachine> MachineList = new List<BaseMachine>();
            List<Job> jobListForDel= new List<Job>();
            try
            {
                /* Stream yapýsýnda olmayan Çizelgelenebilecek Makine/Job/Operasyon listesi hazýrlanýyor. */
                for (int i = 0; i < JobList.Values.Count; i++)
                {
                    // Jobs are reached by index over JobList.Values, so failed jobs are only
                    // collected in jobListForDel and removed after the loop; removing them inside
                    // it would shift the indices.
                    Job job = JobList.Values.ElementAt(i);
                    if (job != null)
                    {
                        try
                        {                            
                            List<Operation> OperationList = job.OperationList;
                            // Running totals in milliseconds. The first sums the run times of the
                            // unscheduled operations, taking the first sibling entry of each, plus
                            // the operations chained after the job's last listed operation. The
                            // second holds only that chained part.
                            double totalRemainingTimesForClearJobAsMilliSeconds = 0;
                            double totalRemainingTimesBetweenOperationsAsMilliSeconds = 0;
                            // Starts at the day of the schedule start and is raised to the latest
                            // CompletionTime of operations already scheduled. Due dates for the
                            // remaining work are spread from this point.
                            DateTime maxClc_DeliveryDate = ScheduleData.StartDate.Date;
                            Operation currentOperation = null;
                            // After this loop the variable holds the last entry of OperationList.
                            // The chain walk below starts from there.
                            for (int OperationOrder = 0; OperationOrder < OperationList.Count; OperationOrder++)
                            {
                                currentOperation = OperationList[OperationOrder];
                                if (currentOperation != null)
                                {
                                    try
                                    {                                
                                        // Operations already scheduled get no machine entries;
                                        // they only contribute their CompletionTime to
                                        // maxClc_DeliveryDate.
                                        if (!currentOperation.OperationItem.IsScheduled)
                                        {                                            
                                            IMachineList macList = currentOperation.OperationItem.MachineList;
                                            if (macList != null)
                                            {
                                                for (int MachineOrder = 0; MachineOrder < macList.MachineCount; MachineOrder++)
                                                {
                                                    IMachine machine = macList.GetMachine(MachineOrder);
                                                    if (machine != null)
                                                    {
                                                        try
                                                        {
                                                        // A fixed operation is paired only with the machine
                                                        // whose code equals FixMachineCode; an unfixed one
                                                        // is paired with every machine in its list.
                                                        if (!currentOperation.isFixed || currentOperation.isFixed && machine.Code == currentOperation.FixMachineCode)
                                                        {                                                                                                      
                                                         IWorkCenter wc = machine.WorkCenter;
                                                            if(wc!=null)
                                                            {
                                                                // In a flow-shop work centre, machines are grouped
                                                                // by line; a machine whose work centre object is
                                                                // null counts as an error for this operation-machine
                                                                // pair only.
                                                                if(wc.FlowShopWorkCenter)
                                                                { 
                                                                // The first machine of the centre joins MachineList
                                                                // and gets an InlineMachineDic entry keyed by its
                                                                // own code, starting as an empty list.
                                                                if (Utils.IsFirstMachineOfWorkCenter(machine, wc))
                                                                    {
                                                                        CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, currentOperation);
                                                                        if (!InlineMachineDic.ContainsKey(machine.Code))
                                                                        {
                                                                            InlineMachineDic.Add(machine.Code, new List<BaseMachine>());
                                                                        }
                                                                    }
                                                                    else if (wc.FlowShopStartMachineCode == 0)
                                                                    {
                                                                        // With no start machine configured (code 0), the
                                                                        // machine is scheduled on its own in MachineList.
                                                                        // The InlineMachineDic entry keyed by "I##" plus the
                                                                        // centre code is rebuilt to hold this machine's
                                                                        // BaseMachine together with the others recorded
                                                                        // earlier, replacing any older entry with the same
                                                                        // machine code.
                                                                        CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, currentOperation);                                                                        
                                                                        if (InlineMachineDic.ContainsKey("I##" + wc.Code))
                                                                        {
                                                                            List<BaseMachine> tmpListMac = MachineList.Where(x => x.code == machine.Code).ToList();
                                                                            List<BaseMachine> tmpRelatedListMac = InlineMachineDic["I##" + wc.Code].Where(x => x.code != machine.Code).ToList();
                                                                            tmpRelatedListMac.AddRange(tmpListMac);
                                                                            InlineMachineDic["I##" + wc.Code] = (tmpRelatedListMac);
                                                                        }
                                                                        else
                                                                        {
                                                                            List<BaseMachine> mac = MachineList.Where(x => x.code == machine.Code).ToList();
                                                                            InlineMachineDic.Add("I##" + wc.Code, mac);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // Any other machine of a line with a start machine
                                                                        // is not added to MachineList. Its BaseMachine lives
                                                                        // in the InlineMachineDic list keyed by the start
                                                                        // machine code as text, and that list is created
                                                                        // here if it does not exist yet.
                                                                        string masterMachineCode = wc.FlowShopStartMachineCode.ToString();
                                                                        if (InlineMachineDic.ContainsKey(masterMachineCode))
                                                                        {                                                                      
                                                                            List<BaseMachine> relatedMacMap = InlineMachineDic[masterMachineCode];
                                                                            CreateOrFindMachineAndPrepareOprmiList(ScheduleData, relatedMacMap, machine, job, currentOperation);
                                                                        }
                                                                        else
                                                                        {                                                                       
                                                                            List<BaseMachine> relatedMacMap = new List<BaseMachine>();
                                                                      
                                                                            CreateOrFindMachineAndPrepareOprmiList(ScheduleData, relatedMacMap ,machine, job, currentOperation);
                                                                            InlineMachineDic.Add(masterMachineCode, relatedMacMap);
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    CreateOrFindMachineAndPrepareOprmiList(ScheduleData, MachineList, machine, job, currentOperation);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A missing work centre throws inside the
                                                                // per-machine try, so only this operation-machine
                                                                // pair is dropped and logged.
                                                                throw new BaseAlgorithmException( machine.MachineInfo.Code + " makinesinin istasyon bilgisine erişimde hata", "PrepareMachineList");
                                                            }                                        
                                                        }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // Partial work for this operation on this machine,
                                                            // looked up in MachineList, is undone, and the loop
                                                            // continues with the next machine.
                                                            RemoveOprmiItemsFromMachine(MachineList, machine.Code, currentOperation);
                                                            ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, currentOperation.OperationItem.Code, job.ProductionOrder.Number + " numaralı işemrinin " + currentOperation.OperationItem.Code + " kodlu operasyonuyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  yapılabileceği makinelerin çizelgeleyebileği işler listesine eklenmesi işleminde hata", "PrepareMachineList", ex));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A null machine in the list escapes to the
                                                        // operation-level catch, which drops the operation
                                                        // from every machine in MachineList.
                                                        throw new BaseAlgorithmException("macList.GetMachine(" + MachineOrder.ToString() + ") nesnesine erişilemiyor", "PrepareMachineList");
                                                    }
                                                }

                                                // The first sibling's run time stands for the whole
                                                // operation in the due-date totals; siblings on
                                                // other machines are not added. An operation with no
                                                // sibling entry adds nothing.
                                                BaseOperationProdResourceMachineInfo tmpOprmi = currentOperation.siblingOprmiList.FirstOrDefault();
                                                if (tmpOprmi != null)
                                                {
                                                    totalRemainingTimesForClearJobAsMilliSeconds += tmpOprmi.RunTimeAsMilliSecond;                                                    
                                                }
                                            }
                                        }
                                        else
                                        {
                                            DateTime tmpCompletionTime = currentOperation.OperationItem.CompletionTime;
                                            if (DateTime.Compare(maxClc_DeliveryDate, tmpCompletionTime) == -1)
                                            {
                                                maxClc_DeliveryDate = tmpCompletionTime;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        RemoveOprmiItemsFromOperationOnMachines(MachineList, currentOperation);
                                        ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, currentOperation.OperationItem.Code, job.ProductionOrder.Number + " numaralı işemrinin " + currentOperation.OperationItem.Code + " kodlu operasyonuyla ilgili çizelgelenebileceği makinelerin testipi işleminde hata", "PrepareMachineList", ex));
                                    }
                                }
                            }
                            // Follows GetNextOperation from the last operation in OperationList
                            // and costs each following operation on the first machine of its list
                            // at its OperationQuantity. An operation whose first machine is null
                            // adds nothing, but the walk goes on to the next one.
                            if (currentOperation != null)
                            {
                                IOperation nextOperation = currentOperation.OperationItem.GetNextOperation();
                                while (nextOperation != null)
                                {
                                    IMachine mac = nextOperation.MachineList.GetMachine(0);
                                    if(mac != null)
                                    {
                                        totalRemainingTimesBetweenOperationsAsMilliSeconds += Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(job.JobItem, nextOperation, mac, job.Product, nextOperation.OperationQuantity);                                        
                                    }
                                    nextOperation = nextOperation.GetNextOperation();
                                }
                                totalRemainingTimesForClearJobAsMilliSeconds += totalRemainingTimesBetweenOperationsAsMilliSeconds;
                            }       
                            // The due horizon is midnight at the start of the day after the
                            // delivery day, so the delivery day itself is fully usable: a delivery
                            // on day 4 gives day 5 at 00:00.
                            DateTime operationalDueDate = job.JobItem.ProductionOrder.Clc_DeliveryDate.Date;
                            operationalDueDate = operationalDueDate.AddDays(1);
                            TimeSpan tsDiff = operationalDueDate - maxClc_DeliveryDate;
                            // Slack is the time between maxClc_DeliveryDate and that horizon that
                            // is left after all remaining run time is subtracted.
                            double totalSlackAsMilliSeconds = tsDiff.TotalMilliseconds - totalRemainingTimesForClearJobAsMilliSeconds;
                            // With positive slack, due dates are laid forward from
                            // maxClc_DeliveryDate, each operation receiving its run time plus a
                            // share of the slack proportional to that run time. Example: start at
                            // day 1 00:00, horizon day 5 00:00 (96 h), two operations of 12 h
                            // each: slack is 72 h, each step is 12 + 72*12/24 = 48 h, so the due
                            // dates are day 3 and day 5. Only the date part is stored.
                            if (totalSlackAsMilliSeconds > 0)
                            {
                                operationalDueDate = maxClc_DeliveryDate;
                                foreach (Operation operation in job.OperationList)
                                {
                                    BaseOperationProdResourceMachineInfo tmpOprmi = operation.siblingOprmiList.FirstOrDefault();
                                    if (tmpOprmi != null)
                                    {
                                        // With a total run time of zero, the division is skipped
                                        // and every operation gets the date of
                                        // maxClc_DeliveryDate.
                                        if (totalRemainingTimesForClearJobAsMilliSeconds > 0)
                                        {
                                            operationalDueDate = operationalDueDate.AddMilliseconds(tmpOprmi.RunTimeAsMilliSecond + ((totalSlackAsMilliSeconds / totalRemainingTimesForClearJobAsMilliSeconds) * tmpOprmi.RunTimeAsMilliSecond));
                                        }
                                        // Every sibling entry writes the same date to the shared
                                        // OperationItem, whichever machine the entry is on.
                                        foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                                        {
                                            oprmi.OperationItem.OperationalDueDate = operationalDueDate.Date;  
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without slack, due dates are laid backward. The cursor starts at
                                // the horizon minus the chained operations' run time and walks
                                // operations from last to first; each gets the cursor's date, then
                                // the cursor moves back by its run time and is cut to midnight.
                                // Example: delivery on day 10 with nothing chained gives day 11 to
                                // the last operation; after its 30 h the cursor is day 9 18:00,
                                // cut to day 9, which the operation before it receives.
                                operationalDueDate = job.ProductionOrder.Clc_DeliveryDate;
                                operationalDueDate = operationalDueDate.Date;
                                operationalDueDate = operationalDueDate.AddDays(1);
                                operationalDueDate = operationalDueDate.AddMilliseconds((-1) * totalRemainingTimesBetweenOperationsAsMilliSeconds);
                                for (int opIdx = job.OperationList.Count - 1; opIdx >= 0; opIdx-- )
                                {
                                    Operation operation = job.OperationList.ElementAt(opIdx);
                                    BaseOperationProdResourceMachineInfo tmpOprmi = operation.siblingOprmiList.FirstOrDefault();
                                    if (tmpOprmi != null)
                                    {
                                        foreach (BaseOperationProdResourceMachineInfo oprmi in operation.siblingOprmiList)
                                        {
                                            oprmi.OperationItem.OperationalDueDate = operationalDueDate.Date;
                                        }
                                        operationalDueDate = operationalDueDate.AddMilliseconds((-1) * tmpOprmi.RunTimeAsMilliSecond);
                                        operationalDueDate = operationalDueDate.Date;
                                    }
                                }                              
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure for the job removes every entry of all its operations
                            // from every machine in MachineList and queues the job for removal
                            // from JobList.
                            jobListForDel.Add(job);
                            RemoveOprmiItemsFromJobOnMachines(MachineList, job);
                            ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number, job.ProductionOrder.Number + " numaralı işemri ve operasyonlarıyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  yapılabileceği makinelerin çizelgeleyebileği işler listesine eklenmesi işleminde hata", "PrepareMachineList", ex));
                        }

                    }
                }
                foreach (Job job in jobListForDel)
                {
                    // Removal uses GetListKey, so JobList must be keyed by that value for the
                    // failed job to leave the dictionary.
                    JobList.Remove(job.GetListKey());
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Makine ve bu makineler üzerinde çizelgelenebilecek iş listelerinin oluşturulması işleminde hata", "PrepareMachineList", ex);
            }
            return MachineList;
        }

        /// <summary>
        /// Adds the entries for one operation on one machine to the given list, which is
        /// MachineList or one of the inline lists. A BaseMachine is created through
        /// YeniMachineOlustur only when no item in that list has the machine's code. In both
        /// branches the entries are also appended to operation.siblingOprmiList, which later steps
        /// use to treat all machines of one operation together.
        /// </summary>
        private void CreateOrFindMachineAndPrepareOprmiList(IScheduleData ScheduleData, List<BaseMachine> MachineList, IMachine machine, Job job, Operation operation)
        {
            BaseMachine foundMachine = MachineList.FirstOrDefault(p => p.code == machine.Code);
            if (foundMachine == null)
            {
                BaseMachine newMachine = YeniMachineOlustur(ScheduleData, machine);
                newMachine.AddOperationProdResourceMachineInfoList(job, operation, machine);
                MachineList.Add(newMachine);
                // The machine was just created, so every entry it holds belongs to this operation.
                operation.siblingOprmiList.AddRange(newMachine.OperationProdResourceMachineInfos.ToList());
            }
            else
            {
                foundMachine.AddOperationProdResourceMachineInfoList(job, operation, machine);
                // An existing machine also holds other operations' entries, so only those for this
                // operation are taken into the sibling list.
                operation.siblingOprmiList.AddRange(foundMachine.OperationProdResourceMachineInfos.Where(x => x.OperationItem == operation).ToList());
            }
        }

        /// <summary>
        /// Drops the entries of every operation of the job from every machine, one machine code and
        /// one operation at a time.
        /// </summary>
        public static void RemoveOprmiItemsFromJobOnMachines(List<BaseMachine> MachineList, Job job)
        {
            foreach(BaseMachine machine in MachineList)
            {
                foreach (Operation operation in job.OperationList)
                {
                    RemoveOprmiItemsFromMachine(MachineList, machine.code, operation);
                }
            }
        }

        /// <summary>
        /// Drops the operation's entries from every machine in MachineList by calling
        /// RemoveOprmiItemsFromMachine once per machine code.
        /// </summary>
        public static void RemoveOprmiItemsFromOperationOnMachines(List<BaseMachine> MachineList, Operation operation)
        {
            foreach (BaseMachine machine in MachineList)
            {
                RemoveOprmiItemsFromMachine(MachineList, machine.code, operation);
            }
        }

        /// <summary>
        /// Removes the operation's entries from all three lists of the machine with that code:
        /// candidates, fixed and scheduled. The matches are copied with ToList first because the
        /// loop removes from the list being filtered. An unknown machine code does nothing.
        /// </summary>
        public static void RemoveOprmiItemsFromMachine(List<BaseMachine> MachineList, string machineCode, Operation operation)
        {
            BaseMachine foundMachine = MachineList.FirstOrDefault(p => p.code == machineCode);
            if (foundMachine != null)
            {
                foreach (BaseOperationProdResourceMachineInfo oprmi in foundMachine.OperationProdResourceMachineInfos.Where(x => x.OperationItem == operation).ToList())
                {
                    foundMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                    foundMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                    foundMachine.ScheduledOperationProdResourceMachineInfos.Remove(oprmi);
                }
            }
        }

        /// <summary>
        /// Factory hook so a subclass can build its own BaseMachine type; the base version wraps
        /// the schedule data and the machine in a plain BaseMachine.
        /// </summary>
        protected virtual BaseMachine YeniMachineOlustur(IScheduleData ScheduleData, IMachine machine)
        {
            return new BaseMachine(ScheduleData, machine);
        }

		/// <summary>
        /// Plandaki makinelerden en erken uygun illk makineyi bulur
        /// </summary>
        /// <param name="MachineList">Makine ve Makinelerdeki Operasyon birlikteliðinden oluþturulan
        /// Makine, Operasyon, Cihaz birlikteliknin makine bazýnda listelendiði liste</param>
        /// <returns>Uygun olan makineyi BaseMachine Tipinde geri yollar.</returns>
        public BaseMachine FindFirstAvailableMachine(List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool selectMultiMachine = false)
        {
            /* Ön ihtiyacý karþýlanan en erken uygun olacak makine(ler) bulunuyor */
            try
            {
                // Holds the machines tried in the current pass; it is reassigned by
                // selectPreReqDoneAndNotInPassiveMachines and used after the loop to map the
                // chosen machine code back to a BaseMachine.
                List<BaseMachine> firstAvailableMachineList = null;
                bool isOprmiFound = false;
                // Each pass takes the earliest active machines having a ready entry, folds in
                // passive machines due no later, and collects their ready entries. A machine that
                // yields none is parked in PassiveMachineAndNewAvailabledatetimeDic with the
                // earliest MinStartTime of its ready entries. Passes repeat until some entry is
                // found or no machine can progress; the break paths leave the output list empty
                // and the method then returns null.
                do
                {
                    // Cleared at the start of each pass so entries from an earlier pass do not
                    // remain.
                    OperationProdResourceMachineInfoList.Clear();
                    // False means no machine has any entry with its prerequisites met, so nothing
                    // can be scheduled now.
                    if (!selectPreReqDoneAndNotInPassiveMachines(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref firstAvailableMachineList))
                    {
                        break;
                    }
                    /* ön ihtiyacý karþýlanan en erken uygun olacak makine bulunamadýysa, ön ihtiyaçlarý karþýlandýðý halde 
                     * ilgili periyodda iþ atanmayan makineler arasýndan uygun zamanýn deðeri en küçük olanlar arasýnda bulunan
                     * makineler seçiliyor 
                     * */

                    if (firstAvailableMachineList.Count == 0)
                    {
                        // Every ready machine is passive. The passive machines that have ready
                        // entries and the smallest wake-up time are made active: their
                        // availableTime is set and their dictionary entry removed. The candidate
                        // list stays empty in this pass, so the next pass selects them.
                        if (PassiveMachineAndNewAvailabledatetimeDic.Count > 0)
                        {
                            Dictionary<BaseMachine, DateTime> preReqDonePassiveMachines = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.OperationProdResourceMachineInfos.Exists(y => y.isPreRequirementDone)).ToDictionary(x => x.Key, x => x.Value);
                            if (preReqDonePassiveMachines.Values.Count > 0)
                            {
                                DateTime minAvtOfPassiveMachines = preReqDonePassiveMachines.Values.Min<DateTime>(x => x);
                                preReqDonePassiveMachines = preReqDonePassiveMachines.Where(x => x.Value == minAvtOfPassiveMachines).ToDictionary(x => x.Key, x => x.Value);
                            }
                            // No passive machine has a ready entry either, so the search stops.
                            if (preReqDonePassiveMachines.Count <= 0)
                            {
                                break;
                            }
                            foreach (KeyValuePair<BaseMachine, DateTime> kVP in preReqDonePassiveMachines)
                            {
                                kVP.Key.availableTime = kVP.Value;
                                PassiveMachineAndNewAvailabledatetimeDic.Remove(kVP.Key);
                            }
                        }
                        else
                        {
                            // With no passive machines at all, each machine's availableTime is
                            // moved to the earliest MinStartTime of its ready entries and the
                            // selection is tried once more; a second empty result stops the
                            // search.
                            foreach (BaseMachine machine in MachineList)
                            {
                                if (machine.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone))
                                {
                                    machine.availableTime = machine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone).Min(x => x.MinStartTime);
                                }
                            }
                            if (!selectPreReqDoneAndNotInPassiveMachines(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref firstAvailableMachineList))
                            {
                                break;
                            }
                            else if (firstAvailableMachineList.Count == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Ready active machines exist, all at time T. If a ready passive machine
                        // wakes strictly before T, the candidates are replaced by the ready
                        // passive machines waking at or before T. Otherwise the ready passive
                        // machines waking exactly at T are added. In both cases they are
                        // reactivated with their own wake-up time.
                        DateTime firstAvailableMachineAvailableTime = firstAvailableMachineList.First().availableTime;
                        Dictionary<BaseMachine, DateTime> updatePPMachinesForAvt = null;
                        if (PassiveMachineAndNewAvailabledatetimeDic.Any(m => m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value < firstAvailableMachineAvailableTime))
                        {
                            updatePPMachinesForAvt = PassiveMachineAndNewAvailabledatetimeDic.Where(m => m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value <= firstAvailableMachineAvailableTime).ToDictionary(x => x.Key, x => x.Value);
                            firstAvailableMachineList.Clear();
                            foreach (KeyValuePair<BaseMachine, DateTime> kVP in updatePPMachinesForAvt)
                            {
                                kVP.Key.availableTime = kVP.Value;
                                PassiveMachineAndNewAvailabledatetimeDic.Remove(kVP.Key);
                            }
                            firstAvailableMachineList.AddRange(updatePPMachinesForAvt.Keys);
                        }
                        else
                        {
                            updatePPMachinesForAvt = PassiveMachineAndNewAvailabledatetimeDic.Where(m => m.Key.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone) && m.Value == firstAvailableMachineAvailableTime).ToDictionary(x => x.Key, x => x.Value);
                            if (updatePPMachinesForAvt.Count > 0)
                            {
                                foreach (KeyValuePair<BaseMachine, DateTime> kVP in updatePPMachinesForAvt)
                                {
                                    kVP.Key.availableTime = kVP.Value;
                                    PassiveMachineAndNewAvailabledatetimeDic.Remove(kVP.Key);
                                }
                                firstAvailableMachineList.AddRange(updatePPMachinesForAvt.Keys);
                            }
                        }
                    }

                    // For each candidate machine, the usable entries are the ready ones whose
                    // MinStartTime is not after the machine's availableTime. They are narrowed by
                    // RangeDayCount and then passed to
                    // FindCandidateJobUsageAndAvailableTimesAndPrepareProperties, which may remove
                    // more.
                    foreach (BaseMachine firstAvailableMachine in firstAvailableMachineList)
                    {
                        try
                        {
                            // Computed before any filtering, so a machine left without candidates
                            // can be parked until its earliest ready entry could start.
                            DateTime minAvailableTimeOfTheMachineOprmisWhichisPreReqDone = firstAvailableMachine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone).Min(x => (x.MinStartTime));
                            List<BaseOperationProdResourceMachineInfo> oprmiList = firstAvailableMachine.OperationProdResourceMachineInfos.Where(x => x.isPreRequirementDone && x.MinStartTime <= firstAvailableMachine.availableTime).ToList();
                            int oprmiCount = oprmiList.Count;
                            if (oprmiCount > 0)
                            {
                                DateTime minDeliveryDate = oprmiList.Min(x => x.Job.ProductionOrder.Clc_DeliveryDate);
                                // Example with RangeDayCount 365: if the earliest delivery among
                                // the entries is on day 0, an entry due on day 400 is dropped and
                                // one due on day 300 stays.
                                oprmiList = oprmiList.Where(x => x.Job.ProductionOrder.Clc_DeliveryDate <= minDeliveryDate.AddDays(RangeDayCount)).ToList();
                                FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref oprmiList, firstAvailableMachine);
                                oprmiCount = oprmiList.Count;
                                if (oprmiCount > 0)
                                {
                                    isOprmiFound = true;
                                    OperationProdResourceMachineInfoList.AddRange(oprmiList);
                                }
                            }
                            // A machine already parked keeps its earlier wake-up time; the test
                            // compares machine codes, not references.
                            if (oprmiCount == 0 && !PassiveMachineAndNewAvailabledatetimeDic.Keys.Any(x => x.code == firstAvailableMachine.code))
                            {
                                PassiveMachineAndNewAvailabledatetimeDic.Add(firstAvailableMachine, minAvailableTimeOfTheMachineOprmisWhichisPreReqDone);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new BaseAlgorithmException(firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesinin üzerindeki işlere en erken ne zaman başlayabileceğinin belirlenmesinde hata", "FindFirstAvailableMachine", ex);
                        }
                    }
                } while (!isOprmiFound);

                BaseMachine OprmiCheckRequiredMachine = null;
                // Among all collected entries, OrderListAndSelectFirstAvailableMachineCode picks
                // one machine code, and the matching BaseMachine is taken from the last pass's
                // candidates. Unless selectMultiMachine is set, the ref list is cut down to that
                // machine's entries, so the caller receives the machine and exactly the entries to
                // schedule on it.
                if (OperationProdResourceMachineInfoList.Count > 0)
                {
                    string tmpMacCode = OrderListAndSelectFirstAvailableMachineCode(OperationProdResourceMachineInfoList);
                    OprmiCheckRequiredMachine = firstAvailableMachineList.FirstOrDefault(x => x.code == tmpMacCode);
                    if (!selectMultiMachine)
                    {
                        OperationProdResourceMachineInfoList = OperationProdResourceMachineInfoList.Where(x => x.MachineItem.Machine.Code == tmpMacCode).ToList();
                    }
                }
                return OprmiCheckRequiredMachine;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Bir iş çizelgelemek için en erken uygun olacak makinenin bulunması işleminde hata", "FindFirstAvailableMachine", ex);
            }
        }

        /// <summary>
        /// Fills a new list with the earliest ready machines, ready meaning that at least one entry
        /// has its prerequisites met. Active ready machines win: those whose availableTime equals
        /// the minimum. When every ready machine is passive, the smallest wake-up time is taken,
        /// and the ready passive machines with that time get it as availableTime while staying in
        /// the dictionary. The result is empty if that time belongs only to machines with no ready
        /// entry. Returns false only when no machine is ready.
        /// </summary>
        private bool selectPreReqDoneAndNotInPassiveMachines(List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, ref List<BaseMachine> firstAvailableMachineList)
        {
            firstAvailableMachineList = new List<BaseMachine>();
            List<BaseMachine> machinesWithPreReqDone = MachineList.Where(m => m.OperationProdResourceMachineInfos.Exists(x => x.isPreRequirementDone)).ToList();
            if (machinesWithPreReqDone.Count > 0)
            {
                machinesWithPreReqDone = machinesWithPreReqDone.Where(m => !PassiveMachineAndNewAvailabledatetimeDic.Keys.Any(x => x.code == m.code)).ToList();
                if (machinesWithPreReqDone.Count > 0)
                {                    
                    DateTime firstAvtOfMachines = machinesWithPreReqDone.Min<BaseMachine>(x => x.availableTime);
                    firstAvailableMachineList = machinesWithPreReqDone.Where(m => DateTime.Compare(m.availableTime, firstAvtOfMachines)==0).ToList();
                }
                else if (PassiveMachineAndNewAvailabledatetimeDic.Values.Count > 0)
                {
                    DateTime firstAvtOfMachines = PassiveMachineAndNewAvailabledatetimeDic.Values.Min<DateTime>(x => x);
                    firstAvailableMachineList = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.OperationProdResourceMachineInfos.Exists(o => o.isPreRequirementDone) && DateTime.Compare(x.Value, firstAvtOfMachines) == 0).Select(x => x.Key).ToList(); 
                    foreach (BaseMachine machine in firstAvailableMachineList)
                    {
                        machine.availableTime = firstAvtOfMachines;
                    }
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Tie-break among machines free at the same time: the entry with the earliest delivery
        /// date wins, then the one with the shortest setup time, and its machine code is returned.
        /// An empty list makes First throw, which is reported as BaseAlgorithmException;
        /// FindFirstAvailableMachine calls it only with at least one entry.
        /// </summary>
        protected virtual string OrderListAndSelectFirstAvailableMachineCode(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            //Tüm bu uygun makineler arasýnda bir sýralamaya gidilerek en uygun olan makineye atama yapýlýyor
            try
            {
                return OperationProdResourceMachineInfoList.OrderBy(x => x.Job.ProductionOrder.Clc_DeliveryDate).ThenBy(x => x.SetupTimeAsMilliSecond).First().MachineItem.Machine.Code;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Aynı anda uygun olacak makineler arasından verilen kriterlere göre sıralama yapılıp en uygun olanının seçilmesi işleminde hata", "OrderListAndSelectFirstAvailableMachineCode", ex);
            }
        }

        /// <summary>
        /// Hook called by FindFirstAvailableMachine for each candidate machine with its ready
        /// entries. The base version leaves the list unchanged, so all of them remain candidates.
        /// The list is passed by ref so an override may replace it.
        /// </summary>
        protected virtual void FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, BaseMachine firstAvailableMachine)
        {
        
        }

        /// <summary>
        /// After prevOprmi's operation is placed, re-times each machine that can run nextOperation.
        /// The first lot entry's EndDate from GetLotValueListUtility is the point after which the
        /// machine is searched for free time. The machine's availableTime becomes the start of the
        /// slot found, but only when its current time (passive wake-up time or availableTime) is
        /// later than EndDate. A passive machine is always taken out of the dictionary. Machine
        /// codes not in MachineList or the dictionary are ignored.
        /// </summary>
        public static void CheckPassivemachineToActive(BaseOperationProdResourceMachineInfo prevOprmi, IOperation nextOperation, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, List<BaseMachine> MachineList)
        {
            try
            {
                if (nextOperation != null)
                {
                    IMachineList macList = nextOperation.MachineList;
                    for (int i = 0; i < macList.MachineCount; i++)
                    {
                        IMachine mc = macList.GetMachine(i);
                        if (mc != null)
                        {
                            if (PassiveMachineAndNewAvailabledatetimeDic.Keys.Any(x => x.code == mc.Code))
                            {
                                // The matching pair is copied out first, so the dictionary can be
                                // changed below without disturbing the query over it.
                                Dictionary<BaseMachine, DateTime> tmpPassiveMacAndAvt = PassiveMachineAndNewAvailabledatetimeDic.Where(x => x.Key.code == mc.Code).ToDictionary(x => x.Key, x => x.Value);
                                if (tmpPassiveMacAndAvt.Count > 0)
                                {
                                    KeyValuePair<BaseMachine, DateTime> tmpMac = tmpPassiveMacAndAvt.First();
                                    List<CandidateUsageClass> CandidateJobUsageList = GetLotValueListUtility(prevOprmi.ScheduleData, prevOprmi.Job.JobItem, prevOprmi.Operation, prevOprmi.Job.Product, false, prevOprmi.Job.ProductionOrder.Number);
                                    if (CandidateJobUsageList != null && CandidateJobUsageList.Count > 0)
                                    {
                                        DateTime tmpEndDate = CandidateJobUsageList.First().EndDate;
                                        // Only a machine waiting until after EndDate is re-timed;
                                        // one already free by EndDate keeps its time.
                                        if (DateTime.Compare(tmpMac.Value, tmpEndDate) == 1)
                                        {
                                            IAvailableTime avt = null;
                                            try
                                            {
                                                avt = tmpMac.Key.AvailableTimeList.GetNextAvailableTimeAfterTime(tmpEndDate);
                                            }
                                            catch (Exception ex)
                                            {
                                                throw new BaseAlgorithmException(tmpMac.Key.SampleMachine.MachineInfo.Code + " makinesi için " + tmpEndDate.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "AfterSchedule", ex);
                                            }
                                            if (avt != null)
                                            {
                                                IOperation tmpOpPassive = tmpMac.Key.SampleMachine.OperationAfterTime(avt.StartTime);
                                                // Repeats while OperationAfterTime finds an
                                                // operation after the slot start, jumping to the
                                                // next slot after that operation's last schedule
                                                // info on this machine. The result therefore lies
                                                // past the placed operations that have a schedule
                                                // info there. The walk stops early when an operation
                                                // has no schedule info on the machine or no slot is
                                                // left; in the latter case availableTime is not
                                                // changed.
                                                while (tmpOpPassive != null && avt != null)
                                                {
                                                    IJobScheduleInfo jsi = Utils.GetLastScheduleInfoOnMachine(tmpOpPassive.ScheduleInfoList, tmpMac.Key.code, false);
                                                    if (jsi == null)
                                                    {
                                                        break;
                                                    }
                                                    avt = tmpMac.Key.AvailableTimeList.GetNextAvailableTimeAfterTime(jsi.EndDate);
                                                    tmpOpPassive = avt != null ? tmpMac.Key.SampleMachine.OperationAfterTime(avt.StartTime) : null;
                                                }
                                                if (avt != null)
                                                {
                                                    tmpMac.Key.availableTime = avt.StartTime;
                                                }
                                            }
                                        }
                                    }
                                    // Removed even when nothing was re-timed above, so the machine
                                    // becomes an ordinary candidate again with its current
                                    // availableTime.
                                    PassiveMachineAndNewAvailabledatetimeDic.Remove(tmpMac.Key);
                                }
                            }
                            else
                            {
                                BaseMachine tmpMac = MachineList.Where(x => x.code == mc.Code).FirstOrDefault();
                                if (tmpMac != null)
                                {
                                    List<CandidateUsageClass> CandidateJobUsageList = GetLotValueListUtility(prevOprmi.ScheduleData, prevOprmi.Job.JobItem, prevOprmi.Operation, prevOprmi.Job.Product, false, prevOprmi.Job.ProductionOrder.Number);
                                    if (CandidateJobUsageList != null && CandidateJobUsageList.Count > 0)
                                    {
                                        DateTime tmpEndDate = CandidateJobUsageList.First().EndDate;
                                        if (DateTime.Compare(tmpMac.availableTime, tmpEndDate) == 1)
                                        {
                                            IAvailableTime avt = null;
                                            try
                                            {
                                                avt = tmpMac.AvailableTimeList.GetNextAvailableTimeAfterTime(tmpEndDate);
                                            }
                                            catch (Exception ex)
                                            {
                                                throw new BaseAlgorithmException(tmpMac.SampleMachine.MachineInfo.Code + " makinesi için " + tmpEndDate.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "AfterSchedule", ex);
                                            }
                                            if (avt != null)
                                            {
                                                IOperation tmpOpPassive = tmpMac.SampleMachine.OperationAfterTime(avt.StartTime);
                                                // Same slot walk as for passive machines, applied to
                                                // a machine that is already active.
                                                while (tmpOpPassive != null && avt != null)
                                                {
                                                    IJobScheduleInfo jsi = Utils.GetLastScheduleInfoOnMachine(tmpOpPassive.ScheduleInfoList, tmpMac.code, false);
                                                    if (jsi != null)
                                                    {
                                                        avt = tmpMac.AvailableTimeList.GetNextAvailableTimeAfterTime(jsi.EndDate);
                                                        tmpOpPassive = avt != null ? tmpMac.SampleMachine.OperationAfterTime(avt.StartTime) : null;
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (avt != null)
                                                {
                                                    tmpMac.availableTime = avt.StartTime;
                                                }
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
                throw new BaseAlgorithmException("Uygun zamanı olmasına rağmen üzerinde yapılabilecek işlerin ön ihtiyaçları henüz karşılanmadığı için beklemede olan makinelerin tekrar kontrol edilmesi sırasında hata", "CheckPassivemachineToActive", ex);
            }
        }

        /// <summary>
        /// Bookkeeping after the entries in SimultaneouslyProductJobOperationList were placed on
        /// firstAvailableMachine, whose available time is advanced first. For each entry whose
        /// operation is now scheduled, unless forScheduledandNotFinished is set, all sibling
        /// entries leave their machines and empty passive machines are dropped. Prerequisites are
        /// then rechecked for the next operation of the job, or for parent jobs after the last
        /// operation, for parents of shared children, and for orders listed in itemProdOrderHt.
        /// Every entry then updates incompatible-pair and resource start times.
        /// </summary>
        public static void AfterSchedule(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> SimultaneouslyProductJobOperationList, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, bool forScheduledandNotFinished)
        {
            try
            {
                firstAvailableMachine.UpdateMachineAvailableTimeAfterSchedule(firstAvailableMachine.availableTime);
                foreach (BaseOperationProdResourceMachineInfo oprmi in SimultaneouslyProductJobOperationList)
                {
                    if (oprmi.Operation.IsScheduled && !forScheduledandNotFinished)
                    {
                        // Progress line written through Utils.WriteToFile with the production
                        // order number and the current time.
                        Utils.WriteToFile(oprmi.Job.ProductionOrder.Number + " çizelgelendi [" + DateTime.Now + "]");
                        // Siblings of the placed operation on other machines are no longer
                        // candidates, so they leave their machines' lists.
                        foreach (BaseOperationProdResourceMachineInfo oprmiTmp in oprmi.OperationItem.siblingOprmiList)
                        {
                            oprmiTmp.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmiTmp);
                        }
                        // A passive machine whose candidate list is now empty has nothing left to
                        // wake for, so it leaves the dictionary; ToList avoids changing the
                        // dictionary while it is being enumerated.
                        foreach (BaseMachine machine in PassiveMachineAndNewAvailabledatetimeDic.Keys.Where(x => x.OperationProdResourceMachineInfos.Count == 0).ToList())
                        {
                            PassiveMachineAndNewAvailabledatetimeDic.Remove(machine);
                        }
                        if (oprmi.isLastOprOnJobOperationList)
                        {
                            FindParentsAndCheckPreRequriments(JobList, oprmi, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                        }
                        else
                        {                            
                            // Finds the placed operation's position in the job by matching
                            // OperationItem. Then the machines of the following operation are
                            // re-timed and that operation's siblings are rechecked; nothing
                            // happens when the placed operation is last in the list.
                            Operation scheduledOperation = oprmi.Job.OperationList.FirstOrDefault(y => y.OperationItem == oprmi.Operation);
                            if(scheduledOperation != null)
                                {
                                int tmpIndex = oprmi.Job.OperationList.IndexOf(scheduledOperation);
                                if (tmpIndex>-1 && tmpIndex+1<oprmi.Job.OperationList.Count)
                                {
                                    Operation operation = oprmi.Job.OperationList[tmpIndex+1];
                                    CheckPassivemachineToActive(oprmi, operation.OperationItem, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                                    isPreRequirementDoneControl(operation.siblingOprmiList);                                    
                                }
                            }                                                        
                        }

                        FindParentsOfSameChildsAndCheckPreRequriments(JobList, oprmi);

                        // UsedItemCodeAndRefCount lists the item codes the operation used, and
                        // itemProdOrderHt maps an item code to a Hashtable keyed by production
                        // order numbers. Entries of those orders on every machine are rechecked
                        // with controlAgain true, so readiness already granted is recomputed as
                        // well.
                        foreach (string ScheduledItemCode in oprmi.OperationItem.UsedItemCodeAndRefCount.Keys)
                        {
                            foreach (BaseMachine machine in MachineList)
                            {
                                isPreRequirementDoneControl(machine.OperationProdResourceMachineInfos.Where(x => (itemProdOrderHt.ContainsKey(ScheduledItemCode) && ((Hashtable)itemProdOrderHt[ScheduledItemCode]).ContainsKey(x.Job.ProductionOrder.Number))).ToList(), true);
                            }
                        }     
                    } 
                    // Runs for every entry in the list, scheduled or not, as do the resource
                    // updates below.
                    UpdateCanNotProducedTogetherStartTime(MachineList, oprmi, firstAvailableMachine);
                   
                    // For each production resource the entry uses: if none of it is free for the
                    // whole span from the entry's start to its completion, the next slot after the
                    // entry's start is taken from the slots for a quantity of 1. Every entry on
                    // every machine that uses the same resource code then gets that slot's start
                    // passed to MinStartTimeForProdResourcesAvailablity.UpdateValue.
                    foreach (ProdResourceClass prodResItem in oprmi.ProdResourceItems)
                    {
                        if (prodResItem.ProdResource.HowManyAvailableBetween(oprmi.StartTime, oprmi.CompletionTime) == 0)
                        {
                            IAvailableTimeList avtForProdRes = prodResItem.ProdResource.AvailableTimesForQuantity(1);
                            if (avtForProdRes != null)
                            {
                                IAvailableTime nextAvailableTime = null;

                                try
                                {
                                    nextAvailableTime = avtForProdRes.GetNextAvailableTimeAfterTime(oprmi.StartTime);
                                }
                                catch (Exception ex)
                                {
                                    throw new BaseAlgorithmException(prodResItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + oprmi.StartTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "AfterSchedule", ex);
                                }

                                if (nextAvailableTime != null)
                                {
                                    string prodResCode = prodResItem.ProdResourceCode;
                                    foreach (BaseMachine machine in MachineList)
                                    {
                                        foreach (BaseOperationProdResourceMachineInfo oprmiTc in machine.OperationProdResourceMachineInfos.Where(x => x.ProdResourceItems.Exists(pr => pr.ProdResourceCode == prodResCode)).ToList())
                                        {
                                            oprmiTc.MinStartTimeForProdResourcesAvailablity.UpdateValue(nextAvailableTime.StartTime);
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
                // The rethrown message names the machine and the first entry when the list has
                // one; an empty list gets a generic message.
                if (SimultaneouslyProductJobOperationList.Count > 0)
                {
                    BaseOperationProdResourceMachineInfo tmpOprmi = SimultaneouslyProductJobOperationList.First();
                    throw new BaseAlgorithmException(firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesine çizelgelenen " + tmpOprmi.Job.ProductionOrder.Number + " numaralı işemrinin " + tmpOprmi.OperationItem.OperationItem.Code + " kodlu operasyonun çizelgeleme sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterSchedule", ex);
                }
                else
                {
                    throw new BaseAlgorithmException("İşin çizelgelenmesi sonucu etkilediği makine, kaynak, ön ihtiyaçlar ile ilgili güncelleme işlemleri sırasında hata", "AfterSchedule", ex);
                }
            }
        }


        /// <summary>
        /// Every production order and every document the operation drew from may feed parent jobs.
        /// The first operations of those parents are rechecked through
        /// FindParentsOverParentsPreReq. Order keys not found in JobList are skipped.
        /// </summary>
        public static void FindParentsOfSameChildsAndCheckPreRequriments(Dictionary<string, Job> JobList, BaseOperationProdResourceMachineInfo oprmi)
        {
            foreach (string productionOrderkey in oprmi.OperationItem.UsedProdOrderKeyAndRefCount.Keys)
            {
                Job mainJob = null;
                JobList.TryGetValue(productionOrderkey, out mainJob);
                if (mainJob != null)
                {                            
                    IParentsPreRequirementList prl = mainJob.JobItem.ParentsPreRequirementList;
                    FindParentsOverParentsPreReq(JobList, prl);
                }
            }
            
            foreach (UsedDocumentRef usedDocumentRef in oprmi.OperationItem.UsedDocumentKeyAndRefCount.Values)
            {
                // Each document the operation drew from has its own ParentsPreRequirementList,
                // walked in the same way.
                IParentsPreRequirementList prl = usedDocumentRef.Document.ParentsPreRequirementList;
                FindParentsOverParentsPreReq(JobList, prl);                
            }
        }

        /// <summary>
        /// For each parent prerequisite in prl, looks up the parent job in JobList by
        /// Utils.GetListKey. If its first operation is unscheduled and has sibling entries, the
        /// first sibling runs the full prerequisite check, and its flag and MinStartTime are copied
        /// to the other siblings so that all machines of that operation agree. Only the first
        /// operation is rechecked, and the count is read once before the loop.
        /// </summary>
        private static void FindParentsOverParentsPreReq(Dictionary<string, Job> JobList, IParentsPreRequirementList prl)
        {
            for (int i = 0, j = prl.ParentsPreRequirementCount; i < j; i++)
            {
                IPreRequirement ppr = prl.GetParentsPreRequirement(i);
                if (ppr != null)
                {
                    IJob pprJ = ppr.PreRequirementList.Job;
                    Job jobProp = null;
                    JobList.TryGetValue(Utils.GetListKey(pprJ), out jobProp);
                    if (jobProp != null && jobProp.OperationList.Count > 0)
                    {
                        Operation firstOp = jobProp.OperationList.ElementAt(0);
                        if (!firstOp.OperationItem.IsScheduled && firstOp.siblingOprmiList.Count > 0)
                        {
                            BaseOperationProdResourceMachineInfo oprmiBase = firstOp.siblingOprmiList.ElementAt(0);                                                        
                            oprmiBase.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true);

                            foreach (BaseOperationProdResourceMachineInfo oprmi in firstOp.siblingOprmiList)
                            {
                                oprmi.isPreRequirementDone = oprmiBase.isPreRequirementDone;
                                oprmi.MinStartTimeForPreRequirements.UpdateValue(oprmiBase.MinStartTime);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same recheck for the parents of the job whose last operation was just placed. In
        /// addition, when a parent's first operation becomes ready, its machines are re-timed
        /// through CheckPassivemachineToActive, with oprmi as the producing entry.
        /// </summary>
        public static void FindParentsAndCheckPreRequriments(Dictionary<string, Job> JobList, BaseOperationProdResourceMachineInfo oprmi, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, List<BaseMachine> MachineList)
        {
            IParentsPreRequirementList prl = oprmi.Job.JobItem.ParentsPreRequirementList;            
            for (int i = 0, j = prl.ParentsPreRequirementCount; i < j; i++)
            {
                IPreRequirement ppr = prl.GetParentsPreRequirement(i);
                if (ppr != null)
                {
                    IJob pprJ = ppr.PreRequirementList.Job;
                    Job jobProp = null;
                    JobList.TryGetValue(Utils.GetListKey(pprJ), out jobProp);
                    if (jobProp != null && jobProp.OperationList.Count > 0)
                    {
                        Operation firstOp = jobProp.OperationList.ElementAt(0);
                        if (!firstOp.OperationItem.IsScheduled && firstOp.siblingOprmiList.Count > 0)
                        {
                            BaseOperationProdResourceMachineInfo oprmiBase = firstOp.siblingOprmiList.ElementAt(0);

                            oprmiBase.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true);

                            foreach (BaseOperationProdResourceMachineInfo tmpOprmi in firstOp.siblingOprmiList)
                            {
                                tmpOprmi.isPreRequirementDone = oprmiBase.isPreRequirementDone;
                                tmpOprmi.MinStartTimeForPreRequirements.UpdateValue(oprmiBase.MinStartTime);
                            }
                           
                            // The machines of the parent's first operation are re-timed only once
                            // it is ready; otherwise they keep their current state.
                            if (oprmiBase.isPreRequirementDone)
                            {
                                CheckPassivemachineToActive(oprmi, firstOp.OperationItem, PassiveMachineAndNewAvailabledatetimeDic, MachineList);
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// After oprmi is placed, every entry on every machine that could start before oprmi
        /// completes is tested with oprmi.Operation.CanProducedTogether for its machine, operation
        /// and product. For each pair that may not run together, the entry's old
        /// MinStartTimeForCanProducibleTogether value is recorded in oprmi's dictionary, and the
        /// value is then updated with oprmi's CompletionTime.
        /// </summary>
        private static void UpdateCanNotProducedTogetherStartTime(List<BaseMachine> MachineList, BaseOperationProdResourceMachineInfo oprmi, BaseMachine firstAvailableMachine)
        {
            // The dictionary is emptied first, so after this call it holds only the changes made
            // by this placement.
            oprmi.ClearCanProducibleTogetherOprmiDic();
            foreach (BaseMachine machine in MachineList)
            {                
                foreach (BaseOperationProdResourceMachineInfo tmpOprmi in machine.OperationProdResourceMachineInfos)
                {
                    // DateTime.Compare returning 1 means oprmi completes strictly after the other
                    // entry's earliest start, so the two would overlap if that entry started as
                    // early as allowed.
                    if (DateTime.Compare(oprmi.CompletionTime, tmpOprmi.MinStartTime) == 1)
                    {
                        // Machine codes are parsed with int.Parse, so a non-numeric machine code
                        // throws FormatException here.
                        int tmpMachineCode = int.Parse(oprmi.MachineItem.Machine.Code);
                        int tmpMachineCodeRef = int.Parse(tmpOprmi.MachineItem.Machine.Code);
                        bool isOprProducibleToPaired = oprmi.Operation.CanProducedTogether(tmpMachineCode, tmpOprmi.Operation.Code, tmpMachineCodeRef, tmpOprmi.Job.Product.Code, tmpOprmi.Job.Product.ConfigCode);

                        if (!isOprProducibleToPaired)
                        {
                            oprmi.AddToUpdatedCanProducibleTogetherOprmiDic(tmpOprmi, tmpOprmi.MinStartTimeForCanProducibleTogether.value);
                            tmpOprmi.MinStartTimeForCanProducibleTogether.UpdateValue(oprmi.CompletionTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks each ready entry on every machine to compute its earliest start from its resource
        /// items; entries still waiting for prerequisites are skipped.
        /// </summary>
        public static void findFirstMinStartTimesOverProdResourceItems(List<BaseMachine> MachineList)
        {
            try
            {
                foreach (BaseMachine machine in MachineList)
                {
                    foreach (BaseOperationProdResourceMachineInfo oprmi in machine.OperationProdResourceMachineInfos)
                    {
                        if (oprmi.isPreRequirementDone)
                        {
                            oprmi.findFirstMinStartTimeOverProdResourceItems();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Bir işin kullanılacak kaynağından dolayı başlayabileceği en erken zamanı hesaplama işleminde hata", "findFirstMinStartTimesOverProdResourceItems", ex);
            }
        }


        /// <summary>
        /// Tests whether the window from startDate to endDate on Machine collides with scheduled
        /// work or with production resources that are short. On a collision it sets BaseTime to the
        /// time from which a retry makes sense. Scheduled work is checked first, and a collision
        /// there returns at once. BaseTime is left unchanged when false is returned.
        /// </summary>
        public static bool IsItInScheduledJob(IMachine Machine, List<ProdResourceClass> ProdResourceItems, DateTime startDate, DateTime endDate, ref DateTime BaseTime)
        {
            try
            {
                bool isExist = false;
                IOperation opBF = null;
                IOperation opAF = null;
                // An operation after startDate collides when its first schedule info on this
                // machine becomes unavailable no later than endDate. BaseTime is then the
                // availability end of its last schedule info on the machine, or the operation's
                // completion if it has none.
                opAF = Machine.OperationAfterTime(startDate);
                if (opAF != null)
                {
                    IJobScheduleInfo jsInfo = Utils.GetFirstScheduleInfoOnMachine(opAF.ScheduleInfoList, Machine.Code, true);
                    if (jsInfo != null && jsInfo.StartDateForAvailability <= endDate)
                    {
                        isExist = true;
                        jsInfo = Utils.GetLastScheduleInfoOnMachine(opAF.ScheduleInfoList, Machine.Code, true);
                        if (jsInfo != null)
                        {
                            BaseTime = jsInfo.EndDateForAvailability;
                        }
                        else
                        {
                            BaseTime = opAF.CompletionTime;
                        }
                        return isExist;
                    }
                }
                // Otherwise, an operation before endDate collides when its last schedule info on
                // the machine stays unavailable past startDate; BaseTime is that availability end.
                opBF = Machine.OperationBeforeTime(endDate);
                if (opBF != null)
                {
                    IJobScheduleInfo jsCB = Utils.GetLastScheduleInfoOnMachine(opBF.ScheduleInfoList, Machine.Code, true);
                    if (jsCB.EndDateForAvailability > startDate)
                    {
                        isExist = true;
                        BaseTime = jsCB.EndDateForAvailability;
                        return isExist;
                    }
                }
                
                //**************** Prod Resource Kullanýlýyorsa Ekstra Kontrol Yapýlýyor ****************
                if (ProdResourceItems != null)
                {
                    // For a resource with fewer free units in the window than
                    // RequiredProdResourceCount, the slots returned for that count are walked from
                    // startDate until one ends at or after endDate, and BaseTime is its start.
                    // Example: window 08:00-12:00 with slots 09:00-11:00 and 13:00-17:00: the
                    // first ends before 12:00, so BaseTime becomes 13:00. Running out of slots
                    // throws. With several short resources, the last one checked sets BaseTime.
                    foreach (ProdResourceClass prodResourceItem in ProdResourceItems)
                    {
                        if (prodResourceItem.ProdResource.HowManyAvailableBetween(startDate, endDate) < prodResourceItem.RequiredProdResourceCount)
                        {
                            IAvailableTimeList availableTimeList = prodResourceItem.ProdResource.AvailableTimesForQuantity(prodResourceItem.RequiredProdResourceCount);
                            if (availableTimeList != null)
                            {
                                IAvailableTime availableTime = availableTimeList.GetNextAvailableTimeAfterTime(startDate);
                                if (availableTime != null)
                                {
                                    while (DateTime.Compare(availableTime.EndTime, endDate) == -1)
                                    {
                                        DateTime prevEndTime = availableTime.EndTime;
                                        availableTime = availableTimeList.GetNextAvailableTimeAfterTime(prevEndTime);
                                        if (availableTime == null)
                                        {
                                            throw new BaseAlgorithmException(prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + prevEndTime.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                                        }
                                    }
                                    isExist = true;
                                    BaseTime = availableTime.StartTime;
                                }
                                else
                                {
                                    throw new BaseAlgorithmException(prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + startDate.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "IsItInScheduledJob");
                                }
                            }
                            else
                            {
                                throw new BaseAlgorithmException(prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "IsItInScheduledJob");  
                            }                        
                        }
                    }
                }
                return isExist;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(startDate.ToString() + " ile " + endDate.ToString() + " zamanları mevcut çizelgelenmiş bir işin arasında olup olmadığı kontrolu sırasında hata", "AnyScheduledJobBeetwenDatetimes", ex);            
            }
        }
        

        /// <summary>
        /// Lighter form of IsItInScheduledJob. A collision exists when the operation after
        /// startDate has its last schedule info on the machine ending its availability before
        /// endDate, and BaseTime is that end. For a short resource, BaseTime is the start of the
        /// first slot after startDate for the required count, with no check against endDate; the
        /// last short resource checked sets BaseTime.
        /// </summary>
        public static bool AnyScheduledJobBeetwenDatetimes(IMachine Machine, List<ProdResourceClass> ProdResourceItems, DateTime startDate, DateTime endDate, ref DateTime BaseTime)
        {
            try
            {
                bool isExist = false;
                IOperation opAF = null;
                opAF = Machine.OperationAfterTime(startDate);
                if (opAF != null)
                {
                    IJobScheduleInfo jsInfo = Utils.GetLastScheduleInfoOnMachine(opAF.ScheduleInfoList, Machine.Code, true);
                    if (jsInfo != null && jsInfo.EndDateForAvailability < endDate)
                    {
                        isExist = true;
                        BaseTime = jsInfo.EndDateForAvailability;                        
                        return isExist;
                    }
                }

                //**************** Prod Resource Kullanýlýyorsa Ekstra Kontrol Yapýlýyor ****************
                if (ProdResourceItems != null)
                {
                    foreach (ProdResourceClass prodResourceItem in ProdResourceItems)
                    {
                        if (prodResourceItem.ProdResource.HowManyAvailableBetween(startDate, endDate) < prodResourceItem.RequiredProdResourceCount)
                        {
                            IAvailableTimeList availableTimeList = prodResourceItem.ProdResource.AvailableTimesForQuantity(prodResourceItem.RequiredProdResourceCount);
                            if (availableTimeList != null)
                            {
                                IAvailableTime availableTime = availableTimeList.GetNextAvailableTimeAfterTime(startDate);
                                if (availableTime != null)
                                {
                                    isExist = true;
                                    BaseTime = availableTime.StartTime;
                                }
                                else
                                {
                                    throw new BaseAlgorithmException(prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağı için " + startDate.ToString() + " tarihinden sonraki uygunluk zamanının bulunması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                                }
                            }
                            else
                            {
                                throw new BaseAlgorithmException(prodResourceItem.ProdResource.ProductionResourceInfo.Name + " kaynağının uygunluk zamanlarının oluşturulması işleminde hata", "AnyScheduledJobBeetwenDatetimes");
                            }
                        }
                    }
                }
                return isExist;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(startDate.ToString() + " ile " + endDate.ToString() + " zamanların arasında mevcut çizelgelenmiş bir işin olup olmadığı kontrolu sırasında hata", "AnyScheduledJobBeetwenDatetimes", ex); 
            }
        }        
        

        /// <summary>
        /// Next date goods can leave for the subcontractor after pDate. The next departure logistic
        /// entry is turned into a date and moved to the start of the next free slot in
        /// pAvailableTimeList; if no slot follows, the logistic date itself is returned.
        /// </summary>
        public static DateTime GetNextDepartureDateOfSubContractor(IMachine pMachine,IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetNextDateOfSubContractor(pMachine, pAvailableTimeList, pDate, NextDepartureSubContractorLogisticAfterTime(pMachine, pDate));
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonraki fasona gönderim tarihinin bulunması sırasında hata", "GetNextDepartureDateOfSubContractor", ex);
            }
        }

        /// <summary>
        /// Next arrival date after pDate, found the same way from the machine's arrival logistic
        /// list.
        /// </summary>
        public static DateTime GetNextArrivalDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetNextDateOfSubContractor(pMachine, pAvailableTimeList, pDate, NextArrivalSubContractorLogisticAfterTime(pMachine, pDate));
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonraki ürünlerin fasondan dönüş tarihinin bulunması sırasında hata", "GetNextArrivalDateOfSubContractor", ex);
            }        
        }

        /// <summary>
        /// Previous departure date before pDate. The previous departure entry is turned into a date
        /// and moved back to the end of the last free slot before it, or the date itself is
        /// returned if there is no such slot.
        /// </summary>
        public static DateTime GetPrevDepartureDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetPrevDateOfSubContractor(pMachine, pAvailableTimeList, pDate, PrevDepartureSubContractorLogisticBeforeTime(pMachine, pDate));
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından önceki fasona ürün gönderim tarihinin bulunması sırasında hata", "GetPrevDepartureDateOfSubContractor", ex);
            }
        }

        /// <summary>
        /// Previous arrival date before pDate, found the same way from the arrival logistic list.
        /// </summary>
        public static DateTime GetPrevArrivalDateOfSubContractor(IMachine pMachine,  IAvailableTimeList pAvailableTimeList, DateTime pDate)
        {
            try
            {
                return GetPrevDateOfSubContractor(pMachine, pAvailableTimeList, pDate, PrevArrivalSubContractorLogisticBeforeTime(pMachine, pDate));                
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından önceki ürünlerin fasondan dönüş tarihinin bulunması sırasında hata", "GetPrevArrivalDateOfSubContractor", ex);
            }
        }

        /// <summary>
        /// Turns the logistic entry into a date at or after pDate, then moves it forward to the
        /// start of the next free slot in the list.
        /// </summary>
        private static DateTime GetNextDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate, ISubcontractorLogistic nextSubContractorLogistic)
        {
            DateTime resultDate = GetDateFromSubContractorLogisticAfterTime(nextSubContractorLogistic, pDate);
            IAvailableTime avt = pAvailableTimeList.GetNextAvailableTimeAfterTime(resultDate);
            return avt != null ? avt.StartTime : resultDate;
        }

        /// <summary>
        /// Turns the logistic entry into a date before pDate, then moves it back to the end of the
        /// previous free slot in the list.
        /// </summary>
        private static DateTime GetPrevDateOfSubContractor(IMachine pMachine, IAvailableTimeList pAvailableTimeList, DateTime pDate, ISubcontractorLogistic preSubContractorLogistic)
        {
            DateTime resultDate = GetDateFromSubContractorLogisticBeforeTime(preSubContractorLogistic, pDate);
            IAvailableTime avt = pAvailableTimeList.GetPrevAvailableTimeBeforeTime(resultDate);
            return avt != null ? avt.EndTime : resultDate;
        }

        /// <summary>
        /// Fasondaki ürünlerin planlama ve gerçekleþme sürelerindeki kayýtlý(mesela  "Pazar_II_20:51" kayýtlý)
        /// tarihin parçalarýný alýp güncel tarih ile ilgili parçalarýn yerdeðiþtirmesini yapýp
        /// Fasondan ürünlerin geliþ ve dönüþ tarihini bulmakta kullandýk.
        /// </summary>
        /// <param name="nextDepartureSubContractorLogistic"></param>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public static DateTime GetDateFromSubContractorLogisticAfterTime(ISubcontractorLogistic nextDepartureSubContractorLogistic, DateTime pDate)
        {
            // Entry weekdays use the same numbering as System.DayOfWeek, since they are compared
            // with its int value. If the entry's weekday is later this week, or it is today with a
            // time not before pDate's, or today with WeekIndex above 0, it lands this week;
            // otherwise next week. Example: pDate Wednesday 14:00, entry Monday 09:00, WeekIndex
            // 0: 1 is before 3, so 1 + 7 - 3 = 5 days are added, giving next Monday 09:00. A null
            // entry returns pDate unchanged.
            DateTime tmpResultDate = pDate;
            if (nextDepartureSubContractorLogistic != null)
            {
                if (nextDepartureSubContractorLogistic.DayOfWeek > (int)pDate.DayOfWeek || (nextDepartureSubContractorLogistic.DayOfWeek == (int)pDate.DayOfWeek && ((nextDepartureSubContractorLogistic.WeekIndex == 0 && TimeSpan.Compare(nextDepartureSubContractorLogistic.Time.TimeOfDay, pDate.TimeOfDay) > -1) || (nextDepartureSubContractorLogistic.WeekIndex > 0))))
                {
                    tmpResultDate = pDate.AddDays(nextDepartureSubContractorLogistic.DayOfWeek - (int)pDate.DayOfWeek);                     
                    tmpResultDate = tmpResultDate.Date + nextDepartureSubContractorLogistic.Time.TimeOfDay;
                }
                else
                {
                    tmpResultDate = pDate.AddDays(nextDepartureSubContractorLogistic.DayOfWeek + 7 - (int)pDate.DayOfWeek);                     
                    tmpResultDate = tmpResultDate.Date + nextDepartureSubContractorLogistic.Time.TimeOfDay;
                }
            }
            // The WeekIndex shift is applied after the weekday placement, so a WeekIndex of 1
            // pushes the found date one more week ahead.
            return nextDepartureSubContractorLogistic != null ? tmpResultDate.AddDays(nextDepartureSubContractorLogistic.WeekIndex * 7) : tmpResultDate;
        }

        /// <summary>
        /// Logistic date before pDate, built on the After method: if its result equals pDate it is
        /// kept, otherwise one week is taken off, and then WeekIndex weeks are added. Example with
        /// WeekIndex 0: pDate Wednesday 14:00 and entry Monday 09:00 give next Monday 09:00 from
        /// the After method, which differs from pDate, so the result is this week's Monday 09:00.
        /// </summary>
        public static DateTime GetDateFromSubContractorLogisticBeforeTime(ISubcontractorLogistic prevDepartureSubContractorLogistic, DateTime pDate)
        {
            DateTime tmpResultDate = pDate;
            DateTime resultDatetmp = GetDateFromSubContractorLogisticAfterTime(prevDepartureSubContractorLogistic, pDate);
            if (DateTime.Compare(resultDatetmp, pDate) == 0)
            {
                tmpResultDate = resultDatetmp;
            }
            else
            {
                tmpResultDate = resultDatetmp.AddDays(-7);
            }
            return prevDepartureSubContractorLogistic != null ? tmpResultDate.AddDays(prevDepartureSubContractorLogistic.WeekIndex * 7) : tmpResultDate;
        }

        /// <summary>
        /// MachineCode'u verilen fason kaynaklarýn
        /// günlük hareket planýnýdan birisini temsil eden MachineDayStart-DayEndDate aralýðýnda en uygun  (bir sonraki) 
        /// gönderim tarihi ve zamanýnýn bulunmasý.
        /// </summary>
        /// <param name="pMachine"></param>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public static ISubcontractorLogistic NextDepartureSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate)
        {
            // Looks the entry up in the machine's departure list; any failure, including a missing
            // list, is rethrown as BaseAlgorithmException with pDate in the message.
            try
            {
                return NextSubContractorLogisticAfterTime(pMachine, pDate, pMachine.GetDepatureSubcontractorLogisticList());
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fasondan gidiş lojistik planının bulunması sırasında hata", "NextDepartureSubContractorLogisticAfterTime", ex);
            }
        }

        /// <summary>
        /// MachineCode'u verilen fason kaynaðýn
        /// günlük geliþ hareket planýndan birisini temsil eden  en uygun ( bir önceki) 
        /// geliþ tarihi ve zamanýnýn bulunmasý.
        /// </summary>
        /// <param name="pMachine"></param>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public static ISubcontractorLogistic PrevArrivalSubContractorLogisticBeforeTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return PrevSubContractorLogistisBeforeTime(pMachine, pDate, pMachine.GetArrivalSubcontractorLogisticList());
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fasondan gidiş lojistik planının bulunması sırasında hata", "PrevArrivalSubContractorLogisticBeforeTime", ex);
            }
        }

        /// <summary>
        /// MachineCode'u verilen fason kaynaðýn
        /// günlük dönüþ hareket planýnýdan birisini temsil eden MachineDayStart-DayEndDate aralýðýnda en uygun  (bir sonraki) 
        /// dönüþ tarihi ve zamanýnýn bulunmasý.
        /// </summary>
        /// <param name="pMachine"></param>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public static ISubcontractorLogistic NextArrivalSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return NextSubContractorLogisticAfterTime(pMachine, pDate, pMachine.GetArrivalSubcontractorLogisticList());
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fasondan dönüş lojistik planının bulunması sırasında hata", "NextArrivalSubContractorLogisticAfterTime", ex);
            }
        }

        /// <summary>
        /// MachineCode'u verilen fason kaynaðýn
        /// günlük gidiþ hareket planýndan birisini temsil eden  en uygun ( bir önceki) 
        /// gönderim tarihi ve zamanýnýn bulunmasý.
        /// </summary>
        /// <param name="pMachine"></param>
        /// <param name="pDate"></param>
        /// <returns></returns>
        public static ISubcontractorLogistic PrevDepartureSubContractorLogisticBeforeTime(IMachine pMachine, DateTime pDate)
        {
            try
            {
                return PrevSubContractorLogistisBeforeTime(pMachine, pDate, pMachine.GetDepatureSubcontractorLogisticList());
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fasondan dönüş lojistik planının bulunması sırasında hata", "PrevDepartureSubContractorLogisticBeforeTime", ex);
            }
        }

        /// <summary>
        /// Scans the entries in their stored order and returns the first that falls after pDate
        /// within the week: a later weekday, or the same weekday at a time not before pDate's. If
        /// none does, it wraps to the first entry, which then refers to next week. Example: entries
        /// Monday, Wednesday and Friday at 08:00 with pDate on Saturday give Monday. The result is
        /// the nearest next entry only if the list is sorted by weekday and time. An empty list
        /// returns null, and a null list throws.
        /// </summary>
        private static ISubcontractorLogistic NextSubContractorLogisticAfterTime(IMachine pMachine, DateTime pDate, ISubcontractorLogisticList SubcontractorLogisticList)
        {
            try
            {
                if (SubcontractorLogisticList != null)
                {
                    for (int i = 0; i < SubcontractorLogisticList.SubcontractorLogisticCount; i++)
                    {
                        ISubcontractorLogistic subcontractorLogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i);
                        if ((subcontractorLogistic.DayOfWeek > (int)pDate.DayOfWeek) || (subcontractorLogistic.DayOfWeek == (int)pDate.DayOfWeek && TimeSpan.Compare(subcontractorLogistic.Time.TimeOfDay, pDate.TimeOfDay) > -1))
                        {
                            return subcontractorLogistic;
                        }
                        else if (i == SubcontractorLogisticList.SubcontractorLogisticCount - 1)
                        {
                            subcontractorLogistic = SubcontractorLogisticList.GetSubcontractorLogistic(0);
                            return subcontractorLogistic;
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException(pMachine.MachineInfo.Code + " makinesi fason lojistik planını bulunamadı", "NextSubContractorLogisticAfterTime");                                    
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından sonrası için fason lojistik planının bulunması sırasında hata", "NextSubContractorLogisticAfterTime", ex);
            }
        }

        /// <summary>
        /// Finds the first entry strictly after pDate (on the same weekday it needs a later time)
        /// and returns the one before it; if that is the first entry, the last entry is returned,
        /// standing for the week before. When no entry is after pDate, the last entry is returned.
        /// Example: entries Monday, Wednesday and Friday at 08:00 with pDate Wednesday 10:00:
        /// Friday is the first later one, so Wednesday 08:00 is returned. An empty list returns
        /// null.
        /// </summary>
        private static ISubcontractorLogistic PrevSubContractorLogistisBeforeTime(IMachine pMachine, DateTime pDate, ISubcontractorLogisticList SubcontractorLogisticList)
        {
            try
            {
                if (SubcontractorLogisticList != null)
                {
                    for (int i = 0; i < SubcontractorLogisticList.SubcontractorLogisticCount; i++)
                    {
                        ISubcontractorLogistic subcontractorLogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i);
                        if ((subcontractorLogistic.DayOfWeek > (int)pDate.DayOfWeek) || (subcontractorLogistic.DayOfWeek == (int)pDate.DayOfWeek && TimeSpan.Compare(subcontractorLogistic.Time.TimeOfDay, pDate.TimeOfDay) == 1))
                        {
                            if (i > 0)
                            {
                                subcontractorLogistic = SubcontractorLogisticList.GetSubcontractorLogistic(i - 1);
                                return subcontractorLogistic;
                            }
                            else
                            {
                                subcontractorLogistic = SubcontractorLogisticList.GetSubcontractorLogistic(SubcontractorLogisticList.SubcontractorLogisticCount - 1);
                                return subcontractorLogistic;
                            }
                        }
                        else if (i == SubcontractorLogisticList.SubcontractorLogisticCount - 1)
                        {
                            return subcontractorLogistic;
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException(pMachine.MachineInfo.Code + " makinesi fason lojistik planını bulunamadı", "PrevSubContractorLogistisBeforeTime");                                    
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pDate.ToString() + " zamanından öncesi için fason lojistik planının bulunması sırasında hata", "PrevSubContractorLogistisBeforeTime", ex);
            }
        }
    }
}
