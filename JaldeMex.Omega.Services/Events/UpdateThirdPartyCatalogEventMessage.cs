/*
 * Payload-free event message, told apart from others by its type alone.
 */
namespace JaldeMex.Omega.Services.Events
{
    public class UpdateThirdPartyCatalogEventMessage
    {
        public UpdateThirdPartyCatalogEventMessage()
        {

        }
    }
}
