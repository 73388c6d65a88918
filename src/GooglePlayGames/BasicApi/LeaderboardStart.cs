namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Start of loading leaderboard data.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Load the top scores on the leaderboard.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Load scores of the player along with {rangeLow .. rangeHigh}.
        /// </summary>
        PlayerCentered = 2
    }
}
