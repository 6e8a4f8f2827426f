/*
 * Implements a scheduling algorithm by overriding the option, before, execute and after hooks of
 * BaseScheduleAlgorithm. GetScheduleOptions registers sort-criteria combo boxes and yes/no check
 * boxes. DoBeforeExecuteAlgorithm reads those options back by the same names into static
 * BaseUtility settings and builds the jobs, machines and lookup tables. DoExecuteAlgorithm uses
 * those collections, so it needs the before-step to have run first: it repeatedly takes the first
 * available machine and schedules one operation on it until no unscheduled job remains or a pass
 * schedules nothing. DoAfterExecuteAlgorithm empties the collections, and the other two hooks also
 * call it on failure before rethrowing a wrapped exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Schedule;
using System.Diagnostics;
using ScheduleDataModel;

namespace Algorithm
{
    /// <summary>
    /// Scheduling algorithm whose machines are the Machine type cast to in DoExecuteAlgorithm.
    /// </summary>
    public class AlgorithmImplementation : BaseScheduleAlgorithm
    {
        /// <summary>
        /// Created anew at the start of each DoBeforeExecuteAlgorithm call; it carries the ordered
        /// sort-criteria list that the execute step passes to BaseCustomComparer.
        /// </summary>
        Utility utility;

        /// <summary>
        /// Registers every option the user can set; DoBeforeExecuteAlgorithm reads each one back by
        /// the same name, so renaming an option here also means renaming it there.
        /// </summary>
        protected override void GetScheduleOptions()
        {
            try
            {
                // The first sort criterion has no empty entry and must be chosen, while criteria 2
                // to 5 get a leading NONE entry so they can be left unset.
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri", "İşleri Sıralama Kriteri", false);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri2", "İşleri Sıralama Kriteri-2", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri3", "İşleri Sıralama Kriteri-3", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri4", "İşleri Sıralama Kriteri-4", true);
                AddComboBoxToScheduleOptionList<TAlgorithmSortType>("SiralamaKriteri5", "İşleri Sıralama Kriteri-5", true);
                // Check-box defaults use "E" for a ticked box and "H" for an unticked one;
                // DoBeforeExecuteAlgorithm turns each into a bool by comparing with "E", except
                // for DontCheckPreReqQuantiy.
                AddCheckBoxToScheduleOptionList("HazirlikSuresi", "Hazırlık Süresi Dikkate Alınsın", "H");
                AddCheckBoxToScheduleOptionList("Kaynaklar", "Kaynaklar Dikkate Alınsın", "H");
                AddComboBoxToScheduleOptionList<Dorlevel.Schedule.ELotValuePolicy>("GecisMiktariPolitikasi", "Geciş Miktari Politikası", false);
                AddComboBoxToScheduleOptionList<EJobSplittingPolicy>("IsBolmePolitikasi", "İşemri Bölme Politikası", false);
                AddCheckBoxToScheduleOptionList("StokBakiyeleriDikkateAlinsin", "Stok Bakiyeleri Dikkate Alınsın", "E");
                AddCheckBoxToScheduleOptionList("IsemrindenOncelikOkunsun", "Öncelik İşemrinden Okunsun", "E");
                AddCheckBoxToScheduleOptionList("SiparistenOncelikOkunsun", "Öncelik Siparişten Okunsun", "E");
                AddCheckBoxToScheduleOptionList("PlanKayitlarindanOncelikOkunsun", "Öncelik Plan Kayıtlarından Okunsun", "E");
                AddCheckBoxToScheduleOptionList("MRPTedarikPlaniDikkateAlinsin", "MRP Tedarik Planı Dikkate Alınsın", "E");
				AddCheckBoxToScheduleOptionList("DontCheckPreReqQuantiy", "Ön İhtiyaç Miktar Kontrolü Yapılmasın", "H");
            }
            catch (Exception exc)
            {
                // Any failure while registering options is rethrown wrapped, with this method's
                // name attached.
                throw new BaseAlgorithmException("Algoritma opsiyonlarını hazırlama işleminde hata", "GetScheduleOptions", exc);
            }
        }

        #region ScheduleOption islemleri
        /// <summary>
        /// Adds a combo-box option and fills its choices from the values of enum T; unlike the
        /// check-box helper, it throws when ScheduleOptionList is null.
        /// </summary>
        private void AddComboBoxToScheduleOptionList<T>(string name, string title, bool AddEmpty = false)
        {
            if (ScheduleOptionList != null)
            {
                try
                {
                    ScheduleOptionList.AddScheduleOption(name, title, ScheduleDataModel.TValueType.vtComboBox);
                    // The option is looked up again by name to reach its value list; if the lookup
                    // returns null, the option stays registered with no choices and no error is
                    // raised.
                    IScheduleOption ScheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                    if (ScheduleOption != null)
                    {
                        AddEnumsToValueList<T>(ScheduleOption.ScheduleOptionValueList, AddEmpty);
                    }
                }
                catch (Exception ex)
                {
                    // Wraps the failure with the option name in quotes so the message shows which
                    // option failed.
                    throw new ScheduleOptionAddGetException("'" + name + "' değeri için AddComboBoxToScheduleOptionList işleminde hata bulunmuştur", ex);
                }
            }
            else
            {
                throw new BaseAlgorithmException("ScheduleOptionList nesnesine erişilemiyor", "AddComboBoxToScheduleOptionList", new NullReferenceException("ScheduleOptionList"));
            }
        }

        /// <summary>
        /// Adds a check-box option with a single value "secim" that holds its default "E" or "H"
        /// string.
        /// </summary>
        private void AddCheckBoxToScheduleOptionList(string name, string title, string defaultValue)
        {
            try
            {
                ScheduleOptionList.AddScheduleOption(name, title, ScheduleDataModel.TValueType.vtCheckBox);
                IScheduleOption ScheduleOption = ScheduleOptionList.GetScheduleOptionByName(name);
                if (ScheduleOption != null)
                {
                    ScheduleOption.ScheduleOptionValueList.AddScheduleOptionValue("secim", "Seçim", defaultValue);
                }
            }
            catch (Exception exc)
            {
                throw new ScheduleOptionAddGetException(name, exc);
            }
        }

        /// <summary>
        /// Fills a combo box's value list, using each enum member's name as both key and stored
        /// value and a title built by Utility.prepareEnumTitle.
        /// </summary>
        private void AddEnumsToValueList<E>(IScheduleOptionValueList ScheduleOptionValueList, bool AddEmpty = false)
        {
            if (AddEmpty)
            {
                // The empty entry is always a TAlgorithmSortType.NONE entry with a blank title,
                // whatever E is, and it is placed before every enum value.
                ScheduleOptionValueList.AddScheduleOptionValue(TAlgorithmSortType.NONE.ToString(), "", TAlgorithmSortType.NONE.ToString());
            }
            // Enum.GetValues returns the members ordered by underlying value, which sets the order
            // of the choices.
            List<E> ItemList = Enum.GetValues(typeof(E)).Cast<E>().ToList();
            for (int i = 0; i < ItemList.Count; i++)
            {
                E item = ItemList[i];
                ScheduleOptionValueList.AddScheduleOptionValue(item.ToString(), Utility.prepareEnumTitle(item), item.ToString());
            }
        }
        #endregion

        #region Default algorithm fonksiyonları

        /// <summary>
        /// Çizelgeleme algoritması çalışmadan önce yapılması gereken işlemler
        /// 1-)Seçilmiş olan Optionslar algoritma sınıfı özelliklerine aktarılır.
        /// 2-)İşlerin öncelik bilgileri okunur, iş oluşturulur ve hazırlanan iş 'JobList' isimli 'Dictionary nesnesine' eklenir.
        /// 3-)Makineleri oluşturulur ve oluşturulan makineler 'MachineList' isimli 'List nesnesine' eklenir.
        /// </summary>
        protected override void DoBeforeExecuteAlgorithm()
        {
            try
            {
                // All working collections are created anew here, so each run starts empty and
                // never sees the previous run's jobs or machines.
                utility = new Utility();
                JobList = new Dictionary<string, Job>();
                MachineList = new List<BaseMachine>();
                InlineMachineDic = new Dictionary<string, List<BaseMachine>>();
                PassiveMachineAndNewAvailabledatetimeDic = new Dictionary<BaseMachine, DateTime>();
                preqProdOrderHt = new Hashtable();
                itemProdOrderHt = new Hashtable();
                #region Optionslar algoritma sınıfı özelliklerine aktarılır
                try
                {
                    // The five criteria are added in priority order; the comparer used during
                    // execution relies on this order. Unset criteria 2 to 5 come in as "NONE".
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri", "alEDD"));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri2", "NONE"));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri3", "NONE"));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri4", "NONE"));
                    utility.AddToAlgorithmSortTypeList(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiralamaKriteri5", "NONE"));
                    // Each check box becomes true only when its stored value is exactly "E"; if
                    // the option is missing, the default given here applies.
                    BaseUtility.IsemrindenOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "IsemrindenOncelikOkunsun", "E") == "E";
                    BaseUtility.SiparistenOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "SiparistenOncelikOkunsun", "E") == "E";
                    BaseUtility.PlanKayitlarindanOncelikOkunsun = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "PlanKayitlarindanOncelikOkunsun", "E") == "E";
                    BaseUtility.CheckMetarialRequirementPlan = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "MRPTedarikPlaniDikkateAlinsin", "E") == "E";
                    BaseUtility.SetuptimeControl = (BaseUtility.GetOptionValueAsString(ScheduleOptionList, "HazirlikSuresi", "H") == "E");
                    BaseUtility.ProdResourceControl = (BaseUtility.GetOptionValueAsString(ScheduleOptionList, "Kaynaklar", "H") == "E");
                    BaseUtility.LotValuePolicy = BaseUtility.ParseEnum<ELotValuePolicy>(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "GecisMiktariPolitikasi", ELotValuePolicy.lvDisable.ToString()));
                    BaseUtility.JobSplittingPolicy = BaseUtility.ParseEnum<EJobSplittingPolicy>(BaseUtility.GetOptionValueAsString(ScheduleOptionList, "IsBolmePolitikasi", EJobSplittingPolicy.jsDisable.ToString()));
                    BaseUtility.InventoryOnhandControl = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "StokBakiyeleriDikkateAlinsin", "E") == "E";
                    // This flag works the other way round: ticking DontCheckPreReqQuantiy stores
                    // "E", so "E" == "H" gives false and the quantity check is off, while the
                    // default "H" gives true and the check stays on.
                    BaseUtility.CheckPreReqQuantiy = BaseUtility.GetOptionValueAsString(ScheduleOptionList, "DontCheckPreReqQuantiy", "H") == "H";
                    // The range is fixed at 365 here and is not read from any option.
                    BaseUtility.RangeDayCount = 365;
                    BaseUtility.EndlessLoopDayRange = Utils.GetEndLessLoopDayRange(ScheduleData);
                    // Each log file name holds the process id and a timestamp down to the second,
                    // so runs in different processes or at different seconds write to separate
                    // files.
                    Utils.SchedulingLogFilePath = "C:\\Temp\\Cizelgeleme_" + Process.GetCurrentProcess().Id + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss") + ".txt";
                    Utils.SchedulingPreReqLogFilePath = "C:\\Temp\\Cizelgeleme_OnIhtiyac_" + Process.GetCurrentProcess().Id + "_" + DateTime.Now.ToString("dd.MM.yyyy_HH.mm.ss") + ".txt";
                }
                catch (Exception exc)
                {
                    // Option-reading failures are wrapped here first, then wrapped again by the
                    // outer catch, which also clears the collections.
                    throw new ScheduleOptionAddGetException("Algoritma opsiyonlarının hazırlanması sırasında hata", exc);
                }
                #endregion
                if (ScheduleData != null)
                {
                    #region işlerin öncelik bilgileri okunur, hazırlanan iş 'JobList' isimli 'Dictionary nesnesine' eklenir
                    {
                        // Replaces the empty dictionary created above with the jobs built from
                        // ScheduleData; the two hashtables are passed in so they are filled for
                        // later prerequisite and item lookups.
                        JobList = Utils.PrepareJobItemList(ScheduleData, preqProdOrderHt, itemProdOrderHt);
                    }
                    #endregion
                    #region makineleri oluşturulur ve 'MachineList' isimli 'List nesnesine' eklenir
                    // Machines are built after jobs because the job list is an input here;
                    // InlineMachineDic is filled during the same call.
                    MachineList = utility.PrepareMachineList(ScheduleData, JobList, InlineMachineDic);
                    // Runs only after MachineList exists, since it walks the machines' resource
                    // items.
                    BaseUtility.findFirstMinStartTimesOverProdResourceItems(MachineList);
                    #endregion
                    // Handles started but unfinished records once both the job and machine lists
                    // are in place.
                    Dorlevel.Schedule.Utils.ScheduleStartedAndNotFinishedUakRecordOperations(ScheduleData, JobList, MachineList);
                }
                else
                {
                    throw new BaseAlgorithmException("ScheduleData nesnesine erişilemiyor", "DoBeforeExecuteAlgorithm", new NullReferenceException("ScheduleData"));
                }
            }
            catch (Exception exc)
            {
                // Clears the collections before rethrowing so a failed preparation leaves no
                // partial data behind; if the clearing itself throws, that exception propagates
                // instead of this wrapped one.
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgeleme algoritması öncesi yapılan işlemlerde hata", "DoBeforeExecuteAlgorithm", exc);
            }
        }

        /// <summary>
        /// Çizelgeleme algoritması çalıştıktan sonra yapılması gereken işlemler
        /// Memory restore edilerek algoritmaya ait verilerin ve hafızadaki yerlerinin boşaltılması sağlanıyor.
        /// </summary>
        protected override void DoAfterExecuteAlgorithm()
        {
            try
            {
                // Only these four collections are emptied; the hashtables and InlineMachineDic
                // keep their contents until the next DoBeforeExecuteAlgorithm replaces them.
                JobList.Clear();
                MachineList.Clear();
                PassiveMachineAndNewAvailabledatetimeDic.Clear();
                Dorlevel.Schedule.Utils.oprLotValueHash.Clear();
            }
            catch (Exception exc)
            {
                throw new BaseAlgorithmException("Çizelgeleme algoritması çalışması sonrası yapılan işlemlerde hata", "DoAfterExecuteAlgorithm", exc);
            }
        }

        /// <summary>
        /// Çizelgeleme algoritmasının çalıştığı metottur.
        /// </summary>
        protected override void DoExecuteAlgorithm()
        {
            try
            {
                // Prerequisite completion is checked once across all machines before the loop
                // starts.
                Dorlevel.Schedule.BaseUtility.isPreRequirementDoneControl(MachineList, true);
                // Each pass schedules at most one selection on one machine, then checks again
                // whether any job is still unscheduled.
                while (Utils.ContainsUnScheduledJob(JobList))
                {
                    List<BaseOperationProdResourceMachineInfo> prepareSchedulingActiveJobOperationForAvailableMachine = new List<BaseOperationProdResourceMachineInfo>();
                    bool done = false;
                    // Besides returning the machine, this fills the list passed by ref with the
                    // candidate operation-machine entries for that machine.
                    Machine firstAvailableMachine = (Machine)utility.FindFirstAvailableMachine(MachineList, PassiveMachineAndNewAvailabledatetimeDic, ref prepareSchedulingActiveJobOperationForAvailableMachine, false);
                    if (firstAvailableMachine != null)
                    {
                        // Compare below 1 keeps fixed entries whose fixStartTime is at or before
                        // the machine's availableTime: with availableTime 09:00, an 08:00 entry
                        // gives -1 and a 09:00 entry gives 0, so both are kept, while a 10:00
                        // entry gives 1 and is skipped.
                        var dueFixedOperationProdResourceMachineInfos = firstAvailableMachine.FixOperationProdResourceMachineInfos.Where(x => DateTime.Compare(x.OperationItem.fixStartTime, firstAvailableMachine.availableTime) < 1).ToList();
                        // Due fixed entries are tried first; the unfixed candidates are considered
                        // only when none is due or none of them was scheduled.
                        if (dueFixedOperationProdResourceMachineInfos.Count > 0)
                        {
                            done = utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, dueFixedOperationProdResourceMachineInfos, true, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, null);
                        }
                        if (!done)
                        {
                            // Keeps only the unfixed candidates, since fixed ones are handled
                            // through the machine's own fixed list above.
                            var unfixedOperationProdResourceMachineInfos = prepareSchedulingActiveJobOperationForAvailableMachine.Where(x => x.OperationItem.isFixed == false).ToList();
                            if (unfixedOperationProdResourceMachineInfos.Count > 0)
                            {
                                OperationProdResourceMachineInfo oprmi = null;
                                // A policy value that matches no case leaves done false, which
                                // ends the loop below.
                                switch (BaseUtility.JobSplittingPolicy)
                                {
                                    case EJobSplittingPolicy.jsDisable:
                                        done = utility.prepareOrderSelectAndScheduleOperationProdResourceMachineInfo(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, unfixedOperationProdResourceMachineInfos, false, preqProdOrderHt, itemProdOrderHt, InlineMachineDic, null);
                                        break;
                                    case EJobSplittingPolicy.jsSplittingAuto:
                                        // Sorting with the ordered criteria list puts the
                                        // highest-ranked candidate first, and only that one is
                                        // scheduled in this pass.
                                        unfixedOperationProdResourceMachineInfos.Sort(new BaseCustomComparer(utility.AlgorithmSortTypeList));
                                        oprmi = (OperationProdResourceMachineInfo)unfixedOperationProdResourceMachineInfos.First();
                                        // The last boolean-before-lists argument tells the
                                        // splitting routine whether the job has any prerequisites.
                                        done = Utils.SplittingAutoScheduling(JobList, oprmi, firstAvailableMachine, preqProdOrderHt, itemProdOrderHt, oprmi.Job.PreRequirementList.Count > 0, MachineList, PassiveMachineAndNewAvailabledatetimeDic, false);
                                        break;
                                    case EJobSplittingPolicy.jsSplittingToAllAlternative:
                                        unfixedOperationProdResourceMachineInfos.Sort(new BaseCustomComparer(utility.AlgorithmSortTypeList));
                                        oprmi = (OperationProdResourceMachineInfo)unfixedOperationProdResourceMachineInfos.First();
                                        // Prerequisite times and properties are computed first
                                        // because TardinessAsHour, tested next, comes from them.
                                        oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false, false);
                                        oprmi.PrepareProperties(false);
                                        // A late operation is split across all alternative
                                        // machines; one that is not late is scheduled whole on the
                                        // machine just found.
                                        if (oprmi.TardinessAsHour > 0)
                                        {
                                            // Groups the operation's sibling entries by machine
                                            // code, so each alternative machine maps to its own
                                            // entries.
                                            var oldMachinesGroupedDic = oprmi.OperationItem.siblingOprmiList.GroupBy(x => x.MachineItem.Machine.Code).ToDictionary(x => x.Key, x => x.ToList());
                                            Dorlevel.Schedule.Utils.SplittingToAllAlternativeScheduling(JobList, oldMachinesGroupedDic, new List<BaseOperationProdResourceMachineInfo>(), oprmi.OperationItem.QuantityToSchedule,
                                                false, preqProdOrderHt, itemProdOrderHt, MachineList, PassiveMachineAndNewAvailabledatetimeDic, false);
                                            // Set to true whatever the splitting call did, so this
                                            // branch never ends the loop by itself.
                                            done = true;
                                        }
                                        else
                                        {
                                            // Gathers the operations produced together with this
                                            // one from the machine's entries, so they are
                                            // scheduled as a single item.
                                            var oprmiToBeScheduled = oprmi.PrepareSimmultaneouslyProductJobOperationList(firstAvailableMachine.OperationProdResourceMachineInfos);
                                            firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(oprmiToBeScheduled);
                                            // Updates the shared job, machine and passive-machine
                                            // state after the placement, so the next pass sees the
                                            // machine's new availability.
                                            BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic, firstAvailableMachine, oprmiToBeScheduled, preqProdOrderHt, itemProdOrderHt, false);
                                            done = true;
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    // Stops when a pass schedules nothing, either because no machine was found or
                    // because no candidate could be placed; any remaining jobs are left
                    // unscheduled.
                    if (!done) break;
                }
            }
            catch (Exception exc)
            {
                // Clears the collections before rethrowing, just as the before-step does on
                // failure.
                DoAfterExecuteAlgorithm();
                throw new BaseAlgorithmException("Çizelgelme algoritmasının çalışması sırasında hata", "DoExecuteAlgorithm", exc);
            }
        }
        #endregion
    }
}
