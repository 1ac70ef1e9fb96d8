/*
 * On Start, initialises UM_AdManager and connects the UM_GameServiceManager singleton, each only
 * when not already done.
 */
using UnityEngine;
using SA.Common.Pattern;

public class instantiateComponents : MonoBehaviour
{
    void Start()
    {
         if(!UM_AdManager.IsInited)
         {
             UM_AdManager.Init();
         }


        if (!Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            Singleton<UM_GameServiceManager>.Instance.Connect();
        }
    }
}
