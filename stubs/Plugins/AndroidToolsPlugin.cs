// Stand-in for the Android tools plugin (native toasts and the quit dialog): records each call; the host or a test answers the dialog.
using UnityEngine;

public static class AndroidToolsPlugin
{
	public enum ToastLength { SHORT, LONG }

	public static bool QuitDialogShown;

	public static void ShowToast(string text, ToastLength length)
	{
		Engine.Record("Toast " + text);
	}

	public static void ShowQuitDialog()
	{
		QuitDialogShown = true;
		Engine.Record("AndroidToolsPlugin.ShowQuitDialog");
	}

	// The player's answer, sent back to the "ApplicationManager" object as the native callback does
	public static void AnswerQuitDialog(bool confirm)
	{
		if (!QuitDialogShown)
			return;
		QuitDialogShown = false;
		GameObject target = GameObject.Find("ApplicationManager");
		if (target != null)
			target.SendMessage(confirm ? "OnQuitConfirmed" : "OnQuitAborted");
	}
}
