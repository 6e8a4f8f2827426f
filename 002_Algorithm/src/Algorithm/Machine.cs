/*
 * Concrete machine for this algorithm: it passes its data to BaseMachine and overrides two hooks,
 * one to create OperationProdResourceMachineInfo entries and one to take resource sets from the
 * operation.
 */
using System;
using Dorlevel.Schedule;
using ScheduleDataModel;

namespace Algorithm
{
    public class Machine : BaseMachine
    {
        #region Properties & Variables

        #endregion

        #region Methods

        public Machine(IScheduleData PScheduleData, IMachine pMachine)
            : base(PScheduleData, pMachine) { }

        /// <summary>
        /// Base-class hook that decides which entry type is created for a job operation on this
        /// machine.
        /// </summary>
        protected override BaseOperationProdResourceMachineInfo YeniOprmiOlustur(Job pJobItem, Operation pOperationItem, BaseMachineClass baseMachineClass, IScheduleData ScheduleData, DateTime StartTime, BaseMachine pAvailableMachine)
        {
            return new OperationProdResourceMachineInfo(pJobItem, pOperationItem, baseMachineClass, ScheduleData, StartTime, pAvailableMachine);
        }
        /// <summary>
        /// The machine argument is ignored, so resource sets always come from the operation alone.
        /// </summary>
        protected override IProdResourceSetList GetProdResourceSetList(IMachine activeJobOperationMachine, IOperation activeJobOperation)
        {
            return activeJobOperation.ProdResourceSetList;
        }
        #endregion

    }
}
