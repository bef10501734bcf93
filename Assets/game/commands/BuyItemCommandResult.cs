namespace Assets.game.commands
{
    public enum BuyItemCommandResult
    {
        None,
        /// <summary>
        /// An ads price with watches still left; no award is given.
        /// </summary>
        Partial,
        Full
    }
}
