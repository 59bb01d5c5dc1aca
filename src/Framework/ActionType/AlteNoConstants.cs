namespace Alteno.Framework.ActionType
{
    /// <summary>
    /// Actionタイプの共通定数をまとめたクラス
    /// </summary>
    public sealed class AlteNoConstants
    {
        /// <summary>
        /// メイン画面初期化
        /// </summary>
        public const string ACTION_MAIN_INIT = "INIT";
        
        /// <summary>
        /// ダミー：　YES
        /// </summary>
        public const string ACTION_DUMMY_YES = "YES";

        /// <summary>
        /// ダミー：　NO
        /// </summary>
        public const string ACTION_DUMMY_NO = "NO";

        /// <summary>
        /// タイマー起動
        /// </summary>
        public const string ACTION_TIME = "TIME";

        /// <summary>
        /// 利用規約に賛成
        /// </summary>
        public const string ACTION_AGREE = "AGREE";

        /// <summary>
        /// 利用規約に反対
        /// </summary>
        public const string ACTION_DISAGREE = "DISAGREE";

        /// <summary>
        /// フォームを閉じて、次のフォームに接続
        /// </summary>
        public const string ACTION_CONTINUE = "CONTINUE";

        /// <summary>
        /// 処理を停止し、プログラムを終了
        /// </summary>
        public const string ACTION_EXIT = "EXIT";

        /// <summary>
        /// 通常表示状態
        /// </summary>
        public const string ACTION_NORMAL_VIRW = "NormalVirw";

        /// <summary>
        /// チャット
        /// </summary>
        public const string ACTION_CHAT = "Chat";

        /// <summary>
        /// スカイプアウト
        /// </summary>
        public const string ACTION_SKYPEOUT = "SkypeOut";

        /// <summary>
        /// 今すぐ更新
        /// </summary>
        public const string ACTION_REFRESH_NOW = "RefreshNow";

        /// <summary>
        /// オンラインステータスの変更
        /// </summary>
        public const string ACTION_CHANGE_ONLINE_STATUS = "ChangeOnlineStatus";

        /// <summary>
        /// Skype 利用者連絡先の追加
        /// </summary>
        public const string ACTION_ADD_SKYPE_CONTACT = "AddSkypeContact";

        /// <summary>
        /// SkypeOut 電話番号の追加
        /// </summary>
        public const string ACTION_ADD_SKYPEOUT_NUMBER = "AddSkypeOutNumber";

        /// <summary>
        /// 利用者連絡先の削除
        /// </summary>
        public const string ACTION_REMOVE_CONTACT = "RemoveContact";

        /// <summary>
        /// オプション
        /// </summary>
        public const string ACTION_OPTIONS = "Options";

        /// <summary>
        /// バージョン情報
        /// </summary>
        public const string ACTION_ABOUT = "About";

        /// <summary>
        /// ヘルプ
        /// </summary>
        public const string ACTION_HELP = "Help";

        /// <summary>
        /// サインアウト
        /// </summary>
        public const string ACTION_SIGN_OUT = "SignOut";

        /// <summary>
        /// ユーザの切り替え
        /// </summary>
        public const string ACTION_SWITCH_USER = "SwitchUser";

        /// <summary>
        /// 通知
        /// </summary>
        public const string ACTION_NOTIFY = "Notify";

        /// <summary>
        /// 開く
        /// </summary>
        public const string ACTION_OPEN = "Open";

        /// <summary>
        /// 電話
        /// </summary>
        public const string ACTION_CALL = "Call";

        /// <summary>
        /// 表示
        /// </summary>
        public const string ACTION_VIEW = "View";

        /// <summary>
        /// チャットリスト
        /// </summary>
        public const string ACTION_CHATLIST = "ChatList";

        /// <summary>
        /// Skype 承認依頼
        /// </summary>
        public const string ACTION_AUTHORIZA = "AuthorizationRequest";

        /// <summary>
        /// 承認依頼
        /// </summary>
        public const string MESSAGE_TYPE_AUTHORIZE_CONTACT_REQUEST = "100";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private AlteNoConstants()
        {
            // nop
        }
    }
}
