/*
 * Holds one request and its reply as exchanged over the Spiderman web socket, tagged with source,
 * client and table, with a time for each side; unset times stay DateTime.MinValue.
 */
using GodsEye.Classes.Enumerations;
using System;

namespace GodsEye.Classes.Communication.Spiderman
{
    public class SpidermanWebSocketMessage
    {
        public Guid SourceID { get; set; }
        public Guid ClientID { get; set; }
        public string TableName { get; set; }
        public string Request { get; set; }
        public string Reply { get; set; }
        public DateTime RequestTime { get; set; }
        public DateTime ReplyTime { get; set; }
        public RequestType RequestType { get; set; }
    }
}
