/*
 * Specializes the base scheduling utility with an ordered list of sort criteria that ranks
 * candidate operation and machine pairings through BaseCustomComparer.
 * prepareOrderSelectAndScheduleOperationProdResourceMachineInfo sorts the pairings or takes a
 * preselected one. It then checks prerequisites and available time, schedules the work on the
 * chosen machine and runs AfterSchedule. After that it hands control to
 * ScheduleFlowShopWorkCenterMachines, which finds related pairings on the other inline machines of
 * a flow-shop work center and calls back into the same method for each. The two methods therefore
 * recurse through one production line. When a setup criterion is in the list, candidate
 * preparation also computes setup times, and prepareEnumTitle turns option enum values into
 * display titles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ScheduleDataModel;
using Dorlevel.Schedule;

namespace Algorithm
{
    public class Utility : BaseUtility
    {
        /// <summary>
        /// This list goes unchanged into every BaseCustomComparer built here. It is also the only
        /// switch for setup time computation, through alMINSETUP or alMAXSETUP. Entries keep their
        /// insertion order and nothing removes duplicates.
        /// </summary>
        public List<TAlgorithmSortType> AlgorithmSortTypeList { get; set; }

        public Utility()
        {
            // Starting with an empty list keeps the Contains checks and the comparer construction
            // from meeting a null list before any option is added.
            AlgorithmSortTypeList = new List<TAlgorithmSortType>();
        }

        /// <summary>
        /// Factory override that makes the base class build machines of the Machine type from the
        /// schedule data and the machine definition.
        /// </summary>
        protected override BaseMachine YeniMachineOlustur(IScheduleData ScheduleData, IMachine machine)
        {
            return new Machine(ScheduleData, machine);
        }

        protected override string OrderListAndSelectFirstAvailableMachineCode(List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList)
        {
            try
            {
                // ToList makes a new list, so the sort below does not change the order of the
                // caller's list.
                List<BaseOperationProdResourceMachineInfo> newList = OperationProdResourceMachineInfoList.ToList();
                newList.Sort(new BaseCustomComparer(AlgorithmSortTypeList));
                // If the list is empty, First throws. The catch below wraps that error like any
                // other.
                return newList.First().MachineItem.Machine.Code;
            }
            catch (Exception e)
            {
                // The original exception goes in as the inner exception, together with the method
                // name.
                throw new BaseAlgorithmException("Aynı anda uygun olacak makineler arasından verilen kriterlere göre sıralama yapılıp en uygun olanının seçilmesi işleminde hata", "OrderListAndSelectFirstAvailableMachineCode", e);
            }
        }

        /// <summary>
        /// Does nothing unless a setup criterion is selected. In that case every pairing in the
        /// list gets a setup time before the pairings are ranked.
        /// </summary>
        protected override void FindCandidateJobUsageAndAvailableTimesAndPrepareProperties(ref  List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, BaseMachine firstAvailableMachine)
        {
            try
            {
                #region Alternatif olarak setup tercih ediliyorsa ve hazırlık yapılacak ise hazırlık işlemi başlangıcı setup micro şablonunun açıldığı makine üzerindeki süresine göre belirlenir.
                if (AlgorithmSortTypeList.Contains(TAlgorithmSortType.alMINSETUP) || AlgorithmSortTypeList.Contains(TAlgorithmSortType.alMAXSETUP))
                {
                    foreach (var operationProdResourceMachineInfoItem in OperationProdResourceMachineInfoList)
                    {
                        // Looks for a time window, from the pairing's MinStartTime onward, in
                        // which the machine and the production resources are both available for
                        // setup.
                        AvailableTimeClass calculatedAvailableTimeForSetup = operationProdResourceMachineInfoItem.IntersectAvailableTimeOfMachineAndProdResources(operationProdResourceMachineInfoItem.MinStartTime, TScheduleInfoType.sitSetupTime);

                        if (calculatedAvailableTimeForSetup != null)
                        {
                            // Moves the machine availability start of the pairing to the start of
                            // the window just found.
                            operationProdResourceMachineInfoItem.MinStartTimeForMachineAvailablity.UpdateValue(calculatedAvailableTimeForSetup.StartTime, false);
                            // Total setup time is the attached time plus the detached time, added
                            // only when the detached time is positive. For example, 600000 ms
                            // attached and 300000 ms detached gives 900000 ms. With 0 ms detached
                            // the result stays 600000 ms.
                            double calculatedSetupTimeAsMilliSecond = operationProdResourceMachineInfoItem.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttAttached, operationProdResourceMachineInfoItem.MinStartTime);
                            double calculatedDetachedSetupTimeAsMilliSecond = operationProdResourceMachineInfoItem.CalculateSetupTimeAsMilliSeconds(false, TSetupTimeType.sttDetached, operationProdResourceMachineInfoItem.MinStartTime);
                            if (calculatedDetachedSetupTimeAsMilliSecond > 0)
                                calculatedSetupTimeAsMilliSecond += calculatedDetachedSetupTimeAsMilliSecond;
                            operationProdResourceMachineInfoItem.SetupTimeAsMilliSecond = calculatedSetupTimeAsMilliSecond;
                        }
                        else
                            throw new BaseAlgorithmException("Makine ve kaynaklar için ortak uygun zaman bulunamadı", "FindIntersectAvailableTimesOfRuntimeForSingleMachine");
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Makine üzerinde çizelgelenebilecek olan işlerin makine ve kaynaklarının uygunluk zamanına göre nasıl yerleşeceği ve yerleştikten sonraki tamamlanma zamanı,  gecikme gibi özelliklerinin bulunması işleminde hata", "FindCandidateJobUsageAndAvailableTimesAndPrepareProperties", e);
            }
        }

        /// <summary>
        /// Çizelgeleme algoritmasının çalışmasını sağlayan seçenekleri yüklendiği method
        /// </summary>
        /// <param name="psortTypeAsString"></param>
        public void AddToAlgorithmSortTypeList(string psortTypeAsString)
        {
            try
            {
                // The exact string "NONE" adds nothing. Any other value must parse as
                // TAlgorithmSortType, and a parse failure comes back wrapped in
                // ScheduleOptionAddGetException.
                if (psortTypeAsString != "NONE")
                {
                    AlgorithmSortTypeList.Add(ParseEnum<TAlgorithmSortType>(psortTypeAsString));
                }
            }
            catch (Exception e)
            {
                throw new ScheduleOptionAddGetException("AddToAlgorithmSortTypeList", e);
            }
        }

        /// <summary>
        /// Sıralamadan sorna en uygun olarak bulunan işmerkezi operasyonu üzerine tutturma yapılması ve tutturma sırasında gerekli bazı özelliklerin tutturma sonrasına göre değerlendirilerek yazılması işlemi yapılır.
        /// </summary>
        public bool prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool isFixedJobScheduling, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, Dictionary<string, List<BaseMachine>> InlineMachineDic, BaseOperationProdResourceMachineInfo selectedOprmi = null)
        {
            try
            {
                OperationProdResourceMachineInfo OperationProdResourceMachineInfo;
                // Without a preselected pairing, the caller's list is sorted in place and the
                // first entry is taken. The flow-shop step receives this same, now sorted, list.
                // An empty list, or an entry that is not an OperationProdResourceMachineInfo,
                // makes this step throw, and the catch wraps the error.
                if (selectedOprmi == null)
                {
                    OperationProdResourceMachineInfoList.Sort(new BaseCustomComparer(AlgorithmSortTypeList));
                    OperationProdResourceMachineInfo = (OperationProdResourceMachineInfo)OperationProdResourceMachineInfoList.First();
                }
                else
                {
                    OperationProdResourceMachineInfo = (OperationProdResourceMachineInfo)selectedOprmi;
                }


                // Prerequisites and available time windows must be computed here first, because
                // the test below reads isPreRequirementDone and AvailableTimeItems.
                OperationProdResourceMachineInfo.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                OperationProdResourceMachineInfo.PrepareProperties(false);


                // If prerequisites are not met or no available time window exists, nothing is
                // scheduled and the method returns false.
                if (OperationProdResourceMachineInfo.isPreRequirementDone
                    && OperationProdResourceMachineInfo.AvailableTimeItems.Count > 0
                    )
                {
                    #region Seçilmiş olan iş fix job mı üretim emri mi check edilir ve ona göre bu makine için çizelgelenecek iş tanımlanır
                    List<BaseOperationProdResourceMachineInfo> OprmiToBeSchedulled;

                    // A fixed job is scheduled alone. Otherwise the chosen pairing builds, from
                    // the machine's own pairings, the list of operations to place together with
                    // it.
                    if (isFixedJobScheduling)
                    {
                        OprmiToBeSchedulled = new List<BaseOperationProdResourceMachineInfo>();
                        OprmiToBeSchedulled.Add(OperationProdResourceMachineInfo);
                    }
                    else
                    {
                        OprmiToBeSchedulled = OperationProdResourceMachineInfo.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                    }
                    #endregion

                    #region Seçilmiş olan iş (operasyon) bulunan makine üzerine tutturulur
                    // Placement has to come before AfterSchedule so that the updates work from the
                    // scheduled result.
                    firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(OprmiToBeSchedulled);
                    #endregion

                    #region Planlanan işlemden sonra (tutturmadan sonra) gerekli özelliklerin güncellemesi işlemi yapılır
                    Utility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, OprmiToBeSchedulled, preqProdOrderHt, itemProdOrderHt, false);

                    #region Sabit işi çizelgelemede çalışıyorsa 
                    if (isFixedJobScheduling)
                    {
                        //Sabit işi çizelgelemek makineler üzerinde çalışıyorsa bu işi makinenin fix job listesinden çıkartılır
                        firstAvailableMachine.FixOperationProdResourceMachineInfos.Remove(OperationProdResourceMachineInfo);
                    }
                    #endregion

                    ///Bulunan makine tutturuma alındıktan sonra bulunmuş olan akış tipli istasyon içerisinde bulunan diğer makineler için çizelgeleme yapılı işlemi yapılır
                    ScheduleFlowShopWorkCenterMachines(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, OperationProdResourceMachineInfo, selectedOprmi, InlineMachineDic);
                    #endregion

                    // True reports only that the selected pairing was scheduled. The flow-shop
                    // follow-ups do not change this result.
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("En uygun makine olarak seçilen " + firstAvailableMachine.SampleMachine.MachineInfo.Code + " makinesi üzerinde yapılabilecek işlerin sıralanıp, bir işin seçilip, çizelgelenmesi ve gerekli güncelleme işlemlerinin yapılması sırasında hata", "prepareOrderSelectAndScheduleOperationProdResourceMachineInfo", e);
            }
        }

        /// <summary>
        /// Bulunan ilk uygun makine (firstAvailableMachine) bağlı olduğu akış tipli istasyon ise ve bu akış tipli istasyonun başlangıç istasyonu değilse işlemin aynısı başlangıç istasyonu için birincil olarak bulunan iş emrinin tutturulan operasyonundan sonraki operasyon için geriye doğru (giriş alanlarında geriye doğru anlaşılmıştır).
        /// Ve eğer istasyon son operasyon ise wc sample makinesi her bir öncel aldığı iş emirlerine sıra ile bakılır ve öncelli sonraki operasyonuna kadar istasyon makineleri için işlem yapılır.
        /// </summary>
        private void ScheduleFlowShopWorkCenterMachines(Dictionary<string, Job> JobList, List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, BaseMachine firstAvailableMachine, List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoList, bool isFixedJobScheduling, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt, OperationProdResourceMachineInfo OperationProdResourceMachineInfoItem, BaseOperationProdResourceMachineInfo selectedOprmi, Dictionary<string, List<BaseMachine>> InlineMachineDic)
        {
            try
            {
                // Machines outside a flow-shop work center get no follow-up scheduling.
                IWorkCenter workCenter = firstAvailableMachine.SampleMachine.WorkCenter;
                if (workCenter.FlowShopWorkCenter) //akış tipli ise
                {
                    // A recursive call always has a non-null selectedOprmi and so always enters. A
                    // top-level call enters whenever the work center's start machine code is 0.
                    // With a positive start code, a top-level call enters only if the machine is
                    // the first of its work center.
                    if ((selectedOprmi == null && Utils.IsFirstMachineOfWorkCenter(firstAvailableMachine.SampleMachine, workCenter)) ||
                        (workCenter.FlowShopStartMachineCode == 0 || selectedOprmi != null))
                    {
                        // The production order number is read once here, before the loops reassign
                        // OperationProdResourceMachineInfoItem. Every iteration therefore matches
                        // against the originally scheduled order.
                        string ScheduledPONumber = OperationProdResourceMachineInfoItem.Job.ProductionOrder.Number;
                        if (OperationProdResourceMachineInfoItem.isLastOprOnJobOperationList)
                        {//mevcut iş merkezi akış tipli ise ve tutturma yapılan operasyon işemrinin son operasyonu ise
                            List<BaseMachine> SelectedWCMachineList = null;
                            // The inline machine group key is the start machine code as text when
                            // that code is positive, otherwise "I##" followed by the work center
                            // code. For example, start code 15 gives the key "15", and start code
                            // 0 with work center code WC1 gives "I##WC1". A missing key makes the
                            // indexer throw, and the catch wraps the error.
                            if (workCenter.FlowShopStartMachineCode > 0)
                                SelectedWCMachineList = InlineMachineDic[workCenter.FlowShopStartMachineCode.ToString()];
                            else
                                SelectedWCMachineList = InlineMachineDic["I##" + workCenter.Code];

                            foreach (var item in SelectedWCMachineList)
                            {
                                // Skips the machine that was just scheduled, comparing by code.
                                if (item.code != firstAvailableMachine.code)
                                {
                                    // Keeps pairings whose production order number appears in the
                                    // hashtable stored under the scheduled order's number in
                                    // preqProdOrderHt. If the scheduled order has no entry there,
                                    // nothing is selected.
                                    List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoSelectedItem = item.OperationProdResourceMachineInfos.Where(x => preqProdOrderHt.ContainsKey(ScheduledPONumber) && ((Hashtable)preqProdOrderHt[ScheduledPONumber]).ContainsKey(x.Job.ProductionOrder.Number)).ToList();
                                    if (OperationProdResourceMachineInfoSelectedItem.Count > 0)
                                    {
                                        // Only the first matching pairing per machine is used. If
                                        // its prerequisites are not yet marked done, they are
                                        // re-evaluated over the whole matched list before it is
                                        // scheduled recursively on that machine.
                                        OperationProdResourceMachineInfoItem = (OperationProdResourceMachineInfo)OperationProdResourceMachineInfoSelectedItem.First();
                                        if (!OperationProdResourceMachineInfoItem.isPreRequirementDone)
                                            isPreRequirementDoneControl(OperationProdResourceMachineInfoSelectedItem, false);
                                        if (OperationProdResourceMachineInfoItem.isPreRequirementDone)
                                            prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, item, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, OperationProdResourceMachineInfoItem);
                                    }
                                }
                            }
                        }
                        else
                        {//mevcut iş merkezi akış tipli ise ve son operasyonu değil ise
                            // Not the last operation: find the job's entry for the scheduled
                            // operation, then look at the operation that follows it in the job's
                            // list.
                            Operation mevcutOperation = OperationProdResourceMachineInfoItem.Job.OperationList.FirstOrDefault(y => y.OperationItem == OperationProdResourceMachineInfoItem.Operation);
                            if (mevcutOperation != null)
                            {
                                int indexofmevcutOperation = OperationProdResourceMachineInfoItem.Job.OperationList.IndexOf(mevcutOperation);
                                // Bounds check on the next position. For example, index 2 in a
                                // list of 5 operations yields the operation at index 3, while
                                // index 4 yields nothing and the step ends.
                                if (indexofmevcutOperation > -1 && indexofmevcutOperation + 1 < OperationProdResourceMachineInfoItem.Job.OperationList.Count)
                                {
                                    Operation nextOperation = OperationProdResourceMachineInfoItem.Job.OperationList[indexofmevcutOperation + 1];

                                    List<BaseMachine> SelectedWCMachineList = null;
                                    if (workCenter.FlowShopStartMachineCode > 0)
                                        SelectedWCMachineList = InlineMachineDic[workCenter.FlowShopStartMachineCode.ToString()];
                                    else
                                        SelectedWCMachineList = InlineMachineDic["I##" + workCenter.Code];

                                    foreach (var item in SelectedWCMachineList)
                                    {
                                        // Besides skipping the scheduled machine, only machines
                                        // whose sample machine belongs to this same work center
                                        // are considered.
                                        if (item.code != firstAvailableMachine.code &&
                                            string.Compare(item.SampleMachine.WorkCenterCode, workCenter.Code) == 0)
                                        {
                                            //Diğer makinalar üzerindeki Operasyonlarda bu operasyona eşit ise listeye koyulur
                                            List<BaseOperationProdResourceMachineInfo> OperationProdResourceMachineInfoSelectedItem = item.OperationProdResourceMachineInfos.Where(x => x.OperationItem == nextOperation).ToList();

                                            if (OperationProdResourceMachineInfoSelectedItem.Count > 0)
                                            {
                                                OperationProdResourceMachineInfoItem = (OperationProdResourceMachineInfo)OperationProdResourceMachineInfoSelectedItem.First();
                                                // No prerequisite pre-check is made here. The
                                                // recursive call checks prerequisites itself and
                                                // returns false without scheduling when they are not
                                                // met.
                                                prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, item, OperationProdResourceMachineInfoList, isFixedJobScheduling, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, OperationProdResourceMachineInfoItem);
                                            }
                                        }
                                    }//for each
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Each recursion level wraps failures again, so an error deep in the line arrives
                // with several nested layers.
                throw new BaseAlgorithmException("Akış tipli istasyon olup olmadığının kontrolu ve akış tipli ise istasyonda yapılabilecek diğer işlerin çizelgelenmesi sırasında hata", "ScheduleFlowShopWorkCenterMachines", e);
            }
        }

        /// <summary>
        /// Algoritmanın seçim işlemini yaptığı seçeneklerin ekrana görüntülenen halini üreten method.
        /// </summary>
        /// <param name="enumVal"></param>
        private static string prepareAlgorithmSortTypeEnumTitle(TAlgorithmSortType enumVal)
        {
            // Each sort option maps to a fixed display title. Any value not listed gets an empty
            // string.
            switch (enumVal)
            {
                case TAlgorithmSortType.alEDD:
                    return "Teslim tarihi (Küçükten büyüğe)";
                case TAlgorithmSortType.alLDD:
                    return "Teslim tarihi (Büyükten küçüğe)";
                case TAlgorithmSortType.alMINSETUP:
                    return "Hazırlık süresi (Küçükten büyüğe)";
                case TAlgorithmSortType.alMAXSETUP:
                    return "Hazırlık süresi (Büyükten küçüğe)";
                case TAlgorithmSortType.alSPT:
                    return "İşlem süresi (Küçükten büyüğe)";
                case TAlgorithmSortType.alLPT:
                    return "İşlem süresi (Büyükten küçüğe)";
                case TAlgorithmSortType.alPRODORPRIASC:
                    return "İşemri önceliği (Küçükten büyüğe)";
                case TAlgorithmSortType.alPRODORPRIDESC:
                    return "İşemri önceliği (Büyükten küçüğe)";
                case TAlgorithmSortType.alREMOPASC:
                    return "Kalan operasyon sayısı (Küçükten büyüğe)";
                case TAlgorithmSortType.alREMOPDESC:
                    return "Kalan operasyon sayısı (Büyükten küçüğe)";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Tüm tipler için seçenekleri üreten method
        /// </summary>
        /// <param name="enumVal"></param>
        public static string prepareEnumTitle(object enumVal)
        {
            // Chooses the title helper by the runtime type of the value. Types not handled here
            // fall back to ToString.
            if (enumVal is TAlgorithmSortType)//algoritmanın toplamış olduğu seçenekler
                return prepareAlgorithmSortTypeEnumTitle((TAlgorithmSortType)enumVal);
            else if (enumVal is ELotValuePolicy)//lot processing
                return prepareLotValuePolicyTypeEnumTitle((ELotValuePolicy)enumVal);
            else if (enumVal is EJobSplittingPolicy)//job splitting
                return prepareJobSplittingPolicyTypeEnumTitle((EJobSplittingPolicy)enumVal);
            else
                return enumVal.ToString();
        }

    }
}
