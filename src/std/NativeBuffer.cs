using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;
using GameProjectTexture;

namespace std
{
	/// <summary>
	/// The sequential layout with a fixed size of 32 bytes must stay unchanged for native code that
	/// uses this struct.
	/// </summary>
	[NativeCppClass]
	[MiscellaneousBits(64)]
	[DebugInfoInPDB]
	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size=32)]
	internal struct NativeBuffer
	{
		/// <summary>
		/// This only passes the pointer to Module1.releaseBuffer and does nothing else with the buffer.
		/// </summary>
		[SpecialName]
		public static unsafe void ReleaseBuffer(NativeBuffer* buffer)
		{
            Module1.releaseBuffer(buffer);
		}
	}
}
