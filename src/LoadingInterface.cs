/*
 * Shows one loading tip picked at random. The integer Random.Range excludes Length, so the index
 * is always valid.
 */
using UnityEngine.UI;
using UnityEngine;

public class LoadingInterface : MonoBehaviour
{

    public Text tipsText;

    // Use this for initialization
    void Awake()
    {
        tipsText.text = LevelsSettings.tipsOnLoading[Random.Range( 0, LevelsSettings.tipsOnLoading.Length )];   
    }
}
