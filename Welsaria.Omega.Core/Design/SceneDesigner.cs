using Welsaria.Omega.Core.Library.ChannelTypes;
using Welsaria.Omega.Core.Model;

namespace Welsaria.Omega.Core.Design
{
    /// <summary>
    /// Changes made to scenes; each change is saved before it returns.
    /// </summary>
    public static class SceneDesigner
    {
        public static Scene CreateScene(Installation installation, string name)
        {
            var scene = new Scene(installation, name);
            installation.scenes.Add(scene);
            installation.Save();
            return scene;
        }

        public static void DeleteScene(Installation installation, Scene scene)
        {
            installation.scenes.Remove(scene);
            installation.Save();
        }

        /// <summary>
        /// Save the changes made to the properties of a scene
        /// </summary>
        public static void ModifyScene(Scene scene)
        {
            scene.Link.Installation.Save();
        }

        /// <summary>
        /// The KNX engine of the scene
        /// </summary>
        public static KnxSceneEngine CreateEngine(Scene scene)
        {
            return new KnxSceneEngine(scene);
        }

        /// <summary>
        /// Give the scene a KNX scene number if it has none yet (saved), and return its engine
        /// </summary>
        public static KnxSceneEngine ApplyKnxEngine(Scene scene)
        {
            var engine = CreateEngine(scene);
            if (engine.GetNumber() == 0)
            {
                engine.SetNumber(KnxSceneEngine.GetUnusedSceneNumber(scene.Link.Installation));
            }
            return engine;
        }

        /// <summary>
        /// Apply the KNX engine to every scene of the installation
        /// </summary>
        public static void ApplyScenes(Installation installation)
        {
            foreach (var scene in installation.GetScenes())
            {
                ApplyKnxEngine(scene);
            }
        }

        /// <summary>
        /// Kind of the values a scene gives the function (that of its channel type)
        /// </summary>
        public static SceneValueType GetSceneValueType(IFunction function)
        {
            return function.Channel?.Type.SceneValueType ?? SceneValueType.None;
        }

        /// <summary>
        /// Set the value the scene gives to a value index (1, 2) of a function
        /// </summary>
        public static void SetActuatorValue(Scene scene, IFunction function, int index, string value)
        {
            scene.SetValue(function, index, value);
            scene.Link.Installation.Save();
        }
    }
}
