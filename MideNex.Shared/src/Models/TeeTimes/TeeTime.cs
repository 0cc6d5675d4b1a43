/*
 * One tee-time slot; its loop getters fall back to "0" when no loop value is held.
 */
namespace MideNex.Shared.Models.TeeTimes
{
    public class TeeTime
    {
        public string Time { get; set; }

        private string _loop1;
        public string Loop1
        {
            get
            {
                // Null and empty both read back as "0", so setting "" and then reading gives "0",
                // never an empty string; the backing field still holds what was set.
                return !string.IsNullOrEmpty(_loop1) ? _loop1 : "0";
            }
            set
            {
                _loop1 = value;
            }
        }
        
        private string _loop2;
        public string Loop2
        {
            get
            {
                // Same fallback as Loop1.
                return !string.IsNullOrEmpty(_loop2) ? _loop2 : "0";
            }
            set
            {
                _loop2 = value;
            }
        }
        public int Slots { get; set; }
        public int Exclusive { get; set; }
        public int MinHoles { get; set; }
        public int MaxHoles { get; set; }
    }
}
