namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Match delegate - being called when an invitation or match arrives. <paramref name="match"/>
    /// is populated if invitation is a match.
    /// </summary>
    /// <param name="match">the populated match if the invitation was one.</param>
    /// <param name="shouldAutoLaunch">If set to <c>true</c> then the match has been accepted.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
