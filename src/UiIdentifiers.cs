/// <summary>
/// Groups string keys for screens and dialogs in a nested class, and each value is spelled exactly
/// like its field name.
/// </summary>
public class UiIdentifiers {
	public class ScreenIds {
		public static readonly string HomeScreen = "HomeScreen";
		public static readonly string GameScreen = "GameScreen";

		public static readonly string HomeDialog = "HomeDialog";
		public static readonly string SettingDialog = "SettingDialog";
		public static readonly string GameOverDialog = "GameOverDialog";
		public static readonly string SurrenderDialog = "SurrenderDialog";
	}
}
