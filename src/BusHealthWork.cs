using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scenery hit costs 0.05 of the bar. From a full bar, about 18 hits reach 0.1, and every
/// later hit calls GameLoose again.
/// </summary>
public class BusHealthWork : MonoBehaviour
{
    public static BusHealthWork instance;
    public Image health;

    // Start is called before the first frame update
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.transform.CompareTag("env"))
        {
            gameObject.GetComponent<AudioSource>().Play();
            health.fillAmount -= 0.05f;
            if (health.fillAmount <= 0.1)
            {
                GameManager.Instance.GameLoose(0);
            }
        }
    }
}
