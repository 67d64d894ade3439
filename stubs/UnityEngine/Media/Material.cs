// Stand-in for Unity's Material (UnityEngine): a shader and named textures as plain data; nothing is drawn. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private const string MainTextureName = "_MainTex";

        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, Texture> pair in source.textures)
            {
                textures[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// This stub always uses the "_MainTex" slot. Unity uses the shader's property marked as
        /// main texture, and falls back to _MainTex only when the shader marks none.
        /// </summary>
        public Texture mainTexture
        {
            get { return GetTextureValue(MainTextureName); }
            set { SetTexture(MainTextureName, value); }
        }

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }

        internal Texture GetTextureValue(string name)
        {
            Texture value;
            return textures.TryGetValue(name, out value) ? value : null;
        }
    }
}
