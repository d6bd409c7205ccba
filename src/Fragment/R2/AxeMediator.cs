/*
 * Creates the axe's scene object and attaches it to a parent. The Axe prefab is loaded from
 * Resources on each call, and the base view is used when loading yields nothing.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class AxeMediator : ToolMediator
    {
        private const string PrefabName = "Axe";

        public AxeMediator(Axe model) : base(model)
        {
        }

        public override GameObject CreateView()
        {
            // Resolves to "Prefabs/Tools/Axe". Unlike the medical mediators, the result is not
            // cached between calls.
            var prefab = Resources.Load("Prefabs/Tools/"+PrefabName);

            if (prefab != null)
            {
                return Object.Instantiate(prefab) as GameObject;
            }
            else
            {
                return base.CreateView();
            }
        }

        public override bool CreateToolView(Transform parent)
        {
            CurrentView = this.CreateView<AxeView>();
            // A null view makes the method report failure before any transform is set.
            if (CurrentView == null)
                return false;

            CurrentView.SetTransform(parent, Vector3.zero, Quaternion.identity, Space.Self);

            return true;
        }
    }
}
