/*
 * An empty behaviour with no fields and no messages.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour
{
}
