/*
 * Moves the player ship to follow the mouse on every physics step, and turns a gravity mode on
 * while the left button is held. The loop sound and animator flag change only when the button
 * state changes. Collisions with anything not named "Earth" cost HP based on the difference in
 * speed, and reaching zero calls Die.
 */
using UnityEngine;

public class PlayerShip : Ship
{
    private bool m_GravityActivated;

    public audioManager _audioManager;
    private Animator _animator;

    public bool gravityActivated
    {
        get
        {
            return m_GravityActivated;
        }
    }

    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        // Acts only when the button state and the flag disagree, so each press or release changes
        // the sound and animator once.
        if (Input.GetMouseButton(0) && m_GravityActivated == false)
        {
            _audioManager.playGravityLoopSound();
            _animator.SetBool("Gravity", true);
            m_GravityActivated = true;
        }
        else if (!Input.GetMouseButton(0) && m_GravityActivated == true)
        {
            _audioManager.stopGravityLoopSound();
            _animator.SetBool("Gravity", false);
            m_GravityActivated = false;
        }
        Move();
    }

    private void Move()
    {
        // Subtracting half the screen size puts the origin at the screen center; for example, the
        // mouse at (960,540) on a 1920x1080 screen gives (0,0).
        GetComponent<RectTransform>().anchoredPosition = Input.mousePosition - new Vector3(Screen.width / 2, Screen.height / 2, 0); //Mouse's center is in the center of the screen
    }

    public virtual void Die()
    {
        Destroy(GameObject.Find("Enemies"));
        GameObject.Find("UI").transform.GetChild(1).gameObject.SetActive(true);
    }
    private void TakeDamages(Collision2D coll)
    {
        // Uses the difference of the two speeds, not their relative velocity; speeds 5 and 2 with
        // a multiplier of 10 give 30, and the cast drops any fraction.
        int damages = (int)(Mathf.Abs(coll.rigidbody.velocity.magnitude - coll.otherRigidbody.velocity.magnitude) * m_DamageMutiplier);
        m_HP -= damages;
        if (m_HP <= 0)
        {
            Die();
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "Earth")
        {
            return;
        }
        TakeDamages(coll);
    }
}
