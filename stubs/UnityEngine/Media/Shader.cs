// Stand-in for Unity's Shader (UnityEngine): a name only; Find gives a shader of that name. Not the engine.
namespace UnityEngine
{
    public class Shader : Object
    {
        internal Shader()
        {
        }

        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }
}
