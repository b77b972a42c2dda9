/*
 * Holds three counters, starting at zero, for closes, kills and failures; ToString prints them on
 * one line.
 */
namespace SetupLibrary
{
    public class StopResult
    {
        public StopResult()
        {
            Close = 0;
            Kill = 0;
            Fail = 0;
        }

        public int Close { get; set; }
        public int Kill { get; set; }
        public int Fail { get; set; }

        public override string ToString()
        {
            return $"Close: {Close}, Kill: {Kill}, Fail: {Fail}";
        }
    }
}
