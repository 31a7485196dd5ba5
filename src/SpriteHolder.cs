/*
 * Finds a sprite by exact name with a linear scan, returning the first match or null.
 */
using UnityEngine;

public class SpriteHolder : MonoBehaviour {

    public Sprite[] sprites;

    public Sprite GetSprite(string name)
    {
        foreach(Sprite sprite in sprites)
        {
            if (sprite.name == name)
            {
                return sprite;
            }
        }
        return null;
    }
}
