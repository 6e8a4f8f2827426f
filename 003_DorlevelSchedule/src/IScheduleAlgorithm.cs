using ScheduleDataModel;

namespace Dorlevel.Schedule
{
    /// <summary>
    /// What the bridge sees of an algorithm: the host's data and options, and the two calls.
    /// </summary>
    public interface IScheduleAlgorithm
    {
        IScheduleData ScheduleData { get; set; }
        IScheduleOptionList ScheduleOptionList { get; set; }
        void ExecuteAlgorithm();
        void GetScheduleOptionList();
    }
}
