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
        private List<IFunction> activeBefore;
        private bool dryRun;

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
        /// Did the last computation (a dry run: with the updated values) change which functions are active since the last commit?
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
            ComputeActivation(false);
            device.Save();
        }

        /// <summary>
        /// Compute whether the active functions of the device changed since the last commit (a dry run takes the
        /// updated values, not committed, into account until the next commit)
        /// </summary>
        public void ComputeActivation(bool dryRun)
        {
            this.dryRun = dryRun;
            var active = GetActiveFunctions().ToList();
            HasFunctionActivationsChanged = !active.SequenceEqual(activeBefore);
            if (!dryRun)
            {
                activeBefore = active;
            }
        }

        /// <summary>
        /// The active functions of the device: those whose channel has no activation or one met by the device's
        /// parameter values (after a dry run, the updated ones)
        /// </summary>
        public IEnumerable<IFunction> GetActiveFunctions()
        {
            if (!(device is BusDevice busDevice))
            {
                return new List<IFunction> { (IFunction)device };
            }
            return busDevice.GetFunctions(id => ParameterValue(busDevice, id)).Cast<IFunction>().ToList();
        }

        private string ParameterValue(BusDevice busDevice, string parameterId)
        {
            var pending = dryRun ? updated.FirstOrDefault(p => p.Parameter.Parent == busDevice && p.Parameter.Definition.Id == parameterId) : null;
            return pending?.Value ?? busDevice.GetParameters().FirstOrDefault(p => p.Definition.Id == parameterId)?.Value;
        }
    }
}
