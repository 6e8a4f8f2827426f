/*
 * Wraps one scheduling job with its product, production order, operation wrappers and
 * pre-requirement wrappers. The constructor reads the product and order from the job and at once
 * builds OperationList. That list must exist before PreparePreRequirementList runs, because each
 * PreRequirement attaches itself to the first Operation and throws on an empty list.
 * FixEditedJobOperations marks operations as fixed from edited operations found by order number,
 * operation code and job index. ArrangePreReqHashTables records this job's order number under each
 * pre-requirement product that may draw on stock. Failures are rethrown as BaseAlgorithmException,
 * naming the order number when it is known.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Each CandidateJob builds its own Job for its candidate, so jobs nest. Candidate jobs get
    /// operation lists from this constructor, but their pre-requirements exist only if
    /// PreparePreRequirementList is called on them.
    /// </summary>
    public class Job
    {
        #region Properties
        public IJob JobItem;
        public IProduct Product;
        public IProductionOrder ProductionOrder;
        /// <summary>
        /// Kept in the job's operation order. When the first operation has JobIndex above 1, one
        /// extra previous operation is placed first. PreRequirement takes First() of this list and
        /// FindUsableCandidateJobList takes Last().
        /// </summary>
        public List<Operation> OperationList;
        /// <summary>
        /// Empty after construction and filled only by PreparePreRequirementList, which appends
        /// without clearing.
        /// </summary>
        public List<PreRequirement> PreRequirementList;
        /// <summary>
        /// Topproduct un kendisdine ait  olmayan etrafındaki job un bilgileri bu alanda tutulacak
        /// </summary>
        public Job TopProductJob;
        #endregion
        /// <summary>
        /// İşin schedule a hazırlanmasını sağlar
        /// </summary>
        /// <param name="pJob"></param>
        public Job(IJob pJob)
        {
            // If pJob is null or reading its order fails, ProductionOrder stays null and the catch
            // uses the message without an order number. The original exception is kept as the
            // inner one.
            try
            {            
                JobItem = pJob;
                Product = JobItem.Product;
                ProductionOrder = JobItem.ProductionOrder;
                OperationList = new List<Operation>();
                PreRequirementList = new List<PreRequirement>();
                // Runs last because it reads JobItem.OperationList. Anything it throws fails the
                // whole constructor, so no Job is returned with a partial operation list.
                prepareOperationList();
            }
            catch (Exception e)
            {
                if (ProductionOrder != null)
                {
                    throw new BaseAlgorithmException(ProductionOrder.Number + " işemri numaralı işe ait Job nesnesi oluşturma işleminde hata", "Job(IJob pJob)", e);
                }
                throw new BaseAlgorithmException("Job nesnesi oluşturma işleminde hata", "Job(IJob pJob)", e); 
            }
        }
        /// <summary>
        /// Builds one Operation per entry of the job's operation list, by index from 0 up to a
        /// count read once at loop start. Example: if entry 0 has JobIndex 3, its previous
        /// operation is added first, giving [previous, entry 0, entry 1, ...]. Only that one
        /// earlier operation is pulled in, however large JobIndex is. A null list, a null entry or
        /// a missing previous operation throws instead of being skipped.
        /// </summary>
        private void prepareOperationList()
        {
            IOperationList operations = JobItem.OperationList;
            if (operations != null)
            {
                for (int count = operations.OperationCount, j = 0; j < count; j++)
                {
                    IOperation operation = operations.GetOperation(j);
                    if (operation != null)
                    {
                        if ((j == 0) && (operation.JobIndex > 1))
                        {
                            //operasyonLarin bir taneden fazla olma durumu icin onceki operasyonlari aliyorum
                            IOperation prevOperation = (IOperation)operation.GetPrevOperation();
                            if (prevOperation != null)
                            {

                                OperationList.Add(new Operation(prevOperation));
                            }
                            else
                            {
                                throw new BaseAlgorithmException("OperationInterface.GetPrevOperation() nesnesine erişilemiyor", "prepareOperationList()", new NullReferenceException("IOperation"));
                            }
                        }
                        OperationList.Add(new Operation(operation));
                    }
                    else
                    {
                        throw new BaseAlgorithmException("OperationListInterface.GetOperation(" + j.ToString() + ") nesnesine erişilemiyor", "prepareOperationList()", new NullReferenceException("IOperation"));
                    }
                }
            }
            else
            {
                throw new BaseAlgorithmException("JobItem.OperationList nesnesine erişilemiyor", "prepareOperationList()", new NullReferenceException("JobItem.OperationList"));
            }
        }
        /// <summary>
        /// operasyonlara start datetimeları konarken varsa kaydırılması gerekenler kaydırılır
        /// [12.06.2008]
        /// Sisteme op. ekleme.entegrassyonu
        /// </summary>
        internal void FixEditedJobOperations(Dictionary<IJob, List<KeyValuePair<IOperation, IEditedOperation>>> editedJobDic,DateTime minFixDatetime)
        {
            // The edited job is the first dictionary key whose production order number equals this
            // job's. Within its list, each Operation is matched by operation code and JobIndex
            // together. A null dictionary or no matching job leaves every operation unchanged. A
            // matched operation gets isFixed, the edited machine code, a start time and the edited
            // resource usages.
            try
            {
                if (editedJobDic != null)
                {
                    // İşim burada geçerli olanını bulmalıyım butun listedeki isleri kontrol etmem gerekiyor
                    IJob EditedJob = (from t in editedJobDic
                                      where t.Key.ProductionOrder.Number == this.ProductionOrder.Number
                                      select t.Key).FirstOrDefault();
                    if (EditedJob!=null)
                    {
                        List<KeyValuePair<IOperation, IEditedOperation>> EditedOperationList = editedJobDic[EditedJob];
                        foreach (Operation operation in this.OperationList)
                        {
                            var EditedOperation = (from t in EditedOperationList
                                                   where t.Key.Code == operation.OperationItem.Code
                                                   && t.Key.JobIndex == operation.OperationItem.JobIndex
                                                   select t).FirstOrDefault();
                            // FirstOrDefault over KeyValuePair items yields a pair with a null Key
                            // when nothing matches, so the Key is tested rather than the pair.
                            if (EditedOperation.Key!=null)
                            {
                                IEditedOperation fixedOperation = EditedOperation.Value;
                                operation.isFixed = true;
                                // After the machine code, the start time becomes the later of the
                                // edit's new start and minFixDatetime. An edit at 08:00 with
                                // minFixDatetime 09:00 gives 09:00; one at 10:00 stays 10:00.
                                operation.FixMachineCode = fixedOperation.MachineCode;

                                // Yeni baslangic minFixDatetime'dan önceyse minFixDatetime'a çekiyorum.
                                operation.fixStartTime = DateTime.Compare(minFixDatetime, fixedOperation.NewStartTime) == 1 ? minFixDatetime : fixedOperation.NewStartTime;

                                // Each usage whose entry and resource are both non-null is
                                // appended as a ProdResourceClass carrying its set number, with
                                // the two middle arguments passed as 1. Null entries are skipped
                                // here rather than thrown.
                                IProdResourceUsageList prl = fixedOperation.ProdResourceUsageList;
                                for (int prCount = prl.ProdResourceUsageCount, j = 0; j < prCount; j++)
                                {
                                    IProdResourceUsage pr = prl.GetProdResourceUsage(j);
                                    if (pr != null)
                                    {
                                        IProdResource proresitem = pr.ProdResource;
                                        if (proresitem != null)
                                        {
                                            ProdResourceClass ppR = new ProdResourceClass(proresitem, 1, 1, pr.SetNo);
                                            operation.FixProdResourceItemList.Add(ppR);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (ProductionOrder != null)
                {
                    throw new BaseAlgorithmException(ProductionOrder.Number + " işemri numaralı işe ait sabitlenmiş işlerin hazırlanmasında hata", "FixEditedJobOperations", e);
                }
                throw new BaseAlgorithmException("Sabitlenmiş işlerin hazırlanmasında hata", "FixEditedJobOperations", e); 
            }
        }


        /// <summary>
        /// Builds one PreRequirement per entry of the job's pre-requirement list and, inside each,
        /// one CandidateJob per non-null candidate. Each CandidateJob constructs a full Job for its
        /// candidate. This must run after the constructor has filled OperationList, since
        /// PreRequirement takes its first element. A null list, a null pre-requirement or a null
        /// candidate list throws, while a null candidate is skipped.
        /// </summary>
        internal void PreparePreRequirementList()
        {
            try
            {
                IPreRequirementList pl = JobItem.PreRequirementList;
                if (pl != null)
                {
                    for (int i = 0; i < pl.PreRequirementCount; i++)
                    {
                        IPreRequirement preq = pl.GetPreRequirement(i);
                        if (preq != null)
                        {
                            PreRequirement  newPreReq = new PreRequirement(this, preq);
                            PreRequirementList.Add(newPreReq);

                            ICandidateJobList cjl = preq.CandidateJobList;
                            if (cjl != null)
                            {
                                for (int j = 0; j < cjl.CandidateJobCount; j++)
                                {
                                    ICandidateJob cj = cjl.GetCandidateJob(j);
                                    if (cj != null)
                                    {
                                        CandidateJob newCandidateJob = new CandidateJob(cj);
                                        newPreReq.CandidateJobList.Add(newCandidateJob);
                                    }
                                }
                            }
                            else
                            {
                                throw new BaseAlgorithmException("preq.CandidateJobList nesnesine erişilemiyor", "PreparePreRequirementList");
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException("PreRequirementListInterface.GetPreRequirement(" + i.ToString() + ") nesnesine erişilemiyor", "PreparePreRequirementList");
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException("JobItem.PreRequirementList nesnesine erişilemiyor", "PreparePreRequirementList", new NullReferenceException("JobItem.OperationList"));
                }
            }
            catch (Exception e)
            {
                if (ProductionOrder != null)
                {
                    throw new BaseAlgorithmException(ProductionOrder.Number + " işemri numaralı işin ön ihtiyaç ve bu ön ihtiyacını karşılayacak aday işler listesi oluşturma işleminde hata", "PreparePreRequirementList", e);
                }
                throw new BaseAlgorithmException("İşin ön ihtiyaç ve bu ön ihtiyacını karşılayacak aday işler listesi oluşturma işleminde hata", "PreparePreRequirementList", e);
            }
        }

        /// <summary>
        /// Acts on each pre-requirement allowed to draw on stock, meaning its
        /// UsableMaxInventoryOnhandQuantity is above zero beyond the epsilon, and records that this
        /// job's production order uses that product. itemProdOrderHt maps the product's list key to
        /// an inner Hashtable keyed by order number with value 0, so the inner keys form a set.
        /// Example: orders A and B both needing product P give itemProdOrderHt[key of P] = {A: 0,
        /// B: 0}; a repeated call for A adds nothing.
        /// </summary>
        internal void ArrangePreReqHashTables(Hashtable preqProdOrderHt, Hashtable itemProdOrderHt)
        {
            try
            {
                if (Utils.CompareValue(PreRequirementList.Count, 0, Utils.cnsCompareEpsilonValue) > 0)
                {
                    for (int j = 0; j < this.PreRequirementList.Count; j++)
                    {
                        PreRequirement preq = this.PreRequirementList[j];
                        IPreRequirement ipreq = preq.PreRequirementItem;
                        IProduct preqProduct = ipreq.Product;
                        // A result of 1 means strictly above zero after the epsilon comparison, so
                        // a usable maximum of 0 leaves the tables untouched.
                        if (Utils.CompareValue(ipreq.UsableMaxInventoryOnhandQuantity, 0, Utils.cnsCompareEpsilonValue) == 1)
                        {
                            if (!itemProdOrderHt.ContainsKey(Utils.GetListKey(preqProduct)))
                            {
                                System.Collections.Hashtable pHt = new System.Collections.Hashtable();
                                pHt.Add(ProductionOrder.Number, 0);
                                itemProdOrderHt.Add(Utils.GetListKey(preqProduct), pHt);
                            }
                            else
                            {
                                if (!((Hashtable)itemProdOrderHt[Utils.GetListKey(preqProduct)]).ContainsKey(ProductionOrder.Number))
                                {
                                    ((Hashtable)itemProdOrderHt[Utils.GetListKey(preqProduct)]).Add(ProductionOrder.Number, 0);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new BaseAlgorithmException("Ön ihtiyaç listeleri hazırlama işleminde hata", "ArrangePreReqList", e);
            }

        }
        /// <summary>
        /// The key is the production order number, the same value FixEditedJobOperations matches on
        /// and ArrangePreReqHashTables stores.
        /// </summary>
        public string GetListKey()
        {
            return this.ProductionOrder.Number;
        }
    }
}
