using System;
using System.Runtime.Serialization;

namespace Mars.Common.Exeptions
{
    /// <summary>
    /// Base of the program's own exceptions.
    /// </summary>
    [Serializable]
    public class MarsException : Exception
    {
        public MarsException()
        {
        }

        public MarsException(string message) : base(message)
        {
        }

        public MarsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MarsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A call came in an order the code does not allow.
    /// </summary>
    [Serializable]
    public class MarsInternalException : MarsException
    {
    }
}
