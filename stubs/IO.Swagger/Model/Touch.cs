// Stand-in for the touch menu models of IO.Swagger.Model (the Swagger-generated controller client): the
// touch app configuration 006 builds from the installation (floors, rooms, widgets, themes, settings).
using System.Collections.Generic;

namespace IO.Swagger.Model
{
    public class TouchAppConfig
    {
        public TouchAppConfig(List<TouchAppConfigFloors> floors, string name, List<TouchAppConfigThemes> themes,
            float? version, TouchAppConfigSettings settings)
        {
            Floors = floors;
            Name = name;
            Themes = themes;
            Version = version;
            Settings = settings;
        }

        public List<TouchAppConfigFloors> Floors { get; set; }
        public string Name { get; set; }
        public List<TouchAppConfigThemes> Themes { get; set; }
        public float? Version { get; set; }
        public TouchAppConfigSettings Settings { get; set; }
    }

    public class TouchAppConfigSettings
    {
        public TouchAppConfigSettings(int? defaultFloor = null, bool? shutterWindSpeed = null,
            bool? returnToDefaultFloor = null, int? returnToDefaultFloorTimeInt = null)
        {
            DefaultFloor = defaultFloor;
            ShutterWindSpeed = shutterWindSpeed;
            ReturnToDefaultFloor = returnToDefaultFloor;
        }

        public int? DefaultFloor { get; set; }
        public bool? ShutterWindSpeed { get; set; }
        public bool? ReturnToDefaultFloor { get; set; }
    }

    public class TouchAppConfigThemes
    {
        public TouchAppConfigThemes(string name = null, string id = null)
        {
            Name = name;
            Id = id;
        }

        public string Name { get; set; }
        public string Id { get; set; }
    }

    public class TouchAppConfigFloors
    {
        public TouchAppConfigFloors(int? order = null, List<TouchAppConfigRooms> rooms = null, string title = null,
            int? defaultId = null)
        {
            Rooms = rooms;
            Title = title;
        }

        public List<TouchAppConfigRooms> Rooms { get; set; }
        public string Title { get; set; }
    }

    public class TouchAppConfigRooms
    {
        public TouchAppConfigRooms(int? order = null, string title = null, int? floorId = null,
            List<TouchAppConfigWidgets> widgets = null)
        {
            Order = order;
            Title = title;
            FloorId = floorId;
            Widgets = widgets;
        }

        public int? Order { get; set; }
        public string Title { get; set; }
        public int? FloorId { get; set; }
        public List<TouchAppConfigWidgets> Widgets { get; set; }
    }

    public class TouchAppConfigWidgets
    {
        public TouchAppConfigWidgets(int? order = null, string name = null, Dictionary<string, object> props = null,
            List<string> systems = null, string idString = null, string type = null,
            Dictionary<string, string> objects = null)
        {
            Order = order;
            Name = name;
            Props = props;
            Systems = systems;
            IdString = idString;
            Type = type;
            Objects = objects;
        }

        public int? Order { get; set; }
        public string Name { get; set; }
        public Dictionary<string, object> Props { get; set; }
        public List<string> Systems { get; set; }
        public string IdString { get; set; }
        public string Type { get; set; }
        public Dictionary<string, string> Objects { get; set; }
    }
}
