using UnityEngine;

namespace SydaTia.Game
{
    public static class UnityExtensions
    {
        /// <summary>
        /// A scene copy of the Resources prefab name.
        /// </summary>
        public static GameObject LoadRes(string name)
        {
            return Object.Instantiate(Resources.Load(name)) as GameObject;
        }

        public static Texture LoadTextureRes(string name)
        {
            return Resources.Load("Textures/" + name) as Texture;
        }
    }
}
