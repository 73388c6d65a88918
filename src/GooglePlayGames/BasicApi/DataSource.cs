namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Data source when loading quests, achievements, events.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Prefers data from a local cache over network. This is the preferred option unless you
        /// explicitly need the most recent data.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Tells the SDK to read from the server. If there is no connection available,
        /// the callback will return an error. Use this upon explicit player action when fresh data
        /// must be loaded.
        /// </summary>
        ReadNetworkOnly
    }    
}
