/*
 * Holds a minimum start time that moves only later unless an update is forced, starting at
 * DateTime.MinValue when no value is given.
 */
using System;

namespace Dorlevel.Schedule
{
    public class MinimumStartTime
    {
        public DateTime value;

        public MinimumStartTime()
        {
            value = DateTime.MinValue;
        }

        public MinimumStartTime(DateTime pValue)
        {
            value = pValue;
        }

        public void UpdateValue(DateTime pValue,bool forceUpdate=false)
        {
            if (forceUpdate || DateTime.Compare(value, pValue) == -1)
            {
                value = pValue;
            }
        }
    }
}
