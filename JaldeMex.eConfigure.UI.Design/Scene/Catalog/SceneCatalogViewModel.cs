/*
 * Keeps two scene lists in step: Products, kept sorted, and AllProducts, which InitializeProducts
 * fills as a copy of Products. AddScene, RemoveScene and UpdateScene apply each change to both
 * lists, matching scenes by Scene.Id, and InitializeFilters supplies the scene combo filters.
 */
using System.Collections;
using System.Linq;
using JaldeMex.Omega.Common.Controls.Catalog;
using JaldeMex.Omega.Services.Extension;
using Welsaria.Omega.Core.Model;

namespace JaldeMex.Omega.UI.Design.Scene.Catalog
{
    public class SceneCatalogViewModel : CatalogViewModel
    {
        public SceneCatalogViewModel(Installation installation) : base(installation) { }

        public override void InitializeProducts()
        {
            AllProducts = Products.ToList();
        }

        public void AddScene(IList scenes)
        {
            foreach (var item in scenes)
            {
                // Items that are not SceneViewModel are skipped without error.
                var scene = item as SceneViewModel;
                if (scene != null)
                {
                    // Products keeps its sort order through AddSorted, while AllProducts simply
                    // appends.
                    Products.AddSorted(scene);
                    AllProducts.Add(scene);
                }
            }
        }

        public void RemoveScene(IList scenes)
        {
            foreach (var item in scenes)
            {
                var scene = item as SceneViewModel;
                if (scene != null)
                {
                    // Matching by Scene.Id rather than by reference lets a new view model for the
                    // same scene remove the stored one; every item in Products must be a
                    // SceneViewModel for the cast to succeed.
                    var p = Products.FirstOrDefault(x => ((SceneViewModel)x).Scene.Id == scene.Scene.Id);
                    if (p != null)
                        Products.Remove(p);
                    var pall = AllProducts.FirstOrDefault(x => ((SceneViewModel)x).Scene.Id == scene.Scene.Id);

                    if (pall != null)
                        AllProducts.Remove(pall);
                }
            }
        }

        public void UpdateScene(SceneViewModel scene)
        {
            var p = Products.FirstOrDefault(x => ((SceneViewModel)x).Scene.Id == scene.Scene.Id);
            // Only scenes already in a list are replaced; an unknown scene is not added.
            if (p != null)
            {
                Products.Remove(p);
                // Removing and re-adding moves the scene to its new place if its sort key changed.
                Products.AddSorted(scene);
            }
            var pall = AllProducts.FirstOrDefault(x => ((SceneViewModel)x).Scene.Id == scene.Scene.Id);

            if (pall != null)
            {
                AllProducts.Remove(pall);
                AllProducts.Add(scene);
            }
        }

        protected override void InitializeFilters()
        {
            ComboFilters = Design.Catalog.CatalogFilter.CatalogFilterHelper.GetCatalogSceneComboFilters();
        }
    }
}
