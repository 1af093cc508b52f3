/*
 * Installs global low-level mouse and keyboard hooks and routes their events into the
 * application's forms. The mouse callback watches right- and middle-button presses in the
 * foreground process. When the matching feature is enabled, the process is not excluded (or Shift
 * is held) and Alt is up, it swallows the press. While the right button is held it raises
 * MouseMoveAction, and on release it either replays the click or hides the main and circle forms.
 * The keyboard callback turns key messages into KeyDown, KeyPress and KeyUp events and always
 * forwards them. State lives in static fields, so the stored hook handles are what the forwarding
 * and unhook calls use.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Grid
{
    internal class Hook
    {
        /// <summary>
        /// Filled by the constructor with a snapshot of all 256 key states at construction time.
        /// </summary>
        private readonly byte[] m_KeyState = new byte[256];

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;

        public static int KeyboardHold = -1;
        public static int MouseHold = -1;
        public Hook()
        {
            API.GetKeyboardState(m_KeyState);
        }
        private static IntPtr m_pMouseHook = IntPtr.Zero;

        /// <summary>
        /// Handle returned by SetWindowsHookEx; CallNextHookEx and the unhook call both use it.
        /// </summary>
        public static IntPtr MouseHookCode = IntPtr.Zero;
        /// <summary>
        /// The delegate is kept in a static field so the callback handed to native code stays
        /// reachable for the garbage collector while the hook is installed.
        /// </summary>
        public static HOOKPROC _MouseHook = MouseHookCallback;
        public static IntPtr KeyboardHookCode = IntPtr.Zero;
        public static HOOKPROC _KeyboardHook = KeyboardHookCallback;

        public static event KeyEventHandler OnKeyDown;
        public static event KeyPressEventHandler OnKeyPress;
        public static event KeyEventHandler OnKeyUp;


        /// <summary>
        /// Passes thread id 0 and the main module's handle, making the low-level hook see mouse
        /// input for every thread on the desktop.
        /// </summary>
        public static void InstallMouseHook()
        {
            using (ProcessModule processModule = Process.GetCurrentProcess().MainModule)
                MouseHookCode = API.SetWindowsHookEx(
                   (int)WH.WH_MOUSE_LL,   
                   _MouseHook,     
                   API.GetModuleHandle(processModule.ModuleName),
                   0
               );
        }

        public static void InstallKeyboardHook()
        {
            using (ProcessModule processModule = Process.GetCurrentProcess().MainModule)
                KeyboardHookCode = API.SetWindowsHookEx(
                    (int)WH.WH_KEYBOARD_LL,  
                    _KeyboardHook,     
                    API.GetModuleHandle(processModule.ModuleName),
                    0
                );
        }
        
        public static void UnInstallMouseHook()
        {
            API.UnhookWindowsHookEx(MouseHookCode);
        }

        /// <summary>
        /// Returns true when no keyboard hook is stored. Otherwise it returns the unhook result and
        /// clears the handle either way, so a second call does nothing and returns true.
        /// </summary>
        public static bool UnInstallKeyboardHook()
        {
            bool bResult = true;
            if (KeyboardHookCode != IntPtr.Zero)
            {
                bResult = (API.UnhookWindowsHookEx(KeyboardHookCode)) && bResult;
                KeyboardHookCode = IntPtr.Zero;
            }
            return bResult;
        }

        public delegate IntPtr HOOKPROC(int nCode, IntPtr wParam, IntPtr lParam);

        public static event MouseMoveActionHandler MouseMoveAction;
        
        public delegate bool MouseMoveActionHandler();

        public delegate bool MouseWheelActionHandler(short mouseDelta);

        public enum MouseButtonStates
        {
            Move,
            Down,
            Up,
            DoubleClick,
            Wheel,
            None
        }
        /// <summary>
        /// Tracks the last right-button transition; only Down lets pointer movement raise
        /// MouseMoveAction, and the release moves it to Up.
        /// </summary>
        private static MouseButtonStates _State = MouseButtonStates.None;
        public const int MOUSEEVENTF_MOVE = 0x0001;
        public const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        public const int MOUSEEVENTF_LEFTUP = 0x0004;
        public const int MOUSEEVENTF_RIGHTDOWN = 0x0008;
        public const int MOUSEEVENTF_RIGHTUP = 0x0010;
        public const int MOUSEEVENTF_MIDDLEDOWN = 0x0020;
        public const int MOUSEEVENTF_MIDDLEUP = 0x0040;
        public const int MOUSEEVENTF_ABSOLUTE = 0x8000;

        /// <summary>
        /// Lowercased path of the foreground window's process, captured on each right or middle
        /// press and reused by the later move and release checks.
        /// </summary>
        public static string ProcessName = "";

        public static IntPtr MouseHookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // Returning 1 from a low-level hook swallows the message so the target window never
            // sees it; reaching the end hands it to the next hook.
            switch ((WM_MOUSE)(int)wParam)
            {
                case WM_MOUSE.WM_RBUTTONDOWN:
                    _State = MouseButtonStates.Down;
                    ProcessName = Tool.GetPathFromHandle(Tool.GetForegroundWindow()).ToLower();
                    // The exclusion test is a substring match of this path in the Exclude text,
                    // and Shift overrides it: an excluded process with Shift held still passes.
                    // Alt held always lets the press through.
                    if (FormCustom.StateRight)
                        if (!(FormMain.Exclude.ToLower().Contains(ProcessName) && !Tool.GetPressState(Tool.VK_SHIFT)))
                            if (!Tool.GetPressState(Tool.VK_MENU))
                            {
                                // Records where the swallowed press happened.
                                FormMain.LastPoint = Cursor.Position;
                                return (IntPtr)(1);
                            }
                    break;

                case WM_MOUSE.WM_RBUTTONUP:
                    _State = MouseButtonStates.Up;
                    // With the menu hidden, the button event has to be handed back to the target
                    // window.
                    if (!Program.MainForm.Visible)
                    {
                        var run = Task.Run(() =>
                        {
                            // The hook is removed before input is synthesized so the injected
                            // right-button events are not caught and swallowed by this same
                            // callback; the continuation reinstalls it.
                            UnInstallMouseHook();
                            // Same test as on press. A swallowed press is replayed as a whole
                            // click, and otherwise only the release is sent.
                            if (FormCustom.StateRight)
                            {
                                if (!(FormMain.Exclude.ToLower().Contains(ProcessName) && !Tool.GetPressState(Tool.VK_SHIFT)) && !Tool.GetPressState(Tool.VK_MENU))
                                {
                                    Tool.MouseRight();
                                    return;
                                }
                            }
                            Tool.MouseRightUp();
                        });
                        // Runs after the task ends, disposing it and installing a new hook, which
                        // overwrites MouseHookCode with the new handle.
                        run.GetAwaiter().OnCompleted(() =>
                        {
                            run.Dispose();
                            InstallMouseHook();
                        });
                    }
                    else
                    {
                        // With the menu shown, the release ends the gesture: the selection is
                        // reset to (-1, -1), the circle is repainted and both forms are hidden.
                        FormMain.Circle.SelectedPiecePosition = new Point(-1, -1);
                        FormMain.Circle.Invalidate();
                        Program.MainForm.Hide();
                        Program.CircleForm.Hide();
                        GC.Collect();
                    }
                    // The release is swallowed in both branches, so any click the target receives
                    // comes from the replay.
                    return (IntPtr)1;

                // Pointer movement raises MouseMoveAction only while the right button is down and
                // the same foreground-process and modifier checks pass.
                case WM_MOUSE.WM_MOUSEFIRST:
                    if (_State == MouseButtonStates.Down)
                        if (FormCustom.StateRight)
                            if (!(FormMain.Exclude.ToLower().Contains(ProcessName) && !Tool.GetPressState(Tool.VK_SHIFT)))
                                if (!Tool.GetPressState(Tool.VK_MENU))
                                {
                                    MouseMoveAction.Invoke();
                                }
                    break;

                // The middle release is never swallowed; when the checks pass it opens the square
                // form, using the process captured at the middle press.
                case WM_MOUSE.WM_MBUTTONUP:

                    if (FormCustom.StateMiddle)
                        if (!(FormMain.Exclude.ToLower().Contains(ProcessName) && !Tool.GetPressState(Tool.VK_SHIFT)))
                            if (!Tool.GetPressState(Tool.VK_MENU))
                            {
                                FormMain.SquareShow();
                            }
                    break;

                // The middle press is swallowed under the same checks, so the target sees only the
                // release.
                case WM_MOUSE.WM_MBUTTONDOWN:

                    ProcessName = Tool.GetPathFromHandle(Tool.GetForegroundWindow()).ToLower();
                    if (FormCustom.StateMiddle)
                        if (!(FormMain.Exclude.ToLower().Contains(ProcessName) && !Tool.GetPressState(Tool.VK_SHIFT)))
                            if (!Tool.GetPressState(Tool.VK_MENU))
                            {
                                return (IntPtr)1;
                            }
                    break;
            }

            return API.CallNextHookEx(MouseHookCode, nCode, wParam, lParam);

        }

        /// <summary>
        /// Negative nCode values are forwarded untouched. The hook structure is only read when at
        /// least one handler is attached. Handlers get a null sender and cannot block the key.
        /// </summary>
        private static IntPtr KeyboardHookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                if (OnKeyDown != null || OnKeyUp != null || OnKeyPress != null)
                {
                    KeyboardHookStruct hookStruct = (KeyboardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyboardHookStruct));

                    #region KeyDown
                    if (OnKeyDown != null)
                    {
                        // System key-downs, such as keys pressed with Alt, also reach KeyDown.
                        if ((int)wParam == WM_KEYDOWN || (int)wParam == WM_SYSKEYDOWN)
                        {
                            KeyEventArgs e = new KeyEventArgs((Keys)hookStruct.VKCode);
                            OnKeyDown(null, e);
                        }
                    }
                    #endregion

                    #region KeyPress

                    if (OnKeyPress != null)
                    {
                        // KeyPress fires only for plain key-downs, not for system key-downs.
                        if ((int)wParam == WM_KEYDOWN)
                        {
                            bool IsDownShift;
                            bool IsDownCapslock;
                            try
                            {
                                // Shift is tested with mask 0x80, and Caps Lock counts as on for
                                // any nonzero state; if either call throws, both fall back to
                                // false.
                                IsDownShift = (API.GetKeyState(Tool.VK_SHIFT) & 0x80) == 0x80;
                                IsDownCapslock = API.GetKeyState(Tool.VK_CAPITAL) != 0;
                            }
                            catch
                            {
                                IsDownCapslock = false;
                                IsDownShift = false;
                            }

                            byte[] keyState = new byte[256];
                            API.GetKeyboardState(keyState);
                            byte[] inBuffer = new byte[2];

                            // ToAscii returns 1 when the key yields exactly one character; dead
                            // keys, two-character results and keys without a character raise no
                            // event.
                            if (API.ToAscii(hookStruct.VKCode, hookStruct.ScanCode, keyState, inBuffer, hookStruct.Flags) == 1)
                            {
                                char key = (char)inBuffer[0];

                                // Letters are forced to upper case when exactly one of Caps Lock
                                // and Shift is on: Caps on with Shift up gives 'A', while both on
                                // leaves the translated character unchanged.
                                if ((IsDownCapslock ^ IsDownShift) && Char.IsLetter(key)) key = Char.ToUpper(key);

                                KeyPressEventArgs e = new KeyPressEventArgs(key);
                                OnKeyPress(null, e);
                            }
                        }
                    }
                    #endregion

                    #region KeyUp

                    if (OnKeyUp != null)
                    {
                        if ((int)wParam == WM_KEYUP || (int)wParam == WM_SYSKEYUP)
                        {
                            KeyEventArgs e = new KeyEventArgs((Keys)hookStruct.VKCode);
                            OnKeyUp(null, e);
                        }
                    }

                    #endregion
                }
            }
            // Keyboard input is always passed on.
            return API.CallNextHookEx(KeyboardHookCode, nCode, wParam, lParam);
        }
    }
}
