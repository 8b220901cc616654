/// <summary>
/// Button indexes of the system popups' callbacks.
/// </summary>
public static class PELDERIXPopup
{
    public const int LEFT_BUTTON = 0;
}
