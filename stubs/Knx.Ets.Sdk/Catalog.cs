// Stand-in for the KNX ETS SDK (ETS is a host program this machine lacks): the product data of the ETS
// catalog (products, application programs, parameters, communication objects) and the KNX master data.
using System;
using System.Collections.Generic;
using System.Linq;
using Knx.Ets.Common.Types.Enumerations;

namespace Knx.Ets.Sdk.Product
{
    public class Hardware : DomObject
    {
        /// <summary>Bus current in mA.</summary>
        public double BusCurrent { get; set; }
    }

    public class Product : DomObject
    {
        public Hardware Parent { get; set; }
        public string OrderNumber { get; set; }
        public string Text { get; set; }
        public bool IsRailMounted { get; set; }
        public double WidthInMillimeter { get; set; }
    }

    public class ApplicationProgram : DomObject
    {
        public ushort ApplicationNumber { get; set; }
        public byte ApplicationVersion { get; set; }
        public ushort MaskVersion { get; set; }
        public IList<ParameterRef> ParameterRefs { get; } = new List<ParameterRef>();
        public IList<ComObjectRef> ComObjectRefs { get; } = new List<ComObjectRef>();
    }

    public class Hardware2Program : DomObject
    {
        public ApplicationProgram ApplicationProgram { get; set; }
    }

    /// <summary>A product of the catalog with the application program it runs.</summary>
    public class CatalogItem : DomObject
    {
        public UnifiedCatalog.UnifiedManufacturer ParentManufacturer { get; set; }
        public string OrderNumber { get; set; }
        public Product Product { get; set; }
        public Hardware2Program Hardware2Program { get; set; }
    }

    public class Parameter : DomObject
    {
        public ParameterType ParameterType { get; set; }
        public object Value { get; set; }
    }

    public class ParameterRef : DomObject
    {
        public Parameter Parameter { get; set; }
        public string Text { get; set; }
        public Access Access { get; set; } = Access.ReadWrite;
        public object DefaultValue { get; set; }
        public int DisplayOrder { get; set; }
    }

    public abstract class ParameterType : DomObject
    {
        /// <summary>Throws when the value does not fit the type.</summary>
        internal virtual void Check(object value)
        {
        }

        protected void CheckRange(double value, double min, double max)
        {
            if (value < min || value > max)
            {
                throw new ArgumentOutOfRangeException(nameof(value), value, $"Value must lie between {min} and {max}");
            }
        }
    }

    public class ParameterTypeNone : ParameterType
    {
    }

    public class ParameterTypeText : ParameterType
    {
    }

    public class ParameterTypeTime : ParameterType
    {
    }

    public class TypeRestrictionEnumeration
    {
        public string Text { get; set; }
        public uint Value { get; set; }
        public int DisplayOrder { get; set; }
    }

    public class ParameterTypeRestriction : ParameterType
    {
        public BaseTypes BaseType { get; set; }
        public IList<TypeRestrictionEnumeration> Enumerations { get; } = new List<TypeRestrictionEnumeration>();

        internal override void Check(object value)
        {
            uint v = Convert.ToUInt32(value);
            if (!Enumerations.Any(e => e.Value == v))
            {
                throw new ArgumentOutOfRangeException(nameof(value), value, "Value is not one of the enumeration");
            }
        }
    }

    public class ParameterTypeNumber : ParameterType
    {
        public NumberTypes NumberType { get; set; }
        public long MinInclusive { get; set; }
        public long MaxInclusive { get; set; }

        internal override void Check(object value) => CheckRange(Convert.ToDouble(value), MinInclusive, MaxInclusive);
    }

    public class ParameterTypeFloat : ParameterType
    {
        public double MinInclusive { get; set; }
        public double MaxInclusive { get; set; }

        internal override void Check(object value) => CheckRange(Convert.ToDouble(value), MinInclusive, MaxInclusive);
    }

    public class ComObjectRef : DomObject
    {
        public uint Number { get; set; }
        public string Text { get; set; }
        public string FunctionText { get; set; }
        public ComObjectSize ObjectSize { get; set; }
        /// <summary><see cref="MasterData.DatapointType"/>s and <see cref="MasterData.DatapointSubtype"/>s.</summary>
        public IList<DomObject> DatapointTypes { get; } = new List<DomObject>();
        public bool ReadFlag { get; set; }
        public bool WriteFlag { get; set; }
        public bool TransmitFlag { get; set; }
    }
}

namespace Knx.Ets.Sdk.UnifiedCatalog
{
    public class UnifiedCatalogItem : Product.CatalogItem
    {
    }

    public class UnifiedManufacturer : DomObject
    {
        public int KnxManufacturerId { get; set; }
        public IList<UnifiedCatalogItem> AllCatalogItems { get; } = new List<UnifiedCatalogItem>();
    }
}

namespace Knx.Ets.Sdk.MasterData
{
    public class MediumType : DomObject
    {
    }

    public class KnxMasterData
    {
        public IDictionary<string, MediumType> MediumTypes { get; } = new[] { "TP", "PL", "RF", "IP" }
            .ToDictionary(n => n, n => new MediumType { Id = "MT-" + n, Name = n });
    }

    public class DatapointType : DomObject
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    public class DatapointSubtype : DomObject
    {
        public DatapointType Parent { get; set; }
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
