/*
 * Holds saved per-update state for XML serialization, mostly written as attributes.
 */
using System;
using System.Xml.Serialization;
using JaldeMex.SesuBrick;

namespace JaldeMex.SoftwareUpdate {
    public class UpdateHistory {
        [XmlAttribute()]
        public String Id;
        /// <summary>
        /// The one child element, holding the last download path.
        /// </summary>
        [XmlElement()]
        public String LastSuccessfulDownloadPath = String.Empty;
        [XmlAttribute()]
        public Boolean IsNew;
        [XmlAttribute()]
        public Boolean IsPaused;
        [XmlAttribute()]
        public Int32 NumberNotFetchedDuringChecks;
        [XmlAttribute()]
        public DateTime FirstDetected;
        [XmlAttribute()]
        public Int32 DownloadProgress;
        [XmlAttribute()]
        public Int64 BytesDownloaded;
    }
}
