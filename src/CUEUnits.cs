using System;
using System.Collections.ObjectModel;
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
        : _CUEUnitsClass, IUnits2
	{
		/// <summary>
		/// The unit calls are made by CUEUnitsViaPInvoke; a COM class cannot carry them.
		/// </summary>
		private readonly CUEUnitsViaPInvoke viaPInvoke;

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
            viaPInvoke = new CUEUnitsViaPInvoke();
        }

        #endregion // Constructor

        #region IUnits2 Members

        public ReadOnlyCollection<string> GetUnitSystems()
        {
            return viaPInvoke.GetUnitSystems();
        }

        public void CreateNewUnitSystem(string newSystemName, string initSystem)
        {
            viaPInvoke.CreateNewUnitSystem(newSystemName, initSystem);
        }

        public void DeleteUnitSystem(string systemName)
        {
            viaPInvoke.DeleteUnitSystem(systemName);
        }

        public void RenameUnitSystem(string newSystemName, string oldSystemName)
        {
            viaPInvoke.RenameUnitSystem(newSystemName, oldSystemName);
        }

        public void SetPreferredUnitSystem(string unitSystemName)
        {
            viaPInvoke.SetPreferredUnitSystem(unitSystemName);
        }

        public string GetPreferredUnitSystem()
        {
            return viaPInvoke.GetPreferredUnitSystem();
        }

        public ReadOnlyCollection<string> GetQuantityTypes()
        {
            return viaPInvoke.GetQuantityTypes();
        }

        public string GetUnitsForSystem(string unitSystem, string quantityName)
        {
            return viaPInvoke.GetUnitsForSystem(unitSystem, quantityName);
        }

        public string GetUnits(string quantityName)
        {
            return viaPInvoke.GetUnits(quantityName);
        }

        public void SetUnitsForSystem(string unitSystem, string quantityName, string units)
        {
            viaPInvoke.SetUnitsForSystem(unitSystem, quantityName, units);
        }

        public string ReduceUnits(string origUnits)
        {
            return viaPInvoke.ReduceUnits(origUnits);
        }

        public string ReduceToBaseUnits(string origUnits)
        {
            return viaPInvoke.ReduceToBaseUnits(origUnits);
        }

        public ReadOnlyCollection<string> GetCommonUnits(string quantityName)
        {
            return viaPInvoke.GetCommonUnits(quantityName);
        }

        public string GetQuantityTypeFromUnits(string units)
        {
            return viaPInvoke.GetQuantityTypeFromUnits(units);
        }

        public ReadOnlyCollection<string> GetQuantityTypesFromUnits(string units)
        {
            return viaPInvoke.GetQuantityTypesFromUnits(units);
        }

        public double Convert(double value, string fromUnits, string toUnits)
        {
            return viaPInvoke.Convert(value, fromUnits, toUnits);
        }

        public void GetConversionFactors(string fromUnits, string toUnits, out double multiplier, out double offset)
        {
            viaPInvoke.GetConversionFactors(fromUnits, toUnits, out multiplier, out offset);
        }

        public Dimension GetDimensionsFromUnits(string units)
        {
            return viaPInvoke.GetDimensionsFromUnits(units);
        }

        public string GetUnitsFromDimensions(Dimension dimension)
        {
            return viaPInvoke.GetUnitsFromDimensions(dimension);
        }

        #endregion // IUnits2 Members

	}
}
