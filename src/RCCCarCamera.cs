/*
 * Builds a car-derby scene and runs a chase camera. Awake loads the arena chosen in PlayerPrefs,
 * spawns random enemy cars and the player's car at the arena's start positions, and Start wires
 * the player car to the health bar, camera manager and optional music. Each frame the camera eases
 * behind the followed car, widens its field of view with speed and rolls with sideways drift, or
 * switches to orbiting and slow-motion moves. When timeToChange is set, FixedUpdate periodically
 * follows another randomly picked tagged car, and it reports the finish once one car remains.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class RCCCarCamera : MonoBehaviour {
    public bool test;
    public Material[] skyboxes;
    public GameObject Arena;
    public ArenaManager arenaManager;
    public bool EnableTimer;
    public float TimerTime;
    public bool EnableNames;
    public bool EnableArrows;
    public int numberOfPlayers;

    [Header("Camera Settings")]
    public Transform playerCar;
    public float distance = 6f;
    public float height = 2f;
    public float heightOffset = 0.75f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float minimumFOV = 50f;
    public float maximumFOV = 70f;
    public float maximumTilt = 15f;
    Rigidbody playerRigid;
    Camera cam;
    float defaultHeight;
    float tiltAngle;
    /// <summary>
    /// One array of found objects per tag in TargetsTagNames; it is filled only by the multi-tag
    /// branch of TargetsSearching.
    /// </summary>
    GameObject[][] go;
    string[] tagNameList;
    public string TargetsTagName;
    public string[] TargetsTagNames;
    /// <summary>
    /// Running totals of objects per tag, so tag i's objects start in Targets at tempI[i-1].
    /// </summary>
    int[] tempI;
    int accumulatedCount;
    int totalCount;
    public GameObject[] Targets;
    public RCCCarControllerV2[] carContolTargets;
    public Rigidbody[] rigidTargets;
    public RCCCarControllerV2 scriptCar;
    /// <summary>
    /// Seconds of FixedUpdate time between automatic switches of the followed car.
    /// </summary>
    public float TimeToChangeNextTarget = 15f;
    float timing;
    [HideInInspector]
    public bool timeToChange;
    public bool isSetPos;
    public GameObject[] startPositions;
    public bool enableSlowMotion = true;
    public bool cameraViewBoom;
    public radar radarScript;
    public UIManager UIManagerScript;
    float deltaTime;
    public float maxMusicsVolume;
    public float maxSoundsVolume;
    public bool musicOn;
    public AudioClip[] MusicList;
    AudioSource MusicTrack;
    public bool isSlowMotion;
    public GameObject[] enemies;
    public GameObject Player;
    public MotionBlur MB;
    GameObject mapCenter;
    public Light dirLight;
    public bool IsTargetsActivated;
    private void Awake()
    {
        if (VersionController.Platform == VersionController.Platforms.IOS)
        {
            dirLight.shadows = LightShadows.Hard;
        }
        MB = GetComponent<MotionBlur>();
        cam = GetComponent<Camera>();

        if (test)
        { 
            Arena = FindObjectOfType<ArenaManager>().gameObject;
            GetComponent<fpsO>().enabled = true;
        }
        else 
        {
            // The arena index stored under "gamearena" selects the prefab name from
            // ContentManager.NamesArena.
            Arena = Instantiate(Resources.Load("Prefabs/Arenas/" + ContentManager.NamesArena[PlayerPrefs.GetInt("gamearena")])  as GameObject) as GameObject;
        }
        // Arena index 5 gets the first entry of skyboxes; other arenas keep the current skybox.
        if (PlayerPrefs.GetInt("gamearena") == 5)
        {
            RenderSettings.skybox = skyboxes[0];
        }
        arenaManager = Arena.GetComponent<ArenaManager>();
        mapCenter = arenaManager.mapCenter;
        
        startPositions = arenaManager.positions;
        // Enemies take start slots 0 to numberOfPlayers-2 and the player takes slot
        // numberOfPlayers-1, so positions needs at least numberOfPlayers entries and
        // numberOfPlayers must be at least 1.
        enemies = new GameObject[numberOfPlayers - 1];

        for (int i = 0; i < numberOfPlayers-1; i++)
        {
            // Each enemy is a random entry of ContentManager.NamesCar, placed and rotated like its
            // start slot.
            enemies[i] = Instantiate(Resources.Load("Prefabs/Vehicles/" + ContentManager.NamesCar[Random.Range(0, ContentManager.NamesCar.Count)]) as GameObject, startPositions[i].transform.position, startPositions[i].transform.rotation) as GameObject;
            RCCCarControllerV2 script1 = enemies[i].GetComponent<RCCCarControllerV2>();
            script1.isNames = EnableNames;
            script1.isArrows = EnableArrows;
        }
        // The player's car comes from the "gamecar" index and takes the last slot,
        // numberOfPlayers-1.
        Player = Instantiate(Resources.Load("Prefabs/Vehicles/" + ContentManager.NamesCar[PlayerPrefs.GetInt("gamecar")]) as GameObject, startPositions[numberOfPlayers - 1].transform.position, startPositions[numberOfPlayers - 1].transform.rotation) as GameObject;
        playerCar = Player.transform;
        scriptCar = playerCar.GetComponent<RCCCarControllerV2>();
        scriptCar.isNames = false;
        scriptCar.isArrows = false;
        scriptCar.DerbyMode = false;
        scriptCar.enableBar = true;
        scriptCar.playerName = PlayerPrefs.GetString("nickname");
       
    }
    void Start(){
		// Fallback when Awake did not set a car: with no car set, TargetsSearching takes its
		// multi-tag branch, and a random result is followed.
		if (!playerCar) {
			print ("you dont set a car");
			TargetsSearching ();
			if (Targets.Length != 0) {
				playerCar = Targets [Random.Range (0, Targets.Length)].transform;
			} else {
				Debug.LogWarningFormat ("Set a player car, or tag(s) at RCCCamera");

			}
		}

        scriptCar.restartDashBoard = true;
        scriptCar.enableBar = true;
        scriptCar.HealthBar = UIManagerScript.healthBar.GetComponent<Scrollbar>();

        playerRigid = playerCar.GetComponent<Rigidbody> ();

        GetComponent<RCCCamManager>().target = playerCar;
        if (isSetPos)
        {
            TargetsSearching();
        }
        // Makes every rigidbody in Targets kinematic, so cars stay frozen until
        // ActivatedTargets(true) is called.
        ActivatedTargets(false);
        deltaTime = Time.deltaTime;
        if (musicOn)
        {
            MusicTrack =(AudioSource) createMusicTrack("Music Track", maxMusicsVolume, MusicList[Random.Range(0, MusicList.Length)], false, true, true);
        }

        // The coroutine waits one fixed step before applying sound volumes to the cars in Targets.
        StartCoroutine(StartSound());

    }
	void Update () {
		if (playerCar) {
            // Local sideways speed, negated and clamped to ±35, is eased in at rate 2 per second;
            // LateUpdate later limits the roll to ±10 degrees.
            tiltAngle = Mathf.Lerp(tiltAngle, Mathf.Clamp(-playerCar.InverseTransformDirection(playerRigid.velocity).x, -35f, 35f), Time.deltaTime * 2f);
            // The blend factor is speed/50 and Lerp clamps it to 1. At 25 units/s the defaults
            // give 50 + 0.5·20 = 60 degrees, and from 50 units/s on the result is 70.
            cam.fieldOfView = Mathf.Lerp(minimumFOV, maximumFOV, (playerRigid.velocity.magnitude*3) / 150f);
        }


	}

	IEnumerator StartSound () {

		yield return new WaitForFixedUpdate ();
		onChangeSoundVolume ();

	}
    /// <summary>
    /// A true argument lets physics move all cars in Targets; a false one freezes them.
    /// </summary>
    public void ActivatedTargets(bool activate)
    { 
        IsTargetsActivated = activate;
        foreach (GameObject car in Targets)
        {
            car.GetComponent<Rigidbody>().isKinematic = !activate;
        }
    }

	void FixedUpdate () {
		// Time builds up only while timeToChange is set. On expiry the current car loses the
		// dashboard and bar, and the tag search is rerun with a car set, so it uses TargetsTagName
		// alone.
		if (timeToChange) {
			timing += Time.deltaTime;
			if (timing > TimeToChangeNextTarget) {
                UIManagerScript.CameraSettingsStandart();
				cameraViewBoom = false;
				timing = 0;
				
				scriptCar.restartDashBoard = false;
				scriptCar.enableBar = false;
                TargetsSearching();
				if (Targets.Length > 1) {
					// The random pick can return the car already being followed.
					playerCar = Targets [Random.Range (0, Targets.Length)].transform;
				} else if (Targets.Length==1) {
                    UIManagerScript.Finish();
                }
                else
                {
                    
                    // timing was already reset, so with no cars left the search and this warning
                    // repeat every TimeToChangeNextTarget seconds.
                    Debug.LogWarningFormat("All cars destroyed!");
                  
                    return;
                   
                }

                radarScript.mainTarget = playerCar.gameObject;
                scriptCar = playerCar.GetComponent<RCCCarControllerV2>();
                playerRigid = playerCar.GetComponent<Rigidbody>();
                    scriptCar.restartDashBoard = true;

                    scriptCar.enableBar = true;
                    if (numberOfPlayers>1) {

                        scriptCar.HealthBar = UIManagerScript.healthBar.GetComponent<Scrollbar>();
                        

                    }
                    
            // Fills the shared health bar with the newly followed car's value.
            scriptCar.HealthBar.size = scriptCar.size;
        }




		} 

	}
	void LateUpdate () {

        // Forward speed in the car's own frame, times 3. Below -2, that is reversing faster than
        // about 0.67 units/s, the camera swings round to view the car from the front.
        float d = ((playerRigid).transform.InverseTransformDirection(playerRigid.velocity).z) * 3f;
        float targetAngle = playerCar.eulerAngles.y;
        float wantedHeight = playerCar.position.y + height;
        float currentAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;



        if (d < -2)
        {
            targetAngle = playerCar.eulerAngles.y + 180;
        }




        // Time.deltaTime is scaled and becomes 0 when paused, so any other time scale uses a fixed
        // 0.01 step to keep the damping moving.
        if (Time.timeScale == 1)
        {
            deltaTime = Time.deltaTime;
        }
        else
        {
            deltaTime = 0.01f;
        }


        // Each frame covers a fraction rotationDamping·deltaTime of the remaining gap, for example
        // 3·0.02 = 0.06.
        currentAngle = Mathf.LerpAngle(currentAngle, targetAngle, rotationDamping * deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * deltaTime);


        Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);


        // Order sets priority: boom orbit, then a slower orbit while paused with no camera set in
        // the UI, then slow motion, and last the normal follow behind the car.
        if (cameraViewBoom)
        {
            SlowMotionCamera(playerCar, 0.02f, 20, 55, new Vector3(3, 1, -3), Vector3.right);
        }
        else if (Time.timeScale == 0 && !UIManagerScript.isCamSet)
        {
            SlowMotionCamera(playerCar, 0.01f, 20, 7, new Vector3(3, 1, -3), Vector3.right);
        }
        else if (enableSlowMotion && isSlowMotion)
        {
          
            // The coroutine is started by name every LateUpdate while isSlowMotion holds, so
            // several copies overlap until the first one clears the flag.
            StartCoroutine("SlowMotion");
           

        }
        else
        {
            deltaTime = Time.deltaTime;
            transform.position = playerCar.position;
            // Places the camera distance units behind the car along the damped yaw, then replaces
            // the height with the damped one.
            transform.position -= currentRotation * Vector3.forward * distance;
            transform.position = new Vector3(transform.position.x, currentHeight + defaultHeight, transform.position.z);
        }

        transform.LookAt(new Vector3(playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Mathf.Clamp(tiltAngle, -10, 10));
        // Music tracks destroy themselves when their clip ends, so this starts another random clip
        // and the music keeps going.
        if (!MusicTrack && musicOn)
        {
            MusicTrack =(AudioSource) createMusicTrack("Music Track", maxMusicsVolume, MusicList[Random.Range(0, MusicList.Length)], false, true, true);
        }
    }
   /// <summary>
   /// Rebuilds Targets and its parallel arrays carContolTargets and rigidTargets, which share
   /// indices. With no car set, it gathers objects from every tag in TargetsTagNames; otherwise it
   /// uses TargetsTagName alone.
   /// </summary>
   public void TargetsSearching()
    {

        if (!(bool)playerCar)
        {
            go = new GameObject[TargetsTagNames.Length][];
            tempI = new int[TargetsTagNames.Length];
            totalCount = 0;
            accumulatedCount = 0;
            for (int i = 0; i < TargetsTagNames.Length; i++)
            {
                int temp = GameObject.FindGameObjectsWithTag(TargetsTagNames[i]).Length;
                totalCount += temp;
            }
            Targets = new GameObject[totalCount];
            for (int i = 0; i < TargetsTagNames.Length; i++)
            {

                int temp = GameObject.FindGameObjectsWithTag(TargetsTagNames[i]).Length;

                go[i] = new GameObject[temp];
                go[i] = GameObject.FindGameObjectsWithTag(TargetsTagNames[i]);
                accumulatedCount += temp;
                tempI[i] = accumulatedCount;
                for (int j = 0; j < temp; j++)
                {


                    if (i == 0)
                    {

                        Targets[j] = go[0][j];
                    }
                    else
                    {

                        // Example: tag A finds 2 objects and tag B finds 3, so tempI is [2,5] and
                        // B's objects go to Targets[2..4].
                        Targets[j + tempI[i - 1]] = go[i][j];
                    }
                }

            }
        }
        else {
            Targets = GameObject.FindGameObjectsWithTag(TargetsTagName);
        }
		carContolTargets = new RCCCarControllerV2[Targets.Length];
		rigidTargets = new Rigidbody[Targets.Length];

		for (int i = 0; i < Targets.Length; i++) {
			carContolTargets[i] = Targets[i].GetComponent<RCCCarControllerV2>();
			rigidTargets[i] = Targets[i].GetComponent<Rigidbody>();
		}

	}
    public void onChangeSoundVolume()
    {

        // Cars without an RCCCarControllerV2 are skipped. For the rest, the controller's volume
        // cap and both audio sources' minDistance get the same value.
        foreach (GameObject car in Targets)
        {
            RCCCarControllerV2 scriptcar = car.GetComponent<RCCCarControllerV2>();
            if (scriptcar)
            {
                scriptcar.maxSoundVolume = maxSoundsVolume;
                scriptcar.skidSound.minDistance = maxSoundsVolume;
                scriptcar.engineSound.minDistance = maxSoundsVolume;

            }
			


        }

    }
    public void onChangeMusicVolume()
    {

        if (musicOn && MusicTrack)
        {
            MusicTrack.volume = maxMusicsVolume;
        }
    }


    /// <summary>
    /// Creates the audio object as a child of the camera at its pose, with spatialBlend 1 making it
    /// fully 3D. With destroyAfterFinished, the object is destroyed after the clip's length, and
    /// the returned reference then compares as null.
    /// </summary>
    public AudioSource createMusicTrack(string audioName, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject newAudio = new GameObject(audioName);
        newAudio.transform.position = transform.position;
        newAudio.transform.rotation = transform.rotation;
        newAudio.transform.parent = transform;

        newAudio.AddComponent<AudioSource>();
        newAudio.GetComponent<AudioSource>().volume = volume;
        newAudio.GetComponent<AudioSource>().clip = audioClip;
        newAudio.GetComponent<AudioSource>().loop = loop;
        newAudio.GetComponent<AudioSource>().spatialBlend = 1;

        if (playNow)
            newAudio.GetComponent<AudioSource>().Play();

        if (destroyAfterFinished)
            Destroy(newAudio, audioClip.length);

        return newAudio.GetComponent<AudioSource>();
    }
    public IEnumerator SlowMotion()
    {
        // Releases every on-screen pedal and arrow, so no input stays held through the slow
        // motion.
        if (scriptCar.mobileController)
        {
            scriptCar.gasPedalUI.pressing = false;
            scriptCar.brakePedalUI.pressing = false;
            scriptCar.leftArrowUI.pressing = false;
            scriptCar.rightArrowUI.pressing = false;
            scriptCar.gasPedalUI.pressing = false;
        }
        UIManagerScript. ActiveUI(0, false);
     
        Time.timeScale = 0.2f;
        // The step size shrinks with the car's distance from the map centre: 0.05 at the centre,
        // about 0.0255 at 50 units and 0.001 from 100 units on.
        SlowMotionCamera(playerCar, Mathf.Lerp(0.05f, 0.001f, Vector3.Distance(mapCenter.transform.position, playerCar.position) / 100f), 12f, 55f, new Vector3(3, 1, -3), Vector3.right);
       
        MB.enabled = true;
        
        foreach (GameObject car in Targets)
        {
            if (car.GetComponent<RCCCarControllerV2>() && car.GetComponent<RCCCarControllerV2>().UIobjs[0])
            {
                car.GetComponent<RCCCarControllerV2>().UIobjs[0].SetActive(false);
            }
        }
        // WaitForSeconds uses scaled time, so at a time scale of 0.2 this pause lasts about 4 real
        // seconds.
        yield return new WaitForSeconds(0.8f);
        foreach (GameObject car in Targets)
        {
            if (car.GetComponent<RCCCarControllerV2>() && car.GetComponent<RCCCarControllerV2>().UIobjs[0])
            {
                car.GetComponent<RCCCarControllerV2>().UIobjs[0].SetActive(true);
            }
        }
        MB.enabled = false;
        // Only the copy that still finds the flag set restores the camera settings, time scale and
        // UI; later copies just re-show the cars' UI objects.
        if (isSlowMotion)
        {
            UIManagerScript.OnChangeCarCameraSettings();
            isSlowMotion = false;
            Time.timeScale = 1;
            UIManagerScript.ActiveUI(0, true);
        }

    }
    /// <summary>
    /// Moves the camera in its own frame by track·slowMotionSpeed per call. Once it is farther than
    /// maxDist from the target, the motion becomes purely sideways, so (3,1,-3) turns into (3,0,0).
    /// LateUpdate's LookAt then keeps the camera aimed, so it circles the car.
    /// </summary>
    public void SlowMotionCamera(Transform currentTarget, float slowMotionSpeed, float maxDist, float maxYAxis, Vector3 track, Vector3 sideAfterAchievMaxDist)
    {
       
        
        float distance = Vector3.Distance(currentTarget.transform.position, transform.position);
        if (distance > maxDist)
        {

            track = sideAfterAchievMaxDist * track.x;

        }
       transform.Translate(track * slowMotionSpeed, Space.Self);

    }
}
