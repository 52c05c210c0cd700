/*
 * Runs a boss as a per-frame state machine in Update, keyed on m_action. Each frame it pins the
 * boss at a z offset from the camera target and slides that offset between a far and a near limit.
 * At the near limit it runs three timed QTE attacks, then one counter QTE. Other code starts an
 * approach with Attack, passes in the player's choice through SetQTE, and reads the boss's state
 * through IsQTE, IsSkipInput, isDead, hpPercent and isEnd. The QTE callbacks change
 * Time.timeScale, the HUD, m_hp and m_action.
 */
using UnityEngine;

public class BossGecko : MonoBehaviour
{
    /// <summary>
    /// These are the Animator state names passed to CrossFade and to IsName on layer 0, so each one
    /// must match a state name exactly for those calls to find it.
    /// </summary>
    private class AnimDef
    {
        public const string Idle = "idle";
        public const string Run = "run";
        public const string Drop = "drop";
        public const string AttackUp = "attack_up";
        public const string AttackDown = "attack_down";
        public const string AttackLeft = "attack_left";
        public const string AttackRight = "attack_right";
        public const string Hurt = "hurt";
        public const string Miss = "miss";
        public const string Die = "die";
    }

    /// <summary>
    /// Update pins the boss to the camera only while m_action is below Disappear, so Disappear and
    /// End must stay last in this list.
    /// </summary>
    private enum ActionTypes
    {
        None,
        Appear1, // 落地
        Run, // 跑动
        Near,
        Far,
        Attack1, // 攻击
        Attack2, // 动作
        Detack1, // 反攻
        Detack2, // 动作
        Idle, // idle
        Hurt, // 受伤
        Miss, // 反击失败
        Disappear, // 消失
        End,
    }

    /// <summary>
    /// Both values are z offsets added to the camera target's position. At 30 units per second, Far
    /// to Near covers 15 units in 0.5 s of scaled time, and the first retreat from 0 to -25 takes
    /// about 0.83 s.
    /// </summary>
    private const float AirSpacingFar = -25; // 空气墙距离，远
    private const float AirSpacingNear = -10; // 空气墙距离，近
    /// <summary>
    /// m_attackCount goes up after each attack clip finishes, so with 3 an approach is attack,
    /// attack, attack, then the counter.
    /// </summary>
    private const int AttackCountMax = 3; // 最大攻击数
    /// <summary>
    /// A successful counter removes 35 hp, so 100 goes to 65, then 30, then -5. The third hit
    /// kills, and hpPercent then reads -0.05.
    /// </summary>
    private const int HpMax = 100; // 血量

    public Transform cachedTr;
    public Transform cachedTrHead;
    public Transform cachedTrSpine;

    private Animator m_animator;
    private ActionTypes m_action;

    /// <summary>
    /// Starts at 0 on spawn, then the clamps in Far and Near keep it between -25 and -10.
    /// </summary>
    private float m_airSpacing;

    /// <summary>
    /// Every attack and counter shares this one QTE. The handleStart set in Near stays in place for
    /// every QTE in that approach, because Attack1 and Detack1 replace only handleEnd.
    /// </summary>
    private QTE m_QTE = new QTE();
    private int m_attackCount;

    private int m_hp = HpMax;

    public bool isDead
    {
        get
        {
            return m_hp <= 0;
        }
    }

    public bool isEnd
    {
        get
        {
            return m_action == ActionTypes.End;
        }
    }

    public float hpPercent
    {
        get
        {
            return m_hp / (float)HpMax;
        }
    }


    /// <summary>
    /// This stays null until LoadEffect's callback runs, which is why Update checks it before use.
    /// </summary>
    private GameObject m_shadow;

    private void Awake()
    {
        m_animator = this.GetComponentInChildren<Animator>();

        m_action = ActionTypes.Appear1;

        m_airSpacing = 0;

        Singleton<AssetMgr>.Instance.LoadEffect("role_shadow_effect01", (prefab) =>
        {
            m_shadow = prefab.Instantiate(cachedTr);
            m_shadow.transform.localPosition = Vector3.zero;
            m_shadow.transform.localScale = Vector3.one * 12;
        }, false);
    }

