/*
 * Lists three time units, sec, min and hour, as enum values 0, 1 and 2.
 */
namespace RemoteAssistant
{
    internal enum BulbTimeElement
    {
        sec,
        min,
        hour
    }
}
