/*
 * Keeps one machine's scheduling state: its next free time, the candidate
 * operation-machine-resource entries built for it, and the entries already scheduled or fixed on
 * it. AddOperationProdResourceMachineInfoList creates the candidates. When a machine has resource
 * sets, each resource pair contributes its distinct unit combinations, and these are multiplied
 * across the pairs into one entry per choice. Entries come from the overridable YeniOprmiOlustur,
 * so a subclass supplies the concrete type. Assigning availableTime forces every candidate's
 * minimum start time to the new value. UpdateMachineAvailableTimeAfterSchedule moves that time to
 * the next window not taken by scheduled jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class BaseMachine
    {
        /// <summary>
        /// Supplies StartDate, the point from which the constructor searches for the machine's
        /// first free time.
        /// </summary>
        public IScheduleData ScheduleData;
        public string code;
        public IAvailableTimeList AvailableTimeList;
        /// <summary>
        /// Backing field of availableTime. The constructor writes it directly because the property
        /// setter walks OperationProdResourceMachineInfos, which is still null at that point.
        /// </summary>
        private DateTime fAvailableTime;
        public DateTime availableTime
        {
            get
            {
                return fAvailableTime;
            }
            // Every assignment, even of an unchanged value, is pushed to each candidate with
            // forceUpdate true. Their MinStartTimeForMachineAvailablity therefore follows this
            // time backwards as well as forwards.
            set
            {
                fAvailableTime = value;
                NotifyBaseMachine();
            }
        }

        private void NotifyBaseMachine()
        {
            foreach (BaseOperationProdResourceMachineInfo baseOprmi in OperationProdResourceMachineInfos)
            {
                baseOprmi.MinStartTimeForMachineAvailablity.UpdateValue(availableTime, true);
            }
        }
        /// <summary>
        /// Candidate entries this machine could run. AddOperationProdResourceMachineInfoList fills
        /// it, and NotifyBaseMachine updates each one when availableTime changes.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos;
        /// <summary>
        /// Entries committed to this machine, kept in the order
        /// ScheduleOperationProdResourceMachineInfoItem added them.
        /// GetScheduledOperationProdResourceMachineInfoAt searches this list.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> ScheduledOperationProdResourceMachineInfos;
        /// <summary>
        /// Entries for fixed operations. Every entry added here by
        /// AddOperationProdResourceMachineInfoList is also placed in
        /// OperationProdResourceMachineInfos.
        /// </summary>
        public List<BaseOperationProdResourceMachineInfo> FixOperationProdResourceMachineInfos;
        public IMachine SampleMachine;

        public BaseMachine(IScheduleData PScheduleData, IMachine pMachine)
        {
            ScheduleData = PScheduleData;
            SampleMachine = pMachine;
            AvailableTimeList = pMachine.AvailableTimes;
            code = pMachine.Code;
            // Subcontractors with limited capacity start at their next departure date. Every other
            // machine starts at the first available window after the schedule start, or at the
            // schedule start itself when no window follows it.
            if (pMachine.Type == TMachineType.mtSubcontractor && !(pMachine.InfinityCapacity))
            {
                fAvailableTime = BaseUtility.GetNextDepartureDateOfSubContractor(pMachine, AvailableTimeList, ScheduleData.StartDate);
            }
            else
            {
                IAvailableTime nat = AvailableTimeList.GetNextAvailableTimeAfterTime(ScheduleData.StartDate);
                if (nat != null)
                {
                    fAvailableTime = nat.StartTime;
                }
                else
                {
                    fAvailableTime = ScheduleData.StartDate;
                }
            }
            OperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
            ScheduledOperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
            FixOperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
        }

        /// <summary>
        /// Entries are handled in list order. Each is appended to the scheduled list before its own
        /// Schedule(true) runs, so it is already listed on this machine while it is being
        /// scheduled.
        /// </summary>
        public void ScheduleOperationProdResourceMachineInfoItem(List<BaseOperationProdResourceMachineInfo> SimultaneouslyProductJobOperationList)
        {
            foreach (BaseOperationProdResourceMachineInfo lpoprmi in SimultaneouslyProductJobOperationList)
            {
                AddToSchduedOprmiList(lpoprmi);
                lpoprmi.Schedule(true);
            }
        }

        private void AddToSchduedOprmiList(BaseOperationProdResourceMachineInfo oprmi)
        {
            ScheduledOperationProdResourceMachineInfos.Add(oprmi);
        }

        /// <summary>
        /// Builds the candidate entries for a machine with resource sets and appends them to the
        /// list passed in; the callers in this class pass the field of the same name. Within each
        /// set, every resource pair gives the distinct ways of picking RequiredProdResourceCount
        /// units, and findAllProdResourceCartesians multiplies the pairs together. Sets act as
        /// alternatives, so their results are simply appended one after another. With no sets, a
        /// single entry is made with machine priority 1.
        /// </summary>
        public void AddToOperationProdResourceMachineInfosWithProdResources(IScheduleData ScheduleData,
            Job pJobItem, Operation pOperationItem, IMachine activeJobOperationMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfos, DateTime StartTime, IProdResourceSetList eprsl)
        {
            BaseOperationProdResourceMachineInfo OPRMI;
            try
            {
                if (eprsl.ProdResourceSetCount > 0)
                {
                    // Cleared when any pair lists no resources. It is only checked after all sets
                    // are processed, so the error is raised after candidates from the other sets
                    // have already been appended.
                    var prsSetOk = true;
                    for (int i = 0; i < eprsl.ProdResourceSetCount; i++)
                    {
                        IProdResourceSet prs = eprsl.GetProdResourceSet(i);
                        if (prs != null)
                        {
                            IProdResourcePairList prpl = prs.ProdResourcePairList;
                            if (prpl != null)
                            {
                                List<List<List<ProdResourceClass>>> tmpPossibilityGrp = new List<List<List<ProdResourceClass>>>();
                                for (int j = 0; j < prpl.ProdResourcePairCount; j++)
                                {
                                    IProdResourcePair prp = prpl.GetProdResourcePair(j);
                                    if (prp != null)
                                    {
                                        IProdResourceList prl = prp.ProdResourceList;
                                        if (prl != null)
                                        {
                                            List<IProdResource> tmpProdRes = new List<IProdResource>();
                                            if (prl.ProdResourceCount > 0)
                                            {
                                                for (int k = 0; k < prl.ProdResourceCount; k++)
                                                {
                                                    var prodRes = prl.GetProdResource(k);

                                                    // A resource whose available count is below the
                                                    // pair's requirement (compared through
                                                    // Utils.CompareValue with an epsilon) aborts the
                                                    // whole build. Otherwise the resource is entered
                                                    // once per available unit. Example: X with 2 units
                                                    // and Y with 1 unit give [X, X, Y].
                                                    if (Utils.CompareValue(prodRes.ProductionResourceInfo.AvailableProductionResourceCount,prp.RequiredProdResourceCount, Utils.cnsCompareEpsilonValue)>=0)
                                                    {
                                                        for (int b = 0; b < prodRes.ProductionResourceInfo.AvailableProductionResourceCount; b++)
                                                            tmpProdRes.Add(prodRes);
                                                    }
                                                    else
                                                    {
                                                        throw new BaseAlgorithmException(prodRes.ProductionResourceInfo.Name + " kaynağının miktarı ihtiyaç miktarından azdır. Kaynak miktarı: " + prodRes.ProductionResourceInfo.AvailableProductionResourceCount + ", İhtiyaç miktarı: " + prp.RequiredProdResourceCount, "AddToOperationProdResourceMachineInfosWithProdResources");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                prsSetOk = false;
                                            }

                                            List<List<ProdResourceClass>> tmpCombinations = new List<List<ProdResourceClass>>();
                                            // A requirement r is passed as r-1 because
                                            // PrepareCombinations counts its remaining depth down
                                            // to zero. With [X, X, Y] and r = 2 it yields [X, X],
                                            // [Y, X], [Y, X], and DistinctOfCombination then keeps
                                            // [X, X] and one [Y, X].
                                            PrepareCombinations(tmpProdRes, Convert.ToInt32(prp.RequiredProdResourceCount)-1, index: 0, setPriority: prs.SetPriorityNumber, setNo: prs.SetNo, tmpCombinations: tmpCombinations);
                                            DistinctOfCombination(tmpCombinations);
                                            tmpPossibilityGrp.Add(tmpCombinations);
                                        }
                                    }
                                }

                                foreach (BaseOperationProdResourceMachineInfo tmpOprmi in findAllProdResourceCartesians(tmpPossibilityGrp, pJobItem, pOperationItem, activeJobOperationMachine, ScheduleData, StartTime))
                                {
                                    OperationProdResourceMachineInfos.Add(tmpOprmi);
                                }
                            }
                        }
                    }

                    if(!prsSetOk) throw new BaseAlgorithmException("Eşleştirilen kaynak silinmiş veya durumu pasif yapılmış", "AddToOperationProdResourceMachineInfosWithProdResources");

                }
                else
                {
                    // Without sets the entry is created with machine priority 1 and starts at
                    // StartTime.
                    OPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(activeJobOperationMachine, 1), ScheduleData, StartTime, this);
                    OperationProdResourceMachineInfos.Add(OPRMI);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the checks above, is rethrown wrapped with the production
                // order number, the operation code and the machine code.
                throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + " numaralı işemrinin " + pOperationItem.OperationItem.Code + " kodlu operasyonuyla ilgili operasyon-makine-kaynak kartezyenlerinin oluşturulması ve " + activeJobOperationMachine.MachineInfo.Code + " kodlu makinede çizelgelenebilecek işler listesine eklenmesi sırasında hata", "AddToOperationProdResourceMachineInfosWithProdResources", ex);
            }
        }

        /// <summary>
        /// The base version returns the machine's own set list; overrides can pick a list per
        /// operation. AddOperationProdResourceMachineInfoList treats a null result as an error.
        /// </summary>
        virtual protected IProdResourceSetList GetProdResourceSetList(IMachine activeJobOperationMachine, IOperation activeJobOperation)
        {
            return activeJobOperationMachine.ProdResourceSetList;
        }

        /// <summary>
        /// Factory for candidate entries. The base version returns null, but the methods of this
        /// class dereference the result, so any subclass that reaches those paths must override it.
        /// </summary>
        virtual protected BaseOperationProdResourceMachineInfo YeniOprmiOlustur(Job pJobItem, Operation pOperationItem, BaseMachineClass baseMachineClass, IScheduleData ScheduleData, DateTime StartTime, BaseMachine pAvailableMachine)
        {
            return null;
        }

        /// <summary>
        /// Appends every combination of recursiveCount+1 entries of Listx, taken in increasing
        /// index order from index onward. Each combination is a list of unit-count
        /// ProdResourceClass items tagged with the set priority and number. The loop stops at Count
        /// - recursiveCount so enough items remain for the deeper levels. Deeper results come back
        /// first and the current item is appended last, so [A, B, C] with recursiveCount 1 gives
        /// [B, A], [C, A], [C, B]. Repeated entries in Listx produce repeated combinations.
        /// </summary>
        public void PrepareCombinations(List<IProdResource> Listx, int recursiveCount, int index, int setPriority, int setNo, List<List<ProdResourceClass>> tmpCombinations)
        {
            for (var i = index; i < Listx.Count - recursiveCount; i++)
            { 
                var Propn = Listx[i];
                if (recursiveCount > 0)
                {
                    List<List<ProdResourceClass>> step1 = new List<List<ProdResourceClass>>();
                    PrepareCombinations(Listx, recursiveCount - 1, i + 1, setPriority, setNo, step1);
                    for (int iAlfa = 0; iAlfa < step1.Count; iAlfa++)
                    {
                        var value = step1[iAlfa];
                        tmpCombinations.Add(value);
                        ProdResourceClass New_ProdResourceClass = new ProdResourceClass(Propn, 1, setPriority, setNo);
                        value.Add(New_ProdResourceClass);
                    }
                }
                else
                {
                    var a = new List<ProdResourceClass>();
                    tmpCombinations.Add(a);
                    ProdResourceClass New_ProdResourceClass = new ProdResourceClass(Propn, 1, setPriority, setNo);
                    a.Add(New_ProdResourceClass);
                }
            }
        }

        /// <summary>
        /// Removes later combinations that repeat an earlier one's resource codes. Each list is
        /// reduced to (code, count) pairs, which compare by value because they are anonymous types.
        /// lst2 is dropped when every pair of lst also occurs in it, which for the equal-sized
        /// lists of one pair means the same multiset of codes. List.Remove deletes by reference, so
        /// only the matched later list is removed.
        /// </summary>
        private void DistinctOfCombination(List<List<ProdResourceClass>> OpmiList)
        {

            List<List<ProdResourceClass>> tmpCombinations = new List<List<ProdResourceClass>>();

            for (int i = 0; i < OpmiList.Count; i++)
            {
                var lst = OpmiList[i];
                for (int j = (i + 1); j < OpmiList.Count; j++)
                {
                    var lst2 = OpmiList[j];
                    if (lst.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code).Select(group => new { Name = group.Key, Count = group.Count() }).Intersect(lst2.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code).Select(group => new { Name = group.Key, Count = group.Count() })).Count()
                        == lst.GroupBy(prc => prc.ProdResource.ProductionResourceInfo.Code).Select(group => new { Name = group.Key, Count = group.Count() }).Count())
                    {
                        tmpCombinations.Add(lst2);
                    }
                }

                foreach (var item in tmpCombinations)
                {
                    OpmiList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Forms the Cartesian product of the pair groups. The first group seeds one entry per
        /// combination, and each later group replaces the list with one entry per existing entry
        /// and combination; groups of 2 and 3 combinations give 6 entries. MachineItem.Priority
        /// ends as the priority of the last item applied, which is the set priority.
        /// </summary>
        private List<BaseOperationProdResourceMachineInfo> findAllProdResourceCartesians(List<List<List<ProdResourceClass>>> ListOfList, Job pJobItem, Operation pOperationItem, IMachine Machine, IScheduleData ScheduleData,
            DateTime StartTime)
        {
            List<BaseOperationProdResourceMachineInfo> tmpList = new List<BaseOperationProdResourceMachineInfo>();
            List<BaseOperationProdResourceMachineInfo> cartesianOperationProdResourceMachineInfos = new List<BaseOperationProdResourceMachineInfo>();
            try
            {
                foreach (var listGrp in ListOfList)
                {
                    if (tmpList.Count == 0)
                    {
                        foreach (var lst in listGrp)
                        {
                            BaseOperationProdResourceMachineInfo OPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(Machine, 1), ScheduleData, StartTime, this);
                            foreach (var pr in lst)
                            {
                                // Combinations hold single units, so a repeated code such as [X,
                                // X] becomes one item with RequiredProdResourceCount 2 instead of
                                // two items.
                                var opri = OPRMI.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                if (opri != null)
                                    opri.RequiredProdResourceCount++;
                                else
                                    OPRMI.AddToProdResourceItems(pr);

                                OPRMI.MachineItem.Priority = pr.Priority;
                            }
                            tmpList.Add(OPRMI);
                        }
                    }
                    else
                    {
                        // The current entries are copied aside first because tmpList is cleared
                        // and then refilled with their extensions.
                        cartesianOperationProdResourceMachineInfos.Clear();
                        foreach (var item in tmpList)
                        {
                            cartesianOperationProdResourceMachineInfos.Add(item);
                        }

                        tmpList.Clear();

                        foreach (var OPRMI in cartesianOperationProdResourceMachineInfos)
                        {
                            foreach (var lst in listGrp)
                            {
                                BaseOperationProdResourceMachineInfo NewOPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(Machine, 1), ScheduleData, StartTime, this);
                                // Existing items are copied into fresh ProdResourceClass objects.
                                // Raising counts on the new entry therefore leaves the entry it
                                // extends, and that entry's other extensions, unchanged.
                                foreach (var prodItem in OPRMI.ProdResourceItems)
                                {
                                    NewOPRMI.AddToProdResourceItems(new ProdResourceClass(prodItem.ProdResource, prodItem.RequiredProdResourceCount, prodItem.Priority, prodItem.SetNo));
                                    NewOPRMI.MachineItem.Priority = prodItem.Priority;
                                }
                                foreach (var pr in lst)
                                {
                                    var opri = NewOPRMI.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                    if (opri != null)
                                        opri.RequiredProdResourceCount++;
                                    else
                                        NewOPRMI.AddToProdResourceItems(new ProdResourceClass(pr.ProdResource, pr.RequiredProdResourceCount, pr.Priority, pr.SetNo));

                                    NewOPRMI.MachineItem.Priority = pr.Priority;
                                }
                                tmpList.Add(NewOPRMI);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(pJobItem.ProductionOrder.Number + " işemrinin " + pOperationItem.OperationItem.Code + " operasyonunun " + Machine.MachineInfo.Code + " makinesine ait kartezyenlerinin oluşturulması işleminde hata", "findAllProdResourceCartesians", ex);
            }

            return tmpList;
        }

        /// <summary>
        /// Returns the first scheduled entry that started at or before dateTime and completes after
        /// it, or null if there is none. An entry ending exactly at dateTime does not match.
        /// </summary>
        public BaseOperationProdResourceMachineInfo GetScheduledOperationProdResourceMachineInfoAt(DateTime dateTime)
        {
            return ScheduledOperationProdResourceMachineInfos.Where(x => DateTime.Compare(x.StartTime, dateTime) < 1 && DateTime.Compare(x.CompletionTime, dateTime) == 1).FirstOrDefault();
        }

        /// <summary>
        /// Registers candidate entries for one job operation on tmpMachine; a null machine adds
        /// nothing. Fixed operations start at fixStartTime and are also recorded in
        /// FixOperationProdResourceMachineInfos, while the others start at availableTime. Resource
        /// cartesians are built only for non-fixed operations on non-subcontractor machines that
        /// have resource sets, and only when BaseUtility.ProdResourceControl is set. Every other
        /// case yields a single entry with getMachinePriorty().
        /// </summary>
        public virtual void AddOperationProdResourceMachineInfoList(Job pJobItem, Operation pOperationItem, IMachine tmpMachine)
        {
            try
            {
                DateTime StartTime;
                if (pOperationItem.isFixed)//Eğer sabitli ise operasyonun sabitlendiği zamanı, değil ise makinenin uygun zamanını ata
                    StartTime = pOperationItem.fixStartTime;
                else
                    StartTime = availableTime;

                if (tmpMachine != null)
                {
                    if (BaseUtility.ProdResourceControl)
                    {
                        if (tmpMachine.Type != TMachineType.mtSubcontractor)
                        {
                            IProdResourceSetList eprsl = GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem);

                            if (eprsl != null)
                            {
                                if (eprsl.ProdResourceSetCount > 0)
                                {
                                    if (pOperationItem.isFixed)//Eğer sabitli ise kaynakları sabitle
                                    {
                                        // A fixed operation keeps its stored resource choice
                                        // instead of enumerating alternatives. The entry can be
                                        // listed before it is filled because both lists hold the
                                        // same object; repeated codes from FixProdResourceItemList
                                        // merge into one item with a higher count.
                                        BaseOperationProdResourceMachineInfo FixedOPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, pOperationItem.fixStartTime, this);
                                        OperationProdResourceMachineInfos.Add(FixedOPRMI);

                                        AddFixOperationProdResourceMachineInfoList(FixedOPRMI);

                                        foreach (ProdResourceClass pr in pOperationItem.FixProdResourceItemList)
                                        {
                                            var opri = FixedOPRMI.ProdResourceItems.FirstOrDefault(x => x.ProdResourceCode == pr.ProdResourceCode);
                                            if (opri != null)
                                                opri.RequiredProdResourceCount++;
                                            else
                                                FixedOPRMI.AddToProdResourceItems(pr);

                                            FixedOPRMI.MachineItem.Priority = pr.Priority;
                                        }
                                    }
                                    else
                                        AddToOperationProdResourceMachineInfosWithProdResources(ScheduleData, pJobItem, pOperationItem, tmpMachine, OperationProdResourceMachineInfos, StartTime, eprsl);
                                }
                                else
                                {
                                    BaseOperationProdResourceMachineInfo OPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, StartTime, this);
                                    OperationProdResourceMachineInfos.Add(OPRMI);

                                    if (pOperationItem.isFixed)//Eğer sabitli ise,liste eklenmesi
                                        AddFixOperationProdResourceMachineInfoList(OPRMI);
                                }
                            }
                            else
                                throw new BaseAlgorithmException("GetProdResourceSetList(tmpMachine, pOperationItem.OperationItem)", "AddOperationProdResourceMachineInfoList");
                        }
                        else
                        {
                            BaseOperationProdResourceMachineInfo OPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, StartTime, this);
                            OperationProdResourceMachineInfos.Add(OPRMI);

                            if (pOperationItem.isFixed)//Eğer sabitli ise,liste eklenmesi
                                AddFixOperationProdResourceMachineInfoList(OPRMI);
                        }
                    }
                    else
                    {//Kaynak kontrolü yapılmasın ise
                        BaseOperationProdResourceMachineInfo OPRMI = YeniOprmiOlustur(pJobItem, pOperationItem, new BaseMachineClass(tmpMachine, getMachinePriorty()), ScheduleData, StartTime, this);
                        OperationProdResourceMachineInfos.Add(OPRMI);

                        if (pOperationItem.isFixed)//Eğer sabitli ise,liste eklenmesi
                            AddFixOperationProdResourceMachineInfoList(OPRMI);
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure with the code of the machine being processed.
                throw new BaseAlgorithmException(tmpMachine.MachineInfo.Code + " makinesine ilişkin operasyon-makine-kaynak kartezyenlerinin oluşturulması ve  çizelgelenebilecek işler listesine eklenmesi işleminde hata", "AddOperationProdResourceMachineInfoList", ex);
            }
        }

        /// <summary>
        /// Priority given to entries built without resource cartesians. The base value is 1, and
        /// subclasses can override it.
        /// </summary>
        public virtual int getMachinePriorty()
        {
            return 1;
        }

        public void AddFixOperationProdResourceMachineInfoList(BaseOperationProdResourceMachineInfo pOperationProdResourceMachineInfoItem)
        {
            FixOperationProdResourceMachineInfos.Add(pOperationProdResourceMachineInfoItem);
        }

        /// <summary>
        /// Moves availableTime to the start of the next available window after ControlTime. For
        /// normal machines, a window is taken only when no scheduled job covers its start or lies
        /// inside it. Otherwise the search repeats from the time the helper leaves in
        /// iseYarayanCikis. If the list is null or no window follows, availableTime stays
        /// unchanged.
        /// </summary>
        internal void UpdateMachineAvailableTimeAfterSchedule(DateTime ControlTime)
        {
            try
            {
                if (AvailableTimeList != null)
                {
                    IAvailableTime nextAvt = null;

                    try
                    {
                        nextAvt = AvailableTimeList.GetNextAvailableTimeAfterTime(ControlTime);
                    }
                    catch (Exception ex)
                    {
                        // Lookup failures are wrapped with the machine code and the control time,
                        // then wrapped again by the outer catch.
                        throw new BaseAlgorithmException(SampleMachine.MachineInfo.Code + " makinesi için " + ControlTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
                    }

                    if (nextAvt != null)
                    {
                        if (SampleMachine.Type == TMachineType.mtNormal)
                        {
                            DateTime iseYarayanCikis = ControlTime;

                            // iseYarayanCikis starts at ControlTime and is passed by ref, so
                            // either check can replace it with the time the next search starts
                            // from.
                            if (BaseUtility.IsItInScheduledJob(SampleMachine, null, nextAvt.StartTime, nextAvt.EndTime, ref iseYarayanCikis))
                            {
                                UpdateMachineAvailableTimeAfterSchedule(iseYarayanCikis);//Makinenin çalışır durumda olduğunu varsayarak yeniden bu fonksiyonu çağır
                                return ;
                            }
                            else if (BaseUtility.AnyScheduledJobBeetwenDatetimes(SampleMachine, null, nextAvt.StartTime, nextAvt.EndTime, ref iseYarayanCikis))
                            {
                                UpdateMachineAvailableTimeAfterSchedule(iseYarayanCikis);//Makinenin çalışır durumda olduğunu varsayarak yeniden bu fonksiyonu çağır
                                return ;
                            }
                            else
                            {
                                // Assigning through the property also forces every candidate's
                                // minimum start time to this value.
                                this.availableTime = nextAvt.StartTime;//Makine çalışır durumda
                                return;
                            }
                        }
                        else
                        {//Safday olduğu için çalışıyor olarak belirlenmiştir.
                            // Machine types other than mtNormal take the window start without
                            // checking for scheduled jobs.
                            this.availableTime = nextAvt.StartTime;//Makine çalışır durumda
                            return ;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Çizelgeleme sonrası makinenin uygunluk zamanının güncellenmesinde hata", "UpdateMachineAvailableTimeAfterSchedule", ex);
            }
        }
    }
}
