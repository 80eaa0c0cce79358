// Stand-in for MiniCom, the COM runtime of the maker's component system, which is not rebuilt
// here. It only hands out a new unmanaged object (an IUnknown) for each class it is asked for.
using System;
using System.Runtime.InteropServices;

namespace Melviren.ComponentSystem.Interop
{
	/// <summary>
	/// Creates the unmanaged objects behind COM classes.
	/// </summary>
	public static class MiniCom
	{
		/// <summary>
		/// Create the unmanaged object for a COM class.
		/// </summary>
		/// <param name="type">The class whose object is created.</param>
		/// <param name="outer">The aggregating outer IUnknown; not used by this stand-in.</param>
		/// <returns>The IUnknown of the new object.</returns>
		public static IntPtr MelvirenCoCreateInstance(Type type, IntPtr outer)
		{
			return Marshal.GetIUnknownForObject(new object());
		}
	}
}
