// Stand-in for the host program: the algorithm options. The value a host has selected stands at
// index 0 of an option's value list.
using System.Collections.Generic;
using System.Linq;
using ScheduleDataModel;

namespace ScheduleHost
{
    public class ScheduleOptionValue : IScheduleOptionValue
    {
        public string Name;
        public string Title;
        public string Value { get; set; }
    }

    public class ScheduleOptionValueList : List<ScheduleOptionValue>, IScheduleOptionValueList
    {
        public IScheduleOptionValue AddScheduleOptionValue(string Name, string Tittle, string Value)
        {
            ScheduleOptionValue value = new ScheduleOptionValue { Name = Name, Title = Tittle, Value = Value };
            Add(value);
            return value;
        }

        public int ScheduleOptionValueCount
        {
            get { return Count; }
        }

        public IScheduleOptionValue GetScheduleOptionValue(int Index)
        {
            return this[Index];
        }
    }

    public class ScheduleOption : IScheduleOption
    {
        public string Name;
        public string Title;
        public TValueType ValueType;
        public ScheduleOptionValueList Values = new ScheduleOptionValueList();

        public IScheduleOptionValueList ScheduleOptionValueList
        {
            get { return Values; }
        }
    }

    public class ScheduleOptionList : List<ScheduleOption>, IScheduleOptionList
    {
        public void AddScheduleOption(string Name, string Tittle, TValueType ValueType)
        {
            RemoveAll(o => o.Name == Name);
            Add(new ScheduleOption { Name = Name, Title = Tittle, ValueType = ValueType });
        }

        public IScheduleOption GetScheduleOptionByName(string Name)
        {
            return this.FirstOrDefault(o => o.Name == Name);
        }

        /// <summary>
        /// An option list holding the values given as Name=Value, each the selected value of its
        /// option.
        /// </summary>
        public static ScheduleOptionList Selected(IEnumerable<string> assignments)
        {
            ScheduleOptionList list = new ScheduleOptionList();
            foreach (string assignment in assignments)
            {
                string[] parts = assignment.Split(new[] { '=' }, 2);
                list.AddScheduleOption(parts[0], parts[0], TValueType.vtString);
                list.GetScheduleOptionByName(parts[0]).ScheduleOptionValueList.AddScheduleOptionValue(parts[1], parts[1], parts[1]);
            }
            return list;
        }
    }
}
