/*
 * Moves the camera after the player during play. It shifts the cloud, hill and tree layers by
 * fractions of each camera step for parallax, widens the view as the player climbs, and reports
 * the distance run to the metre counter. Awake subscribes to GameController's events, so
 * PlayingUpdate runs only while the game is in its play state. Dark shows the dimming overlay on
 * game over or clear. Awake needs the tagged GameController, Player and MetreCounter objects and
 * the Clouds, Hills, Trees and Darker children to exist.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    private Transform Clouds;           //배경오브젝트 - 구름
    private Transform Hills;            //배경오브젝트 - 산
    private Transform Trees;            //배경오브젝트 - 나무
    private Transform DestinationChecker;   
    private GameObject Darker;
    public Vector2 playerOffset = new Vector2(1.2f, 0.0f);  //카메라가 유지하는 플레이어와의 거리
    public float smooth = 1.0f;
	
    private Transform player;           //카메라가 따라가고자하는 대상
	private Counter metreCounter;
	
    private float originalx;             //게임시작시 player의 x좌표
    private float camOriginalx;         //게임시작시 camera의 x좌표
    private float camOriginaly;         //게임시작시 camera의 y좌표
    
    private float lastx;                //배경/배경의 배경 움직이는 속도 조절을 위해 마지막 카메라의 좌표를 저장
    private float lasty;                //배경/배경의 배경 움직이는 속도 조절을 위해 마지막 카메라의 좌표를 저장
    
    private float osize;                //원근 효과 계산을 위한 초기 카메라 사이즈 값 저장

    private GameController gameController;

	void Awake() {
		Clouds = transform.Find("Clouds");
		Hills = transform.Find("Hills");
		Trees = transform.Find("Trees");
		Darker = transform.Find("Darker").gameObject;

		DestinationChecker = GameObject.Find("/Destination/DestinationChecker").transform;
		gameController = GameObject.FindWithTag("GameController").GetComponent<GameController>();
        player = GameObject.FindWithTag("Player").GetComponent<Transform>();
		metreCounter = GameObject.FindWithTag("MetreCounter").GetComponent<Counter>();
        gameController.OnPlayingUpdate += PlayingUpdate;
        gameController.OnGameOver += Dark;
        gameController.OnGameClear += Dark;

		//초기화
		osize = camera.orthographicSize;
        originalx = player.position.x;
        camOriginalx = gameObject.transform.position.x;
        camOriginaly = gameObject.transform.position.y;
        lastx = camOriginalx;
        lasty = camOriginaly;
	}

    void OnDestroy()
    {
        gameController.OnPlayingUpdate -= PlayingUpdate;
        gameController.OnGameOver -= Dark;
    }

    void PlayingUpdate()
    {
        FollowPlayer();
        // Distance is the number of whole units the player has moved right of its start. For
        // example, a start x of 0.4 and a current x of 12.9 give (int)12.5 = 12.
        metreCounter.Count = (int)(player.position.x - originalx);
    }

    void FollowPlayer()
    {
        //플레이어와 카메라간 거리 조절
        if (player.position.x + playerOffset.x > gameObject.transform.position.x &&
                DestinationChecker.transform.position.x > gameObject.transform.position.x)
        {
            // The camera only moves forward. It follows while the player plus the offset is ahead
            // of it, and stops once it reaches the destination checker's x.
            float tx1 = player.position.x + playerOffset.x;
            gameObject.transform.Translate(tx1 - gameObject.transform.position.x, 0.0f, 0.0f);
            // The layers are children of the camera, so moving them back by part of the camera
            // step leaves them at 0.89, 0.5 and 0.2 of the camera's speed. For example, a camera
            // step of 1.0 shifts the clouds -0.11 relative to the camera.
            Clouds.Translate((lastx - gameObject.transform.position.x) * 0.11f, 0.0f, 0.0f);
            Hills.Translate((lastx - gameObject.transform.position.x) * 0.5f, 0.0f, 0.0f);
            Trees.Translate((lastx - gameObject.transform.position.x) * 0.8f, 0.0f, 0.0f);
            // lastx is stored after the layers move, so the next delta covers only the next step.
            lastx = gameObject.transform.position.x;

        }


        //카메라를 플레이어 높이에 맞추기 위한 코드
        //플레이어가 점프할때만 카메라가 움직이도록 함
        if (player.position.y + playerOffset.y > gameObject.transform.position.y ||
            gameObject.transform.position.y > camOriginaly)
        {
            // This runs while the player is above the camera or the camera is still above its
            // starting height. As a result the camera rises with a jump and keeps tracking on the
            // way down.
            float ty1 = player.position.y + playerOffset.y;
            gameObject.transform.Translate(0, ty1 - gameObject.transform.position.y, 0.0f);
            Clouds.Translate(0.0f, (lasty - gameObject.transform.position.y) * 0.11f, 0.0f);
            Hills.Translate(0.0f, (lasty - gameObject.transform.position.y) * 0.5f, 0.0f);
            Trees.Translate(0.0f, (lasty - gameObject.transform.position.y) * 0.8f, 0.0f);
            lasty = gameObject.transform.position.y;


            //원근 효과 : 플레이어의 위치가 높을수록 카메라의 크기를 크게
            camera.orthographicSize = osize * ((player.position.y + playerOffset.y - camOriginaly) * 0.7f + 1);
        }
        else
        {
            //원근을 원상복귀
            camera.orthographicSize = osize;
        }
    }

    /// <summary>
    /// Dark and UnDark toggle the Darker child's sprite; GameController also calls them around the
    /// help overlay.
    /// </summary>
    public void Dark(){
        Darker.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void UnDark()
    {
        Darker.GetComponent<SpriteRenderer>().enabled = false;
    }
}
