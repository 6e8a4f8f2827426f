// Stand-in for the host program: the availability windows of machines and production resources.
// The lists are live views; every query looks at the bookings as they are at that moment.
using System;
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace ScheduleHost
{
    public class AvailableTime : IAvailableTime
    {
        public AvailableTime(DateTime startTime, DateTime endTime, double count)
        {
            StartTime = startTime;
            EndTime = endTime;
            Count = count;
        }

        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Free units of a resource, or the free share (100 = empty) of a machine.
        /// </summary>
        public double Count { get; private set; }
    }

    public class AvailableTimeList : IAvailableTimeList
    {
        private readonly Func<List<AvailableTime>> windows;
        private readonly Func<List<AvailableTime>> cleanWindows;
        private DateTime cursor = DateTime.MinValue;

        public AvailableTimeList(Func<List<AvailableTime>> windows, Func<List<AvailableTime>> cleanWindows)
        {
            this.windows = windows;
            this.cleanWindows = cleanWindows;
        }

        /// <summary>
        /// The first free window that ends after BaseTime, its start clipped to BaseTime; null
        /// when there is none.
        /// </summary>
        public IAvailableTime GetNextAvailableTimeAfterTime(DateTime BaseTime)
        {
            return Next(windows(), BaseTime);
        }

        public IAvailableTime GetNextAvailableTimeAfterTimeOnClean(DateTime BaseTime)
        {
            return Next(cleanWindows(), BaseTime);
        }

        /// <summary>
        /// The last free window that starts before BaseTime, its end clipped to BaseTime.
        /// </summary>
        public IAvailableTime GetPrevAvailableTimeBeforeTime(DateTime BaseTime)
        {
            AvailableTime window = windows().LastOrDefault(w => w.StartTime < BaseTime);
            if (window == null)
            {
                return null;
            }
            cursor = window.EndTime;
            return new AvailableTime(window.StartTime, window.EndTime < BaseTime ? window.EndTime : BaseTime, window.Count);
        }

        /// <summary>
        /// The window after the one this list returned last.
        /// </summary>
        public IAvailableTime GetNextAvailableTime()
        {
            AvailableTime window = windows().FirstOrDefault(w => w.StartTime >= cursor);
            if (window != null)
            {
                cursor = window.EndTime;
            }
            return window;
        }

        private IAvailableTime Next(List<AvailableTime> list, DateTime baseTime)
        {
            AvailableTime window = list.FirstOrDefault(w => w.EndTime > baseTime);
            if (window == null)
            {
                return null;
            }
            cursor = window.EndTime;
            return new AvailableTime(window.StartTime > baseTime ? window.StartTime : baseTime, window.EndTime, window.Count);
        }

        /// <summary>
        /// The windows with the busy intervals cut out.
        /// </summary>
        public static List<AvailableTime> Subtract(IEnumerable<AvailableTime> calendar, IEnumerable<Tuple<DateTime, DateTime>> busy)
        {
            List<Tuple<DateTime, DateTime>> busyList = busy.Where(b => b.Item2 > b.Item1).OrderBy(b => b.Item1).ToList();
            List<AvailableTime> result = new List<AvailableTime>();
            foreach (AvailableTime window in calendar)
            {
                DateTime start = window.StartTime;
                foreach (Tuple<DateTime, DateTime> b in busyList.Where(b => b.Item2 > window.StartTime && b.Item1 < window.EndTime))
                {
                    if (b.Item1 > start)
                    {
                        result.Add(new AvailableTime(start, b.Item1, window.Count));
                    }
                    if (b.Item2 > start)
                    {
                        start = b.Item2;
                    }
                }
                if (start < window.EndTime)
                {
                    result.Add(new AvailableTime(start, window.EndTime, window.Count));
                }
            }
            return result;
        }
    }
}
