using System;
using System.Collections.Generic;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// Transfer lot policy. The first member is the default a host shows first.
    /// </summary>
    public enum ELotValuePolicy
    {
        lvDisable,
        lvEnable,
        lvAuto,
    }

    /// <summary>
    /// Job splitting policy. The first member is the default a host shows first.
    /// </summary>
    public enum EJobSplittingPolicy
    {
        jsDisable,
        jsSplittingAuto,
        jsSplittingToAllAlternative,
    }

    public class AvailableMachineStartTimeComparer : IComparer<AvailableMachine>
    {
        public int Compare(AvailableMachine x, AvailableMachine y)
        {
            return DateTime.Compare(x.AvailableTime, y.AvailableTime);
        }
    }

    public static class EnumerableDateTimeExtensions
    {
        /// <summary>
        /// The earliest date the selector gives; an empty sequence throws as Enumerable.Min does.
        /// </summary>
        public static DateTime Min<TSource>(this IEnumerable<TSource> source, Func<TSource, DateTime> selector)
        {
            return System.Linq.Enumerable.Min(source, selector);
        }
    }
}
