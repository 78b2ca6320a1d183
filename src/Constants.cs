/// <summary>
/// Static popup text, read by the example's screen and the tests.
/// </summary>
public static class Constants
{
    public static string POPUP_MESSAGE;
}
