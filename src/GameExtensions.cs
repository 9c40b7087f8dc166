/*
 * A static pass-through that finds a sprite by atlas and name through the given ResLoader.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public static class GameExtensions
    {
        public static Sprite FindSprite(ResLoader loader, string atlas, string name)
        {
            return loader.FindSprite(atlas, name);
        }
    }
}
