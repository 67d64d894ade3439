// Stand-in for Unity's Renderer (UnityEngine): enabled flag and material slot; nothing is drawn. Not the engine.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;

        internal Material sharedMaterialValue;
        // A clone shares the material it was given and makes its own copy on first reading of material.
        [NotCloned]
        internal bool materialInstanced;

        public Material sharedMaterial
        {
            get { return sharedMaterialValue; }
            set
            {
                sharedMaterialValue = value;
                materialInstanced = false;
            }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared material
        // ("<name> (Instance)"; a blank one when none was assigned: the art is not shipped).
        public Material material
        {
            get
            {
                if (!materialInstanced)
                {
                    Material copy = sharedMaterialValue == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterialValue);
                    copy.name = copy.name + " (Instance)";
                    sharedMaterialValue = copy;
                    materialInstanced = true;
                }
                return sharedMaterialValue;
            }
            set { sharedMaterial = value; }
        }
    }
}
