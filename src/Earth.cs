/*
 * Tracks the planet's health, regains one point per m_RegenTime seconds, and tints the image
 * toward red as damage builds up. A hit from anything except "Player" costs one point. At zero it
 * removes the "Enemies" container and shows the second child of "UI".
 */
using UnityEngine;
using UnityEngine.UI;

public class Earth : MonoBehaviour
{
    int m_CurrentHP;
    public int m_HP = 5;
    public float m_RegenTime = 10f;
    float m_LastRegen;
    public Image m_Earth;
    Color m_EarthColor;

    // Start is called before the first frame update
    void Start()
    {
        m_CurrentHP = m_HP;
        m_EarthColor = m_Earth.color;
    }

    private void FixedUpdate()
    {
        // Healing waits m_RegenTime after the last heal, or after the first hit taken at full
        // health, then adds one point.
        if (m_CurrentHP < m_HP && Time.time - m_LastRegen > m_RegenTime)
        {
            m_CurrentHP++;
            m_LastRegen = Time.time;
        }
        Color color = m_Earth.color;
        // With m_HP 5 and 3 HP left, the fraction is 0.5. Blue uses twice that fraction, so it is
        // already 0 at half damage because Lerp clamps.
        color.r = Mathf.Lerp(m_EarthColor.r, 1, ((float)m_HP - m_CurrentHP) / (m_HP - 1));
        color.g = Mathf.Lerp(m_EarthColor.g, 0.220f, ((float)m_HP - m_CurrentHP) / (m_HP - 1));
        color.b = Mathf.Lerp(m_EarthColor.b, 0, 2f * (m_HP - m_CurrentHP) / (m_HP - 1));
        m_Earth.color = color;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.name == "Player")
            return;
        // Starting the timer on the first hit from full health stops a stale timestamp from
        // healing right away.
        if (m_CurrentHP == m_HP)
            m_LastRegen = Time.time;
        m_CurrentHP--;
        if (m_CurrentHP == 0)
        {
            Destroy(GameObject.Find("Enemies"));
            GameObject.Find("UI").transform.GetChild(1).gameObject.SetActive(true);
        }
    }
}
