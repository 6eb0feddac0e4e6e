/*
 * Binds the server's utility object: angle and sexagesimal-string conversions, Julian dates,
 * sidereal time, refraction, user dialogs, script control and waits, string and URL helpers,
 * process launching, and pointing-correction mapping. Every member is InternalCall, so each call
 * goes to the COM object behind the interface and its results come back marshalled as the
 * attributes say. Properties appear as get_/set_ accessor pairs sharing one DispId, and callers
 * invoke those accessor methods directly. Default parameter values are compiled into each call
 * site, so changing one here reaches a caller only after that caller is recompiled.
 */
namespace ACP
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// As a dual interface, its vtable slots follow the member order below. That order must keep
    /// matching the server's type library when members are added or moved.
    /// </summary>
    [ComImport, Guid("6C2B9711-E515-474F-A2D5-D5733D1DBBC0"), TypeLibType(4304)]
    public interface _Util
    {
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030015)]
        bool get_Abortable();
        /// <summary>
        /// The new value goes by reference with [In, Out], so the caller must pass a variable, and
        /// the server may write back into it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030015)]
        void set_Abortable([In, Out] ref bool p0);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030004)]
        bool get_UserInterfaceLive();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030004)]
        void set_UserInterfaceLive([In, Out] ref bool p0);
        /// <summary>
        /// RightAscension crosses as a plain double, and no unit conversion happens on this side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030018)]
        bool IsGEMDestinationWest([In] double RightAscension);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
        void alert([In, MarshalAs(UnmanagedType.BStr)] string Message);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001a)]
        bool confirm([In, MarshalAs(UnmanagedType.BStr)] string Message);
        /// <summary>
        /// Both strings travel as BSTRs, and the returned BSTR is converted to a .NET string by the
        /// marshaller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001b)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Prompt([In, MarshalAs(UnmanagedType.BStr)] string Message, [In, MarshalAs(UnmanagedType.BStr)] string Default);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001c)]
        double DMS_Degrees([In, MarshalAs(UnmanagedType.BStr)] string DMS);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001d)]
        double HMS_Hours([In, MarshalAs(UnmanagedType.BStr)] string HMS);
        /// <summary>
        /// Omitted arguments are filled in at the call site, so Degrees_DMS(d) sends "° ", "' ",
        /// "\"" and 0, exactly as if all five were written. SecDecimalDigits is a short and crosses
        /// as a 16-bit integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001e)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Degrees_DMS([In] double Degrees, [In, MarshalAs(UnmanagedType.BStr)] string DegDelim = "° ", [In, MarshalAs(UnmanagedType.BStr)] string MinDelim = "' ", [In, MarshalAs(UnmanagedType.BStr)] string SecDelim = "\"", [In] short SecDecimalDigits = 0);
        /// <summary>
        /// Hours_HMS(h) is sent as Hours_HMS(h, ":", ":", "", 0). The empty SecDelim is passed as
        /// an empty BSTR, not omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001f)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Hours_HMS([In] double Hours, [In, MarshalAs(UnmanagedType.BStr)] string HrsDelim = ":", [In, MarshalAs(UnmanagedType.BStr)] string MinDelim = ":", [In, MarshalAs(UnmanagedType.BStr)] string SecDelim = "", [In] short SecDecimalDigits = 0);
        /// <summary>
        /// Same shape as Degrees_DMS without a seconds delimiter, with the digit count applying to
        /// minutes through MinDecimalDigits.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030020)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Degrees_DM([In] double Degrees, [In, MarshalAs(UnmanagedType.BStr)] string DegDelim = "° ", [In, MarshalAs(UnmanagedType.BStr)] string MinDelim = "'", [In] short MinDecimalDigits = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030021)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Hours_HM([In] double Hours, [In, MarshalAs(UnmanagedType.BStr)] string HrsDelim = ":", [In, MarshalAs(UnmanagedType.BStr)] string MinDelim = "", [In] short MinDecimalDigits = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030022)]
        double Degrees_Radians([In] double Degrees);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030023)]
        double Radians_Degrees([In] double Radians);
        /// <summary>
        /// Argument order differs from HourAngle12: here SiderealTime comes first, there
        /// RightAscension does. Swapping them compiles silently because both are doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030024)]
        double HourAngle([In] double SiderealTime, [In] double RightAscension);
        /// <summary>
        /// Leaving SiderealTime out sends -1. That value crosses unchanged, so how it is treated is
        /// up to the server.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030025)]
        double HourAngle12([In] double RightAscension, [In] double SiderealTime = -1d);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030026)]
        double Calendar_Julian([In] int Year, [In] int Month, [In] double FracDay);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030027)]
        double Julian_Day([In] double JulianDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030028)]
        double Julian_FracYear([In] double JulianDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030029)]
        double FracYear_Julian([In] double FracYear);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002a)]
        int Julian_DayOfWeek([In] double JulianDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002b)]
        int Julian_DaysInMonth([In] double JulianDate);
        /// <summary>
        /// DateTime parameters and results cross as OLE Automation DATE values, so a DateTime's
        /// Kind does not survive the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002c)]
        DateTime Julian_Date([In] double JulianDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002d)]
        double Date_Julian([In] DateTime DateVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002e)]
        double Julian_TJD([In] double JulianDate);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002f)]
        double TJD_Julian([In] double TJD);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030030)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Date_RFC1123([In] DateTime DateVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030031)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NowRFC1123();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030032)]
        double ApplyRefraction([In] double TrueElev, [In] double Pressure, [In] double Temperature);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030033)]
        double RemoveRefraction([In] double ApparentElev, [In] double Pressure, [In] double Temperature);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030034)]
        double Date_GMST([In] DateTime DateVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030035)]
        double Julian_GMST([In] double JulianDate);
        /// <summary>
        /// Omitting Longitude sends 9999. As with the -1 defaults, nothing on this side interprets
        /// it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030036)]
        double NowLST([In] double Longitude = 9999d);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030037)]
        double DeltaT([In] double JulianDate);
        /// <summary>
        /// The returned interface pointer is wrapped as a CoordinateTransform object, and each call
        /// hands the caller a new reference to hold.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030038)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CoordinateTransform NewCT([In] double Latitude, [In] double LAST);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030039)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CoordinateTransform NewCTHereAndNow();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003a)]
        bool EnforceSlewLimits([In] double RightAscension, [In] double Declination);
        /// <summary>
        /// LoadScript, RunScript, ChainScript, AlertScript and AbortScript take at most a file name
        /// and no handle. They therefore act on script state held by the object itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003b)]
        void LoadScript([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003c)]
        void RunScript();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003d)]
        void ChainScript([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003e)]
        void AlertScript();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003003f)]
        void AbortScript();
        /// <summary>
        /// Yield and the three wait methods return only when the server's method returns, so the
        /// calling thread is blocked for that time.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030040)]
        void Yield();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030041)]
        void WaitForMilliseconds([In] int Milliseconds);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030042)]
        void WaitFor([In] DateTime TimeVal);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030043)]
        void WaitUntil([In] DateTime DateVal);
        /// <summary>
        /// Omitting the last two arguments sends mbSetForeground and "ASCOM Util Object". The reply
        /// comes back as a MessageBoxAnswers value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030044)]
        MessageBoxAnswers MessageBox([In, MarshalAs(UnmanagedType.BStr)] string Message, [In] MessageBoxOptions Options = MessageBoxOptions.mbSetForeground, [In, MarshalAs(UnmanagedType.BStr)] string title = "ASCOM Util Object");
        /// <summary>
        /// v is marshalled as a VARIANT through UnmanagedType.Struct, so any boxed value can be
        /// passed. fdow and fwoy default to 0 and cross as shorts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030045)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FormatVar([In, MarshalAs(UnmanagedType.Struct)] object v, [In, MarshalAs(UnmanagedType.BStr)] string f, [In] short fdow = 0, [In] short fwoy = 0);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030046)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string LTrimString([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030047)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string RTrimString([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030048)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string TrimString([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030049)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string URLEncode([In, MarshalAs(UnmanagedType.BStr)] string Raw);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004a)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string URLDecode([In, MarshalAs(UnmanagedType.BStr)] string Escaped);
        /// <summary>
        /// CommandLine defaults to an empty string and WindowState to swMinimizedFocus. The int
        /// result is the same type as the TaskID taken by IsTaskActive and GetTaskExitStatus.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004b)]
        int ShellExec([In, MarshalAs(UnmanagedType.BStr)] string Program, [In, MarshalAs(UnmanagedType.BStr)] string CommandLine = "", [In] ShellWindowState WindowState = ShellWindowState.swMinimizedFocus);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004c)]
        bool IsTaskActive([In] int TaskID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004d)]
        int GetTaskExitStatus([In] int TaskID);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004e)]
        void PlaySound([In, MarshalAs(UnmanagedType.BStr)] string FilePath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003004f)]
        void CompressFile([In, MarshalAs(UnmanagedType.BStr)] string Source, [In, MarshalAs(UnmanagedType.BStr)] string Destination);
        /// <summary>
        /// Shares DispId 0x68030002 with its setter, following the same accessor pairing as
        /// Abortable and UserInterfaceLive.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030002)]
        bool get_PointingCorrectionEnabled();
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030002)]
        void set_PointingCorrectionEnabled([In, Out] ref bool p0);
        /// <summary>
        /// GEMWestOfPier and the bool result marshal as VARIANT_BOOL, the COM interop default for
        /// bool. SiderealTime defaults to -1, as in HourAngle12.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030050)]
        bool AddPointingObservation([In] double ScopeRightAscension, [In] double ScopeDeclination, [In] double CorrectRightAscension, [In] double CorrectDeclination, [In] bool GEMWestOfPier, [In] double SiderealTime = -1d);
        /// <summary>
        /// The results come back through vrRA and vrDec, which are VARIANTs passed by reference.
        /// Pass object variables, then read and convert them after the call; whatever they held
        /// beforehand is also sent in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030051)]
        void MapIdealToRawEqu([In] double iRA, [In] double iDec, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object vrRA, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object vrDec);
        /// <summary>
        /// Uses the same output-through-ref pattern as MapIdealToRawEqu, taking raw coordinates in
        /// rRA and rDec and filling viRA and viDec.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030052)]
        void MapRawToIdealEqu([In] double rRA, [In] double rDec, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object viRA, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object viDec);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030053)]
        void ResetPointingCorrection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030054)]
        void ChangeFocalLength([In] double NewFocalLength);
        /// <summary>
        /// A "let" property accessor with no getter declared, so through this interface the value
        /// can be assigned but not read. The value is sent as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName, DispId(0x68030056)]
        void let_ChainParameter([In, MarshalAs(UnmanagedType.Struct)] object p0);
    }
}
