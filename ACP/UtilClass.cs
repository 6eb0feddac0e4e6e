/*
 * Wraps a COM utility object for use from .NET. The ComImport and Guid attributes make `new
 * UtilClass()` create the COM class registered under that class ID. Every member is an extern
 * InternalCall with no managed body, so the runtime forwards each call to the COM object, and all
 * results come from that object. The class implements _Util, Util and IObjectSafety, so callers
 * can reach the same object through any of those interfaces. Properties appear as get_/set_ method
 * pairs that share one DispId.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace ACP
{
	/// <summary>
	/// ComImport means the runtime creates the instance through COM using this Guid as the class
	/// ID, and the class may define no managed code of its own. ClassInterfaceType.None stops the
	/// runtime from generating a class interface, so COM clients see only the implemented
	/// interfaces. FCanCreate marks the type as creatable.
	/// </summary>
	[ComImport]
	[Guid("C4F9E4C2-D527-4A8B-9FC8-9B15A02AA122")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class UtilClass : _Util, Util, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// The VariantBool return converts the COM VARIANT_BOOL into a managed bool, with -1
		/// becoming true and 0 becoming false. SpecialName marks this method as a property accessor
		/// rather than an ordinary method.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027093)]
		public virtual extern bool get_Abortable();

		/// <summary>
		/// This setter shares DispId 1745027093 with get_Abortable, so late-bound dispatch tells
		/// the two apart by invoke kind (get or put), not by ID. The value is passed by ref and
		/// marked In and Out, so callers must pass a variable rather than a literal.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027093)]
		public virtual extern void set_Abortable([MarshalAs(UnmanagedType.VariantBool), In][Out] ref bool p0);

		/// <summary>
		/// Same accessor pattern as Abortable, under a separate DispId.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027076)]
		public virtual extern bool get_UserInterfaceLive();

		/// <summary>
		/// Setter paired with get_UserInterfaceLive through the shared DispId 1745027076. It passes
		/// its bool by ref, as set_Abortable does.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027076)]
		public virtual extern void set_UserInterfaceLive([MarshalAs(UnmanagedType.VariantBool), In][Out] ref bool p0);

		/// <summary>
		/// The right ascension goes to the COM object as a plain double by value. The VARIANT_BOOL
		/// result is converted to bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809368)]
		public virtual extern bool IsGEMDestinationWest([In] double RightAscension);

		/// <summary>
		/// The managed string is copied into a BSTR for the duration of the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809369)]
		public virtual extern void alert([In][MarshalAs(UnmanagedType.BStr)] string Message);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809370)]
		public virtual extern bool confirm([In][MarshalAs(UnmanagedType.BStr)] string Message);

		/// <summary>
		/// Both strings go to the COM object as BSTRs. The returned BSTR is converted to a managed
		/// string by the marshaller.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809371)]
		public virtual extern string Prompt([In][MarshalAs(UnmanagedType.BStr)] string Message, [In][MarshalAs(UnmanagedType.BStr)] string Default);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809372)]
		public virtual extern double DMS_Degrees([In][MarshalAs(UnmanagedType.BStr)] string DMS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809373)]
		public virtual extern double HMS_Hours([In][MarshalAs(UnmanagedType.BStr)] string HMS);

		/// <summary>
		/// The optional parameters are filled in at the call site by the C# compiler. Calling
		/// `Degrees_DMS(12.5)`, for example, sends "° ", "' ", "\"" and 0 to the COM object.
		/// SecDecimalDigits is a 16-bit short, so callers passing an int variable need a cast.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809374)]
		public virtual extern string Degrees_DMS([In] double Degrees, [MarshalAs(UnmanagedType.BStr), In] string DegDelim = "° ", [MarshalAs(UnmanagedType.BStr), In] string MinDelim = "' ", [MarshalAs(UnmanagedType.BStr), In] string SecDelim = "\"", [In] short SecDecimalDigits = 0);

		/// <summary>
		/// The defaults differ from Degrees_DMS: colons are used for the hour and minute
		/// delimiters, and SecDelim defaults to an empty string.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809375)]
		public virtual extern string Hours_HMS([In] double Hours, [MarshalAs(UnmanagedType.BStr), In] string HrsDelim = ":", [MarshalAs(UnmanagedType.BStr), In] string MinDelim = ":", [MarshalAs(UnmanagedType.BStr), In] string SecDelim = "", [In] short SecDecimalDigits = 0);

		/// <summary>
		/// These defaults mirror Degrees_DMS but stop at minutes, with MinDecimalDigits taking the
		/// place of the seconds precision.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809376)]
		public virtual extern string Degrees_DM([In] double Degrees, [In][MarshalAs(UnmanagedType.BStr)] string DegDelim = "° ", [In][MarshalAs(UnmanagedType.BStr)] string MinDelim = "'", [In] short MinDecimalDigits = 0);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809377)]
		public virtual extern string Hours_HM([In] double Hours, [In][MarshalAs(UnmanagedType.BStr)] string HrsDelim = ":", [In][MarshalAs(UnmanagedType.BStr)] string MinDelim = "", [In] short MinDecimalDigits = 0);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809378)]
		public virtual extern double Degrees_Radians([In] double Degrees);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809379)]
		public virtual extern double Radians_Degrees([In] double Radians);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809380)]
		public virtual extern double HourAngle([In] double SiderealTime, [In] double RightAscension);

		/// <summary>
		/// The arguments come in the reverse order from HourAngle: here right ascension is first
		/// and sidereal time second. Swapping them compiles without error because both are doubles.
		/// If SiderealTime is omitted, -1 is sent.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809381)]
		public virtual extern double HourAngle12([In] double RightAscension, [In] double SiderealTime = -1d);

		/// <summary>
		/// Year and Month are 32-bit ints, while the day is a double, so the day can carry a
		/// fraction.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809382)]
		public virtual extern double Calendar_Julian([In] int Year, [In] int Month, [In] double FracDay);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809383)]
		public virtual extern double Julian_Day([In] double JulianDate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809384)]
		public virtual extern double Julian_FracYear([In] double JulianDate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809385)]
		public virtual extern double FracYear_Julian([In] double FracYear);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809386)]
		public virtual extern int Julian_DayOfWeek([In] double JulianDate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809387)]
		public virtual extern int Julian_DaysInMonth([In] double JulianDate);

		/// <summary>
		/// The COM DATE result is converted to a DateTime by standard OLE Automation date
		/// marshalling.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809388)]
		public virtual extern DateTime Julian_Date([In] double JulianDate);

		/// <summary>
		/// The DateTime is converted to an OLE Automation DATE before the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809389)]
		public virtual extern double Date_Julian([In] DateTime DateVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809390)]
		public virtual extern double Julian_TJD([In] double JulianDate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809391)]
		public virtual extern double TJD_Julian([In] double TJD);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809392)]
		public virtual extern string Date_RFC1123([In] DateTime DateVal);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809393)]
		public virtual extern string NowRFC1123();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809394)]
		public virtual extern double ApplyRefraction([In] double TrueElev, [In] double Pressure, [In] double Temperature);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809395)]
		public virtual extern double RemoveRefraction([In] double ApparentElev, [In] double Pressure, [In] double Temperature);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809396)]
		public virtual extern double Date_GMST([In] DateTime DateVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809397)]
		public virtual extern double Julian_GMST([In] double JulianDate);

		/// <summary>
		/// If Longitude is omitted, the compiler inserts 9999 at the call site.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809398)]
		public virtual extern double NowLST([In] double Longitude = 9999d);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809399)]
		public virtual extern double DeltaT([In] double JulianDate);

		/// <summary>
		/// The returned COM interface is wrapped in a runtime callable wrapper typed as
		/// CoordinateTransform. The wrapper keeps the COM object alive until it is released.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809400)]
		public virtual extern CoordinateTransform NewCT([In] double Latitude, [In] double LAST);

		/// <summary>
		/// Takes no arguments and returns a CoordinateTransform wrapper, in the same way as NewCT.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809401)]
		public virtual extern CoordinateTransform NewCTHereAndNow();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809402)]
		public virtual extern bool EnforceSlewLimits([In] double RightAscension, [In] double Declination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809403)]
		public virtual extern void LoadScript([In][MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809404)]
		public virtual extern void RunScript();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809405)]
		public virtual extern void ChainScript([In][MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809406)]
		public virtual extern void AlertScript();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809407)]
		public virtual extern void AbortScript();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809408)]
		public virtual extern void Yield();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809409)]
		public virtual extern void WaitForMilliseconds([In] int Milliseconds);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809410)]
		public virtual extern void WaitFor([In] DateTime TimeVal);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809411)]
		public virtual extern void WaitUntil([In] DateTime DateVal);

		/// <summary>
		/// The result is marshalled as a 32-bit integer and cast to the MessageBoxAnswers enum.
		/// Options and title take the defaults shown here when they are omitted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.I4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809412)]
		public virtual extern MessageBoxAnswers MessageBox([In][MarshalAs(UnmanagedType.BStr)] string Message, [In] MessageBoxOptions Options = MessageBoxOptions.mbSetForeground, [In][MarshalAs(UnmanagedType.BStr)] string title = "ASCOM Util Object");

		/// <summary>
		/// `v` is marshalled as a VARIANT, so any boxed value can be passed. The two shorts default
		/// to 0 when omitted.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809413)]
		public virtual extern string FormatVar([In][MarshalAs(UnmanagedType.Struct)] object v, [In][MarshalAs(UnmanagedType.BStr)] string f, [In] short fdow = 0, [In] short fwoy = 0);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809414)]
		public virtual extern string LTrimString([In][MarshalAs(UnmanagedType.BStr)] string Text);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809415)]
		public virtual extern string RTrimString([In][MarshalAs(UnmanagedType.BStr)] string Text);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809416)]
		public virtual extern string TrimString([In][MarshalAs(UnmanagedType.BStr)] string Text);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809417)]
		public virtual extern string URLEncode([In][MarshalAs(UnmanagedType.BStr)] string Raw);

		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809418)]
		public virtual extern string URLDecode([In][MarshalAs(UnmanagedType.BStr)] string Escaped);

		/// <summary>
		/// CommandLine and WindowState are optional, and default to an empty string and
		/// swMinimizedFocus. The int result is returned as given by the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809419)]
		public virtual extern int ShellExec([In][MarshalAs(UnmanagedType.BStr)] string Program, [In][MarshalAs(UnmanagedType.BStr)] string CommandLine = "", [In] ShellWindowState WindowState = ShellWindowState.swMinimizedFocus);

		/// <summary>
		/// Converts the VARIANT_BOOL result for the given int TaskID into a bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809420)]
		public virtual extern bool IsTaskActive([In] int TaskID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809421)]
		public virtual extern int GetTaskExitStatus([In] int TaskID);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809422)]
		public virtual extern void PlaySound([In][MarshalAs(UnmanagedType.BStr)] string FilePath);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809423)]
		public virtual extern void CompressFile([In][MarshalAs(UnmanagedType.BStr)] string Source, [In][MarshalAs(UnmanagedType.BStr)] string Destination);

		/// <summary>
		/// Getter for PointingCorrectionEnabled, sharing DispId 1745027074 with its setter below.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027074)]
		public virtual extern bool get_PointingCorrectionEnabled();

		/// <summary>
		/// Passes the new value by ref with In and Out, like the other setters here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027074)]
		public virtual extern void set_PointingCorrectionEnabled([MarshalAs(UnmanagedType.VariantBool), In][Out] ref bool p0);

		/// <summary>
		/// SiderealTime defaults to -1 when omitted, as in HourAngle12. GEMWestOfPier is a plain
		/// bool with no MarshalAs attribute.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809424)]
		public virtual extern bool AddPointingObservation([In] double ScopeRightAscension, [In] double ScopeDeclination, [In] double CorrectRightAscension, [In] double CorrectDeclination, [In] bool GEMWestOfPier, [In] double SiderealTime = -1d);

		/// <summary>
		/// The results come back through the two ref object parameters, which are marshalled as
		/// VARIANTs In and Out. Callers pass object variables and read the boxed values after the
		/// call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809425)]
		public virtual extern void MapIdealToRawEqu([In] double iRA, [In] double iDec, [MarshalAs(UnmanagedType.Struct), In][Out] ref object vrRA, [MarshalAs(UnmanagedType.Struct), In][Out] ref object vrDec);

		/// <summary>
		/// Works the same way in the opposite direction. The inputs are plain doubles, and the
		/// results arrive in the ref VARIANT parameters viRA and viDec.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809426)]
		public virtual extern void MapRawToIdealEqu([In] double rRA, [In] double rDec, [MarshalAs(UnmanagedType.Struct), In][Out] ref object viRA, [MarshalAs(UnmanagedType.Struct), In][Out] ref object viDec);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809427)]
		public virtual extern void ResetPointingCorrection();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809428)]
		public virtual extern void ChangeFocalLength([In] double NewFocalLength);

		/// <summary>
		/// A let_ accessor assigns a value to a property by value. This class declares no matching
		/// getter, so ChainParameter is write-only through UtilClass. The argument is passed as a
		/// VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027158)]
		public virtual extern void let_ChainParameter([MarshalAs(UnmanagedType.Struct), In] object p0);

		/// <summary>
		/// This method and the next implement IObjectSafety and carry no DispId. They are reached
		/// through that interface's vtable, not through late-bound dispatch. The interface ID is
		/// passed as an int.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetInterfaceSafetyOptions([In] int riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);

		/// <summary>
		/// Counterpart of GetInterfaceSafetyOptions. It passes the option mask and the enabled
		/// options by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetInterfaceSafetyOptions([In] int riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}
}
