// Stand-in for the host program that owns the scheduling data and calls BridgeClass: each command
// makes the call the host would make and prints what comes back.
using System;
using System.IO;
using System.Linq;
using ScheduleAlgorithmBridge;

namespace ScheduleHost
{
    public static class Program
    {
        private const string Usage = @"usage:
  ScheduleHost ping
  ScheduleHost list <folder>
  ScheduleHost check <folder> <name>
  ScheduleHost options <folder> <name>
  ScheduleHost run <folder> <name> <data.xml> [Option=Value ...]
  ScheduleHost gantt <folder> <name> <data.xml> [Option=Value ...]";

        public static int Main(string[] args)
        {
            try
            {
                Execute(args, Console.Out);
                return 0;
            }
            catch (Exception ex)
            {
                for (Exception e = ex; e != null; e = e.InnerException)
                {
                    Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
                }
                return 1;
            }
        }

        /// <summary>
        /// Runs one command and prints what comes back.
        /// </summary>
        public static void Execute(string[] args, TextWriter output)
        {
            BridgeClass bridge = new BridgeClass();
            string command = args.Length > 0 ? args[0] : "";
            // The host hands over full paths.
            string folder = args.Length > 1 ? Path.GetFullPath(args[1]) : null;
            if (command == "ping")
            {
                output.WriteLine(bridge.TestCommunication("ping"));
            }
            else if (command == "list" && args.Length == 2)
            {
                foreach (string name in bridge.GetAlgorithmList(folder).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    output.WriteLine(name);
                }
            }
            else if (command == "check" && args.Length == 3)
            {
                output.WriteLine(bridge.IsAlgorithm(folder, args[2]));
            }
            else if (command == "options" && args.Length == 3)
            {
                ScheduleOptionList options = new ScheduleOptionList();
                bridge.GetAlgorithmScheduleOptionList(folder, args[2], options);
                foreach (ScheduleOption option in options)
                {
                    output.WriteLine("{0} ({1}) {2}", option.Name, option.ValueType, option.Title);
                    foreach (ScheduleOptionValue value in option.Values)
                    {
                        output.WriteLine("    {0} = {1}", value.Value, value.Title);
                    }
                }
            }
            else if ((command == "run" || command == "gantt") && args.Length >= 4)
            {
                ScheduleData data = DataSetReader.Load(args[3]);
                int result = bridge.ExecuteAlgoritm(folder, args[2], data, ScheduleOptionList.Selected(args.Skip(4)));
                output.WriteLine("Result: " + result);
                WriteSchedule(data, output);
                if (command == "gantt")
                {
                    output.Flush();
                    bridge.ShowGanttChart(data);
                }
            }
            else
            {
                throw new ArgumentException(Usage);
            }
        }

        /// <summary>
        /// Every record by machine and start, then the jobs left unscheduled.
        /// </summary>
        public static void WriteSchedule(ScheduleData data, TextWriter output)
        {
            output.WriteLine("{0,-10} {1,-9} {2,-8} {3,-13} {4,-19} {5,-19} {6,10}", "Order", "Operation", "Machine", "Type", "Start", "End", "Quantity");
            foreach (JobScheduleInfo record in data.Records.OrderBy(r => r.MachineCode).ThenBy(r => r.StartDate))
            {
                output.WriteLine("{0,-10} {1,-9} {2,-8} {3,-13} {4:yyyy-MM-dd HH:mm:ss} {5:yyyy-MM-dd HH:mm:ss} {6,10:0.###}", record.Operation.Job.Order.Number, record.Operation.Code,
                    record.MachineCode, record.ScheduleInfoType, record.StartDate, record.EndDate, record.OperationQuantity);
            }
            output.WriteLine("Unscheduled: " + string.Join(" ", data.Jobs.Where(j => !j.IsScheduled).Select(j => j.Order.Number)));
        }
    }
}
