/*
 * Orders BaseOperationProdResourceMachineInfo candidates by a ranked list of TAlgorithmSortType
 * criteria. Compare applies the criterion at criterionIndex. On a tie it moves to the next
 * criterion, recurses, and then restores both fields. Due-date comparison reads the job's
 * production order and uses BaseUtility flags to choose between Clc_DeliveryDate and DeliveryDate.
 * It breaks ties by climbing to TopProductJob. The other comparers return -1, 0 or 1, and the
 * descending criteria negate that result.
 */
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Schedule;

namespace Algorithm
{
    /// <summary>
    /// Implements IComparer, so an instance can be passed to any sort that takes one. Compare
    /// changes the instance's two criterion fields during a call and puts them back before it
    /// returns.
    /// </summary>
    public class BaseCustomComparer : IComparer<BaseOperationProdResourceMachineInfo>
    {
        /// <summary>
        /// Criteria in rank order. Index 0 is the primary key, and later entries only break ties.
        /// The constructor reads Count, so a null list throws NullReferenceException there.
        /// </summary>
        List<TAlgorithmSortType> fAlgorithmSortTypeList = null;
        /// <summary>
        /// Criterion in effect at the current tie-break depth. It matches the list entry at
        /// criterionIndex, or alEDD when the list is empty.
        /// </summary>
        TAlgorithmSortType fAlgorithmSortType;

        public BaseCustomComparer(List<TAlgorithmSortType> pAlgorithmSortTypeList)
        {
            criterionIndex = 0;
            fAlgorithmSortTypeList = pAlgorithmSortTypeList;
            // An empty list falls back to due date, so Compare always has a criterion. With no
            // further entries, a tie returns 0.
            if (fAlgorithmSortTypeList.Count > criterionIndex)
                fAlgorithmSortType = fAlgorithmSortTypeList.ElementAt(criterionIndex);
            else
                fAlgorithmSortType = TAlgorithmSortType.alEDD;
        }

       
        #region IComparer<BaseOperationProdResourceMachineInfo> Members

        /// <summary>
        /// Depth into fAlgorithmSortTypeList during a tie-break chain. It is back at 0 after each
        /// top-level Compare because every increment is undone after the recursive call.
        /// </summary>
        int criterionIndex = 0;
          /// <summary>
          /// Returns a negative value when x ranks first. Example with criteria [alSPT, alEDD]: run
          /// times of 4000 and 4000 ms give 0. The index then moves to 1 and the type becomes
          /// alEDD. The recursive call compares delivery dates, and both fields are restored before
          /// that result is returned.
          /// </summary>
          public int Compare(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            int i = 0;
            switch (fAlgorithmSortType)
            {
                case TAlgorithmSortType.alEDD://Önce biten yapılsın 
                    i = DueDateComparer(x, y);
                    break;
                case TAlgorithmSortType.alLDD://Sonra biten yapılsın 
                    // Multiplying by -1 reverses the order, so the later due date yields -1 and
                    // sorts first. Every descending criterion below works the same way.
                    i = -1 * DueDateComparer(x, y);
                    break;
                case TAlgorithmSortType.alMINSETUP://küçük setup önce yapılsın
                    i = SetupTimeComparer(x, y);
                    break;
                case TAlgorithmSortType.alMAXSETUP://büyük setup önce yapılsın
                    i = -1 * SetupTimeComparer(x, y);
                    break;
                case TAlgorithmSortType.alSPT://küçük süreli önce yapılsın
                    i = ProcessingTimeComparer(x, y);
                    break;
                case TAlgorithmSortType.alLPT://büyük süreli önce yapılsın
                    i = -1 * ProcessingTimeComparer(x, y);
                    break;
                case TAlgorithmSortType.alPRODORPRIASC://sıra no küçük olanlar daha önemlidir
                    i = ProdOrderPriorityComparer(x, y);
                    break;
                case TAlgorithmSortType.alPRODORPRIDESC://sıra no büyük olanlar daha önemlidir
                    i = -1 * ProdOrderPriorityComparer(x, y);
                    break;
                case TAlgorithmSortType.alREMOPASC://kalan faaliyet sayısı az olan önemlidir
                    i = RemainingOperationCountComparer(x, y);
                    break;
                case TAlgorithmSortType.alREMOPDESC://kalan faaliyet sayısı çok olan önemlidir
                    i = -1 * RemainingOperationCountComparer(x, y);
                    break;
                // Any value not matched above, such as NONE, is ordered by due date.
                default:
                    i = DueDateComparer(x, y);
                    break;
            }

            // A tie on the current criterion passes to the next one. The pair counts as equal only
            // when the list is exhausted.
            if (i == 0)
            {
                if (fAlgorithmSortTypeList.Count > criterionIndex + 1)//daha bu anda sıralama için kullanılacak kriter var
                {
                    criterionIndex++;
                    // The current criterion is saved and restored so the calling level keeps its
                    // own criterion. Without the restore, later comparisons in the same sort would
                    // start from a deeper criterion.
                    TAlgorithmSortType _fAlgorithmSortType = fAlgorithmSortType;
                    fAlgorithmSortType = fAlgorithmSortTypeList.ElementAt(criterionIndex);
                    i = Compare(x, y);
                    fAlgorithmSortType = _fAlgorithmSortType;
                    criterionIndex--;
                }
                else
                    return 0;
            }

            return i;
        }

