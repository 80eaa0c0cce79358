using System;
using Melviren.Units;

namespace Melviren.Units.Example
{
	/// <summary>
	/// Creates a CUEUnits and prints its unit systems, a few conversions, a reduction and a quantity type.
	/// </summary>
	class Program
	{
		static void Main()
		{
			IUnits2 units = new CUEUnits();
			Console.WriteLine("Unit systems: {0} (preferred: {1})",
				string.Join(", ", units.GetUnitSystems()), units.GetPreferredUnitSystem());
			Console.WriteLine("1 foot = {0} m", units.Convert(1, "foot", "m"));
			Console.WriteLine("100 C = {0} F", units.Convert(100, "C", "F"));
			Console.WriteLine("30 psi = {0} {1}", units.Convert(30, "psi", ""), units.GetUnits("Pressure"));
			Console.WriteLine("N m^-2 reduces to {0}, in base units {1}", units.ReduceUnits("N m^-2"), units.ReduceToBaseUnits("N m^-2"));
			Console.WriteLine("Quantity type of BTU lb^-1 F^-1: {0}", units.GetQuantityTypeFromUnits("BTU lb^-1 F^-1"));
		}
	}
}