    void Start()
    {

    }

    void OnDestroy()
    {

    }

    void Update()
    {
        // Every state reads Player.Instance, so nothing runs, not even the camera pinning, until a
        // player exists.
        if (Player.Instance == null)
        {
            return;
        }

        // The state is read before any CrossFade this frame, so a crossfade asked for now shows up
        // in IsName only on a later frame.
        var animState = m_animator.GetCurrentAnimatorStateInfo(0);

        if (m_action < ActionTypes.Disappear)
        {
            // x and y are forced to 0 each frame; only z follows the camera target plus
            // m_airSpacing.
            cachedTr.position = new Vector3(0, 0, CameraController.Instance.targetTransform.position.z + m_airSpacing);
        }

        // The shadow is parented to cachedTr, but its world position is overwritten here so it
        // stays at ground height under the boss.
        if (m_shadow != null)
        {
            m_shadow.transform.position = new Vector3(cachedTr.position.x, 0.1f, cachedTr.position.z);
        }

        // Appear1 lasts one frame and sends the boss straight into the Far retreat.
        if (m_action == ActionTypes.Appear1)
        {
            m_action = ActionTypes.Far;
        }
        else if (m_action == ActionTypes.Run)
        {
            if (!animState.IsName(AnimDef.Run))
            {
                // A zero-length CrossFade snaps to the state, and the IsName guard stops it from
                // restarting the clip every frame.
                m_animator.CrossFade(AnimDef.Run, 0);
            }

            // Run holds here until Attack switches to Near; a dead player parks the boss in Idle
            // instead.
            if (Player.Instance.isDead)
            {
                m_action = ActionTypes.Idle;
            }
        }
        else if (m_action == ActionTypes.Near)
        {
            if (!animState.IsName(AnimDef.Run))
            {
                m_animator.CrossFade(AnimDef.Run, 0);
            }

            m_airSpacing += Time.deltaTime * 30;

            // Mathf.Min caps the offset at -10, so the check below fires on the frame the cap is
            // reached.
            m_airSpacing = Mathf.Min(m_airSpacing, AirSpacingNear);

            if(m_airSpacing >= AirSpacingNear)
            {
                m_action = ActionTypes.Attack1;
                m_attackCount = 0;

                // While the prompt shows, time runs at a tenth of normal speed; the handleEnd set
                // in Attack1 and Detack1 puts it back to 1.
                m_QTE.handleStart = (type) =>
                {
                    Time.timeScale = 0.1f;

                    SingletonWindow<HUDWindow>.Instance.ShowQTE(type);
                };

                CameraController.Instance.PushState("BossAttack");
            }
        }
        else if (m_action == ActionTypes.Far)
        {
            if (!animState.IsName(AnimDef.Run))
            {
                m_animator.CrossFade(AnimDef.Run, 0);
            }

            m_airSpacing -= Time.deltaTime * 30;
            m_airSpacing = Mathf.Max(m_airSpacing, AirSpacingFar);

            // Mathf.Max floors the offset at -25. Reaching it also pops "BossAttack", and this
            // happens on the first retreat after Appear1 too.
            if(m_airSpacing <= AirSpacingFar)
            {
                if (Player.Instance.isDead)
                {
                    m_action = ActionTypes.Idle;
                }
                else
                {
                    m_action = ActionTypes.Run;
                }

                CameraController.Instance.PopState("BossAttack");
            }
        }
        else if (m_action == ActionTypes.Attack1)
        {
            // Attack1 lasts one frame: it sets up one QTE and hands over to Attack2, which plays
            // the attack.
            m_action = ActionTypes.Attack2;

            m_QTE.handleEnd = (type1, type2) =>
            {
                Time.timeScale = 1;

                SingletonWindow<HUDWindow>.Instance.ShowQTE(QTE.Types.Max);
                SingletonWindow<HUDWindow>.Instance.ShowQTEStatus(type1, type1 == type2);

                // A wrong answer calls Item.TryDie(-200); a right one only shows the status.
                if(type1 != type2)
                {
                    Item.TryDie(-200);
                }
            };

            // Each direction gets its own pair of values, and all four pairs start at 0.612.
            m_QTE.SetTime(QTE.Types.Up, 0.612f, 0.756f);
            m_QTE.SetTime(QTE.Types.Down, 0.612f, 0.774f);
            m_QTE.SetTime(QTE.Types.Left, 0.612f, 0.954f);
            m_QTE.SetTime(QTE.Types.Right, 0.612f, 0.9f);

            var rnd = QTE.Types.Max;

            // Rolls 0 and 1 give Up and Down. Roll 2 takes the side from targetTrack: -1 gives
            // Left, 1 gives Right, any other value a coin flip. Any other roll leaves rnd at Max.
            switch (Utils.Rnd(0, 3))
            {
                case 0: rnd = QTE.Types.Up; break;
                case 1: rnd = QTE.Types.Down; break;
                case 2:
                    {
                        if(Player.Instance.targetTrack == -1)
                        {
                            rnd = QTE.Types.Left;
                        }
                        else if(Player.Instance.targetTrack == 1)
                        {
                            rnd = QTE.Types.Right;
                        }
                        else
                        {
                            rnd = Utils.RndBool() ? QTE.Types.Left : QTE.Types.Right;
                        }
                    }
                    break;
            }

            m_QTE.Start(rnd);

            m_animator.CrossFade(AnimDef.Run, 0);
        }
        else if (m_action == ActionTypes.Attack2)
        {
            string animName = string.Empty;
            string pathName = string.Empty;

            // The clip mirrors the prompt, for example Up plays attack_down and Left plays
            // attack_right. If m_QTE.type is none of these four, both names stay empty.
            switch (m_QTE.type)
            {
                case QTE.Types.Up: animName = AnimDef.AttackDown; pathName = "role_gekoattack_down"; break;
                case QTE.Types.Down: animName = AnimDef.AttackUp; pathName = "role_gekoattack_up"; break;
                case QTE.Types.Left: animName = AnimDef.AttackRight; pathName = "role_gekoattack_right"; break;
                case QTE.Types.Right: animName = AnimDef.AttackLeft; pathName = "role_gekoattack_left"; break;
            }

            if (!animState.IsName(animName))
            {
                m_animator.CrossFade(animName, 0);

                Singleton<AssetMgr>.Instance.LoadEffect(pathName, (prefab) =>
                {
                    // The effect comes from CachePools and sits at the boss's origin;
                    // BindAutoFreePools(3) ties it to the pool's automatic release.
                    var go = Singleton<CachePools>.Instance.Alloc(prefab, cachedTr);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localRotation = Quaternion.identity;

                    go.BindAutoFreePools(3);
                }, true);
            }
            else if(animState.normalizedTime >= 1)
            {
                if (Player.Instance.isDead)
                {
                    m_action = ActionTypes.Idle;
                }
                else
                {
                    // The pre-increment counts 1, 2, 3. At 3 the counter starts; below that,
                    // Attack1 sets up the next prompt.
                    if (++m_attackCount >= AttackCountMax)
                    {
                        m_action = ActionTypes.Detack1;
                    }
                    else
                    {
                        m_action = ActionTypes.Attack1;
                    }
                }
            }

            // The QTE is advanced every Attack2 frame, including the frame that changes state.
            m_QTE.Update();
        }
        else if (m_action == ActionTypes.Detack1)
        {
            // Detack1 also lasts one frame: it calls Player.Attack and opens a single QTE of type
            // Max.
            m_action = ActionTypes.Detack2;
            Player.Instance.Attack();

            m_QTE.handleEnd = (type1, type2) =>
            {
                Time.timeScale = 1;

                SingletonWindow<HUDWindow>.Instance.ShowQTE(QTE.Types.Max);
                SingletonWindow<HUDWindow>.Instance.ShowQTEStatus(type1, type1 == type2);

                // A failed counter only leads to Miss. A hit costs 35 hp, and isDead picks
                // Disappear or Hurt; both paths play "b_shouji" and then schedule a voice line
                // with delay 500.
                if (type1 != type2)
                {
                    m_action = ActionTypes.Miss;
                }
                else
                {
                    m_hp -= 35;

                    if (isDead)
                    {
                        SoundManager.PlayAudio("b_shouji");
                        Scheduler.RegisterEvent(500, new FunctionPointer(() =>
                        {
                            SoundManager.PlayVoice("b_jifei");
                        }));
                        m_action = ActionTypes.Disappear;
                    }
                    else
                    {
                        SoundManager.PlayAudio("b_shouji");
                        Scheduler.RegisterEvent(500, new FunctionPointer(() =>
                        {
                            SoundManager.PlayVoice("b_shibai");
                        }));
                        m_action = ActionTypes.Hurt;
                    }
                }
            };

            m_QTE.SetTime(QTE.Types.Max, 0.13f, 0.8f);
            m_QTE.Start(QTE.Types.Max);
        }
        else if (m_action == ActionTypes.Detack2)
        {
            switch (m_QTE.type)
            {
                case QTE.Types.Up: break;
                case QTE.Types.Down: break;
                case QTE.Types.Left: break;
                case QTE.Types.Right: break;
            }

            // Detack2 waits here; only the handleEnd above moves it on, to Miss, Hurt or
            // Disappear.
            m_QTE.Update();
        }
        else if (m_action == ActionTypes.Idle)
        {
            if (!animState.IsName(AnimDef.Idle))
            {
                m_animator.CrossFade(AnimDef.Idle, 0);
            }

            // Once the player is alive again, Far runs and then hands over to Run at the far
            // limit.
            if (!Player.Instance.isDead)
            {
                m_action = ActionTypes.Far;
            }
        }
        else if (m_action == ActionTypes.Hurt)
        {
            if (!animState.IsName(AnimDef.Hurt))
            {
                m_animator.CrossFade(AnimDef.Hurt, 0);
            }
            else if (animState.normalizedTime >= 1)
            {
                m_action = ActionTypes.Far;
            }
        }
        else if (m_action == ActionTypes.Miss)
        {
            if (!animState.IsName(AnimDef.Miss))
            {
                m_animator.CrossFade(AnimDef.Miss, 0);
            }
            else if (animState.normalizedTime >= 1)
            {
                m_action = ActionTypes.Far;
            }
        }
        else if (m_action == ActionTypes.Disappear)
        {
            // Once the boss is in Disappear it is no longer pinned, so it stays put while the
            // camera moves on.
            if (!animState.IsName(AnimDef.Die))
            {
                m_animator.CrossFade(AnimDef.Die, 0);
            }
            else if (animState.normalizedTime >= 1)
            {
                // Update does nothing in End; only Appear or Attack sets another state.
                m_action = ActionTypes.End;
                CameraController.Instance.PopState("BossAttack");
            }
        }
        else if (m_action == ActionTypes.End)
        {
            
        }
    }

    #region Unity

    #endregion

    #region Public

    public void Appear()
    {
        // m_hp and m_airSpacing are not reset; the next Update goes straight to Far.
        m_action = ActionTypes.Appear1;
    }

    public void Attack()
    {
        // This works from any state, End included; Near takes over on the next Update.
        m_action = ActionTypes.Near;
    }

    public void SetQTE(QTE.Types type)
    {
        // The player's choice goes to the running QTE, whose result reaches the handleEnd last set
        // by Attack1 or Detack1.
        m_QTE.End(type);
    }

    public bool IsQTE()
    {
        return m_QTE.isStarted;
    }

    public bool IsSkipInput()
    {
        // Returns true while an attack is being set up before its QTE starts, and throughout the
        // counter.
        if (m_action == ActionTypes.Attack1 || 
            (m_action == ActionTypes.Attack2 && !m_QTE.isStarted))
        {
            return true;
        }

        if (m_action == ActionTypes.Detack1 ||
            m_action == ActionTypes.Detack2)
        {
            return true;
        }

        return false;
    }

    #endregion
}
