using System.Runtime.InteropServices;

namespace Melviren.Units
{
	/// <summary>
	/// Struct that represents the SI dimensionality of a CUEUnit object.
	/// </summary>
    [StructLayout(LayoutKind.Sequential)]
	public struct Dimension
	{
		///<summary>The value for the [mass] dimension.</summary>
		public float mass;
		///<summary>The value for the [length] dimension.</summary>
		public float length;
		///<summary>The value for the [time] dimension.</summary>
		public float time;
		///<summary>The value for the [temperature] dimension.</summary>
		public float temperature;
		///<summary>The value for the [angle] dimension.</summary>
		public float angle;
		///<summary>The value for the [quantity] dimension.</summary>
		public float chemicalAmount;
		///<summary>The value for the [light] dimension.</summary>
		public float light;
		///<summary>The value for the [current] dimension.</summary>
		public float current;
		///<summary>The value for the [solidAngle] dimension.</summary>
		public float solidAngle;
		///<summary>The value for the [money] dimension.</summary>
		public float money;
	}

}
