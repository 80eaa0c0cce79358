using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

namespace Melviren.Units
{
    public class CUEUnitsViaPInvoke
        : IUnits2
    {
        #region Constants
        const int MAX_STRING_LENGTH = 1024; 
        #endregion

        #region CUEUnitsLibrary
        class CUEUnitsLibrary
        {
            [DllImport("libCUEUnits.dll")]
            internal extern static int unitsInitializeDir([MarshalAs(UnmanagedType.LPStr)] string unitsDataDir); 
            [DllImport("libCUEUnits.dll")]
            internal extern static int createNewUnitSystem([MarshalAs(UnmanagedType.LPStr)] string newSystem, [MarshalAs(UnmanagedType.LPStr)] string initSystem);
            [DllImport("libCUEUnits.dll")]
            internal extern static int deleteUnitSystem([MarshalAs(UnmanagedType.LPStr)]string system);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getUnitSystemNames(out IntPtr pSystemNamesArray, out int numOfSystems);
            [DllImport("libCUEUnits.dll")]
            internal extern static int setPrefUnitSystem([MarshalAs(UnmanagedType.LPStr)] string unitSystem);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getPrefUnitSystem(StringBuilder unitSystem);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getUnitsFor([MarshalAs(UnmanagedType.LPStr)] string system, [MarshalAs(UnmanagedType.LPStr)] string quantity, StringBuilder units);
            [DllImport("libCUEUnits.dll")]
            internal extern static int setUnitsFor([MarshalAs(UnmanagedType.LPStr)] string system, [MarshalAs(UnmanagedType.LPStr)]string quantity, [MarshalAs(UnmanagedType.LPStr)]string units);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getQuantityTypes(out IntPtr pQuantityTypesArray, out int numOfQuantityTypes);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getCommonUnits([MarshalAs(UnmanagedType.LPStr)] string quantityType, out IntPtr pUnitsArray, out int numOfUnits);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getQuantityTypeFromUnits([MarshalAs(UnmanagedType.LPStr)] string units, StringBuilder quantityType);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getQuantityTypesFromUnits([MarshalAs(UnmanagedType.LPStr)] string units, out IntPtr pQuantityTypesArray, out int numOfQuantityTypes);
            [DllImport("libCUEUnits.dll")]
            internal extern static int convertI([MarshalAs(UnmanagedType.LPStr)] string fromUnits, [MarshalAs(UnmanagedType.LPStr)] string toUnits, double value, out double toValue);
            [DllImport("libCUEUnits.dll")]
            internal extern static int getConversionFactors([MarshalAs(UnmanagedType.LPStr)] string fromUnits, [MarshalAs(UnmanagedType.LPStr)] string toUnits, out double mult, out double add);
            [DllImport("libCUEUnits.dll")]
            internal extern static int unitsFromDims(float[] dimensions,StringBuilder units);
            [DllImport("libCUEUnits.dll")]
            internal extern static int dimsFromUnits([MarshalAs(UnmanagedType.LPStr)] string units,float[] dimensions);
            [DllImport("libCUEUnits.dll")]
            internal extern static void freeMem(IntPtr stringArray, int size);
        } 
        #endregion

        #region Constructor
        /// <summary>
        /// Create a connection to the native C implementation.
        /// </summary>
        /// <remarks>
        /// This is a private implementation, don't use any unit convertors other than CUEUnits.
        /// </remarks>
        public CUEUnitsViaPInvoke()
        {
            // The return code is ignored, so a wrong or empty directory does not stop
            // construction; the failure only shows up later, when other calls return 0 and throw.
            CUEUnitsLibrary.unitsInitializeDir(getCUEUnitsDirectory());       
        }

        #endregion  

        #region Public Methods
        /// <summary>
        /// Get the distinct unit systems defined within CUETools.
        /// </summary>
        /// <returns>An array containing the unit systems.</returns>
        public ReadOnlyCollection<string> GetUnitSystems()
        {
            int unitSystemCount = 0;
            IntPtr stringArray = IntPtr.Zero;
            // Every native call reports failure by returning 0, and each wrapper turns that into a
            // CUEUnitsException.
            if (CUEUnitsLibrary.getUnitSystemNames(out stringArray,out unitSystemCount) == 0)
            {
                throw new CUEUnitsException("Failed to get unit systems.");
            }
            string[] unitSystems = marshalNativeStringArrayToManagedStringArray(stringArray, unitSystemCount);
            // The native arrays are freed only after every string has been copied into managed
            // memory. If marshalling throws, this call never runs and the native array is not
            // freed.
            freeUpNativeData(stringArray, unitSystemCount);

            return new ReadOnlyCollection<string>(unitSystems);  
        }
        
        /// <summary>
        /// Create a new unit system derived from an existing system known to 
        /// the CUEUnits library.
        /// </summary>
        /// <param name="newSystemName">The name of the new system.</param>
        /// <param name="initSystem">The conversion factors will be derived from this system.</param>
        public void CreateNewUnitSystem(string newSystemName, string initSystem)
        {
            if (newSystemName == null)
            {
                throw new ArgumentNullException("newSystemName");
            }
            if (initSystem == null)
            {
                throw new ArgumentNullException("initSystem");
            }

            if (CUEUnitsLibrary.createNewUnitSystem(newSystemName, initSystem) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to create new unit system: {0} based on unit system: {1}.",
                                               newSystemName, initSystem));
            }
        }

        /// <summary>
        /// Delete the unit system named [system].
        /// </summary>
        /// <param name="systemName">The name of the system to be removed.</param>
        public void DeleteUnitSystem(string systemName)
        {
            if (systemName == null)
            {
                throw new ArgumentNullException("systemName");
            }

            if (CUEUnitsLibrary.deleteUnitSystem(systemName) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to delete unit system: {0}.", systemName));
            }
        }

        /// <summary>
        /// Rename a cli unit system.
        /// </summary>
        /// <param name="newSystemName">The new name of the System.</param>
        /// <param name="oldSystemName">The old name of the system.</param>
        /// <remarks>No guarantee that this command can be relied upon!</remarks>
        public void RenameUnitSystem(string newSystemName, string oldSystemName)
        {
            if (newSystemName == null)
            {
                throw new ArgumentNullException("newSystemName");
            }
            if (oldSystemName == null)
            {
                throw new ArgumentNullException("oldSystemName");
            }

            // Not entirely sure if this will work since renaming
            // a lib may cause problems if the was another lib with
            // the same name already (lets hope not)
            CreateNewUnitSystem(newSystemName, oldSystemName);
            DeleteUnitSystem(oldSystemName);
        }

        /// <summary>
        /// Set the Preferred unit system.
        /// </summary>
        /// <param name="unitSystemName">Must be one of the unit systems returned by GetUnitSystems().</param>
        public void SetPreferredUnitSystem(string unitSystemName)
        {
            if (unitSystemName == null)
            {
                throw new ArgumentNullException("unitSystemName");
            }

            if (CUEUnitsLibrary.setPrefUnitSystem(unitSystemName) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to set preferred unit system: {0}.", unitSystemName));
            }
        }

        /// <summary>
        /// Get the preferred unit system.
        /// </summary>
        /// <returns>The name of the preferred unit system.</returns>
        public string GetPreferredUnitSystem()
        {
            // The native call writes into this buffer without being told its length, so
            // MAX_STRING_LENGTH must be at least as large as any name the library returns.
            StringBuilder sb = new StringBuilder(MAX_STRING_LENGTH);
            if (CUEUnitsLibrary.getPrefUnitSystem(sb) == 0)
            {
                throw new CUEUnitsException("Failed to get preferred unit system.");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Get the a list of quantity types for the dimenssion.
        /// </summary>
        /// <returns>An array of the quantity types for the dimenssion.</returns>
        public ReadOnlyCollection<string> GetQuantityTypes()
        {
            int qtyTypeCount = 0;
            IntPtr stringArray = IntPtr.Zero;
            if (CUEUnitsLibrary.getQuantityTypes(out stringArray,out qtyTypeCount) == 0)
            {
                throw new CUEUnitsException("Failed to get quantity types.");
            }
            string[] qtys = marshalNativeStringArrayToManagedStringArray(stringArray, qtyTypeCount);
            freeUpNativeData(stringArray, qtyTypeCount);

            return new ReadOnlyCollection<string>(qtys); 
        }

        /// <summary>
        /// Get the units for the quantity name [quantityName] in the unit system [unitSystem].
        /// </summary>
        /// <param name="unitSystem">The unit system requesting the units from.</param>
        /// <param name="quantityName">The quantity name value.</param>
        /// <returns>The units within the unit system.</returns>
        public string GetUnitsForSystem(string unitSystem, string quantityName)
        {
            if (unitSystem == null)
            {
                throw new ArgumentNullException("unitSystem");
            }
            if (quantityName == null)
            {
                throw new ArgumentNullException("quantityName");
            }

            StringBuilder sb = new StringBuilder(MAX_STRING_LENGTH);
            if (CUEUnitsLibrary.getUnitsFor(unitSystem, quantityName, sb) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to get units for quantity: {0} form unit system: {1}.",
                                                quantityName, unitSystem));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Get the units for the Preferred unit system for the quantity name named [quantityName] .
        /// </summary>
        /// <param name="quantityName">The name of the quantity in the unit system (i.e. SpecificHeat).</param>
        /// <returns>The units within the preferred unit system.</returns>
        public string GetUnits(string quantityName)
        {
            if (quantityName == null)
            {
                throw new ArgumentNullException("quantityName");
            }

            string preferredUnitSystem = GetPreferredUnitSystem();
            return GetUnitsForSystem(preferredUnitSystem, quantityName);
        }
        
        /// <summary>
        /// Set the units within the unit system for a quantity.
        /// </summary>
        /// <param name="unitSystem">The unit system for the quantity.</param>
        /// <param name="quantityName">The quantity you wish to set.</param>
        /// <param name="units">The units you wish to set.</param>
        /// <remarks>This method will ONLY set units for UNIT SYSTEMS, that is to say it cannot set units for quantity types</remarks>
        public void SetUnitsForSystem(string unitSystem, string quantityName, string units)
        {
            if (unitSystem == null)
            {
                throw new ArgumentNullException("unitSystem");
            }
            if (quantityName == null)
            {
                throw new ArgumentNullException("quantityName");
            }
            if (units == null)
            {
                throw new ArgumentNullException("units");
            }

            if (CUEUnitsLibrary.setUnitsFor(unitSystem, quantityName, units) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to set units: {0} for quantity: {1} form unit system: {2}.",
                                                                                    units, quantityName, unitSystem));
            }
        }

        /// <summary>
        /// Replace [origUnits] with a set expected for [quantity].
        /// </summary>
        /// <param name="origUnits">The original units value.</param>
        /// <returns>The reduced units value.</returns>
        /// <remarks>In most cases calling this method may be more appropiate than using ReduceToBaseUnits().</remarks>
        public string ReduceUnits(string origUnits)
        {
            // This runs first and throws for units the library cannot parse, so invalid input
            // fails here before any quantity lookup.
            string baseUnits = ReduceToBaseUnits(origUnits);

            // A time unit is swapped for its base form "s" before the quantity lookup, so lookups
            // for time units always go through "s" rather than the spelling the caller gave.
            if (baseUnits == "s")
            {
                origUnits = baseUnits;
            }

            string qtyType = string.Empty;
            string reducedUnits = string.Empty;            
            try
            {
                qtyType = GetQuantityTypeFromUnits(origUnits);
            }
            catch (CUEUnitsException)
            { 
                // Units the library cannot classify still give a usable result, the base units
                // found above, instead of an exception.
                return baseUnits; 
            }

            if (string.IsNullOrEmpty(qtyType))
            {
                reducedUnits = baseUnits;
            }
            else
            {
                reducedUnits = GetUnits(qtyType);
                if (string.IsNullOrEmpty(reducedUnits))
                {
                    reducedUnits = baseUnits;
                }
            }
            return reducedUnits;
        }

        /// <summary>
        /// Get the base units value for the units passed in using the preferred unit
        /// system.
        /// </summary>
        /// <param name="origUnits">The original units value.</param>
        /// <returns>The base units value.</returns>
        public string ReduceToBaseUnits(string origUnits)
        {
            // We have to goto dimensions and back in order to go to base units.
            // ie, N-Ms-m cannot be directly converted to Pa, by GetPreferredUnits(),
            // we first need to get the quantityType of "Pressure" from units N-Ms-m
            // via GetDimensionsFrom units and then from dims to the preferred units
            // version of that quantity, in this case "Pa"
            
            // This call should throw an exception for invalid units.
            Dimension converDims = GetDimensionsFromUnits(origUnits);
            return GetUnitsFromDimensions(converDims);
        }

        /// <summary>
        /// Get all common units for a quantity name.
        /// </summary>
        /// <param name="quantityName">The dimensionality of the units</param>
        /// <returns>An array of all common units for the dimension.</returns>
        public ReadOnlyCollection<string> GetCommonUnits(string quantityName)
        {
            if (quantityName == null)
            {
                throw new ArgumentNullException("quantityName");
            }

            int unitCount = 0;
            IntPtr stringArray = IntPtr.Zero;
            if (CUEUnitsLibrary.getCommonUnits(quantityName, out stringArray,out unitCount) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to get common units for quantity: {0}.", quantityName));
            }
            string[] units = marshalNativeStringArrayToManagedStringArray(stringArray, unitCount);
            freeUpNativeData(stringArray, unitCount);

            return new ReadOnlyCollection<string>(units);
        }

        /// <summary>
        /// Get the quantity type from the units entered.
        /// </summary>
        /// <param name="units">The units you wish to find the quantity type for.</param>
        /// <returns>The name of the quantity type of units or empty.</returns>
        public string GetQuantityTypeFromUnits(string units)
        {
            // Null or empty units are reported as "Dimensionless" without calling the library.
            if (string.IsNullOrEmpty(units))
            {
                return "Dimensionless";
            }

            StringBuilder sb =  new StringBuilder(MAX_STRING_LENGTH);
            if (CUEUnitsLibrary.getQuantityTypeFromUnits(units, sb) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to get quantity type from units: {0}.", units));
            }

            return sb.ToString();            
        }

        /// <summary>
        /// Gets the quantity types for a units.
        /// </summary>
        /// <param name="units">The units to find the quantity types for.</param>
        /// <returns>An array of all the quantity types matching the units.</returns>
        public ReadOnlyCollection<string> GetQuantityTypesFromUnits(string units)
        {
            if (units == null)
            {
                units = string.Empty;
            }

            int qtyTypeCount = 0;
            IntPtr stringArray = IntPtr.Zero;
            if ( CUEUnitsLibrary.getQuantityTypesFromUnits(units, out stringArray,out qtyTypeCount) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to get quantity types from units: {0}.", units));
            }

            List<string> qtyTypes = new List<string>();
            // The native call has no quantity type for empty units, so "Dimensionless" is put
            // first here and only for empty input.
            if (string.IsNullOrEmpty(units))
            {
                qtyTypes.Add("Dimensionless");
            }
            string[] qtyTypesArray = marshalNativeStringArrayToManagedStringArray(stringArray, qtyTypeCount);
            qtyTypes.AddRange(qtyTypesArray);
            freeUpNativeData(stringArray, qtyTypeCount);
            

            // This check is placed seperatly because that is how CUEUnits handles
            // dimensionless quanties, it looks to see whether the dims are all 0 -
            // if they are it does not add the Dimensionless qty as a type which would
            // issue a Units pattern of Dimensionless which is NOT what should be returned.
            if (!string.IsNullOrEmpty(units) && isDimensionless(units))
            {
                qtyTypes.Add("Dimensionless");
            }

            return qtyTypes.AsReadOnly();
        }

        /// <summary>
        /// Convert the value for fromUnits to toUnits.
        /// </summary>
        /// <param name="value">The value from the originating quantity.</param>
        /// <param name="fromUnits">The value of the originating units.</param>
        /// <param name="toUnits">The destination units, if this is empty or null this function reverts to base units within the same unit system.</param>
        /// <returns>The converted value of [from] in [to]</returns>
        public double Convert(double value, string fromUnits, string toUnits)
        {
            if (fromUnits == null)
            {
                fromUnits = string.Empty;
            }
            if (toUnits == null)
            {
                toUnits = string.Empty;
            }

            // CUETools devs included "ft" as a substitute for foot, however their
            // parsing code is such that it cannot handle this in the same way that it handles
            // insects, inches or feet.
            fromUnits = handelFtUnits(fromUnits);
            toUnits = handelFtUnits(toUnits);
            double cValue = 0.0;


            // An empty target with a non-empty source means "convert to the preferred system's
            // units for this quantity"; when both are empty the empty strings go straight to the
            // native call.
            if ((toUnits == string.Empty) && (fromUnits != string.Empty))
            {
                string qtyType = GetQuantityTypeFromUnits(fromUnits);
                string preferedUnits = GetUnits(qtyType);
                if (string.IsNullOrEmpty(preferedUnits))
                {   // No preferred units available, so return same value.
                    // No conversion
                    throw new InvalidOperationException(string.Format("CUEUnits.Convert: Invalid toUnits: {0}",toUnits));
                }
                toUnits = preferedUnits;
            }

            if (CUEUnitsLibrary.convertI(fromUnits, toUnits, value, out cValue) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to convert the value: {0} from units: {1} to units: {2}.",
                                                                value, fromUnits, toUnits));
            }

            return cValue;
        }

        /// <summary>
        /// Returns the multiplier and offset to compute the [from] to [to].
        /// </summary>
        /// <param name="fromUnits">The value of the originating units.</param>
        /// <param name="toUnits">The value of the destination units.</param>
        /// <param name="multiplier">The output multiplier factor.</param>
        /// <param name="offset">The output offset factor.</param>
        public void GetConversionFactors(string fromUnits, string toUnits, out double multiplier, out double offset)
        {
            if (fromUnits == null)
            {
                fromUnits = string.Empty;
            }
            if (toUnits == null)
            {
                toUnits = string.Empty;
            }

            // CUETools devs included "ft" as a substitute for foot, however their
            // parsing code is such that it cannot handle this in the same way that it handles
            // insects, inches or feet.
            fromUnits = handelFtUnits(fromUnits);
            toUnits = handelFtUnits(toUnits);

            if (CUEUnitsLibrary.getConversionFactors(fromUnits, toUnits, out multiplier, out offset) == 0)
            {
                throw new CUEUnitsException(
                    string.Format("Failed to get conversion factors from units: {0} to units: {1}.",
                                                    fromUnits, toUnits));
            }
        }

        /// <summary>
        /// Get the dimensionality of a unit.
        /// </summary>
        /// <param name="units">The units to calculate the dimensionality for.</param>
        /// <returns>A Dimension object containing the dimensionality of a unit.</returns>
        public Dimension GetDimensionsFromUnits(string units)
        {
            if (units == null)
            {
                units = string.Empty;
            }

            // The native call writes ten floats in a fixed order (mass, length, time, temperature,
            // angle, chemical amount, light, current, solid angle, money); the array must hold at
            // least ten or native code writes past its end.
            float[] dims = new float[10];
            if (CUEUnitsLibrary.dimsFromUnits(units, dims) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to get dimensions from units: {0}.", units));
            }

            Dimension dimension = new Dimension();
            dimension.mass = dims[0];
            dimension.length = dims[1];
            dimension.time = dims[2];
            dimension.temperature = dims[3];
            dimension.angle = dims[4];
            dimension.chemicalAmount = dims[5];
            dimension.light = dims[6];
            dimension.current = dims[7];
            dimension.solidAngle = dims[8];
            dimension.money = dims[9];

            return dimension;
        }

        /// <summary>
        /// Get the units for a given dimension.
        /// </summary>
        /// <param name="dimension">The dimensionality of the units.</param>
        /// <returns>The units for the dimenssionality, or Dimension object.</returns>
        public string GetUnitsFromDimensions(Dimension dimension)
        {
            // The order here must match the ten slots dimsFromUnits fills in
            // GetDimensionsFromUnits; swapping two entries silently maps one dimension onto
            // another in the native call.
            float[] dims = {dimension.mass, dimension.length, dimension.time, dimension.temperature, dimension.angle,
                            dimension.chemicalAmount, dimension.light, dimension.current, dimension.solidAngle,
                            dimension.money};

            StringBuilder sb = new StringBuilder(MAX_STRING_LENGTH);
            if (CUEUnitsLibrary.unitsFromDims(dims, sb) == 0)
            {
                throw new CUEUnitsException(string.Format("Failed to get units from dimensions: {0}.", dimension));
            }

            return sb.ToString();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Frees chunk of native memory.
        /// </summary>
        /// <param name="stringArray">The pointer to the memory space.</param>
        /// <param name="size">The amount of memory.</param>
        private void freeUpNativeData(IntPtr stringArray, int size)
        {
            CUEUnitsLibrary.freeMem(stringArray,size);
        }


        private string getCUEUnitsDirectory() 
        {
            string cueUnitsLibraryDir = string.Empty;
            // The search order is: test third-party root, then three levels up from the assembly,
            // then AWP_ROOT211, then ANSFRAMEWORK_ROOTDV_DEV.
            if (Environment.GetEnvironmentVariable("MELMEDEX_NUNIT") != null)
            {
                string albionThirdPartyRoot = Environment.GetEnvironmentVariable("ALBION_THIRDPARTY");
                if (albionThirdPartyRoot != null)
                {
                    cueUnitsLibraryDir = Path.Combine(albionThirdPartyRoot, "CFXUnits", "1.0.0", "include");
                    if (Directory.Exists(cueUnitsLibraryDir))
                    {
                        return cueUnitsLibraryDir;
                    }
                }
            }

            // First, try the assembly resource directory. This is where the
            // assemblies were at build and unit test time.
            if (Environment.GetEnvironmentVariable("MELVIREN_DEFAULT_OVERRIDE") == null)
            {
                Uri uri          = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                string executingDir = new FileInfo(uri.LocalPath).Directory.FullName;

                //get up to the server dir
                for(int i=0;  i < 3; ++i)
                {
                    int index   = executingDir.LastIndexOf(Path.DirectorySeparatorChar);
                    executingDir      = executingDir.Remove(index, executingDir.Length - index);
                }
                cueUnitsLibraryDir = Path.Combine(executingDir, @"commonfiles", "UnitsLibrary");
                if (Directory.Exists(cueUnitsLibraryDir))
                {
                    return cueUnitsLibraryDir;
                }
            }

            // look for AWP_ROOT211 environment variable.
            string root = Environment.GetEnvironmentVariable("AWP_ROOT211");
            if (!string.IsNullOrEmpty(root))
            {
                cueUnitsLibraryDir = Path.Combine(root, @"commonfiles", "UnitsLibrary");
                if (Directory.Exists(cueUnitsLibraryDir))
                {
                    return cueUnitsLibraryDir;
                }
            }

            // lastly try ROOTDV_DEV, which is what the other languages
            // use inside framework.
            root = Environment.GetEnvironmentVariable("ANSFRAMEWORK_ROOTDV_DEV");
            if (!string.IsNullOrEmpty(root))
            {
                cueUnitsLibraryDir = Path.Combine(root, @"commonfiles", "UnitsLibrary");
                if (Directory.Exists(cueUnitsLibraryDir))
                {
                    return cueUnitsLibraryDir;
                }
            }

            // If no candidate directory exists, this returns the last path tried, or empty when no
            // variable was set. The constructor passes it on unchecked.
            return cueUnitsLibraryDir;
        }

        /// <summary>
        /// Create a managed string[] array from a native char**.
        /// </summary>
        /// <param name="pStringArray">Must point to a char** native pointer.</param>
        /// <param name="stringCount">The size of the array of char*'s</param>
        /// <returns>A string[] of values.</returns>
        private string[] marshalNativeStringArrayToManagedStringArray(IntPtr pStringArray, int stringCount)
        {
            // A count of zero gives empty arrays, and Marshal.Copy copies nothing.
            IntPtr[] stringPtrs = new IntPtr[stringCount];
            string[] managedArray = new string[stringCount];

            // This copies stringCount pointers from the native char** and then reads each one as
            // an ANSI string; the count must match the native allocation exactly.
            Marshal.Copy(pStringArray, stringPtrs, 0, stringCount);
            for (int i = 0; i < stringCount; i++)
            {
                managedArray[i] = Marshal.PtrToStringAnsi(stringPtrs[i]);
            }
            return managedArray;
        }

        private bool isDimensionless(string units)
        {
            Dimension dim = GetDimensionsFromUnits(units);
            // This reads every public field of Dimension by reflection, so any field added to the
            // struct also takes part in the all-zero test.
            foreach (FieldInfo field in typeof(Dimension).GetFields())
            {
                // Each field is unboxed as float; a field of any other type added to Dimension
                // would make this cast throw.
                float value = (float)field.GetValue(dim);
                if (value != 0)
                {
                    return false;
                }
            }
            return true;
        }

        private string handelFtUnits(string units)
        {
            if (!string.IsNullOrEmpty(units))
            {
                // Only "ft" followed by a space or "^" is rewritten; a trailing "ft" at the end of
                // the string is left as it is, so "lbf-ft" stays unchanged while "ft^2" becomes
                // "foot^2".
                units = units.Replace("ft ", "foot ");
                units = units.Replace("ft^", "foot^");
            }
            return units;
        }
        #endregion
    }
}
