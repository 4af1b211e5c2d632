// The host API's physics part (the stand-in's own, not Unity's): the physics stand-in solves no
// contacts, so the host says when objects touch and the messages go out as Unity's physics sends them.
namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Two objects collide: each gets OnCollisionEnter2D with a Collision2D describing the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Collision2D toA = new Collision2D(b), toB = new Collision2D(a);
            if (a && a.activeInHierarchy) a.SendMessage("OnCollisionEnter2D", toA, SendMessageOptions.DontRequireReceiver);
            if (b && b.activeInHierarchy) b.SendMessage("OnCollisionEnter2D", toB, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>A 2D collider enters target's trigger: target gets OnTriggerEnter2D(other).</summary>
        public static void Trigger(GameObject target, Collider2D other)
        {
            if (target && target.activeInHierarchy) target.SendMessage("OnTriggerEnter2D", other, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>A 3D collider enters target's trigger: target gets OnTriggerEnter(other).</summary>
        public static void Trigger(GameObject target, Collider other)
        {
            if (target && target.activeInHierarchy) target.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
