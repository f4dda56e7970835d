/*
 * A channel view model with neither function nor parent device.
 */
namespace JaldeMex.Omega.UI.Design.OmegaProduct
{
	public class MultifloorChannelViewModel : ChannelViewModel
	{
		public MultifloorChannelViewModel() : base(null, null)
		{
		}
	}
}
