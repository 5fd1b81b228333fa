/*
 * Holds the shared ship state: HP, shield, destination, speed and the collision damage multiplier.
 * A collision deducts damage from the two bodies' speed difference times the multiplier, and
 * reaching 0 HP calls the virtual Die, which here only logs.
 */
using UnityEngine;

public class Ship : MonoBehaviour
{
    public int m_HP = 3;
    public int m_Shield;
    public Vector2 m_Dest;
    public float m_Speed = 10f;
    public float m_DamageMutiplier = 10f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void TakeDamages(Collision2D coll)
    {
        // The default multiplier of 10 turns a 0.25 speed difference into 2 damage after
        // truncation.
        int damages = (int)(Mathf.Abs(coll.rigidbody.velocity.magnitude - coll.otherRigidbody.velocity.magnitude) * m_DamageMutiplier);
        m_HP -= damages;
        if (m_HP <= 0)
            Die();
    }

    public virtual void Die()
    {
        Debug.Log("SHIP");
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        TakeDamages(coll);
    }
}
