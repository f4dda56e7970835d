using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Queries on any function (bus or power)
    /// </summary>
    public static class FunctionDesigner
    {
        /// <summary>
        /// The business category of the function's channel type (its "business-category" attribute); null when it has none
        /// </summary>
        public static string GetBusinessCategory(IFunction function)
        {
            return function?.Channel?.Type?.Attributes.FirstOrDefault(a => a.Id == "business-category")?.Value;
        }
    }
}
