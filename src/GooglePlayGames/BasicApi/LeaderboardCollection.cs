namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard collection.  In the future more collections may be made publicly available.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// The public leaderboard collection.
        /// </summary>
        Public = 1,

        /// <summary>
        /// The social leaderboard collection - this option will also pull scores
        /// of all the social connections of the player.
        /// </summary>
        Social = 2
    }
}
