namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Leaderboard time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Load scores from the last day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Load scores from the last week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Load scores all time.
        /// </summary>
        AllTime = 3
    }
}
