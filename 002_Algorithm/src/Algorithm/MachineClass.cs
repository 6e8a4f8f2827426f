/*
 * Wraps a machine definition and its priority, passing both unchanged to BaseMachineClass.
 */
using Dorlevel.Schedule;
using ScheduleDataModel;

namespace Algorithm
{
	public class MachineClass : BaseMachineClass
    {
        public MachineClass(IMachine pMachine, int pPriority)
            : base(pMachine, pPriority)
	    {
        }
    }
}
