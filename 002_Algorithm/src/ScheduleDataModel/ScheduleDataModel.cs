/*
 * Declares the COM contract the scheduling code uses to read and write the schedule model. It
 * consists of enums whose integer values cross the boundary and [ComImport] interfaces whose calls
 * the runtime forwards to a COM object. Data is reached by navigation: IScheduleData exposes an
 * IJobList, each IJob exposes an IOperationList, each IOperation exposes an IMachineList, and each
 * IMachine exposes an IAvailableTimeList and production-resource sets. Collections are exposed as
 * a count property plus an indexed getter, with no enumerator. Results go back through property
 * setters, IJobScheduleInfo records and the paired Add and Remove methods on the used and
 * consuming lists.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ScheduleDataModel
{
    /// <summary>
    /// Values cross the COM boundary as 32-bit integers numbered from 0 in declaration order,
    /// sitSchedule 0 through sitJobPart 5. Inserting or reordering members changes what the other
    /// side receives. The values are read and written through IJobScheduleInfo.ScheduleInfoType.
    /// </summary>
    [Guid("D408C9DF-248A-416E-B0E1-7FBD33B033BD")]
    public enum TScheduleInfoType
    {
        sitSchedule,
        sitSetupTime,
        sitNotWorking,
        sitBreak,
        /// <summary>
        /// sitLuanch has the value 4. Only the number crosses the boundary, so renaming the member
        /// changes no data.
        /// </summary>
        sitLuanch,
        sitJobPart,
    }

    /// <summary>
    /// sttAttached is 0 and sttDetached is 1. The value is read and written through
    /// ISetupTimeParams.SetupTimeType before the params go to CalculateSetUpTime.
    /// </summary>
    [Guid("D378F2AB-377B-4873-8381-A5EF0A964AA2")]
    public enum TSetupTimeType
    {
        sttAttached,
        sttDetached,
    }

    /// <summary>
    /// Passed to IScheduleOptionList.AddScheduleOption as an integer, from vtString 0 to vtComboBox
    /// 6.
    /// </summary>
    [Guid("46E4D4B5-79D5-4560-A2F9-D8A75A68C723")]
    public enum TValueType
    {
        vtString,
        vtInteger,
        vtFloat,
        vtDateTime,
        vtCheckBox,
        vtRadioButton,
        vtComboBox,
    }

    /// <summary>
    /// Returned by IMachine.Type, from mtNormal 0 to mtSubcontractor 6. Adding a member anywhere
    /// but the end would shift the meaning of every later value.
    /// </summary>
    [Guid("21AD8B53-6352-502F-A0B0-6DC59A41C3DA")]
    public enum TMachineType
    {
        mtNormal,
        mtSingleProcessor,
        mtMultipleProcessor,
        mtOven,
        mtContinuousOven,
        mtAssemblyLine,
        mtSubcontractor,
    }

    /// <summary>
    /// Returned by IMachine.RunTimeUnit and CycleTimeUnit: tuSecond 0, tuMinute 1, tuHour 2. The
    /// double RunTime and CycleTime values arrive separately from these units.
    /// </summary>
    [Guid("EC83BD62-F213-58E0-972C-8B4FA250899D")]
    public enum TTimeUnit
    {
        tuSecond,
        tuMinute,
        tuHour,
    }

    /// <summary>
    /// Returned beside IMachine.ProductionQuantity and QuantityToNextOperation, with values 0, 1
    /// and 2.
    /// </summary>
    [Guid("6C73DE24-0535-5120-A1E5-E675B0E62FAA")]
    public enum TQuantityUnit
    {
        quQuantityUnit1,
        quQuantityUnit2,
        quQuantityUnit3,
    }

    /// <summary>
    /// Argument of IJobList.Sort: jscDeliveryDate 0, jscRuntime 1, jscWeightedRunTime 2.
    /// </summary>
    [Guid("B0AF9999-8062-5004-A119-9E6EAA8500E8")]
    public enum TJobSortCriteria
    {
        jscDeliveryDate,
        jscRuntime,
        jscWeightedRunTime,
    }

    /// <summary>
    /// ctJob is 0, ctInventoryOnHand is 1 and ctDocument is 2.
    /// </summary>
    [Guid("A6107B08-C294-5721-99F3-3419A5D6BBCE")]
    public enum TCandidateType
    {
        ctJob,
        ctInventoryOnHand,
        ctDocument,
    }

    /// <summary>
    /// prtJob is 0 and prtOperation is 1.
    /// </summary>
    [Guid("C8FF8A1A-3121-5F10-AFA5-B4F0A0F1C615")]
    public enum TPreReqType
    {
        prtJob,
        prtOperation,
    }

    /// <summary>
    /// fftLessThan is 0 and fftGreaterThan is 1.
    /// </summary>
    [Guid("6000EFDF-2685-550D-B946-F310457CA8EF")]
    public enum TFuzzyFunctionType
    {
        fftLessThan,
        fftGreaterThan,
    }

    /// <summary>
    /// Seven members, numbered from fvfLessThanProdResource 0 to fvfLessThanForAvailableTime 6.
    /// </summary>
    [Guid("D249C96E-9531-5565-9333-6CA44FF4233D")]
    public enum TFuzzyValueFor
    {
        fvfLessThanProdResource,
        fvfGreaterThanMachine,
        fvfLessThanSetupTime,
        fvfLessThanTardiness,
        fvfGreaterThanTardiness,
        fvfLessThanForRemainingHours,
        fvfLessThanForAvailableTime,
    }

    /// <summary>
    /// With ComImport and Guid, the CLR wraps the COM object in a runtime callable wrapper, and a
    /// cast to IMachine queries the object for this IID. With no InterfaceType attribute the
    /// interface is dual. Members bind to vtable slots in declaration order, so moving, adding or
    /// removing a member shifts every later slot.
    /// </summary>
    [ComImport]
    [Guid("2F9869D6-824F-409C-A6FC-13B38926CABD")]
    public interface IMachine
    {
        /// <summary>
        /// The getter and setter share DispId 201 because IDispatch tells a property get from a put
        /// by invoke flag, not by id. The string crosses as a BSTR in both directions.
        /// </summary>
        [DispId(201)]
        string Code
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Holds only the work center's code as a BSTR string. The IWorkCenter object itself comes
        /// from WorkCenter at DispId 242.
        /// </summary>
        [DispId(214)]
        string WorkCenterCode
        {
            [DispId(214)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(214)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Read-only. The returned interface pointer is wrapped as IMachineInfo, and a null pointer
        /// arrives as null.
        /// </summary>
        [DispId(241)]
        IMachineInfo MachineInfo
        {
            [DispId(241)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(242)]
        IWorkCenter WorkCenter
        {
            [DispId(242)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns a TMachineType as its integer value. There is no setter, so the kind cannot be
        /// changed through this interface.
        /// </summary>
        [DispId(250)]
        TMachineType Type
        {
            [DispId(250)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// In COM interop, a bool marshals as VARIANT_BOOL by default, and that applies to every
        /// bool member here.
        /// </summary>
        [DispId(251)]
        bool InfinityCapacity
        {
            [DispId(251)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns the list used to look up the machine's time windows before or after a given
        /// DateTime.
        /// </summary>
        [DispId(252)]
        IAvailableTimeList AvailableTimes
        {
            [DispId(252)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// An int count. IJobScheduleInfo.UsingProcessorCount, which records usage against it, is a
        /// double.
        /// </summary>
        [DispId(253)]
        int ProcessorCount
        {
            [DispId(253)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// A bare double. Its unit comes separately from RunTimeUnit at DispId 255.
        /// </summary>
        [DispId(254)]
        double RunTime
        {
            [DispId(254)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(255)]
        TTimeUnit RunTimeUnit
        {
            [DispId(255)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Same pattern as RunTime, with the unit in CycleTimeUnit at DispId 257.
        /// </summary>
        [DispId(256)]
        double CycleTime
        {
            [DispId(256)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(257)]
        TTimeUnit CycleTimeUnit
        {
            [DispId(257)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// A double quantity whose TQuantityUnit comes from ProductionQuantityUnit.
        /// QuantityToNextOperation follows the same pattern.
        /// </summary>
        [DispId(258)]
        double ProductionQuantity
        {
            [DispId(258)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(259)]
        TQuantityUnit ProductionQuantityUnit
        {
            [DispId(259)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(260)]
        double QuantityToNextOperation
        {
            [DispId(260)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(261)]
        TQuantityUnit QuantityToNextOperationUnit
        {
            [DispId(261)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The machine's resource sets, of the same IProdResourceSetList type that IOperation
        /// exposes at DispId 228.
        /// </summary>
        [DispId(262)]
        IProdResourceSetList ProdResourceSetList
        {
            [DispId(262)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The DateTime argument crosses as an OLE Automation DATE. The operation comes back
        /// wrapped as IOperation, or null for a null pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(263)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IOperation OperationAfterTime([In] DateTime Time);

        /// <summary>
        /// Counterpart of OperationAfterTime, with the same argument and return marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(264)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IOperation OperationBeforeTime([In] DateTime Time);

        /// <summary>
        /// Departure and arrival lists share the type ISubcontractorLogisticList. Each entry can
        /// lead to a reverse list through ReverseSubcontractorLogisticList.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(265)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISubcontractorLogisticList GetDepatureSubcontractorLogisticList();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISubcontractorLogisticList GetArrivalSubcontractorLogisticList();
    }

    /// <summary>
    /// Exposes only Code, at DispId 203, as a read-write BSTR property.
    /// </summary>
    [ComImport]
    [Guid("FC0F81E5-C860-4796-9A2D-7125E7A7C79B")]
    public interface IMachineInfo
    {
        [DispId(203)]
        string Code
        {
            [DispId(203)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// Dispatch ids are scoped to each interface, so IOperation's 250 does not collide with
    /// IMachine's 250. Its ids start at 228 and skip several values, and that numbering must match
    /// the COM server's.
    /// </summary>
    [ComImport]
    [Guid("8ECE950E-329F-4F5B-B926-8C6B282C4F2C")]
    public interface IOperation
    {
        [DispId(228)]
        IProdResourceSetList ProdResourceSetList
        {
            [DispId(228)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only int.
        /// </summary>
        [DispId(230)]
        int RemainingUnScheduledOperationCount
        {
            [DispId(230)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(250)]
        string Code
        {
            [DispId(250)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only int index.
        /// </summary>
        [DispId(251)]
        int JobIndex
        {
            [DispId(251)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only double. IJobScheduleInfo.OperationQuantity, by contrast, is settable.
        /// </summary>
        [DispId(252)]
        double OperationQuantity
        {
            [DispId(252)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns all of this operation's schedule records. GetMachineBasedScheduleInfoList
        /// returns the same list type for one machine code.
        /// </summary>
        [DispId(253)]
        IJobScheduleInfoList ScheduleInfoList
        {
            [DispId(253)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-write here, while IJob.IsScheduled has only a getter.
        /// </summary>
        [DispId(254)]
        bool IsScheduled
        {
            [DispId(254)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(254)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// Settable DateTime. CompletionTime, just below, is read-only.
        /// </summary>
        [DispId(255)]
        DateTime DueDate
        {
            [DispId(255)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(255)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(256)]
        DateTime CompletionTime
        {
            [DispId(256)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only double.
        /// </summary>
        [DispId(257)]
        double SetupTimeAsSecond
        {
            [DispId(257)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(258)]
        double UakUsableQuantityAsCandidate
        {
            [DispId(258)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// The operation's machines, reachable by index or by code through IMachineList.
        /// </summary>
        [DispId(259)]
        IMachineList MachineList
        {
            [DispId(259)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Used and consuming operation lists take eight matching arguments in their Add and Remove
        /// calls.
        /// </summary>
        [DispId(260)]
        IUsedCandidateOperationList UsedCandidateOperationList
        {
            [DispId(260)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(261)]
        IConsumingOperationList ConsumingOperationList
        {
            [DispId(261)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns an IJob. IJob itself gives no way back down to a single operation except through
        /// its OperationList.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(262)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJob GetJob();

        /// <summary>
        /// Returns a typed IOperation. GetPrevOperation, just below, returns an object marshaled as
        /// IDispatch, so callers cast it to IOperation. That cast queries the COM object and throws
        /// InvalidCastException if the interface is not supported.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(263)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IOperation GetNextOperation();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(264)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetPrevOperation();

        /// <summary>
        /// Returns machine codes as strings. Each code can be passed to
        /// GetMachineBasedScheduleInfoList or IMachineList.GetMachineByCode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(265)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScheduledMachineCodeList GetScheduledMachineCodeList();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(266)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJobScheduleInfoList GetMachineBasedScheduleInfoList([MarshalAs(UnmanagedType.BStr)][In] string MachineCode);

        /// <summary>
        /// Creates an ISetupTimeParams for a machine code and an available time. It can be adjusted
        /// through SetupTimeType and AddProdResource and then passed to
        /// IScheduleData.CalculateSetUpTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(267)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISetupTimeParams NewSetupTimeParams([MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [In] DateTime AvailableTime);

        /// <summary>
        /// Same as NewSetupTimeParams, with one production-resource code added at creation. More
        /// codes can be added afterwards through ISetupTimeParams.AddProdResource.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(268)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISetupTimeParams NewSetupTimeParamsWithProdResource([MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [In] DateTime AvailableTime, [MarshalAs(UnmanagedType.BStr)][In] string ProdResourceCode);

        /// <summary>
        /// MachineCode and RefMachineCode are ints here, while every other machine code in these
        /// interfaces crosses as a BSTR string. Callers must pass integer codes to this method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(269)]
        bool CanProducedTogether([In] int MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode, [In] int RefMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string ProductCode, [MarshalAs(UnmanagedType.BStr)][In] string ConfigCode);
    }

    /// <summary>
    /// Gives access to the option's values through a single read-only list property.
    /// </summary>
    [ComImport]
    [Guid("10339CAB-C171-484F-AAE2-E0A208833D9E")]
    public interface IScheduleOption
    {
        [DispId(204)]
        IScheduleOptionValueList ScheduleOptionValueList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// AddScheduleOptionValue takes Name, Tittle and Value strings and returns the new entry.
    /// Existing entries are read through ScheduleOptionValueCount and GetScheduleOptionValue.
    /// </summary>
    [ComImport]
    [Guid("94972DCE-8E00-4E0E-8083-71AB48E50630")]
    public interface IScheduleOptionValueList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScheduleOptionValue AddScheduleOptionValue([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string Tittle, [MarshalAs(UnmanagedType.BStr)][In] string Value);

        [DispId(202)]
        int ScheduleOptionValueCount
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScheduleOptionValue GetScheduleOptionValue([In] int Index);
    }

    /// <summary>
    /// The code is a string, while FlowShopStartMachineCode is an int. All three properties are
    /// read-write.
    /// </summary>
    [ComImport]
    [Guid("092B6C27-3AE0-4F08-9F68-A10813ED098F")]
    public interface IWorkCenter
    {
        [DispId(201)]
        string Code
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Read-write VARIANT_BOOL.
        /// </summary>
        [DispId(206)]
        bool FlowShopWorkCenter
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(207)]
        int FlowShopStartMachineCode
        {
            [DispId(207)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(207)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Root of the model. It holds StartDate, the jobs, the edit state, special parameters and the
    /// two setup-time calculations.
    /// </summary>
    [ComImport]
    [Guid("66C6F825-1F3F-52A1-A3F8-09EA34BCB8B8")]
    public interface IScheduleData
    {
        [DispId(201)]
        DateTime StartDate
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        IJobList JobList
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only. EditedJobOperationList, below it, lists the IEditedOperation entries.
        /// </summary>
        [DispId(203)]
        bool IsEdited
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        IEditedOperationList EditedJobOperationList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Lookup is by group and key code only. The list has no count or index access.
        /// </summary>
        [DispId(205)]
        ISpecialParameterList SpecialParameterList
        {
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns a double setup time computed by the COM object from the params. The next method
        /// takes the same input for the following operation.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(206)]
        double CalculateSetUpTime([MarshalAs(UnmanagedType.Interface)][In] ISetupTimeParams setupTimeParams);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(207)]
        double CalculateSetUpTimeForNextOperation([MarshalAs(UnmanagedType.Interface)][In] ISetupTimeParams setupTimeParams);
    }

    /// <summary>
    /// AddScheduleOption registers a name, Tittle and TValueType and returns nothing.
    /// GetScheduleOptionByName then returns the option, whose ScheduleOptionValueList holds its
    /// values.
    /// </summary>
    [ComImport]
    [Guid("6C772A34-A6E8-54ED-B517-F07F4295C3A7")]
    public interface IScheduleOptionList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddScheduleOption([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string Tittle, [In] TValueType ValueType);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScheduleOption GetScheduleOptionByName([MarshalAs(UnmanagedType.BStr)][In] string Name);
    }

    /// <summary>
    /// Read-only string value.
    /// </summary>
    [ComImport]
    [Guid("DFF6BD8C-D834-5D97-966B-EE4E234CF923")]
    public interface IScheduleOptionValue
    {
        [DispId(201)]
        string Value
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Looks up a parameter by two BSTR codes and returns an ISpecialParameter, whose Value is a
    /// read-only string.
    /// </summary>
    [ComImport]
    [Guid("DCC7073C-2C94-5001-9249-CF0C01249B3B")]
    public interface ISpecialParameterList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpecialParameter GetSpecialParameterByGroupAndKeyCode([MarshalAs(UnmanagedType.BStr)][In] string GroupCode, [MarshalAs(UnmanagedType.BStr)][In] string KeyCode);
    }

    [ComImport]
    [Guid("583DF49F-9507-52FC-B10E-7400F3949F50")]
    public interface ISpecialParameter
    {
        [DispId(201)]
        string Value
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// JobCount and GetJob give indexed access. Sort takes a TJobSortCriteria, and the COM object
    /// does the sorting, not managed code.
    /// </summary>
    [ComImport]
    [Guid("4B074CC3-CD04-5110-920A-760EEA06217D")]
    public interface IJobList
    {
        [DispId(201)]
        int JobCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJob GetJob([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        void Sort([In] TJobSortCriteria SortCriteria);
    }

    /// <summary>
    /// Every member is a read-only getter. It links a job to its production order, product,
    /// operations, its own and its parents' prerequirements, and the consumption and usage lists.
    /// </summary>
    [ComImport]
    [Guid("C675CC72-6E41-5DBE-A7D8-D8E000F7F5DC")]
    public interface IJob
    {
        [DispId(201)]
        IProductionOrder ProductionOrder
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        IProduct Product
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        IOperationList OperationList
        {
            [DispId(203)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        IPreRequirementList PreRequirementList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Its entries are IPreRequirement, the same type as in PreRequirementList, but read
        /// through GetParentsPreRequirement.
        /// </summary>
        [DispId(205)]
        IParentsPreRequirementList ParentsPreRequirementList
        {
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only, unlike IOperation.IsScheduled.
        /// </summary>
        [DispId(206)]
        bool IsScheduled
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Consuming entries can be counted and read as well as added and removed, unlike the used
        /// lists below.
        /// </summary>
        [DispId(207)]
        IConsumingJobList ConsumingJobList
        {
            [DispId(207)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(208)]
        IUsedCandidateJobList UsedCandidateJobList
        {
            [DispId(208)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(209)]
        IUsedInventoryOnhandList UsedInventoryOnhandList
        {
            [DispId(209)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(210)]
        IUsedCandidateDocumentList UsedCandidateDocumentList
        {
            [DispId(210)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Clc_DeliveryDate is the only settable member. DeliveryDate and ReleaseDate are read-only
    /// DateTime values.
    /// </summary>
    [ComImport]
    [Guid("C8298D0B-1336-5FEB-897C-BC698534955D")]
    public interface IProductionOrder
    {
        [DispId(201)]
        string Number
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        DateTime Clc_DeliveryDate
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(203)]
        DateTime DeliveryDate
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        DateTime ReleaseDate
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(205)]
        double Quantity
        {
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// A double, not an int.
        /// </summary>
        [DispId(206)]
        double Priority
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(207)]
        string ItemCode
        {
            [DispId(207)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(208)]
        string ConfigCode
        {
            [DispId(208)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Read-only BSTR string.
        /// </summary>
        [DispId(209)]
        string RefProdOrdNo
        {
            [DispId(209)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// OrderNo and OrderControl match the OrderNo and OrderControl parameters of
        /// IInventoryOnhandInfo's methods.
        /// </summary>
        [DispId(210)]
        string OrderNo
        {
            [DispId(210)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(211)]
        int OrderControl
        {
            [DispId(211)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Code and ConfigCode are strings. The two numerator and denominator pairs are read-only
    /// doubles, and no arithmetic on them happens here.
    /// </summary>
    [ComImport]
    [Guid("252206D7-DA94-5FB7-9648-205982233968")]
    public interface IProduct
    {
        [DispId(201)]
        string Code
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        string ConfigCode
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        double Numerator_1
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        double Denominator_1
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(205)]
        double Numerator_2
        {
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(206)]
        double Denominator_2
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Returns the product's IInventoryOnhandInfo, whose methods read and change on-hand
        /// quantities.
        /// </summary>
        [DispId(207)]
        IInventoryOnhandInfo InventoryOnhandInfo
        {
            [DispId(207)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Indexed access only: ProductCount and GetProduct.
    /// </summary>
    [ComImport]
    [Guid("2201B6BF-C195-5C7A-81A3-DB50730D2959")]
    public interface IProductList
    {
        [DispId(201)]
        int ProductCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProduct GetProduct([In] int Index);
    }

    /// <summary>
    /// Decrease and Increase take the same four arguments, a quantity, a ReservedUsage flag,
    /// OrderNo and OrderControl. The Get methods return doubles.
    /// </summary>
    [ComImport]
    [Guid("8EEDC610-6B2B-54FF-9832-34DEB1DF4654")]
    public interface IInventoryOnhandInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        double GetReservedInventoryOnhandQuantity([MarshalAs(UnmanagedType.BStr)][In] string OrderNo, [In] int OrderControl);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        double GetRemainingFreeInventoryOnhandInfoQuantity();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        void DecreaseRemainingQuantitiy([In] double Quantity, [In] bool ReservedUsage, [MarshalAs(UnmanagedType.BStr)][In] string OrderNo, [In] int OrderControl);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(204)]
        void IncreaseRemainingQuantitiy([In] double Quantity, [In] bool ReservedUsage, [MarshalAs(UnmanagedType.BStr)][In] string OrderNo, [In] int OrderControl);
    }

    /// <summary>
    /// Indexed access: OperationCount and GetOperation.
    /// </summary>
    [ComImport]
    [Guid("687EA6AB-DDB8-538A-A801-9E10AD4FC3BA")]
    public interface IOperationList
    {
        [DispId(201)]
        int OperationCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IOperation GetOperation([In] int Index);
    }

    /// <summary>
    /// Allows lookup by index or by string code through GetMachineByCode.
    /// </summary>
    [ComImport]
    [Guid("B83DD664-BA0F-5DE4-9E21-40BE4BCCCFB7")]
    public interface IMachineList
    {
        [DispId(201)]
        int MachineCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMachine GetMachine([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IMachine GetMachineByCode([MarshalAs(UnmanagedType.BStr)][In] string Code);
    }

    /// <summary>
    /// Each entry is returned as a BSTR string, not as an object.
    /// </summary>
    [ComImport]
    [Guid("08832F5E-5906-54D8-93EA-78D6072D5DFF")]
    public interface IScheduledMachineCodeList
    {
        [DispId(201)]
        int ScheduledMachineCodeCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScheduledMachineCode([In] int Index);
    }

    /// <summary>
    /// SetupTimeType is read-write. AddProdResource appends a resource code and returns nothing.
    /// </summary>
    [ComImport]
    [Guid("720B9A6D-DBB8-58A5-A864-C2467776E3BB")]
    public interface ISetupTimeParams
    {
        [DispId(201)]
        TSetupTimeType SetupTimeType
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void AddProdResource([MarshalAs(UnmanagedType.BStr)][In] string ProdResourceCode);
    }

    /// <summary>
    /// Indexed access: EditedOperationCount and GetEditedOperation.
    /// </summary>
    [ComImport]
    [Guid("6F3597DA-9C17-59B0-AE24-CD0598D18436")]
    public interface IEditedOperationList
    {
        [DispId(201)]
        int EditedOperationCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEditedOperation GetEditedOperation([In] int Index);
    }

    /// <summary>
    /// All members are read-only. NewStartTime and MachineCode say where the edited operation goes,
    /// and ProdResourceUsageList lists its resource usages.
    /// </summary>
    [ComImport]
    [Guid("041619F6-B216-54D8-9664-44A76C16770B")]
    public interface IEditedOperation
    {
        [DispId(201)]
        IJob Job
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        IOperation Operation
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        string MachineCode
        {
            [DispId(203)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        DateTime NewStartTime
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(205)]
        IProdResourceUsageList ProdResourceUsageList
        {
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Three lookups take a base DateTime. GetNextAvailableTime takes no argument.
    /// </summary>
    [ComImport]
    [Guid("044D7BBB-DD67-5361-A29A-067CB4F4F34F")]
    public interface IAvailableTimeList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAvailableTime GetNextAvailableTimeAfterTime([In] DateTime BaseTime);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAvailableTime GetNextAvailableTimeAfterTimeOnClean([In] DateTime BaseTime);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAvailableTime GetPrevAvailableTimeBeforeTime([In] DateTime BaseTime);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(204)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAvailableTime GetNextAvailableTime();
    }

    /// <summary>
    /// StartTime and EndTime are DateTime values, and Count is a double.
    /// </summary>
    [ComImport]
    [Guid("9031284E-BB59-5D50-BA27-DE3ECD572D0E")]
    public interface IAvailableTime
    {
        [DispId(201)]
        DateTime StartTime
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        DateTime EndTime
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        double Count
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Besides count and index access, NewJobScheduleInfo returns a new record and
    /// RemoveScheduleInfoAt removes one by index.
    /// </summary>
    [ComImport]
    [Guid("DB96C618-3FF1-5D89-8F3B-A61746EF1BD6")]
    public interface IJobScheduleInfoList
    {
        [DispId(201)]
        int JobScheduleInfoCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJobScheduleInfo GetScheduleInfo([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IJobScheduleInfo NewJobScheduleInfo();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(204)]
        void RemoveScheduleInfoAt([In] int Index);
    }

    /// <summary>
    /// Most properties are read-write. IsUAKRecord, UakContinues and ProdResourceUsageList have
    /// only getters.
    /// </summary>
    [ComImport]
    [Guid("5EFE5A39-E571-5F1E-96C4-69A67D89051D")]
    public interface IJobScheduleInfo
    {
        [DispId(201)]
        string MachineCode
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(202)]
        DateTime StartDate
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(203)]
        DateTime EndDate
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(204)]
        double OperationQuantity
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(205)]
        TScheduleInfoType ScheduleInfoType
        {
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// These two dates and the UseForAvailability flag are separate from StartDate and EndDate,
        /// so each pair is set on its own.
        /// </summary>
        [DispId(206)]
        DateTime StartDateForAvailability
        {
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(206)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(207)]
        DateTime EndDateForAvailability
        {
            [DispId(207)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(207)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(208)]
        bool UseForAvailability
        {
            [DispId(208)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(208)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// A double, while IMachine.ProcessorCount is an int.
        /// </summary>
        [DispId(209)]
        double UsingProcessorCount
        {
            [DispId(209)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(209)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(210)]
        bool ContinuedJobScheduleInfo
        {
            [DispId(210)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(210)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(211)]
        bool IsUAKRecord
        {
            [DispId(211)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(212)]
        bool UakContinues
        {
            [DispId(212)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(213)]
        IProdResourceUsageList ProdResourceUsageList
        {
            [DispId(213)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Takes a resource code, a double count and an int set number. The set number is of the
        /// same type as IProdResourceSet.SetNo.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(214)]
        void AddProductionResourceUsage([MarshalAs(UnmanagedType.BStr)][In] string ProdResourceCode, [In] double RequiredProdResourceCount, [In] int SetNo);

        /// <summary>
        /// Takes and returns nothing. As with every member here, a failing HRESULT from the COM
        /// object is thrown as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(215)]
        void Save();
    }

    /// <summary>
    /// Combines the resource's info object with two availability queries.
    /// </summary>
    [ComImport]
    [Guid("7979E52D-A9CC-513C-B5EB-C69888B7E7A3")]
    public interface IProdResource
    {
        [DispId(201)]
        IProductionResourceInfo ProductionResourceInfo
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IAvailableTimeList AvailableTimesForQuantity([In] double Quantity);

        /// <summary>
        /// Returns an int count for the two DateTime bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        int HowManyAvailableBetween([In] DateTime StartDate, [In] DateTime EndDate);
    }

    /// <summary>
    /// Code and Name are strings, AvailableProductionResourceCount is an int, and the product-set
    /// list leads to IProduct through pairs.
    /// </summary>
    [ComImport]
    [Guid("AFD93F42-66D0-5BA9-AB3E-5C950C290CB5")]
    public interface IProductionResourceInfo
    {
        [DispId(201)]
        string Code
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        string Name
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        int AvailableProductionResourceCount
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        IProdResourceProductSetList ProdResourceProductSetList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Indexed access to IProdResource entries.
    /// </summary>
    [ComImport]
    [Guid("24933093-3D46-5557-A0CF-15733A6CA3B1")]
    public interface IProdResourceList
    {
        [DispId(201)]
        int ProdResourceCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResource GetProdResource([In] int Index);
    }

    /// <summary>
    /// First level of the operation and machine resource hierarchy: set list, then
    /// IProdResourceSet, then pair list, then IProdResourcePair, then IProdResourceList.
    /// </summary>
    [ComImport]
    [Guid("8E48CBA4-0D45-541D-B511-F68AC11323A9")]
    public interface IProdResourceSetList
    {
        [DispId(201)]
        int ProdResourceSetCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResourceSet GetProdResourceSet([In] int Index);
    }

    /// <summary>
    /// SetNo and SetPriorityNumber are ints, and each set holds a pair list.
    /// </summary>
    [ComImport]
    [Guid("DBB1B5CB-5FD6-529A-A248-213AEFBE6C40")]
    public interface IProdResourceSet
    {
        [DispId(201)]
        IProdResourcePairList ProdResourcePairList
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        int SetNo
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        int SetPriorityNumber
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    [ComImport]
    [Guid("203244D7-19A1-550E-83DB-716209BED3A0")]
    public interface IProdResourcePairList
    {
        [DispId(201)]
        int ProdResourcePairCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResourcePair GetProdResourcePair([In] int Index);
    }

    /// <summary>
    /// Pairs a resource list with a double RequiredProdResourceCount.
    /// </summary>
    [ComImport]
    [Guid("B5C96A06-8CFA-5F29-8CCC-D9E42D8CC386")]
    public interface IProdResourcePair
    {
        [DispId(201)]
        IProdResourceList ProdResourceList
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        double RequiredProdResourceCount
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Indexed access. Each IProdResourceUsage gives a resource and an int SetNo.
    /// </summary>
    [ComImport]
    [Guid("D383698E-D30B-5BF6-84C5-B2C89B138D3F")]
    public interface IProdResourceUsageList
    {
        [DispId(201)]
        int ProdResourceUsageCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResourceUsage GetProdResourceUsage([In] int Index);
    }

    [ComImport]
    [Guid("2D3254B6-5F13-5467-A710-F1A61AF5548D")]
    public interface IProdResourceUsage
    {
        [DispId(201)]
        IProdResource ProdResource
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        int SetNo
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Product side of the hierarchy: product-set list, then product set, then pair list, then
    /// pair, then IProductList.
    /// </summary>
    [ComImport]
    [Guid("0BE0F951-2A7E-5F7F-AB43-541E91B5821F")]
    public interface IProdResourceProductSetList
    {
        [DispId(201)]
        int ProdResourceProductSetCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResourceProductSet GetProdResourceProductSet([In] int Index);
    }

    [ComImport]
    [Guid("DA250CA8-521E-5B05-8AC8-BB937C3524C9")]
    public interface IProdResourceProductSet
    {
        [DispId(201)]
        IProdResourceProductPairList ProdResourceProductPairList
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    [ComImport]
    [Guid("9330A26E-B673-5BCD-8104-E9CDCC2D3B13")]
    public interface IProdResourceProductPairList
    {
        [DispId(201)]
        int ProdResourceProductPairCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProdResourceProductPair GetProdResourceProductPair([In] int Index);
    }

    [ComImport]
    [Guid("29A3D0E5-4853-541C-B380-292BB6BF6A75")]
    public interface IProdResourceProductPair
    {
        [DispId(201)]
        IProductList ProductList
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Besides indexed entries it exposes a Job, and each IPreRequirement has its own
    /// PreRequirementList, so the structure can nest.
    /// </summary>
    [ComImport]
    [Guid("3FC482EA-FF80-511D-ABC1-6299A9772356")]
    public interface IPreRequirementList
    {
        [DispId(201)]
        int PreRequirementCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IPreRequirement GetPreRequirement([In] int Index);

        [DispId(203)]
        IJob Job
        {
            [DispId(203)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    [ComImport]
    [Guid("A5A7A6B9-CFA9-52FE-A13A-9EE981DA4F31")]
    public interface IParentsPreRequirementList
    {
        [DispId(201)]
        int ParentsPreRequirementCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IPreRequirement GetParentsPreRequirement([In] int Index);
    }

    /// <summary>
    /// Each prerequirement carries a product, two double quantities, candidate jobs, candidate
    /// documents and a nested list.
    /// </summary>
    [ComImport]
    [Guid("FB14C9AD-24BD-595B-A597-A74B83F8D905")]
    public interface IPreRequirement
    {
        [DispId(201)]
        IProduct Product
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        double UnitPreRequirementQuantity
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        double UsableMaxInventoryOnhandQuantity
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        ICandidateJobList CandidateJobList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(205)]
        ICandidateDocumentList CandidateDocList
        {
            [DispId(205)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(206)]
        IPreRequirementList PreRequirementList
        {
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Indexed access to ICandidateJob entries.
    /// </summary>
    [ComImport]
    [Guid("8EAE6665-FFF6-5B6D-BF8E-E39114678370")]
    public interface ICandidateJobList
    {
        [DispId(201)]
        int CandidateJobCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICandidateJob GetCandidateJob([In] int Index);
    }

    /// <summary>
    /// A candidate pairs an IJob with a double UsableQuantity.
    /// </summary>
    [ComImport]
    [Guid("A915B0F7-F6DC-5B08-BB80-DD3AF909EC73")]
    public interface ICandidateJob
    {
        [DispId(201)]
        IJob Job
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        double UsableQuantity
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Indexed access. Each ICandidateDocument wraps one IDocument.
    /// </summary>
    [ComImport]
    [Guid("0246A224-2562-5C8A-9ED2-9747B737FD75")]
    public interface ICandidateDocumentList
    {
        [DispId(201)]
        int CandidateDocumentCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICandidateDocument GetCandidateDocument([In] int Index);
    }

    [ComImport]
    [Guid("329E0F90-D69D-5FA3-85BF-BA2D2B5FF70B")]
    public interface ICandidateDocument
    {
        [DispId(201)]
        IDocument Document
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// DocumentQuantity is the only settable member. The rest are read-only identity fields, a
    /// DeliveryDate and a parents list.
    /// </summary>
    [ComImport]
    [Guid("FCE0F422-2261-52B8-B57F-DE8284CC1284")]
    public interface IDocument
    {
        [DispId(201)]
        int DocumentType
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        string DocNumber
        {
            [DispId(202)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        int DocCont
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        double DocumentQuantity
        {
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(204)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(205)]
        DateTime DeliveryDate
        {
            [DispId(205)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(206)]
        IParentsPreRequirementList ParentsPreRequirementList
        {
            [DispId(206)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Add and Remove take the same eight arguments in the same order. Only the method differs, and
    /// the list offers no way to read entries back.
    /// </summary>
    [ComImport]
    [Guid("94E4E867-8E98-50DD-9952-DA8D93999A8A")]
    public interface IUsedCandidateJobList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddUsedCandidateJob([MarshalAs(UnmanagedType.BStr)][In] string CandidateProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void RemoveUsedCandidateJob([MarshalAs(UnmanagedType.BStr)][In] string CandidateProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// Unlike the other Add/Remove lists, entries can also be read back through ConsumingJobCount
    /// and GetConsumingJob.
    /// </summary>
    [ComImport]
    [Guid("88AADC4E-8B80-5491-AA2B-C4FBE37A16D9")]
    public interface IConsumingJobList
    {
        [DispId(201)]
        int ConsumingJobCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IConsumingJob GetConsumingJob([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(203)]
        void AddConsumingJob([MarshalAs(UnmanagedType.BStr)][In] string ConsumerProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(204)]
        void RemoveConsumingJob([MarshalAs(UnmanagedType.BStr)][In] string ConsumerProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// Read-only MachineCode, StartDate and Quantitiy.
    /// </summary>
    [ComImport]
    [Guid("254DD721-3CAC-5E5F-929E-71FEB72754B2")]
    public interface IConsumingJob
    {
        [DispId(201)]
        string MachineCode
        {
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        DateTime StartDate
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        double Quantitiy
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

    /// <summary>
    /// Add and Remove take the same five arguments: product and config codes, a double quantity, a
    /// machine code and an operation code.
    /// </summary>
    [ComImport]
    [Guid("A92CDD94-60F1-5E5E-87A1-FF3EE648C741")]
    public interface IUsedInventoryOnhandList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddUsedInventoryOnhand([MarshalAs(UnmanagedType.BStr)][In] string ProductCode, [MarshalAs(UnmanagedType.BStr)][In] string ConfigCode, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void RemoveUsedInventoryOnhand([MarshalAs(UnmanagedType.BStr)][In] string ProductCode, [MarshalAs(UnmanagedType.BStr)][In] string ConfigCode, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// DocumentType and DocCont are ints here, matching IDocument's types.
    /// </summary>
    [ComImport]
    [Guid("B831397C-6452-5332-9D66-886F35B9ADFC")]
    public interface IUsedCandidateDocumentList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddUsedCandidateDocument([In] int DocumentType, [MarshalAs(UnmanagedType.BStr)][In] string DocNumber, [In] int DocCont, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void RemoveUsedCandidateDocument([In] int DocumentType, [MarshalAs(UnmanagedType.BStr)][In] string DocNumber, [In] int DocCont, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// Operation-level counterpart of IUsedCandidateJobList, with the same eight-argument Add and
    /// Remove.
    /// </summary>
    [ComImport]
    [Guid("BE271CC9-1C26-5299-BD6E-A51DFE070F97")]
    public interface IUsedCandidateOperationList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddUsedCandidateOperation([MarshalAs(UnmanagedType.BStr)][In] string CandidateProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void RemoveUsedCandidateOperation([MarshalAs(UnmanagedType.BStr)][In] string CandidateProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// Operation-level counterpart of IConsumingJobList's Add and Remove, without count or index
    /// access.
    /// </summary>
    [ComImport]
    [Guid("49107C55-4F3A-514B-A861-15343D6FF386")]
    public interface IConsumingOperationList
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        void AddConsumingOperation([MarshalAs(UnmanagedType.BStr)][In] string ConsumerProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        void RemoveConsumingOperation([MarshalAs(UnmanagedType.BStr)][In] string ConsumerProdOrderNumber, [In] DateTime StartDate, [In] DateTime EndDate, [In] double Quantity, [MarshalAs(UnmanagedType.BStr)][In] string CandidateMachineCode, [MarshalAs(UnmanagedType.BStr)][In] string MachineCode, [MarshalAs(UnmanagedType.BStr)][In] string CandidateOperationCode, [MarshalAs(UnmanagedType.BStr)][In] string OperationCode);
    }

    /// <summary>
    /// Indexed access to ISubcontractorLogistic entries.
    /// </summary>
    [ComImport]
    [Guid("3269EF44-5763-5077-8533-DE796BBFE1A8")]
    public interface ISubcontractorLogisticList
    {
        [DispId(201)]
        int SubcontractorLogisticCount
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISubcontractorLogistic GetSubcontractorLogistic([In] int Index);
    }

    /// <summary>
    /// DayOfWeek and WeekIndex are ints and Time is a DateTime. ReverseSubcontractorLogisticList
    /// returns another list of the same type.
    /// </summary>
    [ComImport]
    [Guid("F16B176A-12F8-57D6-9193-9AEE2C0DC00D")]
    public interface ISubcontractorLogistic
    {
        [DispId(201)]
        int DayOfWeek
        {
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(202)]
        DateTime Time
        {
            [DispId(202)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(203)]
        int WeekIndex
        {
            [DispId(203)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

        [DispId(204)]
        ISubcontractorLogisticList ReverseSubcontractorLogisticList
        {
            [DispId(204)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }
}
