/*
 * Drives a level item's behaviour from type_object. OnEnable sets it up once per enable: it
 * applies the physics material to its colliders and starts looping DOTween spins or moves, a
 * conveyor's surface speed or a wood hinge motor. FixedUpdate then switches body types and applies
 * torque each physics step, using GameManager.instance.firstDraw to decide whether items are still
 * held. Trigger and collision handlers do nothing once the game is won or over. Otherwise they
 * call Lose when a tagged character touches a laser, saw, fire or thorn, or hand it to
 * transferportManager when isTranferport_In is set. Stars fly to GameManager's target in a
 * coroutine.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class ItemsController : MonoBehaviour
{

    /// <summary>
    /// Setup or per-step branches exist only for PHYSICS, CONVERYOR_BELT, SAW, THORN, STATIC and
    /// WOOD. LASER, SAW, FIRE and THORN end the game on contact, and STAR is the only type
    /// Star_Fly_To_Top acts on.
    /// </summary>
    public enum TYPE_ITEM_OBJECT
    {
        NODE,
        PHYSICS, // Vuông, Thanh dai, Chũ T
        CONVERYOR_BELT, // Băng truyền 
        TRANFESPORT_PORT,
        SAW,
        LASER,
        FIRE, //Lửa
        THORN, // Gai
        STAR, //Ngôi sao
        STATIC,
        WOOD
    }
    /// <summary>
    /// Read only when type_object is WOOD. ROTATION gets torque, PHYSIC and EVENLY become Dynamic
    /// once released, EVENLY also gets a hinge motor, and NONE and STATIC add nothing.
    /// </summary>
    public enum TYPE_WOOD
    {
        NONE,
        ROTATION,
        STATIC,
        PHYSIC,
        EVENLY
    }
    public TYPE_WOOD type_wood;
    public TYPE_ITEM_OBJECT type_object;
    // Dùng cho những OBject di chuyển [Khối Lượng]
    [Header("Dùng cho những OBject di chuyển [Khối Lượng]")]
    public float mass = 1f;
    /// <summary>
    /// Fetched in OnEnable and used without a null check by the STATIC circle, PHYSICS and WOOD
    /// paths, so those items need a Rigidbody2D on the same object.
    /// </summary>
    private Rigidbody2D rigidItem;

    // Tỉ lệ Độ nảy khi va chạm
    [Header("Độ nảy (Bounciness)")]
    public float bounciness_object;

    // Ma sát
    [Header("Ma sát (Friction)")]
    public float friction_object = 0.4f;
    /// <summary>
    /// OnEnable overwrites this material's bounciness and friction with this item's values before
    /// assigning it to every collider here.
    /// </summary>
    public PhysicsMaterial2D physicsMaterial2D_Object;
    /// <summary>
    /// Filled in OnEnable with every Collider2D on this object.
    /// </summary>
    [HideInInspector] public Collider2D[] arr_collider2D_Object;
    // Dùng cho thanh gỗ di chuyển đều (Evenly)
    
    public GameObject pivot;
    /// <summary>
    /// Used only for EVENLY wood; pivot's local position becomes its anchor.
    /// </summary>
    public HingeJoint2D m_hingeJoint2D;
    [Header("Dùng cho thanh gỗ di chuyển đều (Evenly)")]
    public float m_motorSpeed = 100f;
    public float m_maxMotorTorque = 10f;




    /// <summary>
    /// Transforms spun by a conveyor belt in the direction chosen by isConveryorLeft.
    /// </summary>
    public Transform[] dataWheel;
    /// <summary>
    /// For conveyor belts OnEnable replaces this with GetComponent, so an Inspector value is not
    /// kept for that type.
    /// </summary>
    public SurfaceEffector2D surfaceEffector2D;
    // Dùng cho cột di chuyển 
    [Header("Dùng cho cột di chuyển ")]
    public float speed = 1f;
    [Header("Tốc độ của SAW ")]
    public float speedSaw = 1f;

    [Header("Dùng cho TransferPort ")]
    public bool isConveryorLeft;

    // Dùng cho đường kính di chuyển
    [Header("Đường kính di chuyển")]
    public float diameter = 2f;
    // Thời gian di chuyển
    [Header("Thời gian di chuyển")]
    public float timeMove = 2f;
    // Dùng cho Cổng chuyển 
    [Header("Dùng cho Cổng chuyển ")]
    public bool isTranferport_In;

    /// <summary>
    /// Receives each tagged character that touches this item while isTranferport_In is set.
    /// </summary>
    public TransferportManager transferportManager;



    // Dùng cho chông di chuyển 
    [Header("Dùng cho chông di chuyển")]
    public bool moveX;
    /// <summary>
    /// Read only when moveX is false, so moveX wins if both are set.
    /// </summary>
    public bool moveY;


    // Dùng cho khối tròn di chuyển 
    [Header("Dùng cho khối tròn di chuyển")]
    public bool isCircle;
    /// <summary>
    /// True applies positive torque and false negative wherever a circle or ROTATION wood is spun.
    /// For EVENLY wood, true makes the motor speed negative.
    /// </summary>
    public bool bool_NCKDH;  // Quay Chiều Kim Đồng Hồ
    /// <summary>
    /// For PHYSICS circles, FixedUpdate switches this body from Kinematic to Dynamic once firstDraw
    /// is true.
    /// </summary>
    public Rigidbody2D rigidbody2D_TamXoay;

    /// <summary>
    /// Kept so a new fly request stops the previous coroutine first.
    /// </summary>
    private Coroutine coroutineDelay;

    /// <summary>
    /// Set when the flight starts, after which Star_Fly_To_Top does nothing.
    /// </summary>
    public bool isFly;

    public bool isStatic2Direction;

    [Header("Quay tu dong")]
    public bool isAutoRotation;


    /// <summary>
    /// Setup lives here rather than in Start, so it runs again each time the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        // Every collider on the object is collected so all of them get the same material.
        arr_collider2D_Object = GetComponents<Collider2D>();
        rigidItem = GetComponent<Rigidbody2D>();

        // Đổi MartetialMaterial
        if (arr_collider2D_Object != null && physicsMaterial2D_Object != null && arr_collider2D_Object.Length > 0)
        {
            // These writes change the material object itself, so anything else referencing it gets
            // the same values.
            physicsMaterial2D_Object.bounciness = bounciness_object;
            physicsMaterial2D_Object.friction = friction_object;
            for (int i = 0; i < arr_collider2D_Object.Length; i++)
            {
                arr_collider2D_Object[i].sharedMaterial = physicsMaterial2D_Object;
            }
        }


        // Cho phép Item ConveyBelt chuyển động


        if (type_object == TYPE_ITEM_OBJECT.PHYSICS)
        {
            if (isCircle)
            {
                if (!isConveryorLeft)
                {
                    // Each loop turns 355 degrees and Incremental starts the next loop where the
                    // last ended, giving a continuous spin. At speed 1 a loop lasts 1/(10*1) = 0.1
                    // s, and doubling speed halves that.
                    transform.DORotate(new Vector3(0, 0, 355), 1 / (10 * speed), RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
                }
                else
                {
                    // The negated angle spins the other way at the same rate.
                    transform.DORotate(-(new Vector3(0, 0, 355)), 1 / (10 * speed), RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
                }
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.CONVERYOR_BELT)
        {
            surfaceEffector2D = GetComponent<SurfaceEffector2D>();
            if (!isConveryorLeft)
            {
                for (int i = 0; i < dataWheel.Length; i++)
                {

                    // A wheel loop lasts 1/(100*speed), e.g. 0.01 s per 355 degrees at speed 1.
                    // Linear ease keeps the spin even across loop joins.
                    dataWheel[i].DORotate(new Vector3(0, 0, 355), 1 / (100 * speed), RotateMode.Fast).SetEase(Ease.Linear)
                           .SetLoops(-1, LoopType.Incremental);
                }

                if (surfaceEffector2D != null)
                {
                    // Belt surface speed is 10*speed, e.g. 10 at speed 1; the left branch negates
                    // it to carry bodies the other way.
                    surfaceEffector2D.speed = (10 * speed);
                }


            }
            else
            {
                for (int i = 0; i < dataWheel.Length; i++)
                {
                    dataWheel[i].DORotate(-(new Vector3(0, 0, 355)), 1 / (100 * speed), RotateMode.Fast).SetEase(Ease.Linear)
                           .SetLoops(-1, LoopType.Incremental);
                }

                if (surfaceEffector2D != null)
                {
                    surfaceEffector2D.speed = -(10 * speed);
                }
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.SAW)
        {
            // Same spin as the circle branch: 0.1 s per 355 degrees at speed 1.
            transform.DORotate(new Vector3(0, 0, 355), 1 / (10 * speed), RotateMode.Fast).SetLoops(-1, LoopType.Incremental);
        }
        else if (type_object == TYPE_ITEM_OBJECT.THORN)
        {
            if (moveX)
            {
                // The target lies diameter units from the current spot, and Yoyo with -1 loops
                // goes there and back forever. For example, it runs from x=0 to x=2 in 2 s, then
                // back, with diameter 2 and timeMove 2.
                float x = transform.position.x + diameter;
                mySequence = DOTween.Sequence();
                mySequence.Append(transform.DOMoveX(x, timeMove).SetEase(Ease.Linear))
                    .SetLoops(-1, LoopType.Yoyo);
            }
            else if (moveY)
            {
                // Same back-and-forth as the X branch, measured along Y.
                float y = transform.position.y + diameter;
                mySequence = DOTween.Sequence();
                mySequence.Append(transform.DOMoveY(y, timeMove).SetEase(Ease.Linear))
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }

        else if (type_object == TYPE_ITEM_OBJECT.STATIC)
        {
            if (isCircle)
            {
                // A STATIC circle becomes Dynamic at once, unlike PHYSICS items that wait for
                // firstDraw; FixedUpdate then spins it every step.
                rigidItem.bodyType = RigidbodyType2D.Dynamic;
                rigidItem.mass = mass;
                rigidItem.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.WOOD)
        {
            if (type_wood == TYPE_WOOD.EVENLY)
            {

                m_hingeJoint2D.useMotor = true;
                // JointMotor2D is a value type, so the motor is copied, edited and assigned back
                // to the joint; editing the property's fields in place would not compile.
                JointMotor2D motor = m_hingeJoint2D.motor;
                if (bool_NCKDH)
                {
                    motor.motorSpeed = -(m_motorSpeed);
                }
                else
                {
                    motor.motorSpeed = m_motorSpeed;
                }
                motor.maxMotorTorque = m_maxMotorTorque;
                m_hingeJoint2D.motor = motor;
                // The anchor is in the joint's local space, so the pivot's local position places
                // the hinge.
                m_hingeJoint2D.anchor = new Vector2(pivot.transform.localPosition.x, pivot.transform.localPosition.y);
            }
        }
    }
    /// <summary>
    /// Each call adds one more subscription, and OnReplay_Game then runs once per subscription.
    /// Unfollow_Event removes one.
    /// </summary>
    public void Follow_Event()
    {
        GameManager.event_OnReplay += OnReplay_Game;
    }

    public void Unfollow_Event()
    {
        GameManager.event_OnReplay -= OnReplay_Game;
    }

    /// <summary>
    /// Pauses every DOTween tween in the game, not only this item's.
    /// </summary>
    public void OnReplay_Game()
    {
        DOTween.PauseAll();
    }

    /// <summary>
    /// Acts only for ROTATION wood: it makes the body Dynamic and adds torque scaled by
    /// Time.deltaTime. Inside FixedUpdate that is the fixed step, so speed 1 and a 0.02 s step give
    /// 0.02 per call.
    /// </summary>
    public void AddForce_Wood()
    {
        if (type_wood == TYPE_WOOD.ROTATION)
        {
            if (bool_NCKDH)
            {
                rigidItem.bodyType = RigidbodyType2D.Dynamic;
                rigidItem.AddTorque(speed * Time.deltaTime);
            }
            else
            {
                rigidItem.bodyType = RigidbodyType2D.Dynamic;
                rigidItem.AddTorque(-speed * Time.deltaTime);
            }
        }
    }



    private void FixedUpdate()
    {
        // Until GameManager.instance.firstDraw is true, PHYSICS circles already spin while other
        // PHYSICS bodies are held Kinematic. After that, the bodies are released.
        if (type_object == TYPE_ITEM_OBJECT.PHYSICS)
        {
            if (!GameManager.instance.firstDraw)
            {
                if (isCircle)
                {
                    if (bool_NCKDH)
                        rigidItem.AddTorque(speed * Time.deltaTime);
                    else
                        rigidItem.AddTorque(-speed * Time.deltaTime);
                }
                else
                {
                    // Set again every step, so a non-circle PHYSICS item cannot move before
                    // firstDraw.
                    rigidItem.bodyType = RigidbodyType2D.Kinematic;
                }
            }
            else
            {
                // The Kinematic check makes this setup run once, on the first step after
                // firstDraw; later steps find the body already Dynamic.
                if (rigidItem.bodyType == RigidbodyType2D.Kinematic)
                {
                    rigidItem.bodyType = RigidbodyType2D.Dynamic;
                    rigidItem.mass = mass;
                    rigidItem.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                    rigidItem.gravityScale = 1.25f;
                }

                if (isCircle)
                {
                    // Mở tâm xoay
                    if (rigidbody2D_TamXoay != null && rigidbody2D_TamXoay.bodyType == RigidbodyType2D.Kinematic)
                    {
                        // The same Kinematic check releases the pivot body once, after firstDraw.
                        rigidbody2D_TamXoay.bodyType = RigidbodyType2D.Dynamic;
                    }

                    if (bool_NCKDH)
                        rigidItem.AddTorque(speed * Time.deltaTime);
                    else
                        rigidItem.AddTorque(-speed * Time.deltaTime);
                }
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.WOOD)
        {
            // isAutoRotation lets wood act before firstDraw; without it, wood waits.
            if (GameManager.instance.firstDraw || isAutoRotation)
            {
                if (type_wood == TYPE_WOOD.ROTATION)
                {
                    AddForce_Wood();
                }
                else if (type_wood == TYPE_WOOD.PHYSIC || type_wood == TYPE_WOOD.EVENLY)
                {
                    // Body type, mass and detection mode are set again on every step while the
                    // condition holds.
                    rigidItem.bodyType = RigidbodyType2D.Dynamic;
                    rigidItem.mass = mass;
                    rigidItem.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                }
            }

        }
        else if (type_object == TYPE_ITEM_OBJECT.STATIC)
        {
            // STATIC circles spin every step whether or not firstDraw is set.
            if (isCircle)
            {
                if (bool_NCKDH)
                    rigidItem.AddTorque(speed * Time.deltaTime);
                else
                    rigidItem.AddTorque(-speed * Time.deltaTime);
            }
        }

    }

    /// <summary>
    /// Action bay lên đích 
    /// </summary>
    public void Star_Fly_To_Top()
    {
        // Only STAR items fly, and only before isFly is set.
        if (type_object == TYPE_ITEM_OBJECT.STAR)
        {
            if (!isFly)
            {
                transform.position = new Vector2(transform.position.x, transform.position.y);
                if (coroutineDelay != null)
                {
                    StopCoroutine(coroutineDelay);
                }
                coroutineDelay = StartCoroutine(DelayFly());
            }
        }
    }
    IEnumerator DelayFly()
    {
        // Set first, so calls made during the flight are ignored and IncreaseStar runs once per
        // star.
        isFly = true;
        GameManager.instance.IncreaseStar();
        // The target is read once; later moves of targetStar do not change the destination.
        Vector2 targetPosition = GameManager.instance.targetStar.position;
        float elapsedTime = 0;
        float distanceToTarget = Vector2.Distance(transform.position, targetPosition);
        // Runs at least one second and until the star is within 0.1 units; the distance is
        // measured before each move.
        while (elapsedTime < 1 || distanceToTarget >= 0.1f)
        {
            elapsedTime += Time.deltaTime;
            distanceToTarget = Vector2.Distance(transform.position, targetPosition);
            // The fraction elapsedTime/3 grows each step, so the star closes a larger share of the
            // remaining gap each time, e.g. about a third at 1 s. From 3 s the fraction reaches 1
            // and the star lands on the target, so the flight ends within about 3 s.
            transform.position = Vector3.Lerp(transform.position, targetPosition, elapsedTime / 3); // Phương Thức Lerp 
            yield return new WaitForFixedUpdate();
        }

        // Deactivating stops this coroutine from resuming, but the code down to the next yield
        // still runs, so ShowStar is called.
        gameObject.SetActive(false);
        // Chạy animation nhặt ngôi sao 
        GameManager.instance.ShowStar();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // After a win or game over, contacts change nothing, so Lose is not called again.
        if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver)
        {
            return;
        }
        // Checked apart from the type branches that follow, so both can apply to one item.
        if (isTranferport_In)
        {
            if (collision.tag == "Character_Ball" || collision.tag == "Character_Cat" || collision.tag == "Character_Cage" || collision.tag == "Character_Cake" || collision.tag == "Character_Cat" || collision.tag == "Character_Dog")
            {
                // Shrinks the character to zero over 0.25 s, and only then hides it and hands it
                // over, so the manager receives an inactive object.
                collision.transform.DOScale(Vector3.zero, 0.25f).OnComplete(() =>
                {
                    collision.gameObject.SetActive(false);
                    transferportManager.PullToTransferport(collision.gameObject);
                });
            }
        }
        if (type_object == TYPE_ITEM_OBJECT.LASER)
        {
            // Laser, saw and fire contacts hide the character and call Lose.
            if (collision.tag == "Character_Ball" || collision.tag == "Character_Cat" || collision.tag == "Character_Cage" || collision.tag == "Character_Cake" || collision.tag == "Character_Cat" || collision.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.SAW)
        {
            if (collision.tag == "Character_Ball" || collision.tag == "Character_Cat" || collision.tag == "Character_Cage" || collision.tag == "Character_Cake" || collision.tag == "Character_Cat" || collision.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.FIRE)
        {
            if (collision.tag == "Character_Ball" || collision.tag == "Character_Cat" || collision.tag == "Character_Cage" || collision.tag == "Character_Cake" || collision.tag == "Character_Cat" || collision.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.THORN)
        {
            if (collision.tag == "Character_Ball" || collision.tag == "Character_Cat" || collision.tag == "Character_Cage" || collision.tag == "Character_Cake" || collision.tag == "Character_Cat" || collision.tag == "Character_Dog")
            {
                // Thorns leave the character active but pause every tween, thorn movement
                // included, before Lose.
                Debug.Log("DOTween.PauseAll();");
                DOTween.PauseAll();
                GameManager.instance.Lose();
            }
        }
    }
    /// <summary>
    /// Mirrors the trigger handler for solid contacts, reading tags from collision.gameObject.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (GameManager.instance.stateGame == StateGame.Win || GameManager.instance.stateGame == StateGame.GameOver)
        {
            return;
        }
        if (isTranferport_In)
        {
            if (collision.gameObject.tag == "Character_Ball" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Cage" || collision.gameObject.tag == "Character_Cake" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Dog")
            {
                collision.transform.DOScale(Vector3.zero, 0.25f).OnComplete(() =>
                {
                    collision.gameObject.SetActive(false);
                    transferportManager.PullToTransferport(collision.gameObject);


                });
            }
        }
        if (type_object == TYPE_ITEM_OBJECT.LASER)
        {
            if (collision.gameObject.tag == "Character_Ball" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Cage" || collision.gameObject.tag == "Character_Cake" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.SAW)
        {
            if (collision.gameObject.tag == "Character_Ball" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Cage" || collision.gameObject.tag == "Character_Cake" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.FIRE)
        {
            if (collision.gameObject.tag == "Character_Ball" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Cage" || collision.gameObject.tag == "Character_Cake" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Dog")
            {
                collision.gameObject.SetActive(false);
                GameManager.instance.Lose();
            }
        }
        else if (type_object == TYPE_ITEM_OBJECT.THORN)
        {
            if (collision.gameObject.tag == "Character_Ball" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Cage" || collision.gameObject.tag == "Character_Cake" || collision.gameObject.tag == "Character_Cat" || collision.gameObject.tag == "Character_Dog")
            {
                Debug.Log("DOTween.PauseAll();");
                DOTween.PauseAll();
                GameManager.instance.Lose();
            }
        }
    }


    /// <summary>
    /// Set only for THORN items moving on X or Y; it holds the endless back-and-forth sequence.
    /// </summary>
    public Sequence mySequence;


}
