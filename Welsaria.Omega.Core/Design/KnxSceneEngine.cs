using System.Linq;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// KNX side of a scene: the scene number (1 to 64) its members are called with.
    /// </summary>
    public class KnxSceneEngine
    {
        // KNX scene numbers go from 1 to 64
        private const int MaxSceneNumber = 64;

        private readonly Scene scene;

        internal KnxSceneEngine(Scene scene)
        {
            this.scene = scene;
        }

        public int GetNumber()
        {
            return scene.Number;
        }

        /// <summary>
        /// Give the scene its number and save
        /// </summary>
        public void SetNumber(int number)
        {
            scene.Number = number;
            scene.Link.Installation.Save();
        }

        /// <summary>
        /// The smallest scene number no scene of the installation uses, 0 when all are used
        /// </summary>
        public static int GetUnusedSceneNumber(Installation installation)
        {
            var used = installation.GetScenes().Select(s => s.Number).ToList();
            return Enumerable.Range(1, MaxSceneNumber).FirstOrDefault(n => !used.Contains(n));
        }

        // Connection code of the KNX scene datapoint (DPT 17/18)
        private const int SceneConnectionCode = 8;

        /// <summary>
        /// Put the function in the scene preset of its channel type (if it has one) before it joins a scene
        /// </summary>
        public static void PrepareForScene(IFunction function)
        {
            var scenePreset = function?.Channel?.Type.Presets.FirstOrDefault(p => p.IsScene);
            if (scenePreset != null && function.PresetId != scenePreset.Id)
            {
                BusFunctionDesigner.ApplyPreset(function, scenePreset, null, true);
            }
        }

        /// <summary>
        /// Can the function join this scene: not in it yet, and it takes scene values or has a scene datapoint
        /// </summary>
        public bool IsValidSceneFunction(IFunction function)
        {
            return scene.Link.GetMember(function) == null
                   && (SceneDesigner.GetSceneValueType(function) != Library.ChannelTypes.SceneValueType.None
                       || function.GetDatapoints().Any(dp => dp.MainCC?.Id == SceneConnectionCode));
        }

        /// <summary>
        /// Are all the scene slots of the function taken: its channel type's "scene-slots" attribute bounds the scenes it can be in (no attribute: no bound)
        /// </summary>
        public static bool HasTooFewSceneSlots(IFunction function)
        {
            int slots;
            var attribute = function?.Channel?.Type.Attributes.FirstOrDefault(a => a.Id == "scene-slots");
            if (attribute == null || !int.TryParse(attribute.Value, out slots))
            {
                return false;
            }
            var installation = function.GetDevice().Domain.Installation;
            return installation.GetScenes().Count(s => s.Link.GetMember(function) != null) >= slots;
        }
    }
}
