/*
 * Builds five enemy waves in Start, instantiating every ship inactive up front, then runs a
 * coroutine. It waits for "DialogEnder" to go inactive, then turns on each wave in order and waits
 * until EnemyShip.Die has emptied that wave's list through RemoveShip. Once every wave is done and
 * no Rigidbody2D is left under "Enemies", it removes that container and shows the third child of
 * "UI". currentWave is shared between the coroutine and RemoveShip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WavesManager : MonoBehaviour
{
    /// <summary>
    /// Each inner list holds the ships of one wave that are still alive.
    /// </summary>
    List<List<GameObject>> shipWaves;

    /// <summary>
    /// RemoveShip removes ships only from this wave's list.
    /// </summary>
    int currentWave;
    
    // Start is called before the first frame update
    void Start()
    {
        shipWaves = new List<List<GameObject>>();
        List<GameObject> shipWave = new List<GameObject>();
        // Positions scale with the screen using integer division. For example, a height of 1080
        // places this ship at y = 270 + 50 = 320.
        AddShip(shipWave, "EnemyShooter", new Vector2(0, Screen.height / 4 + 50), new Vector2(0f, 0f), 0f);
        shipWaves.Add(shipWave);

        List<GameObject> shipWave2 = new List<GameObject>();
        AddShip(shipWave2, "EnemyShooter", new Vector2(-Screen.width / 4 - 50, 0), new Vector2(0f, 0f), 0f);
        shipWaves.Add(shipWave2);

        List<GameObject> shipWave3 = new List<GameObject>();
        AddShip(shipWave3, "EnemyShooter", new Vector2(Screen.width / 4 + 50, -100), new Vector2(-Screen.width / 4 + 100, Screen.height / 4), 0f);
        shipWaves.Add(shipWave3);

        List<GameObject> shipWave4 = new List<GameObject>();
        AddShip(shipWave4, "EnemyShooter", new Vector2(Screen.width / 4, Screen.height / 4 + 50), new Vector2(0f, 0f), 0f);
        AddShip(shipWave4, "EnemyShooter", new Vector2(-Screen.width / 4, Screen.height / 4 + 50), new Vector2(0f, 0f), 0f);
        shipWaves.Add(shipWave4);

        List<GameObject> shipWave5 = new List<GameObject>();
        AddShip(shipWave5, "EnemyShooter", new Vector2(Screen.width / 4 + 50, 0), new Vector2(0f, 0f), 0f);
        AddShip(shipWave5, "EnemyShooter", new Vector2(-Screen.width / 4 - 50, 0), new Vector2(0f, 0f), 0f);
        AddShip(shipWave5, "EnemyShooter", new Vector2(0, Screen.height / 4 + 50), new Vector2(0f, 0f), 0f);
        shipWaves.Add(shipWave5);

        StartCoroutine(LaunchWaves());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator LaunchWaves()
    {
        GameObject intro = GameObject.Find("DialogEnder");
        // Polls once per frame, so waves start on the first frame after the dialog object is
        // deactivated.
        while(intro.active)
        {
            yield return null;
        }
        for (int i = 0; i < shipWaves.Count; i++)
        {
            currentWave = i;
            foreach (GameObject ship in shipWaves[i])
            {
                ship.SetActive(true);
            }
            // A wave left empty, for example because a prefab failed to load, passes on the first
            // check.
            while (shipWaves[currentWave].Count != 0)
                yield return null;
        }
        // This also waits for leftover bullets and ships that were not in the current wave.
        while (GameObject.Find("Enemies").GetComponentsInChildren<Rigidbody2D>().Length != 0)
        {
            yield return null;
        }
        Destroy(GameObject.Find("Enemies"));
        GameObject.Find("UI").transform.GetChild(2).gameObject.SetActive(true);
    }

    public void AddShip(List<GameObject> shipWave, string prefabName, Vector2 pos, Vector2 dest, float timeBeforeLaunch)
    {
        // Loads from a Resources folder at Prefabs/<name>. If either check fails, nothing is added
        // to the wave.
        var prefab = Resources.Load("Prefabs/" + prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Can't find the prefab named \"" + prefabName + "\"");
            return;
        }
        var ship = GameObject.Instantiate(prefab);
        EnemyShip script = ship.GetComponent<EnemyShip>();
        if (script == null)
        {
            Debug.LogError("The EnemyShip script is not present on the prefab named \"" + prefabName + "\"");
            return;
        }
        ship.transform.SetParent(GameObject.Find("Enemies").transform);
        ship.transform.position = pos;
        script.m_Origin = pos;
        ship.transform.localScale = Vector2.one * 0.5f;
        // EnemyShip.Start turns this into its single push.
        script.m_Dest = dest;
        shipWave.Add(ship);
        // Deactivating the ship in the frame it is created holds back its Start, including its
        // push and fire timer, until LaunchWaves activates the wave.
        ship.SetActive(false);
    }

    public void RemoveShip(EnemyShip ship)
    {
        // List.Remove does nothing if the ship is not in the current wave.
        shipWaves[currentWave].Remove(ship.gameObject);
    }
}
