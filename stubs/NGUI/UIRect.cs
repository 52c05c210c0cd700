// Stand-in for the NGUI plug-in: only what the game uses, doing the work.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
