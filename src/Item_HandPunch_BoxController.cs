/*
 * When this box hits a body tagged as one of the listed characters, it replaces that body's
 * velocity with a push away from the punch controller's target bone, at forcePunch speed.
 */
using UnityEngine;
using Spine.Unity;

public class Item_HandPunch_BoxController : MonoBehaviour
{
    public Item_HandPunch_Controller item_HandPunch;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Character_Ball"
            || collision.gameObject.tag == "Character_Cat"
            || collision.gameObject.tag == "Character_Cage"
            || collision.gameObject.tag == "Character_Cake"
            || collision.gameObject.tag == "Character_Cat"
            || collision.gameObject.tag == "Character_Dog")
        {
            var rigid = collision.gameObject.GetComponent<Rigidbody2D>();
            // Normalizing makes the speed equal forcePunch whatever the distance. A body exactly
            // at the bone gets a zero direction and is stopped. The bone is only set once the
            // controller's Start has run.
            var direction = collision.gameObject.transform.position - item_HandPunch.targetBone.GetWorldPosition(item_HandPunch.skeletonAnimation.transform);
            direction.Normalize();
            rigid.velocity = direction * item_HandPunch.forcePunch;
        }
    }
}
