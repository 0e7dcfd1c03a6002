// Stands in for the native DialogManager plug-in (the system's yes/no dialog): prints the dialog and keeps its
// callback until the host's `dialog yes|no` answers it through Answer.
using System;

public class DialogManager
{
	private static DialogManager instance = new DialogManager();
	private string mDecide = "Yes";
	private string mCancel = "No";
	private Action<bool> mCallback;

	public static DialogManager Instance
	{
		get { return instance; }
	}

	public void SetLabel(string decide, string cancel, string close)
	{
		mDecide = decide;
		mCancel = cancel;
	}

	public void ShowSelectDialog(string msg, Action<bool> del)
	{
		mCallback = del;
		Console.WriteLine("[Dialog] " + msg + " [" + mDecide + " / " + mCancel + "]");
	}

	// Answers the open dialog, if any.
	public static void Answer(bool yes)
	{
		Action<bool> callback = instance.mCallback;
		instance.mCallback = null;
		if (callback != null) {
			callback(yes);
		}
	}
}
