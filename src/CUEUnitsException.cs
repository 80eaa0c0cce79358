using System;
using System.Runtime.Serialization;

namespace Melviren.Units
{
	/// <summary>
	/// Thrown when a Function call within CUELibrary fails for some reason.
	/// </summary>
	public class CUEUnitsException 
		:Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CUEUnitsException"/> class. 
		/// </summary>
		public CUEUnitsException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CUEUnitsException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">A message that describes the exception</param>
		public CUEUnitsException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CUEUnitsException"/> class with a specific error message
		/// and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">A message that describes the exception</param>
		/// <param name="inner">The exception which is the underlying cause for this exception</param>
		public CUEUnitsException(string message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CUEUnitsException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
		protected CUEUnitsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
