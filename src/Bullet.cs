/*
 * Drives one projectile: Start gives it a single push along m_Dir, and FixedUpdate destroys it
 * once it leaves the centred play area from GameManager. While the player's gravity is on, it also
 * turns it toward the player object and pushes it that way. On a collision, touching "Earth"
 * destroys it at once; anything else costs HP based on the two bodies' speed difference.
 */
using UnityEngine;

public enum BulletType
{
    Default,
    Laser,
    Multi,
    Rebound,
}

public class Bullet : MonoBehaviour
{
    public BulletType m_BulletType;
    public float m_Rate = 0.1f;
    public int m_Damage = 5;
    public float m_Speed = 3f;
    public float m_GravitySpeed = 15f;
    public Vector2 m_Dir;
    public int m_HP = 10;
    public float m_DamageMutiplier = 1f;
    PlayerShip m_GravityPoint;
    GameManager m_GameManager;
    
    // Start is called before the first frame update
    void Start()
    {
        m_GravityPoint = GameObject.Find("Player").GetComponent<PlayerShip>();
        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The force is applied only here, once; EnemyShip.Fire sets m_Dir before this Start runs.
        GetComponent<Rigidbody2D>().AddForce(m_Dir * m_Speed);
    }
    private void FixedUpdate()
    {
        // The play area is centred on the origin and uses integer halves. For example, m_MaxWidth
        // 3840 keeps x within -1920..1920.
        if (transform.position.x < -(m_GameManager.m_MaxWidth / 2) ||
            transform.position.x > (m_GameManager.m_MaxWidth / 2) ||
            transform.position.y < -(m_GameManager.m_MaxHeight / 2) ||
            transform.position.y > (m_GameManager.m_MaxHeight / 2))
        {
            Die();
        }
        if (m_GravityPoint.gravityActivated)
            ApplyGravity();
    }

    public void ApplyGravity()
    {
        Vector2 direction = GameObject.Find("Player").GetComponent <RectTransform>().position - GetComponent<RectTransform>().position;
        // Turning the z angle to the player's bearing points transform.right at the player, so the
        // push below heads toward it.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        GetComponent<RectTransform>().eulerAngles = new Vector3(GetComponent<RectTransform>().eulerAngles.x, GetComponent<RectTransform>().eulerAngles.y, angle);
        GetComponent<Rigidbody2D>().AddForce(GetComponent<RectTransform>().right * m_GravitySpeed);
    }

    void TakeDamages(Collision2D coll)
    {
        // Direction is ignored, so equal speeds deal 0 damage. For example, speeds 4 and 1 with
        // multiplier 1 give 3, and the int cast truncates 2.9 to 2.
        int damages = (int) (Mathf.Abs(coll.rigidbody.velocity.magnitude - coll.otherRigidbody.velocity.magnitude) * m_DamageMutiplier);
        m_HP -= damages;
        if (m_HP <= 0)
            Die();
    }

    void Die()
    {
        Destroy(this.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "Earth")
        {
            Die();
            return;
        }
        TakeDamages(coll);
    }
}
