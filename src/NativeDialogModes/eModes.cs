namespace NativeDialogModes{
	/// <summary>
	/// Values are explicit, so adding or reordering members keeps the existing numbers.
	/// </summary>
	public enum eModes{
		/// <summary>
		/// This is default mode for share dialog (Web view)
		/// </summary>
		WEBVIEW_DIALOG_MODE			= 0,
		
		/// <summary>
		/// Use row FB Application call to share (Inside the app)
		/// </summary>
		FAST_APP_SWITCH_SHARE_DIALOG = 1,
	}
}
