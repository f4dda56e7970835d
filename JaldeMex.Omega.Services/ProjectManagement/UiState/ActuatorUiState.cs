/*
 * Holds one per-actuator UI flag, whether details are shown, which stays settable after
 * construction.
 */
namespace JaldeMex.Omega.Services.ProjectManagement.UiState
{
  public class ActuatorUiState
  {
    #region Properties

    public bool ShowDetails
    {
      get;
      set;
    }
    #endregion

    #region Constructors

    public ActuatorUiState(bool showDetails)
    {
      ShowDetails = showDetails;
    }
    #endregion
  }
}
