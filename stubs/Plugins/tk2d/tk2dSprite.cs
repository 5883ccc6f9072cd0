// Stands in for tk2d (2D Toolkit): a sprite that keeps the name and colour it is given, and the sprite collection type.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;

    private string _spriteName;

    public string CurrentSpriteName { get { return _spriteName; } }

    public void SetSprite(string spriteName)
    {
        _spriteName = spriteName;
    }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
