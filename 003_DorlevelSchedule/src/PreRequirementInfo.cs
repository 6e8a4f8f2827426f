/*
 * Records a prerequisite either as a job-level requirement object or as an operation with its job.
 * PreReqType tells which fields each constructor filled, and the others stay null.
 */
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    public class PreRequirementInfo
    {
        public IPreRequirement PreReq;
        public IOperation Operation;
        public IJob Job;
        public TPreReqType PreReqType;

        public PreRequirementInfo(IPreRequirement pPreReq)
        {
            PreReq = pPreReq;
            PreReqType = TPreReqType.prtJob;
        }

        public PreRequirementInfo(IOperation pOperation, IJob pJob)
        {
           Operation = pOperation;
           Job = pJob;
           PreReqType = TPreReqType.prtOperation;
        }
    }
}
