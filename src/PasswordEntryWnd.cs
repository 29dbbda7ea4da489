/*
 * Shows a panel asking for a game's password and passes the typed text to the callback given to
 * Open; Close hides it and forgets the callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class PasswordEntryWnd : MonoBehaviour
{

public delegate void PasswordEnteredCallback(string passwordEntered);

public Text gameNameText;
public InputField passwordInput;
public PasswordEntryWnd.PasswordEnteredCallback storedCallback;
public void Open(string gameName, PasswordEntryWnd.PasswordEnteredCallback callback = null)
{
	gameObject.SetActive(true);
	gameNameText.text = gameName;
	storedCallback = callback;
	ClearPassword();
}
public void InputPassword()
{
	string password = passwordInput.text;
	// Without a callback, from Open with none or after Close, submitting does nothing, and the
	// panel is not closed here.
	if (storedCallback != null)
	{
		storedCallback(password);
	}
}
public void ClearPassword()
{
	passwordInput.text = "";
}
public void Close()
{
	gameObject.SetActive(false);
	gameNameText.text = "";
	storedCallback = null;
	ClearPassword();
}
}
