/*
 * Holds one hideable animal's animator, tap button and caught flag.
 */
using UnityEngine;

public class UINightLightAnimal : MonoBehaviour
{
    public Animator AnimatorAnimal;
    public UIButton ButtonAnimal;
    public bool IsFound { get; set; }
}
