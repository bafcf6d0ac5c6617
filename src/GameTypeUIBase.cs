/*
 * Base class for the in-game HUDs. Awake finds the object named PoolManager and caches each ball's
 * GameObject by ball index, so subclasses can read activeSelf to tell whether a ball is still on
 * the table. It also sets the required CanvasScaler to scale from 800x480.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class GameTypeUIBase : NavigationElement
{
    public Sprite[] ballSprites = null;

    protected PoolManager poolManager;
    protected GameObject[] ballObjects;

    void Awake()
    {
        poolManager = GameObject.Find("PoolManager").GetComponent<PoolManager>();
		ballObjects = new GameObject[poolManager.balls.Length];
		for (int i = 0; i < poolManager.balls.Length; ++i)
		{
			ballObjects[i] = poolManager.balls[i].gameObject;
		}
		CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
    	canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		canvasScaler.referenceResolution = new Vector2(800.0f, 480.0f);
    	canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
    	// A match value of 1 scales by screen height alone.
    	canvasScaler.matchWidthOrHeight = 1.0f;
    	canvasScaler.referencePixelsPerUnit = 100.0f;
    }
}
