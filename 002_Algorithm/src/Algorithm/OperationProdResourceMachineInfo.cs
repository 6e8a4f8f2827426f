/*
 * Ties a job, one of its operations, a candidate machine, the schedule data, a base time and an
 * available machine into one pairing. The Utility class ranks and schedules these pairings, and
 * the base class does all the work.
 */
using System;
using Dorlevel.Schedule;
using ScheduleDataModel;

namespace Algorithm
{
	public class OperationProdResourceMachineInfo : BaseOperationProdResourceMachineInfo
	{
        /// <summary>
        /// Every argument goes to the base constructor. The body adds no state of its own.
        /// </summary>
        public OperationProdResourceMachineInfo(  Job pJobItem
                                                , Operation pOperationItem
                                                , BaseMachineClass pMachineItem
                                                , IScheduleData pScheduleData
                                                , DateTime pBaseTime
                                                , BaseMachine pAvailableMachine)
            :base(pJobItem, pOperationItem, pMachineItem, pScheduleData, pBaseTime, pAvailableMachine)
	    { }
	}
}
