using UnityEngine;

/// <summary>
/// A dialog with a text and up to three buttons. ModalDialogGui draws it while shown; a click on
/// the Nth button hides it and calls the user's ModalSelectedButtonN with the dialog's id.
/// </summary>
public class ModalDialog : MonoSingleton<ModalDialog>
{
	private bool shown;
	private string text;
	private string[] buttons;
	private IModalDialogUser user;
	private string id;

	public void Show (string text, string button1, string button2, IModalDialogUser user, string id)
	{
		Show (text, new string[] { button1, button2 }, user, id);
	}

	public void ShowYesNoCancel (string text, IModalDialogUser user, string id)
	{
		Show (text, new string[] { "Yes", "No", "Cancel" }, user, id);
	}

	private void Show (string text, string[] buttons, IModalDialogUser user, string id)
	{
		this.text = text;
		this.buttons = buttons;
		this.user = user;
		this.id = id;
		shown = true;
	}

	public void ModalDialogGui ()
	{
		if (!shown)
			return;

		Rect box = new Rect (Screen.width / 4, Screen.height / 4, Screen.width / 2, Screen.height / 2);
		GUI.Box (box, text);
		float width = box.width / buttons.Length;
		for (int i = 0; i < buttons.Length; i++)
		{
			if (GUI.Button (new Rect (box.x + i * width, box.y + box.height - 50, width, 50), buttons[i]))
			{
				shown = false;
				if (i == 0)
					user.ModalSelectedButton1 (id);
				else if (i == 1)
					user.ModalSelectedButton2 (id);
				else
					user.ModalSelectedButton3 (id);
				return;
			}
		}
	}
}
