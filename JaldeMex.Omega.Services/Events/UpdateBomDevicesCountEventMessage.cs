namespace JaldeMex.Omega.Services.Events
{
    /// <summary>
    /// represent cross view event message class for updating bom method
    /// </summary>
    public class UpdateBomDevicesCountEventMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateBomDevicesCountEventMessage"/> class.
        /// </summary>
        public UpdateBomDevicesCountEventMessage()
        {

        }
    }
}
