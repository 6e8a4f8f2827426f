/*
 * Supplies the scheduling engine's shared static helpers: unit and time conversions, run-time
 * formulas per machine type, queries over schedule records, a tolerance comparison, a WinForms
 * Gantt view, job list preparation and two schedulers that split a job operation over machines.
 * SplittingAutoScheduling places an operation's quantity machine by machine, cutting late work
 * back to whole lots, and passes what it cannot place to SplittingToAllAlternativeScheduling,
 * which shares the rest among machines by speed and open time.
 * ScheduleStartedAndNotFinishedUakRecordOperations runs these schedulers for operations that have
 * started and unfinished UAK records. GetLotValueList turns an operation's schedule records into
 * lot-sized candidate usages and caches each list in the static oprLotValueHash. Many methods wrap
 * failures in BaseAlgorithmException, while the job preparation steps log per-job warnings to
 * BaseUtility.ErrorList and drop only the failing job.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ScheduleDataModel;
namespace Dorlevel.Schedule
{
    /// <summary>
    /// All members are static, and many are extension methods on the data-model interfaces. The
    /// state kept between calls is the lot-value cache plus the public tolerance and path fields,
    /// so anything set here is seen by every caller in the process.
    /// </summary>
    public static class Utils
    {
        #region Private Fields
        /// <summary>
        /// Every CompareValue call in this class passes this tolerance, so values that differ by
        /// less than 0.000001 count as equal. The field is public and writable, so changing it
        /// shifts every comparison here, including the loop exit tests of both splitting schedulers
        /// and the lot boundary tests of the candidate builders.
        /// </summary>
        public static double cnsCompareEpsilonValue=0.000001;
        public static double cnsCompareMillisecondsEpsilonValue = 1000;
        /// <summary>
        /// Backing store for oprLotValueHash. Keys come from GetOprLotValueHashKey and values are
        /// the List&lt;CandidateUsageClass&gt; results that GetLotValueList builds.
        /// </summary>
        private static Hashtable _oprLotValueHash;
        #endregion
        #region Public Fields
        public static string SchedulingLogFilePath = "";
        public static string SchedulingPreReqLogFilePath = "";
        #endregion
        
        #region Methods
        /// <summary>
        /// The table is created on first read, so callers never get null. No method in this class
        /// removes entries, so a cached lot list stays in place until code elsewhere clears or
        /// replaces the table.
        /// </summary>
        public static Hashtable oprLotValueHash
        {
            get
            {
                if (_oprLotValueHash == null)
                {
                    _oprLotValueHash = new Hashtable();
                }
                return Utils._oprLotValueHash;
            }
        }
        /// <summary>
        /// Sorts the list in place. The ordering rule lives entirely in
        /// AvailableMachineStartTimeComparer.
        /// </summary>
        public static void SortMachinesByAvailableTimes(this List<AvailableMachine> MachineList)
        {
            MachineList.Sort(new AvailableMachineStartTimeComparer());
        }

        /// <summary>
        /// The three job sorts pass a TJobSortCriteria value to IJobList.Sort, and the list
        /// implementation decides the actual order and its direction.
        /// </summary>
        public static void SortJobsByDeliveryDate(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscDeliveryDate);
        }

        public static void SortJobsByRunTime(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscRuntime);
        }

        public static void SortJobsByWeightedRunTime(this IJobList JobList)
        {
            JobList.Sort(TJobSortCriteria.jscWeightedRunTime);
        }

        /// <summary>
        /// Returns true at the first job whose JobItem is not scheduled. It returns false for an
        /// empty dictionary and when every job is scheduled.
        /// </summary>
        public static bool ContainsUnScheduledJob(Dictionary<string, Dorlevel.Schedule.Job> JobList)
        {
            for (int i = 0; i < JobList.Values.Count; i++)
            {
                if (!JobList.Values.ElementAt(i).JobItem.IsScheduled)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts a quantity in unit 2 or unit 3 of the product into unit 1 with the product's
        /// numerator and denominator pairs: Quantity × Denominator / Numerator. Example:
        /// Numerator_1 = 2, Denominator_1 = 1 and 10 in unit 2 give 10 × 1 / 2 = 5 in unit 1. Unit
        /// 1 and any unit not listed return the quantity unchanged.
        /// </summary>
        public static double ConvertQuUnitToQuUnit1(IProduct ep,
            double Quantity,
            TQuantityUnit QuantityUnit)
        {
            try
            {
                switch (QuantityUnit)
                {
                    case ScheduleDataModel.TQuantityUnit.quQuantityUnit1:
                        return Quantity;
                    case ScheduleDataModel.TQuantityUnit.quQuantityUnit2:
                        // A numerator of zero would divide by zero and a negative one would flip
                        // the sign, so the conversion stops with an exception instead of returning
                        // a number.
                        if (ep.Numerator_1 >0)
                        {
                            return (Quantity * ep.Denominator_1) / ep.Numerator_1;
                        }
                        else
                        {
                            throw new BaseAlgorithmException("ep.Numerator_1 nesnesinin değeri 0 dan büyük olmalı", "ConvertQuUnitToQuUnit1");
                        }
                    case ScheduleDataModel.TQuantityUnit.quQuantityUnit3:
                        if (ep.Numerator_2 > 0)
                        {
                            return (Quantity * ep.Denominator_2) / ep.Numerator_2;
                        }
                        else
                        {
                            throw new BaseAlgorithmException("ep.Numerator_1 nesnesinin değeri 0 dan büyük olmalı", "ConvertQuUnitToQuUnit1");
                        }
                    default:
                        return Quantity;
                }
            }
            catch (Exception ex)
            {

                // Every failure, including the exceptions thrown just above, is wrapped once more
                // here, so callers receive a BaseAlgorithmException whose inner exception carries
                // the specific message.
                throw new BaseAlgorithmException("1. Ölçü birimine dönüştürme işleminde hata", "ConvertQuUnitToQuUnit1", ex);
            }

        }

        /// <summary>
        /// Converts to hours by dividing: 90 minutes give 1.5 and 5400 seconds give 5400 / 60 / 60
        /// = 1.5. A unit other than hour, minute or second is returned as it came, so the caller
        /// gets the raw number.
        /// </summary>
        public static double ConvertTimeToHour(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case ScheduleDataModel.TTimeUnit.tuHour:
                    return Time;
                case ScheduleDataModel.TTimeUnit.tuMinute:
                    return Time / 60;
                case ScheduleDataModel.TTimeUnit.tuSecond:
                    return Time / 60 / 60;
                default:
                    return Time;
            }
        }

        /// <summary>
        /// Converts to minutes: 2 hours give 120 and 90 seconds give 1.5. Units not listed pass
        /// through unchanged.
        /// </summary>
        public static double ConvertTimeToMinute(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case ScheduleDataModel.TTimeUnit.tuHour:
                    return Time * 60;
                case ScheduleDataModel.TTimeUnit.tuMinute:
                    return Time;
                case ScheduleDataModel.TTimeUnit.tuSecond:
                    return Time / 60;
                default:
                    return Time;
            }
        }

        /// <summary>
        /// Converts to seconds: 1.5 hours give 5400 and 2 minutes give 120. Units not listed pass
        /// through unchanged.
        /// </summary>
        public static double ConvertTimeToSecond(double Time, TTimeUnit TimeUnit)
        {
            switch (TimeUnit)
            {
                case ScheduleDataModel.TTimeUnit.tuHour:
                    return Time * 60 * 60;
                case ScheduleDataModel.TTimeUnit.tuMinute:
                    return Time * 60;
                case ScheduleDataModel.TTimeUnit.tuSecond:
                    return Time;
                default:
                    return Time;
            }
        }


        public static double ConvertTimeToMilliSecond(double Time, TTimeUnit TimeUnit)
        {
            // Goes through seconds and scales by BaseUtility.MSecsPerSec. Math.Round with no mode
            // rounds halves to the nearest even whole number, so every result is a whole number of
            // milliseconds.
            return Math.Round(ConvertTimeToSecond(Time, TimeUnit) * BaseUtility.MSecsPerSec);
        }

        /// <summary>
        /// Zamanı belirlenen zaman birimine göre ilgili süreyi dönderir.
        /// </summary>
        /// <param name="Time">Ölçülen zaman</param>
        /// <param name="fromTimeUnit">Time zamanının ölçü birimi</param>
        /// <param name="toTimeUnit">İstenilen zamanın ölçüsü</param>
        /// <returns></returns>
        public static double ConvertTimeTo(double Time, TTimeUnit fromTimeUnit, TTimeUnit toTimeUnit)
        {
            // The target unit picks the method, and that method then reads fromTimeUnit. A target
            // other than hour, minute or second returns Time untouched whatever its source unit.
            // Example: 90 minutes to hours goes through ConvertTimeToHour and gives 1.5.
            switch (toTimeUnit)
            {
                case ScheduleDataModel.TTimeUnit.tuHour:
                    return ConvertTimeToHour(Time, fromTimeUnit);
                case ScheduleDataModel.TTimeUnit.tuMinute:
                    return ConvertTimeToMinute(Time, fromTimeUnit);
                case ScheduleDataModel.TTimeUnit.tuSecond:
                    return ConvertTimeToSecond(Time, fromTimeUnit);
                default:
                    return Time;
            }
        }

        /// <summary>
        /// Shows p in a modal message box and returns once the user closes it.
        /// </summary>
        public static void ShowMessage(string p)
        {
            MessageBox.Show(p);
        }

        /// <summary>
        /// Shows the chart modally. The using block disposes the form and its labels after the
        /// dialog closes.
        /// </summary>
        public static void ShowGanttChart(IScheduleData ScheduleData)
        {
            using (Form chart = CreateGanttChart(ScheduleData))
            {
                chart.ShowDialog();
            }
        }

        /// <summary>
        /// The Gantt chart window: one row per machine and one bar per schedule record of the
        /// jobs' operations, on a time axis from the schedule's start date. A bar is labelled
        /// with its order number and operation code and holds its record in Tag; setup bars are
        /// orange, run bars blue.
        /// </summary>
        public static Form CreateGanttChart(IScheduleData ScheduleData)
        {
            // Sizes in pixels for a machine row, the left label column and the time axis strip. A
            // bar and a row label are both 4 pixels shorter than the row, which leaves a gap
            // between rows.
            const int rowHeight = 30;
            const int rowLabelWidth = 80;
            const int axisHeight = 24;
            DateTime start = ScheduleData.StartDate;
            // Each schedule record is paired with its bar label. A list is used rather than a
            // dictionary because one label ("order / operation") repeats for every record of that
            // operation.
            List<KeyValuePair<string, IJobScheduleInfo>> records = new List<KeyValuePair<string, IJobScheduleInfo>>();
            IJobList jobs = ScheduleData.JobList;
            // Walks every job, operation and schedule record, so setup and run records of every
            // machine are collected.
            for (int j = 0; j < jobs.JobCount; j++)
            {
                IJob job = jobs.GetJob(j);
                IOperationList operations = job.OperationList;
                for (int o = 0; o < operations.OperationCount; o++)
                {
                    IOperation operation = operations.GetOperation(o);
                    IJobScheduleInfoList scheduleInfos = operation.ScheduleInfoList;
                    for (int i = 0; i < scheduleInfos.JobScheduleInfoCount; i++)
                    {
                        records.Add(new KeyValuePair<string, IJobScheduleInfo>(job.ProductionOrder.Number + " / " + operation.Code, scheduleInfos.GetScheduleInfo(i)));
                    }
                }
            }
            // Machine codes are sorted with the default string comparer, and a machine's row is
            // its index in this list.
            List<string> machineCodes = records.Select(r => r.Value.MachineCode).Distinct().OrderBy(c => c).ToList();
            // The axis length in minutes runs from the start to the latest record end and is never
            // below 60. With no records, DefaultIfEmpty(0) gives 0, which then becomes 60.
            // Example: a last end 10,000 minutes after the start gives pixelsPerMinute = Min(4,
            // 20000 / 10000) = 2, so the time axis is about 20,000 pixels wide.
            double minutes = Math.Max(60, records.Select(r => (r.Value.EndDate - start).TotalMinutes).DefaultIfEmpty(0).Max());
            // Four pixels a minute, squeezed for long schedules so the chart stays within reach.
            double pixelsPerMinute = Math.Min(4, 20000 / minutes);

            // The height follows the row count up to 700 pixels. Example: 5 machines give 24 + 5 ×
            // 30 + 80 = 254. A longer chart scrolls inside the AutoScroll panel.
            Form form = new Form { Text = "Gantt", Width = 1000, Height = Math.Min(700, axisHeight + machineCodes.Count * rowHeight + 80), StartPosition = FormStartPosition.CenterScreen };
            Panel chart = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            form.Controls.Add(chart);
            // Tick spacing in whole hours, chosen so that labels sit about 100 pixels or more
            // apart: 100 / pixelsPerMinute / 60 hours, rounded up. At 4 px/min this is
            // Ceiling(0.42) = 1 hour, and at 0.2 px/min it is Ceiling(8.33) = 9 hours.
            int hoursPerTick = (int)Math.Ceiling(100 / pixelsPerMinute / 60);
            // Labels run from hour 0 to the last tick that is not past the axis end. Each one uses
            // the same x mapping as the bars, so bars and times line up.
            for (int hour = 0; hour * 60 <= minutes; hour += hoursPerTick)
            {
                chart.Controls.Add(new Label { Text = start.AddHours(hour).ToString("dd.MM HH:mm"), AutoSize = true, Location = new System.Drawing.Point(rowLabelWidth + (int)(hour * 60 * pixelsPerMinute), 4) });
            }
            for (int row = 0; row < machineCodes.Count; row++)
            {
                chart.Controls.Add(new Label { Text = machineCodes[row], Location = new System.Drawing.Point(0, axisHeight + row * rowHeight), Size = new System.Drawing.Size(rowLabelWidth, rowHeight - 4) });
            }
            // Each bar is a Label placed by time: x = 80 + minutes from the start ×
            // pixelsPerMinute, and y = 24 + row × 30. Example at 2 px/min: a record that starts 90
            // minutes in lands at x = 260. A record that starts before the schedule start gets a
            // negative x.
            foreach (KeyValuePair<string, IJobScheduleInfo> record in records)
            {
                // Only sitSetupTime records are drawn in the setup colours. Every other record
                // type is drawn in the run colours.
                bool setup = record.Value.ScheduleInfoType == TScheduleInfoType.sitSetupTime;
                // The width is the record's length in pixels but never below 2, so zero-length and
                // very short records stay visible. Tag keeps the IJobScheduleInfo, so code that
                // handles a bar can reach the record behind it.
                chart.Controls.Add(new Label
                {
                    Text = record.Key,
                    Tag = record.Value,
                    BackColor = setup ? System.Drawing.Color.Orange : System.Drawing.Color.SteelBlue,
                    ForeColor = setup ? System.Drawing.Color.Black : System.Drawing.Color.White,
                    BorderStyle = BorderStyle.FixedSingle,
                    Location = new System.Drawing.Point(rowLabelWidth + (int)((record.Value.StartDate - start).TotalMinutes * pixelsPerMinute), axisHeight + machineCodes.IndexOf(record.Value.MachineCode) * rowHeight),
                    Size = new System.Drawing.Size(Math.Max(2, (int)((record.Value.EndDate - record.Value.StartDate).TotalMinutes * pixelsPerMinute)), rowHeight - 4),
                });
            }
            // The caller owns the returned form and must dispose it. ShowGanttChart does this with
            // using.
            return form;
        }

        /// <summary>
        /// A job's dictionary key is its production order number. Two jobs with the same number
        /// therefore cannot both sit in the dictionary that PrepareJobList builds, because adding
        /// the later one throws.
        /// </summary>
        public static string GetListKey(this  IJob pJob)
        {
            //İşemrini Primary Key olarak kabul ediyoruz.
            return pJob.ProductionOrder.Number;
        }

        /// <summary>
        /// The key joins DocumentType and DocNumber with '#' separators.
        /// </summary>
        public static string GetListKey(this  IDocument pDocument)
        {
            return pDocument.DocumentType.ToString() + "#" + pDocument.DocNumber + "#" + pDocument.DocNumber;
        }

        /// <summary>
        /// Example: code A1 with config code C2 gives "A1#C2". Two configurations of one stock code
        /// therefore get separate keys.
        /// </summary>
        public static string GetListKey(this IProduct pItem)
        {
            //Stokları ConfigCode alanına da göre tutuyoruz. Code#ConfigCode
            return pItem.Code + "#" + pItem.ConfigCode;
        }

        /// <summary>
        /// Belirlenen iş ve operasyonun belirlenen makine ve miktar üzerindeki süresini Saat olarak dönderir
        /// </summary>
        /// <param name="activeJob">Üretim emri</param>
        /// <param name="jobOperation">Operasyon nesnesi</param>
        /// <param name="machine">Makine nesnesi</param>
        /// <param name="quantity">Miktar</param>
        /// <returns>Saat birimince gerçek süreden işlem süresi</returns>
        public static double GetJobOperationRunTimeForQuantityAsHour(IJob activeJob,
                                                             IOperation jobOperation,
                                                             IMachine machine,
                                                             double quantity)
        {
            // Returns hours for the whole quantity, with a formula chosen by machine type. The
            // seconds method below repeats the same formulas, and the millisecond method adds
            // checks and subcontractor logistics.
            switch (machine.Type)
            {

                // A subcontractor takes its fixed RunTime whatever the quantity, so 10 units and
                // 1000 units both cost RunTime.
                case ScheduleDataModel.TMachineType.mtSubcontractor:
                    return ConvertTimeToHour(machine.RunTime, machine.RunTimeUnit);

                // Line-type machines pay RunTime once, for the first unit, and CycleTime for each
                // further unit. Example: RunTime 2 h, CycleTime 6 min and quantity 11 give 2 + 10
                // × 0.1 = 3 hours. A quantity below 1 subtracts cycle time.
                case ScheduleDataModel.TMachineType.mtContinuousOven:
                case ScheduleDataModel.TMachineType.mtAssemblyLine:
                {
                    return (ConvertTimeToHour(machine.RunTime, machine.RunTimeUnit) +
                                (quantity - 1) * ConvertTimeToHour(machine.CycleTime, machine.CycleTimeUnit));
                }

                // Ovens work in batches of ProductionQuantity, converted to unit 1, and every
                // started batch costs a full RunTime. Example: capacity 40 and quantity 100 give
                // Ceiling(2.5) = 3 batches, so 3 × RunTime.
                case ScheduleDataModel.TMachineType.mtOven:
                {
                    var ep = activeJob.Product;
                    double ProductSequenceCount = Math.Ceiling(quantity /
                                                  ConvertQuUnitToQuUnit1(ep,
                                                           machine.ProductionQuantity,  machine.ProductionQuantityUnit));
                    return ConvertTimeToHour(machine.RunTime, machine.RunTimeUnit) * ProductSequenceCount;
                }

                // RunTime covers ProductionQuantity units, so RunTime / capacity is the time per
                // unit. That time is converted to hours, multiplied by the quantity and divided
                // among ProcessorCount processors. Example: 60 minutes for 30 units, with 90 units
                // and 3 processors, give (1/30 h × 90) / 3 = 1 hour. Dividing before converting
                // gives the same result because every time conversion is linear.
                case ScheduleDataModel.TMachineType.mtMultipleProcessor: //Paralel makineler
                    {
                        IProduct ep = jobOperation.GetJob().Product;
                        return (ConvertTimeToHour(machine.RunTime / 
                                ConvertQuUnitToQuUnit1(ep, machine.ProductionQuantity, machine.ProductionQuantityUnit), machine.RunTimeUnit) *
                                              quantity) / machine.ProcessorCount;
                    }

                // Every other type, single processors included, uses the per-unit time without any
                // sharing. Example: 60 minutes for 30 units and a quantity of 90 give 3 hours.
                default:
                    {
                        IProduct ep = jobOperation.GetJob().Product;
                        return (ConvertTimeToHour(machine.RunTime / 
                                ConvertQuUnitToQuUnit1(ep, machine.ProductionQuantity, machine.ProductionQuantityUnit), machine.RunTimeUnit) *
                                              quantity);
                    }
            }
        }

        /// <summary>
        /// Belirlenen iş ve operasyonun belirlenen makine ve miktar üzerindeki süresini Saniye olarak dönderir
        /// </summary>
        /// <param name="jobOperation">Operasyon nesnesi</param>
        /// <param name="machine">Makine nesnesi</param>
        /// <param name="quantity">Miktar</param>
        /// <returns>Saniye birimince gerçek süreden işlem süresi</returns>
        public static double GetJobOperationRunTimeForQuantityAsSecond(IOperation jobOperation,
                                                             IMachine machine,
                                                             double quantity)
        {
            // Same formulas as the hour version, in seconds. In every branch the product comes
            // from jobOperation.GetJob().
            switch (machine.Type)
            {

                case ScheduleDataModel.TMachineType.mtSubcontractor:
                    return ConvertTimeToSecond(machine.RunTime, machine.RunTimeUnit);

                // Example: RunTime 120 s, CycleTime 5 s and quantity 21 give 120 + 20 × 5 = 220
                // seconds.
                case ScheduleDataModel.TMachineType.mtContinuousOven:
                case ScheduleDataModel.TMachineType.mtAssemblyLine:
                {
                    return (ConvertTimeToSecond(machine.RunTime, machine.RunTimeUnit) +
                                (quantity - 1) * ConvertTimeToSecond(machine.CycleTime, machine.CycleTimeUnit));
                }

                // Example: capacity 40, quantity 41 and RunTime 30 minutes give Ceiling(1.025) = 2
                // batches × 1800 = 3600 seconds.
                case ScheduleDataModel.TMachineType.mtOven:
                {
                    var ep = jobOperation.GetJob().Product;
                    double ProductSequenceCount = Math.Ceiling(quantity /
                                                  ConvertQuUnitToQuUnit1(ep,
                                                           machine.ProductionQuantity, machine.ProductionQuantityUnit));
                    return ConvertTimeToSecond(machine.RunTime, machine.RunTimeUnit) * ProductSequenceCount;
                }

                // Per-unit seconds × quantity, divided by the processors: 600 s for 100 units, 50
                // units and 2 processors give 6 × 50 / 2 = 150 seconds.
                case ScheduleDataModel.TMachineType.mtMultipleProcessor: //Paralel makineler
                    {
                        var ep = jobOperation.GetJob().Product;
                        return (ConvertTimeToSecond(machine.RunTime / 
                                ConvertQuUnitToQuUnit1(ep, machine.ProductionQuantity, machine.ProductionQuantityUnit), machine.RunTimeUnit) *
                                              quantity) / machine.ProcessorCount;
                    }

                default:
                    {
                        var ep = jobOperation.GetJob().Product;
                        return (ConvertTimeToSecond(machine.RunTime / 
                                ConvertQuUnitToQuUnit1(ep, machine.ProductionQuantity, machine.ProductionQuantityUnit), machine.RunTimeUnit) *
                                              quantity);
                    }
            }
        }

        /// <summary>
        /// Belirlenen iş ve operasyonun belirlenen makine üzerindeki sürekli makinelerinin bitiş operasyonunun süresini milisecond olarak dönderir
        /// </summary>
        /// <param name="Job"></param>
        /// <param name="jobOperation">Operasyon nesnesi</param>
        /// <param name="machine">Makine nesnesi</param>
        /// <param name="quantity">Miktar</param>
        /// <returns>Milisaniye birimince gerçek süreden işlem süresi</returns>
        public static double GetJobOperationRunTimeOfSecondpartofCountinouosMachineForQuantityAsMilliSeconds(IJob Job,
                                                             IOperation jobOperation,
                                                             IMachine machine,
                                        double quantity)
        {
            var ep = GetProduct(Job);
            // Only cycle time counts here, quantity × CycleTime in milliseconds, with no RunTime
            // term. Example: 50 units at a 2-second cycle give 50 times the millisecond value of 2
            // seconds.
            return (quantity * Utils.ConvertTimeToMilliSecond(machine.CycleTime, machine.CycleTimeUnit));
        }

        /// <summary>
        /// Belirlenen iş ve operasyonun belirlenen makine ve miktar üzerindeki süresini milisecond olarak dönderir
        /// </summary>
        public static double GetJobOperationRunTimeForQuantityAsMilliSeconds(IJob Job,
                                                             IOperation jobOperation,
                                                             IMachine machine,IProduct product,
                                                             double quantity)
        {
            try
            {
                // Every formula below needs the product to convert the machine capacity. Without a
                // product the method throws, and the outer catch wraps that exception too.
                if (product != null)
                {
                    
                // Shared by the branches: productionQuantity is the machine capacity in unit 1,
                // and unitRunTime is the time for one unit in the unit each branch states.
                double productionQuantity;
                double unitRunTime;
                switch (machine.Type)
                {
                // Subcontractors are split by InfinityCapacity. Infinite capacity costs a fixed
                // time that does not depend on the quantity, while finite capacity treats
                // ProductionQuantity as units per day.
                case ScheduleDataModel.TMachineType.mtSubcontractor:
                {
                    if (machine.InfinityCapacity)
                    {
                        // With no RunTime, the duration comes from the logistics calendar: the
                        // first departure entry, and the first arrival entry reached from it
                        // through ReverseSubcontractorLogisticList.
                        if (machine.RunTime == 0)
                        {
                            ISubcontractorLogisticList dispList = machine.GetDepatureSubcontractorLogisticList();

                            if ((dispList != null) && (dispList.SubcontractorLogisticCount > 0))
                            {
                                ISubcontractorLogistic dep = dispList.GetSubcontractorLogistic(0);

                                ISubcontractorLogisticList arrList = dep.ReverseSubcontractorLogisticList;

                                if (arrList.SubcontractorLogisticCount > 0)
                                {
                                    ISubcontractorLogistic arr = arrList.GetSubcontractorLogistic(0);

                                    int DayoftheWeek = 0;

                                    // An arrival earlier in the week than the departure, or on the
                                    // same day at an earlier time, means the goods return the
                                    // following week, so 7 days are added. Example: departure on
                                    // day 5 at 16:00 and arrival on day 1 at 08:00 give (1 − 5 +
                                    // 7) × 24 = 72 hours plus (08:00 − 16:00) = −8 hours, which is
                                    // 64 hours in all.
                                    if (arr.DayOfWeek < dep.DayOfWeek || (arr.DayOfWeek == dep.DayOfWeek && arr.Time < dep.Time))
                                    {
                                        DayoftheWeek = 7;
                                    }

                                    return ConvertTimeToMilliSecond((arr.DayOfWeek - dep.DayOfWeek + DayoftheWeek) * 24, TTimeUnit.tuHour) +
                                                    (arr.Time - dep.Time).TotalMilliseconds;
                                }
                            }
                        }

                        // Used when RunTime is set, or when there are no departure or arrival
                        // entries. With RunTime 0 and no entries the result is 0.
                        return ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit);
                    }
                    else
                    {
                        productionQuantity = ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);

                        if (productionQuantity > 0)
                        {
                            // The 24 × 60 × 60 seconds of a day divided by the daily capacity give
                            // the seconds per unit. Example: 480 units a day give 180 s per unit,
                            // so 10 units take 1800 s, and the millisecond result is then rounded.
                            unitRunTime = 24 * 60 * 60 / productionQuantity;

                            return Math.Round(Utils.ConvertTimeToMilliSecond(unitRunTime, TTimeUnit.tuSecond) * quantity);
                        }
                        else
                        {
                            throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!",
                                                             "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                        }
                    }
                }

                case ScheduleDataModel.TMachineType.mtContinuousOven:
                case ScheduleDataModel.TMachineType.mtAssemblyLine:
                    {
                        // The same rule as the hour version: RunTime for the first unit and one
                        // cycle for each further unit. Quantity 1 returns RunTime alone.
                        return (ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit) +
                                    (quantity - 1) * ConvertTimeToMilliSecond(machine.CycleTime, machine.CycleTimeUnit));
                    }
                case ScheduleDataModel.TMachineType.mtOven:
                    {
                        // A capacity of zero or below would make the batch count infinite, so it
                        // is rejected with an exception.
                        productionQuantity = ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                        if (productionQuantity > 0)
                        {
                            // Example: capacity 25 and quantity 60 give Ceiling(2.4) = 3 batches,
                            // each costing a full RunTime.
                            double ProductSequenceCount = Math.Ceiling(quantity / productionQuantity);

                            return ConvertTimeToMilliSecond(machine.RunTime, machine.RunTimeUnit) * ProductSequenceCount;
                        }
                        else
                        {
                            throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!",
                                                             "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                        }

                    }
				case ScheduleDataModel.TMachineType.mtMultipleProcessor: 
						//Paralel makineleri
                    {
                        productionQuantity = ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                        if (productionQuantity > 0)
                        {
                            // unitRunTime is RunTime per unit in RunTimeUnit. It is converted
                            // to ms, multiplied by quantity and divided among the processors.
                            unitRunTime = machine.RunTime / productionQuantity;
                            // A processor count of 0 would divide by zero, so it is rejected
                            // instead.
                            if (machine.ProcessorCount > 0)
                            {
                                return
                                    Math.Round(
                                        (Utils.ConvertTimeToMilliSecond(unitRunTime, machine.RunTimeUnit)*quantity) /
                                        machine.ProcessorCount);
                            }
                            else
                            {
                                throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin işlemci sayısı 0!",
                                                                 "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!",
                                                             "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                        }
                    }
                default:
                    {
                        productionQuantity = ConvertQuUnitToQuUnit1(product, machine.ProductionQuantity, machine.ProductionQuantityUnit);
                        if (productionQuantity > 0)
                        {
                            // Example: RunTime 1 hour for 120 units gives unitRunTime = 1/120
                            // hour, which is 30,000 ms, so 10 units give 300,000 ms.
                            unitRunTime = machine.RunTime / productionQuantity;
                            return Math.Round(Utils.ConvertTimeToMilliSecond(unitRunTime, machine.RunTimeUnit) * quantity);
                        }
                        else
                        {
                            throw new BaseAlgorithmException(product.Code + " ürününün " + machine.MachineInfo.Code + " makinesindeki üretim miktarı 0!",
                                                             "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                        }
                    }
                }
               }
                else
                {
                    throw new BaseAlgorithmException("GetProduct(Job) nesnesine erişilemiyor",
                                                      "GetJobOperationRunTimeForQuantityAsMilliSeconds");
                }
            }
            catch (Exception ex)
            {

                // Wraps everything, including the capacity, processor and product exceptions
                // thrown above. Callers therefore see two layers of BaseAlgorithmException for
                // those cases.
                throw new BaseAlgorithmException("İşlem süresinin hesaplanmasında hata",
                                               "GetJobOperationRunTimeForQuantityAsMilliSeconds",
                                               ex);
            }
        }

        private static IProduct GetProduct(IJob Job)
        {
            // Returns the job's Product.
            return Job.Product;
        }

        public static IJobScheduleInfo GetFirstScheduleInfoOnMachine(this IJobScheduleInfoList list, string machineCode, bool pJustUsedForAvailability = false)
        {
            // Returns the record on machineCode with the earliest StartDateForAvailability, or
            // null if no record matches. Because the comparison is strict, the lowest index wins a
            // tie, and a record that starts exactly at DateTime.MaxValue is never chosen. With
            // pJustUsedForAvailability set, only records flagged UseForAvailability count, because
            // the filter reduces to !pJustUsedForAvailability || si.UseForAvailability.
            IJobScheduleInfo sifc = null;
            try
            {
                var sd = DateTime.MaxValue;
                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if ((si.MachineCode == machineCode) && (DateTime.Compare(si.StartDateForAvailability, sd) == -1)
                            && (!pJustUsedForAvailability || (pJustUsedForAvailability && si.UseForAvailability)))
                        {
                            sd = si.StartDateForAvailability;
                            sifc = si;
                        }
                    }
                    else
                    {
                        // A null entry aborts the search with an exception instead of being
                        // skipped. The catch below then wraps it once more.
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetFirstScheduleInfoOnMachine");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata",
                                  "GetFirstScheduleInfoOnMachine",
                                  ex);
            }

            return sifc;
        }

        public static IJobScheduleInfo GetLastScheduleInfoOnMachine(this IJobScheduleInfoList list, string machineCode, bool pJustUsedForAvailability = false)
        {
            // Mirrors GetFirstScheduleInfoOnMachine for the latest EndDateForAvailability.
            // Scanning from the end with a strict comparison makes the highest index win a tie,
            // and a record ending at DateTime.MinValue is never chosen.
            IJobScheduleInfo sifc = null;
            try
            {
                var sd = DateTime.MinValue;
                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if ((si.MachineCode == machineCode) && (DateTime.Compare(si.EndDateForAvailability, sd) == 1)
                            && (!pJustUsedForAvailability || (pJustUsedForAvailability && si.UseForAvailability)))
                        {
                            sd = si.EndDateForAvailability;
                            sifc = si;
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetLastScheduleInfoOnMachine");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata",
                                  "GetLastScheduleInfoOnMachine",
                                  ex);
            }

            return sifc;
        }//function GetLastScheduleInfoOnMachine

        internal static void WriteToFile(string v)
        {
        }

        public static double GetScheduledQuantityOnMachine(this IJobScheduleInfoList list, string machineCode)
        {
            // Sums OperationQuantity over this machine's records that are not UAK records. The
            // record type is not filtered, so any record on the machine adds the quantity it
            // carries. The scan direction does not affect a sum, and the result is 0 when no
            // record matches.
            double miktar = 0;
            try
            {
                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if (si.MachineCode == machineCode && !si.IsUAKRecord)
                        {
                            miktar += si.OperationQuantity;
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetLastScheduleInfoOnMachine");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerinde çizelgelenen iş parçacıklarının miktarını bulma işleminde hata",
                                  "GetLastScheduleInfoOnMachine",
                                  ex);
            }


            return miktar;
        }

        public static IJobScheduleInfo GetFirstScheduleInfo(this IJobScheduleInfoList list, bool pJustUsedForAvailability = false)
        {
            // Same search as GetFirstScheduleInfoOnMachine, but over the records of every machine.
            IJobScheduleInfo sifc = null;
            try
            {
                var sd = DateTime.MaxValue;
                for (int i = 0; i < list.JobScheduleInfoCount; i++)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if ((DateTime.Compare(si.StartDateForAvailability, sd) == -1)
                            && (!pJustUsedForAvailability || (pJustUsedForAvailability && si.UseForAvailability)))
                        {
                            sd = si.StartDateForAvailability;
                            sifc = si;
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetFirstScheduleInfo");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata",
                                  "GetFirstScheduleInfo",
                                  ex);
            }

            return sifc;
        }

        public static IJobScheduleInfo GetLastScheduleInfo(this IJobScheduleInfoList list, bool pJustUsedForAvailability = false)
        {
            // Same search as GetLastScheduleInfoOnMachine, but over the records of every machine.
            IJobScheduleInfo sifc = null;
            try
            {
                var sd = DateTime.MinValue;
                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if ((DateTime.Compare(si.EndDateForAvailability, sd) == 1)
                            && (!pJustUsedForAvailability || (pJustUsedForAvailability && si.UseForAvailability)))
                        {
                            sd = si.EndDateForAvailability;
                            sifc = si;
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetLastScheduleInfo");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerindeki son iş parçacığını bulma işleminde hata",
                                  "GetLastScheduleInfo",
                                  ex);
            }

            return sifc;
        }//function GetLastScheduleInfo

        public static double GetScheduledQuantity(this IJobScheduleInfoList list)
        {
            // The non-UAK quantity over all machines in the list. FindRelatedJsiForOven uses it as
            // the total at which it stops.
            double miktar = 0;
            try
            {
                for (int i = list.JobScheduleInfoCount - 1; i >= 0; i--)
                {
                    IJobScheduleInfo si = list.GetScheduleInfo(i);

                    if (si != null)
                    {
                        if (!si.IsUAKRecord)
                        {
                            miktar += si.OperationQuantity;
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("list.GetScheduleInfo(" + i + ") nesnesine erişilemiyor",
                                            "GetLastScheduleInfo");
                    }
                }
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Makine üzerinde çizelgelenen iş parçacıklarının miktarını bulma işleminde hata",
                                  "GetLastScheduleInfo",
                                  ex);
            }


            return miktar;
        }

        /// <summary>
        /// Girilen iki değer arasında karşılaştırmayı acceptableVariance olarak belirtilen hata aralığında karşılaştırır
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="acceptableVariance"></param>
        /// <returns></returns>
        public static int CompareValue(double x, double y, double acceptableVariance)
        {
            // Returns 0 when |x − y| < acceptableVariance, otherwise 1 if x is larger and −1 if y
            // is larger. Example with 0.000001: 1.0000005 against 1 gives 0, and 1.00001 against 1
            // gives 1. The bound is strict, so a gap exactly equal to acceptableVariance counts as
            // unequal, and with a variance of 0, equal values fall into the second branch and give
            // −1. Every call in this class passes cnsCompareEpsilonValue.
            if (x > y)
            {
                if ((x - y) < acceptableVariance)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if ((y - x) < acceptableVariance)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Schedules the rest of every operation that has a started and unfinished UAK record on
        /// one of the listed machines. Operations on one UAK machine follow
        /// BaseUtility.JobSplittingPolicy, and operations on several UAK machines are auto-split
        /// and, when the test further down holds, spread again across those machines. The loop
        /// stops when every collected candidate is placed or a full pass places nothing.
        /// </summary>
        public static void ScheduleStartedAndNotFinishedUakRecordOperations(this IScheduleData ScheduleData,
                                                 Dictionary<string, Dorlevel.Schedule.Job> JobList,
                                                 List<BaseMachine> MachineList)
        {
            try
            {
                // lst holds every candidate still waiting. Entries leave it only when their
                // operation is scheduled.
                List<BaseOperationProdResourceMachineInfo> lst = new List<BaseOperationProdResourceMachineInfo>();
                foreach (var mac in MachineList)
                {
                    // A candidate qualifies when its operation has a started and unfinished UAK
                    // record whose machine code equals this machine's SampleMachine code.
                    var oprmiList = mac.OperationProdResourceMachineInfos
                        .Where(o => (o.OperationItem.HasStartedAndNotFinishedUakRecord &&
                                     o.OperationItem.UakInfoList.Any(x => x.UakMachineCode == mac.SampleMachine.Code)))
                                     .ToList();
                    lst.AddRange(oprmiList);
                }

                // Maps each operation to its UAK machines and their candidates. The number of
                // machines for an operation decides, further down, between the policy switch and
                // the multi-machine path.
                var OprJobDic =
                    lst.GroupBy(x => x.OperationItem)
                       .ToDictionary(g => g.Key,
                                     g => g.GroupBy(x => x.MachineItem.Machine.Code)
                                           .ToDictionary(x => x.Key, x => x.ToList()));

                // Every pass rescans all machines, because scheduling removes siblings from
                // OperationProdResourceMachineInfos and so shrinks the candidate set.
                while (lst.Count > 0)
                {
                    // Set once any operation is scheduled in this pass. A pass that schedules
                    // nothing ends the loop and leaves the remaining entries in lst, which keeps
                    // the loop finite when prerequisites never become ready.
                    bool isSucceed = false;
                    foreach (var mac in MachineList)
                    {
                        var oprmiList = mac.OperationProdResourceMachineInfos
                            .Where(o => (o.OperationItem.HasStartedAndNotFinishedUakRecord &&
                                         o.OperationItem.UakInfoList.Any(x => x.UakMachineCode == mac.SampleMachine.Code)))
                                         .ToList();

                        foreach (var oprmi in oprmiList)
                        {
                            try
                            {
                                // A BaseAlgorithmWarnings from this check removes the candidate
                                // from both of its machine's lists and is logged to
                                // BaseUtility.ErrorList, so the other candidates go on. Any other
                                // exception type reaches the outer catch.
                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(true);
                            }
                            catch(BaseAlgorithmWarnings bex)
                            {
                                oprmi.AvailableMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                                oprmi.AvailableMachine.OperationProdResourceMachineInfos.Remove(oprmi);
                                BaseUtility.ErrorList.Add(bex);
                            }
                        }

                        // Keeps one candidate per operation: the one whose ProdResourceItems match
                        // the most UAK usage codes recorded for its own machine. First() needs a
                        // UAK info entry for that machine code.
                        oprmiList = oprmiList
                            .GroupBy(o => o.OperationItem.OperationItem)
                            .Select(tg => tg.OrderByDescending(y => Utils.ProductionResourceControl(y, y.OperationItem.UakInfoList
                                                                        .Where(x => x.UakMachineCode == y.MachineItem.Machine.Code)
                                                                        .Select(x => x.UakProdResourceUsageCodeList).First()))
                                                       .First()).ToList();

                        foreach (var oprmi in oprmiList)
                        {
                            // isPreRequirementDone is read after the check above. An operation
                            // whose prerequisites are not ready waits for a later pass.
                            if (oprmi.isPreRequirementDone)
                            {
                                // The operation has UAK records on exactly one machine, so the
                                // configured splitting policy decides how it is placed.
                                if (OprJobDic[oprmi.OperationItem].Count == 1)
                                {
                                    switch (BaseUtility.JobSplittingPolicy)
                                    {
                                        // With splitting disabled, the times are recomputed
                                        // between the setup-time cache calls and the candidate is
                                        // scheduled alone on mac.
                                        case EJobSplittingPolicy.jsDisable:
                                            {
                                                BaseUtility.CacheSetuptimeControl();
                                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                                                List<BaseOperationProdResourceMachineInfo> lstOPrmi = new List<BaseOperationProdResourceMachineInfo>();
                                                lstOPrmi.Add(oprmi);
                                                mac.ScheduleOperationProdResourceMachineInfoItem(lstOPrmi);
                                                BaseUtility.ResetSetuptimeControlFromCache();
                                                break;
                                            }
                                        case EJobSplittingPolicy.jsSplittingAuto:
                                            {
                                                // Auto splitting starts on mac and moves on to
                                                // sibling machines. The last argument switches
                                                // SplittingAutoScheduling to its
                                                // started-and-unfinished handling of the setup-time
                                                // cache.
                                                SplittingAutoScheduling(JobList, oprmi, mac,
                                                                        null, null,
                                                                        oprmi.Job.PreRequirementList.Count > 0,
                                                                        MachineList, null, true);
                                                break;
                                            }
                                        case EJobSplittingPolicy.jsSplittingToAllAlternative:
                                            {
                                                // The setup-time cache brackets the recalculation
                                                // only when the operation has a UAK record on this
                                                // candidate's own machine.
                                                bool useSetupTimeCache = oprmi.OperationItem.UakInfoList.Any(x => x.UakMachineCode == oprmi.MachineItem.Machine.Code);
                                                if (useSetupTimeCache)
                                                {
                                                    BaseUtility.CacheSetuptimeControl();
                                                }
                                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                                                oprmi.PrepareProperties(false);
                                                if (useSetupTimeCache)
                                                {
                                                    BaseUtility.ResetSetuptimeControlFromCache();
                                                }

                                                // A late operation is spread over all of its sibling
                                                // machines. An operation on time goes to mac
                                                // together with the candidates that
                                                // PrepareSimmultaneouslyProductJobOperationList
                                                // selects.
                                                if (oprmi.TardinessAsHour > 0)
                                                {
                                                    // Groups every sibling by machine code to build the
                                                    // machine map that
                                                    // SplittingToAllAlternativeScheduling shares the
                                                    // quantity over.
                                                    Dictionary<string, List<BaseOperationProdResourceMachineInfo>> pMachineAndOprmiListDic =
                                                        oprmi.OperationItem.siblingOprmiList.GroupBy(x => x.MachineItem.Machine.Code)
                                                             .ToDictionary(x => x.Key, x => x.ToList());

                                                    SplittingToAllAlternativeScheduling(JobList,
                                                                                        pMachineAndOprmiListDic,
                                                                                        new List<BaseOperationProdResourceMachineInfo>(),
                                                                                        oprmi.OperationItem.QuantityToSchedule,
                                                                                        false,
                                                                                        null,
                                                                                        null,
                                                                                        MachineList, null, true);
                                                }
                                                else
                                                {
                                                    List<BaseOperationProdResourceMachineInfo> oprmiSimmList = oprmi.PrepareSimmultaneouslyProductJobOperationList(mac.OperationProdResourceMachineInfos);
                                                    mac.ScheduleOperationProdResourceMachineInfoItem(oprmiSimmList);
                                                }
                                                break;
                                            }
                                    }
                                }
                                else
                                {
                                    // Several UAK machines: the operation is auto-split first. If
                                    // afterwards some UAK machine has all of its candidates
                                    // scheduled, every scheduled sibling is unscheduled and the
                                    // whole QuantityToSchedule is spread across the UAK machines
                                    // held in OprJobDic.
                                    SplittingAutoScheduling(JobList, oprmi, mac,
                                                            null, null,
                                                            oprmi.Job.PreRequirementList.Count > 0, MachineList, null, true);

                                    // True when at least one machine group has every one of its
                                    // candidates in ScheduledOperationProdResourceMachineInfos.
                                    if (OprJobDic[oprmi.OperationItem].Any(dic => !dic.Value.Any(x => !x.AvailableMachine.ScheduledOperationProdResourceMachineInfos.Contains(x))))
                                    {
                                        foreach (var s in oprmi.OperationItem.siblingOprmiList)
                                        {
                                            if (s.AvailableMachine.ScheduledOperationProdResourceMachineInfos.Contains(s))
                                            {
                                                // Both calls run for each scheduled sibling, so the
                                                // machines' state is freed before the spread starts.
                                                s.UnSchedule(true);
                                                s.AfterUnSchedule(MachineList);
                                            }
                                        }

                                        SplittingToAllAlternativeScheduling(JobList, OprJobDic[oprmi.OperationItem],
                                                                            new List<BaseOperationProdResourceMachineInfo>(),
                                                                            oprmi.OperationItem.QuantityToSchedule,
                                                                            false,
                                                                            null,
                                                                            null,
                                                                            MachineList, null, true);
                                    }
                                }

                                // A scheduled operation leaves lst, and all of its siblings leave
                                // their machines' candidate lists, so no later pass or other
                                // machine schedules the same operation again.
                                var removingList = lst.Where(x => x.Job == oprmi.Job && x.OperationItem == oprmi.OperationItem)
                                                      .ToList();
                                foreach (var roprmi in removingList)
                                {
                                    lst.Remove(roprmi);

                                    foreach (var so in roprmi.OperationItem.siblingOprmiList)
                                    {
                                        so.AvailableMachine.OperationProdResourceMachineInfos.Remove(so);
                                    }
                                }

                                isSucceed = true;
                            }
                        }

                    }
                    if (!isSucceed)
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure, including those raised inside the splitting calls, is wrapped once
                // here.
                throw new BaseAlgorithmException("Devam ediyor tipinde uak kayıtlarının devamının çizelgelenmesi işleminde hata",
                                                 "ScheduleStartedAndNotFinishedUakRecordOperations",
                                                 ex);
            }
        }

        /// <summary>
        /// Schedules OperationItem.QuantityToSchedule starting with this candidate on
        /// firstAvailableMachine, then on sibling machines taken by their availableTime, until the
        /// whole quantity is placed. Work planned past OperationalDueDate is cut back to whole lots
        /// of QuantityToNextOperation, and once no sibling is left the rest goes to
        /// SplittingToAllAlternativeScheduling over all siblings. The method reassigns both
        /// OperationProdResourceMachineInfoItem and firstAvailableMachine as it moves on. It
        /// returns true or throws.
        /// </summary>
        public static bool SplittingAutoScheduling(Dictionary<string, Dorlevel.Schedule.Job> JobList,
                                 BaseOperationProdResourceMachineInfo OperationProdResourceMachineInfoItem,
                                 BaseMachine firstAvailableMachine,
                                 Hashtable preqProdOrderHt,
                                 Hashtable itemProdOrderHt,
                                 bool pHasPreRequirement,
                                 List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic,
                                 bool forScheduledandNotFinished)
        {
            try
            {
                // alternativeOprmiList shrinks as candidates are tried, while
                // alternativeOprmiListToClear keeps the full sibling set for the final spread.
                List<BaseOperationProdResourceMachineInfo> alternativeOprmiList = OperationProdResourceMachineInfoItem.OperationItem.siblingOprmiList.ToList();

                List<BaseOperationProdResourceMachineInfo> alternativeOprmiListToClear = OperationProdResourceMachineInfoItem.OperationItem.siblingOprmiList.ToList();

                // Pieces placed by this method. They are passed to the spread so it can extend
                // them instead of opening new pieces on the same machines.
                List<BaseOperationProdResourceMachineInfo> ScheduledOprmiList = new List<BaseOperationProdResourceMachineInfo>();

                bool pIsSimmultaneouslyProductOpr = false;

                #region Operasyonu Bölmeleri için kalan miktar büyük olduğu sürece, kalan miktar çizelgelenmiş ise çalışmayı durdur
                //Bütün uyg. m. operasyonları bölünerek çizelgelenecek işlem düzeyinde çizelgeleme yapılacak##########
                //Çizelgelenen miktar toplamı, oprmi miktarına eşit olmalı
                double scheduledQuantity = 0;
                // Despite its name, this value is the fixed target. The quantity still open is
                // remainingQuantity − scheduledQuantity.
                double remainingQuantity = OperationProdResourceMachineInfoItem.OperationItem.QuantityToSchedule;
                // Runs until the scheduled total reaches QuantityToSchedule within
                // cnsCompareEpsilonValue. Each pass does one of three things: schedules on the
                // current machine, moves to another sibling, or hands the rest to the spread,
                // which adds the quantity it placed to scheduledQuantity. A spread that places
                // nothing throws, as every later pass would repeat it.
                while (Utils.CompareValue(remainingQuantity - scheduledQuantity, 0, cnsCompareEpsilonValue) == 1)
                {

                // The setup-time cache calls bracket the recalculation only in the
                // started-and-unfinished mode, and only when the operation has a UAK record on the
                // current candidate's machine.
                bool useSetupTimeCache = forScheduledandNotFinished && OperationProdResourceMachineInfoItem.OperationItem.UakInfoList.Any(x => x.UakMachineCode == OperationProdResourceMachineInfoItem.MachineItem.Machine.Code);

                if(useSetupTimeCache)
                {
                    BaseUtility.CacheSetuptimeControl();
				}
                // Recomputed on every pass, because the candidate may have been replaced by a
                // sibling at the end of the previous pass.
                OperationProdResourceMachineInfoItem.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                OperationProdResourceMachineInfoItem.PrepareProperties(false);
                if (useSetupTimeCache)
                {
                    BaseUtility.ResetSetuptimeControlFromCache();
                }

                // Removing the current candidate means each sibling is tried at most once. When
                // the list is empty, the method falls back to the spread.
                alternativeOprmiList.Remove(OperationProdResourceMachineInfoItem);

                    #region Gecikmeden tamamlanıyorsa parçalanmadan çizelgelenir
                    //uygun zamanın, miktarı uygun hale getiriliir
                    if (OperationProdResourceMachineInfoItem.StartTimeWithOutSetupTime
                        < OperationProdResourceMachineInfoItem.OperationItem.OperationalDueDate)
                    {
                        // The candidate starts before the due date but is late, so its available
                        // time items are cut to end at OperationalDueDate with a whole number of
                        // lots. A candidate that is not late keeps all of its items.
                        if (OperationProdResourceMachineInfoItem.TardinessAsHour > 0)
                        {
                            // ai ends at the index of the last item to keep, and everything after
                            // it is removed below. If the scan finishes without a break, ai equals
                            // the count and nothing is removed.
                            int ai = 0;
                            // Running total of the kept quantity. It is corrected whenever items
                            // are dropped or trimmed.
                            double tempUsedQuantity = 0;
                            for (ai = 0; ai < OperationProdResourceMachineInfoItem.AvailableTimeItems.Count; ai++)
                            {
                                AvailableTimeClass avtItem = OperationProdResourceMachineInfoItem.AvailableTimeItems.ElementAt(ai);
                                // Only run items are checked against the due date. Other item
                                // types simply add their quantity at the end of the loop body.
                                if (avtItem.ScheduleInfoType == ScheduleDataModel.TScheduleInfoType.sitSchedule)
                                {
                                    if (avtItem.EndTime > OperationProdResourceMachineInfoItem.OperationItem.OperationalDueDate)
                                    {
                                        // This item straddles the due date, so it is shortened to
                                        // end exactly there.
                                        if (avtItem.StartTime < OperationProdResourceMachineInfoItem.OperationItem.OperationalDueDate)
                                        {
                                            // groupQuantity is the quantity of all items sharing this
                                            // item's mainAvtItem before trimming, and it is the
                                            // base for rescaling usedCandidates below. Without
                                            // prerequisites it stays 0, and a zero base leaves the
                                            // candidates untouched.
                                            double groupQuantity = 0;
                                            // groupQuantity is read before any cut, so it can
                                            // serve as the denominator of the rescaling below.
                                            if (pHasPreRequirement
                                                && OperationProdResourceMachineInfoItem.AvailableTimeItems.Any(x => x.mainAvtItem == avtItem.mainAvtItem))
                                            {
                                                groupQuantity = OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                        .Where(x => x.mainAvtItem == avtItem.mainAvtItem)
                                                                            .Sum(x => x.Quantity);
                                            }

                                            // The length before the cut. The quantity is then
                                            // scaled by the new length over the old one. Example:
                                            // 8 hours holding 80 units, cut to 6 hours, keep 60.
                                            double milliseconds = avtItem.TotalMilliSeconds;
                                            avtItem.EndTime = OperationProdResourceMachineInfoItem.OperationItem.OperationalDueDate;
                                            if (milliseconds > 0)
                                            {
                                                avtItem.Quantity = avtItem.Quantity * (avtItem.TotalMilliSeconds / milliseconds);
                                            }

                                            // The cut item's quantity joins the total here, and
                                            // the overflow test follows.
                                            tempUsedQuantity += avtItem.Quantity;
                                            // overflowQuantity is the part of the kept total
                                            // past the last whole lot of QuantityToNextOperation.
                                            // Example: lot 50 with 120 kept gives 20.
                                            double overflowQuantity = (tempUsedQuantity) % OperationProdResourceMachineInfoItem.QuantityToNextOperation;
                                            // Walks back over earlier items whose whole quantity
                                            // fits into the overflow and drops them instead of
                                            // cutting them. Example with lots of 50: items of 50,
                                            // 5 and 3 (the cut one) keep 58, so the overflow is 8;
                                            // the 3 and then the 5 are dropped, leaving 50 at ai =
                                            // 0 with no overflow. The walk never steps below index
                                            // 0.
                                            while (Utils.CompareValue(overflowQuantity - avtItem.Quantity, 0, cnsCompareEpsilonValue) >= 0 && (ai > 0))
                                            {
                                                overflowQuantity = overflowQuantity - avtItem.Quantity;
                                                tempUsedQuantity = tempUsedQuantity - avtItem.Quantity;
                                                ai--;
                                                avtItem = OperationProdResourceMachineInfoItem.AvailableTimeItems.ElementAt(ai);
                                            }
                                            // Example with lots of 50: items of 45 and 15 (the cut
                                            // one) keep 60, so the overflow is 10; 10 < 15, so
                                            // nothing is dropped, and 10 is cut from the 15, which
                                            // keeps 50.
                                            if (Utils.CompareValue(overflowQuantity, 0, cnsCompareEpsilonValue) > 0)
                                            {
                                                tempUsedQuantity = tempUsedQuantity - avtItem.Quantity;
                                                // The rest of the overflow is cut from the current
                                                // item, so the kept total becomes a whole number of
                                                // lots. TrimAvailableTime also pulls the item's end
                                                // time in proportionally.
                                                TrimAvailableTime(avtItem, overflowQuantity, OperationProdResourceMachineInfoItem);

                                                // If trimming left nothing in the item, ai-- drops
                                                // the item as well.
                                                if (Utils.CompareValue(avtItem.Quantity, 0, cnsCompareEpsilonValue) > 0)
                                                {
                                                    tempUsedQuantity = tempUsedQuantity + avtItem.Quantity;
                                                    // The rescaling below runs only with prerequisites,
                                                    // and only when items of this mainAvtItem group end
                                                    // no later than the trimmed item.
                                                    if (pHasPreRequirement
                                                        && OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                        .Any(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime))
                                                    {
                                                        double trimmedGroupQuantity = OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                                    .Where(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime)
                                                                                        .Sum(x => x.Quantity);

                                                        if ((trimmedGroupQuantity > 0) && (avtItem.mainAvtItem != null))
                                                        {
                                                            foreach (var cu in avtItem.mainAvtItem.usedCandidates)
                                                            {
                                                                if (groupQuantity > 0)
                                                                {
                                                                    // usedCandidates quantities are scaled by the share
                                                                    // of the mainAvtItem quantity that survived
                                                                    // trimming, trimmedGroupQuantity / groupQuantity.
                                                                    // Example: 100 before and 60 after turns a
                                                                    // candidate of 40 into 24.
                                                                    cu.Quantity = cu.Quantity * (trimmedGroupQuantity / groupQuantity);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // break ends the scan with ai on the last kept item,
                                                    // so nothing is added at the end of the loop body.
                                                    break;
                                                }
                                                else
                                                {
                                                    ai--;
                                                    break;
                                                }
                                            }
                                            // Reached when no cut was needed after the walk.
                                            // Candidate usages are still rescaled, here by the
                                            // kept group quantity over groupQuantity.
                                            if (pHasPreRequirement
                                                && OperationProdResourceMachineInfoItem
                                                            .AvailableTimeItems.Any(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime))
                                            {
                                                double keptGroupQuantity = OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                            .Where(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime)
                                                                                .Sum(x => x.Quantity);
                                                if ((keptGroupQuantity > 0) && (avtItem.mainAvtItem != null))
                                                {
                                                    foreach (var cu in avtItem.mainAvtItem.usedCandidates)
                                                    {
                                                        if (groupQuantity > 0)
                                                        {
                                                            cu.Quantity = cu.Quantity * (keptGroupQuantity / groupQuantity);
                                                        }
                                                    }
                                                }
                                            }
                                            // One straddling item settles the cut, so the scan
                                            // stops here whether or not anything was trimmed.
                                            break;
                                        }
                                        else
                                        {
                                            // The item starts at or after the due date, so none of
                                            // it is kept. The scan steps back to the previous
                                            // item, whose quantity is already in tempUsedQuantity,
                                            // and trims the overflow there in the same way.
                                            if (ai > 0)
                                            {
                                                ai--;
                                                avtItem = OperationProdResourceMachineInfoItem.AvailableTimeItems.ElementAt(ai);
                                                // The overflow is taken from the total up to and
                                                // including the previous item. Example: 130 kept
                                                // with lots of 50 gives 30.
                                                double overflowQuantity = (tempUsedQuantity) % OperationProdResourceMachineInfoItem.QuantityToNextOperation;
                                                while ((Utils.CompareValue(overflowQuantity - avtItem.Quantity, 0, cnsCompareEpsilonValue) >= 0)
                                                        && (ai > 0))
                                                {
                                                    overflowQuantity = overflowQuantity - avtItem.Quantity;
                                                    tempUsedQuantity = tempUsedQuantity - avtItem.Quantity;
                                                    ai--;
                                                    avtItem = OperationProdResourceMachineInfoItem.AvailableTimeItems.ElementAt(ai);
                                                }
                                                if (Utils.CompareValue(overflowQuantity, 0, cnsCompareEpsilonValue) < 0)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    // Measured before the trim below, for the same
                                                    // rescaling as in the straddling branch.
                                                    double groupQuantity = 0;
                                                    if (pHasPreRequirement
                                                        && OperationProdResourceMachineInfoItem
                                                                .AvailableTimeItems.Any(x => x.mainAvtItem == avtItem.mainAvtItem))
                                                    {
                                                        groupQuantity = OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                        .Where(x => x.mainAvtItem == avtItem.mainAvtItem)
                                                                            .Sum(x => x.Quantity);

                                                    }
                                                    // The item's quantity is taken out first and its
                                                    // trimmed quantity added back, so the total follows
                                                    // the cut.
                                                    tempUsedQuantity = tempUsedQuantity - avtItem.Quantity;
                                                    TrimAvailableTime(avtItem, overflowQuantity, OperationProdResourceMachineInfoItem);
                                                    if (Utils.CompareValue(avtItem.Quantity, 0, cnsCompareEpsilonValue) > 0)
                                                    {
                                                        tempUsedQuantity = tempUsedQuantity + avtItem.Quantity;
                                                        if (pHasPreRequirement
                                                            && OperationProdResourceMachineInfoItem
                                                                .AvailableTimeItems.Any(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime))
                                                        {
                                                            double trimmedGroupQuantity = OperationProdResourceMachineInfoItem.AvailableTimeItems
                                                                                    .Where(x => x.mainAvtItem == avtItem.mainAvtItem && x.EndTime <= avtItem.EndTime)
                                                                                        .Sum(x => x.Quantity);
                                                            if ((trimmedGroupQuantity > 0) && (avtItem.mainAvtItem != null))
                                                            {
                                                                foreach (var cu in avtItem.mainAvtItem.usedCandidates)
                                                                {
                                                                    if (groupQuantity > 0)
                                                                    {
                                                                        cu.Quantity = cu.Quantity * (trimmedGroupQuantity / groupQuantity);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        ai--;
                                                        break;
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // Even the first item starts late: ai becomes −1, so
                                                // RemoveRange removes every item and nothing is
                                                // scheduled on this machine.
                                                ai--;
                                                break;
                                            }

                                        }
                                    }
                                }
                                // Items that lie wholly before the due date are kept in full.
                                tempUsedQuantity += avtItem.Quantity;
                            }
                            // The kept total becomes the quantity placed on this machine.
                            OperationProdResourceMachineInfoItem.ProductionOperationQuantity = tempUsedQuantity;
                            // RemoveRange(ai + 1, Count − ai − 1) drops every item after the last
                            // kept one, and ai = −1 drops them all.
                            if (ai < OperationProdResourceMachineInfoItem.AvailableTimeItems.Count)
                            {
                                OperationProdResourceMachineInfoItem.AvailableTimeItems.RemoveRange(ai + 1,
                                                                OperationProdResourceMachineInfoItem.AvailableTimeItems.Count - ai - 1);
                            }

                        }

                        // A piece is scheduled only if it still has at least one run item.
                        // Otherwise this machine is passed over.
                        if (OperationProdResourceMachineInfoItem.AvailableTimeItems
                                .Count(x => x.ScheduleInfoType == ScheduleDataModel.TScheduleInfoType.sitSchedule) > 0)
                        {
                            // Added before scheduling, so the next candidate's quantity below is
                            // reduced by it.
                            scheduledQuantity += OperationProdResourceMachineInfoItem.ProductionOperationQuantity;
                            List<BaseOperationProdResourceMachineInfo> oprmiList;
                            if (pIsSimmultaneouslyProductOpr)
                            {
                                oprmiList = new List<BaseOperationProdResourceMachineInfo>();
                                oprmiList.Add(OperationProdResourceMachineInfoItem);
                            }
                            else
                            {
                                // Scheduled together with the candidates that
                                // PrepareSimmultaneouslyProductJobOperationList selects from this
                                // machine's list.
                                oprmiList = OperationProdResourceMachineInfoItem.PrepareSimmultaneouslyProductJobOperationList(
                                                    firstAvailableMachine.OperationProdResourceMachineInfos);
                            }
                            OperationProdResourceMachineInfoItem.PrepareProperties(false);
                            firstAvailableMachine.ScheduleOperationProdResourceMachineInfoItem(oprmiList);
                            // AfterSchedule receives the same hashtables, passive-machine map and
                            // mode flag that the caller passed in.
                            BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic,
                                                      firstAvailableMachine, oprmiList, preqProdOrderHt, itemProdOrderHt, forScheduledandNotFinished);
                            // Recorded so the spread can extend this piece instead of opening a
                            // second one on the same machine.
                            ScheduledOprmiList.Add(OperationProdResourceMachineInfoItem);
                            if (pIsSimmultaneouslyProductOpr)
                            {
                                firstAvailableMachine.FixOperationProdResourceMachineInfos.Remove(OperationProdResourceMachineInfoItem);
                            }
                        }
                        // The next machine is the sibling machine with the earliest availableTime,
                        // and its candidate with the earliest MinStartTime is taken. First()
                        // throws when no sibling's machine code is in MachineList, and the outer
                        // catch reports that.
                        if (alternativeOprmiList.Count > 0)
                        {
                            firstAvailableMachine = (from m_oprmi in from machine in MachineList
                                                    join oprmi in alternativeOprmiList
                                                    on machine.code equals oprmi.MachineItem.Machine.Code
                                                    select new { Machine = machine, oprmi }
                                                    orderby m_oprmi.Machine.availableTime
                                                    select m_oprmi)
                                                    .Select(m_oprmi => m_oprmi.Machine)
                                                    .First();
                            OperationProdResourceMachineInfoItem = alternativeOprmiList
                                                                    .OrderBy(x => x.MinStartTime)
                                                                    .First(x => x.MachineItem.Machine.Code == firstAvailableMachine.code);
                            // The new candidate's quantity is reduced by everything placed so far.
                            // Example: 300 with 120 already scheduled becomes 180.
                            OperationProdResourceMachineInfoItem.ProductionOperationQuantity = OperationProdResourceMachineInfoItem.ProductionOperationQuantity - scheduledQuantity;
                        }
                        else
                        {
                            // No sibling is left and quantity is still open, so the rest is spread
                            // over all siblings, extending the pieces in ScheduledOprmiList where
                            // possible.
                            if (Utils.CompareValue(remainingQuantity - scheduledQuantity, 0, cnsCompareEpsilonValue) == 1)
                            {
                                try
                                {
                                    Dictionary<string, List<BaseOperationProdResourceMachineInfo>> pMachineAndOprmiListDic =
                                                        alternativeOprmiListToClear.GroupBy(x => x.MachineItem.Machine.Code)
                                                                                    .ToDictionary(x => x.Key, x => x.ToList());
                                    double spreadQuantity = Utils.SplittingToAllAlternativeScheduling(JobList,
                                                                                                   pMachineAndOprmiListDic,
                                                                             ScheduledOprmiList,
                                                                             remainingQuantity - scheduledQuantity,
                                                                             pIsSimmultaneouslyProductOpr,
                                                                             preqProdOrderHt, itemProdOrderHt,
                                                                             MachineList, PassiveMachineAndNewAvailabledatetimeDic,
                                                                             forScheduledandNotFinished);
                                    // Nothing placed means no sibling has an open window left,
                                    // and the next pass would repeat this one.
                                    if (Utils.CompareValue(spreadQuantity, 0, cnsCompareEpsilonValue) == 0)
                                    {
                                        throw new BaseAlgorithmException("Kalan miktarın çizelgelenebileceği uygun zaman alternatif makinelerde bulunamamıştır", "SplittingAutoScheduling");
                                    }
                                    // The spread's result adds to the total, and the while test
                                    // then ends the loop once the target is met.
                                    scheduledQuantity += spreadQuantity;
                                }
                                catch (Exception ex)
                                {
                                    throw new BaseAlgorithmException("Otomatik dağıt politikası ile alternatif tüm makinelerine bölünmesine rağmen hala gecikmeden tamamlanamaması durumundaki geciken kısmın tamamına dağıtılması işleminde hata",
                                                               "SplittingAutoScheduling",
                                                               ex);
                                }
                            }
                        }


                    }
                    #endregion 
                    #region Gecikmeden tamamlanamıyorsa
                    else
                    {
                        #region OK
                        // The candidate starts on or after its due date, so nothing is placed on
                        // this machine and the next sibling is chosen the same way as in the
                        // on-time branch.
                        if (alternativeOprmiList.Count > 0)
                        {
                            var machineAndOprmiList = (from machine in MachineList
                                                       join oprmi in alternativeOprmiList
                                                       on machine.code equals oprmi.MachineItem.Machine.Code
                                                       select new { Machine = machine, oprmi })
                                                       .ToList();
                            if (machineAndOprmiList.Count > 0)
                            {
                                firstAvailableMachine = machineAndOprmiList
                                                         .OrderBy(m_oprmi => m_oprmi.Machine.availableTime)
                                                         .Select(m_oprmi => m_oprmi.Machine)
                                                         .First();
                                OperationProdResourceMachineInfoItem = alternativeOprmiList
                                                                        .OrderBy(x => x.MinStartTime)
                                                                        .First(x => x.MachineItem.Machine.Code == firstAvailableMachine.code);
                                OperationProdResourceMachineInfoItem.ProductionOperationQuantity = OperationProdResourceMachineInfoItem.ProductionOperationQuantity - scheduledQuantity;
                            }
                            else
                            {
                                // Thrown when none of the remaining siblings' machines is in
                                // MachineList.
                                throw new BaseAlgorithmException("Çizelgelenebileceği alternatif makine bulunamamıştır", "SplittingAutoScheduling");
                            }
                        }
                        #endregion
                        #region HAYIR
                        else
                        {
                            try
                            {
                                // No sibling is left, so the whole open quantity is spread over
                                // all siblings.
                                Dictionary<string, List<BaseOperationProdResourceMachineInfo>> pMachineAndOprmiListDic =
                                                    alternativeOprmiListToClear.GroupBy(x => x.MachineItem.Machine.Code)
                                                                                .ToDictionary(x => x.Key, x => x.ToList());
                                double spreadQuantity = Utils.SplittingToAllAlternativeScheduling(JobList,
                                                                                               pMachineAndOprmiListDic,
                                                                         ScheduledOprmiList,
                                                                         remainingQuantity - scheduledQuantity,
                                                                         pIsSimmultaneouslyProductOpr,
                                                                        preqProdOrderHt, itemProdOrderHt,
                                                                         MachineList, PassiveMachineAndNewAvailabledatetimeDic,
                                                                         forScheduledandNotFinished);
                                // Nothing placed means no sibling has an open window left, and
                                // the next pass would repeat this one.
                                if (Utils.CompareValue(spreadQuantity, 0, cnsCompareEpsilonValue) == 0)
                                {
                                    throw new BaseAlgorithmException("Kalan miktarın çizelgelenebileceği uygun zaman alternatif makinelerde bulunamamıştır", "SplittingAutoScheduling");
                                }
                                scheduledQuantity += spreadQuantity;
                            }
                            catch (Exception ex)
                            {
                                throw new BaseAlgorithmException("Otomatik dağıt politikası ile alternatif tüm makinelerine bölünmesine rağmen hala gecikmeden tamamlanamaması durumundaki geciken kısmın tamamına dağıtılması işleminde hata",
                                                           "SplittingAutoScheduling",
                                                           ex);
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
                return true;
                #endregion

            }
            catch (Exception ex)
            {

                // The message is built from the current candidate. After a machine switch, that is
                // the alternative being tried, not the candidate passed in.
                throw new BaseAlgorithmException("Çizelgelenecek olarak seçilen " +
                                                     OperationProdResourceMachineInfoItem.Job.ProductionOrder.Number +
                                    " işemri numaralı işin " +
                                    OperationProdResourceMachineInfoItem.Operation.Code +
                                    " kodlu operasyonunun " +
                                    OperationProdResourceMachineInfoItem.MachineItem.Machine.MachineInfo.Code +
                                    " makinesinden başlayarak otomatik dağıt opsiyonu ile çizelgelenmesi sırasında hata",
                                               "SplittingAutoScheduling",
                                               ex);
            }
        }

        /// <summary>
        /// Removes kalan units from an item and pulls its end time in proportionally: new end =
        /// start + new quantity × old length / old quantity. Example: 8 hours for 80 units with
        /// kalan 20 gives 60 units ending after 6 hours. Items with no positive quantity are left
        /// as they are, which also avoids dividing by zero.
        /// </summary>
        private static void TrimAvailableTime(AvailableTimeClass avtItem, double kalan, BaseOperationProdResourceMachineInfo OperationProdResourceMachineInfoItem)
        {
            if (Utils.CompareValue(avtItem.Quantity, 0, cnsCompareEpsilonValue) > 0)
            {
                double oldQuantity = avtItem.Quantity;
                avtItem.Quantity = avtItem.Quantity - kalan;
                avtItem.EndTime = avtItem.StartTime.AddMilliseconds(avtItem.Quantity * avtItem.TotalMilliSeconds / oldQuantity);
            }
        }

        /// <summary>
        /// Spreads remainingQuantity across the machines in pMachineAndOprmiListDic and returns the
        /// quantity actually scheduled. That can be less than asked, and it is 0 for an empty
        /// dictionary. Machines share the work by their speed in units per millisecond and their
        /// open time up to a common horizon. Shares are rounded to lots of QuantityToNextOperation,
        /// pieces in usedOprmiList may be extended instead of new ones added, and any rest goes to
        /// a recursive call over the chosen candidates only.
        /// </summary>
        public static double SplittingToAllAlternativeScheduling(Dictionary<string, Dorlevel.Schedule.Job> JobList,
                                            Dictionary<string, List<BaseOperationProdResourceMachineInfo>>
                                                pMachineAndOprmiListDic,
                                            List<BaseOperationProdResourceMachineInfo> usedOprmiList,
                                            double remainingQuantity,
                                            bool isFixedJobScheduling,
                                            Hashtable preqProdOrderHt,
                                            Hashtable itemProdOrderHt,
                                            List<BaseMachine> MachineList, Dictionary<BaseMachine, DateTime> PassiveMachineAndNewAvailabledatetimeDic, bool forScheduledandNotFinished)
        {

            try
            {
                #region Assignment

                // Stays 0 when the dictionary is empty, so the caller sees that nothing was
                // placed.
                double RetQuantity = 0;

                if (pMachineAndOprmiListDic.Count > 0)
                {
                    List<BaseOperationProdResourceMachineInfo> oprmiList;

                    double capfactorsum = 0;
                    // remainingQuantityTemp falls as pieces are placed, while remainingQuantity
                    // keeps the amount asked for, for the result.
                    double remainingQuantityTemp = remainingQuantity;
                    // The part cut off one machine's share by rounding down. It is added to the
                    // next machine's share.
                    double tempTurnQuantity = 0;

                    // The horizon is the latest availableTime among the machines of the first
                    // candidates. Each machine's open time before it counts as its head start.
                    DateTime pMaxStartDateofAlternativeMachines = pMachineAndOprmiListDic.Max(x => x.Value.First().AvailableMachine.availableTime);
                    Dictionary<List<BaseOperationProdResourceMachineInfo>, double> oprmiMachineCollection =
                        new Dictionary<List<BaseOperationProdResourceMachineInfo>, double>();

                    double alternativequantity = 0;

                    // Machines are taken from the earliest available, so when the capacity loop
                    // stops early it has kept the earliest ones.
                    pMachineAndOprmiListDic = pMachineAndOprmiListDic.OrderBy(x => x.Value.First().AvailableMachine.availableTime)
                                                                      .ToDictionary(x => x.Key, y => y.Value);

                    for (int i = 0; i < pMachineAndOprmiListDic.Count; i++)
                    {
                        KeyValuePair<string, List<BaseOperationProdResourceMachineInfo>> dic = pMachineAndOprmiListDic.ElementAt(i);

                        BaseOperationProdResourceMachineInfo alternativeOprmi = dic.Value.First();

                        // capfactor is in units per millisecond: ProductionQuantity in unit 1 over
                        // RunTime in ms. Example: 60 units per 60 seconds give 60 / 60,000 =
                        // 0.001.
                        double rt = Utils.ConvertTimeToMilliSecond(alternativeOprmi.MachineItem.Machine.RunTime,
                                                                   alternativeOprmi.MachineItem.Machine.RunTimeUnit);

                        double capfactor = 0;

                        if (rt > 0)
                        {
                            capfactor =Utils.ConvertQuUnitToQuUnit1(alternativeOprmi.Job.Product,
                                                     alternativeOprmi.MachineItem.Machine.ProductionQuantity, 
                                                     alternativeOprmi.MachineItem.Machine.ProductionQuantityUnit) / rt;
                        }
                        else
                        {
                          // A machine with zero RunTime cannot be given a rate, so the whole
                          // spread fails.
                          throw new BaseAlgorithmException("İşin işlem süresi 0 olarak hesaplanmıştır", "SplittingToAllAlternativeScheduling");
                        }

                        IAvailableTime avt = null;
                        
                        try
                        {
                            // The first open window from the candidate's MinStartTime. A machine
                            // without one is skipped and takes no share.
                            avt = alternativeOprmi.MachineItem.AvailableTimeList.GetNextAvailableTimeAfterTime(alternativeOprmi.MinStartTime);
                        }
                        catch(Exception ex)
                        {
                            throw new BaseAlgorithmException(alternativeOprmi.MachineItem.Machine.MachineInfo.Code + " makinesi için " 
                                                          + alternativeOprmi.MinStartTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata",
                                                              "SplittingToAllAlternativeScheduling", 
                                                              ex);
                        }

                        if (avt != null)
                        {
                            // Head-start capacity = open milliseconds up to the horizon ×
                            // capfactor. Example: 200,000 ms at 0.001 gives 200 units.
                            double capacity = OpenTimeUntil(pMaxStartDateofAlternativeMachines,
                                                            alternativeOprmi.MachineItem.AvailableTimeList,
                                                            avt) * capfactor;

                            capfactorsum = capfactorsum + capacity;

                            oprmiMachineCollection.Add(dic.Value, capacity);

                            // Stops adding machines once the head starts alone cover the quantity.
                            // Only machines in oprmiMachineCollection take part below.
                            if (Utils.CompareValue(capfactorsum, remainingQuantity, cnsCompareEpsilonValue) > -1)
                                break;
                        }
                    }

                    Dictionary<string, List<BaseOperationProdResourceMachineInfo>> pMachineAndOprmiListDicClear =
                        new Dictionary<string, List<BaseOperationProdResourceMachineInfo>>();

                    foreach (KeyValuePair<List<BaseOperationProdResourceMachineInfo>, double> dickvp in oprmiMachineCollection)
                    {
                        BaseOperationProdResourceMachineInfo alternativeOprmi = dickvp.Key.First();

                        // Recomputes the rate from the loop above. alternativequantity becomes the
                        // sum of the rates, the units per millisecond of all chosen machines
                        // running together.
                        double capfactor = Utils.ConvertQuUnitToQuUnit1(alternativeOprmi.Job.Product,
                                                                 alternativeOprmi.MachineItem.Machine.ProductionQuantity, 
                                                                 alternativeOprmi.MachineItem.Machine.ProductionQuantityUnit) / 
                                    Utils.ConvertTimeToMilliSecond(alternativeOprmi.MachineItem.Machine.RunTime, alternativeOprmi.MachineItem.Machine.RunTimeUnit);

                        alternativequantity = alternativequantity + (capfactor );
                    }

                    double oran = 0;
                    if (alternativequantity > 0)
                    {
                        // oran is the extra run time in ms that every chosen machine needs beyond
                        // its head start for the total to reach remainingQuantity. Example: 1000
                        // to place, with head starts of 200 and 200 at rates 0.001 and 0.002,
                        // gives oran = 600 / 0.003 = 200,000 ms, so the shares are 200 + 200 = 400
                        // and 200 + 400 = 600. When the head starts exceed the quantity, oran is
                        // negative and the shares shrink.
                        oran = (remainingQuantity - capfactorsum) / alternativequantity;
                    }
                    // UsedOpmiListHasAny gives 0 to machines that already hold a piece and 1 to
                    // the others, so ascending order puts machines with pieces first.
                    oprmiMachineCollection = oprmiMachineCollection.OrderBy(x => Utils.UsedOpmiListHasAny(x.Key.First(), usedOprmiList))
                                                                        .ToDictionary(x => x.Key, y => y.Value);

                    for (int i = 0; i < oprmiMachineCollection.Count; i++)
                    {
                        KeyValuePair<List<BaseOperationProdResourceMachineInfo>, double> dic = oprmiMachineCollection.ElementAt(i);

                        // Picks the candidate with the most production resources matching its UAK
                        // usage codes. OrderByDescending after OrderBy sorts again stably, so
                        // MinStartTime only breaks ties. FirstOrDefault yields a null code list
                        // when no UAK info matches, and ProductionResourceControl counts that as
                        // 0.
                        BaseOperationProdResourceMachineInfo oprmi = dic.Key.OrderBy(x => x.MinStartTime)
                                                                            .OrderByDescending(x => ProductionResourceControl(x,
                                                                            x.OperationItem.UakInfoList
                                                                            .Where(y => y.UakMachineCode == x.MachineItem.Machine.Code)
                                                                            .Select(y => y.UakProdResourceUsageCodeList)
                                                                                .FirstOrDefault())).First();

                        #region Process to the specified operation
                        try
                        {

                            oprmiList = new List<BaseOperationProdResourceMachineInfo>();
                            oprmiList.Add(oprmi);
                            // Collected per machine for the recursive call, which retries only
                            // these candidates.
                            pMachineAndOprmiListDicClear.Add(oprmi.MachineItem.Machine.Code, oprmiList);

                            // With more than one lot still open, the share is the head start plus
                            // oran × rate plus what the previous machine rounded off. Otherwise
                            // the whole rest goes to this machine.
                            if (Utils.CompareValue(remainingQuantityTemp, oprmi.QuantityToNextOperation, cnsCompareEpsilonValue) == 1)
                            {
                                oprmi.ProductionOperationQuantity = dic.Value +
                                                        (oran
                                                        * Utils.ConvertQuUnitToQuUnit1(oprmi.Job.Product,
                                                                         oprmi.MachineItem.Machine.ProductionQuantity,
                                                                         oprmi.MachineItem.Machine.ProductionQuantityUnit) /
                                                        Utils.ConvertTimeToMilliSecond(
                                                                        oprmi.MachineItem.Machine.RunTime,
                                                                        oprmi.MachineItem.Machine.RunTimeUnit));

                                oprmi.ProductionOperationQuantity = oprmi.ProductionOperationQuantity + tempTurnQuantity;

                                tempTurnQuantity = 0;

                                // The last machine, or a share larger than the rest, takes the
                                // entire rest, so rounding leaves nothing unassigned.
                                if (Utils.CompareValue(oprmi.ProductionOperationQuantity, remainingQuantityTemp, cnsCompareEpsilonValue) == 1
                                    || i == oprmiMachineCollection.Count - 1)
                                {
                                    oprmi.ProductionOperationQuantity = remainingQuantityTemp;
                                }
                                else
                                {
                                    // Rounds to whole lots. A remainder over half a lot rounds up,
                                    // otherwise the share rounds down and the cut part passes to
                                    // the next machine through tempTurnQuantity. Example with lots
                                    // of 50: 430 rounds up to 450, while 410 rounds down to 400
                                    // and carries 10.
                                    double tempQuantity = oprmi.ProductionOperationQuantity % oprmi.QuantityToNextOperation;
                                    if (Utils.CompareValue(tempQuantity, 0, cnsCompareEpsilonValue) == 1)
                                    {
                                        if (Utils.CompareValue(tempQuantity, oprmi.QuantityToNextOperation / 2, cnsCompareEpsilonValue) == 1)
                                        {
                                            double eklenmesigereken = Math.Min(remainingQuantityTemp,
                                                                               oprmi.QuantityToNextOperation - tempQuantity);
                                            oprmi.ProductionOperationQuantity = oprmi.ProductionOperationQuantity + eklenmesigereken;
                                            if (Utils.CompareValue(oprmi.ProductionOperationQuantity, remainingQuantityTemp, cnsCompareEpsilonValue) == 1
                                                || i == oprmiMachineCollection.Count - 1)
                                            {
                                                oprmi.ProductionOperationQuantity = remainingQuantityTemp;
                                            }
                                        }
                                        else
                                        {
                                            double eksiltilmesigereken = Math.Min(remainingQuantityTemp,
                                                                                  oprmi.ProductionOperationQuantity - tempQuantity);
                                            tempTurnQuantity = oprmi.ProductionOperationQuantity - eksiltilmesigereken;
                                            oprmi.ProductionOperationQuantity = eksiltilmesigereken;
                                            if (i == oprmiMachineCollection.Count - 1)
                                            {
                                                oprmi.ProductionOperationQuantity = remainingQuantityTemp;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                oprmi.ProductionOperationQuantity = remainingQuantityTemp;
                            }

                            // A share of 0 or less schedules nothing on this machine.
                            if (Utils.CompareValue(oprmi.ProductionOperationQuantity, 0, cnsCompareEpsilonValue) == 1)
                            {

                                bool useSetupTimeCache = forScheduledandNotFinished && oprmi.OperationItem.UakInfoList.Any(x => x.UakMachineCode == oprmi.MachineItem.Machine.Code);

                                // The setup-time cache brackets the recalculation when the
                                // candidate already holds a piece, or in the
                                // started-and-unfinished UAK case.
                                if (usedOprmiList.Contains(oprmi) | useSetupTimeCache)
                                {
                                    BaseUtility.CacheSetuptimeControl();
                                }
                                oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                                oprmi.PrepareProperties(false);
                                if (usedOprmiList.Contains(oprmi) | useSetupTimeCache)
                                {
                                    BaseUtility.ResetSetuptimeControlFromCache();
                                }

                                // This machine holds no piece yet. A piece already placed on any
                                // machine that completes by this candidate's start without setup
                                // is extended instead: it is unscheduled, its quantity returns to
                                // the open total, it takes its own quantity plus this share, and
                                // it is rescheduled in place of this candidate, which is prepared
                                // with true.
                                if (!usedOprmiList.Any(x => x.MachineItem == oprmi.MachineItem))
                                {
                                    BaseOperationProdResourceMachineInfo uoprmi = usedOprmiList.FirstOrDefault(x => x.CompletionTime <= oprmi.StartTimeWithOutSetupTime);
                                    if(uoprmi != null)
                                    {
                                        double qtt = uoprmi.ScheduledQuantity;
                                        uoprmi.UnSchedule(true);
                                        uoprmi.AfterUnSchedule(MachineList);
                                        // Net effect on remainingQuantityTemp: +qtt here and −(qtt
                                        // + share) after scheduling, so only the share leaves the
                                        // open total. Example: 600 open, a piece of 200 and a
                                        // share of 300 give 800, then 300.
                                        remainingQuantityTemp = remainingQuantityTemp + qtt;
                                        uoprmi.ProductionOperationQuantity = qtt + oprmi.ProductionOperationQuantity;
                                        oprmi.PrepareProperties(true);
                                        oprmi = uoprmi;

                                        useSetupTimeCache = forScheduledandNotFinished && oprmi.OperationItem.UakInfoList.Any(x => x.UakMachineCode == oprmi.MachineItem.Machine.Code);
                                        if (useSetupTimeCache)
                                        {
                                            BaseUtility.CacheSetuptimeControl();
                                        }
                                        oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                                        oprmi.PrepareProperties(false);
                                        if (useSetupTimeCache)
                                        {
                                            BaseUtility.ResetSetuptimeControlFromCache();
                                        }
                                    }
                                }
                                else
                                {
                                    // This machine already holds a piece. If the next open window
                                    // after that piece's last scheduled end starts before this
                                    // candidate's start, the piece is extended the same way: it is
                                    // unscheduled, given the combined quantity and rescheduled.
                                    // With no open window after the piece, it is not extended.
                                    BaseOperationProdResourceMachineInfo uoprmi = usedOprmiList.FirstOrDefault(x => x.MachineItem == oprmi.MachineItem);
                                    IAvailableTime nextAvt = (uoprmi != null) ? uoprmi.MachineItem.AvailableTimeList.GetNextAvailableTimeAfterTime(uoprmi.ScheduledAvailableTimeItems.Last().EndTime) : null;
                                    if ((nextAvt != null) && (DateTime.Compare(nextAvt.StartTime, oprmi.StartTime) < 0))
                                    {
                                        double qtt = uoprmi.ScheduledQuantity;
                                        uoprmi.UnSchedule(true);
                                        uoprmi.AfterUnSchedule(MachineList);
                                        remainingQuantityTemp = remainingQuantityTemp + qtt;
                                        uoprmi.ProductionOperationQuantity = qtt + oprmi.ProductionOperationQuantity;
                                        oprmi.PrepareProperties(true);
                                        oprmi = uoprmi;

                                        useSetupTimeCache = forScheduledandNotFinished && oprmi.OperationItem.UakInfoList.Any(x => x.UakMachineCode == oprmi.MachineItem.Machine.Code);
                                        if (useSetupTimeCache)
                                        {
                                            BaseUtility.CacheSetuptimeControl();
                                        }
                                        oprmi.CheckPreRequrimentsFindCandidateJobUsageAndAvailableTimes(false);
                                        oprmi.PrepareProperties(false);
                                        if (useSetupTimeCache)
                                        {
                                            BaseUtility.ResetSetuptimeControlFromCache();
                                        }
                                    }
                                }

                                // With isFixedJobScheduling the piece is scheduled alone and then
                                // removed from the machine's fixed list. Otherwise it goes
                                // together with the candidates that
                                // PrepareSimmultaneouslyProductJobOperationList selects.
                                if (isFixedJobScheduling)
                                {
                                    oprmiList = new List<BaseOperationProdResourceMachineInfo>();
                                    oprmiList.Add(oprmi);
                                }
                                else
                                {
                                    oprmiList = oprmi.PrepareSimmultaneouslyProductJobOperationList(oprmi.AvailableMachine.OperationProdResourceMachineInfos);
                                }

                                oprmi.AvailableMachine.ScheduleOperationProdResourceMachineInfoItem(oprmiList);
                                BaseUtility.AfterSchedule(JobList, MachineList, PassiveMachineAndNewAvailabledatetimeDic,
                                                          oprmi.AvailableMachine, oprmiList, preqProdOrderHt, itemProdOrderHt, 
                                                          forScheduledandNotFinished);

                                if (isFixedJobScheduling)
                                {
                                    oprmi.AvailableMachine.FixOperationProdResourceMachineInfos.Remove(oprmi);
                                }

                                // Subtracts what was actually placed. For an extended piece this
                                // includes the old quantity added back above.
                                remainingQuantityTemp = remainingQuantityTemp - oprmi.ProductionOperationQuantity;

                                // Each piece is kept once, so later merge checks and later calls
                                // see every piece this splitting placed.
                                if (!usedOprmiList.Contains(oprmi))
                                {
                                    usedOprmiList.Add(oprmi);
                                }
                                // Stops as soon as the open quantity is within tolerance of zero,
                                // and the remaining machines get nothing.
                                if (Utils.CompareValue(remainingQuantityTemp, 0, cnsCompareEpsilonValue) == 0)
                                {
                                    break;
                                }
                            }

                        }
                        catch (Exception ex)
                        {

                            throw new BaseAlgorithmException(oprmi.Job.ProductionOrder.Number + " numaralı işemrindeki " + oprmi.Operation.Code +
                                                                " kodlu operasyonun " + oprmi.MachineItem.Machine.MachineInfo.Code +
                                                                " makinesindeki alternatifler arasında dağıtılması işleminde hata",
                                                           "SplittingToAllAlternativeScheduling",
                                                           ex);
                        }
                        #endregion
                    }


                    // The result is what this pass placed. A positive rest is retried over the
                    // chosen candidates only, and the recursive result is added.
                    RetQuantity = remainingQuantity - remainingQuantityTemp;
                    if (Utils.CompareValue(remainingQuantityTemp, 0, cnsCompareEpsilonValue) == 1)
                    {
                        RetQuantity = RetQuantity + Utils.SplittingToAllAlternativeScheduling(JobList,
                                           pMachineAndOprmiListDicClear,
                                           usedOprmiList,
                                           remainingQuantityTemp,
                                           isFixedJobScheduling,
                                            preqProdOrderHt, itemProdOrderHt,
                                            MachineList, PassiveMachineAndNewAvailabledatetimeDic,
                                            forScheduledandNotFinished);
                    }
                }

                return RetQuantity;

                #endregion
            }
            catch (Exception ex)
            {
                // The message names the order and operation of the first dictionary entry when
                // there is one. Otherwise a general message is thrown.
                if (pMachineAndOprmiListDic.Count > 0)
                {
                    if (pMachineAndOprmiListDic.First().Value.Count > 0)
                    {
                        BaseOperationProdResourceMachineInfo oprmi =
                            pMachineAndOprmiListDic.First().Value.First();
                        throw new BaseAlgorithmException("Çizelgelenecek olarak seçilen " +
                                                     oprmi.Job.ProductionOrder.Number +
                                    " işemri numaralı işin " +
                                    oprmi.Operation.Code +
                                    " kodlu operasyonunun tamamına dağıt opsiyonu ile yapılabileceği alternatif makinelerine çizelgelenmesi sırasında hata",
                                               "SplittingToAllAlternativeScheduling",
                                               ex);
                    }
                }

                throw new BaseAlgorithmException("Çizelgelenecek olarak seçilen işin tamamına dağıt opsiyonu ile yapılabileceği alternatif makinelerine çizelgelenmesi sırasında hata",
                                               "SplittingToAllAlternativeScheduling",
                                               ex);
            }
        }

        private static int UsedOpmiListHasAny(BaseOperationProdResourceMachineInfo baseOperationProdResourceMachineInfo, List<BaseOperationProdResourceMachineInfo> usedOprmiList)
        {
            // Sort key for the spread: 0 when usedOprmiList already has a piece on this
            // candidate's MachineItem, and 1 otherwise.
            if (usedOprmiList.Any(x => x.MachineItem == baseOperationProdResourceMachineInfo.MachineItem))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Sums open milliseconds from pAvt forward to the horizon, following
        /// GetNextAvailableTimeAfterTime window by window. A window that reaches the horizon counts
        /// only its part before it, 0 if it starts at or after the horizon, and ends the recursion;
        /// earlier windows count whole. Example: windows 08:00–12:00 and 13:00–17:00 with the
        /// horizon at 15:00 give 4 + 2 = 6 hours in ms. The sum also ends when no further window
        /// exists.
        /// </summary>
        private static double OpenTimeUntil(DateTime pMaxStartDateofAlternativeMachines,
                                            IAvailableTimeList pAvailableTimeList,
                                            IAvailableTime pAvt)
        {
            double millisecond = 0;
            if (pAvt.EndTime >= pMaxStartDateofAlternativeMachines)
            {
                if (pAvt.StartTime < pMaxStartDateofAlternativeMachines)
                {
                    millisecond += (pMaxStartDateofAlternativeMachines - pAvt.StartTime).TotalMilliseconds;
                }
                return millisecond;
            }
            millisecond += (pAvt.EndTime - pAvt.StartTime).TotalMilliseconds;

            try
            {
                pAvt = pAvailableTimeList.GetNextAvailableTimeAfterTime(pAvt.EndTime);
            }
            catch(Exception ex)
            {
                throw new BaseAlgorithmException("Makine için " + pAvt.EndTime.ToString() + " zamanından sonraki uygun zamanın bulunması işleminde hata",
                                                 "OpenTimeUntil",
                                                 ex);
            }

            if (pAvt != null)
            {
                millisecond += OpenTimeUntil(pMaxStartDateofAlternativeMachines, pAvailableTimeList, pAvt);
            }
            return millisecond;
        }

        /// <summary>
        /// Counts how many codes in iProdResourceUsageCodeList appear among oprmi's
        /// ProdResourceItems. A null list gives 0, and a code listed twice counts twice. The
        /// callers here use the count as a preference score when choosing a candidate.
        /// </summary>
        private static int ProductionResourceControl(BaseOperationProdResourceMachineInfo oprmi, List<string> iProdResourceUsageCodeList)
        {
            int control = 0;
            if (iProdResourceUsageCodeList != null)
            {
                foreach (var pruCode in iProdResourceUsageCodeList)
                {
                    if (oprmi.ProdResourceItems.Exists(x => x.ProdResourceCode == pruCode))
                    {
                        control++;
                    }
                }
            }
            return control;
        }

        /// <summary>
        /// Builds the job dictionary in four steps whose order matters: edited operations first,
        /// because each new Job fixes its edited operations from that map; then the jobs; then
        /// prerequisite lists and hashtables, which need the jobs in place; then top-product links
        /// across the final set. A failing job is logged and dropped inside a step, while a failure
        /// of a whole step is wrapped and thrown.
        /// </summary>
        public static Dictionary<string, Job> PrepareJobItemList(this IScheduleData ScheduleData, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt)
        {
            Dictionary<string, Job> JobList = new Dictionary<string, Job>();

            try
            {
                Dictionary<IJob, List<KeyValuePair<IOperation, IEditedOperation>>> editedJobDic
                = new Dictionary<IJob, List<KeyValuePair<IOperation, IEditedOperation>>>();
                PrepareEditedJobDic(ScheduleData, editedJobDic);
                PrepareJobList(ScheduleData, JobList, editedJobDic);
                PrepareJobsPreRequirementList(JobList, preqProdOrderHt, itemProdOrderHt);
                PrepareJobsTopProductJob(JobList);
            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Çizelgelenecek iş ve operasyonlar ile işlerin ön ihtiyaç listelerinin hazırlanması işleminde hata",
                                      "PrepareJobItemList",
                                      ex);
            }


            return JobList;
        }

        private static void PrepareJobsTopProductJob(Dictionary<string, Job> JobList)
        {
            // Jobs are removed after the loop, because removing from a Dictionary while
            // enumerating its Values would throw.
            List<Job> deletedjobList = new List<Job>();
            foreach (var tmpJob in JobList.Values)
            {
                try
                {
                    // Every other job whose RefProdOrdNo equals this job's order number gets this
                    // job as its TopProductJob. Each pair of jobs is compared, so the work grows
                    // with the square of the job count.
                    foreach (var item in JobList.Values.Where(x => x != tmpJob && x.ProductionOrder.RefProdOrdNo == tmpJob.ProductionOrder.Number).ToList())
                    {
                        item.TopProductJob = tmpJob;
                    }
                }
                catch (Exception ex)
                {
                    deletedjobList.Add(tmpJob);
                    BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(tmpJob.ProductionOrder.Number,
                                              tmpJob.ProductionOrder.Number + " işemri numralı işin tepemamulune ait işemrini bulma işleminde hata alındığından çizelgelenecek işler listesinden çıkarıldı",
                                                                       "PrepareJobsTopProductJob",
                                                                       ex));
                }
            }

            foreach (var job in deletedjobList)
            {
                // Removed by GetListKey, the production order number that the dictionary uses as
                // its key.
                JobList.Remove(job.GetListKey());
            }
        }

        private static void PrepareJobsPreRequirementList(Dictionary<string, Job> JobList, Hashtable preqProdOrderHt, Hashtable itemProdOrderHt)
        {
            List<Job> deletedjobList = new List<Job>();
            foreach (Job job in JobList.Values)
            {
                try
                {
                    // Both steps run for each job. A failure in either drops that job with a
                    // warning while the other jobs go on.
                    job.PreparePreRequirementList();
                    job.ArrangePreReqHashTables(preqProdOrderHt, itemProdOrderHt);
                }
                catch (Exception ex)
                {
                    deletedjobList.Add(job);
                    BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(job.ProductionOrder.Number,
                                              job.ProductionOrder.Number + " işemri numralı iş ile ilgili ön ihtiyaç nesnelerinin oluşturulması işleminde hata alındığından çizelgelenecek işler listesinden çıkarıldı",
                                                                       "PrepareJobsPreRequirementList",
                                                                       ex));
                }
            }

            foreach (var job in deletedjobList)
            {
                JobList.Remove(job.GetListKey());
            }
        }

        private static void PrepareJobList(IScheduleData ScheduleData, Dictionary<string, Job> JobList, Dictionary<IJob, List<KeyValuePair<IOperation, IEditedOperation>>> editedJobDic)
        {
            try
            {
                IJobList jobList = ScheduleData.JobList;

                // A null job list stops preparation entirely, whereas per-job failures only drop a
                // job.
                if (jobList != null)
                {
                    Job tmpJob = null;
                    int cnt = jobList.JobCount;
                    for (int i = 0; i < cnt; i++)
                    {
                        try
                        {
                            tmpJob = null;
                            IJob job = jobList.GetJob(i);

                            if (job != null)
                            {
                                tmpJob = new Job(job);
                                // The job is added before FixEditedJobOperations, so a failure
                                // there leaves it in the dictionary for the catch to remove. A
                                // duplicate order number makes Add throw; the job already in the
                                // dictionary is then a different object, so ContainsValue is false
                                // and only a general warning is logged.
                                JobList.Add(tmpJob.GetListKey(), tmpJob);
                                tmpJob.FixEditedJobOperations(editedJobDic, ScheduleData.StartDate);
                            }
                            else
                            {
                                throw new BaseAlgorithmException("JobListInterface.GetJob(" + i + ") nesnesine erişilemiyor",
                                                      "PrepareJobList",
                                                     new NullReferenceException("IJob"));
                            }

                        }
                        catch (Exception ex)
                        {
                            if (tmpJob != null && (JobList.ContainsValue(tmpJob)))
                            {
                                JobList.Remove(tmpJob.GetListKey());
                                BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings(tmpJob.ProductionOrder.Number,
                                                          tmpJob.ProductionOrder.Number + " işemri numralı işe ait Job nesnesi oluşturma işleminde hata alındığından çizelgelenecek işler listesinden çıkarıldı",
                                                                                   "PrepareJobList",
                                                                                   ex));
                            }
                            else
                            {
                                BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings("Job nesnesi oluşturma işleminde hata ( JobListInterface.GetJob(" + i + "))",
                                                                                   "PrepareJobList",
                                                                                   ex));
                            }
                        }
                    }
                }
                else
                {
                    throw new BaseAlgorithmException("ScheduleData.JobList nesnesine erişilemiyor", "PrepareJobList", new NullReferenceException("ScheduleData.JobList"));
                }

            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException("Çizelgelenecek iş ve operasyonların hazırlanması işleminde hata", "PrepareJobList", ex);
            }



        }

        /// <summary>
        /// Collects unscheduled edited operations per job from EditedJobOperationList, and only
        /// when the schedule is marked as edited. Jobs are matched by production order number, so
        /// entries for another IJob with the same number join the first one's list. An operation
        /// with the same Code and JobIndex is kept only once. Failures are logged as a warning and
        /// not thrown, so preparation goes on with whatever was collected.
        /// </summary>
        private static void PrepareEditedJobDic(IScheduleData ScheduleData, Dictionary<IJob, List<KeyValuePair<IOperation, IEditedOperation>>> editedJobDic)
        {
            try
            {
                if (ScheduleData.IsEdited)
                {
                    IEditedOperationList eoplist = ScheduleData.EditedJobOperationList;

                    if (eoplist != null)
                    {
                        int cnt = eoplist.EditedOperationCount;
                        for (int i = 0; i < cnt; i++)
                        {
                            IEditedOperation eop = eoplist.GetEditedOperation(i);
                            if (eop != null)
                            {
                                if ((eop.Job != null) && (eop.Operation != null))
                                {
                                    IJob activeJob = eop.Job;
                                    IOperation activeJobOperation = eop.Operation;
                                    if (!activeJobOperation.IsScheduled)
                                    {
                                        IJob prjob = editedJobDic.Keys.Where(x => x.ProductionOrder.Number == activeJob.ProductionOrder.Number)
                                                               .FirstOrDefault();
                                        if (prjob != null)
                                        {
                                            List<KeyValuePair<IOperation, IEditedOperation>> eoperlist = editedJobDic[prjob];
                                            // FirstOrDefault on KeyValuePair returns the default
                                            // pair, whose Key is null, when nothing matches. A
                                            // null Key therefore means the operation is not in the
                                            // list yet.
                                            if (eoperlist.Where(x => x.Key.Code == activeJobOperation.Code && x.Key.JobIndex == activeJobOperation.JobIndex)
                                                            .FirstOrDefault().Key == null)
                                            {
                                                var keyval = new KeyValuePair<IOperation, IEditedOperation>(activeJobOperation, eop);
                                                eoperlist.Add(keyval);
                                            }

                                        }
                                        else
                                        {
                                            var keyval = new KeyValuePair<IOperation, IEditedOperation>(activeJobOperation, eop);
                                            List<KeyValuePair<IOperation, IEditedOperation>> lst = new List<KeyValuePair<IOperation, IEditedOperation>>();
                                            lst.Add(keyval);
                                            editedJobDic.Add(activeJob, lst);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                BaseUtility.ErrorList.Add(new BaseAlgorithmWarnings("Sabitlenmiş işlerin hazırlanması işleminde hata", "PrepareEditedJobDic", ex));
            }
        }

        public static bool ilkOperasyonmu(BaseOperationProdResourceMachineInfo baseOprmi)
        {
            // Returns isFirstOprOnJobOperationList as stored on the candidate.
            return baseOprmi.isFirstOprOnJobOperationList;
        }

        /// <summary>
        /// Average milliseconds per unit over the operation's run records, truncated. Example:
        /// 3,600,000 ms for 100 units plus 1,800,000 ms for 50 give 5,400,000 / 150 = 36,000. The
        /// lot builders use it as the unit time when a record's machine is not in the operation's
        /// machine list.
        /// </summary>
        public static double GetMakinesizBirimUretimSuresi(IOperation Operation)
        {
            double totalMilliseconds = 0; double totalQuantity = 0;
            for (int i = 0; i < Operation.ScheduleInfoList.JobScheduleInfoCount; i++)
            {
                IJobScheduleInfo si = Operation.ScheduleInfoList.GetScheduleInfo(i);

                if (si.ScheduleInfoType == ScheduleDataModel.TScheduleInfoType.sitSchedule)
                {
                    totalMilliseconds = totalMilliseconds + (si.EndDate - si.StartDate).TotalMilliseconds;
                    totalQuantity = totalQuantity + si.OperationQuantity;
                }
            }

            return Math.Truncate(totalMilliseconds / totalQuantity);
        }

        /// <summary>
        /// Reads an integer from the special parameter with the group and key codes shown. Any
        /// failure, such as a missing parameter or text that is not an integer, gives 30.
        /// </summary>
        public static int GetEndLessLoopDayRange(this IScheduleData ScheduleData)
        {
            try
            {
                ISpecialParameter val = ScheduleData.SpecialParameterList.GetSpecialParameterByGroupAndKeyCode("GENEL", "SONSUZDONGUDENCIKISGUNSAYISI");
                return int.Parse(val.Value);
            }
            catch 
            {
                return 30;
            }
        }

        /// <summary>
        /// Each item except the last computes its own quantity through SetQuantity, and the last
        /// gets the remainder, so the items add up exactly to ProducibleQuantity. A single item
        /// receives all of it, and an empty list is left alone.
        /// </summary>
        public static void setAvailableTimesQuantities(List<AvailableTimeClass> AvailableTimeItems, double runTimeAsSecond, double ProducibleQuantity)
        {
            try
            {
                if (AvailableTimeItems.Count > 0)
                {
                    double tempProductionQuantity = 0;
                    for (int i = 0; i < AvailableTimeItems.Count - 1; i++)
                    {
                        AvailableTimeClass avtc = AvailableTimeItems[i];

                        avtc.SetQuantity(runTimeAsSecond, ProducibleQuantity);
                        tempProductionQuantity += avtc.Quantity;
                    }

                    AvailableTimeItems.Last().Quantity = ProducibleQuantity - tempProductionQuantity;
                }
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Uygunluk zamanlarda çizelgelenecek miktarı hesaplama işleminde hata",
                                                 "setAvailableTimesQuantities",
                                                 ex);
            }
        }

        /// <summary>
        /// Önihtiyacın Miktar Birimi 1 e göre operasyonun miktarını hesaplar
        /// </summary>
        /// <param name="preq"></param>
        /// <param name="ProductionOperationQuantity"></param>
        /// <returns></returns>
        public static double GetPreRequirementQuantityForQuantity(this IPreRequirement preq, double ProductionOperationQuantity)
        {
            // Converts by dividing by the unit prerequisite quantity, so 100 with 4 gives 25. A
            // zero or negative unit quantity leaves the quantity unchanged instead of dividing.
            if (preq.UnitPreRequirementQuantity > 0)
            {
                return ProductionOperationQuantity / preq.UnitPreRequirementQuantity;
            }
            return ProductionOperationQuantity;
        }

        /// <summary>
        /// True only for a flow-shop work center whose FlowShopStartMachineCode matches the machine
        /// code under string.Compare, which is case-sensitive and culture-aware. A missing work
        /// center gives false. The mwc parameter lets a caller test against a work center other
        /// than the machine's own.
        /// </summary>
        public static bool IsFirstMachineOfWorkCenter(this IMachine machine, IWorkCenter mwc = null)
        {
            try
            {
                if (mwc == null)
                {
                    mwc = machine.WorkCenter;
                }
                return mwc != null && mwc.FlowShopWorkCenter && string.Compare(mwc.FlowShopStartMachineCode.ToString(), machine.Code) == 0;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException(machine.MachineInfo.Code + " makinesinin bulunduğu istasyonun ilk istasyon olup olmadığının kontrolu sırasında hata",
                                                 "IsFirstMachineOfWorkCenter",
                                                 ex);
            }
        }

        /// <summary>
        /// Returns the candidate usage list for one operation of a production order: its scheduled
        /// output cut into lot-sized or per-machine pieces with start, end and quantity, minus what
        /// consuming jobs already take. The result is cached under GetOprLotValueHashKey, which
        /// ignores activeJob, activeProduct and forPrevOpr, so later calls get the first call's
        /// list, ReduceConsuming effect included. The cached List object itself is returned, so
        /// changes a caller makes to it show in later calls.
        /// </summary>
        public static List<CandidateUsageClass> GetLotValueList(this IScheduleData scheduleData, IJob activeJob,
            IOperation activeJobOperation,
            IProduct activeProduct,
            bool forPrevOpr,
            string productionOrderNumber)
        {
            List<CandidateUsageClass> cjuListResult = null;

            string key = GetOprLotValueHashKey(productionOrderNumber,activeJobOperation) ;

            if (oprLotValueHash.ContainsKey(key))
            {
                cjuListResult = (List<CandidateUsageClass>)oprLotValueHash[key];
            }
            else
            {
                // With lot size control, each scheduled machine is cut into lots according to its
                // machine type. Without it, each machine gives one whole piece.
                if (BaseUtility.canLotSizeControl())
                {
                    cjuListResult = new List<CandidateUsageClass>();
                    CandidateUsageClass cju;


                    // Codes scheduled for the operation but missing from its MachineList. After
                    // the loop, each of them gets one candidate covering its whole range.
                    List<string> notUsedMachineCodeList = new List<string>();

                    var smcList = activeJobOperation.GetScheduledMachineCodeList();

                    //operasyon düzeyinde süreci kontrol et
                    if ((smcList != null) && (smcList.ScheduledMachineCodeCount > 0))
                    {
                        IJobScheduleInfoList oprscheduleinfoList = activeJobOperation.ScheduleInfoList;

                        for (int i = 0; i < smcList.ScheduledMachineCodeCount; i++)
                        {
                            #region Operasyon Alternatif Kontrolü

                            string p = smcList.GetScheduledMachineCode(i);

                            IMachine mac = activeJobOperation.MachineList.GetMachineByCode(p);

                            // The non-UAK quantity scheduled on this machine. The per-type
                            // builders compare it with the lot size to choose between lots and one
                            // whole piece.
                            double scheduledQuantityFind = oprscheduleinfoList.GetScheduledQuantityOnMachine(p);

                            if (mac != null)
                            {

                                double QuantityToNextOperationAsQuUnit1 = BaseUtility.GetQuantityToNextOperationAsQuUnit1(activeJob,
                                                                                                                          activeJobOperation,
                                                                                                                          mac);

                                #region Makine tipi karşılaştırması
                                switch (mac.Type)
                                {
                                    case ScheduleDataModel.TMachineType.mtSingleProcessor:
                                        {
                                            cjuListResult.AddRange(GetLotValueListForSingleMachine(activeJob,
                                                                                                    activeJobOperation,
                                                                                                    mac,
                                                                                                    activeProduct,
                                                                                                    scheduledQuantityFind,
                                                                                                    QuantityToNextOperationAsQuUnit1));
                                            break;
                                        }

                                    case ScheduleDataModel.TMachineType.mtMultipleProcessor:
                                        {
                                            cjuListResult.AddRange(GetLotValueListForMultipleProcessorMachine(activeJob,
                                                                                                               activeJobOperation,
                                                                                                               mac,
                                                                                                               activeProduct,
                                                                                                               scheduledQuantityFind,
                                                                                                               QuantityToNextOperationAsQuUnit1));
                                            break;
                                        }

                                    case ScheduleDataModel.TMachineType.mtOven:
                                        {

                                            cjuListResult.AddRange(GetLotValueListForOven(activeJob,
                                                                                            activeJobOperation,
                                                                                            mac,
                                                                                            activeProduct,
                                                                                            scheduledQuantityFind,
                                                                                            QuantityToNextOperationAsQuUnit1));
                                            break;
                                        }

                                    case ScheduleDataModel.TMachineType.mtContinuousOven:
                                    case ScheduleDataModel.TMachineType.mtAssemblyLine:
                                        {
                                            cjuListResult.AddRange(GetLotValueListForContinuousOven(activeJob,
                                                                                                    activeJobOperation,
                                                                                                    mac,
                                                                                                    activeProduct,
                                                                                                    scheduledQuantityFind,
                                                                                                    QuantityToNextOperationAsQuUnit1));

                                            break;
                                        }

                                    case ScheduleDataModel.TMachineType.mtSubcontractor:
                                        {
                                            // Both subcontractor kinds produce one candidate from
                                            // this machine's first start to its last end.
                                            if (!mac.InfinityCapacity)
                                            {

                                                cjuListResult.AddRange(GetLotValueListForNotInfinitySubcontractor(activeJob,
                                                                                                          activeJobOperation,
                                                                                                          mac,
                                                                                                          scheduledQuantityFind));
                                            }
                                            else
                                            {
                                                cjuListResult.AddRange(GetLotValueListForInfinitySubcontractor(activeJob,
                                                                                                               activeJobOperation,
                                                                                                               mac,
                                                                                                               scheduledQuantityFind));
                                            }

                                            break;
                                        }
                                    // Machine types not listed are treated like single processors.
                                    default:
                                        {
                                            cjuListResult.AddRange(GetLotValueListForSingleMachine(activeJob,
                                                                                                    activeJobOperation,
                                                                                                    mac,
                                                                                                    activeProduct,
                                                                                                    scheduledQuantityFind,
                                                                                                    QuantityToNextOperationAsQuUnit1));
                                            break;
                                        }
                                }
                                #endregion
                            }
                            else
                            {
                                if (!notUsedMachineCodeList.Contains(p))
                                {
                                    notUsedMachineCodeList.Add(p);
                                }
                            }

                            #endregion
                        }

                        if (oprscheduleinfoList != null)
                        {
                            foreach (var mc in notUsedMachineCodeList)
                            {
                                IJobScheduleInfo si = oprscheduleinfoList.GetFirstScheduleInfoOnMachine(mc);
                                IJobScheduleInfo si2 = oprscheduleinfoList.GetLastScheduleInfoOnMachine(mc);
                                double quantity = oprscheduleinfoList.GetScheduledQuantityOnMachine(mc);

                                // A candidate needs records at both ends and a quantity above
                                // tolerance. Otherwise the unknown machine adds nothing.
                                if (si != null && si2 != null && Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0)
                                {
                                    cju = new CandidateUsageClass(activeJob,
                                                                   activeJobOperation,
                                                                   si2.MachineCode, si2.UsingProcessorCount);

                                    cju.StartDate = si.StartDate;
                                    cju.EndDate = si2.EndDate;
                                    cju.Quantity = quantity;
                                    cjuListResult.Add(cju);
                                }
                                
                            }
                        }
                    }
                    else
                    {
                        // No scheduled machine codes: the whole operation becomes one candidate
                        // from its earliest start to its latest end on any machine, carrying the
                        // total non-UAK quantity. None of the values depends on i, so the loop
                        // yields at most one candidate.
                        IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

                        if (scheduleinfoList != null)
                        {
                            for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                            {
                                IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfo();
                                IJobScheduleInfo si2 = scheduleinfoList.GetLastScheduleInfo();
                                double quantity = scheduleinfoList.GetScheduledQuantity();

                                if (si != null && si2 != null && Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0)
                                {
                                    cju = new CandidateUsageClass(activeJob,
                                                                   activeJobOperation,
                                                                   si2.MachineCode,
                                                                   si2.UsingProcessorCount);
                                    cju.StartDate = si.StartDate;
                                    cju.EndDate = si2.EndDate;
                                    cju.Quantity = quantity;
                                    cjuListResult.Add(cju);
                                    break;
                                }
                            }
                        }
                    }

                    AddUakUsableQuantityAsCandidateItems(cjuListResult,activeJob,activeJobOperation);
                }
                else
                {
                    cjuListResult = new List<CandidateUsageClass>();
                    CandidateUsageClass cju;

                    bool isFound = true;
                    var smcList = activeJobOperation.GetScheduledMachineCodeList();

                    // Each scheduled machine found in the operation's MachineList gives one
                    // candidate. A single code outside that list discards them all, and the code
                    // below falls back to one whole-operation candidate.
                    if ((smcList != null) && (smcList.ScheduledMachineCodeCount > 0))
                    {
                        for (int i = 0; i < smcList.ScheduledMachineCodeCount; i++)
                        {
                            {
                                string p = smcList.GetScheduledMachineCode(i);
                                if (activeJobOperation.MachineList.GetMachineByCode(p) != null)
                                {
                                    IJobScheduleInfoList scheduleinfoList = activeJobOperation.GetMachineBasedScheduleInfoList(p);
                                    if (scheduleinfoList != null)
                                    {
                                        IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfoOnMachine(p);
                                        IJobScheduleInfo si2 = scheduleinfoList.GetLastScheduleInfoOnMachine(p);
                                        double quantity = scheduleinfoList.GetScheduledQuantityOnMachine(p);

                                        if (scheduleinfoList != null && Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0)
                                        {
                                            cju = new CandidateUsageClass(activeJob,
                                                                           activeJobOperation,
                                                                           p, si.UsingProcessorCount);

                                            cju.StartDate = si.StartDate;
                                            cju.EndDate = si2.EndDate;
                                            cju.Quantity = quantity;
                                            cjuListResult.Add(cju);
                                        }
                                    }
                                }
                                else
                                {
                                    isFound = false;
                                    cjuListResult.Clear();
                                    break;
                                }
                            }
                        } //for

                    }
                    else
                    {
                        isFound = false;
                    }
                    if (!isFound)
                    {
                        IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

                        if (scheduleinfoList != null)
                        {
                            for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                            {
                                IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfo();
                                IJobScheduleInfo si2 = scheduleinfoList.GetLastScheduleInfo();
                                double quantity = scheduleinfoList.GetScheduledQuantity();

                                if (si != null && si2 != null && Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0)
                                {
                                    CandidateUsageClass cu = new CandidateUsageClass(activeJob,
                                                                   activeJobOperation,
                                                                   si2.MachineCode,
                                                                   si2.UsingProcessorCount);
                                    cu.StartDate = si.StartDate;
                                    cu.EndDate = si2.EndDate;
                                    cu.Quantity = quantity;
                                    cjuListResult.Add(cu);
                                    break;
                                }
                            }
                        }
                    }

                    AddUakUsableQuantityAsCandidateItems(cjuListResult, activeJob, activeJobOperation);
                }

                // Sorted by start, so ReduceConsuming takes pieces from the earliest first.
                if(cjuListResult.Count > 0)
                {
                    cjuListResult = cjuListResult.OrderBy(x => x.StartDate).ToList();
                }

                ReduceConsuming(cjuListResult, activeJob, forPrevOpr);

                // The list is cached only here. The ContainsKey check above keeps Hashtable.Add
                // from meeting a duplicate key.
                oprLotValueHash.Add(key, cjuListResult);
            }

            return cjuListResult;
        }

        /// <summary>
        /// Adds one candidate for the operation's UakUsableQuantityAsCandidate when that value is
        /// positive, spanning its UAK run records. The machine and processor count come from the
        /// first such record and the start is the earliest start; the end moves to a record's end
        /// only when that record starts after the current end. The quantity is the operation's
        /// value, not a sum over the records.
        /// </summary>
        private static void AddUakUsableQuantityAsCandidateItems(List<CandidateUsageClass> cjuList, 
                                                                 IJob activeJob,
                                                                 IOperation activeJobOperation)
        {
            if (Utils.CompareValue(activeJobOperation.UakUsableQuantityAsCandidate, 0, cnsCompareEpsilonValue) > 0)
            {
                IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

                if (scheduleinfoList != null)
                {
                    CandidateUsageClass cju = null;
                    for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                    {
                        IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(i);

                        if (si != null && si.ScheduleInfoType == TScheduleInfoType.sitSchedule && si.IsUAKRecord)
                        {
                            if (cju == null)
                            {
                                cju = new CandidateUsageClass(activeJob,
                                                                   activeJobOperation,
                                                                   si.MachineCode,
                                                                   si.UsingProcessorCount);

                                cju.StartDate = si.StartDate;
                                cju.EndDate = si.EndDate;
                                cju.Quantity = activeJobOperation.UakUsableQuantityAsCandidate;
                                cjuList.Add(cju);
                            }
                            else
                            {
                                cju.StartDate = cju.StartDate > si.StartDate ? si.StartDate : cju.StartDate;
                                cju.EndDate = cju.EndDate < si.StartDate ? si.EndDate : cju.EndDate;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Multiple-processor machines use the single-machine lot logic. The processor count of
        /// each candidate comes from its record's UsingProcessorCount.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForMultipleProcessorMachine(IJob activeJob,
                                                                                 IOperation activeJobOperation,
                                                                                 IMachine activeJobOperationMachine,
                                                                                 IProduct activeProduct,
                                                                                 double availableQuantityOfCandidateJob,
                                                                                 double QuantityToNextOperationAsQuUnit1)
        {
            return GetLotValueListForSingleMachine(activeJob, 
                                                   activeJobOperation, 
                                                   activeJobOperationMachine, 
                                                   activeProduct,
                                                   availableQuantityOfCandidateJob,
                                                   QuantityToNextOperationAsQuUnit1);
           
        }

        /// <summary>
        /// Builds oven lots. FindRelatedJsiForOven groups the records that form one batch, and
        /// batch-start records are added up until a lot of QuantityToNextOperationAsQuUnit1 is
        /// reached; each such group becomes one candidate from the group's start to the end of its
        /// last record or batch follower. When the lot size is 0 or the scheduled quantity does not
        /// exceed it, one candidate covers the span from the first run record's start to the
        /// operation's CompletionTime with the whole quantity.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForOven(IJob activeJob,
                                                                 IOperation activeJobOperation,
                                                                 IMachine activeJobOperationMachine,
                                                                 IProduct activeProduct,
                                                                 double availableQuantityOfCandidateJob,
                                                                 double QuantityToNextOperationAsQuUnit1)
        {
            List<CandidateUsageClass> cjuListResult = new List<CandidateUsageClass>();

            double tempProductionQuantity = 0;
            CandidateUsageClass cju;

            IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

            if (scheduleinfoList != null)
            {
                #region Process
                if ((Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0, cnsCompareEpsilonValue) > 0)
                    && (Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > 0))
                {
                    // The time for one unit. For a capacity of at least 1 unit, Ceiling(1 /
                    // capacity) is 1, so this is one batch RunTime, the longest span a batch group
                    // may reach.
                    double operationRunTime = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob,
                                                                                                activeJobOperation,
                                                                                                activeJobOperationMachine,
                                                                                                activeProduct,
                                                                                                1);
                    if (Utils.CompareValue(operationRunTime, 0, cnsCompareEpsilonValue) > 0)
                    {

                        //fırındaki iş parçacıkları !!!!! KARIŞIK 2X2-2X2 LOT IŞLER VAR!!!!
                        //Lotların grupları aranacak

                        Dictionary<int, List<int>> jsiIndexDic = FindRelatedJsiForOven(scheduleinfoList,
                                                                                       activeJobOperation,
                                                                                       activeJobOperationMachine,
                                                                                       operationRunTime);

                        // batchStarts holds the indexes of this machine's own non-UAK sitSchedule
                        // records that open a batch. Records listed as followers in jsiIndexDic
                        // are left out, so a batch spread over several records counts once,
                        // through its first record.
                        List<int> batchStarts = new List<int>();

                        for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                        {
                            IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(i);
                            if (si != null && (si.MachineCode == activeJobOperationMachine.Code) && (si.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                                && !si.IsUAKRecord
                                && !jsiIndexDic.Values.Any(x => x.Contains(i)))
                            {
                                batchStarts.Add(i);
                            }
                        }

                        // Indexes were added in rising order, so this sort keeps the list order.
                        batchStarts = batchStarts.OrderBy(x => x).ToList();

                        tempProductionQuantity = 0;
                        DateTime startDate = DateTime.MinValue;
                        //jsiIndexDic.Values list jsiIndexDic.Keys sonraki item ların çözümlerini kolaylaştırıyor.
                        for (int i = 0; i < batchStarts.Count; i++)
                        {
                            int j = batchStarts.ElementAt(i);
                            IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(j);

                            if (si != null)
                            {
                                // A new candidate starts at the start of the first record added
                                // after the previous candidate closed.
                                if (Utils.CompareValue(tempProductionQuantity, 0, Utils.cnsCompareEpsilonValue) == 0)
                                {
                                    startDate = si.StartDate;
                                }
                                tempProductionQuantity += si.OperationQuantity;

                                // A candidate closes when the total reaches a lot, or at the last
                                // batch start with anything left. Example with lots of 100: batch
                                // starts of 60, 60 and 30 close one candidate at 120 and one at
                                // 30.
                                if ((Utils.CompareValue(tempProductionQuantity, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > -1) ||
                                    (i == (batchStarts.Count - 1) && Utils.CompareValue(tempProductionQuantity, 0, cnsCompareEpsilonValue) > 0))
                                {
                                        cju = new CandidateUsageClass(activeJob,
                                                                      activeJobOperation,
                                                                      activeJobOperationMachine.Code,
                                                                      si.UsingProcessorCount);

                                        cju.StartDate = startDate;

                                        // When this record has followers, the candidate ends where
                                        // the last follower ends.
                                        if (jsiIndexDic.ContainsKey(j))
                                        {
                                            List<int> rjsiList = jsiIndexDic[j];
                                            if (rjsiList.Count > 0)
                                            {
                                                si = scheduleinfoList.GetScheduleInfo(rjsiList.Last());
                                            }
                                        }
                                        cju.EndDate = si.EndDate;
                                        startDate = cju.EndDate;
                                        cju.Quantity = tempProductionQuantity;
                                        cjuListResult.Add(cju);

                                        tempProductionQuantity = 0;

                                }



                            }
                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır", "GetLotValueListForSingleMachine");
                    }

                }
                else
                {
                    // Fallback candidate: it starts at the first run record in the list, on
                    // whichever machine, and ends at the operation's CompletionTime.
                    if (Utils.CompareValue(availableQuantityOfCandidateJob, 0, cnsCompareEpsilonValue) > 0)
                    {
                        for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                        {
                            IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(i);
                            if (si != null && si.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                            {
                                cju = new CandidateUsageClass(activeJob,
                                                               activeJobOperation,
                                                               activeJobOperationMachine.Code,
                                                               si.UsingProcessorCount);
                                cju.StartDate = si.StartDate;
                                cju.EndDate = activeJobOperation.CompletionTime;
                                cju.Quantity = availableQuantityOfCandidateJob;
                                cjuListResult.Add(cju);
                                break;
                            }
                        }

                    }

                }
                #endregion
            }

            return cjuListResult;

        }

        /// <summary>
        /// Removes or shrinks candidates already taken by the job's consuming jobs, and does
        /// nothing when forPrevOpr is true. A consuming job that matches a candidate exactly, as
        /// find defines it, removes that candidate. Otherwise its quantity is taken from candidates
        /// on its machine in list order: whole candidates while enough remains, then part of the
        /// next. Example: consuming 70 on one machine with candidates of 50 and 50 removes the
        /// first and leaves 30 in the second.
        /// </summary>
        public static void ReduceConsuming(List<CandidateUsageClass> cjuListResult, IJob activeJob, bool forPrevOpr)
        {
            try
            {
                //Consuming
                if ((!forPrevOpr) && activeJob.ConsumingJobList != null && activeJob.ConsumingJobList.ConsumingJobCount > 0)
                {
                    for (int j = 0; j < activeJob.ConsumingJobList.ConsumingJobCount; j++)
                    {
                        IConsumingJob consumingJob = activeJob.ConsumingJobList.GetConsumingJob(j);
                        if (consumingJob != null)
                        {
                            CandidateUsageClass cju = find(cjuListResult, consumingJob);
                            if (cju != null)
                            {
                                cjuListResult.Remove(cju);
                            }
                            else
                            {
                                double remainingQuantity = consumingJob.Quantitiy;
                                for (int i = 0;
                                    i < cjuListResult.Count;
                                        i++)
                                {
                                    cju = cjuListResult[i];
                                    if (consumingJob.MachineCode == cju.MachineCode)
                                    {
                                        if (Utils.CompareValue(remainingQuantity, cju.Quantity, cnsCompareEpsilonValue) >= 0)
                                        {
                                            remainingQuantity = remainingQuantity - cju.Quantity;
                                            cjuListResult.Remove(cju);
                                            // Stepping back keeps i on the element that moved into
                                            // the removed slot.
                                            i--;
                                        }
                                        else
                                        {
                                            cju.Quantity = cju.Quantity - remainingQuantity;
                                            remainingQuantity = 0;
                                        }
                                    }
                                    if (Utils.CompareValue(remainingQuantity, 0, cnsCompareEpsilonValue) <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {

                throw new BaseAlgorithmException(activeJob.ProductionOrder.Number + 
                                                 " işemri numaralı işemrinin son operasyonunun kullanılmayan işemri parcacıklarının bulunması işleminde hata",
                                                 "ReduceConsuming",
                                                 ex);
            }
        }

        private static CandidateUsageClass find(List<CandidateUsageClass> cjuListResult, IConsumingJob consumingJob)
        {
            // A match needs the same machine, the same start instant and a consuming quantity not
            // below the candidate's, within tolerance.
            return cjuListResult.Where(lvalue => consumingJob.MachineCode == lvalue.MachineCode
                                        && (DateTime.Compare(consumingJob.StartDate, lvalue.StartDate) == 0)
                                        && !(Utils.CompareValue(consumingJob.Quantitiy, lvalue.Quantity, cnsCompareEpsilonValue) < 0)).FirstOrDefault();
        }

        /// <summary>
        /// Fırın tipli makinede çizelgelenmiş iş parçacıklarından birbirine bağlı olanları bulur.
        /// </summary>
        /// <param name="activeJsiList">Tüm iş parçaları listesi</param>
        /// <param name="operation">Operasyon nesnesi</param>
        /// <param name="activeJobOperationMachine">Makine nesnesi</param>
        /// <param name="unitRunTimeAsMilliseconds">Birim milisecond miktar</param>
        private static Dictionary<int, List<int>> FindRelatedJsiForOven(IJobScheduleInfoList activeJsiList,
                                        IOperation operation, IMachine activeJobOperationMachine, double unitRunTimeAsMilliseconds)
        {
            // Finds oven records that continue a batch. After a start record no longer than one
            // batch time, later records of equal quantity that begin at or after the chain's end
            // are added while the summed duration still fits, and the chain stops once it equals
            // the batch time. The result maps each start index to its follower indexes, and
            // followers are skipped as starting points. The walk stops once the quantity of run
            // records seen reaches the operation's scheduled quantity. Example: a batch time of 4
            // h and two back-to-back 2 h records of 10 units make the second a follower of the
            // first, and the sum reaches 4 h.
            try
            {
                Dictionary<int, List<int>> jsiIndexDic = new Dictionary<int, List<int>>();
                List<int> used = new List<int>();


                double tempMiktar = 0;

                int i = 0;

                double opScheduledquantity = activeJsiList.GetScheduledQuantity();

                while (tempMiktar < opScheduledquantity && i < activeJsiList.JobScheduleInfoCount)
                {

                    IJobScheduleInfo si = activeJsiList.GetScheduleInfo(i);


                    if (si != null && si.MachineCode == activeJobOperationMachine.Code
                        && si.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                    {
                        tempMiktar = tempMiktar + si.OperationQuantity;

                        double totaltime = ((si.EndDate) - (si.StartDate)).TotalMilliseconds;

                        if (totaltime <= unitRunTimeAsMilliseconds)
                        {
                            DateTime enddate = si.EndDate;
                            for (int j = i + 1; j < activeJsiList.JobScheduleInfoCount; j++)
                            {
                                IJobScheduleInfo rsi = activeJsiList.GetScheduleInfo(j);

                                if (rsi != null)
                                {
                                    double ttime = ((rsi.EndDate) - (rsi.StartDate)).TotalMilliseconds;


                                    if (Utils.CompareValue(si.OperationQuantity, rsi.OperationQuantity, Utils.cnsCompareEpsilonValue) == 0 &&
                                        (rsi.StartDate >= enddate) && (totaltime + ttime) <= unitRunTimeAsMilliseconds)
                                    {
                                        totaltime = totaltime + ttime;
                                        enddate = rsi.EndDate;
                                        used.Add(j);

                                        if (jsiIndexDic.Keys.Contains(i))
                                        {
                                            jsiIndexDic[i].Add(j);
                                        }
                                        else
                                        {
                                            List<int> lst = new List<int>();
                                            lst.Add(j);
                                            jsiIndexDic.Add(i, lst);
                                        }
                                    }

                                    if (Utils.CompareValue(totaltime, unitRunTimeAsMilliseconds, cnsCompareEpsilonValue) == 0)
                                    {
                                        break;
                                    }
                                }
                            }//for
                        }
                    }

                    i++;

                    while (used.Contains(i) && i < activeJsiList.JobScheduleInfoCount) i++;

                }
                return jsiIndexDic;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Fırın tipli makinede çizelgelenmiş ilişkili iş parçacıklarının bulunması sırasında hata",
                                                 "FindRelatedJsiForOven",
                                                 ex);
            }
        }

        /// <summary>
        /// Builds lots on line-type machines, where the first unit needs RunTime and each further
        /// unit one CycleTime. This machine's non-UAK run records are walked in list order and cut
        /// into lots of QuantityToNextOperationAsQuUnit1, and a lot can carry units from one record
        /// into the next. Example: RunTime 10 min, CycleTime 1 min, lots of 20 and one record of 50
        /// starting at 08:00 give lots ending at 08:29 (19 cycles + RunTime) and 08:49, and the
        /// last 10 units end at 08:59.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForContinuousOven(IJob activeJob,
                                                                             IOperation activeJobOperation,
                                                                             IMachine activeJobOperationMachine,
                                                                             IProduct activeProduct,
                                                                             double availableQuantityOfCandidateJob,
                                                                             double QuantityToNextOperationAsQuUnit1)
        {
            List<CandidateUsageClass> cjuListResult = new List<CandidateUsageClass>();

            bool isFirst = true;
            bool noLotYet = true;
            double opStartQuantity;
            double tempProductionQuantity = 0;
            CandidateUsageClass cju;

            IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

            if (scheduleinfoList != null)
            {
                #region Process
                if ((Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0, cnsCompareEpsilonValue) > 0)
                    && (Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > 0))
                {

                    double cycleTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(
                                                                        activeJobOperationMachine.CycleTime,
                                                                        activeJobOperationMachine.CycleTimeUnit);

                    double runTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(
                                                                                   activeJobOperationMachine.RunTime,
                                                                                   activeJobOperationMachine.RunTimeUnit);

                    // Both times must be positive. Otherwise the method throws.
                    if ((Utils.CompareValue(runTimeAsMilliSeconds, 0, cnsCompareEpsilonValue) > 0) &&
                        (Utils.CompareValue(cycleTimeAsMilliSeconds, 0, cnsCompareEpsilonValue) > 0))
                    {



                        IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                        if (si != null)
                        {
                            DateTime processStartDate = si.StartDate;
                            // The list holds the operation's records on every machine, UAK records
                            // included, so this machine's last own sitSchedule record need not be
                            // the list's last record. Its index is found first.
                            int lastIndex = -1;
                            for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                            {
                                IJobScheduleInfo siLast = scheduleinfoList.GetScheduleInfo(i);
                                if (siLast != null && siLast.MachineCode == activeJobOperationMachine.Code
                                    && siLast.ScheduleInfoType == TScheduleInfoType.sitSchedule
                                    && !siLast.IsUAKRecord)
                                {
                                    lastIndex = i;
                                }
                            }
                            for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                            {
                                #region Check if available lot counıt is enugh for operation


                                // isFirst marks the first lot closed inside the current record.
                                isFirst = true;

                                IJobScheduleInfo si1 = scheduleinfoList.GetScheduleInfo(i);
                                if (si1 != null && si1.MachineCode == activeJobOperationMachine.Code
                                    && si1.ScheduleInfoType == TScheduleInfoType.sitSchedule
                                    && !si1.IsUAKRecord)
                                {
                                    // A new candidate starts at the start of the first record
                                    // added after the previous lot closed.
                                    if (Utils.CompareValue(tempProductionQuantity, 0, cnsCompareEpsilonValue) == 0)
                                    {
                                        processStartDate = si1.StartDate;
                                    }
                                    if (activeJobOperationMachine.Code != si1.MachineCode)
                                    {
                                        IMachine m = activeJobOperation.MachineList.GetMachineByCode(si1.MachineCode);

                                        if (m != null)
                                        {
                                            runTimeAsMilliSeconds = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob,
                                                                                                                            activeJobOperation,
                                                                                                                            m,
                                                                                                                            activeProduct,
                                                                                                                            1);

                                            cycleTimeAsMilliSeconds = Utils.ConvertTimeToMilliSecond(m.CycleTime, m.CycleTimeUnit);
                                        }
                                        else
                                        {
                                            runTimeAsMilliSeconds = Utils.GetMakinesizBirimUretimSuresi(activeJobOperation);
                                        }

                                        if ((Utils.CompareValue(runTimeAsMilliSeconds, 0, cnsCompareEpsilonValue) < 1) ||
                                            (Utils.CompareValue(cycleTimeAsMilliSeconds, 0, cnsCompareEpsilonValue) < 1))
                                        {
                                            throw new BaseAlgorithmException("Operasyonun birim üretim süresive ya çevrim süresi 0 olarak hesaplanmıştır",
                                                               "GetLotValueListForContinuousOven");
                                        }
                                    }
                                    // opStartQuantity is what earlier records carried in, and it
                                    // decides how many units this record must add to close its
                                    // first lot.
                                    opStartQuantity = tempProductionQuantity;
                                    tempProductionQuantity = tempProductionQuantity + si1.OperationQuantity;

                                    // One record can close several lots. Each pass takes one lot
                                    // off the running total.
                                    while (Utils.CompareValue(tempProductionQuantity, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > -1)
                                    {
                                        cju = new CandidateUsageClass(activeJob,
                                                                       activeJobOperation,
                                                                       activeJobOperationMachine.Code,
                                                                       si1.UsingProcessorCount);
                                        cju.StartDate = processStartDate;
                                        if (isFirst)
                                        {
                                            if (noLotYet)
                                            {
                                                // noLotYet stays true only until the first lot of the
                                                // whole operation, so that lot alone carries the
                                                // RunTime term. When at least one unit was carried
                                                // in, only cycle time for the units still missing is
                                                // added: QuantityToNextOperationAsQuUnit1 −
                                                // (opStartQuantity − 1) − 1 equals lot −
                                                // opStartQuantity.
                                                if (opStartQuantity >= 1)
                                                {
                                                    cju.EndDate = si1.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds * (QuantityToNextOperationAsQuUnit1 - (opStartQuantity - 1) - 1));

                                                }
                                                else
                                                {
                                                    cju.EndDate = si1.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds * (QuantityToNextOperationAsQuUnit1 - 1) +
                                                                                                runTimeAsMilliSeconds * (1 - opStartQuantity));

                                                }
                                                noLotYet = false;
                                            }
                                            else
                                            {
                                                // A later record that does not close the operation's
                                                // first lot adds cycles only for the units needed to
                                                // finish the lot. Example: 5 units carried in and
                                                // lots of 20 give 15 cycles from the record's start.
                                                cju.EndDate = si1.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds *
                                                                                            (QuantityToNextOperationAsQuUnit1 - opStartQuantity));
                                            }
                                            isFirst = false;
                                        }
                                        else
                                        {

                                            // Further lots in the same record end one cycle per
                                            // unit after the previous lot's end.
                                            cju.EndDate = cju.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds * QuantityToNextOperationAsQuUnit1);

                                        }
                                        processStartDate = cju.EndDate;
                                        cju.Quantity = QuantityToNextOperationAsQuUnit1;
                                        cjuListResult.Add(cju);
                                        tempProductionQuantity = tempProductionQuantity - QuantityToNextOperationAsQuUnit1;
                                    }

                                    // On this machine's last record, a leftover below one lot
                                    // becomes a final candidate. If the leftover is the whole
                                    // record, the end is the record start plus cycles for the whole
                                    // record. Otherwise it is the previous candidate's end plus
                                    // cycles for the leftover.
                                    if (i == lastIndex && Utils.CompareValue(tempProductionQuantity, 0, cnsCompareEpsilonValue) > 0)
                                    {
                                        cju = new CandidateUsageClass(activeJob,
                                                                       activeJobOperation,
                                                                       activeJobOperationMachine.Code,
                                                                       si1.UsingProcessorCount);
                                        cju.StartDate = processStartDate;

                                        if (Utils.CompareValue(tempProductionQuantity, si1.OperationQuantity, cnsCompareEpsilonValue) > -1)
                                        {
                                            cju.EndDate = si1.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds * si1.OperationQuantity);
                                        }
                                        else
                                        {
                                            cju.EndDate = cju.StartDate.AddMilliseconds(cycleTimeAsMilliSeconds * tempProductionQuantity);
                                        }

                                        processStartDate = cju.EndDate;
                                        cju.Quantity = tempProductionQuantity;
                                        cjuListResult.Add(cju);
                                        tempProductionQuantity = 0;
                                    }
                                }

                                #endregion
                            }


                        }
                    }
                    else
                    {
                        throw new BaseAlgorithmException("Operasyonun birim üretim süresive ya çevrim süresi 0 olarak hesaplanmıştır",
                                                         "GetLotValueListForContinuousOven");
                    }
                }
                else
                {
                    // Fallback candidate, the same as for ovens: from the first run record in the
                    // list to the operation's CompletionTime with the whole quantity.
                    if (Utils.CompareValue(availableQuantityOfCandidateJob, 0, cnsCompareEpsilonValue) > 0)
                    {
                        for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                        {
                            IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(i);

                            if (si != null && si.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                            {
                                cju = new CandidateUsageClass(activeJob,
                                                               activeJobOperation,
                                                               activeJobOperationMachine.Code,
                                                               si.UsingProcessorCount);
                                cju.StartDate = si.StartDate;
                                cju.EndDate = activeJobOperation.CompletionTime;
                                cju.Quantity = availableQuantityOfCandidateJob;

                                cjuListResult.Add(cju);
                                break;
                            }
                        }
                    }
                }
                #endregion


            }
            return cjuListResult;

        }

        /// <summary>
        /// One candidate for a finite-capacity subcontractor, from the first record start to the
        /// last record end on this machine, carrying the non-UAK quantity there. The first and last
        /// searches consider every record type.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForNotInfinitySubcontractor(IJob activeJob,
                                                                                   IOperation activeJobOperation,
                                                                                   IMachine activeJobOperationMachine,
                                                                                   double availableQuantityOfCandidateJob)
        {
            List<CandidateUsageClass> cjuListResult = new List<CandidateUsageClass>();
            CandidateUsageClass cju;

            IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

            if (scheduleinfoList != null)
            {
                if (Utils.CompareValue(availableQuantityOfCandidateJob, 0, cnsCompareEpsilonValue) > 0)
                {
                    IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    IJobScheduleInfo si2 = scheduleinfoList.GetLastScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    double quantity = scheduleinfoList.GetScheduledQuantityOnMachine(activeJobOperationMachine.Code);

                    if ((si != null) && (si2 != null) && (Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0))
                    {
                        cju = new CandidateUsageClass(activeJob, activeJobOperation, si2.MachineCode, si2.UsingProcessorCount);

                        cju.StartDate = si.StartDate;
                        cju.EndDate = si2.EndDate;
                        cju.Quantity = quantity;
                        cjuListResult.Add(cju);

                    }
                }
            }
            return cjuListResult;

        }

        /// <summary>
        /// The same single candidate as for a finite-capacity subcontractor.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForInfinitySubcontractor(IJob activeJob,
                                                                            IOperation activeJobOperation,
                                                                           IMachine activeJobOperationMachine,
                                                                           double availableQuantityOfCandidateJob)
        {
            List<CandidateUsageClass> cjuListResult = new List<CandidateUsageClass>();
            CandidateUsageClass cju;

            IJobScheduleInfoList scheduleinfoList = activeJobOperation.ScheduleInfoList;

            if (scheduleinfoList != null)
            {


                if (Utils.CompareValue(availableQuantityOfCandidateJob, 0, cnsCompareEpsilonValue) > 0)
                {
                    IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    IJobScheduleInfo si2 = scheduleinfoList.GetLastScheduleInfoOnMachine(activeJobOperationMachine.Code);
                    double quantity = scheduleinfoList.GetScheduledQuantityOnMachine(activeJobOperationMachine.Code);

                    if ((si != null) && (si2 != null) && (Utils.CompareValue(quantity, 0, cnsCompareEpsilonValue) > 0))
                    {
                        cju = new CandidateUsageClass(activeJob, activeJobOperation, si2.MachineCode, si2.UsingProcessorCount);
                        cju.StartDate = si.StartDate;
                        cju.EndDate = si2.EndDate;
                        cju.Quantity = quantity;
                        cjuListResult.Add(cju);

                    }
                }
            }
            return cjuListResult;
        }

        /// <summary>
        /// Builds lots on a single-processor machine. This machine's records are walked in order
        /// and cut into lots of QuantityToNextOperationAsQuUnit1 at the per-unit run time; a lot
        /// spanning two records starts where the previous lot ended and ends once the new record
        /// has made the missing units. Example: 30 s per unit, lots of 10, and a list holding just
        /// two run records, 25 units at 08:00 and 15 at 09:00, give lots ending at 08:05 and 08:10.
        /// The 5 units carried over plus 5 more end at 09:02:30, and the last lot ends at 09:07:30.
        /// </summary>
        private static List<CandidateUsageClass> GetLotValueListForSingleMachine(IJob activeJob,
                                                                        IOperation activeJobOperation,
                                                                       IMachine activeJobOperationMachine,
                                                                       IProduct activeProduct,
                                                                       double availableQuantityOfCandidateJob,
                                                                       double QuantityToNextOperationAsQuUnit1)
        {
            try
            {
                List<CandidateUsageClass> cjuListResult = new List<CandidateUsageClass>();

                bool isFirst;
                double opStartQuantity;
                double tempProductionQuantity = 0;
                CandidateUsageClass cju;

                // Uses only the operation's records for this machine, so the indexes and the
                // last-index test below refer to that list.
                IJobScheduleInfoList scheduleinfoList = activeJobOperation.GetMachineBasedScheduleInfoList(activeJobOperationMachine.Code);
                if (scheduleinfoList != null)
                {
                    #region Process
                    if ((Utils.CompareValue(QuantityToNextOperationAsQuUnit1, 0, cnsCompareEpsilonValue) > 0)
                        && (Utils.CompareValue(availableQuantityOfCandidateJob, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > 0))
                    {


                        double operationRunTime = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob,
                                                                                                    activeJobOperation,
                                                                                                    activeJobOperationMachine,
                                                                                                    activeProduct,
                                                                                                    1);

                        if (Utils.CompareValue(operationRunTime, 0, cnsCompareEpsilonValue) > 0)
                        {
                            IJobScheduleInfo si = scheduleinfoList.GetFirstScheduleInfoOnMachine(activeJobOperationMachine.Code);
                            if (si != null)
                            {
                                DateTime processStartDate = si.StartDate;
                                for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                                {
                                    #region Check if available lot counıt is enugh for operation


                                    isFirst = true;

                                    IJobScheduleInfo si1 = scheduleinfoList.GetScheduleInfo(i);
                                    if (si1 != null && si1.MachineCode == activeJobOperationMachine.Code && si1.ScheduleInfoType == TScheduleInfoType.sitSchedule
                                        && !si1.IsUAKRecord)
                                    {
                                        if (Utils.CompareValue(tempProductionQuantity, 0, cnsCompareEpsilonValue) == 0)
                                        {
                                            processStartDate = si1.StartDate;
                                        }
                                        if (activeJobOperationMachine.Code != si1.MachineCode)
                                        {
                                            IMachine m = activeJobOperation.MachineList.GetMachineByCode(si1.MachineCode);

                                            if (m != null)
                                            {
                                                operationRunTime = Utils.GetJobOperationRunTimeForQuantityAsMilliSeconds(activeJob,
                                                                                                                                activeJobOperation,
                                                                                                                                m,
                                                                                                                                activeProduct,
                                                                                                                                1);
                                            }
                                            else
                                            {
                                                operationRunTime = Utils.GetMakinesizBirimUretimSuresi(activeJobOperation);
                                            }

                                            if (Utils.CompareValue(operationRunTime, 0, cnsCompareEpsilonValue) < 1)
                                            {
                                                throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır",
                                                                   "GetLotValueListForSingleMachine");
                                            }
                                        }
                                        // opStartQuantity is what earlier records carried in. The
                                        // first lot closed in this record needs only lot −
                                        // opStartQuantity new units.
                                        opStartQuantity = tempProductionQuantity;
                                        tempProductionQuantity = tempProductionQuantity + si1.OperationQuantity;

                                        while (Utils.CompareValue(tempProductionQuantity, QuantityToNextOperationAsQuUnit1, cnsCompareEpsilonValue) > -1)
                                        {
                                            cju = new CandidateUsageClass(activeJob,
                                                                           activeJobOperation,
                                                                           activeJobOperationMachine.Code,
                                                                           si1.UsingProcessorCount);
                                            cju.StartDate = processStartDate;
                                            if (isFirst)
                                            {
                                                cju.EndDate = si1.StartDate.AddMilliseconds(operationRunTime * (QuantityToNextOperationAsQuUnit1 - opStartQuantity));
                                                isFirst = false;
                                            }
                                            else
                                            {
                                                cju.EndDate = cju.StartDate.AddMilliseconds(operationRunTime * QuantityToNextOperationAsQuUnit1);
                                            }
                                            processStartDate = cju.EndDate;
                                            cju.Quantity = QuantityToNextOperationAsQuUnit1;
                                            cjuListResult.Add(cju);
                                            tempProductionQuantity = tempProductionQuantity - QuantityToNextOperationAsQuUnit1;
                                        }

                                        // A leftover below one lot becomes a final candidate only
                                        // when this record is the last entry of the list. If the
                                        // leftover is the whole record, it ends one unit time per
                                        // unit after the record's start; otherwise it ends that
                                        // long after the previous lot's end.
                                        if (i == scheduleinfoList.JobScheduleInfoCount - 1 && Utils.CompareValue(tempProductionQuantity, 0, cnsCompareEpsilonValue) > 0)
                                        {
                                            cju = new CandidateUsageClass(activeJob,
                                                                           activeJobOperation,
                                                                           activeJobOperationMachine.Code,
                                                                           si1.UsingProcessorCount);
                                            cju.StartDate = processStartDate;

                                            if (Utils.CompareValue(tempProductionQuantity, si1.OperationQuantity, cnsCompareEpsilonValue) > -1)
                                            {
                                                cju.EndDate = si1.StartDate.AddMilliseconds(operationRunTime * si1.OperationQuantity);
                                            }
                                            else
                                            {
                                                cju.EndDate = cju.StartDate.AddMilliseconds(operationRunTime * tempProductionQuantity);
                                            }

                                            processStartDate = cju.EndDate;
                                            cju.Quantity = tempProductionQuantity;
                                            cjuListResult.Add(cju);
                                            tempProductionQuantity = 0;
                                        }
                                    }

                                    #endregion
                                }


                            }
                        }
                        else
                        {
                            throw new BaseAlgorithmException("Operasyonun birim üretim süresi 0 olarak hesaplanmıştır",
                                                             "GetLotValueListForSingleMachine");
                        }
                    }
                    else
                    {
                        // When the lot size is 0 or the scheduled quantity does not exceed it, one
                        // candidate covers the span from the first run record's start to the
                        // operation's CompletionTime with the whole quantity.
                        if (Utils.CompareValue(availableQuantityOfCandidateJob, 0, cnsCompareEpsilonValue) > 0)
                        {
                            for (int i = 0; i < scheduleinfoList.JobScheduleInfoCount; i++)
                            {
                                IJobScheduleInfo si = scheduleinfoList.GetScheduleInfo(i);

                                if (si != null && si.ScheduleInfoType == TScheduleInfoType.sitSchedule)
                                {
                                    cju = new CandidateUsageClass(activeJob,
                                                                   activeJobOperation,
                                                                   activeJobOperationMachine.Code,
                                                                   si.UsingProcessorCount);
                                    cju.StartDate = si.StartDate;
                                    cju.EndDate = activeJobOperation.CompletionTime;
                                    cju.Quantity = availableQuantityOfCandidateJob;
                                    cjuListResult.Add(cju);
                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                }
                return cjuListResult;
            }
            catch (Exception ex)
            {
                throw new BaseAlgorithmException("Normal(Single processor) makinede çizelgelenmiş işin geçiş anlarının bulunması sırasında hata",
                                                 "GetLotValueListForSingleMachine",
                                                 ex);
            }
        }

        public static string GetOprLotValueHashKey(string productionOrderNumber, IOperation activeJobOperation)
        {
            // Example: order PO1, JobIndex 2 and code op10 give "PO1#2#OP10". Upper-casing makes
            // keys that differ only in letter case share one cache entry.
            return (productionOrderNumber + "#" + activeJobOperation.JobIndex + "#" + activeJobOperation.Code).ToUpper();
        }
        #endregion
    }
}
