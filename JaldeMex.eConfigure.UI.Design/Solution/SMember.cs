/*
 * Data holder for two link ids and a function type, built by Json.NET through the empty
 * constructor.
 */
using Newtonsoft.Json;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SMember
    {
        public int LinkFunctionId { get; set; }
        public int LinkId { get; set; }

        [JsonConstructor]
        public SMember()
        {
        }

        public string FunctionType { get; set; }
    }
}
