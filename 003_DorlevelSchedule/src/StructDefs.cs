/*
 * Plain data holders for the scheduler: a machine with the time it becomes available, a lot's time
 * window and quantity, and a machine and operation pair with ri, di and pi values and start or end
 * node flags.
 */
using System;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class AvailableMachine
    {
        public DateTime AvailableTime;
        public string MachineCode;
        public string MachineGroupCode;
        public string MachineCodeNotUnique;
        public AvailableMachine()
        {
        }
        /// <summary>
        /// This constructor sets MachineCodeNotUnique to an empty string, while the parameterless
        /// one leaves every field at its default.
        /// </summary>
        public AvailableMachine(DateTime pAvailableTime, string pMachineCode, string pMachineGroupCode)
        {
            AvailableTime = pAvailableTime;
            MachineCode = pMachineCode;
            MachineGroupCode = pMachineGroupCode;
            MachineCodeNotUnique = "";
        }
    }

    public class LotValue
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public double Quantity;
        public LotValue()
        {
        }
    }


    public class MachineJobPair
    {
        public IMachine Machine;
        public IOperation JobOperation;
        public double ri;
        public double di;
        public double pi;

        public bool IsStartNode;
        public bool IsEndNode;

        public MachineJobPair()
        {
            pi = 0;
            ri = 0;
            di = double.MaxValue;
            IsStartNode = false;
            IsEndNode = false;
        }
    }

}
