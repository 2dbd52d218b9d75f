/*
 * An entity for one stored trace: an integer key and its message.
 */
namespace Core.Logging
{
    public class Traces
    {
        public int Id { get; set; }
        public string Message { get; set; }
    }
}
