using System.Runtime.InteropServices;

namespace Melviren.Units
{
	/// <summary>
	/// The COM class that CUEUnits extends. Its unmanaged object is created by the callback
	/// that CUEUnits registers, so it carries no members of its own.
	/// </summary>
	[ComImport]
	[Guid("8e32dc53-2d9b-4105-9cb8-338c6e24b428")]
	public class _CUEUnitsClass
	{
	}
}
