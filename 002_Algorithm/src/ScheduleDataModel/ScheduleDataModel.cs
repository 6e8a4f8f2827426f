using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ScheduleDataModel
{
    /// <summary>
    /// Members take implicit values 0, 1, 2 in declaration order, so inserting or reordering
    /// members changes the number each existing member maps to.
    /// </summary>
    [Guid("D408C9DF-248A-416E-B0E1-7FBD33B033BD")]
    public enum TScheduleInfoType
    {
        sitSchedule,
        sitSetupTime,
        sitNotWorking,
        sitBreak,
        sitLuanch,
    }

    [Guid("D378F2AB-377B-4873-8381-A5EF0A964AA2")]
    public enum TSetupTimeType
    {
        sttAttached,
        sttDetached,
    }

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
    /// ComImport means the COM object implements this interface. The Guid must equal its interface
    /// ID or casts to it fail.
    /// </summary>
    [ComImport]
    [Guid("2F9869D6-824F-409C-A6FC-13B38926CABD")]
    public interface IMachine
    {
        /// <summary>
        /// DispId identifies the member for dispatch calls, and the getter and setter repeat the
        /// property's id. Ids are per interface: Code is 201 here and in IWorkCenter but 203 in
        /// IMachineInfo.
        /// </summary>
        [DispId(201)]
        string Code
        {
            // Strings cross as BSTR in both directions. InternalCall with the Runtime code type
            // means the runtime supplies the call, so these members have no body.
            [DispId(201)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
            [DispId(201)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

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
        /// Read-only here, since only a getter is declared. The object comes back as a COM
        /// interface pointer.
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
    }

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
        /// Read-only count, and a plain int needs no MarshalAs.
        /// </summary>
        [DispId(230)]
        int RemainingUnScheduledOperationCount
        {
            [DispId(230)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }
    }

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

    [ComImport]
    [Guid("94972DCE-8E00-4E0E-8083-71AB48E50630")]
    public interface IScheduleOptionValueList
    {
        /// <summary>
        /// All three arguments are passed in as BSTR, and the call returns an IScheduleOptionValue
        /// interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(201)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IScheduleOptionValue AddScheduleOptionValue([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string Tittle, [MarshalAs(UnmanagedType.BStr)][In] string Value);
    }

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
}
