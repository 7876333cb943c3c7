using Mars.quariVia.SLR.Exceptions;

namespace Mars.quariVia.SLR
{
    /// <summary>
    /// Turns an SDK return code into an exception.
    /// </summary>
    internal static class SE
    {
        public static void Throw(uint err)
        {
            if (err != EDSDK.EDS_ERR_OK)
            {
                throw new MarsSlrException((SlrError)err);
            }
        }
    }
}
