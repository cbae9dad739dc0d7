/*
 * Runs one level object of type DOG, CAT, BALL, PIE, CAGE or SMALLMISSBOSS (chosen by type_object)
 * through setup, per-frame body and animation control, and the contact rules that end a level.
 * Awake caches components and makes the body static. Start spawns the Spine skeleton through
 * CharacterManager, picks the CharacterData and physics material, then SetDataAnimationCharacter
 * picks clip names and starts a looping sound. Each frame Update reads GameManager.instance
 * (stateGame, firstDraw, freezeWhileDrawing) to keep the body static or dynamic and to choose an
 * animation through SetAnimation. Contact handlers freeze bodies, start rotation coroutines or
 * tweens, and report outcomes through Lose, EffectWin or Check_Win_WorldMap_3, while GameManager's
 * static win and lose events switch animations and sorting layers.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using System;

/// <summary>
/// Each instance keeps its own animation and body state, but several counters and direction flags
/// live on GameManager.instance and RootManager.Instance, so controllers in one level affect each
/// other: each DOG set up after level 1 advances the shared animation index, and Move_Cat_Dog sets
/// side flags that the next pet reads. The collision handler and the trigger handler carry the same
/// pairing rules, so a change to one usually needs the same change in the other.
/// </summary>
public class CharacterController : MonoBehaviour
{
    /// <summary>
    /// PHYSIC objects are counted in numCharacter_Physic and become dynamic once drawing starts.
    /// STATIC objects never leave the static body type in Update and only switch between hope and
    /// fear animations.
    /// </summary>
    public TYPE_PHYSIC type_physic = TYPE_PHYSIC.STATIC;
    /// <summary>
    /// Selects which branch of Start, SetDataAnimationCharacter, Update, OnLose, OnWin and both
    /// contact handlers applies; Update skips CAGE and SMALLMISSBOSS entirely.
    /// </summary>
    public UserObject.ROOT_SHOP_VALUE type_object;
    /// <summary>
    /// Only read for PHYSIC objects: when true, Update makes the body dynamic every frame once play
    /// has started, without waiting for firstDraw and without choosing an animation.
    /// </summary>
    public bool isDrop;
    /// <summary>
    /// Start reads this only for BALL, CAT, DOG and PIE, after it has fetched the shared data from
    /// CharacterManager, so the override wins; for other types m_characterData is left as it was.
    /// </summary>
    [Header("_change = true: Áp dụng theo thông số bên dưới || _change = false: Áp dụng mặc định")]
    public bool _change;
    [Header("Data thay đổi")]
    public CharacterData m_characterData_Change;
    /// <summary>
    /// Hidden at the start of Start and shown again only when no CharacterManager exists, so it is
    /// the visual used when no skeleton can be spawned.
    /// </summary>
    public GameObject objChil_Hidden;
    [HideInInspector]
    public CharacterData m_characterData;
    /// <summary>
    /// Cached in Init, where its offset is forced to zero; the offset is zeroed again when the
    /// material is applied in Start. The world-3 SmallMissBoss branches disable it so that a pinned
    /// pet takes no further contacts.
    /// </summary>
    public Collider2D collider2D_Object;
    [HideInInspector]
    public Rigidbody2D rigid2D;
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    /// <summary>
    /// Taken from the spawned skeleton only for CAT and DOG; other types rely on what the inspector
    /// holds. While it is null SetAnimation does nothing, so objects left without one never change
    /// animation through this class.
    /// </summary>
    public SkeletonAnimation m_skeletonAnimation;
    /// <summary>
    /// Holds the clip names for idle, cry, fear, hope, run and win. SetDataAnimationCharacter
    /// writes defaults and, for DOG and CAT, swaps in an entry from RootManager; contact handlers
    /// later overwrite animWin before the win clip plays.
    /// </summary>
    public AnimCharacter animCharacter;
    /// <summary>
    /// Found on the spawned skeleton for CAT, DOG and PIE. It starts and stops eye following and
    /// receives SetPie_Ate after a rotation; each of these calls is skipped when it is null.
    /// </summary>
    private CharacterInfor characterInfor;
    /// <summary>
    /// Name last passed to SetAnimation. An equal name returns early there, which lets Update
    /// request the same animation every frame without restarting it.
    /// </summary>
    public string animCur = "";

    /// <summary>
    /// SetSkin indexes entries 0 to 4, so the array needs at least five names, including after it
    /// is edited in the inspector.
    /// </summary>
    public string[] arr_Skins = new string[]{
        "Skin1",
        "Skin2",
        "Skin3",
        "Skin4",
        "Skin5",
    };
    //Move
    private bool isStatic;
    /// <summary>
    /// Seconds left before a still PHYSIC object in cut mode may be counted as idle. Update counts
    /// it down only while the cut is full, and OnEnable sets it back to 2.
    /// </summary>
    private float timeDelayCheckPhysic = 2f;
    /// <summary>
    /// Holds the name, not the tag, of the last layer-11 object this pet touched. Repeated contacts
    /// with that same object skip the sound stop, while contact with a differently named object
    /// runs it again.
    /// </summary>
    public string cur_tag = "";

    //Xử lý thời gian
    public Coroutine coroutine_Sound;
    /// <summary>
    /// True once this object has added itself to numCharacter_Physic_Idle. It keeps Update from
    /// counting the same object twice and tells OnEnable there is a count to take back.
    /// </summary>
    private bool checkPhysic_Idle;



    /// <summary>
    /// Init runs here, before Start, so the body is already static before Update or physics can
    /// move it.
    /// </summary>
    private void Awake()
    {
        Init();
    }
    /// <summary>
    /// Runs on every enable, not only the first. It pairs with OnDisable so that the win and lose
    /// events are subscribed only while the object is active.
    /// </summary>
    private void OnEnable()
    {
        // Cleared so the first SetAnimation after re-enabling is not skipped as a repeat of the
        // name played before disabling.
        animCur = "";
        GameManager.event_OnLose += OnLose;
        GameManager.event_OnWin += OnWin;
        // isStatic and the idle timer are reset so a re-enabled object can become dynamic again
        // and must wait the full 2 s before being counted idle.
        isStatic = false;
        // A pet counted as idle that comes back (after a teleport) is no longer idle.
        if (checkPhysic_Idle)
        {
            GameManager.instance.numCharacter_Physic_Idle--;
        }
        checkPhysic_Idle = false;
        timeDelayCheckPhysic = 2f;

    }

    /// <summary>
    /// Called once at the end of Start, after the skeleton exists. It first writes default clip
    /// names. For DOG and CAT it then replaces animCharacter with an entry from RootManager, adds
    /// PHYSIC objects to numCharacter_Physic, plays idle and restarts the periodic sound coroutine.
    /// Types other than SMALLMISSBOSS, DOG and CAT keep the defaults and start no animation or
    /// sound here.
    /// </summary>
    private void SetDataAnimationCharacter()
    {
        if (type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
        {
            // Random.Range with ints excludes the upper bound, so it yields 0 to 9. Values 6 to 9
            // pass, giving about a 40 % chance of "Idle" and 60 % of "Idle2".
            if (UnityEngine.Random.Range(0, 10) > 5)
            {
                animCharacter.animIdle = "Idle";
            }
            else
            {
                animCharacter.animIdle = "Idle2";
            }
            animCharacter.animFear = "XoaDau1";
            animCharacter.animHope = "XoaDau2";
            animCharacter.animWin = "XoaDauCaHai";
            // SMALLMISSBOSS starts idle before the RootManager check below, so it animates even
            // when no RootManager exists.
            this.SetAnimation(animCharacter.animIdle, true, 0);
        }
        else
        {
            animCharacter.animIdle = "Idel1";
            animCharacter.animCry = "Cry1";
            animCharacter.animFear = "Fear1";
            animCharacter.animHope = "Hope1";
            animCharacter.animRun = "Run";
            animCharacter.animWin = "World3C";
        }

        // Without a RootManager, DOG and CAT keep the default names but get no idle animation, no
        // count in numCharacter_Physic and no sound loop.
        if (RootManager.Instance == null) return;

        if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
        {
            // Level 1 always takes entry 0 and leaves the shared index alone. Later levels call
            // IncreaseCurrent_Anim first and then read the entry at current_Anim, so every DOG set
            // up on such a level moves the shared index once.
            if (UserObject.current_level == 1)
            {
                RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[0].SetAnimWin(GameManager.instance.worldMap);
                animCharacter = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[0].animCharacter;
            }
            else
            {
                RootManager.Instance.listDataAnimCharacter_Dog.IncreaseCurrent_Anim();
                int _current_Dog = RootManager.Instance.listDataAnimCharacter_Dog.current_Anim;
                RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[_current_Dog].SetAnimWin(GameManager.instance.worldMap);
                animCharacter = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[_current_Dog].animCharacter;
            }
            // STATIC pets take their win clip from element 1 of animWin_World on the entry at
            // current_Anim; the contact handlers read that same element when a pet wins.
            if (type_physic == TYPE_PHYSIC.STATIC)
            {
                animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
            }

            // Only PHYSIC pets add to numCharacter_Physic, the counterpart of
            // numCharacter_Physic_Idle, which Update raises in cut mode.
            if (type_physic == CharacterController.TYPE_PHYSIC.PHYSIC)
            {
                GameManager.instance.numCharacter_Physic += 1;
            }
            this.SetAnimation(animCharacter.animIdle, true, 0);

            // Any loop already running is stopped first, so this object never has two sound loops
            // sharing one handle.
            if (coroutine_Sound != null)
            {
                StopCoroutine(coroutine_Sound);
                coroutine_Sound = null;
            }
            coroutine_Sound = StartCoroutine(DelaySound_Dog());
        }
        else
        if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
        {
            // Same steps as the DOG branch, using the cat list and DelaySound_Cat.
            if (UserObject.current_level == 1)
            {
                RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[0].SetAnimWin(GameManager.instance.worldMap);
                animCharacter = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[0].animCharacter;
            }
            else
            {
              
                RootManager.Instance.listDataAnimCharacter_Cat.IncreaseCurrent_Anim();
                int _current_Cat = RootManager.Instance.listDataAnimCharacter_Cat.current_Anim;
                RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[_current_Cat].SetAnimWin(GameManager.instance.worldMap);
                animCharacter = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[_current_Cat].animCharacter;
            }
            if (type_physic == TYPE_PHYSIC.STATIC)
            {
                animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
            }
            if (type_physic == CharacterController.TYPE_PHYSIC.PHYSIC)
            {
                GameManager.instance.numCharacter_Physic += 1;
            }
            this.SetAnimation(animCharacter.animIdle, true, 0);

            if (coroutine_Sound != null)
            {
                StopCoroutine(coroutine_Sound);
                coroutine_Sound = null;
            }
            coroutine_Sound = StartCoroutine(DelaySound_Cat());
        }
    }
    //Xử lý thời gian
    public IEnumerator DelaySound_Dog()
    {
        // The gap is drawn once per run. With 9.3 s, every repeat plays after a 9.3 s wait and is
        // followed by a 0.5 s pause, so sounds come every 9.8 s. When randomVaue is above 50 the
        // first sound waits 1 s; otherwise it plays at once, the reverse of the cat loop.
        float timeDelay = UnityEngine.Random.Range(8f, 12f);

        if (GameManager.randomVaue > 50f)
        {
            yield return new WaitForSeconds(1f);
            Sound_Dog_2();
        }
        else
        {
            Sound_Dog_2();
        }



        // The state is checked only after each full cycle, so one more sound can play after a win
        // or game over begins during a wait. The loop also ends whenever Sound_Dog, Sound_Cat,
        // AnimRun or a restart stops it through coroutine_Sound.
        while (GameManager.instance.stateGame != StateGame.Win && GameManager.instance.stateGame != StateGame.GameOver)
        {
            yield return new WaitForSeconds(timeDelay);
            Sound_Dog_2();
            yield return new WaitForSeconds(0.5f);
        }
        // Clears the shared handle when the loop ends by itself, so later null checks see no loop
        // running.
        if (coroutine_Sound != null)
        {
            StopCoroutine(coroutine_Sound);
            coroutine_Sound = null;
        }
    }
    /// <summary>
    /// Cat sound loop, with the branches mirrored from the dog's: the immediate sound comes when
    /// randomVaue is above 50. The gap is 7..15 s plus 0.5 s per repeat.
    /// </summary>
    public IEnumerator DelaySound_Cat()
    {
        float timeDelay = UnityEngine.Random.Range(7f, 15f);

        if (GameManager.randomVaue > 50f)
        {
            Sound_Cat_2();
        }
        else
        {
            yield return new WaitForSeconds(1f);
            Sound_Cat_2();
        }
        // As in the dog loop, the game state is read only between full waits.
        while (GameManager.instance.stateGame != StateGame.Win && GameManager.instance.stateGame != StateGame.GameOver)
        {
            yield return new WaitForSeconds(timeDelay);
            Sound_Cat_2();
            yield return new WaitForSeconds(0.5f);
        }
        if (coroutine_Sound != null)
        {
            StopCoroutine(coroutine_Sound);
            coroutine_Sound = null;
        }
    }
    /// <summary>
    /// Picks the pose from the side the target is on. With the target at x 2 and this object at x
    /// 0, animFear plays; a target at or to the left of this x gives animHope. For SMALLMISSBOSS
    /// those fields hold "XoaDau1" and "XoaDau2" from setup.
    /// </summary>
    public void SetAnim_XoaDau(Transform target)
    {
        if (target.position.x > transform.position.x)
        {
            this.SetAnimation(animCharacter.animFear, true, 0);
        }
        else
        {
            this.SetAnimation(animCharacter.animHope, true, 0);
        }
    }


    /// <summary>
    /// Removes the handlers added in OnEnable so an inactive object no longer reacts to
    /// GameManager's static win and lose events.
    /// </summary>
    private void OnDisable()
    {
        GameManager.event_OnLose -= OnLose;
        GameManager.event_OnWin -= OnWin;
    }
    /// <summary>
    /// CAGE and SMALLMISSBOSS keep whatever they are playing. Every other type switches to its cry
    /// clip, which SetAnimation ignores when there is no skeleton.
    /// </summary>
    private void OnLose()
    {
        if (type_object == UserObject.ROOT_SHOP_VALUE.CAGE || type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS) return;

        this.SetAnimation(animCharacter.animCry, true, 0);
    }
    /// <summary>
    /// Eye following stops and the sorting change starts for every type, including CAGE, before the
    /// type checks that decide whether a win clip plays.
    /// </summary>
    private void OnWin()
    {
        if (characterInfor != null)
        {
            characterInfor.TurnOff_Follow_Eyes();
        }
        StartCoroutine(Delay_Layer());

        if (type_object == UserObject.ROOT_SHOP_VALUE.CAGE) return;

        // In world 1 a SMALLMISSBOSS keeps its current pose; in the other worlds every type except
        // CAGE plays animWin.
        if (GameManager.instance.worldMap == WorldMap.WorldMap_1)
        {
            if (type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS) { }
            else
                this.SetAnimation(animCharacter.animWin, true, 0);
        }
        else
        {
            this.SetAnimation(animCharacter.animWin, true, 0);
        }

    }

    /// <summary>
    /// Lifts the object's renderers to the "Tutorial" sorting layer for 2 s, then puts them on
    /// "Character" with order 2. SMALLMISSBOSS gets order 3 on its skeleton, one above the order 2
    /// used for everything else, so it draws in front of others on that layer.
    /// </summary>
    public IEnumerator Delay_Layer()
    {
        // For PIE the spriteRenderer field is replaced by the renderer on the skeleton's
        // CharacterInfor object, and this replacement remains after the coroutine ends.
        if (type_object == UserObject.ROOT_SHOP_VALUE.PIE && characterInfor != null)
        {
            spriteRenderer = characterInfor.gameObject.GetComponent<SpriteRenderer>();
        }
        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Tutorial";
            spriteRenderer.sortingOrder = 2;
        }
        if (m_skeletonAnimation != null)
        {
            // The skeleton's object needs a MeshRenderer, which is looked up anew for each
            // assignment.
            m_skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Tutorial";
            if (type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
            {
                m_skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 3;
            }
            else
            {
                m_skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
            }
        }

        // WaitForSeconds runs on scaled time. A coroutine stops when its object is deactivated,
        // and in that case the renderers stay on the "Tutorial" layer.
        yield return new WaitForSeconds(2f);

        if (spriteRenderer != null)
        {
            spriteRenderer.sortingLayerName = "Character";
            spriteRenderer.sortingOrder = 2;
        }

        if (m_skeletonAnimation != null)
        {
            m_skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Character";
            m_skeletonAnimation.gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
        }
    }

    /// <summary>
    /// Public, and called from Awake. It caches the components, zeroes the collider offset and
    /// makes the body static, so nothing falls until Update decides otherwise.
    /// </summary>
    public void Init()
    {
        rigid2D = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        collider2D_Object = GetComponent<Collider2D>();
        if (collider2D_Object != null)
        {
            collider2D_Object.offset = Vector2.zero;
        }
        Stop_Drop();
    }
    /// <summary>
    /// Maps the chosen pie shop value to a skin name in arr_Skins, using index 0 for any value
    /// outside PIE_00 to PIE_04. Start also calls it for CAT and DOG, so their skin follows
    /// type_skill_pie as well.
    /// </summary>
    public void SetSkin()
    {
        if (m_skeletonAnimation != null)
        {
            switch (UserObject.type_skill_pie)
            {
                case UserObject.SHOP_VALUE.PIE_00: m_skeletonAnimation.skeleton.SetSkin(arr_Skins[0]); break;
                case UserObject.SHOP_VALUE.PIE_01: m_skeletonAnimation.skeleton.SetSkin(arr_Skins[1]); break;
                case UserObject.SHOP_VALUE.PIE_02: m_skeletonAnimation.skeleton.SetSkin(arr_Skins[2]); break;
                case UserObject.SHOP_VALUE.PIE_03: m_skeletonAnimation.skeleton.SetSkin(arr_Skins[3]); break;
                case UserObject.SHOP_VALUE.PIE_04: m_skeletonAnimation.skeleton.SetSkin(arr_Skins[4]); break;
                default:
                    m_skeletonAnimation.skeleton.SetSkin(arr_Skins[0]); break;
            }
        }
    }
    /// <summary>
    /// Runs after Awake and OnEnable. With a CharacterManager present, it spawns the skeleton for
    /// BALL, CAT, DOG and PIE under this transform and takes that type's shared CharacterData;
    /// without one it only shows the fallback child. It then applies bounciness and friction to the
    /// physics material and finishes with SetDataAnimationCharacter, which needs the skeleton found
    /// here.
    /// </summary>
    private void Start()
    {
        if (objChil_Hidden != null)
        {
            objChil_Hidden.gameObject.SetActive(false);
        }
        // Filled by GetSkeletonCharacter through its out parameter. It stays null when no skeleton
        // is spawned, and the renderer and skeleton steps below are then skipped.
        GameObject obj_Spine = null;

        if (CharacterManager._instance != null)
        {

            switch (type_object)
            {
                case UserObject.ROOT_SHOP_VALUE.BALL:

                    // BALL spawns a skeleton but does not store its SkeletonAnimation, so ball
                    // animation through SetAnimation depends on the inspector value.
                    CharacterManager._instance.GetSkeletonCharacter(type_object, UserObject.type_skill_ball, transform, out obj_Spine);
                    if (obj_Spine != null)
                    {
                        spriteRenderer.enabled = false;
                    }
                    m_characterData = CharacterManager._instance.m_ballData.characterData;
                    if (_change)
                    {
                        m_characterData = m_characterData_Change;
                    }
                    break;
                case UserObject.ROOT_SHOP_VALUE.CAT:
                    CharacterManager._instance.GetSkeletonCharacter(type_object, UserObject.type_cat, transform, out obj_Spine);
                    if (obj_Spine != null)
                    {
                        m_skeletonAnimation = obj_Spine.GetComponent<SkeletonAnimation>();
                        spriteRenderer.enabled = false;
                        // The spawned skeleton's scale is reset to 1 so it takes only this
                        // object's scale; RotationCharacter later flips this object's own scale,
                        // not the skeleton's.
                        obj_Spine.transform.localScale = new Vector3(1f, 1f, 1f);
                        SetSkin();
                        // The eyes follow only when the skeleton carries a CharacterInfor; OnWin
                        // turns them off again.
                        characterInfor = obj_Spine.GetComponent<CharacterInfor>();

                        if (characterInfor != null)
                        {
                            characterInfor.TurnOn_Follow_Eyes();
                        }
                    }
                    m_characterData = CharacterManager._instance.m_catData.characterData;
                    if (_change)
                    {
                        m_characterData = m_characterData_Change;
                    }

                    break;
                case UserObject.ROOT_SHOP_VALUE.DOG:
                    CharacterManager._instance.GetSkeletonCharacter(type_object, UserObject.type_dog, transform, out obj_Spine);
                    if (obj_Spine != null)
                    {
                        m_skeletonAnimation = obj_Spine.GetComponent<SkeletonAnimation>();
                        spriteRenderer.enabled = false;
                        obj_Spine.transform.localScale = new Vector3(1f, 1f, 1f);
                        SetSkin();
                        characterInfor = obj_Spine.GetComponent<CharacterInfor>();
                        if (characterInfor != null)
                        {
                            characterInfor.TurnOn_Follow_Eyes();
                        }
                    }
                    m_characterData = CharacterManager._instance.m_dogData.characterData;
                    if (_change)
                    {
                        m_characterData = m_characterData_Change;
                    }
                    break;
                case UserObject.ROOT_SHOP_VALUE.PIE:
                    // PIE keeps the CharacterInfor for Delay_Layer and SetPie_Ate but, like BALL,
                    // takes no SkeletonAnimation from the skeleton.
                    CharacterManager._instance.GetSkeletonCharacter(type_object, UserObject.type_skill_pie, transform, out obj_Spine);
                    if (obj_Spine != null)
                    {
                        spriteRenderer.enabled = false;
                        characterInfor = obj_Spine.GetComponent<CharacterInfor>();
                    }

                    m_characterData = CharacterManager._instance.m_cakeData.characterData;
                    if (_change)
                    {
                        m_characterData = m_characterData_Change;
                    }
                    break;
                // CAGE, SMALLMISSBOSS and any other type keep the CharacterData already stored on
                // the component.
                default:
                    break;

            }
        }
        else
        {
            if (objChil_Hidden != null)
            {
                objChil_Hidden.gameObject.SetActive(true);
            }
        }

        // Bounciness and friction are written into the PhysicsMaterial2D object held by the data,
        // so every collider holding that same material sees the new values; the material is then
        // assigned to this collider.
        if (collider2D_Object != null && m_characterData.physicsMaterial2D_Object != null)
        {
            m_characterData.physicsMaterial2D_Object.bounciness = m_characterData.bounciness_object;
            m_characterData.physicsMaterial2D_Object.friction = m_characterData.friction_object;
            collider2D_Object.sharedMaterial = m_characterData.physicsMaterial2D_Object;
            collider2D_Object.offset = Vector2.zero;
        }
        // Must come after the switch, because the DOG and CAT idle animations need the
        // m_skeletonAnimation set above.
        SetDataAnimationCharacter();
    }



    /// <summary>
    /// Does nothing without a skeleton, while the object is inactive in the hierarchy, or when
    /// animName equals animCur. Otherwise it clears the skeleton state and all tracks and starts
    /// animName alone on track _layer. For example, Update asks for animHope every frame: the first
    /// call starts it, and the rest return at the name check until another name is played.
    /// </summary>
    public void SetAnimation(string animName, bool _loop =  true, int _layer = 0)
    {
        if (m_skeletonAnimation == null || !gameObject.activeInHierarchy) return;
        if (animCur == animName) return;

        // Clearing everything first means an animation on another track never keeps playing under
        // the new one; animCur is updated only after the new clip is set.
        m_skeletonAnimation.ClearState();
        m_skeletonAnimation.state.ClearTracks();
        m_skeletonAnimation.state.SetAnimation(_layer, animName, _loop);
        animCur = animName;
    }

    /// <summary>
    /// Decides each frame, in order. It stops for Win, GameOver, StartGame, CAGE and SMALLMISSBOSS,
    /// and stops while the win clip plays; otherwise it handles STATIC and then PHYSIC objects.
    /// Nothing here makes a STATIC body dynamic.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.stateGame == StateGame.Win
             || GameManager.instance.stateGame == StateGame.GameOver
             || GameManager.instance.stateGame == StateGame.StartGame
             || type_object == UserObject.ROOT_SHOP_VALUE.CAGE
             || type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS
             ) return;
             
        // AnimationName is the clip on track 0. Once a contact handler or a rotation starts
        // animWin, Update leaves the animation alone, which is what lets contact code rewrite
        // animWin and then play it.
        if (m_skeletonAnimation != null && m_skeletonAnimation.AnimationName == animCharacter.animWin) return;

        if (type_physic == TYPE_PHYSIC.STATIC)
        {
            // Before the first drawing, a STATIC object shows hope while freezeWhileDrawing is set
            // and otherwise stays static with its animation unchanged. After the first drawing, it
            // shows hope or fear depending on freezeWhileDrawing.
            if (!GameManager.instance.firstDraw)
            {
                if (GameManager.instance.freezeWhileDrawing)
                {
                    this.SetAnimation(animCharacter.animHope, true, 0);
                }
                else
                {
                    // Called each frame here, which keeps the body static until the first drawing.
                    Stop_Drop();
                }
                return;
            }
            else
            {
                if (GameManager.instance.freezeWhileDrawing)
                {
                    this.SetAnimation(animCharacter.animHope, true, 0);
                }
                else
                {
                    this.SetAnimation(animCharacter.animFear, true, 0);
                }
            }
            return;
        }
        if (type_physic == TYPE_PHYSIC.PHYSIC)
        {
            // isDrop bypasses firstDraw and makes the body dynamic every frame, with no animation
            // change and no idle counting.
            if (isDrop)
            {
                Start_Drop();
            }
            else
            {
                // Until the first drawing, PHYSIC objects behave like STATIC ones: hope while
                // freezeWhileDrawing is set, otherwise the body is held static.
                if (!GameManager.instance.firstDraw)
                {

                    if (GameManager.instance.freezeWhileDrawing)
                    {
                        this.SetAnimation(animCharacter.animHope, true, 0);
                    }
                    else
                    {
                        Stop_Drop();
                    }
                    return;
                }
                else
                {
                    // isStatic is set by the world-3 SmallMissBoss branches and keeps Update from
                    // turning a pinned pet dynamic again; AnimRun below still runs for it.
                    if (!isStatic)
                    {
                        Start_Drop();
                    }
                    AnimRun();
                    //Lỗi mode cut
                    if (UtilsGame.type_mode == UtilsGame.TYPE_MODE.TYPE_CUT && GameManager.instance.Check_Full_Cut())
                    {
                        if (timeDelayCheckPhysic > 0)
                        {
                            timeDelayCheckPhysic -= Time.deltaTime;
                        }
                        if (timeDelayCheckPhysic <= 0f && rigid2D.velocity == Vector2.zero && !checkPhysic_Idle)
                        {
                            checkPhysic_Idle = true;
                            GameManager.instance.numCharacter_Physic_Idle++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses by the body's velocity. Any movement plays the run clip and stops the periodic sound
    /// loop, which nothing here starts again; a still body shows hope or fear depending on
    /// freezeWhileDrawing.
    /// </summary>
    public void AnimRun()
    {
        if (rigid2D.velocity != Vector2.zero)
        {
            this.SetAnimation(animCharacter.animRun, true, 0);
            if (coroutine_Sound != null)
            {
                StopCoroutine(coroutine_Sound);
                coroutine_Sound = null;
            }
        }
        else
        {
            if (GameManager.instance.freezeWhileDrawing)
            {
                this.SetAnimation(animCharacter.animHope, true, 0);
            }
            else
            {
                this.SetAnimation(animCharacter.animFear, true, 0);
            }
        }
    }
    /// <summary>
    /// Called every frame while the PHYSIC conditions hold, so body type and mass are set again
    /// each frame. The mass comes from m_characterData._KhoiLuong, so Start must have set the data.
    /// </summary>
    private void Start_Drop()
    {
        rigid2D.bodyType = RigidbodyType2D.Dynamic;
        rigid2D.mass = m_characterData._KhoiLuong;
    }
    /// <summary>
    /// Also used by Init, so every object starts with a static body.
    /// </summary>
    private void Stop_Drop()
    {
        rigid2D.bodyType = RigidbodyType2D.Static;
    }

    /// <summary>
    /// Handles contacts for non-trigger colliders. After the end-state guard it checks ground,
    /// stars and layer-11 objects for every type, then applies the pairing rules for the current
    /// world. Unity calls this on both objects of a contact, so a pairing can run from each side;
    /// for example, a CAT reaching a CAGE runs the CAT branch here and the CAGE branch on the cage.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver) return;

        // Touching Ground calls Lose but does not return, so the star, sound and pairing checks
        // below still run for the same contact.
        if (collision.gameObject.CompareTag("Ground"))
        {
            GameManager.instance.Lose();
        }

        // The star object must carry an ItemsController. Here the tag is compared with == rather
        // than CompareTag.
        if (collision.gameObject.tag == "star")
        {
            Sound_Star();
            collision.gameObject.GetComponent<ItemsController>().Star_Fly_To_Top();
        }

        // Sound_Cat and Sound_Dog only stop the periodic sound loop. With cur_tag holding "A", a
        // second contact with an object named "A" is skipped, while touching "B" and then "A"
        // again runs it both times.
        if (type_object == UserObject.ROOT_SHOP_VALUE.CAT && collision.gameObject.layer == 11 && cur_tag != collision.gameObject.name)
        {
            Sound_Cat();
            cur_tag = collision.gameObject.name;
        }
        if (type_object == UserObject.ROOT_SHOP_VALUE.DOG && collision.gameObject.layer == 11 && cur_tag != collision.gameObject.name)
        {
            Sound_Dog();
            cur_tag = collision.gameObject.name;
        }

        // World 1 pairings: a pet reaching a cage, ball, SmallMissBoss or the other pet freezes
        // and wins. BALL and PIE win on reaching a cage, the SmallMissBoss or a pet. SMALLMISSBOSS
        // and CAGE react when a pet reaches them.
        if (GameManager.instance.worldMap == WorldMap.WorldMap_1)
        {
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    // The pet's body turns static first, so gravity no longer moves it while it
                    // rotates back upright.
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(this.gameObject);
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        // A cage with this component plays its Long_Gone1 clip; a cage without one
                        // is deactivated.
                        m_characterController.Anim_Cage_Hidden();
                    }
                    else
                    {
                        collision.gameObject.SetActive(false);
                    }
                    // animWin is replaced in the same frame, before RotationCharacter_New resumes
                    // after its first wait and plays animWin on reaching upright.
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                    }

                    // EffectWin gets true only in the SmallMissBoss pairings (except PIE's) and
                    // false everywhere else.
                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_Ball"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(this.gameObject);
                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    // Both objects need a CircleCollider2D, because Move_Cat_Dog reads both radii
                    // to place the pet beside the SmallMissBoss.
                    CircleCollider2D collider2D_Cat = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    // The SmallMissBoss plays its fear or hope clip depending on which side of it
                    // this pet is on.
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    // When the two pets meet, both bodies freeze and both rotate upright; the win
                    // effect targets the other pet.
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                    }
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(this.gameObject);
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        m_characterController.Anim_Cage_Hidden();
                    }
                    else
                    {
                        collision.gameObject.SetActive(false);
                    }
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                    }

                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_Ball"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(this.gameObject);
                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    CircleCollider2D collider2D_Dog = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);
                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                    }
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            // A BALL deactivates a cage directly, without its Long_Gone1 clip. When it reaches a
            // pet, it sets that pet's animWin but neither rotates nor freezes the pet.
            if (type_object == UserObject.ROOT_SHOP_VALUE.BALL)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    collision.gameObject.SetActive(false);
                    GameManager.instance.EffectWin(transform, false);
                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }

                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                      if (m_characterController != null && RootManager.Instance != null)
                    {
                        m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;    
                    } 

                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                      if (m_characterController != null && RootManager.Instance != null)
                    {
                        m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;    
                    } 
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            // PIE pairings only freeze the pie and report the win; they neither rotate anything
            // nor change a pet's animWin.
            if (type_object == UserObject.ROOT_SHOP_VALUE.PIE)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    collision.gameObject.SetActive(false);
                    GameManager.instance.EffectWin(transform, false);
                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(this.gameObject.transform, false);
                }

                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            // A SMALLMISSBOSS leaves its own body alone, freezes the arriving pet, moves it beside
            // itself and plays the pose for that side.
            if (type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    CircleCollider2D collider2D_SmallMissBoss = this.gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_Cat = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissBoss);
                    SetAnim_XoaDau(collision.gameObject.transform);

                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Dog();
                    CircleCollider2D collider2D_SmallMissBoss = this.gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_Dog = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissBoss);
                    SetAnim_XoaDau(collision.gameObject.transform);

                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
            }

            // A CAGE freezes the arriving pet, rotates it upright, sets that pet's animWin and
            // then plays its own Long_Gone1 clip. RotationCharacter_New runs on the cage, so in
            // world 1 it plays no win clip at the end.
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAGE)
            {
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);

                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        if (RootManager.Instance != null)
                        {
                            m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                        }
                    }

                    Anim_Cage_Hidden();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(collision.gameObject);

                     CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        if (RootManager.Instance != null)
                        {
                            m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                        }
                    }

                    Anim_Cage_Hidden();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);

                }
            }

        }

        //Map 02
        else if (GameManager.instance.worldMap == WorldMap.WorldMap_2)
        {
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;

                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    Rigidbody2D otherPetBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (otherPetBody != null) otherPetBody.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;

                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    Rigidbody2D otherPetBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (otherPetBody != null) otherPetBody.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);

                    return;
                }
            }
        }

        //Map 03
        else if (GameManager.instance.worldMap == WorldMap.WorldMap_3)
        {
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Cake"))
                {
                    Sound_Cat();
                    // With checkPie false, RotationCharacter turns this pet to the cake's
                    // rotation, then sets the cake's x scale to -1 when the cake is to the pet's
                    // right and to 1 otherwise.
                    StartRotation(collision.gameObject, this.gameObject, false);
                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Cat", false);
                }

                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    Sound_Cat();
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    // isStatic keeps Update from making the body dynamic again, and turning the
                    // collider off means the pinned pet starts no further contacts.
                    isStatic = true;
                    collider2D_Object.enabled = false;
                    CircleCollider2D collider2D_Cat = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Cat", true);

                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cake"))
                {
                    Sound_Dog();
                    StartRotation(collision.gameObject, this.gameObject, false);
                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Dog", false);
                }

                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    isStatic = true;
                    collider2D_Object.enabled = false;
                    CircleCollider2D collider2D_Dog = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Dog", true);

                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.PIE)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    // Here this PIE is the target. The pet rotates to the pie's rotation, its x
                    // scale becomes -1 when the pie is to its left and 1 otherwise, and this pie's
                    // CharacterInfor gets SetPie_Ate when the rotation ends.
                    StartRotation(this.gameObject, collision.gameObject);
                    Sound_Cat();
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    GameManager.instance.Check_Win_WorldMap_3(this.gameObject.transform, "Character_Cat", false);
                }

                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    StartRotation(this.gameObject, collision.gameObject);
                    Sound_Dog();
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.Check_Win_WorldMap_3(this.gameObject.transform, "Character_Dog", false);
                }
            }
        }
    }

    /// <summary>
    /// Trigger colliders get the same rules as OnCollisionEnter2D, including the Ground loss and
    /// the per-world pairings; keep the two handlers in step when a rule changes.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver) return;

        if (collision.gameObject.CompareTag("Ground"))
        {
            GameManager.instance.Lose();
        }

        if (collision.gameObject.tag == "star")
        {
            Sound_Star();
            collision.gameObject.GetComponent<ItemsController>().Star_Fly_To_Top();
        }

        // As in the collision handler, layer-11 contacts only stop the periodic sound, and only
        // when the touched object's name differs from the last one.
        if (type_object == UserObject.ROOT_SHOP_VALUE.CAT && collision.gameObject.layer == 11 && cur_tag != collision.gameObject.name)
        {
            Sound_Cat();
            cur_tag = collision.gameObject.name;
        }
        if (type_object == UserObject.ROOT_SHOP_VALUE.DOG && collision.gameObject.layer == 11 && cur_tag != collision.gameObject.name)
        {
            Sound_Dog();
            cur_tag = collision.gameObject.name;
        }

        if (GameManager.instance.worldMap == WorldMap.WorldMap_1)
        {
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(this.gameObject);
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        m_characterController.Anim_Cage_Hidden();
                    }
                    else
                    {
                        collision.gameObject.SetActive(false);
                    }
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                    }
                    // Logs the win clip name chosen for this pet.
                    Debug.Log(animCharacter.animWin);

                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_Ball"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(this.gameObject);
                    GameManager.instance.EffectWin(transform, false);
                }



                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    CircleCollider2D collider2D_Cat = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }

                // Both pets freeze here; the other pet also receives this trigger and can run the
                // mirrored branch for the same contact.
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                    }
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }


            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(this.gameObject);
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        m_characterController.Anim_Cage_Hidden();
                    }
                    else
                    {
                        collision.gameObject.SetActive(false);
                    }
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                    }

                    GameManager.instance.EffectWin(transform, false);

                }
                if (collision.gameObject.CompareTag("Character_Ball"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(this.gameObject);
                    GameManager.instance.EffectWin(transform, false);

                }

                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    CircleCollider2D collider2D_Dog = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);
                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    if (RootManager.Instance != null)
                    {
                        animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                    }
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);

                }

            }
            // Same as the collision rules: a BALL deactivates the cage outright and only sets a
            // pet's animWin.
            if (type_object == UserObject.ROOT_SHOP_VALUE.BALL)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    collision.gameObject.SetActive(false);
                    GameManager.instance.EffectWin(transform, false);
                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }

                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    // The pet's own animWin is replaced, so its later win clip comes from the
                    // shared list entry at current_Anim.
                    if (m_characterController != null && RootManager.Instance != null)
                    {
                        m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;    
                    }
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null && RootManager.Instance != null)
                    {
                        m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;    
                    } 
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }

            if (type_object == UserObject.ROOT_SHOP_VALUE.PIE)
            {
                if (collision.gameObject.CompareTag("Character_Cage"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    collision.gameObject.SetActive(false);
                    GameManager.instance.EffectWin(transform, false);
                }
                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.EffectWin(this.gameObject.transform, false);
                }

                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            // The SMALLMISSBOSS itself is never frozen here; only the arriving pet's body becomes
            // static before Move_Cat_Dog tweens it.
            if (type_object == UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {

                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    CircleCollider2D collider2D_SmallMissBoss = this.gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_Cat = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissBoss);
                    SetAnim_XoaDau(collision.gameObject.transform);
                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Dog();
                    CircleCollider2D collider2D_SmallMissBoss = this.gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_Dog = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissBoss);
                    SetAnim_XoaDau(collision.gameObject.transform);

                    GameManager.instance.EffectWin(this.gameObject.transform, true);
                }

            }

            // Same cage rules as in the collision handler: the pet is frozen and rotated upright,
            // and the cage plays Long_Gone1.
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAGE)
            {
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);

                    CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        if (RootManager.Instance != null)
                        {
                            m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Dog.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Dog.current_Anim].animWin_World[1].animWin;
                        }
                    }

                    Anim_Cage_Hidden();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    Sound_Cat();
                    StartRotation_New(collision.gameObject);

                      CharacterController m_characterController = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterController != null)
                    {
                        if (RootManager.Instance != null)
                        {
                            m_characterController.animCharacter.animWin = RootManager.Instance.listDataAnimCharacter_Cat.listAnimCharacters[RootManager.Instance.listDataAnimCharacter_Cat.current_Anim].animWin_World[1].animWin;
                        }
                    }

                    Anim_Cage_Hidden();
                    GameManager.instance.EffectWin(collision.gameObject.transform, false);

                }
            }

        }

        //Map 02
        else if (GameManager.instance.worldMap == WorldMap.WorldMap_2)
        {
            // Repeats the world-2 pet pairing for triggers; the CAT branch returns right after
            // reporting.
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;

                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    Rigidbody2D otherPetBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (otherPetBody != null) otherPetBody.bodyType = RigidbodyType2D.Static;

                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;

                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    Sound_Cat();
                    Sound_Dog();
                    StartRotation_New(collision.gameObject);
                    StartRotation_New(this.gameObject);
                    Rigidbody2D otherPetBody = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (otherPetBody != null) otherPetBody.bodyType = RigidbodyType2D.Static;

                    GameManager.instance.EffectWin(collision.gameObject.transform, false);
                    return;
                }
            }
        }

        //Map 03
        else if (GameManager.instance.worldMap == WorldMap.WorldMap_3)
        {
            // Same world-3 rules as in the collision handler, with the same isStatic and collider
            // changes for a pinned pet.
            if (type_object == UserObject.ROOT_SHOP_VALUE.CAT)
            {
                if (collision.gameObject.CompareTag("Character_Cake"))
                {
                    Sound_Cat();
                    StartRotation(collision.gameObject, this.gameObject, false);
                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Cat", false);
                }

                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    Sound_Cat();
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    isStatic = true;
                    collider2D_Object.enabled = false;
                    CircleCollider2D collider2D_Cat = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Cat, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Cat", true);

                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.DOG)
            {
                if (collision.gameObject.CompareTag("Character_Cake"))
                {
                    Sound_Dog();
                    StartRotation(collision.gameObject, this.gameObject, false);
                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Dog", false);
                }

                if (collision.gameObject.CompareTag("Character_SmallMissBoss"))
                {
                    rigid2D.bodyType = RigidbodyType2D.Static;
                    Sound_Dog();
                    isStatic = true;
                    collider2D_Object.enabled = false;
                    CircleCollider2D collider2D_Dog = gameObject.GetComponent<CircleCollider2D>();
                    CircleCollider2D collider2D_SmallMissboss = collision.gameObject.GetComponent<CircleCollider2D>();

                    Move_Cat_Dog(collider2D_Dog, collider2D_SmallMissboss);

                    CharacterController m_characterControllerSmallMissboss = collision.gameObject.GetComponent<CharacterController>();
                    if (m_characterControllerSmallMissboss != null)
                        m_characterControllerSmallMissboss.SetAnim_XoaDau(transform);

                    GameManager.instance.Check_Win_WorldMap_3(collision.gameObject.transform, "Character_Dog", true);

                }
            }
            if (type_object == UserObject.ROOT_SHOP_VALUE.PIE)
            {
                if (collision.gameObject.CompareTag("Character_Cat"))
                {
                    StartRotation(this.gameObject, collision.gameObject);
                    Sound_Cat();
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;

                    GameManager.instance.Check_Win_WorldMap_3(this.gameObject.transform, "Character_Cat", false);
                }

                if (collision.gameObject.CompareTag("Character_Dog"))
                {
                    StartRotation(this.gameObject, collision.gameObject);
                    Sound_Dog();
                    Rigidbody2D _rigid = collision.gameObject.GetComponent<Rigidbody2D>();
                    if (_rigid != null) _rigid.bodyType = RigidbodyType2D.Static;
                    GameManager.instance.Check_Win_WorldMap_3(this.gameObject.transform, "Character_Dog", false);
                }
            }
        }
    }

    /// <summary>
    /// Plays the cat sound through SoundManager when one exists; only the periodic loop calls this.
    /// </summary>
    public void Sound_Cat_2()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.CAT, SoundManager.CAT, true);
    }
    public void Sound_Dog_2()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.DOG, SoundManager.DOG, true);
    }
    /// <summary>
    /// Plays nothing itself. Contact code calls it to stop the periodic sound loop started in
    /// SetDataAnimationCharacter, and nothing in this class restarts that loop afterwards.
    /// </summary>
    public void Sound_Cat()
    {
        if (coroutine_Sound != null)
        {
            StopCoroutine(coroutine_Sound);
            coroutine_Sound = null;
        }
    }
    /// <summary>
    /// Same as Sound_Cat: both stop the one loop held in coroutine_Sound, whatever the pet type.
    /// </summary>
    public void Sound_Dog()
    {
        if (coroutine_Sound != null)
        {
            StopCoroutine(coroutine_Sound);
            coroutine_Sound = null;
        }
    }
    /// <summary>
    /// Plays the star effect sound when a SoundManager exists.
    /// </summary>
    public void Sound_Star()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.PlaySound(SoundManager.TYPE_SOUND.EFFECT, SoundManager.STAR, false);
    }
    #region --- Effect --- 
    /// <summary>
    /// Turns objRoot toward target's rotation, then plays animWin on this controller, not on
    /// objRoot, and flips one scale. With checkPie true, objRoot's x scale becomes -1 when target
    /// is to its left. With checkPie false, target's x scale becomes -1 when target is to objRoot's
    /// right. SetPie_Ate goes to this controller's CharacterInfor when present; with checkPie
    /// false, only if target has a CharacterController.
    /// </summary>
    IEnumerator RotationCharacter(GameObject target, GameObject objRoot, bool checkPie = true)
    {
        int speed = 200;//Higher is faster
        while (objRoot.transform.rotation != target.transform.rotation)
        {
            // The step is 200 degrees times the frame time. At a 0.02 s physics step that is 4
            // degrees, so a 90 degree turn takes 23 steps, about 0.46 s. RotateTowards lands
            // exactly on the target, which ends the loop.
            float step = speed * Time.deltaTime; // Calculate distance to move

            yield return new WaitForFixedUpdate();
            objRoot.transform.rotation = Quaternion.RotateTowards(objRoot.transform.rotation, target.transform.rotation, step); // Move our position a step closer to the target.
        }

        // Matches OnWin: in world 1 a SMALLMISSBOSS keeps its pose.
        if (GameManager.instance.worldMap == WorldMap.WorldMap_1)
        {
            if (type_object != UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
            {
                this.SetAnimation(animCharacter.animWin, true, 0);
            }
        }
        else
        {
            this.SetAnimation(animCharacter.animWin, true, 0);
        }
        if (checkPie)
        {
            if (target.transform.position.x < objRoot.transform.position.x)
            {
                objRoot.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                objRoot.transform.localScale = Vector3.one;
            }
            if (characterInfor != null)
            {
                characterInfor.SetPie_Ate();
            }
        }
        else
        {
            if (target.transform.position.x > objRoot.transform.position.x)
            {
                target.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                target.transform.localScale = Vector3.one;
            }
            if (target.GetComponent<CharacterController>() != null && characterInfor != null)
            {
                characterInfor.SetPie_Ate();
            }
        }
    }

    /// <summary>
    /// Quay doi nguoi
    /// </summary>
    private void StartRotation(GameObject target, GameObject objRoot, bool checkPie = true)
    {
        // The coroutine runs on this component, so the rotation stops if this object is disabled,
        // even when objRoot is another object.
        StartCoroutine(RotationCharacter(target, objRoot, checkPie));
    }

    private void StartRotation_New(GameObject objRoot)
    {
        // Same ownership as StartRotation: the coroutine belongs to this object, not to objRoot.
        StartCoroutine(RotationCharacter_New(objRoot));
    }


    /// <summary>
    /// Turns objRoot back to zero rotation at the same 200 degrees per step, then plays animWin on
    /// this controller. In world 1, SMALLMISSBOSS and CAGE play nothing, so when a cage rotates a
    /// pet, the pet's clip is not started here.
    /// </summary>
    IEnumerator RotationCharacter_New(GameObject objRoot)
    {
        int speed = 200;//Higher is faster
        Quaternion target = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        while (objRoot.transform.rotation != target)
        {
            float step = speed * Time.deltaTime; // Calculate distance to move

            yield return new WaitForFixedUpdate();
            objRoot.transform.rotation = Quaternion.RotateTowards(objRoot.transform.rotation, target, step); // Move our position a step closer to the target.
        }
        if (GameManager.instance.worldMap == WorldMap.WorldMap_1)
        {
            if (type_object != UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS && type_object != UserObject.ROOT_SHOP_VALUE.CAGE)
            {
                this.SetAnimation(animCharacter.animWin, true, 0);
            }
        }
        else
        {
            this.SetAnimation(animCharacter.animWin, true, 0);
        }
    }

    /// <summary>
    /// Hides the flat sprite, activates the skeleton object and plays Long_Gone1 once with looping
    /// off. Without a skeleton, SetAnimation returns at once, so nothing visible changes.
    /// </summary>
    public void Anim_Cage_Hidden()
    {
        if (m_skeletonAnimation != null)
        {
            spriteRenderer.enabled = false;
            m_skeletonAnimation.gameObject.SetActive(true);
        }
        string _animName = "Long_Gone1";
        this.SetAnimation(_animName, false, 0);
    }
    /// <summary>
    /// Di chuyển nhân vật sang cạnh smallbossgirl
    /// </summary>
    /// <param name="objMove">Nhân vật di chuyển</param>
    /// <param name="smallbossgirl">Nhân vật đứng yên</param>
    public void Move_Cat_Dog(CircleCollider2D objMove, CircleCollider2D smallbossgirl)
    {
        // Chooses the side from GameManager's shared direction flags. If isLeft is already set,
        // the pet goes right and isRight is set; if only isRight is set, it goes left and isLeft
        // is set; otherwise it stays on the side it is already on. A second pet is therefore
        // placed opposite the first. The offset is both unscaled radii plus 0.1: a SmallMissBoss
        // at x 0 with radius 0.5 and a pet radius of 0.4 give x 1.0 or -1.0, at the
        // SmallMissBoss's y.
        Vector2 newPos = Vector2.zero;

        if (GameManager.instance.directionCharacter.isLeft == true)
        {
            newPos = new Vector2(smallbossgirl.gameObject.transform.position.x + smallbossgirl.radius + objMove.radius + 0.1f, smallbossgirl.gameObject.transform.position.y);
            GameManager.instance.directionCharacter.isRight = true;
        }
        else if (GameManager.instance.directionCharacter.isRight == true)
        {
            newPos = new Vector2(smallbossgirl.gameObject.transform.position.x - smallbossgirl.radius - objMove.radius - 0.1f, smallbossgirl.gameObject.transform.position.y);
            GameManager.instance.directionCharacter.isLeft = true;
        }
        else
        {
            if (objMove.gameObject.transform.position.x > smallbossgirl.gameObject.transform.position.x)
            {
                newPos = new Vector2(smallbossgirl.gameObject.transform.position.x + smallbossgirl.radius + objMove.radius + 0.1f, smallbossgirl.gameObject.transform.position.y);
                GameManager.instance.directionCharacter.isRight = true;
            }
            else
            {
                newPos = new Vector2(smallbossgirl.gameObject.transform.position.x - smallbossgirl.radius - objMove.radius - 0.1f, smallbossgirl.gameObject.transform.position.y);
                GameManager.instance.directionCharacter.isLeft = true;
            }
        }

        DelayMove(objMove.gameObject, smallbossgirl.gameObject, newPos);
    }
    /// <summary>
    /// Sets the mover's animWin to "World3B" and plays it unless the mover is a SMALLMISSBOSS.
    /// Because Update stops changing the animation while animWin plays, that pose holds. The mover
    /// then slides to newPos in 0.5 s with a linear DOTween ease, and on completion
    /// RotationCharacter turns it to the SmallMissBoss's rotation with checkPie true.
    /// </summary>
    private void DelayMove(GameObject objMove, GameObject target, Vector2 newPos)
    {
        CharacterController characterController = objMove.GetComponent<CharacterController>();

        if (characterController != null)
        {
            if (characterController.type_object != UserObject.ROOT_SHOP_VALUE.SMALLMISSBOSS)
            {
                characterController.animCharacter.animWin = "World3B";
                characterController.SetAnimation(characterController.animCharacter.animWin, true, 0);
            }
        }

        // The tween moves the transform directly. Every caller has already made the mover's body
        // static, so physics does not pull it away during the move.
        objMove.transform.DOMove(newPos, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            StartRotation(target.gameObject, objMove.gameObject);
        });
    }
    #endregion ----

    /// <summary>
    /// Unity stores the int value of this enum in scenes and prefabs, so changing the numbers
    /// changes what saved objects select.
    /// </summary>
    public enum TYPE_PHYSIC
    {
        PHYSIC = 0,
        STATIC = 1
    }
}
