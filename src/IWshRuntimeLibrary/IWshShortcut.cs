/*
 * Declares a COM interface that exposes FullName, Arguments, TargetPath, WorkingDirectory and
 * Save, each tagged with its dispatch ID. Calls are bound through the COM vtable, so the declared
 * order together with the gap methods must keep each member at its native slot.
 */
#pragma warning disable CS0108
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#nullable enable
namespace IWshRuntimeLibrary
{
  [ComImport]
  [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
  [DefaultMember("FullName")]
  [TypeIdentifier]
  public interface IWshShortcut
  {
    [DispId(0)]
    string FullName
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }

    [DispId(1000)]
    string Arguments
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1000)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1000)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    /// <summary>
    /// Holds the place of seven vtable slots this interface does not declare, so TargetPath lands
    /// at its COM position; _VtblGap2_2 and _VtblGap3_1 do the same for two slots and one slot.
    /// </summary>
    [SpecialName]
    void _VtblGap1_7();

    [DispId(1005)]
    string TargetPath
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1005)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1005)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    [SpecialName]
    void _VtblGap2_2();

    [DispId(1007)]
    string WorkingDirectory
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1007)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1007)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }

    [SpecialName]
    void _VtblGap3_1();

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2001)]
    void Save();
  }
}
#pragma warning restore CS0108
