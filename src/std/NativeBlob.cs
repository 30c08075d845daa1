/*
 * A native-layout struct whose pointer-based CopyFrom has an empty body.
 */
using System.Runtime.CompilerServices;
using Microsoft.VisualC;

namespace std
{
	[DebugInfoInPDB]
	[MiscellaneousBits(64)]
	[NativeCppClass]
	internal struct NativeBlob
	{
		[SpecialName]
		public static unsafe void CopyFrom(NativeBlob* target, NativeBlob* source)
		{
		}
	}
}
