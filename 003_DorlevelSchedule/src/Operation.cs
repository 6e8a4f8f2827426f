/*
 * Wraps one operation with its scheduling state: the quantity still to schedule, fixed placement
 * data copied from edits, its already scheduled parts, and records of parts still running on a
 * machine. It also keeps reference counters for the production orders, documents and item codes
 * used to cover pre-requirements. The constructor makes three passes over the source schedule info
 * list in a set order. It first copies setup entries and valid part entries, then records each
 * machine whose last entry is a continuing UAK record, and only then removes zero-quantity or
 * zero-length part entries from the source list itself. The Add and Remove pairs keep per-key
 * counters that start at 1 and drop the key on reaching 0.
 */
using System;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class Operation
    {
        /// <summary>
        /// Set to true in PrepareUakInfoList when at least one scheduled machine ends with a
        /// continuing UAK record; nothing here sets it back to false.
        /// </summary>
        public bool HasStartedAndNotFinishedUakRecord ;
        public IOperation OperationItem;
        //OperationItem icerisindeki JobScheduleInfoList verilerinin hangilerinin uak oldugunu gosteren liste
        public List<StartedAndNotFinishedUakRecord> UakInfoList;
        /// <summary>
        /// Uak da olabilen parçalarin listesi
        /// </summary>
        public List<IJobScheduleInfo> ScheduleInfoList;

        /// <summary>
        /// isFixed, FixMachineCode, fixStartTime and FixProdResourceItemList are filled together by
        /// Job.FixEditedJobOperations for an operation matched by code and JobIndex.
        /// </summary>
        public bool isFixed;
        public string FixMachineCode;
        public List<ProdResourceClass> FixProdResourceItemList;
        public DateTime fixStartTime;
        public List<BaseOperationProdResourceMachineInfo> siblingOprmiList;//OperationProdResourceMachineInfo listesi
        //[04.10.2017]
        public DateTime OperationalDueDate;
        /// <summary>
        /// Belgeden(sipariş, teklif v.b.) de gelen miktara kadar yapılan  çizelgelemelerde 
        /// toplam çizelgelenen miktar
        /// </summary>
        public double ScheduledQuantity;
        /// <summary>
        /// Ön ihtiyaçların karşılandığının tamamıyla kesinleştirilmesi sırasında kullanılan alanlar
        /// ProductionOrderNo 
        /// ProductionOrderControl 
        /// JobIndex bu key için daha önce kullanılacaksa 1 arttırılır 
        /// </summary>
        public Dictionary<string, int> UsedProdOrderKeyAndRefCount;
        /// <summary>
        /// Kept as UsedDocumentRef rather than int, so the document object stays with its count.
        /// </summary>
        public Dictionary<string, UsedDocumentRef> UsedDocumentKeyAndRefCount;
        public Dictionary<string, int> UsedItemCodeAndRefCount;

        private double fQuantityToSchedule;
        /// <summary>
        /// Starts at the operation's OperationQuantity. PreRequirement reads it at construction to
        /// size its requirement, and CheckPreRequirementDone can lower it to the quantity the
        /// covered part of a pre-requirement allows.
        /// </summary>
        public double QuantityToSchedule
        {
            get
            {
                return fQuantityToSchedule;
            }
            set
            {
                fQuantityToSchedule = value;
            }
        }

        public Operation(IOperation pOperation)
        {
            try
            {
                OperationItem = pOperation;
                fQuantityToSchedule = pOperation.OperationQuantity;
                ScheduleInfoList = new List<IJobScheduleInfo>();
                UakInfoList = new List<StartedAndNotFinishedUakRecord>();
                FixProdResourceItemList = new List<ProdResourceClass>();
                siblingOprmiList = new List<BaseOperationProdResourceMachineInfo>();
                IJobScheduleInfoList jsiList = pOperation.ScheduleInfoList;

                // The order of the three passes matters. The first two read jsiList before the
                // third removes entries from it, so the UAK pass still sees every entry when it
                // looks for each machine's last one.
                if (jsiList != null)
                {
                    //önce olan parçaları listeye koyalım
                    PrepareScheduleInfoList(jsiList);
                    //uak kayıtları listeye koyalım
                    PrepareUakInfoList(jsiList);
                    RemoveInvalidjobScheduleInfos(jsiList);
                }
                else
                {
                    throw new BaseAlgorithmException("pOperation.ScheduleInfoList nesnesine erişilemiyor", "Operation(IOperation pOperation)");
                }
                // The due date and the three counter dictionaries are set only after the schedule
                // info passes succeed.
                OperationalDueDate = pOperation.DueDate;
                UsedProdOrderKeyAndRefCount = new Dictionary<string, int>();
                UsedDocumentKeyAndRefCount = new Dictionary<string, UsedDocumentRef>();
                UsedItemCodeAndRefCount = new Dictionary<string, int>();
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException( OperationItem.Code + " operasyonuna ait Operation nesnesi oluşturma işleminde hata", "Operation(IOperation pOperation)", e);
            }
        }

       // RED050921: 0 miktarlı jsi kayıtları giriliyor uak kaydı sanıyor
        private void RemoveInvalidjobScheduleInfos(IJobScheduleInfoList jsiList)
        {
            // Removes, from the source list itself, part entries with zero quantity or with an end
            // not after the start; setup and other entries stay. After a removal the later entries
            // shift down, so the index is not advanced and the count is re-read. With [valid,
            // zero, valid], index 1 is removed and index 1 is checked again, now holding the third
            // entry. A null entry throws.
            try
            {
                int i = 0;
                while (i < jsiList.JobScheduleInfoCount)
                {
                    IJobScheduleInfo jsi = jsiList.GetScheduleInfo(i);
                    if (jsi != null)
                    {
                        if (jsi.ScheduleInfoType == TScheduleInfoType.sitJobPart)
                        {
                            // A Compare result below 1 means EndDate is equal to or earlier than
                            // StartDate.
                            if (jsi.OperationQuantity == 0 || DateTime.Compare(jsi.EndDate, jsi.StartDate) < 1)
                            {
                                //jsi i tum montajcilar icin tek olsun diye relasyonu silmiyorum
                                jsiList.RemoveScheduleInfoAt(i);
                                continue;
                            }
                        }
                        i++;
                    }
                    else
                    {
                        throw new BaseAlgorithmException("jsiList.GetScheduleInfo(" + i.ToString() + ") nesnesine erişilemiyor", "RemoveInvalidjobScheduleInfos");
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(OperationItem.Code + " operasyonuna ait geçersiz uak yerleştirmelerinin silinmesi işleminde hata", "RemoveInvalidjobScheduleInfos", e);
            }

        }
        // Operasyonun uak ve uak'sız makinelerini hazırlanır
        private void PrepareUakInfoList(IJobScheduleInfoList jsiList)
        {
            // For each machine code scheduled for the operation, takes that machine's last
            // schedule info from Utils.GetLastScheduleInfoOnMachine. If that entry has a machine
            // code and is a UAK record that continues, it adds one StartedAndNotFinishedUakRecord
            // with that machine and the codes of every resource the entry uses. Machines whose
            // last entry is anything else add nothing. An empty machine code or a null anywhere
            // along the resource chain throws.
            try
            {
                IJobScheduleInfo lastJsi = null;
                DateTime requiredStartDate = DateTime.MinValue;
                IScheduledMachineCodeList smcl = OperationItem.GetScheduledMachineCodeList();
                if (smcl != null)
                {
                    for (int i = smcl.ScheduledMachineCodeCount, j = 0; j < i; j++)
                    {
                        string machineCode = smcl.GetScheduledMachineCode(j);
                        if (machineCode != String.Empty)
                        {
                            // kullanılan kaynak uak ise o zaman yeni start tarihi,uak tam zamanlımı uak planımı vs ona göre yapacagız
                            lastJsi = Utils.GetLastScheduleInfoOnMachine(jsiList, machineCode, false);
                            if ((lastJsi != null)&& (lastJsi.MachineCode != String.Empty)&&(lastJsi.IsUAKRecord)&&(lastJsi.UakContinues))
                            {
                                this.HasStartedAndNotFinishedUakRecord = true;
                                StartedAndNotFinishedUakRecord newUakInfo = new StartedAndNotFinishedUakRecord(lastJsi.MachineCode);
                                IProdResourceUsageList pruList = lastJsi.ProdResourceUsageList;
                                if (pruList != null)
                                {
                                    for (int k = pruList.ProdResourceUsageCount, pruIndex = 0; pruIndex < k; pruIndex++)
                                    {
                                        IProdResourceUsage pru = pruList.GetProdResourceUsage(pruIndex);
                                        if (pru != null)
                                        {
                                            IProdResource pr = pru.ProdResource;
                                            if (pr != null)
                                            {
                                                IProductionResourceInfo prodResInfo = pr.ProductionResourceInfo;
                                                if (prodResInfo != null)
                                                {
                                                    newUakInfo.UakProdResourceUsageCodeList.Add(prodResInfo.Code);
                                                }
                                                else
                                                {
                                                    throw new BaseAlgorithmException("pr.ProductionResourceInfo nesnesine erişilemiyor", "PrepareUakInfoList");
                                                }
                                            }
                                            else
                                            {
                                                throw new BaseAlgorithmException("pru.ProdResource nesnesine erişilemiyor", "PrepareUakInfoList");
                                            }
                                        }
                                        else
                                        {
                                            throw new BaseAlgorithmException("pruList.GetProdResourceUsage(" + pruIndex.ToString() + ") nesnesine erişilemiyor", "PrepareUakInfoList");
                                        }
                                    }
                                }
                                else
                                {
                                    throw new BaseAlgorithmException("lastJsi.ProdResourceUsageList nesnesine erişilemiyor", "PrepareUakInfoList");
                                }
                                this.UakInfoList.Add(newUakInfo);
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException("smcl.GetScheduledMachineCode(" + j.ToString() + ") nesnesine erişilemiyor", "PrepareUakInfoList");
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException("OperationItem.GetScheduledMachineCodeList() nesnesine erişilemiyor", "PrepareUakInfoList");
                }

            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(OperationItem.Code + " operasyonuna ait uak kayıtlarına ilişkin entegrasyon işleminde hata", "PrepareUakInfoList", e);
            }
        }

        /// <summary>
        /// Keeps every setup entry, and only those part entries with quantity above zero and an end
        /// strictly after the start, in list order; other entry types are left out. Example: a part
        /// with quantity 5 from 08:00 to 08:00 is dropped, as is one with quantity 0.
        /// </summary>
        private void PrepareScheduleInfoList(IJobScheduleInfoList jsiList)
        {
            try
            {
                for (int jsiCount = jsiList.JobScheduleInfoCount, j = 0; j < jsiCount; j++)
                {
                    IJobScheduleInfo jsi = jsiList.GetScheduleInfo(j);
                    if (jsi != null)
                    {
                        if ((jsi.ScheduleInfoType == TScheduleInfoType.sitSetupTime) || ((jsi.ScheduleInfoType == TScheduleInfoType.sitJobPart) && (jsi.OperationQuantity > 0) && (DateTime.Compare(jsi.EndDate, jsi.StartDate) == 1)))
                        {
                            this.ScheduleInfoList.Add(jsi);
                        }
                    }
                    else
                    {

                        throw new BaseAlgorithmException("jsiList.GetScheduleInfo(" + j.ToString() + ") nesnesine erişilemiyor", "PrepareScheduleInfoList");
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException(OperationItem.Code + " operasyonuna ait uak dahil mevcut çizelgelenmiş parçalarının entagrasonunda hata", "PrepareScheduleInfoList", e);
            }
        }
        //[20.08.2008]
        internal void AddUsedProdOrder(IJob iJob)
        {
            // Production orders, item codes and documents each have their own counter, keyed by
            // Utils.GetListKey of the object.
            string key = Utils.GetListKey(iJob);
            AddUsedDic(key, this.UsedProdOrderKeyAndRefCount);
        }
        internal void AddUsedItemCode(IProduct item)
        {
            string key = Utils.GetListKey(item);
            AddUsedDic(key, this.UsedItemCodeAndRefCount);
        }
        /// <summary>
        /// A new document entry starts at UsedDocumentRef.Count 1 and each later add raises it by
        /// 1, so two adds give Count 2, as AddUsedDic does.
        /// </summary>
        internal void AddUsedDocument(IDocument iDoc)
        {
            string key = Utils.GetListKey(iDoc);
            if (this.UsedDocumentKeyAndRefCount.ContainsKey(key))
            {
                this.UsedDocumentKeyAndRefCount[key].Count++;
            }
            else
            {
                UsedDocumentKeyAndRefCount.Add(key, new UsedDocumentRef(iDoc));
            }
        }
        /// <summary>
        /// The first add of a key stores 1 and each later add raises it by 1, so adding one order
        /// twice gives 2.
        /// </summary>
        private void AddUsedDic(string key, Dictionary<string, int> UsedDic)
        {
            if (UsedDic.ContainsKey(key))
            {
                UsedDic[key] = UsedDic[key] + 1;
            }
            else
            {
                UsedDic.Add(key, 1);
            }
        }

        /// <summary>
        /// Each remove undoes one add, so a counter reaches zero only after as many removes as
        /// adds.
        /// </summary>
        internal void RemoveUsedProdOrder(IJob iJob)
        {
            string key = Utils.GetListKey(iJob);
            RemoveUsedDic(key, this.UsedProdOrderKeyAndRefCount);
        }
        internal void RemoveUsedItemCode(IProduct item)
        {
            string key = Utils.GetListKey(item);
            RemoveUsedDic(key, this.UsedItemCodeAndRefCount);
        }
        /// <summary>
        /// A missing key is ignored. Otherwise Count drops by 1 and the entry is removed at 0, so a
        /// document added twice needs two removes to disappear.
        /// </summary>
        internal void RemoveUsedDocument(IDocument iDoc)
        {
            string key = Utils.GetListKey(iDoc);
            if (this.UsedDocumentKeyAndRefCount.ContainsKey(key))
            {
                this.UsedDocumentKeyAndRefCount[key].Count--;
                if (this.UsedDocumentKeyAndRefCount[key].Count == 0)
                {
                    UsedDocumentKeyAndRefCount.Remove(key);
                }
            }
        }
        /// <summary>
        /// A missing key is ignored, so an extra remove never drives a counter negative. From 2,
        /// one remove gives 1 and the next drops the key.
        /// </summary>
        private void RemoveUsedDic(string key, Dictionary<string, int> UsedDic)
        {
            if (UsedDic.ContainsKey(key))
            {
                UsedDic[key] = UsedDic[key] - 1;
                if (UsedDic[key] == 0)
                {
                    UsedDic.Remove(key);
                }
            }
        }
    }

    /// <summary>
    /// Count starts at 1 on creation, for the add that creates the entry; see AddUsedDocument.
    /// </summary>
    public class UsedDocumentRef
    {
        public IDocument Document;
        public int Count;
        public UsedDocumentRef(IDocument pDocument)
        {
            this.Document = pDocument;
            this.Count = 1;
        }
    }

    /// <summary>
    /// One is created per machine whose last schedule info is a continuing UAK record; it holds
    /// that machine code and the resource info codes of that entry.
    /// </summary>
    public class StartedAndNotFinishedUakRecord
    {
        //Bu parçanın çalıştığı kaynak
        public string UakMachineCode ;
        //Bu parcanin calistigi makinenin kaynak atamasi
        public List<string> UakProdResourceUsageCodeList;
        public StartedAndNotFinishedUakRecord(string pMachineCode)
        {
            UakMachineCode = pMachineCode;
            UakProdResourceUsageCodeList = new List<string>();

        }
     }
}
