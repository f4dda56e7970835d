/*
 * Mirrors a third-party device as plain objects with public settable properties, so it can be
 * written to JSON and read back. Each DTO has a constructor that copies from the model or library
 * object and a DtoToObject method that builds a fresh object from the DTO. The device DTO drives
 * the channel, parameter and datapoint DTOs, and parameter DTOs in turn drive the parameter type
 * and list item DTOs. Parameterless constructors let a deserializer create empty instances and
 * then fill their properties. ETS parameters and datapoints are carried as they are, while
 * parameter types and connection codes are converted to their own forms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.Omega.UI.ThirdPartyTool.ChannelCreation;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Commons;
using Welsaria.Omega.Core.Library.ConnectionCodes;
using Welsaria.Omega.Core.Library.Ets;
using Welsaria.Omega.Core.Library.ParameterTypes;

namespace JaldeMex.Omega.UI.ThirdPartyTool.Models
{
    public class ThirdPartyDeviceDto
    {
        public List<ChannelDto> Channels { get; set; }
        public List<ParameterDto> AvailableParameters { get; set; }
        public List<DatapointDto> AvailableDatapoints { get; set; }

        public ThirdPartyDeviceDto()
        {

        }

        /// <summary>
        /// Only the channels and the device's available parameters and datapoints are captured; the
        /// device's labels, images and other fields are not part of the DTO.
        /// </summary>
        public ThirdPartyDeviceDto(ThirdPartyDevice device)
        {
            this.Channels = new List<ChannelDto>(device.Channels.Select(c => new ChannelDto(c)));
            this.AvailableParameters = new List<ParameterDto>(device.Parameters.Select(p => new ParameterDto(p)));
            this.AvailableDatapoints = new List<DatapointDto>(device.DataPoints.Select(dp => new DatapointDto(dp)));
        }

        /// <summary>
        /// Each call gives the rebuilt device a new Guid, so the device id does not survive a round
        /// trip. Fields the DTO does not hold are not set here.
        /// </summary>
        public ThirdPartyDevice DtoToObject()
        {
            return new ThirdPartyDevice
            {
                Id = Guid.NewGuid(),
                Channels = new ObservableCollection<Channel>(this.Channels.Select(c => c.DtoToObject())),
                Parameters = new ObservableCollection<Parameter>(this.AvailableParameters.Select(p => p.DtoToObject())),
                DataPoints = new ObservableCollection<DataPoint>(this.AvailableDatapoints.Select(dp => dp.DtoToObject()))
            };
        }
    }

    public class ChannelDto
    {
        public string Label { get; set; }
        public bool IsVisible { get; set; }
        public DirectionEnum Direction { get; set; }
        public int ChannelNb { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int Id { get; set; }
        public bool IsGeneral { get; set; }
        public List<ParameterDto> Parameters { get; set; }
        public List<DatapointDto> Datapoints { get; set; }

        public ChannelDto()
        {

        }

        /// <summary>
        /// Row and Col are copied as the channel holds them, not the plus-one values the modeler
        /// puts on the product channel.
        /// </summary>
        public ChannelDto(Channel channel)
        {
            this.Label = channel.Label;
            this.IsVisible = channel.Visible;
            this.Direction = channel.Direction;
            this.ChannelNb = channel.ChannelNb;
            this.Row = channel.Row;
            this.Col = channel.Col;
            this.Id = channel.Id;
            this.IsGeneral = channel.IsGeneralChannel;
            this.Parameters = new List<ParameterDto>(channel.Parameters.Select(p => new ParameterDto(p)));
            this.Datapoints = new List<DatapointDto>(channel.DataPoints.Select(dp => new DatapointDto(dp)));
        }

        public Channel DtoToObject()
        {
            return new Channel
            {
                Label = this.Label,
                Id = this.Id,
                ChannelNb = this.ChannelNb,
                Col = this.Col,
                Row = this.Row,
                Direction = this.Direction,
                IsGeneralChannel = this.IsGeneral,
                Visible = this.IsVisible,
                Parameters = new ObservableCollection<Parameter>(this.Parameters.Select(p => p.DtoToObject())),
                DataPoints = new ObservableCollection<DataPoint>(this.Datapoints.Select(dp=>dp.DtoToObject()))
            };
        }
    }

    public class ParameterDto
    {
        public string Label { get; set; }
        public string BasicLabel { get; set; }
        public bool IsBasic { get; set; }
        public int Order { get; set; }
        public EtsParameter EtsParameter { get; set; }
        public ParameterTypeDto ParameterTypeDto { get; set; }


        public ParameterDto()
        {

        }

        public ParameterDto(Parameter parameter)
        {
            this.Label = parameter.Label;
            this.BasicLabel = parameter.BasicLabel;
            this.IsBasic = parameter.IsBasic;
            this.Order = parameter.Order;
            // A parameter whose ETS parameter has no type keeps a null ParameterTypeDto, and
            // DtoToObject then restores a null type.
            this.ParameterTypeDto = parameter.EtsParameter.ParameterType == null ? null : new ParameterTypeDto(parameter.EtsParameter.ParameterType);
            this.EtsParameter = parameter.EtsParameter;
        }

        public Parameter DtoToObject()
        {
            var param = new Parameter
            {
                Label = this.Label,
                EtsParameter = this.EtsParameter,
                Order = this.Order,
                IsBasic = this.IsBasic,
                BasicLabel = this.BasicLabel
            };
            // The type is set on the ETS parameter object that this DTO and the new parameter
            // share, not on a copy. Any other reference to that object therefore sees the rebuilt
            // type too.
            param.EtsParameter.ParameterType = this.ParameterTypeDto?.DtoToObject();
            return param;
        }
    }

    public class DatapointDto
    {
        public string Label { get; set; }
        public EtsDatapoint EtsDatapoint { get; set; }
        public int ConnectionCodeId { get; set; }
        public Flags Type { get; set; }

        public DatapointDto()
        {
            
        }

        public DatapointDto(DataPoint dataPoint)
        {
            this.Label = dataPoint.Label;
            this.EtsDatapoint = dataPoint.EtsDatapoint;
            // A missing connection code is stored as -1. DtoToObject looks the id up in
            // LibraryManager.ConnectionCodes and gets null when nothing matches, which includes -1
            // unless a code carries that id.
            this.ConnectionCodeId = dataPoint.ConnectionCode == null ? -1 : dataPoint.ConnectionCode.Id;
            this.Type = dataPoint.Type;
        }

        public DataPoint DtoToObject()
        {
            // Number is read from EtsDatapoint, so that property must be set before this is
            // called.
            return new DataPoint
            {
                Label = this.Label,
                EtsDatapoint = this.EtsDatapoint,
                Number = EtsDatapoint.Number,
                ConnectionCode = LibraryManager.ConnectionCodes.FirstOrDefault(cc => cc.Id == this.ConnectionCodeId),
                Type = this.Type
            };
        }
    }

    public class ListItemDto
    {
        public string Id { get; set; }
        public string Value { get; set; }
        public int Order { get; set; }
        public bool IsBasic { get; set; }

        public string Label { get; set; }

        public ListItemDto()
        {
            
        }

        public ListItemDto(ListItem listItem)
        {
            this.Id = listItem.Id;
            this.Value = listItem.Value;
            this.Order = listItem.Order;
            this.IsBasic = listItem.IsBasic;
            // The label is stored already resolved through LocalizationManager, and DtoToObject
            // restores it through EtsProductCreationHelper.SetLabel.
            this.Label = Welsaria.Omega.Core.Library.Catalog.LocalizationManager.Label(listItem);
        }

        public ListItem DtoToObject(ParameterType parameterType)
        {
            // The item is tied to the parameter type being rebuilt, and its Id, IsBasic, Order and
            // Value come from the DTO.
            var item = new ListItem(parameterType, null, 0)
            {
                Id = Id,
                IsBasic = IsBasic,
                Order = Order,
                Value = Value
            };
            Welsaria.Omega.Core.Library.Ets.EtsProductCreationHelper.SetLabel(item, Label);
            return item;
        }
    }

    public class ParameterTypeDto
    {
        public bool IsLocked { get; set; }
        public bool IsRevisionLocked { get; set; }
        public string Id { get; set; }
        public ParameterTypeType Type { get; set; }
        public bool IsCheckBox { get; set; }
        public bool IsDummy { get; set; }
        public string Path { get; set; }

        public List<ListItemDto> ListParameters { get; set; }
        public RangeParameter RangeParameter { get; set; }

        public IDictionary<string, AbstractL10N> Localizations { get; set; }

        public ParameterTypeDto()
        {

        }

        public ParameterTypeDto(ParameterType parameterType)
        {
            this.IsLocked = parameterType.IsLocked;
            this.IsRevisionLocked = parameterType.IsRevisionLocked;
            this.Id = parameterType.Id;
            this.Type = parameterType.Type;
            this.IsCheckBox = parameterType.IsCheckBox;
            this.RangeParameter = parameterType.RangeParameter;
            // Localizations are copied into a new dictionary, so later changes to the type's
            // dictionary do not reach the DTO; the localization objects themselves are shared.
            this.Localizations = new Dictionary<string, AbstractL10N>(parameterType.Localizations);
            // ListParameters stays null for types without a list parameter, which is how
            // DtoToObject tells list types from the others.
            if (parameterType.ListParameter != null)
            {
                this.ListParameters = new List<ListItemDto>(parameterType.ListParameter.Items.Select(i => new ListItemDto(i)));
            }
        }

        public ParameterType DtoToObject()
        {
            var paramType = new ParameterType
            {
                Id = this.Id,
                Type = this.Type,
                IsLocked = this.IsLocked,
                IsRevisionLocked = this.IsRevisionLocked,
                IsCheckBox = this.IsCheckBox
            };
            // A list takes precedence: when ListParameters is set, RangeParameter is not restored
            // even if it was captured.
            if (this.ListParameters != null)
            {
                paramType.ListParameter = new ListParameter(paramType);
                // Each item is built against the new type and added to its new list, keeping the
                // DTO's item order.
                foreach (var lp in this.ListParameters)
                {
                    var item = lp.DtoToObject(paramType);
                    paramType.ListParameter.Items.Add(item);
                }
            }
            else if (this.RangeParameter != null)
            {
                paramType.RangeParameter = RangeParameter;
            }

            // Localizations must be set here. Its entries are added to the new type's own
            // dictionary.
            foreach (var perLanguage in this.Localizations)
            {
                paramType.Localizations.Add(perLanguage.Key, perLanguage.Value);
            }

            return paramType;
        }
    }
}
