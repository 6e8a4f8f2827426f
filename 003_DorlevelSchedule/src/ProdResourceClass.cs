/*
 * Pairs a production resource with the count of it required, a priority and a set number. At
 * construction it computes the resource's available times for that count.
 */
using System;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class ProdResourceClass
    {
        private IProdResource fProdResource;

        public IProdResource ProdResource
        {
            get { return fProdResource; }
            set
            {
                // The value must be non-null and carry resource info, since its code is copied
                // here. Assigning ProdResourceCode directly later is not kept in sync with the
                // resource.
                fProdResource = value;
                ProdResourceCode = fProdResource.ProductionResourceInfo.Code;
            }
        }
        public int Priority;
        public int SetNo;
        public double RequiredProdResourceCount;
        public String ProdResourceCode;
        public IAvailableTimeList AvailableTimeList;

        public ProdResourceClass(IProdResource pProdResource, double pRequiredProdResourceCount, int pPriority, int pSetNo)
        {
            ProdResource = pProdResource;
            RequiredProdResourceCount = pRequiredProdResourceCount;
            Priority = pPriority;
            SetNo = pSetNo;
            // Runs last because it reads both ProdResource and RequiredProdResourceCount. Changing
            // the count afterwards does not recompute the list.
            AvailableTimeList = GetAvailabletimesForQuantity();
        }

        private IAvailableTimeList GetAvailabletimesForQuantity()
        {
            try
            {
                return ProdResource.AvailableTimesForQuantity(RequiredProdResourceCount);
            }
            catch (Exception exc)
            {
                // kaynak için zaman listesi oluşturulurken hata
                throw new BaseAlgorithmException( 
                    ProdResource.ProductionResourceInfo.Name + " kaynağının uygun zaman listesinin oluşturulmasında hata", 
                    "IntersectAvailableTimeOfMachineAndProdResources", 
                    exc);
            }
        }
    }
}
