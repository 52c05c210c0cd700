using UnityEngine;

/// <summary>
/// The runner of a run; Instance is set while it exists.
/// </summary>
public class Player : MonoBehaviour
{
    private const string AttackAnim = "attack";

    public static Player Instance { get; private set; }

    public int targetTrack; // 跑道：-1 左，0 中，1 右
    public int life = 1000;

    public bool isDead
    {
        get { return life <= 0; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Attack()
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play(AttackAnim, 0, 0);
        }
    }
}
