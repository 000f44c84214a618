/*
 * Runs the bus through a park-then-drop cycle for levels 1 to 8. A trigger tagged Water loses the
 * game at once. A Park trigger fades the screen, snaps the bus to the level's park point, starts
 * that level's passengers and sets counter to 1. A Drop trigger snaps the bus to the drop point,
 * releases the passengers one by one along the level's path and sets counter to 2. FixedUpdate
 * compares the shared counter_addition.instance.count with a per-level target for the current
 * phase, resets it, and calls GameManager.TaskComplete. Every per-level array is indexed by
 * CurrentLevel - 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class Water_Collision : MonoBehaviour
{   
    /// <summary>
    /// Element 0 is used on level 1 and element 7 on level 8, so each array needs one entry per
    /// level played.
    /// </summary>
    public GameObject[] park_points,drop_points;
    /// <summary>
    /// On Park, these passengers start along whatever path their splineMove already has; on Drop,
    /// they are moved to the bus and given a path from level_paths.
    /// </summary>
    public GameObject[] Level1_passengers;
    public GameObject[] Level2_passengers;
    public GameObject[] Level3_passengers;
    public GameObject[] Level4_passengers;
    public GameObject[] Level5_passengers;
    public GameObject[] Level6_passengers;
    public GameObject[] Level7_passengers;
    public GameObject[] Level8_passengers;
    /// <summary>
    /// level_paths[0] through level_paths[7] are handed to the dropped passengers of levels 1
    /// through 8.
    /// </summary>
    public PathManager[] level_paths;
    /// <summary>
    /// Hidden while the bus is snapped to a park or drop point, shown again once boarding finishes,
    /// and hidden at the end of the drop phase.
    /// </summary>
    public GameObject controls;
/// <summary>
/// Phase marker: 0 means no check runs, 1 is set after parking and 2 after dropping off.
/// </summary>
public int counter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Checks the count on every physics step while a phase is armed. Because count is reset to 0
    /// when a phase completes, the check fires again only if count climbs back to the target.
    /// </summary>
    void FixedUpdate() {
        if (counter == 1) {
            // Phase 1 targets by level are 2, 2, 3, 4, 5, 3, 4 and 6. For example, on level 3 the
            // bus is released once count reaches 3. Each level needs an exact match, so a count
            // that skips past its target never fires.
            if (GameManager.Instance.CurrentLevel == 1 && counter_addition.instance.count == 2 ||
                GameManager.Instance.CurrentLevel == 2 && counter_addition.instance.count == 2 ||
                GameManager.Instance.CurrentLevel == 3 && counter_addition.instance.count == 3 ||
                GameManager.Instance.CurrentLevel == 4 && counter_addition.instance.count == 4 ||
                GameManager.Instance.CurrentLevel == 5 && counter_addition.instance.count == 5 ||
                GameManager.Instance.CurrentLevel == 6 && counter_addition.instance.count == 3 ||
                GameManager.Instance.CurrentLevel == 7 && counter_addition.instance.count == 4 ||
                GameManager.Instance.CurrentLevel == 8 && counter_addition.instance.count == 6)
            {
                controls.SetActive(true);
                counter_addition.instance.count = 0;
                // The string must match the coroutine's method name exactly.
                StartCoroutine("delay");
            }
        }
        else if (counter == 2) {
            // Phase 2 targets by level are 1, 1, 1, 2, 2, 1, 2 and 2. For example, on level 4 the
            // task completes once count reaches 2.
            if (GameManager.Instance.CurrentLevel == 1 && counter_addition.instance.count == 1 ||
                GameManager.Instance.CurrentLevel == 2 && counter_addition.instance.count == 1 ||
                GameManager.Instance.CurrentLevel == 3 && counter_addition.instance.count == 1 ||
                GameManager.Instance.CurrentLevel == 4 && counter_addition.instance.count == 2 ||
                GameManager.Instance.CurrentLevel == 5 && counter_addition.instance.count == 2 ||
                GameManager.Instance.CurrentLevel == 6 && counter_addition.instance.count == 1 ||
                GameManager.Instance.CurrentLevel == 7 && counter_addition.instance.count == 2 ||
                GameManager.Instance.CurrentLevel == 8 && counter_addition.instance.count == 2)
            {
                controls.SetActive(false);
                counter_addition.instance.count = 0;
                GameManager.Instance.TaskComplete();
            }
        }              
    
    }

    /// <summary>
    /// Takes 2 seconds in all. It fades in, and after 1 second it unfreezes the rigidbody that was
    /// made kinematic on Park and reports the task while the screen is dark. It fades back out 1
    /// second later.
    /// </summary>
    IEnumerator delay() {
        Fader.Instance.FadeIn(1);
         yield return new WaitForSeconds(1);
        GetComponent<Rigidbody>().isKinematic = false;
        GameManager.Instance.TaskComplete();
        yield return new WaitForSeconds(1);
        Fader.Instance.FadeOut(1);
    }

    /// <summary>
    /// Unity runs an IEnumerator OnTriggerEnter as a coroutine, so the yields below pause only this
    /// handler. Each new contact starts its own run, which can overlap one still waiting.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider col)
    {
        if (col.gameObject.transform.CompareTag("Water"))
        {
            GameManager.Instance.GameLoose(0);
        }
        else if (col.gameObject.transform.CompareTag("Park"))
        {
            // The body is made kinematic so physics cannot move or push the bus while it is
            // teleported during the fade.
            gameObject.GetComponent<AudioSource>().Play();
            controls.SetActive(false);
            GetComponent<Rigidbody>().isKinematic = true;
            Fader.Instance.FadeIn(1);
            yield return new WaitForSeconds(1);
            // The park marker is taken off the minimap and deactivated, so it cannot trigger this
            // branch a second time.
            col.gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            col.gameObject.SetActive(false);
            // The bus takes the world position of the park point and then rises 0.5 units, so a
            // point at y = 2 leaves the bus at y = 2.5. The rotation is copied as localRotation.
            gameObject.transform.position = park_points[GameManager.Instance.CurrentLevel - 1].transform.position; 
            gameObject.transform.localRotation = park_points[GameManager.Instance.CurrentLevel - 1].transform.localRotation;
            gameObject.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y +0.5f,gameObject.transform.position.z);
            yield return new WaitForSeconds(1);
            Fader.Instance.FadeOut(1);
            // If CurrentLevel is outside 1 to 8, no branch matches and no passengers start, but
            // counter is still set to 1.
            if (GameManager.Instance.CurrentLevel == 1) {
                for(int i =0;i<Level1_passengers.Length;i++) {
                    Level1_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 2) {
                for(int i =0;i<Level2_passengers.Length;i++) {
                    Level2_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 3) {
                for(int i =0;i<Level3_passengers.Length;i++) {
                    Level3_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 4) {
                for(int i =0;i<Level4_passengers.Length;i++) {
                    Level4_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 5) {
                for(int i =0;i<Level5_passengers.Length;i++) {
                    Debug.Log("ddd");
                    Level5_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 6) {
                for(int i =0;i<Level6_passengers.Length;i++) {
                    Level6_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 7) {
                for(int i =0;i<Level7_passengers.Length;i++) {
                    Level7_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            else if (GameManager.Instance.CurrentLevel == 8) {
                for(int i =0;i<Level8_passengers.Length;i++) {
                    Level8_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                }
            }
            // Set about 2 seconds after contact, once every passenger has started, which arms the
            // phase 1 check in FixedUpdate.
            counter = 1;
        }
        else if (col.gameObject.transform.CompareTag("Drop"))
        {
            gameObject.GetComponent<AudioSource>().Play();
            controls.SetActive(false); 
            Fader.Instance.FadeIn(1);
            GetComponent<Rigidbody>().isKinematic = true;
            yield return new WaitForSeconds(1);
            col.gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
            col.gameObject.SetActive(false);
            // Here localPosition and localRotation are copied, which match the drop point's
            // placement only when the bus and the point share the same parent space.
            gameObject.transform.localPosition = drop_points[GameManager.Instance.CurrentLevel - 1].transform.localPosition;
            gameObject.transform.localRotation = drop_points[GameManager.Instance.CurrentLevel - 1].transform.localRotation;
            Fader.Instance.FadeOut(1);
            // Passengers leave one every 1.5 s after the wait below. With 3 passengers, the last
            // one starts 1 + 1.5 + 2 × 1.5 = 5.5 s after contact.
            yield return new WaitForSeconds(1.5f);
            if (GameManager.Instance.CurrentLevel == 1) {
                for(int i =0;i<Level1_passengers.Length;i++) {
                    // Each passenger appears at the bus's local position and is activated before
                    // it is given its level path and started.
                    Level1_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level1_passengers[i].SetActive(true);
                    // The path index is CurrentLevel - 1, so level 1 uses level_paths[0].
                    Level1_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[0];
                    Level1_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 2) {
                for(int i =0;i<Level2_passengers.Length;i++){
                    Level2_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level2_passengers[i].SetActive(true);
                    Level2_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[1];
                    Level2_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 3) {
                for(int i =0;i<Level3_passengers.Length;i++) {
                    Level3_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level3_passengers[i].SetActive(true);
                    Level3_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[2];
                    // Only level 3 also forces forward travel and a start from waypoint 0; level 4
                    // forces forward travel only.
                    Level3_passengers[i].GetComponent<SWS.splineMove>().reverse = false;
                    Level3_passengers[i].GetComponent<SWS.splineMove>().startPoint = 0;
                    Level3_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 4) {
                for(int i =0;i<Level4_passengers.Length;i++) {
                    Level4_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level4_passengers[i].SetActive(true);
                    Level4_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[3];
                    Level4_passengers[i].GetComponent<SWS.splineMove>().reverse = false;
                    Level4_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 5) {
                for(int i =0;i<Level5_passengers.Length;i++) {
                    Level5_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level5_passengers[i].SetActive(true);
                    Level5_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[4];
                    Level5_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 6) {
                for(int i =0;i<Level6_passengers.Length;i++) {
                    Level6_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level6_passengers[i].SetActive(true);
                    Level6_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[5];
                    Level6_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 7) {
                for(int i =0;i<Level7_passengers.Length;i++) {
                
                    Level7_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level7_passengers[i].SetActive(true);
                    Level7_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[6];
                    Level7_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else if (GameManager.Instance.CurrentLevel == 8) {
                for(int i =0;i<Level8_passengers.Length;i++) {
                    Level8_passengers[i].transform.localPosition = gameObject.transform.localPosition;
                    Level8_passengers[i].SetActive(true);
                    Level8_passengers[i].GetComponent<SWS.splineMove>().pathContainer = level_paths[7];
                    Level8_passengers[i].GetComponent<SWS.splineMove>().StartMove();
                    yield return new WaitForSeconds(1.5f);
                }
            }
            // Set only after the last passenger has left and one more 1.5 s wait has passed. With
            // 3 passengers this is 1 + 1.5 + 3 × 1.5 = 7 s after contact. It arms the phase 2
            // check in FixedUpdate.
            counter = 2;
            
        }
        
    }
}
