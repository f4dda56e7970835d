/*
 * Wraps a catalog reference's colour as an English key, used for equality, hashing and ordering,
 * plus a localized name used for display. Separately provides an equality comparer for group
 * addresses based on datapoint and address.
 */
using System;
using JaldeMex.Omega.Common.Toolkit;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.UI.Design.Bom
{
	public class BomDeviceColorModel : IComparable
	{
		public string Key
		{
			get; set;
		}
		public string LocValue
		{
			get; set;
		}

		public BomDeviceColorModel(ProductReference productRef)
		{
			// Key stays null when the reference has no en-US localization.
			if (productRef.Localizations.TryGetValue("en-US", out AbstractL10N def))
			{
				Key = def["color"];
			}
			LocValue = LocalizationManager.Color(productRef);
		}

		public override string ToString()
		{
			return LocValue;
		}

		public override bool Equals(object obj)
		{
			// Only Key counts, so references with the same English colour merge in grouping and
			// distinct operations.
			return obj is BomDeviceColorModel other && Key == other.Key;
		}

		public override int GetHashCode()
		{
			return Key?.GetHashCode() ?? 0;
		}

		public int CompareTo(object obj)
		{
			// The cast throws for objects of any other type.
			var comparer = (BomDeviceColorModel)obj;

			return ComparerHelper.CompareStringsWithDigit(Key, comparer.Key);
		}
	}

	internal class BusFunctionGroupAddressComparer : System.Collections.Generic.IEqualityComparer<Welsaria.Omega.Core.Model.GroupAddress>
	{
		public bool Equals(Welsaria.Omega.Core.Model.GroupAddress x, Welsaria.Omega.Core.Model.GroupAddress y)
		{
			return x.DatapointId == y.DatapointId && x.Address == y.Address;
		}

		public int GetHashCode(Welsaria.Omega.Core.Model.GroupAddress obj)
		{
			// Hashing the same two fields as Equals keeps equal addresses in the same hash bucket.
			return new { obj.DatapointId, obj.Address }.GetHashCode();
		}
	}
}
