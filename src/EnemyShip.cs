/*
 * Runs one enemy ship. On start it faces the player and pushes once toward m_Dest. Each physics
 * step it tints from white to red as HP falls, dies outside the play area, re-aims and optionally
 * gets pulled toward the player, and fires an Asteroid on a fixed period. Die plays the explosion
 * sound and removes the ship from WavesManager's current wave before destroying it. HP, speed,
 * destination and the damage multiplier come from Ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyShip : Ship
{
    public BulletType m_BulletType;
    public float m_GravitySpeed = 15f;
    public float m_FireDelay = 2f;
    public float m_FireDuration = 0.5f;
    public Vector2 m_Origin;
    PlayerShip m_GravityPoint;
    /// <summary>
    /// Set in Start and on each shot; it drives both the aim timer and the fire timer.
    /// </summary>
    float m_LastFire;
    bool m_OnFire = false;
    float m_MaxLife;
    Color m_SpriteColor;
    GameManager m_GameManager;
    audioManager m_AudioManager;

    // Start is called before the first frame update
    void Start()
    {
        m_LastFire = Time.time;
        m_GravityPoint = GameObject.Find("Player").GetComponent<PlayerShip>();
        Vector2 direction = GameObject.Find("Player").GetComponent<RectTransform>().position - GetComponent<RectTransform>().position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        GetComponent<RectTransform>().eulerAngles = new Vector3(GetComponent<RectTransform>().eulerAngles.x, GetComponent<RectTransform>().eulerAngles.y, angle);

        Vector2 trajectDir = (Vector2)transform.position - m_Dest;
        // The force equals (m_Dest - position) * m_Speed and is applied once. For example, (0,590)
        // heading to (0,0) at speed 10 gets (0,-5900).
        GetComponent<Rigidbody2D>().AddForce(-trajectDir * m_Speed);

        m_GameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        m_AudioManager = GameObject.Find("AudioManager").GetComponent<audioManager>();

        // Stored as float so the tint below divides by the starting HP.
        m_MaxLife = m_HP;
    }

    private void FixedUpdate()
    {
        // For example, with max 3 and HP 1, green and blue are 1 - 2/3 ≈ 0.33, giving a reddish
        // tint.
        GetComponent<Image>().color = new Color(1, 1 - ((m_MaxLife - m_HP) * (1f / m_MaxLife)), 1 - ((m_MaxLife - m_HP) * (1f / m_MaxLife)));

        if (transform.position.x < -(m_GameManager.m_MaxWidth / 2) ||
            transform.position.x > (m_GameManager.m_MaxWidth / 2) ||
            transform.position.y < -(m_GameManager.m_MaxHeight / 2) ||
            transform.position.y > (m_GameManager.m_MaxHeight / 2))
        {
            Die();
        }

        // With the defaults 0.5 and 2, the heading holds for 0.5 s after a shot, then tracks the
        // player each step until the shot at 2 s.
        if (Time.time - m_LastFire > m_FireDuration)
        {
            Vector2 direction = GameObject.Find("Player").GetComponent<RectTransform>().position - GetComponent<RectTransform>().position;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            GetComponent<RectTransform>().eulerAngles = new Vector3(GetComponent<RectTransform>().eulerAngles.x, GetComponent<RectTransform>().eulerAngles.y, angle);
            if (m_GravityPoint.gravityActivated)
                ApplyGravity();
        }

        if (Time.time - m_LastFire > m_FireDelay)
        {
            Fire();
        }
    }

    public void ApplyGravity()
    {
        GetComponent<Rigidbody2D>().AddForce(GetComponent<RectTransform>().right * m_GravitySpeed);
    }

    public virtual void Die()
    {
        // Removing the ship from the wave list is what lets WavesManager.LaunchWaves advance to
        // the next wave.
        m_AudioManager.Explosion();
        GameObject.Find("Canvas").GetComponent<WavesManager>().RemoveShip(this);
        Destroy(this.gameObject);
    }

    void TakeDamages(Collision2D coll)
    {
        int damages = (int)(Mathf.Abs(coll.rigidbody.velocity.magnitude - coll.otherRigidbody.velocity.magnitude) * m_DamageMutiplier);
        m_HP -= damages;
        if (m_HP <= 0)
        {
            Die();
        }
        else
        {
            // The collision sound plays only when the ship survives the hit.
            m_AudioManager.Collision();
        }
    }
    void Fire()
    {
        // The timer resets before the load, so a failed load still waits a full m_FireDelay before
        // the next try.
        m_LastFire = Time.time;
        m_OnFire = true;

        var prefab = Resources.Load("Prefabs/Asteroid") as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Can't find the prefab named Asteroid");
            return;
        }
        var bullet = GameObject.Instantiate(prefab);
        Bullet script = bullet.GetComponent<Bullet>();
        if (script == null)
        {
            Debug.LogError("The EnemyShip script is not present on the prefab named Asteroid");
            return;
        }
        // Parenting under "Enemies" keeps bullets counted by WavesManager's final wait and cleared
        // when that container is destroyed.
        bullet.transform.SetParent(GameObject.Find("Enemies").transform);
        bullet.transform.position = transform.GetChild(0).position;
        bullet.transform.localScale = Vector2.one * 0.25f;
        // Bullet multiplies this again by its own m_Speed. For example, ship speed 10 and bullet
        // speed 3 give a force of 30 along the ship's facing.
        script.m_Dir = GetComponent<RectTransform>().right * m_Speed;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Earth's own handler takes the HP loss, so the ship just dies without a damage
        // calculation.
        if (coll.gameObject.name == "Earth")
        {
            Die();
            return;
        }
        TakeDamages(coll);
    }
}
