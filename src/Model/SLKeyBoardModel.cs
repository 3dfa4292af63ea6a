/*
 * Holds one up/down flag per letter A-Z in a 26-slot array shared through Instance.
 * AutoPlayManager presses and releases letters with SetDown, and SoundManager reacts to the change
 * notifications by reading the flag back with IsDown. The named Is*Down properties read and write
 * the same slots, so both paths notify under the same name.
 */
using SilverlightCairngorm.Model;

namespace AphroditePiano.Model
{
    /// <summary>
    /// Which of the keys A-Z are held down. Singleton created in the static constructor, like
    /// AphroditePianoModel; each flag notifies its own name when its value changes.
    /// </summary>
    public class SLKeyBoardModel : ModelLocator
    {
        private static readonly SLKeyBoardModel _instance;

        public static SLKeyBoardModel Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Runs once, before Instance is first read, so Instance never returns null.
        /// </summary>
        static SLKeyBoardModel()
        {
            _instance = new SLKeyBoardModel();
        }

        /// <summary>
        /// A letter's slot is its offset from 'A': 'A' is 0, 'C' is 2 and 'Z' is 25. Every slot
        /// starts false, meaning up.
        /// </summary>
        private readonly bool[] _down = new bool[26];
        private SLKeyBoardModel()
        {
        }

        /// <summary>
        /// Only upper-case letters are valid: 'a' gives index 32 and throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal bool IsDown(char key)
        {
            return _down[key - 'A'];
        }

        /// <summary>
        /// Writing the value a flag already has is ignored. So AutoPlayManager's entry "A&amp;A"
        /// presses A once and raises a single notification.
        /// </summary>
        internal void SetDown(char key, bool value)
        {
            if (_down[key - 'A'] != value)
            {
                _down[key - 'A'] = value;
                // The letter 'C' gives "IsCDown". SoundManager reads the letter back as the third
                // character of this name.
                NotifyPropertyChanged("Is" + key + "Down");
            }
        }

        /// <summary>
        /// Each setter goes through SetDown, so a write made by property name notifies exactly like
        /// a direct call.
        /// </summary>
        public bool IsADown { get { return IsDown('A'); } set { SetDown('A', value); } }
        public bool IsBDown { get { return IsDown('B'); } set { SetDown('B', value); } }
        public bool IsCDown { get { return IsDown('C'); } set { SetDown('C', value); } }
        public bool IsDDown { get { return IsDown('D'); } set { SetDown('D', value); } }
        public bool IsEDown { get { return IsDown('E'); } set { SetDown('E', value); } }
        public bool IsFDown { get { return IsDown('F'); } set { SetDown('F', value); } }
        public bool IsGDown { get { return IsDown('G'); } set { SetDown('G', value); } }
        public bool IsHDown { get { return IsDown('H'); } set { SetDown('H', value); } }
        public bool IsIDown { get { return IsDown('I'); } set { SetDown('I', value); } }
        public bool IsJDown { get { return IsDown('J'); } set { SetDown('J', value); } }
        public bool IsKDown { get { return IsDown('K'); } set { SetDown('K', value); } }
        public bool IsLDown { get { return IsDown('L'); } set { SetDown('L', value); } }
        public bool IsMDown { get { return IsDown('M'); } set { SetDown('M', value); } }
        public bool IsNDown { get { return IsDown('N'); } set { SetDown('N', value); } }
        public bool IsODown { get { return IsDown('O'); } set { SetDown('O', value); } }
        public bool IsPDown { get { return IsDown('P'); } set { SetDown('P', value); } }
        public bool IsQDown { get { return IsDown('Q'); } set { SetDown('Q', value); } }
        public bool IsRDown { get { return IsDown('R'); } set { SetDown('R', value); } }
        public bool IsSDown { get { return IsDown('S'); } set { SetDown('S', value); } }
        public bool IsTDown { get { return IsDown('T'); } set { SetDown('T', value); } }
        public bool IsUDown { get { return IsDown('U'); } set { SetDown('U', value); } }
        public bool IsVDown { get { return IsDown('V'); } set { SetDown('V', value); } }
        public bool IsWDown { get { return IsDown('W'); } set { SetDown('W', value); } }
        public bool IsXDown { get { return IsDown('X'); } set { SetDown('X', value); } }
        public bool IsYDown { get { return IsDown('Y'); } set { SetDown('Y', value); } }
        public bool IsZDown { get { return IsDown('Z'); } set { SetDown('Z', value); } }
    }
}
