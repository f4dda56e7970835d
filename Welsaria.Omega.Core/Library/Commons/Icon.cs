namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// Icon of a catalog entry or a preset in three sizes (image file bytes, null when none).
    /// </summary>
    public class Icon
    {
        public byte[] ImageSmall { get; set; }

        public byte[] ImageMedium { get; set; }

        public byte[] ImageLarge { get; set; }
    }
}
