using System.Runtime.InteropServices;

namespace Obrotro.CCM.ClientLibrary ;

/// <summary>
///     Structure containing name/value pair definitions
/// </summary>
/// <remarks>
///     CDF: Confidential
/// </remarks>
[StructLayout(LayoutKind.Sequential, Pack = 1, Size = 8)]
public struct CCM_Name_Value_Pair
{
    /// <summary>
    /// Laid out with Pack = 1 and a fixed Size of 8, so each field sits at the offset its trailing
    /// comment gives; the two pointer-sized strings fit that total only under 32-bit marshaling.
    /// </summary>
    public byte NameLength;      // 1
    public byte ValueLength;     // 1

    /// <summary>
    /// Padding that keeps Name on a 4-byte boundary; removing it shifts every later field.
    /// </summary>
    private readonly ushort _reserved;  // 2

    [MarshalAs(UnmanagedType.LPStr)] public string Name;   // 4
    [MarshalAs(UnmanagedType.LPStr)] public string Value;  // 8
}

/// <remarks>
///     CDF: Confidential
/// </remarks>
public enum RectType
{
    RC_REGION, // (default) region, window pixel coordinates
}
