using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;
using System.Xml.XPath;
using Microsoft.VisualC;
using GameProjectTexture;

namespace std
{
	[DebugInfoInPDB]
	[MiscellaneousBits(64)]
	[NativeCppClass]
	internal struct NativeBlob
	{
		/// <summary>
		/// The body is empty, so no bytes move and a call leaves the target unchanged.
		/// </summary>
		[SpecialName]
		public static unsafe void CopyFrom(NativeBlob* target, NativeBlob* source)
		{
		}
	}
}
