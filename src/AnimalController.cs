/*
 * Runs one play scene. It spawns the starting animal from a prefab and passes player input (move,
 * run, attack, rotate) to that animal's ObjectManager. It keeps the on-screen play clock with
 * paused time taken out. That clock drives a timed video ad every 180 seconds of play, and seven
 * kills schedule an extra ad three seconds out; both ad paths go through AdManager only when
 * adManagerLoad is set. It also toggles the pause menu, slides the animal-select panel between two
 * anchors, and hands control to another tagged animal while returning the old one to AI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimalController : MonoBehaviour {
    private const float StoppingDistance = 1.5f;
    public float lerpSpeed = 1.0f;
    public float speed = 0.1f;
    private AdManager adManager;
    private AudioManager audioManager;
    private EnemyManager enemyManager;

    // 메뉴(일시정시)
    public GameObject menu;
    // 처음으로 시작하는 동물 variable
    public Transform currentAnimal;
    public string currentAnimalName;

    private Quaternion characterTargetRotation;
    private Vector3 destination;

    // 광고 보여줌.
    public Text textAd;
    // 게임시간 보여줌.
    public Text textTime;
    // 실제시간 보여줌.(display 에서 메시지를 보여줄때 사용)
    public Text textRealTime;

    // true: adManager 사용
    public bool adManagerLoad;

    // 게임 시작시간
    public float gameStartedTime;

    // 게임정지 시작 시간
    public float pauseStartedTime;

    // 게임정지 총 시간(게임시작 시간 - 총 게임정지)
    public float totalPauseTime;

    /// <summary>
    /// Kills since the last kill-triggered ad; it is reset to 0 only when that ad is scheduled.
    /// </summary>
    public int killedCnt;

    // game 시간
    private int roundedSeconds;
    private int displayMinutes;
    private int displaySeconds;
    private bool playing;
    private bool paused;
    private bool menuEnabled;
    public float bananaHandChangeTime;
    public float bananaDestroyTime;
    public float appleDestroyTime;

    public float turnAngle;

    public Transform startPoint;

    public Transform objSelectAnimal;
    public Transform showPosition;
    public Transform hidePosition;
    public Transform btnMove;

    public Vector3 objSelectAnimaPos;
    public bool isSelectAnimalHide;
    public bool selectAnimalMove;
    public float selectMoveStartTime;
    /// <summary>
    /// Vertical distance of the current slide, set in moveSelctAnimal. Update divides elapsed time
    /// by it, so the slide takes moveLength / 500 seconds.
    /// </summary>
    public float moveLength;

    // 이미지 model 변경시 image set
    Dictionary<string, GameObject> selectedImageTable;

    //실제 재생시간 총 합
    public float tempTime;

    //전체 게임 재생시간
    public float totalPlayTime;
    /// <summary>
    /// Play time at which the current 180-second ad window began; it moves forward by 180 at the
    /// end of each window.
    /// </summary>
    public float playTimeCheck;
    /// <summary>
    /// Nonzero when a kill-triggered ad was shown in the current window, which makes that window
    /// end without its timed ad.
    /// </summary>
    public int videoPlayed;

    public Transform btnFeed;
    public Transform food;

    public float invokeAdStartedTime;
    /// <summary>
    /// True for the three seconds between scheduling a kill-triggered ad and invokeShowAds running;
    /// Update shows that countdown instead of the timed one.
    /// </summary>
    public bool invokeAdShow;

    // Use this for initialization
    void Start ()
    {
        // adManager is assigned only on this path, and the ad code in Update and goMain checks the
        // same flag before using it.
        if (this.adManagerLoad)
        {
            // 광고매니저 초기화
            adManager = GameObject.Find("AdManager").GetComponent<AdManager>();
            adManager.showInterstitial();
            
        }
        // 오디오매니저 초기화
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
        enemyManager = GameObject.Find("EnemyManager").GetComponent<EnemyManager>();

        // createAnimal sets currentAnimal, so it must run before the position, camera, AI and tag
        // steps that follow.
        this.createAnimal("lion");
        currentAnimal.position = startPoint.position;

        this.currentAnimal.GetComponent<ObjectManager>().setCamera();
        this.currentAnimal.GetComponent<ObjectManager>().setAI(false);
        // The "player" tag marks the controlled animal; the name from getTag is kept so
        // changeAnimal can put it back as the tag later.
        this.currentAnimal.tag = "player";
        currentAnimalName = this.currentAnimal.GetComponent<ObjectManager>().getTag();

        // 게임 시작시간 넣기
        gameStartedTime = Time.time;

        // 플레이 중으로 변경.
        playing = true;
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        float temp = 0;

        // 게임이 멈춰있는 상태
        if (this.paused)
        {
            // While paused, the pause still in progress is added to the finished pauses, so the
            // clock holds still. Started at 10 s, paused at 40 s and now at 50 s gives 50 - 10 -
            // 10 = 30, the value shown when the pause began.
            temp = Time.time - pauseStartedTime;
            temp += totalPauseTime;
        } else
        {
            // 멈춰있지 않은 상태
            temp = totalPauseTime;
        }

        // tempTime is added as an extra offset on top of wall time minus pauses.
        float countDown = Time.time - gameStartedTime - temp + tempTime;

        this.textTime.text = this.timeDisplayFormat(countDown);

        // The ad timer below measures against this pause-adjusted clock.
        this.totalPlayTime = countDown;



        // 광고 보여주기 =================
        // adManager 가 true 일때만 작동
        if (adManagerLoad)
        {
            if (!this.invokeAdShow)
            {
                // From 175 s into a window a countdown is shown. For example, 176.4 s shows "Video
                // Ads in 4", since (int)176.4 = 176 and 180 - 176 = 4.
                if ((totalPlayTime - this.playTimeCheck) > 175f)
                {
                    // 시간 체크 해서 최초 1번만 보여주기
                    if (this.videoPlayed == 0)
                    {
                        this.textAd.text = "Video Ads in " + (180 - (int)(totalPlayTime - this.playTimeCheck));
                        if ((totalPlayTime - this.playTimeCheck) > 180f)
                        {
                            // Passing 180 s starts the next window and shows the timed ad.
                            this.playTimeCheck += 180;
                            this.videoPlayed = 0;
                            this.showAds();
                        }
                    }
                    else if ((totalPlayTime - this.playTimeCheck) > 180f)
                    {
                        // 그 이후부터는 시간만 체크
                        this.playTimeCheck = playTimeCheck + 180;
                        // A kill ad was already shown in this window, so the window rolls over and
                        // the count clears without a timed ad.
                        this.videoPlayed = 0;
                    }
                }
                else
                {
                    // Outside the last five seconds of a window the ad label is blank.
                    this.textAd.text = string.Empty;
                }
            }
            else
            {
                // Countdown for the kill ad: 0.4 s elapsed shows 3, 1.2 s shows 2, and 2.9 s shows
                // 1.
                this.textAd.text = "Video Ads in " + (3 - (int)(Time.time - this.invokeAdStartedTime));
            }
        }

        // killedCnt is reset inside, so Invoke is scheduled once per seven kills. Without the ad
        // manager the count simply keeps rising.
        if (this.killedCnt >= 7)
        {
            if (this.adManagerLoad)
            {
                killedCnt = 0;
                this.invokeAdShow = true;
                this.invokeAdStartedTime = Time.time;
                this.Invoke("invokeShowAds", 3);
            }
        }

        // 캐릭터 선택 이미지 이동
        if (this.selectAnimalMove)
        {
            objSelectAnimaPos = objSelectAnimal.position;
            // 감출때
            if (this.isSelectAnimalHide)
            {
                // Each frame lerps from the panel's current position toward the anchor, with t
                // growing from 0. Vector3.Lerp clamps t to 1, so the panel lands on the anchor
                // once elapsed time reaches moveLength / 500 seconds, e.g. 0.5 s for a moveLength
                // of 250.
                float time = (Time.time - this.selectMoveStartTime) * 500 / moveLength;
                objSelectAnimal.transform.position = Vector3.Lerp(objSelectAnimal.transform.position, hidePosition.position, time);

            } else
            {
                // 보여줄때
                float time = (Time.time - this.selectMoveStartTime) * 500 / moveLength;
                objSelectAnimal.transform.position = Vector3.Lerp(objSelectAnimal.transform.position, showPosition.position, time);
            }
        }

        // 메모리 정리
        if (Time.frameCount % 30 == 0) System.GC.Collect();
    }

    public void showAds()
    {
        adManager.showAds();
    }

    /// <summary>
    /// Runs three seconds after the kill trigger. It clears the countdown state, shows the ad, and
    /// raises videoPlayed so the current window skips its timed ad.
    /// </summary>
    public void invokeShowAds()
    {
        this.invokeAdShow = false;
        this.invokeAdStartedTime = 0;
        this.showAds();
        this.videoPlayed++;
    }

    /// <summary>
    /// Only "vungle" and "unity" lead to a network call; any other name does nothing.
    /// </summary>
    public void showAds(string name)
    {
        switch (name)
        {
            case "adcolony":
                break;
            case "vungle":
                adManager.showVungle();
                break;
            case "unity":
                adManager.showUnity();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reverses the panel direction, swaps the button icon, and records the start time and distance
    /// that Update uses for the slide.
    /// </summary>
    public void moveSelctAnimal()
    {
        this.selectAnimalMove = true;
        this.selectMoveStartTime = Time.time;
        if (this.isSelectAnimalHide)
        {
            this.isSelectAnimalHide = false;
            this.btnMove.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/iconHide");

            // 이동 위치 계산
            moveLength = objSelectAnimal.position.y - showPosition.position.y;
        }
        else
        {
            this.isSelectAnimalHide = true;
            this.btnMove.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/iconShow");

            // 이동 위치 계산
            moveLength = hidePosition.position.y - objSelectAnimal.position.y;
        }
    }

    private string timeDisplayFormat(float t)
    {
        // Rounds up, so 0.2 s shows as "00:01". Hours appear only from one hour on: 3725 s gives
        // "01:02:05", while shorter times use "mm:ss".
        this.roundedSeconds = Mathf.CeilToInt(t);

        System.TimeSpan tt = System.TimeSpan.FromSeconds(this.roundedSeconds);

        if (tt.Hours > 0)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", tt.Hours, tt.Minutes, tt.Seconds);
        } else
        {
            return string.Format("{0:D2}:{1:D2}", tt.Minutes, tt.Seconds);
        }
    }

    public Vector3 getPlayerPosition()
    {
        return this.currentAnimal.position;
    }

    public Transform getPlayer()
    {
        return this.currentAnimal;
    }

    // 캐릭터 공격
    public void playerAttack()
    {
        this.currentAnimal.GetComponent<ObjectManager>().Attack();
    }

    // 캐릭터 공격
    public bool checkPlayerAttack()
    {
        return this.currentAnimal.GetComponent<ObjectManager>().isAttacking();
    }

    // return play
    public bool isPlaying()
    {
        return this.playing;
    }

    public Vector3 getStartPosition()
    {
        return startPoint.position;
    }

    /// <summary>
    /// Called when an enemy dies. It counts toward the seven-kill ad and passes kind and area on so
    /// EnemyManager can lower its count.
    /// </summary>
    public void killed(string kind, int areaNum)
    {
        killedCnt++;
        this.subEnemyCnt(kind, areaNum);
    }

    public void subEnemyCnt(string kind, int areaNum)
    {
        enemyManager.SubEnemy(kind, areaNum);
    }

    void FixedUpdate()
    {
    }

    public void setMenu()
    {
        if (this.menuEnabled)
        {
            this.menu.SetActive(false);
            this.menuEnabled = false;

        }
        else
        {
            this.menu.SetActive(true);
            this.menuEnabled = true;
        }
    }

    /// <summary>
    /// AdManager calls DontDestroyOnLoad in Awake and survives scene loads, so the banner is
    /// destroyed here before loading Main.
    /// </summary>
    public void goMain()
    {
        if (adManagerLoad)
        {
            this.adManager.destroyBanner();
        }
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Uses playing as the toggle state. Resuming adds the length of the pause just ended to
    /// totalPauseTime, which Update subtracts from the clock; nothing else is stopped here.
    /// </summary>
    public void Pause()
    {
        // 게임 정지 중이면
        if (!this.playing)
        {
            
            // 정지 상태 변경
            this.paused = false;
            // 게임 진행상태 변경
            this.playing = true;

            totalPauseTime += Time.time - pauseStartedTime;

        }
        else
        {
            // 정지 상태 변경
            this.paused = true;
            // 게임 진행상태 변경
            this.playing = false;

            // pause 누른 시간
            pauseStartedTime = Time.time;

        }
    }

    public void createAnimal(string animal)
    {
        // Loads the named prefab from Resources under Prefabs/LowPoly and spawns it. It becomes
        // currentAnimal but gets no position, tag or camera here.
        GameObject newGuy = Instantiate(Resources.Load("Prefabs/LowPoly/" + animal)) as GameObject;
        currentAnimal = newGuy.transform;
    }

    public void updatePlayerMove(float ang, float vFactor)
    {
        this.currentAnimal.GetComponent<ObjectManager>().updateMove(ang, vFactor);
    }

    public void Run()
    {
        this.currentAnimal.GetComponent<ObjectManager>().Run();
        
    }

    /// <summary>
    /// The attack runs for a fixed 1 second before stopAttack returns the animal to idle.
    /// </summary>
    public void Attack()
    {
        this.currentAnimal.GetComponent<ObjectManager>().Attack();
        // 공격 시간동안 공격 후 Idle
        Invoke("stopAttack", 1f);
    }

    public void stopAttack()
    {
        this.currentAnimal.GetComponent<ObjectManager>().stopAttack();
    }

    /// <summary>
    /// Any value other than "left" rotates right; EndRotate treats its argument the same way.
    /// </summary>
    public void Rotate(string rotate)
    {
        if (rotate == "left")
        {
            this.currentAnimal.GetComponent<ObjectManager>().rotateCharacterLeft();
        } else
        {
            this.currentAnimal.GetComponent<ObjectManager>().rotateCharacterRight();
        }
    }

    public void EndRotate(string rotate)
    {
        if (rotate == "left")
        {
            this.currentAnimal.GetComponent<ObjectManager>().endRotateLeft();

        } else
        {
            this.currentAnimal.GetComponent<ObjectManager>().endRotateRight();
        }
    }

    // 스왑 동물 선택
    public void changeAnimal(string animalName)
    {
        // The old animal goes back to AI and gets its own tag back, so FindGameObjectWithTag can
        // find it again later. The new animal must carry a tag equal to animalName, and its getTag
        // result is saved before its tag becomes "player".
        this.currentAnimal.GetComponent<ObjectManager>().setAI(true);
        this.currentAnimal.tag = this.currentAnimalName;
        this.currentAnimal = null;
        this.currentAnimal = GameObject.FindGameObjectWithTag(animalName).transform;
        this.currentAnimalName = currentAnimal.GetComponent<ObjectManager>().getTag();
        currentAnimal.GetComponent<ObjectManager>().setAsPlayer();
        currentAnimal.GetComponent<ObjectManager>().setCamera();
        this.currentAnimal.tag = "player";
    }
}
