namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    using Welsaria.Omega.Core.Library;
    using Welsaria.Omega.Core.Library.Catalog;
    using Welsaria.Omega.Core.Library.ConnectionCodes;

    /// <summary>
    /// This class is for managing code dpt
    /// </summary>
    public class CCode
    {
        /// <summary>
        /// Gets or sets connection code abbreviation
        /// </summary>
        public string Abbrev { get; set; }

        /// <summary>
        /// Gets or sets connection code data point type
        /// </summary>
        public string Dpt { get; set; }

        /// <summary>
        /// Gets or sets connection code label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets connection code
        /// </summary>
        public ConnectionCode ConnectionCode { get; set; }

        /// <summary>
        /// CCode constructor
        /// </summary>
        /// <param name="cc">Connection code</param>
        public CCode(ConnectionCode cc)
        {
            // Values are copied once here, so later changes to cc are not reflected; a null cc
            // throws on this first access.
            Abbrev = cc.Abbrev;
            Dpt = cc.DPT;
            Label = LocalizationManager.Label(cc);
            ConnectionCode = cc;
        }
    }
}
