/*
 * Holds four independent booleans, one each for Alt, Ctrl, Shift and Windows, as filled in by
 * KeyboardInputTranslator.ModifierKeysToVirtualKeys; a new instance reports no modifier held.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    public class ModifierKeysFlags
    {
        #region Private Member Variables

        /// <summary>
        /// Plain backing fields with no validation; any combination, including all four true, is
        /// allowed.
        /// </summary>
        private bool _AltKeyPressed;
        private bool _CtrlKeyPressed;
        private bool _ShiftKeyPressed;
        private bool _WindowsKeyPressed;

        #endregion

        #region Public Properties

        public bool AltKeyPressed
        {
            get { return _AltKeyPressed; }
            set { _AltKeyPressed = value; }
        }

        public bool CtrlKeyPressed
        {
            get { return _CtrlKeyPressed; }
            set { _CtrlKeyPressed = value; }
        }

        public bool ShiftKeyPressed
        {
            get { return _ShiftKeyPressed; }
            set { _ShiftKeyPressed = value; }
        }

        public bool WindowsKeyPressed
        {
            get { return _WindowsKeyPressed; }
            set { _WindowsKeyPressed = value; }
        }

        #endregion

        /// <summary>
        /// Starts with every flag false so only modifiers later set read as pressed.
        /// </summary>
        public ModifierKeysFlags()
        {
            AltKeyPressed = false;
            CtrlKeyPressed = false;
            ShiftKeyPressed = false;
            WindowsKeyPressed = false;
        }
    }
}
