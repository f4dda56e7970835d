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
    }
}
