/*
 * A channel of a third-party device, holding its label, number, direction, grid position and its
 * own parameters and data points, with change notification on Label, Direction and ChannelNb.
 * Validation runs through the IDataErrorInfo indexer. Each time a binding asks about Label or
 * Direction, the indexer adds or removes a keyed message in the shared Messages dictionary and
 * raises a change for Messages. IsValid reports true only when that dictionary is empty, so it
 * reflects only the properties the indexer has already been asked about.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation;
using JaldeMex.Omega.UI.ThirdPartyTool.Resources;
using Welsaria.Omega.Core.Library.Products;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public class Channel : NotifyPropertyChangedBase, IDataErrorInfo
    {
        private string label;
        private int channelNb;
        private DirectionEnum direction;

        public string Label
        {
            get => label;
            set
            {
                label = value;
                OnPropertyChanged(nameof(Label));
            }
        }

        public bool Visible { get; set; }

        public DirectionEnum Direction
        {
            get => direction;
            set
            {
                direction = value;
                OnPropertyChanged(nameof(Direction));
            }
        }

        public int ChannelNb
        {
            get => channelNb;
            set
            {
                channelNb = value;
                OnPropertyChanged(nameof(ChannelNb));
            }
        }

        public int Row { get; set; }
        public int Col { get; set; }
        public int Id { get; set; }
        public bool IsGeneralChannel { get; set; }

        public ObservableCollection<Parameter> Parameters { get; set; }
        public ObservableCollection<DataPoint> DataPoints { get; set; }

        /// <summary>
        /// Visible is true only for flush-mounted channels, and Label is built from the number, so
        /// chanNb 3 gives "Channel 3". Direction starts as None, which the indexer reports as an
        /// error until a direction is set.
        /// </summary>
        public Channel(int id, Mounting mounting, bool general = false, int chanNb = 0, int row = 0, int column = 0)
        {
            this.messages = new Dictionary<string, string>();
            Id = id;
            ChannelNb = chanNb;
            IsGeneralChannel = general;
            Label = $"Channel {chanNb}";
            Visible = mounting == Mounting.FlushMounted;
            Direction = DirectionEnum.None;
            Parameters = new ObservableCollection<Parameter>();
            DataPoints = new ObservableCollection<DataPoint>();
            this.Row = row;
            this.Col = column;
        }

        /// <summary>
        /// Only the messages dictionary is created here; the collections and other members keep
        /// their default values.
        /// </summary>
        public Channel()
        {
            this.messages = new Dictionary<string, string>();
        }
        /// <summary>
        /// Returns the validation message for the named property, or an empty string when it is
        /// valid or is neither Label nor Direction; other names leave Messages untouched.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                switch (columnName)
                {
                    case "Label":
                        if (string.IsNullOrWhiteSpace(Label))
                        {
                            result = Resources_ThirdPartyTool.txtValidationMessageLabel;
                            // The ContainsKey check keeps repeated queries from adding the same
                            // key twice, which Dictionary.Add would reject with an exception.
                            if (!Messages.ContainsKey("Label"))
                            {
                                messages.Add("Label", result);
                            }
                        }
                        else
                        {
                            Messages.Remove("Label");
                        }

                        OnPropertyChanged(nameof(Messages));
                        break;
                    case "Direction":
                        if (Direction == DirectionEnum.None)
                        {
                            result = Resources_ThirdPartyTool.txtOneDirection;
                            if (!Messages.ContainsKey("Direction"))
                            {
                                messages.Add("Direction", result);
                            }
                        }
                        else
                        {
                            Messages.Remove("Direction");
                        }

                        OnPropertyChanged(nameof(Messages));
                        break;
                }

                return result;
            }
        }

        public string Error { get; }

        private readonly Dictionary<string, string> messages;
        public Dictionary<string, string> Messages => messages;

        public bool IsValid()
        {
            return Messages.Count == 0;
        }
    }
}
