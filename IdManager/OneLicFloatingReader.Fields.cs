using ActBrickDotNetWrapper;

namespace JaldeMex.SoftwareUpdate
{
    internal static partial class OneLicFloatingReader
    {
        private static CommonLoadBrick _mKernel;
        private static ActBrickWrapper _brickWrapper;
    }
}
