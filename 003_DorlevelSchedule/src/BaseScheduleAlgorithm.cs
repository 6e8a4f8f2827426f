using System;
using System.Collections;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Base of every scheduling algorithm. The bridge runs types that derive from it directly.
    /// </summary>
    public abstract class BaseScheduleAlgorithm : IScheduleAlgorithm
    {
        protected Dictionary<string, Job> JobList;
        protected List<BaseMachine> MachineList;
        protected Dictionary<string, List<BaseMachine>> InlineMachineDic;
        protected Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic;
        protected Hashtable preqProdOrderHt;
        protected Hashtable itemProdOrderHt;

        public IScheduleData ScheduleData { get; set; }
        public IScheduleOptionList ScheduleOptionList { get; set; }

        /// <summary>
        /// Before, the algorithm itself, after. The overrides clean up in their own catch blocks,
        /// so exceptions pass through unchanged.
        /// </summary>
        public void ExecuteAlgorithm()
        {
            DoBeforeExecuteAlgorithm();
            DoExecuteAlgorithm();
            DoAfterExecuteAlgorithm();
        }

        public void GetScheduleOptionList()
        {
            GetScheduleOptions();
        }

        protected abstract void GetScheduleOptions();
        protected abstract void DoBeforeExecuteAlgorithm();
        protected abstract void DoExecuteAlgorithm();
        protected abstract void DoAfterExecuteAlgorithm();
    }
}
