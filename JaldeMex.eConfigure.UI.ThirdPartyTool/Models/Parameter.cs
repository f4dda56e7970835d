/*
 * Wraps an ETS parameter with its trimmed label, which also seeds BasicLabel; a new parameter
 * starts as not basic, and Order keeps its default of zero.
 */
using Welsaria.Omega.Core.Library.Ets;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public class Parameter
    {
        public string Label { get; set; }
        public string BasicLabel { get; set; }
        public bool IsBasic { get; set; }
        public int Order { get; set; }
        public EtsParameter EtsParameter { get; set; }

        public Parameter(EtsParameter etsParameter)
        {
            this.EtsParameter = etsParameter;
            this.Label = etsParameter.Label.Trim();
            this.BasicLabel = this.Label;
            this.IsBasic = false;
        }

        public Parameter()
        {

        }
    }
}
