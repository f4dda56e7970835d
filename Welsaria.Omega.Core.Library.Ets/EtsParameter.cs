/*
 * Wraps an ETS parameter instance as an EtsParameter, copying its id, value, default, label and
 * display order and deciding whether it may be configured. For configurable parameters, the
 * constructor looks up a ParameterType by the ETS type id in a dictionary the caller owns. On a
 * miss it builds one and caches it there, so parameters that share an ETS type reuse one object.
 * Parameters that are not configurable, or whose ETS type cannot be mapped, get a shared static
 * LIST type. IsActiveParameter is a separate static test on an instance reference.
 */
using System.Collections.Generic;
using System;
using Knx.Ets.Sdk.Project;
using Knx.Ets.Sdk.Product;
using Knx.Ets.Common.Types.Enumerations;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ParameterTypes;
using ParameterType = Welsaria.Omega.Core.Library.Commons.ParameterType;

namespace Welsaria.Omega.Core.Library.Ets
{
    public class EtsParameter
    {
        public string Id { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public string Label { get; set; }
        public ParameterType ParameterType { get; set; }
        public int Order { get; set; }
        public bool IsConfigurable { get; set; }

        /// <summary>
        /// Shared fallback type used whenever no mapped type exists, so ParameterType is never null
        /// after the ETS constructor runs.
        /// </summary>
        private static ParameterType DUMMY_TYPE;
        /// <summary>
        /// Builds a LIST type holding exactly one item, with value "1"; this type is never added to
        /// any paramTypes dictionary.
        /// </summary>
        static EtsParameter()
        {
            DUMMY_TYPE = new ParameterType() { Id = "dummy", Type = ParameterTypeType.LIST };
            DUMMY_TYPE.ListParameter = new ListParameter(DUMMY_TYPE);
            ListItem dummyItem = new ListItem(DUMMY_TYPE, "dummy", 1) { Value = "1" };
            DUMMY_TYPE.ListParameter.Items.Add(dummyItem);
        }

        public EtsParameter() { }




        /// <summary>
        /// Active means the instance is active, its access is not None, and it has either non-blank
        /// text or a type other than ParameterTypeNone; for example, a ParameterTypeNone with empty
        /// text fails.
        /// </summary>
        internal static bool IsActiveParameter(ParameterInstanceRef instanceRef)
        {
            return instanceRef.IsActive
                && instanceRef.ParameterRef.Access != Access.None
                && (!string.IsNullOrWhiteSpace(instanceRef.ParameterRef.Text) || !(instanceRef.ParameterRef.Parameter.ParameterType is ParameterTypeNone));
        }

        /// <summary>
        /// paramTypes is both read and added to, so the caller's dictionary grows as new ETS types
        /// are met. ParameterRef.Text must be non-null, since it is trimmed directly.
        /// </summary>
        internal EtsParameter(ParameterInstanceRef instanceRef, IDictionary<string, ParameterType> paramTypes)
        {
            this.Id = instanceRef.ParameterRef.Id;
            this.Value = instanceRef.Value?.ToString() ?? "";
            // The default falls back from the reference's default to the parameter's own value,
            // then to an empty string.
            this.DefaultValue = instanceRef.ParameterRef.DefaultValue?.ToString() ?? instanceRef.ParameterRef.Parameter.Value?.ToString() ?? "";
            this.Label = instanceRef.ParameterRef.Text.TrimEnd().ReplaceNewLine().CapitalizeFirst();
            this.Order = instanceRef.ParameterRef.DisplayOrder;
            string paramTypeName = instanceRef.ParameterRef.Parameter.ParameterType.Name;
            // Needs ReadWrite access and a real type, and excludes any type whose name ends with
            // one of these suffixes.
            this.IsConfigurable = instanceRef.ParameterRef.Access == Access.ReadWrite
                && !(instanceRef.ParameterRef.Parameter.ParameterType is ParameterTypeNone)
                && !paramTypeName.EndsWith("Seite")
                && !paramTypeName.EndsWith("Dummy")
                && !paramTypeName.EndsWith("Seitenparameter")
                && !paramTypeName.EndsWith("Dialog: Parameterseite");
            if (this.IsConfigurable)
            {

                // The cache is keyed by the ETS type id. New types are stored under type.Id, which
                // the builders set to that same id, so later lookups hit.
                if (!paramTypes.TryGetValue(instanceRef.ParameterRef.Parameter.ParameterType.Id, out ParameterType type))
                {
                    type = CreateParameterType(instanceRef);
                    if (type != null)
                    {
                        type.ExternalId = instanceRef.ParameterRef.Parameter.ParameterType.Id;
                        paramTypes.Add(type.Id, type);
                    }

                }
                this.ParameterType = type ?? DUMMY_TYPE;
                // Clears the flag when CreateParameterType returned null, so unmapped types end up
                // not configurable.
                this.IsConfigurable = type != null;
            }
            else
            {
                this.ParameterType = DUMMY_TYPE;
            }

        }

        /// <summary>
        /// Unsigned restrictions become a LIST with one item per enumeration. Numbers and floats
        /// become a RANGE with their inclusive bounds, and text becomes a STRING RANGE from 0 to
        /// 255. Anything else, including restrictions on other base types, yields null.
        /// </summary>
        private static ParameterType CreateParameterType(ParameterInstanceRef param)
        {
            if (param.ParameterRef.Parameter.ParameterType is ParameterTypeRestriction)
            {
                ParameterTypeRestriction prop = (ParameterTypeRestriction)param.ParameterRef.Parameter.ParameterType;
                if (prop.BaseType == BaseTypes.Unsigned)
                {
                    ParameterType ret = new ParameterType() { Id = param.ParameterRef.Parameter.ParameterType.Id, Type = ParameterTypeType.LIST };
                    ret.ListParameter = new ListParameter(ret);
                    foreach (Knx.Ets.Sdk.Product.TypeRestrictionEnumeration enumVal in prop.Enumerations)
                    {
                        // The item key replaces spaces with underscores, e.g. "Off delay" becomes
                        // "Off_delay", while SetLabel keeps the original text.
                        var item = new Commons.ListItem(ret, enumVal.Text.Replace(' ','_'), enumVal.DisplayOrder) { Value = enumVal.Value.ToString().CapitalizeFirst() };
                        ret.ListParameter.Items.Add(item);
                        item.SetLabel(enumVal.Text);
                    }
                    return ret;
                }
            }
            else if (param.ParameterRef.Parameter.ParameterType is ParameterTypeNumber num)
            {
                return CreateRangeParameterType(param, DataFormat.INT, num.MinInclusive, num.MaxInclusive);
            }
            else if (param.ParameterRef.Parameter.ParameterType is ParameterTypeFloat fl)
            {
                return CreateRangeParameterType(param, DataFormat.FLOAT, fl.MinInclusive, fl.MaxInclusive, 0.1);
            }
            else if (param.ParameterRef.Parameter.ParameterType is ParameterTypeText text)
            {
                return CreateRangeParameterType(param, DataFormat.STRING, 0, 255);
            }
            return null;

        }

        /// <summary>
        /// Builds a RANGE type whose Id is the ETS type id, storing only the format and bounds.
        /// </summary>
        private static ParameterType CreateRangeParameterType(ParameterInstanceRef param, DataFormat format, double min, double max, double step = 1)
        {
            ParameterType ret = new ParameterType() { Id = param.ParameterRef.Parameter.ParameterType.Id, Type = ParameterTypeType.RANGE };
            ret.RangeParameter = new RangeParameter() { Format = format, Min = min, Max = max };
            return ret;
        }
    }
}
