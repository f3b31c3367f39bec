/*
 * Makes sure one scene-persistent object named PunSupportLogger with a SupportLogging component
 * exists, and passes on the LogTrafficStats setting.
 */
using UnityEngine;

public class SupportLogger : MonoBehaviour
{
    public bool LogTrafficStats = true;

    public void Start()
    {
        GameObject logger = GameObject.Find("PunSupportLogger");
        // If an object with that name already exists, nothing is added and this instance's
        // LogTrafficStats is not applied.
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);

            SupportLogging log = logger.AddComponent<SupportLogging>();
            log.LogTrafficStats = this.LogTrafficStats;
        }
    }
}
