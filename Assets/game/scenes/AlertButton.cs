namespace Assets.game.scenes
{
    /// <summary>
    /// Close means the alert was dismissed with back or its close button.
    /// </summary>
    public enum AlertButton
    {
        Close,
        Positive,
        Negative
    }
}
