/*
 * Receives talk-key and end-key window messages through a single process-wide message window and
 * forwards them to whichever KeyboardHook was last registered, logging each one. The hook starts
 * as null and is attached later through SetKeyhoardHook, and all other messages go to the default
 * handler.
 */
using Microsoft.WindowsCE.Forms;
namespace Alteno.Utils
{
    /// <summary>
    /// キーフックを実施するウィンドウ
    /// </summary>
    class HookMessageWindow : MessageWindow
    {
        /// <summary>
        /// 通話キー押下メッセージ
        /// </summary>
        private const int WM_TALK = 1024;

        /// <summary>
        /// 終了キー押下メッセージ
        /// </summary>
        private const int WM_END = 1025;

        /// <summary>
        /// キーボードフック
        /// </summary>
        private KeyboardHook hook;

        /// <summary>
        /// インスタンス
        /// </summary>
        static HookMessageWindow instance = new HookMessageWindow();

        /// <summary>
        /// Created once during type initialization, so every caller shares the same window and
        /// hook.
        /// </summary>
        internal static HookMessageWindow Instance
        {
            get { return HookMessageWindow.instance; }
        }

        /// <summary>
        /// ウィンドウプロシージャ
        /// </summary>
        /// <param name="m">キー</param>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_TALK)
            {
                // Before a hook is set, the key press is only logged.
                if (this.hook != null)
                    this.hook.OnTalkKeyPressed();
                Logger.Log.Debug("MessageWindow.WndProc->OnTalkKeyPressed");
            }
            else if (m.Msg == WM_END)
            {
                if (this.hook != null)
                    this.hook.OnEndKeyPressed();
                Logger.Log.Debug("MessageWindow.WndProc->OnEndKeyPressed");
            }
            else
            {
                // デフォルトの処理
                base.WndProc(ref m);
            }
        }

        internal HookMessageWindow()
        {
            this.hook = null;
        }

        /// <summary>
        /// フックのセット
        /// </summary>
        internal void SetKeyhoardHook(KeyboardHook hook)
        {
            // Replaces any earlier hook, and passing null detaches forwarding.
            this.hook = hook;
        }

    }
}
