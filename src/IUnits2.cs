using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Melviren.ComponentSystem.Interop;

namespace Melviren.Units
{
	/// <summary>
	/// The CUEUnits interface
	/// </summary>
	
	public interface IUnits2
	{
        #region Methods for unit systems 

		/// <summary>
		/// Get the distinct unit systems defined within CUETools.
		/// </summary>
		/// <returns>A List containing the unit systems.</returns>
		ReadOnlyCollection<string> GetUnitSystems();
		/// <summary>
		/// Create a new unit system derived from an existing system known to 
		/// the CUEUnits library.
		/// </summary>
		/// <param name="newSystemName">The name of the new system.</param>
		/// <param name="initSystem">The conversion factors will be derived from this system.</param>
		void CreateNewUnitSystem(string newSystemName, string initSystem);
		/// <summary>
		/// Delete the unit system named [system].
		/// </summary>
		/// <param name="systemName">The name of the system to be removed.</param>
		void DeleteUnitSystem(string systemName);
		/// <summary>
		/// Rename a cli unit system.
		/// </summary>
		/// <param name="newSystemName">The new name of the System.</param>
		/// <param name="oldSystemName">The old name of the system.</param>
		/// <remarks>No guarantee that this command can be relied upon!</remarks>
		void RenameUnitSystem(string newSystemName, string oldSystemName);
		/// <summary>
		/// Set the Preferred unit system.
		/// </summary>
		/// <param name="unitSystemName">Must be one of the unit systems returned by GetUnitSystems().</param>
		void SetPreferredUnitSystem(string unitSystemName);
		/// <summary>
		/// Get the preferred unit system name.
		/// </summary>
		/// <returns>The name of the preferred unit system.</returns>
		string GetPreferredUnitSystem();
        #endregion

        #region Methods for self defined and existing internal units 

		/// <summary>
		/// Get the a list of quantity types for the dimenssion.
		/// </summary>
		/// <returns>An array of the quantity types for the dimenssion.</returns>
		ReadOnlyCollection<string> GetQuantityTypes();
		/// <summary>
		/// Get the units for the quantity name [quantityName] in the unit system [unitSystem].
		/// </summary>
		/// <param name="unitSystem">The unit system requesting the units from.</param>
		/// <param name="quantityName">The quantity name value.</param>
		/// <returns>The units within the unit system.</returns>
		string GetUnitsForSystem(string unitSystem, string quantityName);
		/// <summary>
		/// Get the units for the Preferred unit system for the quantity name named [quantityName] .
		/// </summary>
		/// <param name="quantityName">The name of the quantity in the unit system (i.e. SpecificHeat).</param>
		/// <returns>The units within the preferred unit system.</returns>
		string GetUnits(string quantityName);
		/// <summary>
		/// Set the units within the unit system for a quantity.
		/// </summary>
		/// <param name="unitSystem">The unit system for the quantity.</param>
		/// <param name="quantityName">The quantity you wish to set.</param>
		/// <param name="units">The units you wish to set.</param>
		/// <remarks>This method will ONLY set units for UNIT SYSTEMS, that is to say it cannot set units for quantity types</remarks>
		void SetUnitsForSystem(string unitSystem, string quantityName, string units);
        #endregion

        #region Methods for converting and reducing units

		/// <summary>
		/// Replace [origUnits] with a set expected for [quantity].
		/// </summary>
		/// <param name="origUnits">The original units value.</param>
		/// <returns>The reduced units value.</returns>
		/// <remarks>In most cases calling this method may be more appropiate than using ReduceToBaseUnits().</remarks>
		string ReduceUnits(string origUnits);
        /// <summary>
        /// Get the base units value for the units passed in using the preferred unit
        /// system.
        /// </summary>
        /// <param name="origUnits">The original units value.</param>
        /// <returns>The base units value.</returns>
        string ReduceToBaseUnits(string origUnits);
		/// <summary>
		/// Get all common units for a quantity name.
		/// </summary>
		/// <param name="quantityName">The dimensionality of the units</param>
		/// <returns>An array of all common units for the dimension.</returns>
		ReadOnlyCollection<string> GetCommonUnits(string quantityName);
		/// <summary>
		/// Get the quantity type from the units entered.
		/// </summary>
		/// <param name="units">The units you wish to find the quantity type for.</param>
		/// <returns>The name of the quantity type of units or empty.</returns>
		string GetQuantityTypeFromUnits(string units);
		/// <summary>
		/// Gets the quantity types for a units.
		/// </summary>
		/// <param name="units">The units to find the quantity types for.</param>
		/// <returns>An array of all the quantity types matching the units.</returns>
		ReadOnlyCollection<string> GetQuantityTypesFromUnits(string units);
		/// <summary>
		/// Convert the value for fromUnits to toUnits.
		/// </summary>
		/// <param name="value">The value from the originating quantity.</param>
		/// <param name="fromUnits">The value of the originating units.</param>
		/// <param name="toUnits">The destination units, if this is empty or null this function reverts to base units within the same unit system.</param>
		/// <returns>The converted value of [from] in [to]</returns>
		double Convert(double value, string fromUnits, string toUnits);
		/// <summary>
		/// Returns the multiplier and offset to compute the [from] to [to].
		/// </summary>
		/// <param name="fromUnits">The value of the originating units.</param>
		/// <param name="toUnits">The value of the destination units.</param>
		/// <param name="multiplier">The output multiplier factor.</param>
		/// <param name="offset">The output offset factor.</param>
		void GetConversionFactors(string fromUnits, string toUnits, out double multiplier, out double offset);
        #endregion

        #region Methods for generating dimensions and units from each other

		/// <summary>
		/// Get the dimensionality of a unit.
		/// </summary>
		/// <param name="units">The units to calculate the dimensionality for.</param>
		/// <returns>A Dimension object containing the dimensionality of a unit.</returns>
		Dimension GetDimensionsFromUnits(string units);
		/// <summary>
		/// Get the units for a given dimension.
		/// </summary>
		/// <param name="dimension">The dimensionality of the units.</param>
		/// <returns>The units for the dimenssionality, or Dimension object.</returns>
		string GetUnitsFromDimensions(Dimension dimension);
        #endregion

	}
}
