/*
 * Plain data record for one multitouch channel: its id, its preset, and three settings typed as
 * object so any value fits.
 */
namespace JaldeMex.Omega.UI.Design.Controls.ProductParameter.MultitouchPreview
{
    public class MultitouchChannel
    {
        public string Id { get; set; }
        public string PresetId { get; set; }
        public object SymbolType { get; set; }
        public object SymbolFunction { get; set; }
        public object ScreenDesign { get; set; }
    }
}
