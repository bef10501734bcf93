namespace Assets.game.scenes.alertBox
{
    public enum AlertBoxButton
    {
        Close,
        Positive,
        Negative
    }
}
