/*
 * Checks what IUnits2 does through CUEUnits against the unit data in stubs/: unit systems,
 * quantity types, conversions, reductions and dimensions, then the inputs that must throw
 * CUEUnitsException. The constructor points AWP_ROOT211 at stubs/ before building the converter.
 * Changes a test makes, such as a new preferred system, are not undone by that test and rely on
 * the next construction starting over.
 */
using System;
using System.IO;
using Melviren.Units;
using Xunit;

namespace Melviren.Units.Tests
{
	/// <summary>
	/// What IUnits2 does through CUEUnits, then the rules and error paths it rests on. The native
	/// library's state is global: all tests are in this one class, so xunit runs them one at a time,
	/// and each starts from a fresh CUEUnits that loads the data in stubs/.
	/// </summary>
	public class CUEUnitsTests
	{
		/// <summary>
		/// Climbs five folders from the test assembly, which fits an output folder such as
		/// tests/Melviren.Units.Tests/bin/Debug/&lt;framework&gt;; a deeper or shallower output
		/// folder misses stubs/.
		/// </summary>
		private static readonly string stubsDir = Path.GetFullPath(Path.Combine(
			Path.GetDirectoryName(typeof(CUEUnitsTests).Assembly.Location), "..", "..", "..", "..", "..", "stubs"));

		private readonly IUnits2 units;

		public CUEUnitsTests()
		{
			// Set before construction, because the last test shows that this variable decides
			// where the data is found, and that test leaves it pointing at a deleted folder.
			Environment.SetEnvironmentVariable("AWP_ROOT211", stubsDir);
			units = new CUEUnits();
		}

		[Fact]
		public void CreatesTheConverterWithItsData()
		{
			Assert.IsAssignableFrom<_CUEUnitsClass>(units);
			Assert.Equal("SI", units.GetPreferredUnitSystem());
		}

		[Fact]
		public void CreatesRenamesAndDeletesUnitSystems()
		{
			Assert.Equal(new[] { "SI", "English" }, units.GetUnitSystems());
			units.CreateNewUnitSystem("Mine", "English");
			units.RenameUnitSystem("Yours", "Mine");
			Assert.Equal(new[] { "SI", "English", "Yours" }, units.GetUnitSystems());
			Assert.Equal("psi", units.GetUnitsForSystem("Yours", "Pressure"));
			units.DeleteUnitSystem("Yours");
			Assert.Equal(new[] { "SI", "English" }, units.GetUnitSystems());
		}

		[Fact]
		public void SetsThePreferredUnitSystem()
		{
			units.SetPreferredUnitSystem("English");
			Assert.Equal("English", units.GetPreferredUnitSystem());
		}

		[Fact]
		public void GetsAndSetsTheUnitsOfAQuantity()
		{
			Assert.Contains("SpecificHeat", units.GetQuantityTypes());
			Assert.Equal("BTU lb^-1 F^-1", units.GetUnitsForSystem("English", "SpecificHeat"));
			units.SetUnitsForSystem("SI", "Pressure", "kPa");
			Assert.Equal("kPa", units.GetUnits("Pressure"));
		}

		[Fact]
		public void ReducesUnitsInThePreferredSystem()
		{
			// Both reductions follow the preferred system: base units become lb, foot and s, and
			// ReduceUnits then matches the result to the named Pressure unit.
			units.SetPreferredUnitSystem("English");
			Assert.Equal("lb foot^-1 s^-2", units.ReduceToBaseUnits("N m^-2"));
			Assert.Equal("psi", units.ReduceUnits("N m^-2"));
		}

		[Fact]
		public void GetsTheCommonUnitsOfAQuantityType()
		{
			Assert.Equal(new[] { "Pa", "kPa", "psi" }, units.GetCommonUnits("Pressure"));
		}

		[Fact]
		public void FindsQuantityTypesFromUnits()
		{
			Assert.Equal("Force", units.GetQuantityTypeFromUnits("lbf"));
			Assert.Equal(new[] { "Energy" }, units.GetQuantityTypesFromUnits("N m"));
		}

		[Fact]
		public void ConvertsValuesAndGivesConversionFactors()
		{
			double multiplier, offset;
			// The third argument of Assert.Equal is the number of decimal places compared.
			Assert.Equal(24, units.Convert(2, "foot", "in"), 9);
			// Worked through the factors, F = C * 1.8 + 32, so 100 C gives 212 F.
			units.GetConversionFactors("C", "F", out multiplier, out offset);
			Assert.Equal(1.8, multiplier, 9);
			Assert.Equal(32, offset, 9);
		}

		[Fact]
		public void ConvertsBetweenDimensionsAndUnitsInDimensionOrder()
		{
			Dimension force = units.GetDimensionsFromUnits("N");
			Assert.Equal(new Dimension { mass = 1, length = 1, time = -2 }, force);
			Assert.Equal("kg m s^-2", units.GetUnitsFromDimensions(force));
			Dimension other = units.GetDimensionsFromUnits("USD sr^0.5 A mol^-1");
			Assert.Equal(new Dimension { chemicalAmount = -1, current = 1, solidAngle = 0.5f, money = 1 }, other);
			// Output follows the Dimension order, not the input order, and keeps fractional
			// exponents such as 0.5.
			Assert.Equal("mol^-1 A sr^0.5 USD", units.GetUnitsFromDimensions(other));
		}

