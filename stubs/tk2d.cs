// Stand-in for the 2D Toolkit plug-in's sprites and text meshes. It is no rebuild of 2D Toolkit:
// nothing is drawn, each component only keeps what it is set to, so that the host can show it.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;

    public int spriteId;

    /// <summary>The name last given to SetSprite(string), for the host to show.</summary>
    public string spriteName;

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }

    public void SetSprite(string newSpriteName)
    {
        spriteName = newSpriteName;
    }
}

public class tk2dClippedSprite : tk2dSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
}
