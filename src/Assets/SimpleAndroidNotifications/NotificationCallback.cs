namespace Assets.SimpleAndroidNotifications 
{
    /// <summary>
    /// Contains data that will be send to callback handler.
    /// </summary>
    public class NotificationCallback 
    {
        /// <summary>
        /// Id of related notification.
        /// </summary>
        public int Id;
        
        /// <summary>
        /// Data served with notification.
        /// </summary>
        public string Data;
    }
}
