/*
 * Counts the objects carrying this collider's own tag that are inside it, in a count shared by
 * every ParkingCollider. While that count is 2, it fills the parking bar. A full bar calls the
 * ParkingManager, resets the count and destroys this collider's parent. Leaving lowers the count,
 * resets and hides the bar and stops the fill.
 */
using System.Collections;
using UnityEngine;

public class ParkingCollider : MonoBehaviour
{
    private static int count = 0;
    private GamePlayUIManager gpuic;
    Coroutine lastCoroutine;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == transform.tag)
        {            
            count++;
            // Capped at 2 so that extra entries don't push the count past the value the fill loop
            // waits for.
            if (count > 2)
            {
                count = 2;
            }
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
            if (gpuic)
            {
                gpuic.parkingProgressBar.fillAmount = 0;
                gpuic.parkingProgressBar.transform.parent.gameObject.SetActive(false);                
            }
            if (lastCoroutine != null)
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
        while (count == 2 && gpuic)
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
