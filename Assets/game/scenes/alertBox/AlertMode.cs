namespace Assets.game.scenes.alertBox
{
    public enum AlertMode
    {
        Default,
        Ads
    }
}
