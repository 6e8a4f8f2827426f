/*
 * Wraps a machine with a priority and captures its available-time list once, at construction. The
 * processor-count helper returns the processor count of a multiple-processor machine and one for
 * any other machine.
 */
using ScheduleDataModel;
using System;

namespace Dorlevel.Schedule
{
    public class BaseMachineClass
    {
        public IMachine Machine;
        public int Priority;
        public IAvailableTimeList AvailableTimeList;

        public BaseMachineClass(IMachine pMachine, int pPriority)
        {
            Machine = pMachine;
            Priority = pPriority;
            // Machine must be assigned first because the lookup reads it. A null machine leaves
            // the list null. An override of the virtual lookup runs here, before any derived
            // constructor body.
            AvailableTimeList = GetMachineAvailabletimeForQuantity();
        }

        public virtual IAvailableTimeList GetMachineAvailabletimeForQuantity()
        {
            if (Machine != null)
              try
              {
                return Machine.AvailableTimes;
              }
              catch (Exception exc)
              {
                throw new BaseAlgorithmException(
                    Machine.MachineInfo.Code + " makinesinin uygun zaman listesinin oluşturulmasında hata",
                    "IntersectAvailableTimeOfMachineAndProdResources",
                    exc);
              }
            return null;
        }

        public virtual double GetUsingProcessorCount()
        {
            //eğer çoklu işlemcili ise
            if (Machine.Type == TMachineType.mtMultipleProcessor)
                return Machine.ProcessorCount;
            return 1.00;
        }
    }
}
