/*
 * Describes one candidate source for covering a demand: a job operation on a machine, on-hand
 * inventory of a product, or a document. It also tracks how much of that candidate's quantity has
 * been consumed. Each constructor sets the candidate type that matches the object it receives and
 * leaves the other source fields unset.
 */
using System;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class CandidateUsageClass
    {
        public IJob CandidateJob;
        public IOperation CandidateJobOperation;
        public IProduct UsedProduct;
        public DateTime StartDate, EndDate;
        public double Quantity, UsedQuantity;
        public TCandidateType CandidateType;
        public bool ReservedInventoryUsage, Used;
        public double UsingProcessorCount;
        public String MachineCode { get; set; }
        public ICandidateDocument CandidateDocument;
        /// <summary>
        /// Never negative: Quantity 10 with UsedQuantity 4 gives 6, while UsedQuantity 12 gives 0.
        /// No constructor sets Quantity, so this reads 0 until Quantity is assigned.
        /// </summary>
        public double RemainingQuantity { 
            get { 
                return  Math.Max(Quantity - UsedQuantity,0);
            } 
        }

        public CandidateUsageClass(IJob pCandidateJob, IOperation pCandidateJobOperation, string pMachineCode,double pUsingProcessorCount)
        {
            CandidateJobOperation = pCandidateJobOperation;
            CandidateJob = pCandidateJob;
            CandidateType = TCandidateType.ctJob;
            ReservedInventoryUsage = false;
            Used = false;
            UsedQuantity = 0;
            MachineCode = pMachineCode;
            UsingProcessorCount = pUsingProcessorCount;
        }

        /// <summary>
        /// constructor for InventoryOnHand items
        /// </summary>
        public CandidateUsageClass(IProduct pUsedProduct)
        {
            UsedProduct = pUsedProduct;
            CandidateType = TCandidateType.ctInventoryOnHand;
            Used = false;
            UsedQuantity = 0;
            // Non-job candidates get an empty machine code and a processor count of one.
            MachineCode = "";
            UsingProcessorCount = 1;
        }

        /// <summary>
        /// constructor for documents items
        /// </summary>
        public CandidateUsageClass(ICandidateDocument CanDocItem)
        {
            CandidateDocument = CanDocItem;
            CandidateType = TCandidateType.ctDocument;
            Used = false;
            UsedQuantity = 0;
            MachineCode = "";
            UsingProcessorCount = 1;
        }
    }
}
