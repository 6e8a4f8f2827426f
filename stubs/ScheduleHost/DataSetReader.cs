// Stand-in for the host program: reads a schedule data set from an XML file. Element and
// attribute names are those of the ScheduleDataModel interfaces; sample.xml shows each of them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ScheduleDataModel;

namespace ScheduleHost
{
    public static class DataSetReader
    {
        public static ScheduleData Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            ScheduleData data = new ScheduleData { StartDate = Date(root, "StartDate", DateTime.Today) };
            data.HorizonStart = data.StartDate.Date;
            data.HorizonEnd = data.HorizonStart.AddDays(Num(root, "Days", 400));

            List<WorkCenter> workCenters = root.Elements("WorkCenter").Select(e => new WorkCenter
            {
                Code = Str(e, "Code"),
                FlowShopWorkCenter = Str(e, "FlowShopWorkCenter") == "true",
                FlowShopStartMachineCode = (int)Num(e, "FlowShopStartMachineCode", 0),
            }).ToList();
            foreach (XElement e in root.Elements("Machine"))
            {
                string workCenter = Str(e, "WorkCenterCode", Str(e, "Code"));
                MachineDefinition machine = new MachineDefinition
                {
                    Data = data,
                    Code = Str(e, "Code"),
                    Type = Enum<TMachineType>(e, "Type", TMachineType.mtNormal),
                    InfinityCapacity = Str(e, "InfinityCapacity") == "true",
                    ProcessorCount = (int)Num(e, "ProcessorCount", 1),
                    WorkCenter = workCenters.FirstOrDefault(w => w.Code == workCenter) ?? new WorkCenter { Code = workCenter },
                };
                machine.Calendar = e.Elements("AvailableTime").Any()
                    ? e.Elements("AvailableTime").Select(w => new AvailableTime(Date(w, "StartTime", data.HorizonStart), Date(w, "EndTime", data.HorizonEnd), 100)).ToList()
                    : Shift(data, TimeSpan.Parse(Str(e, "ShiftStart", "00:00")), TimeSpan.Parse(Str(e, "ShiftEnd", "00:00")));
                data.Machines.Add(machine);
            }
            data.Resources.AddRange(root.Elements("ProdResource").Select(e => new ProdResource
            {
                Data = data,
                Code = Str(e, "Code"),
                Name = Str(e, "Name", Str(e, "Code")),
                AvailableProductionResourceCount = (int)Num(e, "AvailableProductionResourceCount", 1),
            }));
            foreach (XElement e in root.Elements("Product"))
            {
                Product product = new Product
                {
                    Code = Str(e, "Code"),
                    ConfigCode = Str(e, "ConfigCode"),
                    Numerator_1 = Num(e, "Numerator_1", 1),
                    Denominator_1 = Num(e, "Denominator_1", 1),
                    Numerator_2 = Num(e, "Numerator_2", 1),
                    Denominator_2 = Num(e, "Denominator_2", 1),
                    FreeStock = Num(e, "FreeStock", 0),
                };
                foreach (XElement r in e.Elements("ReservedStock"))
                {
                    product.ReservedStock[Str(r, "OrderNo") + "#" + (int)Num(r, "OrderControl", 0)] = Num(r, "Quantity", 0);
                }
                data.Products.Add(product);
            }

            foreach (XElement e in root.Elements("Job"))
            {
                Job job = new Job { Data = data, Item = FindProduct(data, Str(e, "Product")) };
                DateTime delivery = Date(e, "DeliveryDate", data.StartDate);
                job.Order = new ProductionOrder
                {
                    Number = Str(e, "Number"),
                    DeliveryDate = delivery,
                    Clc_DeliveryDate = Date(e, "Clc_DeliveryDate", delivery),
                    ReleaseDate = Date(e, "ReleaseDate", data.StartDate),
                    Quantity = Num(e, "Quantity", 1),
                    Priority = Num(e, "Priority", 0),
                    ItemCode = job.Item.Code,
                    ConfigCode = job.Item.ConfigCode,
                    RefProdOrdNo = Str(e, "RefProdOrdNo"),
                    OrderNo = Str(e, "OrderNo"),
                    OrderControl = (int)Num(e, "OrderControl", 0),
                };
                foreach (XElement o in e.Elements("Operation"))
                {
                    job.Operations.Add(ReadOperation(data, job, o));
                }
                data.Jobs.Add(job);
            }
            // Prerequisites name their candidate jobs by number, so they are read once every job
            // exists.
            foreach (XElement e in root.Elements("Job"))
            {
                Job job = FindJob(data, Str(e, "Number"));
                foreach (XElement p in e.Elements("PreRequirement"))
                {
                    PreRequirement preRequirement = new PreRequirement
                    {
                        Owner = job.PreRequirements,
                        Item = FindProduct(data, Str(p, "Product")),
                        UnitPreRequirementQuantity = Num(p, "UnitPreRequirementQuantity", 1),
                        UsableMaxInventoryOnhandQuantity = Num(p, "UsableMaxInventoryOnhandQuantity", 0),
                    };
                    preRequirement.Candidates.AddRange(p.Elements("CandidateJob").Select(c => new CandidateJob
                    {
                        Supplier = FindJob(data, Str(c, "Job")),
                        UsableQuantity = Num(c, "UsableQuantity", 0),
                    }));
                    job.PreRequirements.Add(preRequirement);
                }
            }

