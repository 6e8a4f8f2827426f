/*
 * Models one pre-requirement of a job: a product the job needs, attached to its first operation,
 * with candidate jobs and candidate documents that may supply it. The requirement quantity is
 * sized at construction from that operation's QuantityToSchedule. CheckPreRequirementDone uses
 * supply in a fixed order: stock reserved for the job's order, lots of scheduled candidate jobs,
 * candidate documents, then free stock. It appends each use to the shared candidateJobUsageList
 * and lowers the remaining need, and when the need stays open it may cut the operation's quantity
 * to what was covered. When BaseUtility.InventoryOnhandControl is off, the reserved and usable
 * free figures read as 0 and reserved stock never counts as enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class PreRequirement
    {
        public IPreRequirement PreRequirementItem;
        public IProduct Product;
        public List<CandidateJob> CandidateJobList;
        public double UsedFreeInventoryOnhandQuantity;
        // Bu parçanın parent Job objesi
        public Job JobItem;
        public Operation OperationItem;

        /// <summary>
        /// Reset to false at the start of every CheckPreRequirementDone call, so it reflects only
        /// the latest check.
        /// </summary>
        public bool IsPreRequirementDone;
        private double fRequirementQuantityOrg;

        public bool ReservedInventoryOnhandQuantityEnough
        {
            // True when reserved stock is at least the construction-time requirement within the
            // epsilon. A requirement of 10 with 10 reserved gives true; with 9 reserved it gives
            // false.
            get
            {
                if (!BaseUtility.InventoryOnhandControl)
                {
                    return false;
                }
                else
                {
                    return Utils.CompareValue(fRequirementQuantityOrg, this.ReservedInventoryOnhandQuantity, Utils.cnsCompareEpsilonValue) < 1;
                }
            }
        }

        public double ReservedInventoryOnhandQuantity
        {
            // Looked up on each read from the product's inventory, by the order number and order
            // control of this job's production order.
            get
            {
                if (!BaseUtility.InventoryOnhandControl)
                {
                    return 0;
                }
                else
                {
                    return Product.InventoryOnhandInfo.GetReservedInventoryOnhandQuantity(JobItem.ProductionOrder.OrderNo, JobItem.ProductionOrder.OrderControl);
                }
            }
        }

        // Bir kerede maksimum buradak kadar serbest onhand kullanılabilir
        public double UsableFreeInventoryOnhandQuantity
        {
            // What this pre-requirement may still take from free stock: the smaller of the usable
            // maximum and the requirement not covered by reservation, minus what was already used,
            // never below 0. Example: requirement 10, reserved 4, usable maximum 5 and used 2 give
            // min(5, 6) - 2 = 3.
            get
            {
                if (!BaseUtility.InventoryOnhandControl)
                {
                    return 0;
                }
                else
                {
                    return Math.Max(0, Math.Min(this.PreRequirementItem.UsableMaxInventoryOnhandQuantity, fRequirementQuantityOrg - this.ReservedInventoryOnhandQuantity) - UsedFreeInventoryOnhandQuantity);
                }
            }
        }

        /// <summary>
        /// Throws when the job has no operations, so PreRequirement objects can only be built after
        /// Job has prepared its operation list.
        /// </summary>
        public PreRequirement(Job PJob, IPreRequirement pPreRequirementItem)
        {
            JobItem = PJob;
            if (JobItem.OperationList.Count > 0)
            {
                //Burda ön ihtiyacım birden fazla oprasyonu etkileyeceginde ilk operasyona
                // Yerleştirdim.
                OperationItem = JobItem.OperationList.First();
            }
            else
            {
                throw new BaseAlgorithmException(JobItem.ProductionOrder.Number + " numaralı iş emrinin rotasında operasyon bulunamadı", "PreRequirement");
            }
            PreRequirementItem = pPreRequirementItem;
            Product = pPreRequirementItem.Product;
            CandidateJobList = new List<CandidateJob>();
            //[19.02.2008]
            double prodOrderQuantity = JobItem.ProductionOrder.Quantity;
            prodOrderQuantity = OperationItem.QuantityToSchedule;
            // This construction-time quantity feeds the inventory properties, while
            // CheckPreRequirementDone computes its own from the quantity passed to it.
            fRequirementQuantityOrg = Utils.GetPreRequirementQuantityForQuantity(PreRequirementItem, prodOrderQuantity);
            UsedFreeInventoryOnhandQuantity = 0;
            IsPreRequirementDone = false;
        }
        //[20.02.2008]
        /// <summary>
        /// Ön İhtiyaç hesaplamasini yapar
        /// </summary>
        internal void CheckPreRequirementDone(IScheduleData ScheduleData, List<CandidateUsageClass> candidateJobUsageList, ref double pProductionOperationQuantity)
        {
            // Decides whether the requirement for pProductionOperationQuantity can be met,
            // appending each source of supply to candidateJobUsageList; reserved and free stock
            // are dated at the schedule start. If reserved stock already covers the
            // construction-time requirement, the method stops there and does not consult candidate
            // jobs or documents.
            IsPreRequirementDone = false;
            DateTime defaultStartTime = ScheduleData.StartDate;
            IPreRequirement ipr = this.PreRequirementItem;
            double RequirementQuantityOrg = Utils.GetPreRequirementQuantityForQuantity(ipr, pProductionOperationQuantity);

            double RequirementQuantity = RequirementQuantityOrg;
            //bu itemin ön ihtiyacinin miktari

            IProduct prereqProduct = ipr.Product;
            //bu itemin ön ihtiyacinin mevcut onhand miktari
            if (this.ReservedInventoryOnhandQuantityEnough)
            {
                IsPreRequirementDone = true;
                BaseUtility.AddCandidateJobUsageToList(prereqProduct, defaultStartTime, defaultStartTime, this.ReservedInventoryOnhandQuantity, candidateJobUsageList, true); //[28.11.2009]
                RequirementQuantity = 0;
            }
            else
            {
                // Partly reserved stock is used first: a need of 10 with 4 reserved leaves 6 for
                // the sources below.
                if (Utils.CompareValue(this.ReservedInventoryOnhandQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                {
                    BaseUtility.AddCandidateJobUsageToList(prereqProduct, defaultStartTime, defaultStartTime, this.ReservedInventoryOnhandQuantity, candidateJobUsageList, true);
                    RequirementQuantity = RequirementQuantityOrg - this.ReservedInventoryOnhandQuantity;
                }
            // aday işlerde kullanılabilir hammadde miktarı ile
                bool allOperationsScheduled = FindUsableCandidateJobList(ScheduleData, candidateJobUsageList, ref RequirementQuantity);

                // aday belgelerde kullanılabilir hammadde miktarı ile
                FindUsableCandidateDocList(candidateJobUsageList, ref RequirementQuantity); //[13.01.2009]


                // Free stock is used only when both this pre-requirement's allowance and the
                // product's overall remaining free stock are above zero.
                double RemainingFreeInventoryOnhandInfoQuantity = Product.InventoryOnhandInfo.GetRemainingFreeInventoryOnhandInfoQuantity();
                //serbest(Önihtiyaç görülmeyen) hammaddeden kullanıyor
                if (Utils.CompareValue(this.UsableFreeInventoryOnhandQuantity, 0, Utils.cnsCompareEpsilonValue) == 1 && Utils.CompareValue(RemainingFreeInventoryOnhandInfoQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                {
                    // Takes the smaller of the two, flags the usage as not reserved, and never
                    // lets the need fall below 0. An allowance of 3, remaining stock of 5 and need
                    // of 6 give a use of 3 and a need of 3.
                    double freeUsageQuantity = Math.Min(this.UsableFreeInventoryOnhandQuantity, RemainingFreeInventoryOnhandInfoQuantity);

                    BaseUtility.AddCandidateJobUsageToList(prereqProduct, defaultStartTime, defaultStartTime, freeUsageQuantity, candidateJobUsageList, false);

                    RequirementQuantity = Math.Max(0, RequirementQuantity - freeUsageQuantity);
                }
                // A need of 0 or less within the epsilon marks the requirement as met.
                if (Utils.CompareValue(RequirementQuantity, 0, Utils.cnsCompareEpsilonValue) < 1)
                {
                    this.IsPreRequirementDone = true;
                }
                else
                {
                    // Tüm aday işler çizelgelendiyse karşılanan ön ihtiyaç kadar miktar çizelgelenir
                    if (allOperationsScheduled && Utils.CompareValue(ipr.UnitPreRequirementQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                    {
                        // This is the quantity the operation can still make from the covered part
                        // of the requirement. Requirement 10, still needed 6 and unit quantity 0.5
                        // give (10 - 6) * 0.5 = 2. The check passes only when
                        // BaseUtility.CheckPreReqQuantiy is off and the result is above 0. Both
                        // the caller's quantity and the operation's QuantityToSchedule then become
                        // that value.
                        double possibleMinimumQuantity = ((RequirementQuantityOrg - RequirementQuantity) * ipr.UnitPreRequirementQuantity);
                        if (!BaseUtility.CheckPreReqQuantiy)
                        {
                            if (Utils.CompareValue(possibleMinimumQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                            {
                                this.IsPreRequirementDone = true;
                                pProductionOperationQuantity = possibleMinimumQuantity;
                                this.OperationItem.QuantityToSchedule = possibleMinimumQuantity;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns true only if every candidate job is scheduled, and true for an empty list. For
        /// each scheduled candidate with operations, it gets the lot usages of that candidate's
        /// last operation and appends all of them to candidateJobUsageList, even beyond the need.
        /// It then lowers the need by the smaller of the need and the lot total: need 6 with lots
        /// of 4 leaves 2, and need 2 with lots of 4 leaves 0.
        /// </summary>
        private bool FindUsableCandidateJobList(IScheduleData ScheduleData, List<CandidateUsageClass> candidateJobUsageList, ref double RequirementQuantity)
        {
            try
            {
                bool allOperationsScheduled = true;
                for (int j = 0; j < this.CandidateJobList.Count; j++)
                {
                    CandidateJob cj = this.CandidateJobList[j];
                    IJob iJob = cj.Job.JobItem;
                    if (iJob.IsScheduled)
                    {
                        //ön ihtiyacı oluşturan aday job çizelgelendiyse aday çizelgede ne kadar parçası işlendiyse aday çizelgeyi kullanyoruz>>>>
                        if (cj.Job.OperationList.Count > 0)
                        { 
                            //bizim onihtiyacımiz bu jobın  son operasyonunda zorunlu olmak zorunda degil oldugunda da calisacak mi
                            IOperation pOperation = cj.Job.OperationList.Last().OperationItem; //Son operasyon
                            List<CandidateUsageClass> clValueList = BaseUtility.GetLotValueListUtility(ScheduleData, iJob, pOperation, cj.Job.Product, false, cj.Job.ProductionOrder.Number);
                            candidateJobUsageList.AddRange(clValueList);

                            double lotQuantity = 0;
                            if (clValueList.Count > 0)
                            {
                                lotQuantity = clValueList.Sum(x => x.Quantity);
                            }

                            double usedQuantity;
                            if (Utils.CompareValue(RequirementQuantity, lotQuantity, Utils.cnsCompareEpsilonValue) < 0)
                            {
                                usedQuantity = RequirementQuantity;
                            }
                            else
                            {
                                usedQuantity = lotQuantity;
                            }
                            RequirementQuantity = RequirementQuantity - usedQuantity;
                        }
                    }
                    else
                    {
                        allOperationsScheduled = false;
                    }

                }
                return allOperationsScheduled;
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("İşin " + this.PreRequirementItem.Product.Code + " kodlu ön ihtiyacını karşılayacak aday işlerin ve kullanılabilecek iş parçacıklarının bulunması işleminde hata", "FindUsableCandidateJobList", e);
            }
        }
        /// <summary>
        /// Bu ön ihtiyacı onceki siparis yada teklif belgelerinden dolan parçalar
        /// candidateJobUsageList ihtiyaç duyulan miktar yetmezse onay ile üretim aktarma (emir vakası) olarak girilir.
        /// </summary>
        /// <param name="candidateJobUsageList"></param>
        /// <param name="RequirementQuantity"></param>
        private void FindUsableCandidateDocList(List<CandidateUsageClass> candidateJobUsageList, ref double RequirementQuantity)
        {
            // Each candidate document with a positive quantity becomes a usage at its delivery
            // date and is appended in full. It lowers the need by the smaller of the need and the
            // document quantity. A null document list adds nothing.
            try
            {
                ICandidateDocumentList cdList = this.PreRequirementItem.CandidateDocList;
                if (cdList != null)
                {
                    for (int j = 0; j < cdList.CandidateDocumentCount; j++)
                    {
                        ICandidateDocument cd = cdList.GetCandidateDocument(j);
                        IDocument d = cd.Document;
                        if (d.DocumentQuantity > 0)
                        {
                            CandidateUsageClass candidateUsageItem = new CandidateUsageClass(cd);
                            candidateUsageItem.Quantity = d.DocumentQuantity;
                            candidateUsageItem.StartDate = d.DeliveryDate;
                            candidateUsageItem.EndDate = d.DeliveryDate;
                            candidateJobUsageList.Add(candidateUsageItem);

                            double usedQuantity;
                            if (Utils.CompareValue(RequirementQuantity, candidateUsageItem.Quantity, Utils.cnsCompareEpsilonValue) < 0)
                            {
                                usedQuantity = RequirementQuantity;
                            }
                            else
                            {
                                usedQuantity = candidateUsageItem.Quantity;
                            }
                            RequirementQuantity = RequirementQuantity - usedQuantity;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("İşin " + this.PreRequirementItem.Product.Code + " kodlu ön ihtiyacını karşılayacak aday işlerin ve kullanılabilecek iş parçacıklarının bulunması işleminde hata", "FindUsableCandidateJobList", e);
            }
        }
    }

    /// <summary>
    /// Builds a full Job for the candidate, so the candidate's operations and their schedule infos
    /// are prepared here. UsableQuantity is copied from the candidate as given.
    /// </summary>
    public class CandidateJob
    {
        public ICandidateJob CandidateJobItem;
        public Job Job;
        public double UsableQuantity;
        public CandidateJob(ICandidateJob pCandidateJobItem)
        {
            CandidateJobItem = pCandidateJobItem;
            Job = new Job(pCandidateJobItem.Job);
            UsableQuantity = pCandidateJobItem.UsableQuantity;
        }
    }
}
