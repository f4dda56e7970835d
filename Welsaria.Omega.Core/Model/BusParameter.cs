using System.Collections.Generic;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Model
{
    /// <summary>
    /// The value of a library parameter on a device or a function (the default value until it is set).
    /// </summary>
    public class BusParameter
    {
        private readonly IDictionary<string, string> values;

        internal BusParameter(object parent, IDictionary<string, string> values, Parameter definition)
        {
            Parent = parent;
            this.values = values;
            Definition = definition;
        }

        public Parameter Definition { get; }

        /// <summary>
        /// The device or function that owns the parameter
        /// </summary>
        public object Parent { get; }

        public string Value
        {
            get => values.TryGetValue(Definition.Id, out var value) ? value : Definition.DefaultValue;
            internal set => values[Definition.Id] = value;
        }
    }

    /// <summary>
    /// A parameter being edited through an <see cref="Design.ActivationProcessor"/>: its new and its old value.
    /// </summary>
    public class ProcessingParameter
    {
        internal ProcessingParameter(BusParameter parameter)
        {
            Parameter = parameter;
            OldValue = parameter.Value;
            Value = parameter.Value;
        }

        public BusParameter Parameter { get; }
        public string OldValue { get; }
        public string Value { get; set; }
    }
}
