/*
 * Static helpers that put channels into or take them out of the selected scene, refresh each
 * channel's scene flags, and fill a scene from templates for the whole building or one floor. Each
 * template filters a floor's loads, then calls CheckAndAddOrRemoveChannelToScene for each one and
 * writes actuator values into the scene. That call toggles membership through AddChannelToScene or
 * LinkDesigner.DeleteMember, recomputes compatibility, and clears IsInNewScene across the floor
 * through SceneAnimation. No state lives in the class: everything changed belongs to the passed
 * view models, such as scene Members, channel flags, floor Links and device Channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Omega.Common.Controls.OmegaProduct;
using JaldeMex.Omega.UI.Design.Domains;
using JaldeMex.Omega.UI.Design.OmegaProduct;
using JaldeMex.Omega.UI.Design.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;
using JaldeMex.Omega.Common.Controls.Toaster;
using JaldeMex.Omega.UI.Design.Scene.Catalog;
using SceneDesigner = Welsaria.Omega.Core.Design.SceneDesigner;

namespace JaldeMex.Omega.UI.Design.Scene
{
    public static class SceneHelper
    {
        #region Checker
        /// <summary>
        /// Toggles membership. A channel already in the selected scene is removed, and any other
        /// channel is added only if it is scene compatible. Because of the toggle, template callers
        /// remove a load that is already a member instead of adding it twice.
        /// </summary>
        public static void CheckAndAddOrRemoveChannelToScene(ChannelViewModel channel, SceneViewModel selectedScene, List<SceneViewModel> scenes, FloorViewModel selectedFloor, SceneCatalogViewModel sceneCatalog)
        {
            // With no selected scene, only a toast is shown and no flags change. Callers test
            // selectedScene for null after this call to end their loops.
            if (selectedScene == null)
            {
                var toasterWindow = new ToasterWindow();
                toasterWindow.NewToast(Criticity.Medium, Resources_Design.AddDeviceToScene, Resources_Design.TitleAddDeviceToScene);
                toasterWindow.Show();
                return;
            }
            // Removal takes out the link member that belongs to the channel's function, then
            // updates the view-model side to match.
            if (channel.IsInSelectedScene)
            {
                // Get selected link of selected scene
                LinkDesigner.DeleteMember(selectedScene.Scene.Link, selectedScene.Scene.Link.GetMember(channel.Function), false);
                channel.IsInSelectedScene = false;
                selectedScene.Members.Remove(channel);
                // The channel is dropped from the selected scene's Members first, so this lookup
                // finds only other scenes. The result is false when scenes is empty or no other
                // scene lists the channel.
                channel.IsInScene = scenes.Count != 0 && scenes.FirstOrDefault(s => s.Members.Contains(channel)) != null;
                // Only channels of bus devices have their parameters reset; load channels keep
                // their settings.
                if (channel.ParentDevice.Device != null)
                    ResetChannelParams(channel);
            }
            else
            {
                // An incompatible channel is not added, but the flags below are still recomputed.
                if (channel.IsSceneCompatible)
                    AddChannelToScene(selectedScene, channel, selectedFloor);
            }
            // Recomputed after either path because membership changes links, and a preset-scene
            // function counts as compatible only while it has no links.
            channel.IsSceneCompatible = IsChannelSceneCompatible(channel);
            // Passing false clears IsInNewScene on every channel of the floor, its zones and its
            // sub-zones.
            SceneAnimation(selectedFloor, false);
        }
        /// <summary>
        /// Adds the channel's function to the scene's link. For bus devices, it snapshots the
        /// device's functions and links before preparing the function so that any removed during
        /// preparation can also be removed from the view models.
        /// </summary>
        private static void AddChannelToScene(SceneViewModel scene, ChannelViewModel channel, FloorViewModel selectedFloor)
        {
            var engine = SceneDesigner.CreateEngine(scene.Scene);
            var deleteLinks = false;
            IReadOnlyCollection<IFunction> initialChannels = null;
            IReadOnlyCollection<Link> initialLinks = null;
            // For load channels the snapshots stay null and the diffing below is skipped.
            if (channel.ParentDevice.Device != null)
            {
                deleteLinks = true;
                initialChannels = channel.ParentDevice.Device.GetFunctions();
                initialLinks = channel.ParentDevice.Device.GetLinks();
            }
            // Step 0 - Prepare the function
            KnxSceneEngine.PrepareForScene(channel.Function);
            // Step 1 - Add communication objects into the scene object if necessary
            if (engine.IsValidSceneFunction(channel.Function))
            {
                // A change is detected only by a difference in count, and only the first missing
                // Id is handled. Example: links A, B, C before and A, C after gives a count of 3
                // versus 2, so B's view model is removed from the floor.
                if (deleteLinks)
                {
                    var linksAfter = channel.ParentDevice.Device.GetLinks();
                    if (initialLinks.Count() != linksAfter.Count())
                    {
                        // One has disappear
                        var desappearedLink = initialLinks.Where(l => !linksAfter.Any(l2 => l2.Id == l.Id)).FirstOrDefault();
                        // A vanished link of type Unassigned keeps its view model in
                        // selectedFloor.Links.
                        if (desappearedLink != null && desappearedLink.LinkType != LinkType.Unassigned)
                        {
                            var desappearedLinkVM = selectedFloor.Links.Where(li => li.CoreLink.Id == desappearedLink.Id).FirstOrDefault();
                            if (desappearedLinkVM != null)
                                selectedFloor.Links.Remove(desappearedLinkVM);
                        }
                    }
                    var chansAfter = channel.ParentDevice.Device.GetFunctions();
                    // Same diff for functions: the first initial function whose Id no longer
                    // exists has its channel view model removed from the parent device.
                    if (initialChannels.Count() != chansAfter.Count())
                    {
                        // One has disappear
                        var desappearedChannel = initialChannels.Where(l => !chansAfter.Any(l2 => l2.Id == l.Id)).FirstOrDefault();
                        if (desappearedChannel != null)
                        {
                            var desappearedChannelVM = channel.ParentDevice.Channels.Where(ch => ch.Id == desappearedChannel.Id).FirstOrDefault();
                            if (desappearedChannelVM != null)
                                channel.ParentDevice.Channels.Remove(desappearedChannelVM);
                        }
                    }
                    // Step 2 - Add datapoints into the member object
                    LinkDesigner.AddConnectionMember(scene.Scene.Link, new BusLinkMember(channel.BusFunction), true);
                }
                else if (channel.ParentDevice.Load != null)
                {
                    // Load channels join as a power member. The cast throws InvalidCastException
                    // if the function is not a PowerDevice.
                    LinkDesigner.AddConnectionMember(scene.Scene.Link, new PowerLinkMember((PowerDevice)channel.Function), true);
                }
                // Flags and Members change only when the engine accepts the function.
                // PrepareForScene has already run even when it does not.
                channel.IsInSelectedScene = true;
                scene.Members.Add(channel);
                channel.IsInScene = true;
            }
        }
        /// <summary>
        /// Refreshes IsSceneCompatible and IsInSelectedScene for every channel on every floor. With
        /// no selected scene but a non-empty list, the first scene is chosen and pushed to the
        /// catalog. The reassignment is local to this method, so the caller's variable is not
        /// changed.
        /// </summary>
        public static void CheckSceneCompatibility(SceneViewModel selectedScene, List<SceneViewModel> scenes, List<FloorViewModel> floors, SceneCatalogViewModel sceneCatalog)
        {
            if (selectedScene == null && scenes != null && scenes.Count > 0)
            {
                selectedScene = scenes.First();
                sceneCatalog.SelectedCatalogItem = selectedScene;
            }
            foreach (var floor in floors)
            {
                foreach (var device in floor.GetAllProducts())
                {
                    if (device.Device != null)
                    {
                        foreach (var channel in device.Channels)
                        {
                            channel.IsSceneCompatible = IsChannelSceneCompatible(channel);
                            // A member matches only if it comes from a bus device with the same
                            // product Id and channel Id. This keeps device and load members with
                            // equal Ids apart.
                            channel.IsInSelectedScene = selectedScene?.Members.FirstOrDefault(m => m.ParentDevice.Device != null && m.ParentDevice.Id == device.Id && m.Id == channel.Id) != null;
                        }
                    }
                    else
                    {
                        // A load is treated as a single channel. First throws if the load has no
                        // channels.
                        var channel = device.Channels.First();

                        // Load membership uses the same Id match, restricted to members whose
                        // parent holds a Load.
                        channel.IsSceneCompatible = IsChannelSceneCompatible(channel);
                        channel.IsInSelectedScene = selectedScene?.Members.FirstOrDefault(m => (m.ParentDevice.Load != null && m.ParentDevice.Id == device.Id && m.Id == channel.Id)) != null;
                    }
                }
            }
        }
        /// <summary>
        /// Three rules, tested in order. A function whose preset's channel type has a scene preset
        /// is decided by the first rule alone. Other bus functions need a scene type, enough scene
        /// slots and a datapoint whose main CC Id is 8. Other power devices need a scene value
        /// type, enough slots and that datapoint. Anything else is incompatible.
        /// </summary>
        private static bool IsChannelSceneCompatible(ChannelViewModel channel)
        {
            IFunction function = channel.Function;
            var hasSceneDatapoint = channel.Function.GetDatapoints().FirstOrDefault(dp => dp.MainCC.Id == 8) != null;
            var sceneValueType = SceneDesigner.GetSceneValueType(function);
            // Scene-preset functions are compatible only while they have no links at all.
            if (function.Preset?.ChannelType.Presets.FirstOrDefault(p => p.IsScene) != null)
                return !function.GetLinks().Any();
            if (function is BusFunction && function.Channel.Type.SceneType != SceneType.None)
                return !KnxSceneEngine.HasTooFewSceneSlots(function) && hasSceneDatapoint;
            return function is PowerDevice && SceneDesigner.GetSceneValueType(function) != SceneValueType.None && !KnxSceneEngine.HasTooFewSceneSlots(function) && hasSceneDatapoint;
        }
        /// <summary>
        /// Restores a bus channel's preset after it leaves a scene. Outputs, and inputs whose
        /// function still carries a scene type, are left as they are. Other inputs and other
        /// directions get the channel type's default preset, or its first preset if none is marked
        /// default.
        /// </summary>
        private static void ResetChannelParams(ChannelViewModel channel)
        {
            switch (channel.Function.Direction)
            {
                case FunctionDirection.Input:
                    if (channel.Function is PowerDevice && SceneDesigner.GetSceneValueType(channel.Function) != SceneValueType.None || channel.Function is BusFunction && channel.Function.Channel.Type.SceneType != SceneType.None)
                    {
                        return;
                    }
                    break;
                case FunctionDirection.Output:

                    return;
            }
            var preset = channel.Function.Channel.Type.Presets.FirstOrDefault(p => p.IsDefault) ?? channel.Function.Channel.Type.Presets.First();
            if (preset != null)
            {
                Welsaria.Omega.Core.Design.BusFunctionDesigner.ApplyPreset(channel.Function, preset, null, true);
            }
        }

        /// <summary>
        /// Enter template: takes compatible loads whose value type is neither OnOff nor
        /// OnOffAndLevel, so switched and dimmed lights are excluded. It sets value 1 to "0", and
        /// also value 2 to "0" for UpDownStopAndLevel loads. The list is built once, before any
        /// membership change recomputes IsSceneCompatible.
        /// </summary>
        public static void ApplyEnterBuildingTemplate(List<FloorViewModel> floors, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog)
        {
            foreach (var floor in floors)
            {
                foreach (var load in floor.GetAllProducts().Where(p => p.Type == ProductType.Load && p.Channels.First().IsSceneCompatible && SceneDesigner.GetSceneValueType(p.Load) != SceneValueType.OnOffAndLevel && !(SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.OnOff)).ToList())
                {
                    CheckAndAddOrRemoveChannelToScene(load.Channels.First(), selectedScene, scenes, floor, sceneCatalog);
                    // If the scene is null, the toggle has already shown its toast, so the whole
                    // template stops here.
                    if (selectedScene == null)
                        return;
                    SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, "0");
                    if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.UpDownStopAndLevel)
                        SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 2, "0");
                }
            }
        }
        /// <summary>
        /// Leave template: collects every compatible load on the floor first, then adds each one
        /// and writes its values.
        /// </summary>
        public static void ApplyLeaveBuildingTemplate(List<FloorViewModel> floors, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog)
        {
            foreach (var floor in floors)
            {
                var floorLoads = floor.GetAllProducts();
                var loadsToAdd = new List<ProductViewModel>();
                foreach (var load in floorLoads)
                {
                    if (load.Type == ProductType.Load && load.Channels.First().IsSceneCompatible)
                    {
                        loadsToAdd.Add(load);
                    }
                }
                foreach (var load in loadsToAdd)
                {
                    CheckAndAddOrRemoveChannelToScene(load.Channels.First(), selectedScene, scenes, floor, sceneCatalog);
                    if (selectedScene == null)
                        return;

                    // Value 1 is "3" for ValueDownThenUp, "0" for OnOff and OnOffAndLevel, and "1"
                    // for any other type.
                    if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.ValueDownThenUp)
                        SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, "3");
                    else if(SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.OnOff || SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.OnOffAndLevel)
                        SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, "0");
                    else
                        SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, "1");
                    // UpDownStopAndLevel loads also get value 2 set to "100".
                    if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.UpDownStopAndLevel)
                        SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 2, "100");
                }
            }
        }
        /// <summary>
        /// Light template over all floors: only OnOff and OnOffAndLevel loads are passed to
        /// SetLightsValue, one floor at a time.
        /// </summary>
        public static void ApplyLightBuildingTemplate(List<FloorViewModel> floors, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isLightOff)
        {
            foreach (var floor in floors)
            {
                var floorLoads = floor.GetAllProducts().Where(p => p.Type == ProductType.Load && p.Channels.First().IsSceneCompatible && (SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.OnOffAndLevel || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.OnOff)).ToList();
                SetLightsValue(floor, selectedScene, scenes, sceneCatalog, isLightOff, floorLoads);
            }
        }
        /// <summary>
        /// Same light filter applied to a single floor.
        /// </summary>
        public static void ApplyLightFloorTemplate(FloorViewModel selectedFloor, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isLightOff)
        {
            var floorLoads = selectedFloor.GetAllProducts().Where(p => p.Type == ProductType.Load && p.Channels.First().IsSceneCompatible && (SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.OnOffAndLevel || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.OnOff)).ToList();
            SetLightsValue(selectedFloor, selectedScene, scenes, sceneCatalog, isLightOff, floorLoads);
        }
        /// <summary>
        /// Adds each light and sets value 1 by type. OnOff writes "0" or "1" and OnOffAndLevel
        /// writes "0" or "100". Example: a dimmer with isLightOff false gets "100".
        /// </summary>
        private static void SetLightsValue(FloorViewModel selectedFloor, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isLightOff, List<ProductViewModel> loadsToAdd)
        {
            foreach (var load in loadsToAdd)
            {
                //Add the channels into the scene
                CheckAndAddOrRemoveChannelToScene(load.Channels.First(), selectedScene, scenes, selectedFloor, sceneCatalog);
                if (selectedScene == null)
                    return;

                if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.OnOff)
                    SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, isLightOff ? "0" : "1");

                if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.OnOffAndLevel)
                    SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, isLightOff ? "0" : "100");
            }
        }
        /// <summary>
        /// Blind template over all floors: only UpDown, UpDownAndStop and UpDownStopAndLevel loads
        /// are passed to SetBlindsValue.
        /// </summary>
        public static void ApplyBlindBuildingTemplate(List<FloorViewModel> floors, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isBlindDown)
        {
            foreach (var floor in floors)
            {
                var floorLoads = floor.GetAllProducts().Where(p => p.Type == ProductType.Load && p.Channels.First().IsSceneCompatible && (SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDown || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDownAndStop || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDownStopAndLevel)).ToList();
                SetBlindsValue(floor, selectedScene, scenes, sceneCatalog, isBlindDown, floorLoads);
            }
        }
        /// <summary>
        /// Same blind filter applied to a single floor.
        /// </summary>
        public static void ApplyBlindFloorTemplate(FloorViewModel selectedFloor, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isBlindDown)
        {
            var floorLoads = selectedFloor.GetAllProducts().Where(p => p.Type == ProductType.Load && p.Channels.First().IsSceneCompatible && (SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDown || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDownAndStop || SceneDesigner.GetSceneValueType(p.Load) == SceneValueType.UpDownStopAndLevel)).ToList();
            SetBlindsValue(selectedFloor, selectedScene, scenes, sceneCatalog, isBlindDown, floorLoads);
        }
        /// <summary>
        /// Adds each blind and sets value 1 to "1" for down or "0" for up. Loads with a level also
        /// get value 2 set to "100" for down or "0" for up. Example: isBlindDown true on an
        /// UpDownStopAndLevel load writes "1" and "100".
        /// </summary>
        private static void SetBlindsValue(FloorViewModel selectedFloor, SceneViewModel selectedScene, List<SceneViewModel> scenes, SceneCatalogViewModel sceneCatalog, bool isBlindDown, List<ProductViewModel> loadsToAdd)
        {
            foreach (var load in loadsToAdd)
            {
                //Add the channels into the scene
                CheckAndAddOrRemoveChannelToScene(load.Channels.First(), selectedScene, scenes, selectedFloor, sceneCatalog);
                if (selectedScene == null)
                    return;

                SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 1, isBlindDown ? "1" : "0");
                if (SceneDesigner.GetSceneValueType(load.Load) == SceneValueType.UpDownStopAndLevel)
                    SceneDesigner.SetActuatorValue(selectedScene.Scene, load.Load, 2, isBlindDown ? "100" : "0");
            }
        }
        /// <summary>
        /// Sets IsInNewScene on every channel of products placed directly on the floor, in its
        /// zones and in their sub-zones. Deeper nesting is not visited.
        /// </summary>
        internal static void SceneAnimation(FloorViewModel currentFloor, bool isNewScene)
        {
            // Animation
            SetChannelsToNewScene(currentFloor.Products.ToList(), isNewScene);
            foreach (var zone in currentFloor.Zones)
            {
                SetChannelsToNewScene(zone.Products.ToList(), isNewScene);
                foreach (var subZone in zone.SubZones)
                {
                    SetChannelsToNewScene(subZone.Products.ToList(), isNewScene);
                }
            }
        }
        private static void SetChannelsToNewScene(List<ProductViewModel> prods, bool isNewScene)
        {
            foreach (var prod in prods)
            {
                foreach (var chan in prod.Channels)
                {
                    chan.IsInNewScene = isNewScene;
                }
            }
        }
        #endregion
    }
}
