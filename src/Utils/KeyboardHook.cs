using System;

namespace Alteno.Utils
{
    /**
     * 하드웨어 키입력을 핸들링함.
     * 
     */
    public class KeyboardHook
    {
        /** Keyboard Hook 을 캡쳐할 키영역을 정의함 */
        public enum SpecialKeys
        {
            /** 녹색통화키 **/
            GREENKEY = 1,
            /** 적색 종료키**/
            REDKEY = 2,
            /** 적,녹색 둘다 **/
            BOTH = 3
        }
        
        /** 녹색통화키 이벤트를 받기 위한 델리게이트 */
        public delegate void TalkKeyPressedDelegate(object sender, EventArgs e);
        /** 통화키 이벤트 핸들 */
        public event TalkKeyPressedDelegate TalkKeyPressed;


        /** Up 키 이벤트를 받기 위한 델리게이트 */
        public delegate void UpKeyPressedDelegate(object sender, EventArgs e);
        /** Up키 이벤트 핸들 */
        public event UpKeyPressedDelegate UpKeyPressed;

        /** Down 키 이벤트를 받기 위한 델리게이트 */
        public delegate void DownKeyPressedDelegate(object sender, EventArgs e);
        /** Down 이벤트 핸들 */
        public event DownKeyPressedDelegate DownKeyPressed;


        /** 적색 종료키 이벤트를 받기 위한 델리게이트 */
        public delegate void EndKeyPressedDelegate(object sender, EventArgs e);
        /** 종료키 이벤트 핸들 */
        public event EndKeyPressedDelegate EndKeyPressed;



        /// <summary>
        /// Native hook library; Start takes the window that receives key messages and the
        /// SpecialKeys flags.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("alteNoUtil.dll")]
        private static extern void Start(IntPtr wndHandle, Int32 flags);

        [System.Runtime.InteropServices.DllImport("alteNoUtil.dll")]
        private static extern void Stop();

        private bool captureKeys = false;

        public KeyboardHook()
        {

        }

        /**
         * 통화키 이벤트 핸들러
         * Message Windows에서 호출함
         **/
        public void OnTalkKeyPressed()
        {
            if (TalkKeyPressed != null)
            {
                TalkKeyPressed(this, EventArgs.Empty);
            }
        }


        /**
         * 종료키 이벤트 핸들러
         * Message Windows에서 호출함
         **/
        public void OnEndKeyPressed()
        {
            if (EndKeyPressed != null)
            {
                EndKeyPressed(this, EventArgs.Empty);
            }
        }

        /**
         * Up 키 이벤트 핸들러
         * Message Windows에서 호출함
         */
        public void OnUpKeyPressed()
        {
            if (UpKeyPressed != null)
            {
                UpKeyPressed(this, EventArgs.Empty);
            }
        }

        /**
         * Down 키 이벤트 핸들러
         * Message Windows에서 호출함
         */
        public void OnDownKeyPressed()
        {
            if (DownKeyPressed != null)
            {
                DownKeyPressed(this, EventArgs.Empty);
            }
        }

        /**
         * 키 trap을 끝냄 
         */
        public void StopCapture()
        {
            captureKeys = false;
            Stop();
        }

        /**
         * 지정한 영역안에 있는 키에 대한 이벤트 캡쳐 시작 
         * @param specialKeys 캡쳐할 영역 
         */
        public void CaptureSpecialKeys(SpecialKeys specialKeys)
        {
            // Any running hook is stopped first so that only one capture is active at a time.
            if (captureKeys)
                Stop();

            // The message window must know this hook before Start, or the key messages it routes
            // would have no target.
            HookMessageWindow.Instance.SetKeyhoardHook(this);
            captureKeys = true;
            // The enum's value is passed as the flags: 1 green, 2 red, 3 both.
            Start(HookMessageWindow.Instance.Hwnd, (int)specialKeys);
        }
    }
}
