namespace Jp.Velrivan.Checker.VersionChecker
{
	/// <summary>
	/// 終了コード
	/// </summary>
	public enum ExitCodeValue
	{
		// 正常終了
		EXIT_CODE_OK = 0,
		// 起動引数が不正
		EXIT_CODE_OPTION = 1,
		// 結果ファイルの出力に失敗（システムエラー）
		EXIT_CODE_FILE = 2,
		// システムエラー、多重起動
		EXIT_CODE_EXCEPTION = 99
	}
}
