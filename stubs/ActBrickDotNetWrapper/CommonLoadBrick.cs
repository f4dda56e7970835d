// Stand-in for the brick loader of ActBrickDotNetWrapper: there is no native brick to load, the
// stand-in itself is the loaded brick, so the wrapper is made and its refusal reaches the caller.
namespace ActBrickDotNetWrapper
{
    public class CommonLoadBrick
    {
        public bool IsInitialized
        {
            get { return true; }
        }
    }
}
