using System;
using System.Collections.Generic;
using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// One placed or trial time slot of an operation on a machine: its window, quantity and record
    /// type, the availability bounds copied into the host record, and the prerequisite lots it
    /// consumes.
    /// </summary>
    public class AvailableTimeClass
    {
        private DateTime fStartTime;
        private DateTime fEndTime;

        /// <summary>
        /// Setting the start also resets StartDateForAvailability; callers that need the old bound
        /// save and restore it around the assignment.
        /// </summary>
        public DateTime StartTime
        {
            get { return fStartTime; }
            set
            {
                fStartTime = value;
                StartDateForAvailability = value;
            }
        }

        /// <summary>
        /// Setting the end also resets EndDateForAvailability, so a trimmed slot is written with
        /// its trimmed end.
        /// </summary>
        public DateTime EndTime
        {
            get { return fEndTime; }
            set
            {
                fEndTime = value;
                EndDateForAvailability = value;
            }
        }

        public DateTime StartDateForAvailability { get; set; }
        public DateTime EndDateForAvailability { get; set; }
        public bool UseForAvailability { get; set; }
        public TScheduleInfoType ScheduleInfoType { get; private set; }
        public double UsingProcessorCount { get; private set; }
        public bool ContinuedJobScheduleInfo { get; set; }
        public double Quantity { get; set; }

        /// <summary>
        /// The free share of the window as the host reports it (IAvailableTime.Count).
        /// </summary>
        public double Percentage { get; set; }

        public double TotalMilliSeconds
        {
            get { return (EndTime - StartTime).TotalMilliseconds; }
        }

        public List<CandidateUsageClass> usedCandidates;

        /// <summary>
        /// First slot of the chunk this slot belongs to; the first slot points at itself.
        /// </summary>
        public AvailableTimeClass mainAvtItem;

        public AvailableTimeClass(DateTime StartTime, DateTime EndTime, TScheduleInfoType ScheduleInfoType, double UsingProcessorCount)
        {
            this.StartTime = StartTime;
            this.EndTime = EndTime;
            this.ScheduleInfoType = ScheduleInfoType;
            this.UsingProcessorCount = UsingProcessorCount;
            UseForAvailability = true;
            ContinuedJobScheduleInfo = false;
            Quantity = 0;
            usedCandidates = new List<CandidateUsageClass>();
        }

        /// <summary>
        /// The slot's share of the quantity, in proportion to its length: a slot of a quarter of
        /// the run time gets a quarter of producibleQuantity.
        /// </summary>
        public void SetQuantity(double runTimeAsMilliSecond, double producibleQuantity)
        {
            Quantity = runTimeAsMilliSecond > 0 ? producibleQuantity * TotalMilliSeconds / runTimeAsMilliSecond : 0;
        }

        /// <summary>
        /// Continuous ovens and assembly lines: the first runTime milliseconds of the run produce
        /// nothing, the cycle part (runTimeOfSecondpart ms) produces the units. remainingRuntime is
        /// the part of the first part that earlier slots did not cover. With
        /// forFirstPartOfContinuousFlag the cycle part carries quantity - 1 units and the first
        /// unit comes out in the slot where the first part ends.
        /// </summary>
        public void SetQuantity2(double runTimeOfSecondpart, double runTime, double quantity, bool forFirstPartOfContinuousFlag, double remainingRuntime)
        {
            double cycleMilliSeconds = Math.Max(0, TotalMilliSeconds - remainingRuntime);
            double cycleQuantity = forFirstPartOfContinuousFlag ? quantity - 1 : quantity;
            Quantity = runTimeOfSecondpart > 0 ? cycleQuantity * cycleMilliSeconds / runTimeOfSecondpart : 0;
            if (forFirstPartOfContinuousFlag && remainingRuntime > 0 && remainingRuntime <= TotalMilliSeconds)
            {
                Quantity += 1;
            }
        }
    }
}
