/*
 * Builds an invite message holding the saved referral code, percent-escapes it, and opens the
 * share URL with it as the text value.
 */
using UnityEngine;

public static class ShareDialogController
{
	private const string SHARE_URL = "https://wa.me/?text=";

	public static void InviteFriendsClicked()
	{
		string code = PlayerPrefsPlus.Instance.GetString(EKeys.KEY_REFERRAL_CODE.ToString());
		string text = "Join me on the getaway! Apply my referral code " + code + " in the game and get free gems.";

		Application.OpenURL(SHARE_URL + System.Uri.EscapeDataString(text));
	}
}