            foreach (XElement e in root.Elements("EditedOperation"))
            {
                Job job = FindJob(data, Str(e, "Job"));
                EditedOperation edited = new EditedOperation
                {
                    FixedOperation = job.Operations.First(o => o.Code == Str(e, "Operation")),
                    MachineCode = Str(e, "MachineCode"),
                    NewStartTime = Date(e, "NewStartTime", data.StartDate),
                };
                edited.Usages.AddRange(e.Elements("ProdResourceUsage").Select(u => new ProdResourceUsage
                {
                    Resource = data.Resources.First(r => r.Code == Str(u, "ProdResource")),
                    Count = Num(u, "Count", 1),
                    SetNo = (int)Num(u, "SetNo", 1),
                }));
                data.EditedOperations.Add(edited);
            }
            data.SpecialParameters.AddRange(root.Elements("SpecialParameter").Select(e => new SpecialParameter
            {
                GroupCode = Str(e, "GroupCode"),
                KeyCode = Str(e, "KeyCode"),
                Value = Str(e, "Value"),
            }));
            return data;
        }

        private static Operation ReadOperation(ScheduleData data, Job job, XElement e)
        {
            Operation operation = new Operation
            {
                Job = job,
                Code = Str(e, "Code"),
                OperationQuantity = Num(e, "OperationQuantity", job.Order.Quantity),
            };
            operation.DueDate = job.Order.Clc_DeliveryDate;
            foreach (XElement m in e.Elements("Machine"))
            {
                operation.Machines.Add(new Machine
                {
                    Definition = data.Machines.First(d => d.Code == Str(m, "Code")),
                    Operation = operation,
                    SetupTime = Num(m, "SetupTime", 0),
                    DetachedSetupTime = Num(m, "DetachedSetupTime", 0),
                    RunTime = Num(m, "RunTime", 0),
                    RunTimeUnit = Enum<TTimeUnit>(m, "RunTimeUnit", TTimeUnit.tuSecond),
                    CycleTime = Num(m, "CycleTime", 0),
                    CycleTimeUnit = Enum<TTimeUnit>(m, "CycleTimeUnit", TTimeUnit.tuSecond),
                    ProductionQuantity = Num(m, "ProductionQuantity", 1),
                    ProductionQuantityUnit = Enum<TQuantityUnit>(m, "ProductionQuantityUnit", TQuantityUnit.quQuantityUnit1),
                    QuantityToNextOperation = Num(m, "QuantityToNextOperation", 0),
                    QuantityToNextOperationUnit = Enum<TQuantityUnit>(m, "QuantityToNextOperationUnit", TQuantityUnit.quQuantityUnit1),
                });
            }
            foreach (XElement s in e.Elements("ProdResourceSet"))
            {
                ProdResourceSet set = new ProdResourceSet { SetNo = (int)Num(s, "SetNo", 1), SetPriorityNumber = (int)Num(s, "SetPriorityNumber", 1) };
                foreach (XElement p in s.Elements("ProdResourcePair"))
                {
                    ProdResourcePair pair = new ProdResourcePair { RequiredProdResourceCount = Num(p, "RequiredProdResourceCount", 1) };
                    pair.Resources.AddRange(Str(p, "ProdResources").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(code => data.Resources.First(r => r.Code == code)));
                    set.Pairs.Add(pair);
                }
                operation.ResourceSets.Add(set);
            }
            return operation;
        }

        /// <summary>
        /// One working window a day over the horizon; an end at or before the start runs into the
        /// next day, and touching windows are joined.
        /// </summary>
        private static List<AvailableTime> Shift(ScheduleData data, TimeSpan start, TimeSpan end)
        {
            List<AvailableTime> windows = new List<AvailableTime>();
            for (DateTime day = data.HorizonStart; day < data.HorizonEnd; day = day.AddDays(1))
            {
                DateTime from = day + start;
                DateTime to = end > start ? day + end : day.AddDays(1) + end;
                if (windows.Count > 0 && windows[windows.Count - 1].EndTime >= from)
                {
                    from = windows[windows.Count - 1].StartTime;
                    windows.RemoveAt(windows.Count - 1);
                }
                windows.Add(new AvailableTime(from, to, 100));
            }
            return windows;
        }

        private static Job FindJob(ScheduleData data, string number)
        {
            return data.Jobs.First(j => j.Order.Number == number);
        }

        private static Product FindProduct(ScheduleData data, string code)
        {
            return data.Products.First(p => p.Code == code);
        }

        private static string Str(XElement e, string name, string fallback = "")
        {
            XAttribute attribute = e.Attribute(name);
            return attribute == null ? fallback : attribute.Value;
        }

        private static double Num(XElement e, string name, double fallback)
        {
            XAttribute attribute = e.Attribute(name);
            return attribute == null ? fallback : double.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        private static DateTime Date(XElement e, string name, DateTime fallback)
        {
            XAttribute attribute = e.Attribute(name);
            return attribute == null ? fallback : DateTime.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        private static T Enum<T>(XElement e, string name, T fallback)
        {
            XAttribute attribute = e.Attribute(name);
            return attribute == null ? fallback : (T)System.Enum.Parse(typeof(T), attribute.Value);
        }
    }
}
