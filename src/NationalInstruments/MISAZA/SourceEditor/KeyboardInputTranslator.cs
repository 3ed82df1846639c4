/*
 * Converts WPF key input to Win32 terms: a Key to its virtual-key code, and a ModifierKeys bitmask
 * to a ModifierKeysFlags with one boolean per modifier. Both methods are static and stateless.
 */
using System;
using System.Windows.Input;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class KeyboardInputTranslator
    {
        #region Public Methods

        public static Int32 KeyToVirtualKey(Key key)
        {
            return KeyInterop.VirtualKeyFromKey(key);
        }

        public static ModifierKeysFlags ModifierKeysToVirtualKeys(ModifierKeys modifierKeys)
        {
            ModifierKeysFlags flags = new ModifierKeysFlags();

            // Checks are independent: Control|Shift sets Ctrl and Shift, leaving Alt and Windows
            // false.
            if (modifierKeys.HasFlag(ModifierKeys.Alt))
                flags.AltKeyPressed = true;

            if(modifierKeys.HasFlag(ModifierKeys.Control))
                flags.CtrlKeyPressed = true;

            if (modifierKeys.HasFlag(ModifierKeys.Shift))
                flags.ShiftKeyPressed = true;

            if (modifierKeys.HasFlag(ModifierKeys.Windows))
                flags.WindowsKeyPressed = true;

            return flags;
        }

        #endregion
    }
}
