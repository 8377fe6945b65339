/*
 * Runs the ordered sequence of level points and swaps the player between two rigs. In WORLD, the
 * player rig stands at the current level point. In BLACKBOX, the player is at the blackbox and
 * displayRig shows the level. Each point's score lives on that LevelPoint, and index selects the
 * current one. A rig swap goes through SwitchRigController, a delayed ToggleRigState and then
 * SwitchRigState. Entering WORLD runs Init and Play on the current point, and entering BLACKBOX
 * runs Stop. Listeners hear of level changes and of "init", "play" and "stop" through the public
 * delegates.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class LevelController : MonoBehaviour  {
    public enum RigState {
        BLACKBOX,
        WORLD
    }
    public delegate void BlackBoxSwitchDelegate();
    public delegate void OnLevelSwitched(String name);
    public delegate void OnPlayStateChanged(String name);
    public delegate void OnRated(int rate);

    /// <summary>
    /// Called with no null check in SwitchRigController, so a listener has to be assigned before
    /// the first switch, which Start schedules almost at once.
    /// </summary>
    public BlackBoxSwitchDelegate OnSwitchBlackBoxState;
    public Transform displayRig;
    Transform playerRig;
    public OnLevelSwitched onLevelSwitched;
    public OnRated onRated;
    public OnPlayStateChanged onPlayStateChanged;
    public bool autoPlay = true;
    public bool debugMode = false;
    public GameObject pointPrefab;
    public BlackBox blackBox;

    /// <summary>
    /// Taken from GetComponentsInChildren in Start, so the level order is the hierarchy order.
    /// </summary>
    LevelPoint[] levelPoints;
    int index = 0;
    private bool isSwitching = false;
    /// <summary>
    /// Assigned in Start, so instance is null until this object's Start has run.
    /// </summary>
    static LevelController _instance;

    RigState _rigState = RigState.WORLD;
    /// <summary>
    /// Starts at 0, so the switch scheduled in Start toggles with no wait; every later switch waits
    /// 1.5 s.
    /// </summary>
    float rigSwitchTime;
    /// <summary>
    /// Starts at 1.5 and is set to 0 after the first entry into BLACKBOX, so only that first
    /// undistort is delayed.
    /// </summary>
    float undistortTime = 1.5f;

    public RigState GetRigState()
    {
        return _rigState;
    }
    public LevelPoint GetCurrentLevelPoint()
    {
        return levelPoints[index];
    }

    public static LevelController instance
    {
        get { return _instance; }
    }
    //A graphical point (dot) that expands to display the points added
    public void AddPoints(int points, Vector3 position, Transform parent, string message = "")
    {
        GameObject pointObject = Instantiate(pointPrefab, position, Quaternion.identity) as GameObject;
        if (parent != null)
        {
            pointObject.transform.parent = parent;
        }
        pointObject.GetComponent<PointGraphic>().target = MainController.instance.GetActiveCameraTransform();
        pointObject.GetComponent<PointGraphic>().DoPoint(points);
        levelPoints[index].score += points;
    }

    /// <summary>
    /// Sums only the levels before the current one. For example, at index 2 it adds points 0 and 1
    /// and leaves out the level in progress.
    /// </summary>
    public int GetTotalSavedScore()
    {
        int _score = 0;
        for (int i = 0; i < index; ++i)
        {
            _score += levelPoints[i].score;
        }
        return _score;
    }

    public int GetCurrentLevelIndex()
    {
        return this.index;
    }
    public int GetCurrentLevelScore()
    {
        return levelPoints[index].score;
    }
    // Use this for initialization
    void Start () {
        _instance = this;
	    levelPoints = GetComponentsInChildren<LevelPoint>();
	    
	    // MainController's instance has to exist by now; the rig it returns is the one MoveToPoint
	    // tweens in WORLD.
	    playerRig = MainController.instance.GetActiveCameraRig().transform;
	    displayRig.position = blackBox.transform.position;
	    blackBox.UpdateScore(0);
	    
        // A zero duration places the rig at the first point without a visible move.
        MoveToPoint(levelPoints[index], 0);
        // _rigState starts as WORLD, so this first toggle sends the player to the blackbox before
        // any level plays.
        Invoke("SwitchRigController", 0.001f);
    }

    //called from levelpoint when user has completed all challenges in that scene
    public void RequestNextLevel()
    {
        // On the last level it shows the END state and swaps rigs instead of wrapping around.
        if (index + 1 >= levelPoints.Length)
        {
            blackBox.SetState(BlackBox.BlackBoxState.END);
            SwitchRigController();
            return;
        }
        NextPoint();
    }

    /// <summary>
    /// A death discards the current level's points and forces the player back to the blackbox in
    /// the DEAD state.
    /// </summary>
    public void OnLevelKilled()
    {
        Stop();
        levelPoints[index].score = 0;
        if (_rigState == RigState.WORLD)
        {
            SwitchRigController();
        }
        blackBox.SetState(BlackBox.BlackBoxState.DEAD);
    }

    /// <summary>
    /// Clears the level's score and, from the blackbox, swaps to WORLD; ToggleRigState then runs
    /// Init and Play on the same point.
    /// </summary>
    public void ReplayCurrent()
    {
        levelPoints[index].score = 0;
        if (_rigState == RigState.BLACKBOX)
        {
            SwitchRigController();
        }

    }
    // Update is called once per frame
    void Update () {
	    if(debugMode)
	    {
	        if (Input.GetKeyDown(KeyCode.RightArrow))
	        {
	            NextPoint();
	        }
	        if (Input.GetKeyDown(KeyCode.LeftArrow))
	        {
	            PrevPoint();
	        }

	    }

    }

    void NextPoint()
    {
        levelPoints[index].Stop();

        ++index;
        // RequestNextLevel stops before the last point, so this wrap back to 0 is reached only
        // through the debug keys.
        if (index >= levelPoints.Length)
        {
            index = 0;
        }
        MoveToPoint(levelPoints[index], 0);

        // Init runs after MoveToPoint and places the camera rig at the point, overriding the
        // zero-length tween.
        Init();
        RestorePlayer();
       
        if (autoPlay)
        {
            Play();
        }
	    
	    
    }

    void PrevPoint()
    {
        levelPoints[index].Stop();

        --index;
        // Stepping back from the first point wraps to the last.
        if (index < 0)
        {
            index = levelPoints.Length - 1;
        }

        MoveToPoint(levelPoints[index], 0);

        Init();
        RestorePlayer();

        if (autoPlay)
        {
            Play();
        }
    }
    void Play()
    {
        if(onPlayStateChanged != null)
        {
            onPlayStateChanged("play");
        }
        levelPoints[index].Play();
    }
    void Init()
    {
        levelPoints[index].Init();
        if (onPlayStateChanged != null)
        {
            onPlayStateChanged("init");
        }
        // The camera rig is placed at the level point so each level starts from the same pose.
        MainController.instance.GetActiveCameraRig().transform.position = levelPoints[index].transform.position;
        MainController.instance.GetActiveCameraRig().transform.localRotation = Quaternion.identity;
    }

    void Stop()
    {

        levelPoints[index].Stop();
        if(onPlayStateChanged != null)
        {
            onPlayStateChanged("stop");
        }
    }

    public int TotalScore()
    {
        int _totalScore = 0;
        foreach(LevelPoint p in levelPoints)
        {
            _totalScore += p.score;
        }
        return _totalScore;
    }
    /// <summary>
    /// Updates the blackbox indicator and texts. In WORLD it tweens the player rig; in BLACKBOX it
    /// only moves displayRig. The listener gets the name of levelPoints[index], which is the passed
    /// point in every call here.
    /// </summary>
    void MoveToPoint(LevelPoint point, float tweenDur)
    {
        blackBox.SetIndicator(point.startPos, point.yRot);

        blackBox.SetLevelText(point.levelName);
        blackBox.SetObjectiveText(point.objective);
        if (_rigState == RigState.WORLD)
        {
            playerRig.DOMove(point.transform.position, tweenDur).SetEase(Ease.Linear).OnComplete(RestorePlayer).OnUpdate(UpdateSceneView);
        }
        else
        {
            displayRig.position = point.transform.position;
        }
        if (onLevelSwitched != null)
        {
            onLevelSwitched(levelPoints[index].name);
        }
    }

    void UpdateSceneView()
    {
    }

    void RestorePlayer()
    {
        MainController.instance.GetActiveCameraRig().GetComponent<VivePlayerCollision>().RestorePlayer();
    }
    public void SwitchRigController()
    {
        // isSwitching blocks a second switch until SwitchRigState clears it after the delay, so
        // repeated calls during the delay are dropped.
        if (!isSwitching)
        {
            isSwitching = true;
            OnSwitchBlackBoxState();

            if (_rigState == RigState.WORLD)
            {
                
                // The distortion plays only when leaving the world for the blackbox.
                blackBox.blackBoxDistortion.DoDistort();
            }

            GetComponent<AudioSource>().Play();
            // The last argument makes the delay ignore Time.timeScale. rigSwitchTime is set to 1.5
            // only after this call, so the current switch still uses the old value.
            DOVirtual.DelayedCall(rigSwitchTime, ToggleRigState, true);
            rigSwitchTime = 1.5f;
        }
    }

    void ToggleRigState()
    {
        // The state is always flipped, so SwitchRigState's early return for an unchanged state is
        // not reached from here.
        SwitchRigState(_rigState == RigState.WORLD ? RigState.BLACKBOX : RigState.WORLD);
        if (_rigState == RigState.WORLD)
        {
            Init();
            Play();
        }

        if (_rigState == RigState.BLACKBOX)
        {
            Stop();
        }
        if (_rigState == RigState.BLACKBOX)
        {
            DOVirtual.DelayedCall(undistortTime, UnDistortBlackBox, true);
            undistortTime = 0;
        }
    }

    void UnDistortBlackBox()
    {
        blackBox.blackBoxDistortion.UnDistort();
    }

    void SwitchRigState(RigState state)
    {
        if(_rigState == state)
        {
            return;
        }
        _rigState = state ;
        // Kills any MoveToPoint tween still running, so it cannot drag the rig after the positions
        // are swapped.
        displayRig.DOKill(false);
        playerRig.DOKill(false);
        switch (state)
        {
            // In WORLD, the player stands at the level, displayRig goes to the blackbox and the
            // blackbox is hidden.
            case RigState.WORLD:
                playerRig.position = levelPoints[index].transform.position;
                displayRig.position = blackBox.GetPosition();
                if (debugMode)
                {
                    MainController.instance.GetActiveCameraRig().GetComponent<SimpleMove>().enabled = true;
                }
                blackBox.gameObject.SetActive(false);
                break;
            // In BLACKBOX, the positions are the reverse of WORLD: the player goes to the blackbox
            // and displayRig to the level. RestorePlayer runs before the move.
            case RigState.BLACKBOX:
                RestorePlayer();
                blackBox.gameObject.SetActive(true);
                playerRig.position = blackBox.GetPosition();
                displayRig.position = levelPoints[index].transform.position;
                if (debugMode)
                {
                    MainController.instance.GetActiveCameraRig().GetComponent<SimpleMove>().enabled = false;
                }
                break;
        }
        isSwitching = false;
    }
}
