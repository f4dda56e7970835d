/*
 * Wraps an ETS data point for the tool, copying its trimmed label and number and mapping IsOutput
 * to the Output or Input flag; the connection code starts null, and the source data point stays
 * reachable through EtsDatapoint.
 */
using Welsaria.Omega.Core.Library.ConnectionCodes;
using Welsaria.Omega.Core.Library.Ets;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public class DataPoint
    {
        public string Label { get; set; }
        public int Number { get; set; }
        public ConnectionCode ConnectionCode { get; set; }
        public Flags Type { get; set; }
        public EtsDatapoint EtsDatapoint { get; set; }

        public DataPoint(EtsDatapoint etsDatapoint)
        {
            this.EtsDatapoint = etsDatapoint;
            this.Label = etsDatapoint.Label.Trim();
            this.Number = etsDatapoint.Number;
            this.Type = etsDatapoint.IsOutput ? Flags.Output : Flags.Input;
            this.ConnectionCode = null;
        }

        public DataPoint()
        {

        }
    }
}
