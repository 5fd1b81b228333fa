/*
 * Eases four dialog elements rightward to their target anchored x values. Each frame, Update
 * starts one short coroutine per element. Each coroutine moves its element by a thirtieth of the
 * remaining gap, only if the element is at or left of its target, and then ends. Elements start
 * moving only after the list is built in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dialogMover : MonoBehaviour
{
    public GameObject Portrait;
    public GameObject Name;
    public GameObject nameShadow;
    public GameObject Dialog;

    public float destPortrait;
    public float destName;
    public float destNameShadow;
    public float destDialog;

    /// <summary>
    /// Each element with its destination x; two may share a destination.
    /// </summary>
    List<KeyValuePair<float, GameObject>> objectList = new List<KeyValuePair<float, GameObject>>();

    // Start is called before the first frame update
    void Start()
    {
        // Pairs each element with its target x set in the Inspector.
        objectList.Add(new KeyValuePair<float, GameObject>(destPortrait, Portrait));
        objectList.Add(new KeyValuePair<float, GameObject>(destName, Name));
        objectList.Add(new KeyValuePair<float, GameObject>(destNameShadow, nameShadow));
        objectList.Add(new KeyValuePair<float, GameObject>(destDialog, Dialog));
    }

    // Update is called once per frame
    void Update()
    {
        foreach (KeyValuePair<float, GameObject> part in objectList)
        {
            // A new coroutine per element each frame does one step, so the motion is simply one
            // step per frame.
            StartCoroutine(moveToDest(part));
        }
    }

    IEnumerator moveToDest(KeyValuePair<float, GameObject> mover)
    {
        // For example, x -300 with target 0 gives a gap of 300, so the element moves to -290, then
        // about -280.3. It slows as it closes in.
        float gap = Mathf.Abs(mover.Value.GetComponent<RectTransform>().anchoredPosition.x - mover.Key);
        // Elements right of the target are left where they are.
        if (mover.Value.GetComponent<RectTransform>().anchoredPosition.x <= mover.Key)
        {
            float newX = mover.Value.GetComponent<RectTransform>().anchoredPosition.x + gap / 30;
            mover.Value.GetComponent<RectTransform>().anchoredPosition = new Vector2(newX, mover.Value.GetComponent<RectTransform>().anchoredPosition.y);
        }
        yield return null;
    }
}
