// Stand-in for 2D Toolkit's sprites, not the real asset: only the members the game's scripts call.
// Nothing is drawn; color, sprite id and clip rect are kept for the host to show.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData {
    public string[] spriteNames;

    public int GetSpriteIdByName(string name) {
        return Array.IndexOf(spriteNames, name);
    }
}

public class tk2dBaseSprite : MonoBehaviour {
    public Color color = new Color(1, 1, 1, 1);
    public int spriteId;
    public tk2dSpriteCollectionData Collection;

    public void SetSprite(int newSpriteId) {
        spriteId = newSpriteId;
    }
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}
