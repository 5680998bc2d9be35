using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A quad of Width x Height showing the part of its manager's sheet at LowerLeftUV, placed on its
/// client object.
/// </summary>
public class Sprite
{
    public GameObject Client;
    public float Width, Height;
    public Vector2 LowerLeftUV, UvDimensions;
    public bool Billboarded;
    public List<Vector2[]> Animations = new List<Vector2[]>();
    public Vector3[] Corners = new Vector3[4];

    public Sprite(GameObject client, float width, float height, Vector2 lowerLeftUV, Vector2 uvDimensions, bool billboarded)
    {
        Client = client;
        Width = width;
        Height = height;
        LowerLeftUV = lowerLeftUV;
        UvDimensions = uvDimensions;
        Billboarded = billboarded;
    }

    /// <summary>
    /// Sets the corners, lower left first and clockwise, from the client's position and scale.
    /// </summary>
    public void Transform()
    {
        Vector3 p = Client.transform.position;
        float w = Width * Client.transform.localScale.x / 2, h = Height * Client.transform.localScale.y / 2;
        Corners[0] = new Vector3(p.x - w, p.y - h, p.z);
        Corners[1] = new Vector3(p.x - w, p.y + h, p.z);
        Corners[2] = new Vector3(p.x + w, p.y + h, p.z);
        Corners[3] = new Vector3(p.x + w, p.y - h, p.z);
    }
}
