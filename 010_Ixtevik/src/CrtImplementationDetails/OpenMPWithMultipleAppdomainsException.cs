/*
 * Declares a serializable exception type with no extra state; the protected SerializationInfo and
 * StreamingContext constructor lets it be rebuilt when deserialized.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