        /// <summary>
        /// Delegates to the Job overload so that ties can recurse through TopProductJob, which is a
        /// Job rather than a machine info.
        /// </summary>
        public int DueDateComparer(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            return DueDateComparer(x.Job, y.Job);
        }

        public int DueDateComparer(Job x, Job y)
        {
            // If any of the three BaseUtility flags is set, Clc_DeliveryDate is compared;
            // otherwise DeliveryDate is. The earlier date returns -1.
            if (BaseUtility.IsemrindenOncelikOkunsun 
                || BaseUtility.SiparistenOncelikOkunsun || BaseUtility.PlanKayitlarindanOncelikOkunsun)
            {
                if (x.JobItem.ProductionOrder.Clc_DeliveryDate > y.JobItem.ProductionOrder.Clc_DeliveryDate)
                    return 1;
                else if (x.JobItem.ProductionOrder.Clc_DeliveryDate < y.JobItem.ProductionOrder.Clc_DeliveryDate)
                    return -1;
                else
                    return DueDateComparerOverRefferanceProdOrderNumber(x, y);
            }
            else
            {
                if (x.JobItem.ProductionOrder.DeliveryDate > y.JobItem.ProductionOrder.DeliveryDate)
                    return 1;
                else if (x.JobItem.ProductionOrder.DeliveryDate < y.JobItem.ProductionOrder.DeliveryDate)
                    return -1;
                else
                    return DueDateComparerOverRefferanceProdOrderNumber(x, y);
            }
        }

        /// <summary>
        /// Breaks a due-date tie by comparing the two jobs' TopProductJob entries, and that
        /// comparison may climb again. If either job has no TopProductJob, the tie stands and 0 is
        /// returned.
        /// </summary>
        public int DueDateComparerOverRefferanceProdOrderNumber(Job x, Job y)
        {
            if (x.TopProductJob != null && y.TopProductJob != null)
                return DueDateComparer(x.TopProductJob, y.TopProductJob);

            return 0;
        }

        /// <summary>
        /// Setup zamanına göre karşılaştırma yapar.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int SetupTimeComparer(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            // Explicit comparisons limit the result to -1, 0 or 1, which Compare negates for the
            // descending criteria.
            if (x.SetupTimeAsMilliSecond > y.SetupTimeAsMilliSecond)
                return 1;
            else if (x.SetupTimeAsMilliSecond < y.SetupTimeAsMilliSecond)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Çalışma zamanına göre karşılaştırma yapar.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int ProcessingTimeComparer(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            if (x.RunTimeAsMilliSecond > y.RunTimeAsMilliSecond)
                return 1;
            else if (x.RunTimeAsMilliSecond < y.RunTimeAsMilliSecond)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// üretim emrinin sıra no değerine göre karşılaşmal yapar
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int ProdOrderPriorityComparer(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            // A smaller Priority returns -1, so it sorts first under alPRODORPRIASC and last under
            // alPRODORPRIDESC.
            if (x.Job.JobItem.ProductionOrder.Priority > y.Job.JobItem.ProductionOrder.Priority)
                return 1;
            else if (x.Job.JobItem.ProductionOrder.Priority < y.Job.JobItem.ProductionOrder.Priority)
                return -1;
            else
                return 0;
        }

        /// <summary>
        /// Compares the Operation's count of still-unscheduled operations. The smaller count
        /// returns -1 and comes first under alREMOPASC.
        /// </summary>
        private int RemainingOperationCountComparer(BaseOperationProdResourceMachineInfo x, BaseOperationProdResourceMachineInfo y)
        {
            if (x.Operation.RemainingUnScheduledOperationCount > y.Operation.RemainingUnScheduledOperationCount)
                return 1;
            else if (x.Operation.RemainingUnScheduledOperationCount < y.Operation.RemainingUnScheduledOperationCount)
                return -1;
            else
                return 0;
        }
        #endregion
    }
}
