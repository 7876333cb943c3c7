namespace Mars.Common.Tools
{
    /// <summary>
    /// Event data of one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public T Data { get; set; }
    }
}
