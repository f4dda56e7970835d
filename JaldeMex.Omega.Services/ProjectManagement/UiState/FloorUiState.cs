/*
 * Builds the string keys under which UI and validation state is stored as blobs, and holds the
 * per-floor view settings for zoom, scroll offsets and opacities. Per-item keys format an id into
 * a template, while the other keys are fixed strings returned unchanged.
 */
namespace JaldeMex.Omega.Services.ProjectManagement.UiState
{
  public class BlobIdentifiers
  {
    //these are keys for blob elements; must contain a {0} for usage with string.Format
    private const string actuatorsUiStateBlobKey = "ActuatorsUiState_{0}";
    private const string floorsUiStateBlobKey = "FloorsUiState_{0}";

    #region AssignDeviceGroup

    private const string validationIdentifyDevBlobKey = "ValidationIdentifyDev";
    private const string validationScanLineBlobKey = "ValidationScanLine";
    private const string validationScanBusBlobKey = "ValidationScanBus";
    private const string validationSelectedToolBlobKey = "ValidationSelectedTool";

    #endregion

    private const string linkfilterKey = "linkFilterId";

    #region UI State

    /// <summary>
    /// For example, actuator id 12 gives the key ActuatorsUiState_12, so each actuator gets its own
    /// blob.
    /// </summary>
    public static string GetActuatorsUiStateBlobId(int actuatorId)
    {
      return string.Format(actuatorsUiStateBlobKey, actuatorId);
    }

    /// <summary>
    /// Floor id 3 gives FloorsUiState_3, and the distinct prefix keeps floor keys apart from
    /// actuator keys with the same id.
    /// </summary>
    public static string GetFloorsUiStateBlobId(int floorId)
    {
      return string.Format(floorsUiStateBlobKey, floorId);
    }
    
    #endregion

    #region AssignDeviceGroup

    /// <summary>
    /// The validation keys carry no id, so each one names a single shared blob rather than one blob
    /// per item.
    /// </summary>
    public static string GetValidationIdentifyDevBlobId()
    {
      return validationIdentifyDevBlobKey;
    }

    public static string GetValidationScanLineBlobId()
    {
      return validationScanLineBlobKey;
    }

    public static string GetValidationScanBusBlobId()
    {
      return validationScanBusBlobKey;
    }

    public static string GetValidationSelectedToolBlobId()
    {
      return validationSelectedToolBlobKey;
    }

    #endregion

    public static string GetLinkFilterBlobId()
    {
      return linkfilterKey;
    }

  }
  public class FloorUiState
  {
    #region Properties

    public double Zoom
    {
      get;
      set;
    }

    public double HorizontalOffset
    {
      get;
      set;
    }

    public double VerticalOffset
    {
      get;
      set;
    }

    public double Opacity
    {
      get;
      set;
    }

    public double LinkOpacity
    {
      get;
      set;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Values are stored exactly as given, and no range check is made, so an out-of-range zoom or
    /// opacity passes through unchanged.
    /// </summary>
    public FloorUiState(double zoom, double horizontalOffset, double verticalOffset, double opacity, double linkOpacity)
    {
      Zoom = zoom;
      HorizontalOffset = horizontalOffset;
      VerticalOffset = verticalOffset;
      Opacity = opacity;
      LinkOpacity = linkOpacity;
    }

    #endregion
  }
}
