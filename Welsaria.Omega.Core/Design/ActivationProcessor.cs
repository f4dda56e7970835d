using System.Collections.Generic;
using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Collects the parameter changes of a device (or load) and applies them on commit.
    /// </summary>
    public class ActivationProcessor
    {
        private readonly AbstractDevice device;
        private readonly List<ProcessingParameter> updated = new List<ProcessingParameter>();
        private readonly List<IFunction> activeBefore;

        public ActivationProcessor(AbstractDevice device)
        {
            this.device = device;
            ProcessingParameters = new Dictionary<string, ProcessingParameter>();
            activeBefore = GetActiveFunctions().ToList();
        }

        /// <summary>
        /// The parameters being processed, by "channel id/parameter id" (no channel id for the device's own parameters)
        /// </summary>
        public IDictionary<string, ProcessingParameter> ProcessingParameters { get; }

        /// <summary>
        /// Did the last commit change which functions are active?
        /// </summary>
        public bool HasFunctionActivationsChanged { get; private set; }

        public ProcessingParameter GetProcessingParameter(BusParameter parameter)
        {
            var key = ((parameter.Parent as IFunction)?.Channel?.Id ?? string.Empty) + "/" + parameter.Definition.Id;
            if (!ProcessingParameters.TryGetValue(key, out var processing))
            {
                processing = new ProcessingParameter(parameter);
                ProcessingParameters[key] = processing;
            }
            return processing;
        }

        public void AddUpdatedParameter(ProcessingParameter parameter, bool undo = false)
        {
            if (!updated.Contains(parameter))
            {
                updated.Add(parameter);
            }
        }

        /// <summary>
        /// Apply the updated parameter values to the device and save it
        /// </summary>
        public void Commit()
        {
            foreach (var parameter in updated)
            {
                parameter.Parameter.Value = parameter.Value;
            }
            updated.Clear();
            ComputeActivation(true);
            device.Save();
        }

        /// <summary>
        /// Compute whether the active functions of the device changed since the processor was made
        /// </summary>
        public void ComputeActivation(bool dryRun)
        {
            HasFunctionActivationsChanged = !GetActiveFunctions().SequenceEqual(activeBefore);
        }

        /// <summary>
        /// The active functions of the device
        /// </summary>
        public IEnumerable<IFunction> GetActiveFunctions()
        {
            return device is BusDevice busDevice ? busDevice.GetFunctions().Cast<IFunction>().ToList() : new List<IFunction> { (IFunction)device };
        }
    }
}
