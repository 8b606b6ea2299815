// Stand-in for GAF's GAFObject (GAF.Objects): a part of a clip that the game shows or hides through its gameObject.
using UnityEngine;

namespace GAF.Objects
{
    public class GAFObject : MonoBehaviour
    {
    }
}
