/*
 * Drives the main camera's field of view from the tagged Player's height above where it started.
 * Each frame a target is built from the zoom fields plus heightFactor per unit of climb, capped at
 * maxJumpZoom, and the camera eases 2% of the way toward it. Once the player holds within one unit
 * of a height for timeBeforeZoomIn seconds, the target is pulled toward the other bound. The
 * player death event stops all further updates.
 */
using UnityEngine;


public class CameraPerspectiveZom : MonoBehaviour
{
    GameObject Player;
    float newFoV;
    float fovClamped;

    public float minZoom = 50;
    public float maxZoom = 80;
    public float maxJumpZoom = 160;

    float basePos;

    public float heightFactor = 10;

    public float timeBeforeZoomIn;
    private float heightTimer = 1;

    private float curHeight;

    private float zoomFactor = 1;
    private float minZoomFactor = 1;
    private float maxZoomFactor = 2;

    bool zoomInFurthur = false;
    float zoomTimer;

    bool stopFollow = false;


    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");

        basePos = Player.transform.position.y;
        curHeight = basePos;

        PlayerController.onPlayerDeath += GameOver;
    }

    void Update()
    {
        if (!stopFollow)
        {
            float playerPosY = Player.transform.position.y;

            // Moving more than one unit counts as a new height and restarts the hold countdown.
            if (Mathf.Abs((playerPosY - curHeight)) > 1)
            {
                curHeight = playerPosY;
                heightTimer = timeBeforeZoomIn;
                zoomFactor = 1;
                zoomInFurthur = false;
            }
            else
            {
                heightTimer -= Time.deltaTime;
                if (heightTimer < 0)
                {
                    zoomTimer = 0;
                    zoomInFurthur = true;
                }
            }

            if (Camera.main.fieldOfView > 140)
            {
                Debug.Log("fsdfsd");
            }

            float min = maxZoom;
            float max = minZoom;

            max += heightFactor * (Player.transform.position.y - basePos);
            min += heightFactor * (Player.transform.position.y - basePos);

            if (max > maxJumpZoom)
                max = maxJumpZoom;

            if (min > maxJumpZoom)
                min = maxJumpZoom;

            // Clamp(16, min, max) returns min whenever 16 < min; at base height with defaults min
            // = 80 and max = 50, so the target is 80.
            fovClamped = Mathf.Clamp(16, min, max);

            if (zoomInFurthur)
            {
                zoomTimer += Time.deltaTime;
                fovClamped = Mathf.Lerp(fovClamped, max, zoomTimer);
            }

            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, fovClamped, 0.02f);
        }
    }

    void GameOver()
    {
        stopFollow = true;
        PlayerController.onPlayerDeath -= GameOver;
    }

    void OnDestroy()
    {
        // Also removes the static handler here, so a destroyed camera is not called on death;
        // removing an absent handler does nothing.
        PlayerController.onPlayerDeath -= GameOver;
    }
}
