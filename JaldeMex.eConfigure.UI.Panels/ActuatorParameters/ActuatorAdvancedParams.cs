/*
 * Carries the selected actuator into the shared advanced-parameters base type and notifies
 * bindings whenever the selection is replaced; the constructor goes through the property, so the
 * notification fires at creation too.
 */
using JaldeMex.Omega.UI.Panels.ActuatorCatalog;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Common.Controls.Parameters;

namespace JaldeMex.Omega.UI.Panels.ActuatorParameters
{
    public class ActuatorAdvancedParams : ProductAdvancedParameters
    {
        #region Properties

        ActuatorViewModel selectedActuator;
        public ActuatorViewModel SelectedActuator
        {
            get { return selectedActuator; }
            set { selectedActuator = value; OnPropertyChanged("SelectedActuator"); }
        }

        #endregion

        #region Constructors

        public ActuatorAdvancedParams(ActuatorViewModel selectedActuator)
        {
            this.SelectedActuator = selectedActuator;
        }

        #endregion
    }
}
