/*
 * Counts the objects carrying this collider's own tag that are inside it, in a count shared by
 * every ParkingCollider and started at zero when one wakes. While that count is at least 2, it
 * fills the parking bar. A full bar calls the ParkingManager, resets the count and destroys this
 * collider's parent. Leaving lowers the count; once fewer than 2 remain, it resets and hides the
 * bar and stops the fill.
 */
using System.Collections;
using UnityEngine;

public class ParkingCollider : MonoBehaviour
{
    private static int count = 0;
    private GamePlayUIManager gpuic;
    Coroutine lastCoroutine;

    private void Awake()
    {
        count = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == transform.tag)
        {            
            count++;
            Debug.Log("Count: "+count);
            if (count == 2)
            {
                if (lastCoroutine != null)
                {
                    StopCoroutine(lastCoroutine);
                }
                lastCoroutine = StartCoroutine(FillProgressBar());
            }

        }
    }
    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == transform.tag)
        {
            count--;
            Debug.Log("Count: " + count);
            if (count < 0)
            {
                count = 0;
            }
            if (gpuic && count < 2)
            {
                gpuic.parkingProgressBar.fillAmount = 0;
                gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(false);                
            }
            if (lastCoroutine != null && count < 2)
            {
                StopCoroutine(lastCoroutine);
            }
        }
        
    }

    IEnumerator FillProgressBar()
    {
        if (!gpuic)
        {
            gpuic = FindObjectOfType<GamePlayUIManager>();
        }
        gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(true);
        // The loop ends as soon as an exit drops the count below 2.
        while (count >= 2 && gpuic)
        {
            Debug.Log("progress: " + gpuic.parkingProgressBar.fillAmount);
            if (gpuic.parkingProgressBar.fillAmount>=1)
            {
                Debug.Log("fillingggggggg");
                gpuic.parkingProgressBar.fillAmount = 0;
                gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(false);
                var parking = FindObjectOfType<ParkingManager>();
                parking.OnParking();
                count = 0;
                Destroy(transform.parent.gameObject);
                break;
            }
            else
            {
                // The fill rises by half per second of scaled time, so an empty bar fills in 2
                // seconds and holds while time is frozen.
                gpuic.parkingProgressBar.fillAmount += Time.deltaTime * 0.5f;
            }

            yield return null;
        }
    }
}
