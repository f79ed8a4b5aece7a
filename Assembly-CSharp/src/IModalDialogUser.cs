/// <summary>
/// Told which button of a ModalDialog was clicked, with the id the dialog was shown with.
/// </summary>
public interface IModalDialogUser
{
	void ModalSelectedButton1 (string id);

	void ModalSelectedButton2 (string id);

	void ModalSelectedButton3 (string id);
}
