/*
 * Declares an exception type derived from MarsException whose constructors hand message, inner
 * exception and serialization data straight to the base class.
 */
using System;
using Mars.Common.Exeptions;

namespace Mars.quariVia.SLR.Exceptions
{
    [Serializable]
    public class MarsCaptureException : MarsException
    {
        public MarsCaptureException()
        {
            
        }

        public MarsCaptureException(string message)
            : base(message)
        {
            
        }

        public MarsCaptureException(string message, Exception innerException)
            : base(message, innerException)
        {
            
        }

        /// <summary>
        /// Deserialization constructor, needed alongside the Serializable attribute so a serialized
        /// instance can be rebuilt.
        /// </summary>
        protected MarsCaptureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            
        }
    }
}
