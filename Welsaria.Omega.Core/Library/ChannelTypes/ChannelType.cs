using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Welsaria.Omega.Core.Library.Commons;

namespace Welsaria.Omega.Core.Library.ChannelTypes
{
    /// <summary>
    /// Direction of the function of a channel.
    /// </summary>
    public enum FunctionDirection
    {
        Input,
        Output,
        Bidirectional,
        Functional
    }

    /// <summary>
    /// How a channel type takes part in scenes.
    /// </summary>
    public enum SceneType
    {
        None,
        Device
    }

    /// <summary>
    /// Kind of value a channel takes in a scene.
    /// </summary>
    public enum SceneValueType
    {
        None,
        OnOff,
        OnOffAndLevel,
        Dimming,
        UpDown,
        UpDownAndStop,
        UpDownStopAndLevel,
        Shutter,
        ShutterSimple,
        BlindIndex1Shutter,
        AcModeSimple,
        ValueDownThenUp
    }

    /// <summary>
    /// Data type of a datapoint.
    /// </summary>
    public enum DataType
    {
        None
    }

    /// <summary>
    /// Direction of a subunit of a channel type.
    /// </summary>
    public enum SubunitDirection
    {
        BIDIRECTIONAL
    }

    /// <summary>
    /// An attribute of a channel type (business category, ...).
    /// </summary>
    public class ChannelTypeAttribute
    {
        public string Id { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A type of channel: its subunits with their datapoints, its parameters and presets.
    /// </summary>
    public class ChannelType : LibraryItem, IWithParameters
    {
        public FunctionDirection Direction { get; set; }

        public SceneType SceneType { get; set; }

        /// <summary>
        /// Kind of value the channels of this type take in a scene.
        /// </summary>
        public SceneValueType SceneValueType { get; set; }

        public List<Subunit> Subunits { get; set; } = new List<Subunit>();

        public IList<Parameter> Parameters { get; set; } = new List<Parameter>();

        public IList<Section> Sections { get; set; } = new List<Section>();

        public List<ChannelTypePreset> Presets { get; set; } = new List<ChannelTypePreset>();

        public List<ChannelTypeAttribute> Attributes { get; set; } = new List<ChannelTypeAttribute>();

        /// <summary>
        /// Datapoints of all the subunits.
        /// </summary>
        [JsonIgnore]
        public IReadOnlyList<Datapoint> Datapoints
        {
            get { return Subunits.SelectMany(s => s.Datapoints).ToList(); }
        }

        internal void Link()
        {
            foreach (var s in Subunits)
                s.Link();
            foreach (var s in Sections)
                s.Link(this);
            foreach (var p in Presets)
                p.ChannelType = this;
        }
    }

    /// <summary>
    /// A subunit of a channel type, holding datapoints.
    /// </summary>
    public class Subunit : LibraryItem
    {
        public SubunitDirection Direction { get; set; }

        public int Order { get; set; }

        public List<Datapoint> Datapoints { get; set; } = new List<Datapoint>();

        public Subunit(ChannelType channelType)
        {
        }

        internal void Link()
        {
            foreach (var d in Datapoints)
                d.Subunit = this;
        }
    }
}
