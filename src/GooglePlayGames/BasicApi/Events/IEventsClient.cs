namespace GooglePlayGames.BasicApi.Events
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the visibility of an event. The default visibility for an event is 
    /// <see cref="EventVisibility.Revealed"/>. 
    /// </summary>
    /// <remarks>
    /// A game may choose to create milestone events that are <see cref="EventVisibility.Hidden"/> 
    /// until the appropriate number of progress steps have been reached. For example, you might 
    /// create a hidden event for a player's first 1,000 points and then reveal a second hidden 
    /// event after they reach 2,500 points.
    /// </remarks>
    /// <seealso cref="IEvent.Visibility"/>
    public enum EventVisibility
    {
        /// <summary>
        /// Describes a hidden event.
        /// Such an event will not be shown to a user until the <see cref="EventVisibility.Revealed"/>
        /// state is reached.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Describes a revealed event. Such an event may be shown to the user.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// Defines the interface for working with Events. Events can be used to track when
    /// a user reaches any event or milestone.
    /// </summary>
    /// <remarks>
    /// Events track their own internal progress. This means that developers only need to track 
    /// progress when it occurs and Google Play Game Services will take care of versioning and 
    /// persisting event totals on the player’s behalf.
    /// <para>
    /// This information is gathered into event totals for each player and can also be tracked 
    /// across the player's social graph. In addition to that, we also track totals globally for 
    /// all players. 
    /// </para>  
    /// </remarks>
    public interface IEventsClient
    {
        /// <summary>
        /// Asynchronously fetch all events defined for this title.
        /// </summary>
        /// <param name="source">Either a network or a cached data request.</param>  
        /// <param name="callback">The callback invoked to return the requested event data.</param>  
        void FetchAllEvents(
            DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Asynchronously fetch the <see cref="IEvent"/> with the given <paramref name="eventId"/>
        /// </summary>
        /// <param name="source">Either a network or a cached data request.</param>  
        /// <param name="eventId">The ID of the event to retrieve.</param>
        /// <param name="callback">The callback that is invoked when the data has been fetched.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event asynchronously. The user’s cache is immediately 
        /// incremented by the specified amount, so this method is safe to call offline. 
        /// The cache will be synchronized with the server when the device is is online again.
        /// </summary>
        /// <param name="eventId">The ID of the event to retrieve.</param>
        /// <param name="stepsToIncrement">the amount to increment (uint).</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
