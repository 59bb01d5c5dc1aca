namespace Alteno.Framework.PageName
{
    /// <summary>
    /// ページ名の共通定数をまとめたクラス
    /// </summary>
    public sealed class AlteNoConstants
    {
        /// <summary>
        /// メイン画面
        /// </summary>
        public const string PAGE_NAME_MAIN = "MAIN";

        /// <summary>
        /// サインイン画面
        /// </summary>
        public const string PAGE_NAME_SIGNIN = "SIGNIN";

        /// <summary>
        /// スプラッシュ
        /// </summary>
        public const string PageNameSplash = "SPLASH";

        /// <summary>
        /// 利用規約
        /// </summary>
        public const string PageNameTermofservice = "TERMOFSERVICE";

        /// <summary>
        /// 初回起動画面1
        /// </summary>
        public const string PAGE_NAME_FIRSTLAUNCHONE = "FIRSTLAUNCHONE";

        /// <summary>
        /// 初回起動画面2
        /// </summary>
        public const string PAGE_NAME_FIRSTLAUNCHTWO = "FIRSTLAUNCHTWO";

        /// <summary>
        /// 初回起動画面3
        /// </summary>
        public const string PAGE_NAME_FIRSTLAUNCHTHREE = "FIRSTLAUNCHTHREE";

        /// <summary>
        /// アカウント作成画面
        /// </summary>
        public const string PAGE_NAME_CREATEACCOUNTDIALOG = "CREATEACCOUNTDIALOG";

        /// <summary>
        /// 電話番号認証画面
        /// </summary>
        public const string PAGE_NAME_NumberVerification = "NUMBERVERIFICATION";

        /// <summary>
        /// オプション確認画面
        /// </summary>
        public const string PAGE_NAME_OPTION = "OPTION";

        /// <summary>
        /// ログイン画面
        /// </summary>
        public const string PageNameLogin = "LOGIN";

        /// <summary>
        /// コンタクト画面
        /// </summary>
        public const string PAGE_NAME_CONTACT = "CONTACT";

        /// <summary>
        /// チャット画面
        /// </summary>
        public const string PAGE_NAME_CHAT = "CHAT";

        /// <summary>
        /// チャットリスト画面
        /// </summary>
        public const string PAGE_NAME_CHATLIST = "CHATLIST";

        /// <summary>
        /// コンタクトリスト
        /// </summary>
        public const string PAGE_NAME_CONTACTLIST = "CONTACTLIST";

        /// <summary>
        /// セットアップウィザード画面
        /// </summary>
        public const string PAGE_NAME_CREATE_ACCOUNT_DIALOG = "PAGE_NAME_CREATE_ACCOUNT_DIALOG";

        /// <summary>
        /// 参加者リスト
        /// </summary>
        public const string PAGE_NAME_PARTICIPANT_LIST = "PARTICIPANT_LIST";

        /// <summary>
        /// スカイプコンタクト追加
        /// </summary>
        public const string PAGE_NAME_SKYPE_CONTACT_ADD = "SKYPE_CONTACT_ADD";

        /// <summary>
        /// スカイプアウト追加
        /// </summary>
        public const string PAGE_NAME_SKYPEOUT_NUMBER_ADD = "SKYPEOUT_NUMBER_ADD";

        /// <summary>
        /// 電話番号入力
        /// </summary>
        public const string PAGE_NAME_DIAL_NUMBER = "DIAL_NUMBER";

        /// <summary>
        /// Skype 承認依頼画面
        /// </summary>
        public const string PAGE_NAME_AUTHORIZATION_REQUEST = "AUTHORIZATION_REQUEST";

        /// <summary>
        /// 連絡先の選択
        /// </summary>
        public const string PAGE_NAME_CONTACT_SELECT = "CONTACT_SELECT";

        /// <summary>
        /// スカイプについて
        /// </summary>
        public const string PAGE_NAME_ABOUT_DIALOG = "ABOUT_DIALOG";

        /// <summary>
        /// 設定
        /// </summary>
        public const string PAGE_NAME_SETTING_DIALOG = "SETTING_DIALOG";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private AlteNoConstants()
        {
            // nop
        }
    }
}
