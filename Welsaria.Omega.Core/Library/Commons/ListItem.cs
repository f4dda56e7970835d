namespace Welsaria.Omega.Core.Library.Commons
{
    /// <summary>
    /// An item of a list parameter type.
    /// </summary>
    public class ListItem : LibraryItem
    {
        public string Value { get; set; }

        public int Order { get; set; }

        public bool IsBasic { get; set; }

        public ListItem(ParameterType parameterType, string id, int order)
        {
            Id = id;
            Order = order;
        }
    }
}
