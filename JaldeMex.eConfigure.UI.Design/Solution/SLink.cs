/*
 * Serializable snapshot of a link for the solution file. The constructor copies the id, name,
 * type, map position and one SMember per link member from a Core.Model.Link. Json.NET uses the
 * same constructor when reading the snapshot back.
 */
using System;
using System.Collections.Generic;
using Welsaria.Omega.Core.Model;
using Newtonsoft.Json;
using JaldeMex.Omega.UI.Design.Domains;

namespace JaldeMex.Omega.UI.Design.Solution
{
    public class SLink
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public LinkType Type { get; set; }
        public List<SMember> Members { get; set; }
        public double Y { get; set; }
        public double X { get; set; }

        [JsonConstructor]
        public SLink(Welsaria.Omega.Core.Model.Link link, FunctionType functype = FunctionType.Unknown, ZoneViewModel zone = null)
        {
            // A null link, which Json.NET passes when the JSON has no field matching the
            // parameter, leaves every property for the serializer to set after construction.
            if (link != null)
            {
                Id = link.Id.ToString();
                Type = link.LinkType;
                Name = link.Name;
                X = link.Map.X;
                Y = link.Map.Y;
                if (Members == null)
                    Members = new List<SMember>();
                foreach (var item in link.GetMembers())
                {
                    SMember sm = new SMember();
                    sm.LinkFunctionId = item.FunctionId;
                    sm.LinkId = item.LinkId;
                    sm.FunctionType = item.Function.FunctionType.ToString();
                    Members.Add(sm);
                }
            }
        }
    }
}
