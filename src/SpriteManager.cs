using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out sprites cut from one sheet of Columns x Rows frames and keeps the ones handed out.
/// Each row of the sheet is one animation.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    public int Columns = 1;
    public int Rows = 1;

    List<Sprite> mSprites = new List<Sprite>();
    List<Vector2[]> mAnimations;

    public List<Sprite> Sprites { get { return mSprites; } }

    public Vector2 SpriteUvSize { get { return new Vector2(1.0f / Columns, 1.0f / Rows); } }

    public Sprite AddSprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions, bool billboarded)
    {
        Sprite sprite = new Sprite(client, width, height, lowerLeftUV, uvDimensions, billboarded);
        mSprites.Add(sprite);
        return sprite;
    }

    public void RemoveSprite(Sprite sprite)
    {
        mSprites.Remove(sprite);
    }

    /// <summary>
    /// Builds the animations once: row r (from the top) gives the lower-left UVs of its cells.
    /// </summary>
    public void LoadAnimations()
    {
        if (mAnimations != null)
        {
            return;
        }
        mAnimations = new List<Vector2[]>();
        Vector2 size = SpriteUvSize;
        for (int row = 0; row < Rows; ++row)
        {
            Vector2[] frames = new Vector2[Columns];
            for (int column = 0; column < Columns; ++column)
            {
                frames[column] = new Vector2(column * size.x, 1 - (row + 1) * size.y);
            }
            mAnimations.Add(frames);
        }
    }

    public void AddAllAnimationsTo(Sprite sprite)
    {
        sprite.Animations.AddRange(mAnimations);
    }
}
