/*
 * Keeps one sprite attached to this object, taken from the SpriteManager on the GameObject named
 * SpriteManagerName. The sprite is created lazily by the Sprite getter or on enable, and
 * ReloadSprite can switch it to another manager. It is handed back to its manager when the object
 * itself is deactivated or destroyed. Transform is called on it each frame so it follows this
 * object.
 */
using UnityEngine;

public class LookCamera : MonoBehaviour
{
    public string SpriteManagerName;

    SpriteManager mSpriteMgr;
    Sprite mSprite;

    public Sprite Sprite
    {
        get
        {
            if (mSprite == null)
            {
                LoadSprite();
            }
            return mSprite;
        }
    }

    public Sprite ReloadSprite(string name)
    {
        // A matching name returns the current sprite as it is, even when it is still null, without
        // loading.
        if (SpriteManagerName == name)
        {
            return mSprite;
        }
        // The old sprite must be removed while mSpriteMgr still points at its manager, before the
        // name and the manager change.
        if (mSprite != null)
        {
            mSpriteMgr.RemoveSprite(mSprite);
            mSprite = null;
        }
        SpriteManagerName = name;
        LoadSprite();
        return mSprite;
    }

    void LoadSprite()
    {
        if (!string.IsNullOrEmpty(SpriteManagerName))
        {
            GameObject go = GameObject.Find(SpriteManagerName);
            if (go != null)
            {
                mSpriteMgr = go.GetComponent<SpriteManager>();
                mSpriteMgr.LoadAnimations();
                mSprite = mSpriteMgr.AddSprite(gameObject, 1.0f, 1.0f, Vector2.zero, mSpriteMgr.SpriteUvSize, true);
                mSpriteMgr.AddAllAnimationsTo(mSprite);
                mSprite.Transform();
            }
            else
            {
                Debug.LogError(string.Format("SpriteManager '{0}' cannot be found in object '{1}'", SpriteManagerName, this));
            }
        }
    }

    void OnDisable()
    {
        // Only a deactivated GameObject frees the sprite; disabling just this component or
        // deactivating a parent keeps it.
        if (!gameObject.activeSelf)
        {
            DestroySprite();
        }
    }

    void OnEnable()
    {
        // Mirrors OnDisable, loading only while the object itself is active and holds no sprite,
        // since a component or parent re-enabled keeps the sprite it had.
        if (gameObject.activeSelf && mSprite == null)
        {
            LoadSprite();
        }
    }

    void OnDestroy()
    {
        DestroySprite();
    }

    public void DestroySprite()
    {
        if (mSprite != null)
        {
            mSpriteMgr.RemoveSprite(mSprite);
            mSprite = null;
        }
    }

    void OnDrawGizmos()
    {
        Stats.DrawQuad(transform);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (mSprite != null)
        {
            mSprite.Transform();
        }
    }
}
