// Stand-in for the Android utility plugin's dialogs: keeps what it was asked to show (the rating prompt, a web page) instead of showing it.

public static class EtceteraAndroid
{
	public static string LastReviewTitle;
	public static string LastReviewMessage;
	public static string LastWebViewUrl;

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isLightTheme)
	{
		LastReviewTitle = title;
		LastReviewMessage = message;
	}

	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
	{
		LastWebViewUrl = url;
	}
}
