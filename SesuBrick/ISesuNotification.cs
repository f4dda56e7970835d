using System;

namespace JaldeMex.SesuBrick
{
    /// <summary>
    /// Signed is the first member, so a default SecurityType value reads as Signed.
    /// </summary>
    public enum SecurityType
    {
        Signed, 
        NotSigned
    }

    /// <summary>
    /// Critical is the first member, so a default SeverityType value reads as Critical, not Normal.
    /// </summary>
    public enum SeverityType
    {
        Critical,
        Normal
    }

    /// <summary>
    /// Read-only view of one notification; this interface declares no setters, so values come only
    /// from the implementing class.
    /// </summary>
    public interface ISesuNotification
    {
        /// <summary>
        /// Get the name of product.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Get the product code.
        /// </summary>
        string ProductCode { get; }

        /// <summary>
        /// Get the product name.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Get the product display name. This is a short string to help human to identify this product. It is not guaranteed to be unique
        /// </summary>
        string ProductDisplayName { get; }

        /// <summary>
        /// Get the version of product.
        /// </summary>
        string ProductVersion { get; }

        /// <summary>
        /// Get the Id of update.
        /// </summary>
        string Id { get; }

        string Description { get; }

        SecurityType SecurityType { get; }

        /// <summary>
        /// DateTime is a value type, so this never returns null; a value that was never set reads
        /// as DateTime.MinValue.
        /// </summary>
        DateTime AvailabilityDate { get; }

        /// <summary>
        /// Get the additional information of update. 
        /// The URL returned points to essentially same human-readable information as the AdditionalInfoUri property.
        /// </summary>
        /// <value>The type of the additional information.</value>
        string AdditionalInfoAddress { get; }

        /// <summary>
        /// Get the additional information of update.
        /// The URI returned points to essentially same human-readable information as the AdditionalInfoAddress property.
        /// </summary>
        /// <value>The type of the additional information.</value>
        Uri AdditionalInfoUri { get; }

        /// <summary>
        /// Severity of the update.
        /// </summary>
        /// <value>SeverityType</value>
        SeverityType Severity { get; }
    }
}
