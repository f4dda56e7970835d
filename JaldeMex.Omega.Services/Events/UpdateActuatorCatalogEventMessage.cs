namespace JaldeMex.Omega.Services.Events
{
    /// <summary>
    /// represent cross view event message class for updating actuator catalog
    /// </summary>
    public class UpdateActuatorCatalogEventMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateActuatorCatalogEventMessage"/> class.
        /// </summary>
        public UpdateActuatorCatalogEventMessage()
        {

        }
    }
}
