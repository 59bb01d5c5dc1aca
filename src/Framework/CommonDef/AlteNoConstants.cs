namespace Alteno.Framework.CommonDef
{
    /// <summary>
    /// システム共通定数
    /// </summary>
    public sealed class AlteNoConstants
    {
        /// <summary>
        /// 空データ
        /// </summary>
        public const string ExtendField = "";

        /// <summary>
        /// 拡張項目１
        /// </summary>
        public const string ExtendFieldOne = "1";

        /// <summary>
        /// MAIN画面　利用規約共通処理
        /// </summary>
        public const string SPECIAL_PROCESS_MAIN_TERM = "main_termOfService";

        /// <summary>
        /// データメッセ区分：　装置専用メッセージ
        /// </summary>
        public const string MESSAGE_TYPE_SYSTEM = "1";

        /// <summary>
        /// データメッセ区分：　データ
        /// </summary>
        public const string MESSAGE_TYPE_DATA = "2";

        /// <summary>
        /// ログ出力先
        /// </summary>
        public const string KEY_LOG_PATH = "LOG_PATH";

        /// <summary>
        /// ログファイル
        /// </summary>
        public const string KEY_LOG_NAME = "LOG_NAME";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private AlteNoConstants()
        {
            // nop
        }
    }
}
