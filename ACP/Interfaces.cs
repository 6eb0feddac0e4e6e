/*
 * Declares COM interop bindings for an external automation server's speech, weather-setup and
 * timer objects, plus a .NET delegate shaped like the timer's Tick callback. No method has a
 * managed body. The runtime forwards each call to the COM object the interface is cast from.
 */
namespace ACP
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// No InterfaceType is given, so this is a dual interface and calls bind through vtable slots
    /// in declaration order. Reordering or inserting members would call the wrong server method.
    /// </summary>
    [ComImport, TypeLibType(4304), Guid("F382CC83-4BFF-4AA4-B82F-E577BF91E104")]
    public interface _Voice
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030005)]
        void Speak([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030006)]
        void SpeakSync([In, MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)]
        void SpeakConstellation([In, MarshalAs(UnmanagedType.BStr)] string Abbrev);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030008)]
        void SpeakConstellationSync([In, MarshalAs(UnmanagedType.BStr)] string Abbrev);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)]
        void SpeakDegrees([In] double Degrees);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000a)]
        void SpeakDegreesSync([In] double Degrees);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        void SpeakHours([In] double Hours);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        void SpeakHoursSync([In] double Hours);
    }

    [ComImport, TypeLibType(4304), Guid("766763FA-FA47-4A4D-83BF-F08FED67B725")]
    public interface _Weather
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030011)]
        void SetupDialog();
    }

    /// <summary>
    /// InterfaceType(2) makes this dispatch-only, so Tick is invoked by DispId 1 rather than by
    /// vtable slot.
    /// </summary>
    [ComImport, InterfaceType(2), Guid("D8A5F7CA-1CF2-4DFD-8650-F62941582209"), TypeLibType(4240)]
    public interface __Timer
    {
        /// <summary>
        /// PreserveSig keeps a failing HRESULT from being turned into an exception.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void Tick();
    }

    /// <summary>
    /// Matches Tick's signature, with no arguments and no result, and ComVisible(false) hides it
    /// from COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void __Timer_TickEventHandler();
}
