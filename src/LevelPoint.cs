/*
 * One level in the sequence. In Start it reads an optional "StartPos" child for the start position
 * and yaw, then hides that marker. It also collects every ISceneController component on the same
 * object. Init, Play and Stop pass the call on to those controllers in component order. OnLevelEnd
 * hands control back to LevelController. LevelController reads and writes score.
 */
using UnityEngine;

public class LevelPoint : MonoBehaviour {

    public string levelName;
    public string objective;

    Vector3 _startPos;
    float _yRot;
    int _score;

    public Vector3 startPos
    {
        get
        {
            return _startPos;

        }
    }

    public float yRot 
    {
        get {
            return _yRot;
        }
    }

    ISceneController[] sceneControllers;
     
    public void OnLevelEnd()
    {
        Debug.Log("Level point ended: " + gameObject.name);
        LevelController.instance.RequestNextLevel();
    }

    public int score {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
        }
    }

	// Use this for initialization
	void Start () {
        Transform startPt = transform.FindChild("StartPos");
        if(startPt != null)
        {
            // startPos is a local position and yRot a world yaw. Without the child, startPos stays
            // at zero and the yaw comes from this object.
            _startPos = startPt.localPosition;
            _yRot = startPt.rotation.eulerAngles.y;
            startPt.gameObject.SetActive(false);
        }else
        {
            _yRot = transform.rotation.eulerAngles.y;
        }
        // Only components on this object are collected; controllers on child objects are not
        // included.
        var comps = GetComponents(typeof(ISceneController));

	    sceneControllers = new ISceneController[comps.Length];
	    int i = 0;
	    foreach (var comp in comps)
	    {
	        sceneControllers[i++] = comp as ISceneController;
	    }
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void Init()
    {
        // sceneControllers is null until Start runs, so earlier calls do nothing.
        if(sceneControllers != null)
        {
            foreach(ISceneController s in sceneControllers)
            {
                s.Init();
            }
        }
    }

    public void Play()
    {
        if (sceneControllers != null)
        {
            foreach (ISceneController s in sceneControllers)
            {
                s.Play();
            }
        }
    }

    public void Stop()
    {
        if (sceneControllers != null)
        {
            foreach (ISceneController s in sceneControllers)
            {
                s.Stop();
            }
        }
    }
}
