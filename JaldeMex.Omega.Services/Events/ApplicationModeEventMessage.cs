/*
 * Event message whose only payload is an ApplicationMode value, assigned through Mode after
 * construction.
 */
using JaldeMex.Omega.Services.AppSettings.ConfigSettings;

namespace JaldeMex.Omega.Services.Events
{
    public class ApplicationModeEventMessage
    {
        public ApplicationMode Mode { get; set; }

        public ApplicationModeEventMessage()
        {

        }
    }
}
