using System;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem.Interop;
using Melviren.Units;

namespace Melviren.Units
{
	/// <summary>
	/// Provides access to the CUEUnits C functionality. This is ported to 
	/// managed code from the CUELibaryInteraction <c>CCUnits</c> class. 
	/// The provided functionality does not include the <c>CUEQuantityType</c> and
	/// <c>CCUnit</c> CUELibraryInteraction classes as these are available using the
	/// string of the type or unit.
	/// </summary>
	[Guid("8e32dc53-2d9b-4105-9cb8-338c6e24b428")]
    public class CUEUnits
        : _CUEUnitsClass
	{
		/// <summary>
		/// The creation callback is registered once per type, before any instance exists, so COM
		/// creation of this class goes through MiniCom instead of the default factory.
		/// </summary>
		static CUEUnits()
		{
			ExtensibleClassFactory.RegisterObjectCreationCallback(
							new ObjectCreationDelegate(ClassFactoryCreateObjectDelegate));
		}

		private static IntPtr ClassFactoryCreateObjectDelegate(IntPtr aggr)
		{
			// The aggregating outer pointer is ignored and IntPtr.Zero is passed, so this object
			// is always created without aggregation.
			return MiniCom.MelvirenCoCreateInstance(typeof(CUEUnits), IntPtr.Zero);
		}

        #region Constructor

        /// <summary>
        /// Do not inherit from this class or call its constructor directly unless you *really* know what you are doing.
        /// </summary>
        /// <remarks>
        /// Constructor.
        /// </remarks>
        public CUEUnits()
        {
        }

        #endregion // Constructor

	}
}
