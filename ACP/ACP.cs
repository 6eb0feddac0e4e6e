/*
 * Declares the managed side of a COM type library: enums carrying the library's numeric codes, and
 * coclass wrappers whose methods are all extern with InternalCall and have no managed body. Each
 * call is forwarded by the runtime to the COM object whose class Guid is on the wrapper.
 * Properties appear as get_/set_ pairs that share one DispId, and every setter takes its value by
 * reference. Four of the classes also implement IObjectSafety, whose two methods carry no DispId.
 * The enums supply the argument and return types that the class methods use, such as PierSide,
 * TelescopeAxes and GuideDirections.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ACP
{
	/// <summary>
	/// The values are consecutive codes from 12288 to 12291 rather than single bits, so they are
	/// compared for equality, never masked. The Guid gives the enum its identity in the type
	/// library.
	/// </summary>
	[Guid("FE5F8907-B4CC-4646-B726-2A5F073019CF")]
	public enum FileDialogExtendedError
	{
		fdBufferTooSmall = 12291,
		fdFileNameCodes = 12288,
		fdInvalidFileName = 12290,
		fdSubClassFailure = 12289
	}

	/// <summary>
	/// Each value is a single bit, so options combine with bitwise OR and are tested with a mask.
	/// For example, fdOverwritePrompt | fdPathMustExist gives 2 + 2048 = 2050, and (value &amp;
	/// fdPathMustExist) != 0 reports that option.
	/// </summary>
	[Guid("4993F317-60CA-4F7E-BE45-F1FCD5489364")]
	public enum FileDialogFlags
	{
		fdReadOnly = 1,
		fdOverwritePrompt = 2,
		fdHideReadOnly = 4,
		fdNoChangeDir = 8,
		fdAllowMultiSelect = 512,
		fdExtensionDifferent = 1024,
		fdPathMustExist = 2048,
		fdFileMustExist = 4096,
		fdCreatePrompt = 8192,
		fdNoReadOnlyReturn = 32768,
		fdNoTestFileCreate = 65536,
		fdNoNetworkButton = 131072,
		fdNoDereferenceLinks = 1048576
	}

	/// <summary>
	/// The zero member is fmtUseSystemDayOfWeek, so Sunday through Saturday run from 1 to 7. An
	/// unassigned field of this type reads as fmtUseSystemDayOfWeek, not fmtSunday.
	/// </summary>
	[Guid("8F48806F-675B-4B86-B1C6-C08452016C2C")]
	public enum FirstDayOfWeek
	{
		fmtUseSystemDayOfWeek,
		fmtSunday,
		fmtMonday,
		fmtTuesday,
		fmtWednesday,
		fmtThursday,
		fmtFriday,
		fmtSaturday
	}

	/// <summary>
	/// fmtUseSystem is 0, so default(FirstWeekOfYear) is that member.
	/// </summary>
	[Guid("633B3E20-4AC6-4578-B3DD-197F41B41F9B")]
	public enum FirstWeekOfYear
	{
		fmtUseSystem,
		fmtFirstJan1,
		fmtFirstFourDays,
		fmtFirstFullWeek
	}

	[Guid("EF187295-3349-4931-807A-698644F6870C")]
	public enum GuideDirections
	{
		/// <summary>
		/// The members take 0 to 3 implicitly, and PulseGuide receives one of them together with an
		/// int duration.
		/// </summary>
		guideNorth,
		guideSouth,
		guideEast,
		guideWest
	}

	[Guid("56AD5988-0B25-4DD6-97EB-29A46BB03B61")]
	public enum Icons
	{
		/// <summary>
		/// The numbering starts at 1, so zero, which is default(Icons), matches no member.
		/// </summary>
		consIconInfo = 1,
		consIconQuestion,
		consIconWarning,
		consIconError,
		consIconOK
	}

	[Guid("8F8B5818-C624-4D16-8E5B-D363DB2EB28B")]
	public enum MessageBoxAnswers
	{
		/// <summary>
		/// The answers run from mbOK = 1 to mbNo = 7, so a zero result can be told apart from every
		/// real answer.
		/// </summary>
		mbOK = 1,
		mbCancel,
		mbAbort,
		mbRetry,
		mbIgnore,
		mbYes,
		mbNo
	}

	/// <summary>
	/// Independent groups sit in separate ranges: the button set uses 0 to 5, icons 16 to 64, the
	/// default button 256 or 512, modality 4096, and then single-bit extras. Pick at most one value
	/// from each group and OR them. For example, mbYesNo | mbIconQuestion | mbDefButton2 gives 4 +
	/// 32 + 256 = 292.
	/// </summary>
	[Guid("41FDB01E-832D-4DBB-9A79-400C7EC17EB5")]
	public enum MessageBoxOptions
	{
		mbOKOnly = 0,
		mbOKCancel = 1,
		mbAbortRetryIgnore = 2,
		mbYesNoCancel = 3,
		mbYesNo = 4,
		mbRetryCancel = 5,
		/// <summary>
		/// mbIconExclamation (48) equals mbIconStop | mbIconQuestion (16 | 32). Icon values are
		/// therefore not independent bits, and a single icon cannot be detected by masking.
		/// </summary>
		mbIconStop = 16,
		mbIconQuestion = 32,
		mbIconExclamation = 48,
		mbIconInformation = 64,
		/// <summary>
		/// mbDefButton1, mbAbblicationModal and mbOKOnly are all 0. ORing them changes nothing, and
		/// no mask can detect them; a group left unset reads as these members.
		/// </summary>
		mbDefButton1 = 0,
		mbDefButton2 = 256,
		mbDefButton3 = 512,
		mbAbblicationModal = 0,
		mbSystemModal = 4096,
		mbNoFocus = 32768,
		mbSetForeground = 65536,
		mbDefaultDesktopOnly = 131072
	}

	[Guid("44326308-C0B0-41D7-A0C5-B10888C6FF79")]
	public enum PierSide
	{
		/// <summary>
		/// pierEast is 0, so default(PierSide) is pierEast.
		/// </summary>
		pierEast,
		pierWest
	}

	[Guid("801E550E-F98A-4418-AEF5-50990E59CF23")]
	public enum ShellWindowState
	{
		/// <summary>
		/// The values run from 0 to 4 and then jump to 6. Casting 5 yields a value with no member.
		/// </summary>
		swHide,
		swNormalFocus,
		swMinimizedFocus,
		swMaximizedFocus,
		swNormalNoFocus = 4,
		swMinimizedNoFocus = 6
	}

	[Guid("5C982B8C-7703-4B26-8F4C-E34EB8436A6D")]
	public enum ShutterState
	{
		shutterOpen,
		shutterClosed,
		shutterOpening,
		shutterClosing,
		shutterError
	}

	[Guid("E49B6CD4-8E9C-45F1-BF15-A8923A7ED2A5")]
	public enum SpiralSearches
	{
		/// <summary>
		/// ptgSearchNone is 0, the default for a field of this type.
		/// </summary>
		ptgSearchNone,
		ptgSearch3x3,
		ptgSearch5x5
	}

	[Guid("7AB0A6DD-C284-4665-AC84-C7465FFF4998")]
	public enum TelescopeAxes
	{
		/// <summary>
		/// These values select the axis for AxisRates, CanMoveAxis and MoveAxis.
		/// </summary>
		axisPrimary,
		axisSecondary,
		axisTertiary
	}

	/// <summary>
	/// The class has TypeLibType FCanCreate and no class interface, so its members are reached
	/// through the interfaces it lists.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("AFDC08B0-488A-4DE3-AB44-42B746DC8F91")]
	public class FileDialogClass : _FileDialog, FileDialog, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// get_Abortable and set_Abortable share a DispId, which makes them the read and write
		/// halves of one Abortable property on the dispatch interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027083)]
		[SpecialName]
		public virtual extern bool get_Abortable();

		/// <summary>
		/// [In][Out] ref passes a pointer to the caller's variable rather than a copy of the bool.
		/// </summary>
		[SpecialName]
		[DispId(1745027083)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_Abortable([In][Out] ref bool RHS1REF);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809358)]
		public virtual extern bool ShowOpen();

		[DispId(1610809359)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool ShowSave();

		/// <summary>
		/// The IObjectSafety methods have no DispId. They are called through that interface's own
		/// layout, not through the dispatch ids the other members use.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetInterfaceSafetyOptions([In] int riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetInterfaceSafetyOptions([In] int riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}

	/// <summary>
	/// LockClass carries no TypeLibType FCanCreate flag, unlike FileDialogClass, TelescopeClass and
	/// TimerClass.
	/// </summary>
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("CA520FEC-E4E5-41C3-AD81-F15DF772C984")]
	public class LockClass : _Lock, Lock
	{
		/// <summary>
		/// The session is marshalled as an interface pointer in both directions, so the call can
		/// replace the caller's ASPSession reference. The bool result comes from the COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		public virtual extern bool WebLock([MarshalAs(UnmanagedType.Interface)][In][Out] ref ASPSession Session);

		[DispId(1610809349)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool WebUnlock([MarshalAs(UnmanagedType.Interface)][In][Out] ref ASPSession Session);
	}

	/// <summary>
	/// PrefsClass, like LockClass, has no FCanCreate flag.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[Guid("65219AE1-6A68-442A-9D71-49E8A14B0F97")]
	public class PrefsClass : _Prefs, Prefs
	{
		/// <summary>
		/// Panel is marshalled as a 16-bit short, so values outside -32768 to 32767 cannot be
		/// passed.
		/// </summary>
		[DispId(1610809366)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool PreferencesDialog([In] short Panel);

		/// <summary>
		/// The horizon value for an azimuth is computed entirely inside the COM object. This
		/// wrapper only marshals the two doubles.
		/// </summary>
		[DispId(1610809367)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern double GetHorizon([In] double Azimuth);
	}

	[Guid("45A3D677-B530-43C4-8095-4B2849D5101E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class ProfileClass : _Profile, Profile, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// Name is required. SubKey is optional with a declared default value, while DefaultValue
		/// is optional without one. All three strings and the result cross as BSTRs.
		/// </summary>
		[DispId(1610809345)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetValue([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In][Optional][DefaultParameterValue("")] string SubKey, [MarshalAs(UnmanagedType.BStr)][In][Optional] string DefaultValue);

		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void WriteValue([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In] string Value, [MarshalAs(UnmanagedType.BStr)][In][Optional][DefaultParameterValue("")] string SubKey);

		/// <summary>
		/// The Dictionary is returned as an interface pointer, so the caller holds a COM reference
		/// rather than a managed collection.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Scripting.Dictionary Values([MarshalAs(UnmanagedType.BStr)][In][Optional][DefaultParameterValue("")] string SubKey);

		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void DeleteValue([MarshalAs(UnmanagedType.BStr)][In] string Name, [MarshalAs(UnmanagedType.BStr)][In][Optional][DefaultParameterValue("")] string SubKey);

		/// <summary>
		/// Unlike the value methods, CreateSubKey and DeleteSubKey take SubKey as a required
		/// argument.
		/// </summary>
		[DispId(1610809349)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void CreateSubKey([MarshalAs(UnmanagedType.BStr)][In] string SubKey);

		[DispId(1610809350)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Scripting.Dictionary SubKeys([MarshalAs(UnmanagedType.BStr)][In][Optional][DefaultParameterValue("")] string SubKey);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809351)]
		public virtual extern void DeleteSubKey([MarshalAs(UnmanagedType.BStr)][In] string SubKey);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetInterfaceSafetyOptions([In] int riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetInterfaceSafetyOptions([In] int riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}

	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("93806AAB-B36C-42FD-8EC3-CA5BD529B1AF")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class TelescopeClass : _Telescope, Telescope, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// DoesRefraction, like every property in this class, pairs a getter and a by-reference
		/// setter on one DispId.
		/// </summary>
		[SpecialName]
		[DispId(1745027096)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool get_DoesRefraction();

		[DispId(1745027096)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void set_DoesRefraction([In][Out] ref bool RHS1REF);

		/// <summary>
		/// The declination guide rate uses DispId 1745027091 and the right-ascension rate uses
		/// 1745027090. Each is shared only by its own getter and setter.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027091)]
		public virtual extern double get_GuideRateDeclination();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027091)]
		public virtual extern void set_GuideRateDeclination([In][Out] ref double RHS1REF);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027090)]
		public virtual extern double get_GuideRateRightAscension();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027090)]
		public virtual extern void set_GuideRateRightAscension([In][Out] ref double RHS1REF);

		/// <summary>
		/// SideOfPier crosses as the underlying int of PierSide, 0 for pierEast and 1 for pierWest.
		/// </summary>
		[DispId(1745027083)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern PierSide get_SideOfPier();

		[DispId(1745027083)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		public virtual extern void set_SideOfPier([In][Out] ref PierSide RHS1REF);

		[SpecialName]
		[DispId(1745027075)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool get_Tracking();

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027075)]
		public virtual extern void set_Tracking([In][Out] ref bool RHS1REF);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027074)]
		[SpecialName]
		public virtual extern DriveRates get_TrackingRate();

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027074)]
		public virtual extern void set_TrackingRate([In][Out] ref DriveRates RHS1REF);

		/// <summary>
		/// The method DispIds run consecutively, in declaration order, from 1610809399 for
		/// AbortSlew to 1610809421 for Unpark. Each id must match its member on the COM interface.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809399)]
		public virtual extern void AbortSlew();

		/// <summary>
		/// AxisRates returns its result as a Rate interface pointer for the chosen axis.
		/// </summary>
		[DispId(1610809400)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern Rate AxisRates([In] TelescopeAxes Axis);

		[DispId(1610809401)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool CanMoveAxis([In] TelescopeAxes Axis);

		/// <summary>
		/// CommandBlind, CommandBool and CommandString send the same BSTR command and differ only
		/// in their return: none, a bool, or a BSTR string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809402)]
		public virtual extern void CommandBlind([MarshalAs(UnmanagedType.BStr)][In] string Command);

		[DispId(1610809403)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool CommandBool([MarshalAs(UnmanagedType.BStr)][In] string Command);

		[DispId(1610809404)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string CommandString([MarshalAs(UnmanagedType.BStr)][In] string Command);

		/// <summary>
		/// The arguments come in the same right-ascension-then-declination order as
		/// SlewToCoordinates, and the result is a PierSide value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809405)]
		public virtual extern PierSide DestinationSideOfPier([In] double RightAscension, [In] double Declination);

		[DispId(1610809406)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void FindHome();

		/// <summary>
		/// CanMoveAxis takes the same TelescopeAxes value, so a caller can check an axis before
		/// passing a Rate here.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809407)]
		public virtual extern void MoveAxis([In] TelescopeAxes Axis, [In] double Rate);

		[DispId(1610809408)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Park();

		[DispId(1610809409)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void PulseGuide([In] GuideDirections Direction, [In] int Duration);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809410)]
		public virtual extern void SetPark();

		[DispId(1610809411)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetupDialog();

		/// <summary>
		/// The alt-az methods take Azimuth before Altitude, while the coordinate methods take
		/// RightAscension before Declination. Swapping two doubles still compiles, so argument
		/// order must be checked by hand.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809412)]
		public virtual extern void SlewToAltAz([In] double Azimuth, [In] double Altitude);

		[DispId(1610809413)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SlewToAltAzAsync([In] double Azimuth, [In] double Altitude);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809414)]
		public virtual extern void SlewToCoordinates([In] double RightAscension, [In] double Declination);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809415)]
		public virtual extern void SlewToCoordinatesAsync([In] double RightAscension, [In] double Declination);

		/// <summary>
		/// SlewToTarget, SlewToTargetAsync and SyncToTarget take no arguments, so any target they
		/// act on is held by the COM object rather than passed in.
		/// </summary>
		[DispId(1610809416)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SlewToTarget();

		[DispId(1610809417)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SlewToTargetAsync();

		[DispId(1610809418)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SyncToAltAz([In] double Azimuth, [In] double Altitude);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809419)]
		public virtual extern void SyncToCoordinates([In] double RightAscension, [In] double Declination);

		[DispId(1610809420)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SyncToTarget();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809421)]
		public virtual extern void Unpark();

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetInterfaceSafetyOptions([In] int riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetInterfaceSafetyOptions([In] int riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}

	/// <summary>
	/// ComSourceInterfaces names __Timer as the event source interface. The attribute takes a list
	/// of interface names ended by two null characters, and the class pairs it with __Timer_Event.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComSourceInterfaces("ACP.__Timer\0\0")]
	[Guid("C9C77EDC-E480-4382-BC6B-A0B52A0E3F03")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	public class TimerClass : _Timer, Timer, __Timer_Event, IObjectSafetyTLB.IObjectSafety
	{
		/// <summary>
		/// Interval is an int and Enabled a bool. Each getter and setter pair shares one DispId,
		/// 1745027073 and 1745027072 respectively.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027073)]
		public virtual extern int get_Interval();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		[DispId(1745027073)]
		public virtual extern void set_Interval([In][Out] ref int RHS1REF);

		[DispId(1745027072)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern bool get_Enabled();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027072)]
		[SpecialName]
		public virtual extern void set_Enabled([In][Out] ref bool RHS1REF);

		/// <summary>
		/// These two IObjectSafety methods are declared the same way as in FileDialogClass,
		/// ProfileClass and TelescopeClass.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void GetInterfaceSafetyOptions([In] int riid, [In] ref int pdwSupportedOptions, [In] ref int pdwEnabledOptions);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetInterfaceSafetyOptions([In] int riid, [In] int dwOptionsSetMask, [In] int dwEnabledOptions);
	}
}
