/*
 * Holds the author, timestamp and presentation Guid of a presentation set, all set by the
 * constructor; the setters are internal, so only code in this assembly can change them afterwards.
 */
using System;

namespace Valvaren.Hrs.DomainObjects
{
    public class PresentationSetIdentity
    {
        /// <summary>
        /// constructor
        /// </summary>
        public PresentationSetIdentity(string author, DateTime dateTime, Guid presID)
        {
            Author = author;
            Date = dateTime;
            StudyPresentationID = presID;
        }

        public string Author { get; internal set; }

        public DateTime Date { get; internal set; }

        public Guid StudyPresentationID { get; internal set; }
    }
}
