namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// The value a scene sets on one value index (1, 2) of a function
    /// </summary>
    public class SceneValue
    {
        public SceneValue(int index, string value)
        {
            Index = index;
            Value = value;
        }

        public int Index { get; }
        public string Value { get; }
    }
}
