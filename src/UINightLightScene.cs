/*
 * One night light scene: its background, its objects, and an offset that can be set.
 */
using UnityEngine;

public class UINightLightScene : MonoBehaviour
{
    public SpriteRenderer BG;
    public SpriteRenderer[] SceneObjects;

    public Vector3 Offsets { get; set; }
}
