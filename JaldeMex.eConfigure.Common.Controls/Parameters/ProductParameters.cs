using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Model;
using Welsaria.Omega.Core.Library.Catalog;
using System;
using System.Linq;
using JaldeMex.Omega.Common.Toolkit;

namespace JaldeMex.Omega.Common.Controls.Parameters
{
    /// <summary>
    /// Class that represents a parameter for product. A parameter can be bus parameter or channel parameters.
    /// </summary>
    public class ProductParameters : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The parameter from processing like RB1 in Transformer.Temperature.
        /// </summary>
        private ProcessingParameter procParamDevice;
        public ProcessingParameter ProcParamDevice { get { return this.procParamDevice; } }

        /// <summary>
        /// The parameter from load (BusModule) like TransMST1RB1Temperature.
        /// </summary>
        private BusParameter busParamLoad;
        public BusParameter BusParamLoad { get { return this.busParamLoad; } }

        /// <summary>
        /// Parameter value.
        /// </summary>
        private Input inputParam;
        public Input InputParam
        {
            get { return this.inputParam; }
            set
            {
                // Unlike IsSubSection, these setters raise PropertyChanged on every assignment,
                // even when the value is unchanged.
                this.inputParam = value;
                OnPropertyChanged("InputParam");
            }
        }

        /// <summary>
        /// True if the parameter is a basic parameter.
        /// </summary>
        private bool isBasic;
        public bool IsBasic
        {
            get { return this.isBasic; }
            set
            {
                this.isBasic = value;
                OnPropertyChanged("IsBasic");
            }
        }

        /// <summary>
        /// True if parameter represents a motor parameter (channel parameter), false if it is a power parameter.
        /// </summary>
        private bool isChannelParam;
        public bool IsChannelParam
        {
            get { return this.isChannelParam; }
            set
            {
                this.isChannelParam = value;
                OnPropertyChanged("IsChannelParam");
            }
        }

        /// <summary>
        /// True if the parameter type is a dummy type.
        /// </summary>
        private bool isDummyParam;
        public bool IsDummyParam
        {
            get { return this.isDummyParam; }
            set
            {
                this.isDummyParam = value;
                OnPropertyChanged("IsDummyParam");
            }
        }

        /// <summary>
        /// Tooltip to indicate the parameter range and unit.
        /// </summary>
        private string rangeAndType;
        public string RangeAndType
        {
            get { return this.rangeAndType; }
            set
            {
                this.rangeAndType = value;
                OnPropertyChanged("RangeAndType");
            }
        }

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="procParam">ProcessingParameter</param>
        /// <param name="busParam">BusParameter</param>
        /// <param name="isChannel">True if it is a channel parameter</param>
        public ProductParameters(ProcessingParameter procParam, BusParameter busParam, bool isChannel)
        {
            this.procParamDevice = procParam;
            this.busParamLoad = busParam;

            // busParam, its Definition and Definition.Type must be non-null. Fields are set
            // directly, so construction raises no PropertyChanged events.
            this.isBasic = busParam.Definition.IsBasic;
            this.isChannelParam = isChannel;
            this.isDummyParam = busParam.Definition.Type.IsDummy;
            // Computed once. The tooltip is not rebuilt if the bus parameter's range changes
            // later, only if RangeAndType is assigned.
            this.rangeAndType = FormatRangeAndType();
        }

        /// <summary>
        /// Formats the tooltip string.
        /// </summary>
        /// <returns>The string to contain in the param tooltip.</returns>
        private string FormatRangeAndType()
        {
            // A type without a range gets an empty tooltip rather than a partial one.
            if (this.busParamLoad.Definition.Type.RangeParameter == null)
                return string.Empty;

            double min = this.busParamLoad.Definition.Type.RangeParameter.Min;
            double max = this.busParamLoad.Definition.Type.RangeParameter.Max;

            // Min 0, Max 100 gives "0..100 " followed by the unit text. The numbers use the
            // current culture, so 0.5 may show as "0,5".
            return string.Format("{0}..{1} {2}", min, max, LocalizationManager.Unit(this.busParamLoad.Definition.Type));
        }
    }
}