		[Fact]
		public void FailsForUnknownAndMismatchedUnits()
		{
			Assert.Throws<CUEUnitsException>(() => units.Convert(1, "furlong", "m"));
			Assert.Throws<CUEUnitsException>(() => units.Convert(1, "kg", "m"));
			Assert.Throws<CUEUnitsException>(() => units.GetDimensionsFromUnits("m^x"));
			Assert.Throws<CUEUnitsException>(() => units.ReduceUnits("furlong"));
			Assert.Throws<CUEUnitsException>(() => units.SetUnitsForSystem("SI", "Pressure", "kg"));
			Assert.Throws<CUEUnitsException>(() => units.GetCommonUnits("Nothing"));
		}

		[Fact]
		public void RefusesUnknownAndDuplicateUnitSystems()
		{
			Assert.Throws<CUEUnitsException>(() => units.CreateNewUnitSystem("English", "SI"));
			Assert.Throws<CUEUnitsException>(() => units.CreateNewUnitSystem("Mine", "Nothing"));
			Assert.Throws<CUEUnitsException>(() => units.DeleteUnitSystem("Nothing"));
			Assert.Throws<CUEUnitsException>(() => units.SetPreferredUnitSystem("Nothing"));
			Assert.Throws<CUEUnitsException>(() => units.GetUnitsForSystem("SI", "Nothing"));
			Assert.Throws<CUEUnitsException>(() => units.SetUnitsForSystem("Pressure", "Pressure", "Pa"));
			// The failed calls above leave the list of systems unchanged.
			Assert.Equal(new[] { "SI", "English" }, units.GetUnitSystems());
		}

		[Fact]
		public void AppliesTheDimensionlessRules()
		{
			Assert.Equal("Dimensionless", units.GetQuantityTypeFromUnits(""));
			// Units that cancel out give an empty quantity type here, while the plural lookup
			// below reports them as Dimensionless, as it does for null.
			Assert.Equal("", units.GetQuantityTypeFromUnits("m m^-1"));
			Assert.Equal(new[] { "Dimensionless" }, units.GetQuantityTypesFromUnits(null));
			Assert.Equal(new[] { "Dimensionless" }, units.GetQuantityTypesFromUnits("m m^-1"));
		}

		[Fact]
		public void ConvertsToThePreferredUnitsForAnEmptyTarget()
		{
			units.SetPreferredUnitSystem("English");
			// An empty target means the preferred system's unit for the source's quantity type:
			// 100 kPa in English gives about 14.5038 psi. "kg s" has no quantity type, so a null
			// target fails.
			Assert.Equal(14.503773773, units.Convert(100, "kPa", ""), 6);
			Assert.Throws<CUEUnitsException>(() => units.Convert(1, "kg s", null));
		}

		[Fact]
		public void RewritesFtBeforeASpaceOrAnExponent()
		{
			double multiplier, offset;
			CUEUnitsException converting = Assert.Throws<CUEUnitsException>(() => units.Convert(1, "ft s", "ft^2 s ft"));
			// Only "ft" followed by a space or "^" becomes "foot"; the trailing "ft" stays, as the
			// error message shows.
			Assert.Contains("from units: foot s to units: foot^2 s ft.", converting.Message);
			CUEUnitsException factors = Assert.Throws<CUEUnitsException>(
				() => units.GetConversionFactors("ft s", "ft^2", out multiplier, out offset));
			Assert.Contains("from units: foot s to units: foot^2.", factors.Message);
		}

		[Fact]
		public void AppliesATemperatureOffsetOnlyToALoneUnit()
		{
			double multiplier, offset;
			Assert.Equal(212, units.Convert(100, "C", "F"), 9);
			// Inside a compound unit, C to K is a pure ratio of 1 with no offset.
			units.GetConversionFactors("J kg^-1 C^-1", "J kg^-1 K^-1", out multiplier, out offset);
			Assert.Equal(1, multiplier, 9);
			Assert.Equal(0, offset, 9);
		}

		[Fact]
		public void ReducesUnitsOfNoQuantityTypeToBaseUnits()
		{
			// "g s" matches no quantity type, so it falls back to base units.
			Assert.Equal("kg s", units.ReduceUnits("g s"));
		}

		[Fact]
		public void FindsTheDataFolderInSearchOrderAndFailsWithoutIt()
		{
			string thirdParty = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			string include = Directory.CreateDirectory(Path.Combine(thirdParty, "CFXUnits", "1.0.0", "include")).FullName;
			File.Copy(Path.Combine(stubsDir, "commonfiles", "UnitsLibrary", "units.txt"), Path.Combine(include, "units.txt"));
			Environment.SetEnvironmentVariable("AWP_ROOT211", thirdParty);
			try
			{
				// With only AWP_ROOT211 pointing at the third-party layout, the data is not found
				// and the converter throws.
				Assert.Throws<CUEUnitsException>(() => new CUEUnits().GetUnitSystems());
				// MELMEDEX_NUNIT together with ALBION_THIRDPARTY makes the CFXUnits/1.0.0/include
				// folder searched.
				Environment.SetEnvironmentVariable("MELMEDEX_NUNIT", "1");
				Environment.SetEnvironmentVariable("ALBION_THIRDPARTY", thirdParty);
				Assert.Equal("SI", new CUEUnits().GetPreferredUnitSystem());
			}
			finally
			{
				// Cleared so later tests search by AWP_ROOT211 alone again.
				Environment.SetEnvironmentVariable("MELMEDEX_NUNIT", null);
				Environment.SetEnvironmentVariable("ALBION_THIRDPARTY", null);
				Directory.Delete(thirdParty, true);
			}
		}
	}
}
